// Game server stand-in: the cup (get_cup_info, get_cup_calculated_flags, get_cup_rank_users, get_user_cup_results,
// get_cup_helpers, get_cup_match_opponent, begin_cup_match_transaction, start_cup_match, save_cup_match, save_cup_result_viewed,
// get_friend_cup_info). A cup (cup_schedules) runs its four phases (cup_schedule_phases of its phase group) from each phase's
// start_at to its end_at by the server's clock. Users whose team is registered for a cup are put in groups of the phase's
// group_user_count, in the order of their ids, when the phase is first asked about while open; those ranked within
// next_phase_ranking of their group when a phase ends go on to the next phase.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>A user's cup entries as the server keeps them.</summary>
	public sealed class CupRecord
	{
		/// <summary>The cup schedules the user's team is registered for.</summary>
		public HashSet<int> Registered = new HashSet<int>();

		/// <summary>The user's entries by cup_number.</summary>
		public SortedDictionary<int, CupEntry> Entries = new SortedDictionary<int, CupEntry>();

		/// <summary>The team the user registered for the cups (save_user_team &amp;cup_number=); null before.</summary>
		public TeamData Team;

		/// <summary>Cup matches begun, started and saved.</summary>
		public MatchTransactions Matches = new MatchTransactions();
	}

	/// <summary>
	/// A user's cup or night-cup matches by transaction id (the request's transaction_id): begun, started (the match points
	/// taken), saved. TRANSACTION_NOT_FOUND for an id not begun.
	/// </summary>
	public sealed class MatchTransactions
	{
		const int NOT_ENOUGH_MATCH_POINT = 11;
		const int TRANSACTION_NOT_FOUND = 30;
		const int TRANSACTION_ALREADY_COMMITTED = 31;
		const int INVALID_TRANSACTION_STATE = 32;

		readonly Dictionary<string, bool> started = new Dictionary<string, bool>();
		readonly HashSet<string> saved = new HashSet<string>();

		/// <summary>A new match's transaction id.</summary>
		public string Begin()
		{
			string id = Guid.NewGuid().ToString("N");
			started.Add(id, false);
			return id;
		}

		bool Started(Call call)
		{
			bool value;
			string id = call.Str("transaction_id");
			if (id == null || !started.TryGetValue(id, out value))
			{
				throw new ApiError(TRANSACTION_NOT_FOUND);
			}
			return value;
		}

		/// <summary>Before a start: TRANSACTION_ALREADY_COMMITTED once started.</summary>
		public void CheckStart(Call call)
		{
			if (Started(call))
			{
				throw new ApiError(TRANSACTION_ALREADY_COMMITTED);
			}
		}

		/// <summary>Starts the match: takes cost match points (NOT_ENOUGH_MATCH_POINT when the user has less).</summary>
		public void Start(Call call, int cost)
		{
			UserData user = call.Player.User;
			if (user.match_point < cost)
			{
				throw new ApiError(NOT_ENOUGH_MATCH_POINT);
			}
			user.match_point -= cost;
			started[call.Str("transaction_id")] = true;
		}

		/// <summary>Before a save: INVALID_TRANSACTION_STATE before the start, TRANSACTION_ALREADY_COMMITTED once saved.</summary>
		public void CheckSave(Call call)
		{
			if (!Started(call))
			{
				throw new ApiError(INVALID_TRANSACTION_STATE);
			}
			if (saved.Contains(call.Str("transaction_id")))
			{
				throw new ApiError(TRANSACTION_ALREADY_COMMITTED);
			}
		}

		/// <summary>
		/// Saves the match: marks it saved, gives the regulation's supporters of its outcome (award_win/lose/draw_supporter_cnt by
		/// regulation) and answers the outcome ("win", "lose" or "draw") of user_score against opponent_score.
		/// </summary>
		public string Save(Call call, Func<string, int> regulation)
		{
			saved.Add(call.Str("transaction_id"));
			int score = call.Int("user_score");
			int against = call.Int("opponent_score");
			string outcome = score > against ? "win" : score < against ? "lose" : "draw";
			call.Player.User.supporter_cnt += regulation("award_" + outcome + "_supporter_cnt");
			return outcome;
		}
	}

	/// <summary>One cup's results of a user (the game's ResCupResultInfo); arrays by phase - 1.</summary>
	public sealed class CupEntry
	{
		public int cup_number;
		public int[] level = new int[4];
		public int[] group = new int[4];
		public int[] win = new int[4];
		public int[] lose = new int[4];
		public int[] draw = new int[4];
		public int[] goal_diff = new int[4];
		public bool[] result_viewed = new bool[4];


		public int Point(int index)
		{
			return win[index] * 3 + draw[index];
		}
	}
}

namespace GameServer.Commands
{
	static class Cup
	{
		const int REGIST_STATE_TEAM = 2;
		const int REGIST_STATE_GROUPED = 4;
		const int PASSED_LOSE = 1;
		const int PASSED_WIN = 2;
		const int CUP_NOT_OPEN = 120;
		const int USER_NOT_JOINED_CUP = 121;
		const int USER_NOT_REACHED_PHASE = 122;
		const int USER_PASSED_BY_DEFAULT = 123;

		/// <summary>A cup's schedule row and its phase rows (1..4) by the master tables.</summary>
		sealed class Schedule
		{
			public int Id, CupNumber;
			public Masters.Table Phases;
			public List<string[]> PhaseRows = new List<string[]>();

			public string[] Phase(int number)
			{
				return number >= 1 && number <= PhaseRows.Count ? PhaseRows[number - 1] : null;
			}

			public DateTime Start(int number) { return At(Phases.Get(Phase(number), "start_at")); }
			public DateTime End(int number) { return At(Phases.Get(Phase(number), "end_at")); }
			public int Int(int number, string column) { return Phases.GetInt(Phase(number), column); }
		}

		static List<Schedule> Schedules(Call call)
		{
			var list = new List<Schedule>();
			Masters.Table schedules = call.Masters["cup_schedules"];
			Masters.Table phases = call.Masters["cup_schedule_phases"];
			if (schedules == null || phases == null)
			{
				return list;
			}
			foreach (string[] row in schedules.Rows)
			{
				string group = schedules.Get(row, "cup_schedule_phase_group_id");
				var schedule = new Schedule { Id = schedules.GetInt(row, "id"), CupNumber = schedules.GetInt(row, "cup_number"), Phases = phases };
				schedule.PhaseRows = phases.Rows.Where(p => phases.Get(p, "cup_schedule_phase_group_id") == group)
					.OrderBy(p => phases.GetInt(p, "phase_number")).ToList();
				if (schedule.PhaseRows.Count > 0)
				{
					list.Add(schedule);
				}
			}
			return list;
		}

		/// <summary>The cup and phase open at the time (null, 0 when none).</summary>
		static Schedule Open(Call call, out int phase)
		{
			foreach (Schedule schedule in Schedules(call))
			{
				for (int number = 1; number <= schedule.PhaseRows.Count; number++)
				{
					if (schedule.Start(number) <= call.Now && call.Now < schedule.End(number))
					{
						phase = number;
						return schedule;
					}
				}
			}
			phase = 0;
			return null;
		}

		/// <summary>
		/// MessageGetCupInfo: the open cup and phase, the next phase to open (of the open cup, else of the next cup), the user's
		/// entry of the open cup and of the one before, the registration state bits of both cups, and user.
		/// </summary>
		public static JsonObject Info(Call call)
		{
			int phase;
			Schedule current = Open(call, out phase);
			Schedule next = null;
			int nextPhase = 0;
			DateTime nextStart = DateTime.MaxValue;
			foreach (Schedule schedule in Schedules(call))
			{
				for (int number = 1; number <= schedule.PhaseRows.Count; number++)
				{
					DateTime start = schedule.Start(number);
					if (call.Now < start && start < nextStart)
					{
						next = schedule;
						nextPhase = number;
						nextStart = start;
					}
				}
			}
			if (current != null)
			{
				Group(call, current, phase);
			}
			CupRecord record = call.Player.Cup;
			CupEntry now = current != null && record.Entries.ContainsKey(current.CupNumber) ? record.Entries[current.CupNumber] : null;
			CupEntry previous = record.Entries.Values.LastOrDefault(e => current == null || e.cup_number < current.CupNumber);
			return new JsonObject
			{
				["current_cup_schedule_id"] = current != null ? current.Id : 0,
				["current_cup_phase_number"] = phase,
				["current_cup_result"] = Result(call, call.Player, now),
				["previous_cup_result"] = Result(call, call.Player, previous),
				["next_cup_schedule_id"] = next != null ? next.Id : 0,
				["next_cup_phase_number"] = nextPhase,
				["league_ranking_in_hometown"] = Match.Ranking(call, call.Player, true),
				["league_ranking"] = Match.Ranking(call, call.Player, false),
				["current_cup_schedule_registration_state"] = current != null ? State(call.Player, current) : 0,
				["next_cup_schedule_registration_state"] = next != null ? State(call.Player, next) : 0,
				["user"] = Json.From(call.Player.User),
			};
		}

		/// <summary>save_user_team &amp;cup_number=: registers the user's team for that cup; returns the cup team to fill.</summary>
		public static TeamData Register(Call call, Player player, int cupNumber)
		{
			Schedule schedule = OfCup(call, cupNumber);
			if (schedule == null)
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			player.Cup.Registered.Add(schedule.Id);
			player.Cup.Team = player.Cup.Team ?? new TeamData { user_id = player.Id };
			return player.Cup.Team;
		}

		/// <summary>get_user_team &amp;cup_number=: the team the user registered for that cup, else null.</summary>
		public static TeamData TeamOf(Call call, Player player, int cupNumber)
		{
			Schedule schedule = OfCup(call, cupNumber);
			return schedule != null && player.Cup.Registered.Contains(schedule.Id) ? player.Cup.Team ?? player.Team : null;
		}

		/// <summary>REGIST_STATE_TEAM when the team is registered; REGIST_STATE_GROUPED once the user is in a group of the cup.</summary>
		static int State(Player player, Schedule schedule)
		{
			int state = player.Cup.Registered.Contains(schedule.Id) ? REGIST_STATE_TEAM : 0;
			CupEntry entry;
			if (player.Cup.Entries.TryGetValue(schedule.CupNumber, out entry) && entry.group.Any(g => g != 0))
			{
				state |= REGIST_STATE_GROUPED;
			}
			return state;
		}

		/// <summary>Puts the users who take part in the phase and have no group yet into groups of group_user_count.</summary>
		static void Group(Call call, Schedule schedule, int phase)
		{
			int index = phase - 1;
			var players = call.State.Players.Where(p => TakesPart(call, p, schedule, phase)).OrderBy(p => p.Id).ToList();
			if (players.All(p => p.Cup.Entries.ContainsKey(schedule.CupNumber) && p.Cup.Entries[schedule.CupNumber].group[index] != 0))
			{
				return;
			}
			int size = Math.Max(1, schedule.Int(phase, "group_user_count"));
			for (int i = 0; i < players.Count; i++)
			{
				CupEntry entry;
				if (!players[i].Cup.Entries.TryGetValue(schedule.CupNumber, out entry))
				{
					entry = new CupEntry { cup_number = schedule.CupNumber };
					players[i].Cup.Entries[schedule.CupNumber] = entry;
				}
				entry.group[index] = i / size + 1;
				entry.level[index] = players[i].User.level;
			}
		}

		/// <summary>Phase 1: the team is registered for the cup; later phases: the user passed the phase before.</summary>
		static bool TakesPart(Call call, Player player, Schedule schedule, int phase)
		{
			if (phase == 1)
			{
				return player.Cup.Registered.Contains(schedule.Id);
			}
			return Passed(call, player, schedule, phase - 1) == PASSED_WIN;
		}

		/// <summary>The users of the player's group in the phase, best first (points, goal difference, id).</summary>
		static List<Player> GroupOf(Call call, Schedule schedule, int phase, int group)
		{
			int index = phase - 1;
			return call.State.Players
				.Where(p => p.Cup.Entries.ContainsKey(schedule.CupNumber) && p.Cup.Entries[schedule.CupNumber].group[index] == group && group != 0)
				.OrderByDescending(p => p.Cup.Entries[schedule.CupNumber].Point(index))
				.ThenByDescending(p => p.Cup.Entries[schedule.CupNumber].goal_diff[index])
				.ThenBy(p => p.Id).ToList();
		}

		static int Ranking(Call call, Player player, Schedule schedule, int phase)
		{
			CupEntry entry;
			if (!player.Cup.Entries.TryGetValue(schedule.CupNumber, out entry) || entry.group[phase - 1] == 0)
			{
				return 0;
			}
			return GroupOf(call, schedule, phase, entry.group[phase - 1]).IndexOf(player) + 1;
		}

		/// <summary>Once the phase is over: PASSED_WIN within next_phase_ranking of the group, else PASSED_LOSE; null before.</summary>
		static int? Passed(Call call, Player player, Schedule schedule, int phase)
		{
			int ranking = Ranking(call, player, schedule, phase);
			if (ranking == 0 || call.Now < schedule.End(phase))
			{
				return null;
			}
			return ranking <= schedule.Int(phase, "next_phase_ranking") && phase < schedule.PhaseRows.Count ? PASSED_WIN : PASSED_LOSE;
		}

		static Schedule OfCup(Call call, int cupNumber)
		{
			return Schedules(call).FirstOrDefault(s => s.CupNumber == cupNumber);
		}

		/// <summary>The user's entry as ResCupResultInfo: every field null when there is none, a phase's fields null before its group.</summary>
		static JsonObject Result(Call call, Player player, CupEntry entry)
		{
			if (entry == null)
			{
				return Progress.NoEntry(Progress.CupResultFields());
			}
			Schedule schedule = OfCup(call, entry.cup_number);
			Masters.Table hometowns = call.Masters["hometowns"];
			Masters.Table areas = call.Masters["areas"];
			string[] hometown = hometowns?.Find("id", player.User.hometown_id.ToString(CultureInfo.InvariantCulture));
			int areaId = hometown != null ? hometowns.GetInt(hometown, "area_id") : 0;
			string[] area = areas?.Find("id", areaId.ToString(CultureInfo.InvariantCulture));
			var json = new JsonObject
			{
				["cup_number"] = entry.cup_number,
				["user_id"] = player.Id,
				["region_id"] = hometown != null ? hometowns.GetInt(hometown, "region_id") : 0,
				["block_id"] = area != null ? areas.GetInt(area, "block_id") : 0,
				["area_id"] = areaId,
				["hometown_id"] = player.User.hometown_id,
			};
			for (int phase = 1; phase <= 4; phase++)
			{
				int index = phase - 1;
				bool joined = entry.group[index] != 0 && schedule != null;
				string p = "phase_" + phase + "_";
				json[p + "level"] = joined ? entry.level[index] : null;
				json[p + "group"] = joined ? entry.group[index] : null;
				json[p + "point"] = joined ? entry.Point(index) : null;
				json[p + "ranking"] = joined ? Ranking(call, player, schedule, phase) : null;
				json[p + "passed"] = joined ? Passed(call, player, schedule, phase) : null;
				json[p + "win"] = joined ? entry.win[index] : null;
				json[p + "lose"] = joined ? entry.lose[index] : null;
				json[p + "draw"] = joined ? entry.draw[index] : null;
				json[p + "goal_diff"] = joined ? entry.goal_diff[index] : null;
				json[p + "result_viewed"] = joined ? entry.result_viewed[index] : null;
			}
			return json;
		}

		/// <summary>MessageGetCupCalculatedFlags (&amp;cup_number=): flags, one a phase: 1 once the phase is over and ranked.</summary>
		[Command("get_cup_calculated_flags")]
		static JsonObject GetCupCalculatedFlags(Call call)
		{
			Schedule schedule = OfCup(call, (int)call.Long("cup_number"));
			var flags = new JsonArray();
			for (int phase = 1; schedule != null && phase <= schedule.PhaseRows.Count; phase++)
			{
				flags.Add(schedule.End(phase) <= call.Now ? 1 : 0);
			}
			return new JsonObject { ["flags"] = flags };
		}

		/// <summary>
		/// MessageGetCupRankUsers (&amp;cup_schedule_id=&amp;cup_schedule_phase_number=): ranking [{user, cup_result, phase_ranking,
		/// league_ranking, friend_status}] of the user's group in that phase, best first; empty when the user has no group.
		/// </summary>
		[Command("get_cup_rank_users")]
		static JsonObject GetCupRankUsers(Call call)
		{
			int id = (int)call.Long("cup_schedule_id");
			int phase = (int)call.Long("cup_schedule_phase_number");
			Schedule schedule = Schedules(call).FirstOrDefault(s => s.Id == id);
			var ranking = new JsonArray();
			CupEntry mine;
			if (schedule != null && phase >= 1 && phase <= 4 && call.Player.Cup.Entries.TryGetValue(schedule.CupNumber, out mine))
			{
				List<Player> group = GroupOf(call, schedule, phase, mine.group[phase - 1]);
				for (int i = 0; i < group.Count; i++)
				{
					Player other = group[i];
					ranking.Add(new JsonObject
					{
						["user"] = Json.From(other.User),
						["cup_result"] = Result(call, other, other.Cup.Entries[schedule.CupNumber]),
						["phase_ranking"] = i + 1,
						["league_ranking"] = Match.Ranking(call, other, false),
						["friend_status"] = null,
					});
				}
			}
			return new JsonObject { ["ranking"] = ranking };
		}

		/// <summary>MessageGetUserCupResults: cup_results [ResCupResultInfo], the user's entries of every cup, newest first.</summary>
		[Command("get_user_cup_results")]
		static JsonObject GetUserCupResults(Call call)
		{
			var results = new JsonArray();
			foreach (CupEntry entry in call.Player.Cup.Entries.Values.Reverse())
			{
				results.Add(Result(call, call.Player, entry));
			}
			return new JsonObject { ["cup_results"] = results };
		}

		/// <summary>
		/// MessageGetHelpers (&amp;cup_schedule_id=&amp;cup_schedule_phase_id=&amp;limit=): helpers [] for the open phase; CUP_NOT_OPEN
		/// when that phase is not open, USER_NOT_JOINED_CUP when the user has no group in it.
		/// </summary>
		[Command("get_cup_helpers")]
		static JsonObject GetCupHelpers(Call call)
		{
			int phase;
			Schedule open = Open(call, out phase);
			if (open == null || open.Id != (int)call.Long("cup_schedule_id") || open.Phases.GetInt(open.Phase(phase), "id") != (int)call.Long("cup_schedule_phase_id"))
			{
				throw new ApiError(CUP_NOT_OPEN);
			}
			CupEntry mine;
			if (!call.Player.Cup.Entries.TryGetValue(open.CupNumber, out mine) || mine.group[phase - 1] == 0)
			{
				throw new ApiError(USER_NOT_JOINED_CUP);
			}
			return new JsonObject { ["helpers"] = new JsonArray() };
		}

		/// <summary>
		/// The open phase the request names (&amp;cup_schedule_id=, cup_schedule_phase_id=) and the user's entry with a group in it:
		/// CUP_NOT_OPEN when that phase is not open; USER_NOT_JOINED_CUP when the user has no entry of the cup; USER_NOT_REACHED_PHASE
		/// when the entry has no group in the phase.
		/// </summary>
		static CupEntry Joined(Call call, out Schedule open, out int phase)
		{
			open = Open(call, out phase);
			if (open == null || open.Id != call.Int("cup_schedule_id") || open.Phases.GetInt(open.Phase(phase), "id") != call.Int("cup_schedule_phase_id"))
			{
				throw new ApiError(CUP_NOT_OPEN);
			}
			Group(call, open, phase);
			CupEntry mine;
			if (!call.Player.Cup.Entries.TryGetValue(open.CupNumber, out mine))
			{
				throw new ApiError(USER_NOT_JOINED_CUP);
			}
			if (mine.group[phase - 1] == 0)
			{
				throw new ApiError(USER_NOT_REACHED_PHASE);
			}
			return mine;
		}

		/// <summary>
		/// MessageGetCupMatchOpponent (&amp;cup_schedule_id=&amp;cup_schedule_phase_id=): opponent {user, user_team, user_footballers,
		/// barcode_footballers}, the next of the group's other users in id order, turn by turn with the games played; the opponent's
		/// ranking, win_count, lose_count, draw_count, goal_diff in the phase; user. USER_PASSED_BY_DEFAULT (with user, the cup
		/// mission M16 cleared: the user takes part) when the group has no one else; the errors of Joined.
		/// </summary>
		[Command("get_cup_match_opponent")]
		static JsonObject GetCupMatchOpponent(Call call)
		{
			Schedule open;
			int phase;
			CupEntry mine = Joined(call, out open, out phase);
			int index = phase - 1;
			List<Player> group = GroupOf(call, open, phase, mine.group[index]);
			List<Player> others = group.Where(p => p != call.Player).OrderBy(p => p.Id).ToList();
			if (others.Count == 0)
			{
				Challenge.Clear(call, call.Player, Challenge.RepresentationGame);
				throw new ApiError(USER_PASSED_BY_DEFAULT) { Payload = new JsonObject { ["user"] = Json.From(call.Player.User) } };
			}
			Player other = others[(mine.win[index] + mine.lose[index] + mine.draw[index]) % others.Count];
			CupEntry theirs = other.Cup.Entries[open.CupNumber];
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
				["ranking"] = group.IndexOf(other) + 1,
				["win_count"] = theirs.win[index],
				["lose_count"] = theirs.lose[index],
				["draw_count"] = theirs.draw[index],
				["goal_diff"] = theirs.goal_diff[index],
				["user"] = Json.From(call.Player.User),
			};
		}

		/// <summary>MessageBeginCupMatchTransaction: transaction_id of a new cup match.</summary>
		[Command("begin_cup_match_transaction")]
		static JsonObject BeginCupMatchTransaction(Call call)
		{
			return new JsonObject { ["transaction_id"] = call.Player.Cup.Matches.Begin() };
		}

		/// <summary>The cup regulation's column for the schedule (master_cup_regulations).</summary>
		static int Regulation(Call call, Schedule schedule, string column)
		{
			Masters.Table schedules = call.Masters["cup_schedules"];
			Masters.Table regulations = call.Masters["master_cup_regulations"];
			string[] row = regulations?.Find("id", schedules.Get(schedules.Find("id", schedule.Id.ToString(CultureInfo.InvariantCulture)), "cup_regulation_id"));
			return row != null ? regulations.GetInt(row, column) : 0;
		}

		/// <summary>
		/// MessageStartCupMatch: body transaction_id, cup_schedule_id, cup_schedule_phase_id. Takes the regulation's match_point_cost
		/// (NOT_ENOUGH_MATCH_POINT when the user has less); TRANSACTION_NOT_FOUND, TRANSACTION_ALREADY_COMMITTED; the errors of Joined.
		/// </summary>
		[Command("start_cup_match")]
		static JsonObject StartCupMatch(Call call)
		{
			call.Player.Cup.Matches.CheckStart(call);
			Schedule open;
			Joined(call, out open, out _);
			call.Player.Cup.Matches.Start(call, Regulation(call, open, "match_point_cost"));
			return new JsonObject();
		}

		/// <summary>
		/// MessageSaveCupMatch: body transaction_id, cup_schedule_id, cup_schedule_phase_id, opponent_id, user_score, opponent_score ...
		/// Counts the result in the user's entry of the phase, gives the regulation's supporters and clears the cup missions M16 (a match
		/// played) and, when won, M17; answers user, user_footballers.
		/// TRANSACTION_ALREADY_COMMITTED once saved, INVALID_TRANSACTION_STATE before it started; the errors of Joined.
		/// </summary>
		[Command("save_cup_match")]
		static JsonObject SaveCupMatch(Call call)
		{
			call.Player.Cup.Matches.CheckSave(call);
			Schedule open;
			int phase;
			CupEntry mine = Joined(call, out open, out phase);
			int index = phase - 1;
			string outcome = call.Player.Cup.Matches.Save(call, column => Regulation(call, open, column));
			if (outcome == "win") mine.win[index]++;
			else if (outcome == "lose") mine.lose[index]++;
			else mine.draw[index]++;
			mine.goal_diff[index] += call.Int("user_score") - call.Int("opponent_score");
			Challenge.Clear(call, call.Player, Challenge.RepresentationGame);
			if (outcome == "win")
			{
				Challenge.Clear(call, call.Player, Challenge.RepresentationGameWin);
			}
			return new JsonObject
			{
				["user"] = Json.From(call.Player.User),
				["user_footballers"] = Json.Array(call.Player.Footballers),
			};
		}

		/// <summary>
		/// MessageSaveCupResultViewed: body cup_schedule_id, cup_schedule_phase_id; marks the user's result of that phase viewed; a phase
		/// passed clears the cup mission M18 (the second phase reached); answers user.
		/// </summary>
		[Command("save_cup_result_viewed")]
		static JsonObject SaveCupResultViewed(Call call)
		{
			Schedule schedule = Schedules(call).FirstOrDefault(s => s.Id == call.Int("cup_schedule_id"));
			int phase = 0;
			for (int number = 1; schedule != null && number <= schedule.PhaseRows.Count; number++)
			{
				if (schedule.Int(number, "id") == call.Int("cup_schedule_phase_id"))
				{
					phase = number;
				}
			}
			CupEntry entry;
			if (phase == 0 || !call.Player.Cup.Entries.TryGetValue(schedule.CupNumber, out entry) || entry.group[phase - 1] == 0)
			{
				throw new ApiError(USER_NOT_JOINED_CUP);
			}
			entry.result_viewed[phase - 1] = true;
			if (Passed(call, call.Player, schedule, phase) == PASSED_WIN)
			{
				Challenge.Clear(call, call.Player, Challenge.RepresentationGamePhase2);
			}
			return new JsonObject { ["user"] = Json.From(call.Player.User) };
		}

		/// <summary>
		/// MessageGetFriendCupInfo (&amp;limit=&amp;offset=): total_count, the user's friends with a cup entry; cup_info [FriendCupInfo] of
		/// limit of them from offset, furthest phase first: the friend's latest cup, the last phase with a group (phase), the phase
		/// open now (current_phase), the standing in that phase (ranking null until the phase is over).
		/// </summary>
		[Command("get_friend_cup_info")]
		static JsonObject GetFriendCupInfo(Call call)
		{
			int open;
			Schedule current = Open(call, out open);
			var infos = new List<JsonObject>();
			foreach (KeyValuePair<int, DateTime> friend in call.State.Friendships.FriendsOf(call.Player.Id))
			{
				Player other = call.State.FindUser(friend.Key);
				CupEntry entry = other?.Cup.Entries.Values.LastOrDefault();
				Schedule schedule = entry != null ? OfCup(call, entry.cup_number) : null;
				if (schedule == null)
				{
					continue;
				}
				int phase = Enumerable.Range(1, 4).Last(number => number == 1 || entry.group[number - 1] != 0);
				int index = phase - 1;
				JsonObject result = Result(call, other, entry);
				infos.Add(new JsonObject
				{
					["club_name"] = other.User.club_name,
					["emblem_id"] = other.User.emblem_id,
					["domain_id"] = other.User.domain_id,
					["level"] = other.User.level,
					["formation_id"] = other.Team.formation_id,
					["hometown_id"] = other.User.hometown_id,
					["area_id"] = result["area_id"]?.DeepClone(),
					["block_id"] = result["block_id"]?.DeepClone(),
					["region_id"] = result["region_id"]?.DeepClone(),
					["phase"] = phase,
					["current_phase"] = current == schedule ? open : 0,
					["regulation_id"] = Regulation(call, schedule, "id"),
					["league_ranking"] = Match.Ranking(call, other, true),
					["point"] = entry.Point(index),
					["goal_diff"] = entry.goal_diff[index],
					["ranking"] = call.Now < schedule.End(phase) ? null : Ranking(call, other, schedule, phase),
					["win"] = entry.win[index],
					["lose"] = entry.lose[index],
					["draw"] = entry.draw[index],
					["updated_at"] = call.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
				});
			}
			int offset = Math.Max(0, call.Int("offset"));
			int limit = call.Int("limit");
			var page = new JsonArray();
			foreach (JsonObject info in infos.OrderByDescending(i => (int)i["phase"]).Skip(offset).Take(limit > 0 ? limit : infos.Count))
			{
				page.Add(info);
			}
			return new JsonObject { ["total_count"] = infos.Count, ["cup_info"] = page };
		}

		static DateTime At(string text)
		{
			return DateTime.Parse(text, CultureInfo.InvariantCulture);
		}
	}
}
