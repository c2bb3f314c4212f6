// Game server stand-in: league matches (begin_league_match_transaction, start_league_match, save_league_match).
// The client decides the score; the server takes the match points when the match starts and keeps what the save sends:
// the score, the scorers, the standing in the league, the awards (supporters, game points, footballer experience), the
// club level the supporters reach (club_levels) and the promotion to the next league at the league's promotion_score; the
// users' league ranking (nationwide and by hometown) follows the standings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Commands
{
	/// <summary>One league match as the server keeps it.</summary>
	public sealed class LeagueMatch
	{
		public string TransactionId;
		public int LeagueId;
		public bool Started;
		public bool Saved;
		public int OpponentType;
		public int OpponentId;
		public int UserScore;
		public int OpponentScore;
		public long? UserScorerId;
		public string UserScorerName;
		public long? OpponentScorerId;
		public string OpponentScorerName;
		public List<long> UserScorers = new List<long>();
		public List<long> OpponentScorers = new List<long>();
		public DateTime CreatedAt;
	}

	/// <summary>A user's standing in one league (the game's LeagueMatchState).</summary>
	public sealed class LeagueMatchState
	{
		public int league_id;
		public int win_cnt;
		public int lose_cnt;
		public int draw_cnt;
	}

	public static class Match
	{
		const int NOT_ENOUGH_MATCH_POINT = 11;
		const int TRANSACTION_NOT_FOUND = 30;
		const int TRANSACTION_ALREADY_COMMITTED = 31;
		const int INVALID_TRANSACTION_STATE = 32;

		/// <summary>Each user's league matches by transaction id.</summary>
		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Player, Dictionary<string, LeagueMatch>> s_Matches =
			new System.Runtime.CompilerServices.ConditionalWeakTable<Player, Dictionary<string, LeagueMatch>>();

		/// <summary>Each user's standing by league id.</summary>
		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Player, Dictionary<int, LeagueMatchState>> s_States =
			new System.Runtime.CompilerServices.ConditionalWeakTable<Player, Dictionary<int, LeagueMatchState>>();

		/// <summary>The user's league matches, in the order they began.</summary>
		public static IEnumerable<LeagueMatch> LeagueMatches(Player player)
		{
			return Matches(player).Values.OrderBy(m => m.CreatedAt);
		}

		/// <summary>The user's standing in a league.</summary>
		public static LeagueMatchState State(Player player, int leagueId)
		{
			Dictionary<int, LeagueMatchState> states = s_States.GetOrCreateValue(player);
			LeagueMatchState state;
			if (!states.TryGetValue(leagueId, out state))
			{
				state = new LeagueMatchState { league_id = leagueId };
				states.Add(leagueId, state);
			}
			return state;
		}

		/// <summary>get_league_match_stats' league_match_stats: the user's standing in each league played.</summary>
		public static JsonArray StatsOf(Player player)
		{
			return Json.Array(s_States.GetOrCreateValue(player).Values.OrderBy(s => s.league_id));
		}

		/// <summary>get_league_match_stats' league_match_histories: the user's saved league matches, the latest first.</summary>
		public static JsonArray HistoriesOf(Call call, Player player)
		{
			var histories = new JsonArray();
			foreach (LeagueMatch match in LeagueMatches(player).Where(m => m.Saved).Reverse())
			{
				histories.Add(History(call, match));
			}
			return histories;
		}

		/// <summary>
		/// The user's league ranking (cup and night-cup info's league_ranking, league_ranking_in_hometown): among the users who have
		/// played a league match (only those of the user's hometown when inHometown), the higher league first, then the more points
		/// in it (3 a win, 1 a draw), then the earlier user; 0, out of the ranking, before the user's first league match.
		/// </summary>
		public static int Ranking(Call call, Player player, bool inHometown)
		{
			Func<Player, bool> played = p => s_States.GetOrCreateValue(p).Values.Any(s => s.win_cnt + s.lose_cnt + s.draw_cnt > 0);
			Func<Player, int> points = p =>
			{
				LeagueMatchState state;
				return s_States.GetOrCreateValue(p).TryGetValue(p.User.league_id, out state) ? state.win_cnt * 3 + state.draw_cnt : 0;
			};
			if (!played(player))
			{
				return 0;
			}
			List<Player> ranked = call.State.Players.Where(p => played(p) && (!inHometown || p.User.hometown_id == player.User.hometown_id))
				.OrderByDescending(p => p.User.league_id).ThenByDescending(points).ThenBy(p => p.Id).ToList();
			return ranked.IndexOf(player) + 1;
		}

		static Dictionary<string, LeagueMatch> Matches(Player player)
		{
			return s_Matches.GetOrCreateValue(player);
		}

		/// <summary>
		/// MessageGetLeagueMatchOpponents (&amp;cnt=, 0 or none for all): opponents [{user, user_team, user_footballers,
		/// barcode_footballers}], the other signed-up users of the session user's league (none: the game meets an NPC instead).
		/// </summary>
		[Command("get_league_match_opponents")]
		static JsonObject GetLeagueMatchOpponents(Call call)
		{
			int count = call.Int("cnt");
			var opponents = new JsonArray();
			foreach (Player other in call.State.Players.Where(p => p != call.Player && !p.IsDummy && !string.IsNullOrEmpty(p.User.club_name)
				&& p.User.league_id == call.Player.User.league_id && p.Team != null))
			{
				if (count > 0 && opponents.Count >= count)
				{
					break;
				}
				var barcodes = new JsonArray();
				foreach (OwnedFootballer owned in other.Footballers.Where(f => f.footballer_type == BarcodeFootballerType))
				{
					JsonObject barcode;
					if (call.State.BarcodeFootballers.TryGetValue(owned.footballer_id, out barcode))
					{
						barcodes.Add(barcode.DeepClone());
					}
				}
				opponents.Add(new JsonObject
				{
					["user"] = Json.From(other.User),
					["user_team"] = Json.From(other.Team),
					["user_footballers"] = Json.Array(other.Footballers),
					["barcode_footballers"] = barcodes,
				});
			}
			return new JsonObject { ["opponents"] = opponents };
		}

		/// <summary>OwnedFootballer.footballer_type of a barcode footballer.</summary>
		const int BarcodeFootballerType = 2;

		/// <summary>MessageBeginLeagueMatchTransaction: transaction_id, a new match of the user's league.</summary>
		[Command("begin_league_match_transaction")]
		static JsonObject BeginLeagueMatchTransaction(Call call)
		{
			var match = new LeagueMatch
			{
				TransactionId = Guid.NewGuid().ToString("N"),
				LeagueId = call.Player.User.league_id,
				CreatedAt = call.Now,
			};
			Matches(call.Player).Add(match.TransactionId, match);
			return new JsonObject { ["transaction_id"] = match.TransactionId };
		}

		/// <summary>
		/// MessageStartLeagueMatch: body transaction_id. Takes the league's match_point_cost (NOT_ENOUGH_MATCH_POINT when the user
		/// has less); TRANSACTION_NOT_FOUND for an unknown transaction, TRANSACTION_ALREADY_COMMITTED when it was started.
		/// </summary>
		[Command("start_league_match")]
		static JsonObject StartLeagueMatch(Call call)
		{
			LeagueMatch match = Find(call);
			if (match.Started)
			{
				throw new ApiError(TRANSACTION_ALREADY_COMMITTED);
			}
			UserData user = call.Player.User;
			int cost = LeagueInt(call, match.LeagueId, "match_point_cost");
			if (user.match_point < cost)
			{
				throw new ApiError(NOT_ENOUGH_MATCH_POINT);
			}
			user.match_point -= cost;
			match.Started = true;
			return new JsonObject();
		}

		/// <summary>
		/// MessageSaveLeagueMatch: body transaction_id, opponent_type, opponent_id, user_score, opponent_score, user_ /
		/// opponent_scorer_footballer_id / _name, experiences [{user_footballer_id, experience}], user_ /
		/// opponent_scorer_footballer_list. Keeps the result, counts it in the league standing, gives the league's awards.
		/// Answers league_match_stats (one LeagueMatchState), league_match_history, user, user_footballers.
		/// </summary>
		[Command("save_league_match")]
		static JsonObject SaveLeagueMatch(Call call)
		{
			LeagueMatch match = Find(call);
			if (match.Saved)
			{
				throw new ApiError(TRANSACTION_ALREADY_COMMITTED);
			}
			if (!match.Started)
			{
				throw new ApiError(INVALID_TRANSACTION_STATE);
			}
			JsonObject body = call.Body;
			match.OpponentType = call.Int("opponent_type");
			match.OpponentId = call.Int("opponent_id");
			match.UserScore = call.Int("user_score");
			match.OpponentScore = call.Int("opponent_score");
			long id;
			match.UserScorerId = Json.TryLong(body, "user_scorer_footballer_id", out id) ? id : (long?)null;
			match.UserScorerName = call.Str("user_scorer_footballer_name");
			match.OpponentScorerId = Json.TryLong(body, "opponent_scorer_footballer_id", out id) ? id : (long?)null;
			match.OpponentScorerName = call.Str("opponent_scorer_footballer_name");
			match.UserScorers = Longs(body["user_scorer_footballer_list"]);
			match.OpponentScorers = Longs(body["opponent_scorer_footballer_list"]);
			match.Saved = true;

			Player player = call.Player;
			UserData user = player.User;
			LeagueMatchState state = State(player, match.LeagueId);
			string outcome;
			if (match.UserScore > match.OpponentScore)
			{
				state.win_cnt++;
				outcome = "win";
				Challenge.Clear(call, player, Challenge.LeagueWin);
			}
			else if (match.UserScore < match.OpponentScore)
			{
				state.lose_cnt++;
				outcome = "lose";
			}
			else
			{
				state.draw_cnt++;
				outcome = "draw";
			}
			user.supporter_cnt += LeagueInt(call, match.LeagueId, "award_" + outcome + "_supporter_cnt");
			user.game_point += LeagueInt(call, match.LeagueId, "award_game_point");
			ReachLevel(call, user);
			Promote(call, player, state);

			GiveExperiences(call, player, body["experiences"]);

			return new JsonObject
			{
				["league_match_stats"] = Json.From(state),
				["league_match_history"] = History(call, match),
				["user"] = Json.From(user),
				["user_footballers"] = Json.Array(player.Footballers),
			};
		}

		/// <summary>The amateur league, whose reaching clears Tutorial2State.MISSION.M9_PROMOTED_AMA_LEAGUE.</summary>
		const int AmateurLeague = 2;

		/// <summary>
		/// League promotion: once the points in the user's league (3 a win, 1 a draw) reach its promotion_score and a next league
		/// exists, the user moves up to it (its standing starts empty) and gets the items of the league_awards rows of the league
		/// left (its award_id), which the game's league-up report lists; reaching the amateur league clears mission 9.
		/// </summary>
		static void Promote(Call call, Player player, LeagueMatchState state)
		{
			UserData user = player.User;
			Masters.Table leagues = call.Masters["leagues"];
			if (state.league_id != user.league_id || leagues?.Find("id", (user.league_id + 1).ToString()) == null
				|| state.win_cnt * 3 + state.draw_cnt < LeagueInt(call, user.league_id, "promotion_score"))
			{
				return;
			}
			Masters.Table awards = call.Masters["league_awards"];
			int awardId = LeagueInt(call, user.league_id, "award_id");
			foreach (string[] row in awards?.Rows.Where(r => awards.GetInt(r, "award_id") == awardId) ?? Enumerable.Empty<string[]>())
			{
				player.AddItem(awards.GetInt(row, "item_id"), awards.GetInt(row, "cnt"));
			}
			user.league_id++;
			if (user.league_id == AmateurLeague)
			{
				Challenge.Clear(call, player, Challenge.PromotedAmateurLeague);
			}
		}

		/// <summary>The club level the user's supporters reach: club_levels' supporter_cnt is what a level needs to pass to the next.</summary>
		internal static void ReachLevel(Call call, UserData user)
		{
			Masters.Table levels = call.Masters["club_levels"];
			if (levels == null)
			{
				return;
			}
			while (true)
			{
				string[] row = levels.Find("level", user.level.ToString());
				string[] next = levels.Find("level", (user.level + 1).ToString());
				if (row == null || next == null || user.supporter_cnt < levels.GetInt(row, "supporter_cnt"))
				{
					break;
				}
				user.level++;
				user.max_match_point = levels.GetInt(next, "max_match_point", user.max_match_point);
				user.max_training_point = levels.GetInt(next, "max_training_point", user.max_training_point);
				user.max_legend_point = levels.GetInt(next, "max_legend_point", user.max_legend_point);
				user.max_footballer_cnt = levels.GetInt(next, "max_footballer_cnt", user.max_footballer_cnt);
			}
		}

		/// <summary>The game's LeagueMatchHistory of a saved match.</summary>
		static JsonObject History(Call call, LeagueMatch match)
		{
			string name = "";
			int emblem = 0;
			int domain = 0;
			if (match.OpponentType == UserTeamOpponent)
			{
				Player opponent = call.State.FindUser(match.OpponentId);
				if (opponent != null)
				{
					name = opponent.User.club_name;
					emblem = opponent.User.emblem_id;
					domain = opponent.User.domain_id;
				}
			}
			else
			{
				Masters.Table npcs = call.Masters["npc_clubs"];
				string[] row = npcs?.Find("id", match.OpponentId.ToString());
				if (row != null)
				{
					name = npcs.Get(row, "name");
					emblem = npcs.GetInt(row, "emblem_id");
				}
			}
			return new JsonObject
			{
				["opponent_type"] = match.OpponentType,
				["opponent_id"] = match.OpponentId,
				["opponent_name"] = name,
				["opponent_emblem_id"] = emblem,
				["domain_id"] = domain,
				["user_score"] = match.UserScore,
				["opponent_score"] = match.OpponentScore,
				["user_scorer_footballer_name"] = match.UserScorerName,
				["opponent_scorer_footballer_name"] = match.OpponentScorerName,
				["created_at"] = match.CreatedAt.ToString("yyyy-MM-dd HH:mm:ss"),
			};
		}

		/// <summary>OpponentType.UserTeam.</summary>
		const int UserTeamOpponent = 0;

		static LeagueMatch Find(Call call)
		{
			LeagueMatch match;
			string transactionId = call.Str("transaction_id");
			if (transactionId == null || !Matches(call.Player).TryGetValue(transactionId, out match))
			{
				throw new ApiError(TRANSACTION_NOT_FOUND);
			}
			return match;
		}

		static int LeagueInt(Call call, int leagueId, string column)
		{
			Masters.Table leagues = call.Masters["leagues"];
			string[] row = leagues?.Find("id", leagueId.ToString());
			return row != null ? leagues.GetInt(row, column) : 0;
		}

		/// <summary>A save's experiences [{user_footballer_id, experience}] added to the user's footballers (their levels with them).</summary>
		internal static void GiveExperiences(Call call, Player player, JsonNode experiences)
		{
			foreach (JsonObject experience in (experiences as JsonArray ?? new JsonArray()).OfType<JsonObject>())
			{
				long footballerId;
				int gained;
				if (Json.TryLong(experience, "user_footballer_id", out footballerId) && Json.TryInt(experience, "experience", out gained))
				{
					OwnedFootballer owned = player.Footballers.FirstOrDefault(f => f.id == footballerId);
					if (owned != null)
					{
						Training.GainExperience(call.Masters, owned, gained);
					}
				}
			}
		}

		internal static List<long> Longs(JsonNode node)
		{
			var list = new List<long>();
			var array = node as JsonArray;
			if (array != null)
			{
				foreach (JsonNode item in array)
				{
					list.Add(Json.ToLong(item));
				}
			}
			return list;
		}
	}
}
