// Game server stand-in: friends (get_friendships, get_friend_candidates, propose / withdraw / accept / decline / cancel friendships,
// greeting, get_activity, get_league_match_stats_of_users), from the users kept in GameState and GameState.Friendships.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Commands
{
	static class Friends
	{
		// The game's Network.StatusCode numbers these commands answer.
		const int ALREADY_FRIEND = 20;
		const int NOT_FRIEND = 21;
		const int ALREADY_INVITING = 22;
		const int ALREADY_INVITED = 23;
		const int TARGET_REACHED_MAX_NUM_FRIEND = 25;
		const int INVITER_REACHED_MAX_NUM_FRIEND = 26;
		const int INVALID_FRIEND_STATE = 27;
		const int SELF_FRIENDSHIP = 29;
		const int ALREADY_SENT_GREETING_MESSAGE = 70;

		/// <summary>MessageGetFriendCandidates' type: level, hometown id, club name.</summary>
		const int ByLevel = 1, ByHometown = 2, ByName = 3;

		/// <summary>Friend points a greeting gives the one who sends it and the one who gets it.</summary>
		const int GreetingPoint = 10;

		/// <summary>The greeting_comments row of the plain greeting, the one the friend rows send in one tap; the others are messages.</summary>
		const int PlainGreeting = 1;

		/// <summary>Candidates answered at most.</summary>
		const int CandidateLimit = 30;

		/// <summary>
		/// MessageGetFriendships: friends, inviting, invited [{user, time, is_greeting}] and user. With &amp;filter_type=1&amp;filter_value=
		/// (the invite code search) also initial [{user, is_greeting}]: the other user whose invitation_id is the value.
		/// </summary>
		[Command("get_friendships")]
		static JsonObject GetFriendships(Call call)
		{
			Player player = call.Player;
			Friendships book = call.State.Friendships;
			Refresh(call, player);
			var reply = new JsonObject
			{
				["friends"] = Entries(call, book.FriendsOf(player.Id), id => book.GreetedOn(player.Id, id, call.Now)),
				["inviting"] = Entries(call, book.ProposedBy(player.Id), id => false),
				["invited"] = Entries(call, book.ProposedTo(player.Id), id => false),
				["user"] = Json.From(player.User),
			};
			if (call.Int("filter_type") == 1)
			{
				string code = call.Str("filter_value") ?? "";
				var initial = new JsonArray();
				foreach (Player other in Others(call).Where(p => string.Equals(p.User.invitation_id, code, StringComparison.OrdinalIgnoreCase)))
				{
					Refresh(call, other);
					initial.Add(new JsonObject { ["user"] = Json.From(other.User), ["is_greeting"] = 0 });
				}
				reply["initial"] = initial;
			}
			return reply;
		}

		/// <summary>
		/// MessageGetFriendCandidates (&amp;type=&amp;value=): friend_candidates, the signed-up users other than the user and those already
		/// friends or proposed either way, of the level (type 1), the hometown id (2) or whose club name holds the value (3); the
		/// latest played first.
		/// </summary>
		[Command("get_friend_candidates")]
		static JsonObject GetFriendCandidates(Call call)
		{
			Player player = call.Player;
			Friendships book = call.State.Friendships;
			int type = call.Int("type");
			string value = call.Str("value") ?? "";
			int number;
			bool isNumber = int.TryParse(value, out number);
			if ((type == ByLevel || type == ByHometown) && !isNumber || type < ByLevel || type > ByName)
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			IEnumerable<Player> found = Others(call).Where(p => !book.AreFriends(player.Id, p.Id) && !book.Proposed(player.Id, p.Id) && !book.Proposed(p.Id, player.Id));
			switch (type)
			{
				case ByLevel: found = found.Where(p => p.User.level == number); break;
				case ByHometown: found = found.Where(p => p.User.hometown_id == number); break;
				default: found = found.Where(p => value.Length > 0 && (p.User.club_name ?? "").IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0); break;
			}
			var candidates = new JsonArray();
			foreach (Player other in found.OrderByDescending(p => p.User.played_at, StringComparer.Ordinal).Take(CandidateLimit))
			{
				Refresh(call, other);
				candidates.Add(Json.From(other.User));
			}
			return new JsonObject { ["friend_candidates"] = candidates };
		}

		/// <summary>
		/// MessageProposeFriendships {user_id}: the user proposes friendship to the target; answers user. SELF_FRIENDSHIP, USER_NOT_FOUND,
		/// ALREADY_FRIEND, ALREADY_INVITING (proposed already), ALREADY_INVITED (the target proposed already), INVITER_ / TARGET_REACHED_MAX_NUM_FRIEND
		/// (friends and proposals either way at club_levels max_friend_cnt).
		/// </summary>
		[Command("propose_friendships")]
		static JsonObject ProposeFriendships(Call call)
		{
			Player player = call.Player;
			Friendships book = call.State.Friendships;
			int targetId = call.Int("user_id");
			if (targetId == player.Id)
			{
				throw new ApiError(SELF_FRIENDSHIP);
			}
			Player target = Target(call);
			if (book.AreFriends(player.Id, target.Id)) throw new ApiError(ALREADY_FRIEND);
			if (book.Proposed(player.Id, target.Id)) throw new ApiError(ALREADY_INVITING);
			if (book.Proposed(target.Id, player.Id)) throw new ApiError(ALREADY_INVITED);
			if (IsFull(call, player)) throw new ApiError(INVITER_REACHED_MAX_NUM_FRIEND);
			if (IsFull(call, target)) throw new ApiError(TARGET_REACHED_MAX_NUM_FRIEND);
			book.Propose(player.Id, target.Id, call.Now);
			book.Tell(target.Id, player.Id, player.User.club_name + "からフレンド申請が届きました", call.Now);
			return Answer(call, player, target);
		}

		/// <summary>MessageWithdrawFriendshipProposals {user_id}: takes back the user's proposal; ALREADY_FRIEND, INVALID_FRIEND_STATE when there is none.</summary>
		[Command("withdraw_friendship_proposals")]
		static JsonObject WithdrawFriendshipProposals(Call call)
		{
			Player player = call.Player;
			Player target = Target(call);
			Friendships book = call.State.Friendships;
			if (book.AreFriends(player.Id, target.Id)) throw new ApiError(ALREADY_FRIEND);
			if (!book.Withdraw(player.Id, target.Id)) throw new ApiError(INVALID_FRIEND_STATE);
			return Answer(call, player, target);
		}

		/// <summary>MessageAcceptFriendshipProposals {user_id}: the target's proposal to the user is accepted, the two are friends; ALREADY_FRIEND, INVALID_FRIEND_STATE when there is none.</summary>
		[Command("accept_friendship_proposals")]
		static JsonObject AcceptFriendshipProposals(Call call)
		{
			Player player = call.Player;
			Player target = Target(call);
			Friendships book = call.State.Friendships;
			if (book.AreFriends(player.Id, target.Id)) throw new ApiError(ALREADY_FRIEND);
			if (!book.Proposed(target.Id, player.Id)) throw new ApiError(INVALID_FRIEND_STATE);
			book.Befriend(player.Id, target.Id, call.Now);
			book.Tell(target.Id, player.Id, player.User.club_name + "とフレンドになりました", call.Now);
			return Answer(call, player, target);
		}

		/// <summary>MessageDeclineFriendshipProposals {user_id}: the target's proposal to the user is declined; ALREADY_FRIEND, INVALID_FRIEND_STATE when there is none.</summary>
		[Command("decline_friendship_proposals")]
		static JsonObject DeclineFriendshipProposals(Call call)
		{
			Player player = call.Player;
			Player target = Target(call);
			Friendships book = call.State.Friendships;
			if (book.AreFriends(player.Id, target.Id)) throw new ApiError(ALREADY_FRIEND);
			if (!book.Withdraw(target.Id, player.Id)) throw new ApiError(INVALID_FRIEND_STATE);
			return Answer(call, player, target);
		}

		/// <summary>MessageCancelFriendships {user_id}: ends the friendship; NOT_FRIEND when they are not friends.</summary>
		[Command("cancel_friendships")]
		static JsonObject CancelFriendships(Call call)
		{
			Player player = call.Player;
			Player target = Target(call);
			if (!call.State.Friendships.Unfriend(player.Id, target.Id)) throw new ApiError(NOT_FRIEND);
			return Answer(call, player, target);
		}

		/// <summary>
		/// MessageGreeting {user_id, comment_id}: the user greets a friend, once a day; both gain GreetingPoint friend points (greeting_point,
		/// to game_constants MAX_FRIEND_POINT, and the FRIEND_POINT_ITEM_ID stack) and the friend is told with the greeting_comments comment.
		/// NOT_FRIEND, ALREADY_SENT_GREETING_MESSAGE (greeted today), INVALID_REQUEST_PARAMETER for an unknown comment. A greeting clears the
		/// young challenge's greeting mission, one with a message other than the plain greeting its message mission; friend points an award
		/// gives count as friend points.
		/// </summary>
		[Command("greeting")]
		static JsonObject Greeting(Call call)
		{
			Player player = call.Player;
			Player target = Target(call);
			Friendships book = call.State.Friendships;
			if (!book.AreFriends(player.Id, target.Id)) throw new ApiError(NOT_FRIEND);
			if (book.GreetedOn(player.Id, target.Id, call.Now)) throw new ApiError(ALREADY_SENT_GREETING_MESSAGE);
			Masters.Table comments = call.Masters["greeting_comments"];
			string[] comment = comments?.Find("id", call.Int("comment_id").ToString());
			if (comment == null) throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			book.Greet(player.Id, target.Id, call.Now);
			AddFriendPoints(call, player, GreetingPoint);
			AddFriendPoints(call, target, GreetingPoint);
			book.Tell(target.Id, player.Id, comments.Get(comment, "comment"), call.Now);
			int pointItem = Shop.Constant(call, "FRIEND_POINT_ITEM_ID", 0);
			int points = Shop.Have(player, pointItem);
			Challenge.Clear(call, player, Challenge.GreetingFriend);
			if (call.Int("comment_id") != PlainGreeting)
			{
				Challenge.Clear(call, player, Challenge.SendMessage);
			}
			AddFriendPoints(call, player, Shop.Have(player, pointItem) - points);
			return Answer(call, player, target);
		}

		/// <summary>MessageGetActivity: activity [ActivityData] what the user was told of, the newest first, with the sender as now.</summary>
		[Command("get_activity")]
		static JsonObject GetActivity(Call call)
		{
			var activity = new JsonArray();
			foreach (Friendships.Activity told in call.State.Friendships.ActivitiesOf(call.Player.Id))
			{
				Player from = call.State.FindUser(told.FromUserId);
				UserData user = from != null ? from.User : new UserData();
				var stats = from != null ? Match.StatsOf(from) : new JsonArray();
				activity.Add(new JsonObject
				{
					["id"] = told.Id,
					["from_user_id"] = told.FromUserId,
					["from_user_domain_id"] = user.domain_id,
					["from_user_club_name"] = user.club_name,
					["from_user_level"] = user.level,
					["from_user_emblem_id"] = user.emblem_id,
					["from_user_win"] = Sum(stats, "win_cnt"),
					["from_user_lose"] = Sum(stats, "lose_cnt"),
					["from_user_draw"] = Sum(stats, "draw_cnt"),
					["message"] = told.Message,
					["created_at"] = Friendships.Time(told.CreatedAt),
				});
			}
			return new JsonObject { ["activity"] = activity };
		}

		/// <summary>MessageGetLeagueMatchStatsOfUsers (&amp;user_ids=a,b): users {id: {league_match_stats, league_match_histories}}.</summary>
		[Command("get_league_match_stats_of_users")]
		static JsonObject GetLeagueMatchStatsOfUsers(Call call)
		{
			var users = new JsonObject();
			foreach (string id in (call.Str("user_ids") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				int userId;
				Player other = int.TryParse(id, out userId) ? call.State.FindUser(userId) : null;
				if (other == null) throw new ApiError(StatusCode.USER_NOT_FOUND);
				users[id] = new JsonObject
				{
					["league_match_stats"] = Match.StatsOf(other),
					["league_match_histories"] = Match.HistoriesOf(call, other),
				};
			}
			return new JsonObject { ["users"] = users };
		}

		static int Sum(JsonArray stats, string field)
		{
			return stats.OfType<JsonObject>().Sum(s => (int?)s[field] ?? 0);
		}

		/// <summary>The signed-up users other than the session's.</summary>
		static IEnumerable<Player> Others(Call call)
		{
			return call.State.Players.Where(p => p != call.Player && !p.IsDummy && !string.IsNullOrEmpty(p.User.club_name));
		}

		/// <summary>The user the body's user_id names; USER_NOT_FOUND when none.</summary>
		static Player Target(Call call)
		{
			return call.State.FindUser(call.Int("user_id")) ?? throw new ApiError(StatusCode.USER_NOT_FOUND);
		}

		/// <summary>Friends and proposals either way at the club level's max_friend_cnt.</summary>
		static bool IsFull(Call call, Player player)
		{
			Friendships book = call.State.Friendships;
			int used = book.FriendsOf(player.Id).Count() + book.ProposedBy(player.Id).Count() + book.ProposedTo(player.Id).Count();
			Masters.Table levels = call.Masters["club_levels"];
			string[] row = levels?.Find("level", player.User.level.ToString());
			return row != null && used >= levels.GetInt(row, "max_friend_cnt");
		}

		internal static void AddFriendPoints(Call call, Player player, int points)
		{
			int max = Shop.Constant(call, "MAX_FRIEND_POINT", int.MaxValue);
			player.User.greeting_point = Math.Min(max, player.User.greeting_point + points);
			int item = Shop.Constant(call, "FRIEND_POINT_ITEM_ID", 0);
			if (item > 0)
			{
				int have;
				player.Items.TryGetValue(item, out have);
				player.AddItem(item, player.User.greeting_point - have);
			}
		}

		static void Refresh(Call call, Player player)
		{
			call.State.Friendships.Refresh(player.User, call.Now);
		}

		/// <summary>Both users' counts and lists brought up to date; answers the user.</summary>
		static JsonObject Answer(Call call, Player player, Player target)
		{
			Refresh(call, target);
			Refresh(call, player);
			return new JsonObject { ["user"] = Json.From(player.User) };
		}

		/// <summary>[{user, time, is_greeting}] for the users and times given.</summary>
		static JsonArray Entries(Call call, IEnumerable<KeyValuePair<int, DateTime>> users, Func<int, bool> greeted)
		{
			var entries = new JsonArray();
			foreach (KeyValuePair<int, DateTime> entry in users)
			{
				Player other = call.State.FindUser(entry.Key);
				if (other == null)
				{
					continue;
				}
				Refresh(call, other);
				entries.Add(new JsonObject
				{
					["user"] = Json.From(other.User),
					["time"] = Friendships.Time(entry.Value),
					["is_greeting"] = greeted(entry.Key) ? 1 : 0,
				});
			}
			return entries;
		}
	}
}
