// Game server stand-in: the night cup (get_night_cup_info, get_night_cup_calculated_flags, get_night_cup_match_opponent,
// get_night_cup_rank_users, get_user_night_cup_results, save_night_cup_result_viewed, get_night_cup_user_team,
// save_night_cup_user_team, begin_night_cup_match_transaction, start_night_cup_match, save_night_cup_match). A night cup
// (night_cup_schedules) is open from its start_at to its end_at by the server's clock. Users whose team is registered for it are
// put in groups of its regulation's group_user_count (master_night_cup_regulations), in the order of their ids, when it is first
// asked about while open; once it is over, the first of each group has won it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>A user's night-cup entries as the server keeps them.</summary>
	public sealed class NightCupRecord
	{
		/// <summary>The night-cup schedules the user's team is registered for.</summary>
		public HashSet<int> Registered = new HashSet<int>();

		/// <summary>The user's entries by night_cup_schedule_id.</summary>
		public SortedDictionary<int, NightCupEntry> Entries = new SortedDictionary<int, NightCupEntry>();

		/// <summary>The team the user registered for the night cups (save_night_cup_user_team); null before.</summary>
		public TeamData Team;

		/// <summary>Night-cup matches begun, started and saved.</summary>
		public MatchTransactions Matches = new MatchTransactions();
	}

	/// <summary>One night cup's results of a user (the game's ResNightCupResultInfo).</summary>
	public sealed class NightCupEntry
	{
		public int night_cup_schedule_id;
		public int level;
		public int group_no;
		public int win;
		public int lose;
		public int draw;
		public int goal_diff;
		public bool result_viewed;

		public int Point { get { return win * 3 + draw; } }
		public int Games { get { return win + lose + draw; } }
	}
}

namespace GameServer.Commands
{
	static class NightCup
	{
		const int PASSED_LOSE = 1;
		const int PASSED_WIN = 2;
		const int PASSED_WIN_BY_DEFAULT = 3;
		const int CUP_NOT_OPEN = 120;
		const int USER_NOT_JOINED_CUP = 121;
		const int USER_PASSED_BY_DEFAULT = 123;
		const int CANNOT_JOIN_REGISTRATION_CUP_MATCH = 124;

		/// <summary>A night cup's schedule row and its regulation row by the master tables.</summary>
		sealed class Schedule
		{
			public int Id;
			public DateTime Start, End;
			public int GroupUserCount;
			public string[] Regulation;
		}

		static List<Schedule> Schedules(Call call)
		{
			var list = new List<Schedule>();
			Masters.Table schedules = call.Masters["night_cup_schedules"];
			Masters.Table regulations = call.Masters["master_night_cup_regulations"];
			if (schedules == null)
			{
				return list;
			}
			foreach (string[] row in schedules.Rows)
			{
				string[] regulation = regulations?.Find("id", schedules.Get(row, "night_cup_regulation_id"));
				list.Add(new Schedule
				{
					Id = schedules.GetInt(row, "id"),
					Start = At(schedules.Get(row, "start_at")),
					End = At(schedules.Get(row, "end_at")),
					GroupUserCount = regulation != null ? regulations.GetInt(regulation, "group_user_count") : 0,
					Regulation = regulation,
				});
			}
			return list;
		}

		static Schedule Find(Call call, int id)
		{
			return Schedules(call).FirstOrDefault(s => s.Id == id);
		}

		static bool IsOpen(Call call, Schedule schedule)
		{
			return schedule != null && schedule.Start <= call.Now && call.Now < schedule.End;
		}

		/// <summary>
		/// MessageGetNightCupInfo: the open night cup and the next to open, the user's entry of the open one and of the one before
		/// (every field null when there is none), and user.
		/// </summary>
		public static JsonObject Info(Call call)
		{
			List<Schedule> schedules = Schedules(call);
			Schedule current = schedules.FirstOrDefault(s => IsOpen(call, s));
			Schedule next = schedules.Where(s => call.Now < s.Start).OrderBy(s => s.Start).FirstOrDefault();
			if (current != null)
			{
				Group(call, current);
			}
			NightCupRecord record = call.Player.NightCup;
			NightCupEntry now = current != null && record.Entries.ContainsKey(current.Id) ? record.Entries[current.Id] : null;
			NightCupEntry previous = record.Entries.Values.LastOrDefault(e => current == null || e.night_cup_schedule_id != current.Id);
			return new JsonObject
			{
				["current_night_cup_schedule_id"] = current != null ? current.Id : 0,
				["current_night_cup_result"] = Result(call, call.Player, now),
				["previous_night_cup_result"] = Result(call, call.Player, previous),
				["next_night_cup_schedule_id"] = next != null ? next.Id : 0,
				["league_ranking_in_hometown"] = Match.Ranking(call, call.Player, true),
				["league_ranking"] = Match.Ranking(call, call.Player, false),
				["user"] = Json.From(call.Player.User),
			};
		}

		/// <summary>Puts the registered users with no group yet into groups of group_user_count.</summary>
		static void Group(Call call, Schedule schedule)
		{
			var players = call.State.Players.Where(p => p.NightCup.Registered.Contains(schedule.Id)).OrderBy(p => p.Id).ToList();
			if (players.All(p => p.NightCup.Entries.ContainsKey(schedule.Id)))
			{
				return;
			}
			int size = Math.Max(1, schedule.GroupUserCount);
			for (int i = 0; i < players.Count; i++)
			{
				NightCupEntry entry;
				if (!players[i].NightCup.Entries.TryGetValue(schedule.Id, out entry))
				{
					entry = new NightCupEntry { night_cup_schedule_id = schedule.Id };
					players[i].NightCup.Entries[schedule.Id] = entry;
				}
				entry.group_no = i / size + 1;
				entry.level = players[i].User.level;
			}
		}

		/// <summary>The users of a group, best first (points, goal difference, id).</summary>
		static List<Player> GroupOf(Call call, int scheduleId, int group)
		{
			return call.State.Players
				.Where(p => group != 0 && p.NightCup.Entries.ContainsKey(scheduleId) && p.NightCup.Entries[scheduleId].group_no == group)
				.OrderByDescending(p => p.NightCup.Entries[scheduleId].Point)
				.ThenByDescending(p => p.NightCup.Entries[scheduleId].goal_diff)
				.ThenBy(p => p.Id).ToList();
		}

		/// <summary>The user's entry as ResNightCupResultInfo; passed null until the night cup is over.</summary>
		static JsonObject Result(Call call, Player player, NightCupEntry entry)
		{
			if (entry == null)
			{
				return Progress.NoEntry(Progress.NightCupResultFields);
			}
			Schedule schedule = Find(call, entry.night_cup_schedule_id);
			List<Player> group = GroupOf(call, entry.night_cup_schedule_id, entry.group_no);
			int ranking = group.IndexOf(player) + 1;
			int? passed = null;
			if (schedule != null && schedule.End <= call.Now)
			{
				passed = group.Count == 1 ? PASSED_WIN_BY_DEFAULT : ranking == 1 ? PASSED_WIN : PASSED_LOSE;
			}
			return new JsonObject
			{
				["night_cup_schedule_id"] = entry.night_cup_schedule_id,
				["user_id"] = player.Id,
				["level"] = entry.level,
				["group_no"] = entry.group_no,
				["point"] = entry.Point,
				["ranking"] = ranking,
				["passed"] = passed,
				["win"] = entry.win,
				["lose"] = entry.lose,
				["draw"] = entry.draw,
				["result_viewed"] = entry.result_viewed,
				["goal_diff"] = entry.goal_diff,
			};
		}

		/// <summary>MessageGetNightCupCalculatedFlags (&amp;night_cup_schedule_id=): flags 1 once the night cup is over and ranked, else 0.</summary>
		[Command("get_night_cup_calculated_flags")]
		static JsonObject GetNightCupCalculatedFlags(Call call)
		{
			Schedule schedule = Find(call, call.Int("night_cup_schedule_id"));
			return new JsonObject { ["flags"] = schedule != null && schedule.End <= call.Now ? 1 : 0 };
		}

		/// <summary>
		/// MessageGetNightCupMatchOpponent (&amp;night_cup_schedule_id=): opponent {user, user_team, user_footballers,
		/// barcode_footballers}, the next of the group's other users in id order, turn by turn with the games played; and the user's
		/// ranking, win_count, lose_count, draw_count, goal_diff. CUP_NOT_OPEN when that night cup is not open, USER_NOT_JOINED_CUP
		/// when the user has no group in it, USER_PASSED_BY_DEFAULT when the group has no one else.
		/// </summary>
		[Command("get_night_cup_match_opponent")]
		static JsonObject GetNightCupMatchOpponent(Call call)
		{
			Schedule schedule = Find(call, call.Int("night_cup_schedule_id"));
			if (!IsOpen(call, schedule))
			{
				throw new ApiError(CUP_NOT_OPEN);
			}
			Group(call, schedule);
			NightCupEntry mine;
			if (!call.Player.NightCup.Entries.TryGetValue(schedule.Id, out mine) || mine.group_no == 0)
			{
				throw new ApiError(USER_NOT_JOINED_CUP);
			}
			List<Player> group = GroupOf(call, schedule.Id, mine.group_no);
			List<Player> others = group.Where(p => p != call.Player).OrderBy(p => p.Id).ToList();
			if (others.Count == 0)
			{
				throw new ApiError(USER_PASSED_BY_DEFAULT);
			}
			Player other = others[mine.Games % others.Count];
			var barcodes = new JsonArray();
			foreach (OwnedFootballer owned in other.Footballers.Where(f => f.footballer_type == Messages.BarcodeFootballerType))
			{
				JsonObject barcode;
				if (call.State.BarcodeFootballers.TryGetValue(owned.footballer_id, out barcode))
				{
					barcodes.Add(barcode.DeepClone());
				}
			}
			return new JsonObject
			{
				["opponent"] = new JsonObject
				{
					["user"] = Json.From(other.User),
					["user_team"] = Json.From(other.Team),
					["user_footballers"] = Json.Array(other.Footballers),
					["barcode_footballers"] = barcodes,
				},
				["ranking"] = group.IndexOf(call.Player) + 1,
				["win_count"] = mine.win,
				["lose_count"] = mine.lose,
				["draw_count"] = mine.draw,
				["goal_diff"] = mine.goal_diff,
			};
		}

		/// <summary>
		/// MessageGetNightCupRankUsers (&amp;night_cup_schedule_id=): ranking [{user, cup_result, ranking, league_ranking,
		/// friend_status}] of the user's group, best first; empty when the user has no group.
		/// </summary>
		[Command("get_night_cup_rank_users")]
		static JsonObject GetNightCupRankUsers(Call call)
		{
			int id = call.Int("night_cup_schedule_id");
			Schedule schedule = Find(call, id);
			if (IsOpen(call, schedule))
			{
				Group(call, schedule);
			}
			var ranking = new JsonArray();
			NightCupEntry mine;
			if (schedule != null && call.Player.NightCup.Entries.TryGetValue(id, out mine))
			{
				List<Player> group = GroupOf(call, id, mine.group_no);
				for (int i = 0; i < group.Count; i++)
				{
					ranking.Add(new JsonObject
					{
						["user"] = Json.From(group[i].User),
						["cup_result"] = Result(call, group[i], group[i].NightCup.Entries[id]),
						["ranking"] = i + 1,
						["league_ranking"] = Match.Ranking(call, group[i], false),
						["friend_status"] = null,
					});
				}
			}
			return new JsonObject { ["ranking"] = ranking };
		}

		/// <summary>MessageGetUserNightCupResults: cup_results [ResNightCupResultInfo], the user's entries of every night cup, newest first.</summary>
		[Command("get_user_night_cup_results")]
		static JsonObject GetUserNightCupResults(Call call)
		{
			var results = new JsonArray();
			foreach (NightCupEntry entry in call.Player.NightCup.Entries.Values.Reverse())
			{
				results.Add(Result(call, call.Player, entry));
			}
			return new JsonObject { ["cup_results"] = results };
		}

		/// <summary>MessageSaveNightCupResultViewed: body night_cup_schedule_id; marks the user's entry viewed; USER_NOT_JOINED_CUP when there is none.</summary>
		[Command("save_night_cup_result_viewed")]
		static JsonObject SaveNightCupResultViewed(Call call)
		{
			NightCupEntry entry;
			if (!call.Player.NightCup.Entries.TryGetValue(call.Int("night_cup_schedule_id"), out entry))
			{
				throw new ApiError(USER_NOT_JOINED_CUP);
			}
			entry.result_viewed = true;
			return null;
		}

		/// <summary>
		/// MessageGetNightCupUserTeam: user_team (the team registered for the night cups, else the user's team), user_footballers,
		/// formation_ids.
		/// </summary>
		[Command("get_night_cup_user_team")]
		static JsonObject GetNightCupUserTeam(Call call)
		{
			Player player = call.Player;
			return new JsonObject
			{
				["user_team"] = Json.From(player.NightCup.Team ?? player.Team),
				["user_footballers"] = Json.Array(player.Footballers),
				["formation_ids"] = Json.Array(player.Formations),
			};
		}

		/// <summary>
		/// MessageSaveNightCupUserTeam: the body is the TeamData (checked as the legend team's); registers it for the next night cup
		/// to open. CANNOT_JOIN_REGISTRATION_CUP_MATCH when none is to open.
		/// </summary>
		[Command("save_night_cup_user_team")]
		static JsonObject SaveNightCupUserTeam(Call call)
		{
			Player player = call.Player;
			Schedule next = Schedules(call).Where(s => call.Now < s.Start).OrderBy(s => s.Start).FirstOrDefault();
			if (next == null)
			{
				throw new ApiError(CANNOT_JOIN_REGISTRATION_CUP_MATCH);
			}
			player.NightCup.Team = Legend.TeamOf(player, name => call.Long(name));
			player.NightCup.Registered.Add(next.Id);
			return null;
		}

		/// <summary>The open night cup the request names (night_cup_schedule_id) and the user's entry in it; CUP_NOT_OPEN, USER_NOT_JOINED_CUP.</summary>
		static NightCupEntry Joined(Call call, out Schedule schedule)
		{
			schedule = Find(call, call.Int("night_cup_schedule_id"));
			if (!IsOpen(call, schedule))
			{
				throw new ApiError(CUP_NOT_OPEN);
			}
			Group(call, schedule);
			NightCupEntry mine;
			if (!call.Player.NightCup.Entries.TryGetValue(schedule.Id, out mine) || mine.group_no == 0)
			{
				throw new ApiError(USER_NOT_JOINED_CUP);
			}
			return mine;
		}

		static int RegulationInt(Call call, Schedule schedule, string column)
		{
			return schedule.Regulation != null ? call.Masters["master_night_cup_regulations"].GetInt(schedule.Regulation, column) : 0;
		}

		/// <summary>MessageBeginNightCupMatchTransaction: transaction_id of a new night-cup match.</summary>
		[Command("begin_night_cup_match_transaction")]
		static JsonObject BeginNightCupMatchTransaction(Call call)
		{
			return new JsonObject { ["transaction_id"] = call.Player.NightCup.Matches.Begin() };
		}

		/// <summary>
		/// MessageStartNightCupMatch: body transaction_id, night_cup_schedule_id. Takes the regulation's match_point_cost
		/// (NOT_ENOUGH_MATCH_POINT when the user has less); TRANSACTION_NOT_FOUND, TRANSACTION_ALREADY_COMMITTED; the errors of Joined.
		/// </summary>
		[Command("start_night_cup_match")]
		static JsonObject StartNightCupMatch(Call call)
		{
			call.Player.NightCup.Matches.CheckStart(call);
			Schedule schedule;
			Joined(call, out schedule);
			call.Player.NightCup.Matches.Start(call, RegulationInt(call, schedule, "match_point_cost"));
			return new JsonObject();
		}

		/// <summary>
		/// MessageSaveNightCupMatch: body transaction_id, night_cup_schedule_id, opponent_id, user_score, opponent_score ... Counts the
		/// result in the user's entry and gives the regulation's supporters; answers user, user_footballers. TRANSACTION_ALREADY_COMMITTED
		/// once saved, INVALID_TRANSACTION_STATE before it started; the errors of Joined.
		/// </summary>
		[Command("save_night_cup_match")]
		static JsonObject SaveNightCupMatch(Call call)
		{
			call.Player.NightCup.Matches.CheckSave(call);
			Schedule schedule;
			NightCupEntry mine = Joined(call, out schedule);
			string outcome = call.Player.NightCup.Matches.Save(call, column => RegulationInt(call, schedule, column));
			if (outcome == "win") mine.win++;
			else if (outcome == "lose") mine.lose++;
			else mine.draw++;
			mine.goal_diff += call.Int("user_score") - call.Int("opponent_score");
			return new JsonObject
			{
				["user"] = Json.From(call.Player.User),
				["user_footballers"] = Json.Array(call.Player.Footballers),
			};
		}

		static DateTime At(string text)
		{
			return DateTime.Parse(text, CultureInfo.InvariantCulture);
		}
	}
}
