// Game server stand-in: friend matches (begin_friend_match_transaction, start_friend_match, save_friend_match).
// As a league match: the client decides the score; the server takes friendly_match's match_point_cost when the match starts
// and on the save keeps the result against the friend, and gives friendly_match's awards (supporters by the outcome, game
// points, footballer experience) and the club level the supporters reach.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Commands
{
	public static class FriendMatch
	{
		const int NOT_ENOUGH_MATCH_POINT = 11;
		const int TRANSACTION_NOT_FOUND = 30;
		const int TRANSACTION_ALREADY_COMMITTED = 31;
		const int INVALID_TRANSACTION_STATE = 32;

		/// <summary>FriendMatchScene plays friendly_match id 1.</summary>
		const int MatchId = 1;

		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Player, Dictionary<string, LeagueMatch>> s_Matches =
			new System.Runtime.CompilerServices.ConditionalWeakTable<Player, Dictionary<string, LeagueMatch>>();

		/// <summary>The user's friend matches, in the order they began.</summary>
		public static IEnumerable<LeagueMatch> Matches(Player player)
		{
			return s_Matches.GetOrCreateValue(player).Values.OrderBy(m => m.CreatedAt);
		}

		/// <summary>MessageBeginFriendMatchTransaction: transaction_id of a new friend match.</summary>
		[Command("begin_friend_match_transaction")]
		static JsonObject BeginFriendMatchTransaction(Call call)
		{
			var match = new LeagueMatch { TransactionId = Guid.NewGuid().ToString("N"), CreatedAt = call.Now };
			s_Matches.GetOrCreateValue(call.Player).Add(match.TransactionId, match);
			return new JsonObject { ["transaction_id"] = match.TransactionId };
		}

		/// <summary>MessageStartFriendMatch: body transaction_id. Takes match_point_cost (NOT_ENOUGH_MATCH_POINT when the user has less).</summary>
		[Command("start_friend_match")]
		static JsonObject StartFriendMatch(Call call)
		{
			LeagueMatch match = Find(call);
			if (match.Started)
			{
				throw new ApiError(TRANSACTION_ALREADY_COMMITTED);
			}
			UserData user = call.Player.User;
			int cost = MatchInt(call, "match_point_cost");
			if (user.match_point < cost)
			{
				throw new ApiError(NOT_ENOUGH_MATCH_POINT);
			}
			user.match_point -= cost;
			match.Started = true;
			return new JsonObject();
		}

		/// <summary>
		/// MessageSaveFriendMatch: body as save_league_match's. Keeps the result, gives the awards of the outcome; answers user and
		/// user_footballers.
		/// </summary>
		[Command("save_friend_match")]
		static JsonObject SaveFriendMatch(Call call)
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
			match.OpponentType = call.Int("opponent_type");
			match.OpponentId = call.Int("opponent_id");
			match.UserScore = call.Int("user_score");
			match.OpponentScore = call.Int("opponent_score");
			match.UserScorers = Match.Longs(call.Body["user_scorer_footballer_list"]);
			match.Saved = true;

			Player player = call.Player;
			UserData user = player.User;
			string outcome = match.UserScore > match.OpponentScore ? "win" : match.UserScore < match.OpponentScore ? "lose" : "draw";
			user.supporter_cnt += MatchInt(call, "award_" + outcome + "_supporter_cnt");
			user.game_point += MatchInt(call, "award_game_point");
			Match.ReachLevel(call, user);
			Match.GiveExperiences(call, player, call.Body["experiences"]);
			return new JsonObject
			{
				["user"] = Json.From(user),
				["user_footballers"] = Json.Array(player.Footballers),
			};
		}

		static LeagueMatch Find(Call call)
		{
			LeagueMatch match;
			string transactionId = call.Str("transaction_id");
			if (transactionId == null || !s_Matches.GetOrCreateValue(call.Player).TryGetValue(transactionId, out match))
			{
				throw new ApiError(TRANSACTION_NOT_FOUND);
			}
			return match;
		}

		static int MatchInt(Call call, string column)
		{
			Masters.Table table = call.Masters["friendly_match"];
			string[] row = table?.Find("id", MatchId.ToString());
			return row != null ? table.GetInt(row, column) : 0;
		}
	}
}
