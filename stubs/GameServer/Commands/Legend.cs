// Game server stand-in: the legend mission (get_legend_info, get_legend_helpers, get_legend_user_team, save_Legend_user_team),
// the legend match (begin_legend_match_transaction, start_legend_match, save_legend_match), the circle's skill slot (play_skill_slot),
// the user's titles (get_user_nicknames, save_user_nicknames) and the stats screen's dispatched player
// (get_user_cup_helper_footballer). A legend schedule (legend_schedules) is open from its
// start_at to its end_at by the server's clock; the first ask while one is open enters the user in its first circle
// (legend_circles) and first mission (legend_missions). Whether the entry and result dialogs were seen is kept by
// save_legend_entry_viewed / save_legend_result_viewed (Commands/Messages.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>A user's legend entries, legend team and titles as the server keeps them.</summary>
	public sealed class LegendRecord
	{
		/// <summary>The user's circle results (the game's ResLegendCircleResult), oldest first.</summary>
		public List<LegendCircleEntry> Circles = new List<LegendCircleEntry>();

		/// <summary>The user's mission results (the game's ResLegendMissionResult), oldest first.</summary>
		public List<LegendMissionEntry> Missions = new List<LegendMissionEntry>();

		/// <summary>The team saved by save_Legend_user_team; null until then (the user's own team stands in).</summary>
		public TeamData Team;

		/// <summary>The titles the user holds (the game's CNickNameData).</summary>
		public List<Nickname> Nicknames = new List<Nickname>();

		/// <summary>The user's legend matches by transaction id.</summary>
		public Dictionary<string, LegendMatch> Matches = new Dictionary<string, LegendMatch>();
	}

	/// <summary>One legend match: begun, started (the legend points taken), saved (the mission it cleared, if any).</summary>
	public sealed class LegendMatch
	{
		public string TransactionId;
		public bool Started;
		public bool Saved;
		public int UserScore;
		public int OpponentScore;
		/// <summary>The mission (legend_missions id) the match cleared, 0 none.</summary>
		public int ClearedMissionId;
	}

	public sealed class LegendCircleEntry
	{
		public int legend_schedule_id;
		public int legend_circle_id;
		public int circle_number;
		public int legend_level;
		public int? item_id;
		/// <summary>0 none, 1 a skill slot pending, 2 the circle done.</summary>
		public int slot_flg;
		/// <summary>The skill the circle's skill slot gave (play_skill_slot), 0 before.</summary>
		public int SlotSkillId;
		public int goal_diff;
		public int win;
		public int lose;
		public int draw;
	}

	public sealed class LegendMissionEntry
	{
		public int legend_schedule_id;
		public int legend_circle_id;
		public int legend_mission_id;
		public int circle_number;
		public int mission_number;
		public int challenge_cnt;
		public int success_cnt;
	}

	public sealed class Nickname
	{
		public int id;
		public string nickname;
		public string updated_at;
	}
}

namespace GameServer.Commands
{
	static class Legend
	{
		/// <summary>
		/// MessageGetLegendInfo: current / previous / next_legend_schedule_id, and the user's circle and mission results of the
		/// current and the previous schedule (lists in order; the game keys them 1..N).
		/// </summary>
		public static JsonObject Info(Call call)
		{
			Masters.Table schedules = call.Masters["legend_schedules"];
			LegendRecord record = call.Player.Legend;
			int current = 0, previous = 0, next = 0;
			DateTime nextStart = DateTime.MaxValue;
			if (schedules != null)
			{
				foreach (string[] row in schedules.Rows)
				{
					int id = schedules.GetInt(row, "id");
					DateTime start = At(schedules.Get(row, "start_at"));
					DateTime end = At(schedules.Get(row, "end_at"));
					if (start <= call.Now && call.Now < end && current == 0)
					{
						current = id;
					}
					else if (call.Now < start && start < nextStart)
					{
						next = id;
						nextStart = start;
					}
				}
				// The previous schedule: the last one the user took part in that is no longer open.
				previous = record.Circles.Select(c => c.legend_schedule_id).Where(id => id != current).LastOrDefault();
			}
			if (current != 0)
			{
				Enter(call, current);
			}
			return new JsonObject
			{
				["current_legend_schedule_id"] = current,
				["previous_legend_schedule_id"] = previous,
				["next_legend_schedule_id"] = next,
				["current_legend_circle_result"] = CircleResults(call.Player, current),
				["current_legend_mission_result"] = MissionResults(record, current),
				["previous_legend_circle_result"] = CircleResults(call.Player, previous),
				["previous_legend_mission_result"] = MissionResults(record, previous),
			};
		}

		/// <summary>The user's first circle and first mission of the schedule, made on the first ask.</summary>
		static void Enter(Call call, int scheduleId)
		{
			LegendRecord record = call.Player.Legend;
			if (record.Circles.Any(c => c.legend_schedule_id == scheduleId))
			{
				return;
			}
			Masters.Table circles = call.Masters["legend_circles"];
			string[] circle = circles?.Rows.Where(r => circles.GetInt(r, "legend_schedule_id") == scheduleId)
				.OrderBy(r => circles.GetInt(r, "circle_number")).FirstOrDefault();
			if (circle == null)
			{
				return;
			}
			int circleId = circles.GetInt(circle, "id");
			int circleNumber = circles.GetInt(circle, "circle_number");
			record.Circles.Add(new LegendCircleEntry { legend_schedule_id = scheduleId, legend_circle_id = circleId, circle_number = circleNumber });
			Masters.Table missions = call.Masters["legend_missions"];
			string[] mission = missions?.Rows.Where(r => missions.GetInt(r, "legend_circle_id") == circleId)
				.OrderBy(r => missions.GetInt(r, "mission_number")).FirstOrDefault();
			if (mission != null)
			{
				record.Missions.Add(new LegendMissionEntry
				{
					legend_schedule_id = scheduleId,
					legend_circle_id = circleId,
					legend_mission_id = missions.GetInt(mission, "id"),
					circle_number = circleNumber,
					mission_number = missions.GetInt(mission, "mission_number"),
				});
			}
		}

		static JsonArray CircleResults(Player player, int scheduleId)
		{
			var list = new JsonArray();
			foreach (LegendCircleEntry c in player.Legend.Circles.Where(c => scheduleId != 0 && c.legend_schedule_id == scheduleId))
			{
				list.Add(new JsonObject
				{
					["legend_circle_id"] = c.legend_circle_id,
					["circle_number"] = c.circle_number,
					["legend_level"] = c.legend_level,
					["item_id"] = c.item_id,
					["entry_viewed"] = player.LegendEntriesViewed.Contains(scheduleId) ? 1 : 0,
					["result_viewed"] = player.LegendResultsViewed.Contains(scheduleId) ? 1 : 0,
					["slot_flg"] = c.slot_flg,
					["goal_diff"] = c.goal_diff,
					["win"] = c.win,
					["lose"] = c.lose,
					["draw"] = c.draw,
				});
			}
			return list;
		}

		static JsonArray MissionResults(LegendRecord record, int scheduleId)
		{
			var list = new JsonArray();
			foreach (LegendMissionEntry m in record.Missions.Where(m => scheduleId != 0 && m.legend_schedule_id == scheduleId))
			{
				list.Add(new JsonObject
				{
					["legend_circle_id"] = m.legend_circle_id,
					["legend_mission_id"] = m.legend_mission_id,
					["circle_number"] = m.circle_number,
					["mission_number"] = m.mission_number,
					["challenge_cnt"] = m.challenge_cnt,
					["success_cnt"] = m.success_cnt,
				});
			}
			return list;
		}

		/// <summary>
		/// MessageGetLegendHelpers: helpers [{user, user_footballer, footballer_type, footballer_id, footballer}], the legend
		/// helper footballer of each of the user's friends that has one (of the users the helper setting names, when manual).
		/// </summary>
		[Command("get_legend_helpers")]
		static JsonObject GetLegendHelpers(Call call)
		{
			Player player = call.Player;
			IEnumerable<int> ids = player.LegendHelpers.ManualMode != 0
				? player.LegendHelpers.UserIds.Where(id => id != 0)
				: call.State.Friendships.FriendsOf(player.Id).Select(f => f.Key);
			var helpers = new JsonArray();
			foreach (int id in ids)
			{
				Player other = call.State.FindUser(id);
				OwnedFootballer helper = other?.Footballers.FirstOrDefault(f => f.is_legend_helper != 0);
				if (helper != null)
				{
					helpers.Add(Messages.HelperEntry(call, other, helper));
				}
			}
			return new JsonObject { ["helpers"] = helpers };
		}

		/// <summary>MessageGetLegendUserTeam: user_team (the legend team, or the user's team before one is saved), user_footballers, formation_ids.</summary>
		[Command("get_legend_user_team")]
		static JsonObject GetLegendUserTeam(Call call)
		{
			Player player = call.Player;
			return new JsonObject
			{
				["user_team"] = Json.From(player.Legend.Team ?? player.Team),
				["user_footballers"] = Json.Array(player.Footballers),
				["formation_ids"] = Json.Array(player.Formations),
			};
		}

		/// <summary>
		/// MessageSaveLegendUserTeam: the body is the TeamData; every footballer must be the user's (USER_FOOTBALLER_NOT_FOUND)
		/// and the formation one the user holds (INVALID_REQUEST_PARAMETER). LEGEND_NOT_PARTICIPATION with no open schedule entered.
		/// </summary>
		[Command("save_Legend_user_team")]
		static JsonObject SaveLegendUserTeam(Call call)
		{
			Player player = call.Player;
			if (Info(call)["current_legend_schedule_id"].GetValue<int>() == 0)
			{
				throw new ApiError(LEGEND_NOT_PARTICIPATION);
			}
			player.Legend.Team = TeamOf(player, name => call.Long(name));
			return null;
		}

		/// <summary>
		/// The TeamData a save sends (value: each of its fields by name, 0 when absent): every footballer must be the user's
		/// (USER_FOOTBALLER_NOT_FOUND) and the formation one the user holds (INVALID_REQUEST_PARAMETER).
		/// </summary>
		public static TeamData TeamOf(Player player, Func<string, long> value)
		{
			var team = new TeamData { user_id = player.Id, formation_id = (int)value("formation_id") };
			if (!player.Formations.Contains(team.formation_id))
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			foreach (var field in typeof(TeamData).GetFields().Where(f => f.Name.StartsWith("user_footballer_id", StringComparison.Ordinal)))
			{
				long id = value(field.Name);
				if (id == 0)
				{
					continue;
				}
				if (!player.Footballers.Any(f => f.id == id))
				{
					throw new ApiError(USER_FOOTBALLER_NOT_FOUND);
				}
				field.SetValue(team, (long?)id);
			}
			return team;
		}

		/// <summary>
		/// MessageGetUserCupHelperFootballer (&amp;user_id=a,b; the stats screen asks for the user's own dispatched player):
		/// user_cup_helper_footballer_info [{user, user_footballer, footballer_type, footballer_id, footballer}] for each listed
		/// user: its cup helper footballer, or its first footballer when none is (the screen checks is_cup_helper itself).
		/// </summary>
		[Command("get_user_cup_helper_footballer")]
		static JsonObject GetUserCupHelperFootballer(Call call)
		{
			return new JsonObject { ["user_cup_helper_footballer_info"] = Messages.HelpersOfUsers(call, f => f.is_cup_helper != 0, true) };
		}

		/// <summary>MessageGetNickNames: nicknames [{id, nickname, updated_at}], the titles the user holds.</summary>
		[Command("get_user_nicknames")]
		static JsonObject GetUserNicknames(Call call)
		{
			return new JsonObject { ["nicknames"] = Json.Array(call.Player.Legend.Nicknames) };
		}

		/// <summary>MessageSaveNickName: body id, a title the user holds (0 for none); it becomes user.nickname / user_nickname_id.</summary>
		[Command("save_user_nicknames")]
		static JsonObject SaveUserNicknames(Call call)
		{
			int id = call.Int("id");
			UserData user = call.Player.User;
			if (id == 0)
			{
				user.user_nickname_id = null;
				user.nickname = "";
				return null;
			}
			Nickname chosen = call.Player.Legend.Nicknames.FirstOrDefault(n => n.id == id) ?? throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			user.user_nickname_id = chosen.id;
			user.nickname = chosen.nickname;
			return null;
		}

		/// <summary>MessageBeginLegendMatchTransaction: transaction_id, a new legend match.</summary>
		[Command("begin_legend_match_transaction")]
		static JsonObject BeginLegendMatchTransaction(Call call)
		{
			var match = new LegendMatch { TransactionId = Guid.NewGuid().ToString("N") };
			call.Player.Legend.Matches.Add(match.TransactionId, match);
			return new JsonObject { ["transaction_id"] = match.TransactionId };
		}

		/// <summary>
		/// MessageStartLegendMatch: body legend_schedule_id, transaction_id. LEGEND_NOT_OPEN unless the schedule is the open one the
		/// user entered; takes the current circle's legend_point_cost (NOT_ENOUGH_LEGEND_POINT when the user has less).
		/// </summary>
		[Command("start_legend_match")]
		static JsonObject StartLegendMatch(Call call)
		{
			LegendMatch match = FindMatch(call);
			if (match.Started)
			{
				throw new ApiError(TRANSACTION_ALREADY_COMMITTED);
			}
			LegendCircleEntry circle = OpenCircle(call);
			UserData user = call.Player.User;
			int cost = CircleInt(call, circle.legend_circle_id, "legend_point_cost");
			if (user.legend_point < cost)
			{
				throw new ApiError(NOT_ENOUGH_LEGEND_POINT);
			}
			user.legend_point -= cost;
			match.Started = true;
			return new JsonObject();
		}

		/// <summary>
		/// MessageSaveLegendMatch: body transaction_id, legend_schedule_id, legend_mission_result, formation_id, rarity_sum,
		/// finish_pattern_ids, skill_ids, user_score, opponent_score, experiences, legend_level. legend_mission_result is the
		/// SHA-256 of the cleared mission's id (0 for none) followed by the match's figures in the game's text (LegendInfo.
		/// GetMissionResultHash); any other value is INVALID_REQUEST_PARAMETER. The current mission counts a challenge, and a
		/// success when cleared; at its achivement_number it gives its item and the next mission opens, or after the circle's last
		/// one the circle's skill slot (slot_flg 1). The circle counts the result; the circle's awards are given.
		/// Answers user, user_footballers.
		/// </summary>
		[Command("save_legend_match")]
		static JsonObject SaveLegendMatch(Call call)
		{
			LegendMatch match = FindMatch(call);
			if (match.Saved)
			{
				throw new ApiError(TRANSACTION_ALREADY_COMMITTED);
			}
			if (!match.Started)
			{
				throw new ApiError(INVALID_TRANSACTION_STATE);
			}
			Player player = call.Player;
			LegendCircleEntry circle = OpenCircle(call);
			LegendMissionEntry mission = player.Legend.Missions.Last(m => m.legend_circle_id == circle.legend_circle_id);
			match.UserScore = call.Int("user_score");
			match.OpponentScore = call.Int("opponent_score");
			string figures = "{\"formation_id\":" + call.Int("formation_id") + ",\"rarity_sum\":" + call.Int("rarity_sum")
				+ ",\"finish_pattern_ids\":[" + string.Join(",", Longs(call.Body["finish_pattern_ids"])) + "],\"skill_ids\":["
				+ string.Join(",", Longs(call.Body["skill_ids"])) + "],\"user_score\":" + match.UserScore + ",\"opponent_score\":"
				+ match.OpponentScore + "}";
			string hash = call.Str("legend_mission_result");
			if (hash == Sha256(mission.legend_mission_id + figures))
			{
				match.ClearedMissionId = mission.legend_mission_id;
			}
			else if (hash != Sha256("0" + figures))
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			match.Saved = true;

			UserData user = player.User;
			string outcome = match.UserScore > match.OpponentScore ? "win" : match.UserScore < match.OpponentScore ? "lose" : "draw";
			if (outcome == "win") circle.win++; else if (outcome == "lose") circle.lose++; else circle.draw++;
			circle.goal_diff += match.UserScore - match.OpponentScore;
			circle.legend_level = call.Int("legend_level");
			user.supporter_cnt += CircleInt(call, circle.legend_circle_id, "award_" + outcome + "_supporter_cnt");
			user.game_point += CircleInt(call, circle.legend_circle_id, "award_game_point");
			int experience = CircleInt(call, circle.legend_circle_id, "award_" + outcome + "_exp");
			foreach (JsonObject gained in (call.Body["experiences"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
			{
				long id;
				OwnedFootballer owned = Json.TryLong(gained, "user_footballer_id", out id) ? player.Footballers.FirstOrDefault(f => f.id == id) : null;
				if (owned != null)
				{
					Commands.Training.GainExperience(call.Masters, owned, experience);
				}
			}

			mission.challenge_cnt++;
			if (match.ClearedMissionId != 0)
			{
				mission.success_cnt++;
				Masters.Table missions = call.Masters["legend_missions"];
				string[] row = missions.Find("id", mission.legend_mission_id.ToString());
				if (mission.success_cnt == missions.GetInt(row, "achivement_number"))
				{
					player.AddItem(missions.GetInt(row, "item_id"), missions.GetInt(row, "cnt"));
					string[] next = missions.Rows.FirstOrDefault(r => missions.GetInt(r, "legend_circle_id") == circle.legend_circle_id
						&& missions.GetInt(r, "mission_number") == mission.mission_number + 1);
					if (next != null)
					{
						player.Legend.Missions.Add(new LegendMissionEntry
						{
							legend_schedule_id = circle.legend_schedule_id,
							legend_circle_id = circle.legend_circle_id,
							legend_mission_id = missions.GetInt(next, "id"),
							circle_number = circle.circle_number,
							mission_number = mission.mission_number + 1,
						});
					}
					else
					{
						circle.slot_flg = 1;
					}
				}
			}
			return new JsonObject
			{
				["user"] = Json.From(user),
				["user_footballers"] = Json.Array(player.Footballers),
			};
		}

		/// <summary>
		/// MessageGetLegendSkillSlot: body legend_circle_id, a circle of the user's whose skill slot is pending (slot_flg 1; else
		/// INVALID_REQUEST_PARAMETER). Draws one of the circle's three skills by their ratios, and a title: one of the four mission
		/// types of the circle's last mission by the mission's nickname ratios, its nickname_id in legend_nicknames. The user holds
		/// the title from then on and the circle is done (slot_flg 2). Answers skill_id, nickname.
		/// </summary>
		[Command("play_skill_slot")]
		static JsonObject PlaySkillSlot(Call call)
		{
			int circleId = call.Int("legend_circle_id");
			LegendRecord record = call.Player.Legend;
			LegendCircleEntry circle = record.Circles.LastOrDefault(c => c.legend_circle_id == circleId && c.slot_flg == 1)
				?? throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			Masters.Table circles = call.Masters["legend_circles"];
			string[] circleRow = circles.Find("id", circleId.ToString());
			int skill = Draw(circles, circleRow, "skill_id{0}", "skill_id{0}_ratio", 3);

			Masters.Table missions = call.Masters["legend_missions"];
			string[] last = missions.Rows.Where(r => missions.GetInt(r, "legend_circle_id") == circleId)
				.OrderBy(r => missions.GetInt(r, "mission_number")).Last();
			int type = Draw(missions, last, "mission_type_id{0}", "nickname_id{0}_ratio", 4);
			Masters.Table types = call.Masters["legend_mission_types"];
			int nicknameId = types.GetInt(types.Find("id", type.ToString()), "nickname_id");
			Masters.Table nicknames = call.Masters["legend_nicknames"];
			string nickname = nicknames.Get(nicknames.Find("id", nicknameId.ToString()), "nickname");
			if (!record.Nicknames.Any(n => n.id == nicknameId))
			{
				record.Nicknames.Add(new Nickname { id = nicknameId, nickname = nickname, updated_at = call.Now.ToString("yyyy-MM-dd HH:mm:ss") });
			}
			circle.SlotSkillId = skill;
			circle.slot_flg = 2;
			return new JsonObject { ["skill_id"] = skill, ["nickname"] = nickname };
		}

		static readonly Random random = new Random();

		/// <summary>One of a row's values (columns VALUE with {0} = 1..count) drawn by the weights in the columns WEIGHT.</summary>
		static int Draw(Masters.Table table, string[] row, string value, string weight, int count)
		{
			int total = Enumerable.Range(1, count).Sum(i => table.GetInt(row, string.Format(weight, i)));
			int pick = random.Next(Math.Max(total, 1));
			for (int i = 1; i <= count; i++)
			{
				pick -= table.GetInt(row, string.Format(weight, i));
				if (pick < 0)
				{
					return table.GetInt(row, string.Format(value, i));
				}
			}
			return table.GetInt(row, string.Format(value, 1));
		}

		static LegendMatch FindMatch(Call call)
		{
			LegendMatch match;
			string transactionId = call.Str("transaction_id");
			if (transactionId == null || !call.Player.Legend.Matches.TryGetValue(transactionId, out match))
			{
				throw new ApiError(TRANSACTION_NOT_FOUND);
			}
			return match;
		}

		/// <summary>The user's latest circle of the body's legend_schedule_id, when that schedule is open (else LEGEND_NOT_OPEN).</summary>
		static LegendCircleEntry OpenCircle(Call call)
		{
			int scheduleId = call.Int("legend_schedule_id");
			LegendCircleEntry circle = call.Player.Legend.Circles.LastOrDefault(c => c.legend_schedule_id == scheduleId);
			if (scheduleId == 0 || circle == null || Info(call)["current_legend_schedule_id"].GetValue<int>() != scheduleId)
			{
				throw new ApiError(LEGEND_NOT_OPEN);
			}
			return circle;
		}

		static int CircleInt(Call call, int circleId, string column)
		{
			Masters.Table circles = call.Masters["legend_circles"];
			string[] row = circles?.Find("id", circleId.ToString());
			return row != null ? circles.GetInt(row, column) : 0;
		}

		static IEnumerable<long> Longs(JsonNode node)
		{
			return (node as JsonArray ?? new JsonArray()).Select(n => Json.ToLong(n));
		}

		static string Sha256(string text)
		{
			return Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
		}

		static DateTime At(string text)
		{
			return DateTime.Parse(text, CultureInfo.InvariantCulture);
		}

		const int LEGEND_NOT_OPEN = 2000;
		const int LEGEND_NOT_PARTICIPATION = 2004;
		/// <summary>The game has no code of its own for legend points short; the match points' one answers.</summary>
		const int NOT_ENOUGH_LEGEND_POINT = 11;
		const int TRANSACTION_NOT_FOUND = 30;
		const int TRANSACTION_ALREADY_COMMITTED = 31;
		const int INVALID_TRANSACTION_STATE = 32;
		const int USER_FOOTBALLER_NOT_FOUND = 8;
	}
}
