// Game server stand-in: the user's standing at game start (tactical training, league, night cup, cup, legend, trade notices), as a new club has it.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer.Commands
{
	static class Progress
	{
		/// <summary>MessageGetTacticalTrainingStates: user_tactical_training_states {id: TrainingTeamState}, the user's menus (Commands/Training.cs).</summary>
		[Command("get_tactical_training_states")]
		static JsonObject GetTacticalTrainingStates(Call call)
		{
			return new JsonObject { ["user_tactical_training_states"] = Training.StatesOf(call.Masters, call.Player) };
		}

		/// <summary>MessageGetLeagueMatchStats: league_match_stats [LeagueMatchState], league_match_histories [LeagueMatchHistory]; the game fills in the leagues it lacks.</summary>
		[Command("get_league_match_stats")]
		static JsonObject GetLeagueMatchStats(Call call)
		{
			return new JsonObject
			{
				["league_match_stats"] = Match.StatsOf(call.Player),
				["league_match_histories"] = Match.HistoriesOf(call, call.Player),
			};
		}

		/// <summary>MessageGetNightCupInfo: the open and the next night cup, the user's entries, and user (Commands/NightCup.cs).</summary>
		[Command("get_night_cup_info")]
		static JsonObject GetNightCupInfo(Call call)
		{
			return NightCup.Info(call);
		}

		/// <summary>MessageGetCupInfo: the open and the next cup, the user's entries and registration state bits, and user (Commands/Cup.cs).</summary>
		[Command("get_cup_info")]
		static JsonObject GetCupInfo(Call call)
		{
			return Cup.Info(call);
		}

		/// <summary>The fields of a night-cup entry (the game's ResNightCupResultInfo).</summary>
		internal static readonly string[] NightCupResultFields =
		{
			"night_cup_schedule_id", "user_id", "level", "group_no", "point", "ranking", "passed", "win", "lose", "draw", "result_viewed", "goal_diff",
		};

		/// <summary>The fields of a cup entry (the game's ResCupResultInfo): the entry's own, then each of the 4 phases'.</summary>
		internal static IEnumerable<string> CupResultFields()
		{
			foreach (string field in new[] { "cup_number", "user_id", "region_id", "block_id", "area_id", "hometown_id" })
			{
				yield return field;
			}
			for (int phase = 1; phase <= 4; phase++)
			{
				foreach (string field in new[] { "level", "group", "point", "ranking", "passed", "win", "lose", "draw", "goal_diff", "result_viewed" })
				{
					yield return "phase_" + phase + "_" + field;
				}
			}
		}

		/// <summary>A user's cup entry where there is none: each field null.</summary>
		internal static JsonObject NoEntry(IEnumerable<string> fields)
		{
			var entry = new JsonObject();
			foreach (string field in fields)
			{
				entry[field] = null;
			}
			return entry;
		}

		/// <summary>MessageGetLegendInfo: the open, previous and next legend schedules and the user's results (Commands/Legend.cs).</summary>
		[Command("get_legend_info")]
		static JsonObject GetLegendInfo(Call call)
		{
			return Legend.Info(call);
		}

		/// <summary>MessageTradeNotify (&amp;trade_id=): notifies [NotifyData], alive_cnt: the user's trade notices (Commands/Trade.cs).</summary>
		[Command("notify_trade")]
		static JsonObject NotifyTrade(Call call)
		{
			return Trade.Notify(call);
		}
	}
}
