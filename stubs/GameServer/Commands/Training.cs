// Game server stand-in: training (tactical training, training matches, individual training). The menus come from
// tactical_trainings / tactical_training_ranks, the minigame's costs from individual_trainings; the server keeps each user's
// menu states and transactions. A new club has the menus of the first rank (the one no rank names as next_id) unlocked.
// A menu trains by taking its training_point and filling its supporter meter by supporter_cnt..max_supporter_cnt up to
// target_point; the team's footballers gain experience..max_experience, the club game_point..max_game_point. A full meter
// opens the training match; a win masters the menu and unlocks the menus of the rank's next_id.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Commands
{
	/// <summary>A user's state of one menu (the game's TrainingTeamState; status Lock = 0, Unlock = 1, Master = 2).</summary>
	public sealed class TacticalTrainingState
	{
		public int tactical_training_id;
		public int status;
		public int supporter_cnt;
	}

	/// <summary>A training match or an individual training as the server keeps it between its commands.</summary>
	public sealed class TrainingTransaction
	{
		public string TransactionId;
		public long FootballerId;
		public int TacticalTrainingId;
		public bool Started;
		public bool Saved;
	}

	public static class Training
	{
		// The game's Network.StatusCode numbers these commands answer.
		const int USER_FOOTBALLER_NOT_FOUND = 8;
		const int NOT_ENOUGH_TRAINING_POINT = 10;
		const int TACTICAL_TRAINING_NOT_AVAILABLE = 14;
		const int TACTICAL_TRAINING_NOT_READY_FOR_COMPLETE = 15;
		const int TACTICAL_TRAINING_ALREADY_COMPLETED = 16;
		const int TRANSACTION_NOT_FOUND = 30;
		const int TRANSACTION_ALREADY_COMMITTED = 31;
		const int INVALID_TRANSACTION_STATE = 32;
		const int NOT_ENOUGH_GAME_POINT = 44;
		const int CAMPAIGN_CONFICIENT_UP_OUT_OF_PERIOD = 140;

		public const int Lock = 0;
		public const int Unlock = 1;
		public const int Master = 2;

		/// <summary>MessageSaveTrainingMatch.Result.</summary>
		const int Win = 1;

		/// <summary>TacticsFormationManager.Id.Formation_442D: the formation the young challenge's mission 11 asks to get.</summary>
		const int Formation442D = 2;

		static readonly Random random = new Random();

		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Player, SortedDictionary<int, TacticalTrainingState>> s_States =
			new System.Runtime.CompilerServices.ConditionalWeakTable<Player, SortedDictionary<int, TacticalTrainingState>>();
		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Player, Dictionary<string, TrainingTransaction>> s_Transactions =
			new System.Runtime.CompilerServices.ConditionalWeakTable<Player, Dictionary<string, TrainingTransaction>>();

		/// <summary>The user's menu states, every menu of tactical_trainings (made at the first call: the first rank unlocked).</summary>
		public static SortedDictionary<int, TacticalTrainingState> States(Masters masters, Player player)
		{
			SortedDictionary<int, TacticalTrainingState> states = s_States.GetOrCreateValue(player);
			Masters.Table trainings = masters["tactical_trainings"];
			Masters.Table ranks = masters["tactical_training_ranks"];
			if (trainings == null)
			{
				return states;
			}
			foreach (string[] row in trainings.Rows)
			{
				int id = trainings.GetInt(row, "id");
				if (!states.ContainsKey(id))
				{
					string rank = trainings.Get(row, "rank_id");
					bool first = ranks == null || ranks.Find("next_id", rank) == null;
					states.Add(id, new TacticalTrainingState { tactical_training_id = id, status = first ? Unlock : Lock });
				}
			}
			return states;
		}

		/// <summary>get_tactical_training_states' user_tactical_training_states: {id: state}.</summary>
		public static JsonObject StatesOf(Masters masters, Player player)
		{
			var states = new JsonObject();
			foreach (TacticalTrainingState state in States(masters, player).Values)
			{
				states[state.tactical_training_id.ToString()] = Json.From(state);
			}
			return states;
		}

		static string[] TrainingRow(Call call, int id)
		{
			Masters.Table trainings = call.Masters["tactical_trainings"];
			return trainings?.Find("id", id.ToString()) ?? throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
		}

		static int Between(Masters.Table table, string[] row, string min, string max)
		{
			int low = table.GetInt(row, min);
			int high = Math.Max(low, table.GetInt(row, max));
			return random.Next(low, high + 1);
		}

		/// <summary>
		/// MessageSaveTacticalTrainingState: body tactical_training_id. Takes the menu's training_point (NOT_ENOUGH_TRAINING_POINT),
		/// fills its meter toward target_point, gives the club game points and the team's footballers experience, clears the
		/// challenge's mission 10; answers user_tactical_training_state, user, user_footballers. A locked menu:
		/// TACTICAL_TRAINING_NOT_AVAILABLE; a full meter of a menu not mastered: TACTICAL_TRAINING_NOT_READY_FOR_COMPLETE (its
		/// training match comes next).
		/// </summary>
		[Command("save_tactical_training_state")]
		static JsonObject SaveTacticalTrainingState(Call call)
		{
			Player player = call.Player;
			UserData user = player.User;
			int id = call.Int("tactical_training_id");
			string[] row = TrainingRow(call, id);
			Masters.Table trainings = call.Masters["tactical_trainings"];
			TacticalTrainingState state = States(call.Masters, player)[id];
			if (state.status == Lock)
			{
				throw new ApiError(TACTICAL_TRAINING_NOT_AVAILABLE);
			}
			int target = trainings.GetInt(row, "target_point");
			if (state.status == Unlock && state.supporter_cnt >= target)
			{
				throw new ApiError(TACTICAL_TRAINING_NOT_READY_FOR_COMPLETE);
			}
			int cost = trainings.GetInt(row, "training_point");
			if (user.training_point < cost)
			{
				throw new ApiError(NOT_ENOUGH_TRAINING_POINT);
			}
			user.training_point -= cost;
			if (state.status == Unlock)
			{
				state.supporter_cnt = Math.Min(target, state.supporter_cnt + Between(trainings, row, "supporter_cnt", "max_supporter_cnt"));
			}
			user.tactical_training_id = id;
			Award(call, Between(trainings, row, "game_point", "max_game_point"), Between(trainings, row, "experience", "max_experience"));
			Challenge.Clear(call, player, Challenge.StrengtheningTeam);
			return new JsonObject
			{
				["user_tactical_training_state"] = Json.From(state),
				["user"] = Json.From(user),
				["user_footballers"] = Json.Array(player.Footballers),
			};
		}

		/// <summary>Game points to the club (up to MAX_GAME_POINT) and experience to each footballer of the team.</summary>
		static void Award(Call call, int gamePoint, int experience)
		{
			UserData user = call.Player.User;
			user.game_point += gamePoint;
			Masters.Table constants = call.Masters["game_constants"];
			string[] max = constants?.Find("name", "MAX_GAME_POINT");
			if (max != null)
			{
				user.game_point = Math.Min(user.game_point, constants.GetInt(max, "value", int.MaxValue));
			}
			foreach (long id in TeamIds(call.Player.Team))
			{
				OwnedFootballer owned = call.Player.Footballers.FirstOrDefault(f => f.id == id);
				if (owned != null)
				{
					GainExperience(call.Masters, owned, experience);
				}
			}
		}

		static IEnumerable<long> TeamIds(TeamData team)
		{
			long?[] ids =
			{
				team.user_footballer_id1, team.user_footballer_id2, team.user_footballer_id3, team.user_footballer_id4, team.user_footballer_id5,
				team.user_footballer_id6, team.user_footballer_id7, team.user_footballer_id8, team.user_footballer_id9, team.user_footballer_id10,
				team.user_footballer_id_keeper,
			};
			return ids.Where(id => id.HasValue).Select(id => id.Value).Distinct();
		}

		/// <summary>
		/// Adds experience: footballer_levels gives, per group (the footballer's rarity), the experience each level needs to reach the
		/// next (as the game reads its levelData); level_experience is what the footballer has toward the next level. It rises through
		/// the levels it fills, gaining each new one's bonus_point; at the top level it stops at what that level needs, as the game does.
		/// </summary>
		public static void GainExperience(Masters masters, OwnedFootballer owned, int experience)
		{
			owned.experience += experience;
			owned.level_experience += experience;
			Masters.Table levels = masters["footballer_levels"];
			if (levels == null)
			{
				return;
			}
			string group = "1";
			Masters.Table pcs = masters["pc_footballers"];
			string[] pc = owned.footballer_type == Messages.PcFootballerType ? pcs?.Find("id", owned.footballer_id.ToString()) : null;
			if (pc != null)
			{
				group = pcs.Get(pc, "rarity_id");
			}
			List<string[]> rows = levels.Rows.Where(r => levels.Get(r, "group_id") == group).ToList();
			string[] current = rows.FirstOrDefault(r => levels.GetInt(r, "level") == owned.level);
			while (current != null && owned.level_experience >= levels.GetInt(current, "experience"))
			{
				string[] next = rows.FirstOrDefault(r => levels.GetInt(r, "level") == owned.level + 1);
				if (next == null)
				{
					owned.level_experience = levels.GetInt(current, "experience");
					break;
				}
				owned.level_experience -= levels.GetInt(current, "experience");
				owned.level = levels.GetInt(next, "level");
				owned.bonus_point += levels.GetInt(next, "bonus_point");
				current = next;
			}
		}

		static Dictionary<string, TrainingTransaction> Transactions(Player player)
		{
			return s_Transactions.GetOrCreateValue(player);
		}

		static TrainingTransaction Find(Call call)
		{
			string id = call.Str("transaction_id");
			TrainingTransaction transaction;
			if (id == null || !Transactions(call.Player).TryGetValue(id, out transaction))
			{
				throw new ApiError(TRANSACTION_NOT_FOUND);
			}
			return transaction;
		}

		static TrainingTransaction Begin(Call call, long footballerId)
		{
			var transaction = new TrainingTransaction { TransactionId = Guid.NewGuid().ToString("N"), FootballerId = footballerId };
			Transactions(call.Player).Add(transaction.TransactionId, transaction);
			return transaction;
		}

		#region training match

		/// <summary>MessageBeginTrainingMatchTransaction: transaction_id.</summary>
		[Command("begin_training_match_transaction")]
		static JsonObject BeginTrainingMatchTransaction(Call call)
		{
			return new JsonObject { ["transaction_id"] = Begin(call, 0).TransactionId };
		}

		/// <summary>
		/// MessageStartTrainingMatch: body transaction_id, tactical_training_id, training_point. The menu's meter must be full
		/// (TACTICAL_TRAINING_NOT_READY_FOR_COMPLETE; a mastered one TACTICAL_TRAINING_ALREADY_COMPLETED); takes its training_point
		/// (NOT_ENOUGH_TRAINING_POINT). TRANSACTION_ALREADY_COMMITTED when started; answers user.
		/// </summary>
		[Command("start_training_match")]
		static JsonObject StartTrainingMatch(Call call)
		{
			TrainingTransaction match = Find(call);
			if (match.Started)
			{
				throw new ApiError(TRANSACTION_ALREADY_COMMITTED);
			}
			int id = call.Int("tactical_training_id");
			string[] row = TrainingRow(call, id);
			Masters.Table trainings = call.Masters["tactical_trainings"];
			TacticalTrainingState state = States(call.Masters, call.Player)[id];
			if (state.status == Lock)
			{
				throw new ApiError(TACTICAL_TRAINING_NOT_AVAILABLE);
			}
			if (state.status == Master)
			{
				throw new ApiError(TACTICAL_TRAINING_ALREADY_COMPLETED);
			}
			if (state.supporter_cnt < trainings.GetInt(row, "target_point"))
			{
				throw new ApiError(TACTICAL_TRAINING_NOT_READY_FOR_COMPLETE);
			}
			UserData user = call.Player.User;
			int cost = trainings.GetInt(row, "training_point");
			if (user.training_point < cost)
			{
				throw new ApiError(NOT_ENOUGH_TRAINING_POINT);
			}
			user.training_point -= cost;
			match.TacticalTrainingId = id;
			match.Started = true;
			return new JsonObject { ["user"] = Json.From(user) };
		}

		/// <summary>
		/// MessageSaveTrainingMatch: body transaction_id, tactical_training_id, result (Win 1, Draw 2, Lose 3), experience,
		/// game_point, supporter_cnt. A win masters the menu, gives its formation (4-4-2D clears the challenge's mission 11) and
		/// unlocks the locked menus of the rank's next_id (next_tactical_training_ids); the awards go to the club and the team.
		/// Answers user_tactical_training_state, user, user_footballers, next_tactical_training_ids. INVALID_TRANSACTION_STATE before
		/// start, TRANSACTION_ALREADY_COMMITTED after a save.
		/// </summary>
		[Command("save_training_match")]
		static JsonObject SaveTrainingMatch(Call call)
		{
			TrainingTransaction match = Find(call);
			if (match.Saved)
			{
				throw new ApiError(TRANSACTION_ALREADY_COMMITTED);
			}
			if (!match.Started)
			{
				throw new ApiError(INVALID_TRANSACTION_STATE);
			}
			match.Saved = true;
			Player player = call.Player;
			int id = match.TacticalTrainingId;
			string[] row = TrainingRow(call, id);
			Masters.Table trainings = call.Masters["tactical_trainings"];
			SortedDictionary<int, TacticalTrainingState> states = States(call.Masters, player);
			TacticalTrainingState state = states[id];
			var next = new JsonArray();
			if (call.Int("result") == Win)
			{
				state.status = Master;
				int formation = trainings.GetInt(row, "formation_id");
				if (!player.Formations.Contains(formation))
				{
					player.Formations.Add(formation);
				}
				if (formation == Formation442D)
				{
					Challenge.Clear(call, player, Challenge.GetFormation442D);
				}
				Masters.Table ranks = call.Masters["tactical_training_ranks"];
				string[] rank = ranks?.Find("id", trainings.Get(row, "rank_id"));
				string nextRank = rank != null ? ranks.Get(rank, "next_id") : null;
				foreach (string[] other in trainings.Rows.Where(r => nextRank != null && nextRank != "0" && trainings.Get(r, "rank_id") == nextRank))
				{
					TacticalTrainingState unlocked = states[trainings.GetInt(other, "id")];
					if (unlocked.status == Lock)
					{
						unlocked.status = Unlock;
						next.Add(unlocked.tactical_training_id);
					}
				}
			}
			player.User.supporter_cnt += Math.Max(0, call.Int("supporter_cnt"));
			Award(call, Math.Max(0, call.Int("game_point")), Math.Max(0, call.Int("experience")));
			return new JsonObject
			{
				["user_tactical_training_state"] = Json.From(state),
				["user"] = Json.From(player.User),
				["user_footballers"] = Json.Array(player.Footballers),
				["next_tactical_training_ids"] = next,
			};
		}

		#endregion

		#region individual training

		/// <summary>MessageMiniGameTransactionState: body user_footballer_id; transaction_id. USER_FOOTBALLER_NOT_FOUND.</summary>
		[Command("begin_individual_training_transaction")]
		static JsonObject BeginIndividualTraining(Call call)
		{
			long id = call.Long("user_footballer_id");
			if (!call.Player.Footballers.Any(f => f.id == id))
			{
				throw new ApiError(USER_FOOTBALLER_NOT_FOUND);
			}
			return new JsonObject { ["transaction_id"] = Begin(call, id).TransactionId };
		}

		/// <summary>The individual_trainings row for a footballer's level: the highest footballer_level it has reached.</summary>
		static string[] IndividualRow(Call call, int level)
		{
			Masters.Table table = call.Masters["individual_trainings"];
			return table?.Rows.Where(r => table.GetInt(r, "footballer_level") <= level)
				.OrderByDescending(r => table.GetInt(r, "footballer_level")).FirstOrDefault()
				?? throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
		}

		/// <summary>
		/// MessageMiniGameStartState: body transaction_id, game_point, training_point. Takes the costs of the footballer's
		/// individual_trainings row (NOT_ENOUGH_TRAINING_POINT, NOT_ENOUGH_GAME_POINT); answers game_point, training_point,
		/// max_training_point, seconds_to_recover_training_point. TRANSACTION_ALREADY_COMMITTED when started.
		/// </summary>
		[Command("start_individual_training")]
		static JsonObject StartIndividualTraining(Call call)
		{
			TrainingTransaction training = Find(call);
			if (training.Started)
			{
				throw new ApiError(TRANSACTION_ALREADY_COMMITTED);
			}
			UserData user = call.Player.User;
			OwnedFootballer owned = call.Player.Footballers.FirstOrDefault(f => f.id == training.FootballerId) ?? throw new ApiError(USER_FOOTBALLER_NOT_FOUND);
			Masters.Table table = call.Masters["individual_trainings"];
			string[] row = IndividualRow(call, owned.level);
			int trainingPoint = table.GetInt(row, "training_point");
			int gamePoint = table.GetInt(row, "game_point");
			if (user.training_point < trainingPoint)
			{
				throw new ApiError(NOT_ENOUGH_TRAINING_POINT);
			}
			if (user.game_point < gamePoint)
			{
				throw new ApiError(NOT_ENOUGH_GAME_POINT);
			}
			user.training_point -= trainingPoint;
			user.game_point -= gamePoint;
			training.Started = true;
			Points.Recover(call);
			return new JsonObject
			{
				["game_point"] = user.game_point,
				["training_point"] = user.training_point,
				["max_training_point"] = user.max_training_point,
				["seconds_to_recover_training_point"] = user.seconds_to_recover_training_point,
			};
		}

		/// <summary>
		/// MessageMiniGameSaveState: body transaction_id, user_footballer_id, experience, coefficient_point. The footballer gains the
		/// experience the minigame scored; the club gains
		/// club_levels' individual_training_supporter_cnt times the coefficient. The coefficient must be the one in force
		/// (SELF_TRANING_COEFFICIENT_POINT; else CAMPAIGN_CONFICIENT_UP_OUT_OF_PERIOD). Answers user_footballer, user.
		/// </summary>
		[Command("save_individual_training")]
		static JsonObject SaveIndividualTraining(Call call)
		{
			TrainingTransaction training = Find(call);
			if (training.Saved)
			{
				throw new ApiError(TRANSACTION_ALREADY_COMMITTED);
			}
			if (!training.Started)
			{
				throw new ApiError(INVALID_TRANSACTION_STATE);
			}
			if (call.Long("user_footballer_id") != training.FootballerId)
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			int coefficient = call.Int("coefficient_point");
			Masters.Table constants = call.Masters["game_constants"];
			string[] inForce = constants?.Find("name", "SELF_TRANING_COEFFICIENT_POINT");
			if (inForce != null && coefficient != constants.GetInt(inForce, "value"))
			{
				throw new ApiError(CAMPAIGN_CONFICIENT_UP_OUT_OF_PERIOD);
			}
			int experience = call.Int("experience");
			if (experience < 0)
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			training.Saved = true;
			Player player = call.Player;
			OwnedFootballer owned = player.Footballers.First(f => f.id == training.FootballerId);
			GainExperience(call.Masters, owned, experience);
			Masters.Table levels = call.Masters["club_levels"];
			string[] level = levels?.Find("level", player.User.level.ToString());
			if (level != null)
			{
				player.User.supporter_cnt += levels.GetInt(level, "individual_training_supporter_cnt") * coefficient;
			}
			Challenge.Clear(call, player, Challenge.SelfTraining);
			return new JsonObject
			{
				["user_footballer"] = Json.From(owned),
				["user"] = Json.From(player.User),
			};
		}

		#endregion
	}
}
