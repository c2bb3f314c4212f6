// Game server stand-in: trades between friends (get_trade_footballers, get_trade_status_of_friends, propose_trade, accept_trade,
// cancel_trade, get_trade; notify_trade is answered in Progress.cs from the notices kept here). A trade: the proposer offers
// players (club or inbox) and items; the friend answers with its own (accept_trade, advance 2); the proposer's accept_trade
// completes it: each side's players and items go to the other's inbox, and the side that gets the costlier players pays the
// difference of the send_cost (footballers_present_cost) in club money. Items offered are held until the trade ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Commands
{
	/// <summary>One side's offer: club player ids (user_footballer_id1..3), inbox entries, items (id, count).</summary>
	public sealed class TradeOffer
	{
		public List<long> Footballers = new List<long>();
		public List<BoxEntry> BoxEntries = new List<BoxEntry>();
		public List<KeyValuePair<int, int>> Items = new List<KeyValuePair<int, int>>();

		public int Count { get { return Footballers.Count + BoxEntries.Count; } }
	}

	/// <summary>A trade (the game's MessageGetTrade.TradesData) and the notices its users were given of it.</summary>
	public sealed class TradeRecord
	{
		public int Id;
		public int FromUserId;
		public int ToUserId;
		public bool Alive = true;
		public int Advance = 1;
		public TradeOffer From = new TradeOffer();
		public TradeOffer To = new TradeOffer();
		public DateTime CreatedAt;

		/// <summary>Whether the friend proposed to has got the trade (get_trade); the club money the friend paid at its completion.</summary>
		public bool ToUserViewed;
		public int ToGamePoint;

		/// <summary>Notices not yet read: (user told, MessageTradeNotify.TYPE).</summary>
		public List<KeyValuePair<int, int>> Notices = new List<KeyValuePair<int, int>>();
	}

	static class Trade
	{
		// MessageGetTrade.STATE, MessageTradeNotify.TYPE
		const int REQUEST = 1, ACCEPT = 2, CONFIRM = 4;
		const int NOTIFY_REQUEST = 1, NOTIFY_RESPONSE = 2, NOTIFY_COMPLETE = 4, NOTIFY_CANCELED = 5;

		// Network.StatusCode
		internal const int NOT_FRIEND = 21;
		const int NOT_ENOUGH_GAME_POINT = 44, TRADE_IS_ALREADY_OPEN = 141, TRADE_IS_ANOTHER_PROPOSE = 142, TRADE_IS_CANCELED_FROM_USER = 143,
			TRADE_STATE_IS_INVALID = 146;

		const int OfferedSubType = 2;
		static int nextId = 1;

		/// <summary>MessageGetTradeFootballers (&amp;to_user_id): tradeFootballers [{id, type label, state}] as get_gifts lists the players.</summary>
		[Command("get_trade_footballers")]
		static JsonObject GetTradeFootballers(Call call)
		{
			var list = new JsonArray();
			Player player = call.Player;
			foreach (OwnedFootballer footballer in player.Footballers)
			{
				int state = (InTeam(player.Team, footballer.id) ? 1 : 0) | (Offered(player, footballer.id) ? 1 << 5 : 0);
				list.Add(new JsonObject
				{
					["id"] = footballer.footballer_id,
					["type"] = footballer.footballer_type == Messages.PcFootballerType ? "pc_footballer" : "barcode_footballer",
					["state"] = state,
				});
			}
			return new JsonObject { ["tradeFootballers"] = list };
		}

		/// <summary>MessageGetTradeStatusOfFriend: trades [{user, status {alive, created_at}}] for each friend, and user.</summary>
		[Command("get_trade_status_of_friends")]
		static JsonObject GetTradeStatusOfFriends(Call call)
		{
			Player player = call.Player;
			var trades = new JsonArray();
			foreach (KeyValuePair<int, DateTime> friend in call.State.Friendships.FriendsOf(player.Id))
			{
				Player other = call.State.FindUser(friend.Key);
				if (other == null)
				{
					continue;
				}
				TradeRecord trade = AliveOf(call, player.Id, other.Id);
				trades.Add(new JsonObject
				{
					["user"] = Json.From(other.User),
					["status"] = new JsonObject
					{
						["alive"] = trade != null ? 1 : 0,
						["created_at"] = trade != null ? Friendships.Time(trade.CreatedAt) : "",
					},
				});
			}
			return new JsonObject { ["trades"] = trades, ["user"] = Json.From(player.User) };
		}

		/// <summary>
		/// MessageProposeTrade (body to_user_id, user_footballer_id1..3, user_box_trade_footballer_list, user_trade_item_list): a friend
		/// only (NOT_FRIEND); one open trade per user (TRADE_IS_ALREADY_OPEN for the proposer, TRADE_IS_ANOTHER_PROPOSE for the friend);
		/// at most MAX_TRADE_FOOTBALLER players. The friend is told (notice 1).
		/// </summary>
		[Command("propose_trade")]
		static JsonObject ProposeTrade(Call call)
		{
			Player player = call.Player;
			Player to = call.State.FindUser(call.Int("to_user_id")) ?? throw new ApiError(StatusCode.USER_NOT_FOUND);
			if (!call.State.Friendships.AreFriends(player.Id, to.Id))
			{
				throw new ApiError(NOT_FRIEND);
			}
			if (call.State.Trades.Any(t => t.Alive && (t.FromUserId == player.Id || t.ToUserId == player.Id)))
			{
				throw new ApiError(TRADE_IS_ALREADY_OPEN);
			}
			if (call.State.Trades.Any(t => t.Alive && (t.FromUserId == to.Id || t.ToUserId == to.Id)))
			{
				throw new ApiError(TRADE_IS_ANOTHER_PROPOSE);
			}
			var trade = new TradeRecord { Id = nextId++, FromUserId = player.Id, ToUserId = to.Id, CreatedAt = call.Now };
			trade.From = Offer(call, player);
			if (trade.From.Count == 0)
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			Hold(player, trade.From);
			call.State.Trades.Add(trade);
			trade.Notices.Add(new KeyValuePair<int, int>(to.Id, NOTIFY_REQUEST));
			return new JsonObject { ["user"] = Json.From(player.User) };
		}

		/// <summary>
		/// MessageAcceptTrade (body trade_id and the user's offer as propose_trade's): the friend's answer (advance 2, the proposer told),
		/// then the proposer's confirmation, which completes the trade. A trade no longer open: TRADE_IS_CANCELED_FROM_USER. Answers user.
		/// </summary>
		[Command("accept_trade")]
		static JsonObject AcceptTrade(Call call)
		{
			Player player = call.Player;
			TradeRecord trade = call.State.Trades.FirstOrDefault(t => t.Id == call.Int("trade_id") && (t.FromUserId == player.Id || t.ToUserId == player.Id))
				?? throw new ApiError(TRADE_STATE_IS_INVALID);
			if (!trade.Alive)
			{
				throw new ApiError(TRADE_IS_CANCELED_FROM_USER);
			}
			if (trade.Advance == REQUEST && player.Id == trade.ToUserId)
			{
				trade.To = Offer(call, player);
				if (trade.To.Count == 0)
				{
					throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
				}
				Hold(player, trade.To);
				trade.Advance = ACCEPT;
				trade.Notices.Add(new KeyValuePair<int, int>(trade.FromUserId, NOTIFY_RESPONSE));
				return new JsonObject { ["user"] = Json.From(player.User) };
			}
			if (trade.Advance != ACCEPT || player.Id != trade.FromUserId)
			{
				throw new ApiError(TRADE_STATE_IS_INVALID);
			}
			Player to = call.State.FindUser(trade.ToUserId) ?? throw new ApiError(StatusCode.USER_NOT_FOUND);
			int fromCost = Cost(call, player, trade.From), toCost = Cost(call, to, trade.To);
			int fromPays = Math.Max(0, toCost - fromCost), toPays = Math.Max(0, fromCost - toCost);
			if (player.User.game_point < fromPays || to.User.game_point < toPays)
			{
				throw new ApiError(NOT_ENOUGH_GAME_POINT);
			}
			player.User.game_point -= fromPays;
			to.User.game_point -= toPays;
			trade.ToGamePoint = toPays;
			Hand(call, player, to, trade.From);
			Hand(call, to, player, trade.To);
			trade.Alive = false;
			trade.Advance = CONFIRM;
			trade.Notices.Add(new KeyValuePair<int, int>(to.Id, NOTIFY_COMPLETE));
			return new JsonObject { ["user"] = Json.From(player.User) };
		}

		/// <summary>MessageCancelTrade (&amp;trade_id): either side ends an open trade; what was offered is freed, items given back; the other is told (notice 5).</summary>
		[Command("cancel_trade")]
		static JsonObject CancelTrade(Call call)
		{
			Player player = call.Player;
			TradeRecord trade = call.State.Trades.FirstOrDefault(t => t.Id == call.Int("trade_id") && (t.FromUserId == player.Id || t.ToUserId == player.Id))
				?? throw new ApiError(TRADE_STATE_IS_INVALID);
			if (!trade.Alive)
			{
				throw new ApiError(TRADE_IS_CANCELED_FROM_USER);
			}
			trade.Alive = false;
			Release(call.State.FindUser(trade.FromUserId), trade.From);
			Release(call.State.FindUser(trade.ToUserId), trade.To);
			trade.Notices.Add(new KeyValuePair<int, int>(player.Id == trade.FromUserId ? trade.ToUserId : trade.FromUserId, NOTIFY_CANCELED));
			return new JsonObject();
		}

		/// <summary>
		/// MessageGetTrade (&amp;trade_id): trades [TradesData] of the user (the open one alive; to_user_viewed once the friend got it,
		/// to_game_point what the friend paid), user_trade_item_list and user_box_trade_footballer_list (trade_type_id
		/// TRADE_TYPE_ID_FROM_USER / TO_USER), user.
		/// </summary>
		[Command("get_trade")]
		static JsonObject GetTrade(Call call)
		{
			Player player = call.Player;
			int only = call.Int("trade_id");
			int fromType = Shop.Constant(call, "TRADE_TYPE_ID_FROM_USER", 1), toType = Shop.Constant(call, "TRADE_TYPE_ID_TO_USER", 2);
			var trades = new JsonArray();
			var items = new JsonArray();
			var boxes = new JsonArray();
			foreach (TradeRecord trade in call.State.Trades.Where(t => (t.FromUserId == player.Id || t.ToUserId == player.Id) && (only == 0 || t.Id == only)))
			{
				trade.ToUserViewed |= player.Id == trade.ToUserId;
				var data = new JsonObject
				{
					["id"] = trade.Id,
					["alive"] = trade.Alive ? 1 : 0,
					["status_from"] = trade.Advance,
					["status_to"] = trade.Advance,
					["advance"] = trade.Advance,
					["from_user_id"] = trade.FromUserId,
					["from_user_notify"] = trade.Notices.Count(n => n.Key == trade.FromUserId),
					["to_user_id"] = trade.ToUserId,
					["to_user_viewed"] = trade.ToUserViewed ? 1 : 0,
					["to_user_notify"] = trade.Notices.Count(n => n.Key == trade.ToUserId),
					["to_game_point"] = trade.ToGamePoint,
				};
				for (int i = 0; i < 3; i++)
				{
					data["from_user_footballer_id" + (i + 1)] = i < trade.From.Footballers.Count ? trade.From.Footballers[i] : null;
					data["to_user_footballer_id" + (i + 1)] = i < trade.To.Footballers.Count ? trade.To.Footballers[i] : null;
				}
				trades.Add(data);
				foreach (var side in new[] { (trade.From, fromType), (trade.To, toType) })
				{
					foreach (KeyValuePair<int, int> item in side.Item1.Items)
					{
						items.Add(new JsonObject { ["trade_id"] = trade.Id, ["trade_type_id"] = side.Item2, ["item_id"] = item.Key, ["item_count"] = item.Value });
					}
					foreach (BoxEntry entry in side.Item1.BoxEntries)
					{
						boxes.Add(new JsonObject
						{
							["trade_id"] = trade.Id,
							["trade_type_id"] = side.Item2,
							["user_box_id"] = entry.Id,
							["name"] = entry.Name,
							["footballer_type"] = entry.Footballer.footballer_type,
							["footballer_id"] = entry.Footballer.footballer_id,
						});
					}
				}
			}
			return new JsonObject
			{
				["trades"] = trades,
				["user_trade_item_list"] = items,
				["user_box_trade_footballer_list"] = boxes,
				["user"] = Json.From(player.User),
			};
		}

		/// <summary>notify_trade's answer (Progress.cs): the user's unread notices [{id, type, alive, from_user_id, to_user_id}] and its open trades; a trade_id marks that trade's notices read.</summary>
		internal static JsonObject Notify(Call call)
		{
			Player player = call.Player;
			int read = call.Int("trade_id");
			var notifies = new JsonArray();
			foreach (TradeRecord trade in call.State.Trades)
			{
				if (read != 0 && trade.Id == read)
				{
					trade.Notices.RemoveAll(n => n.Key == player.Id);
				}
				foreach (KeyValuePair<int, int> notice in trade.Notices.Where(n => n.Key == player.Id))
				{
					notifies.Add(new JsonObject
					{
						["id"] = trade.Id.ToString(CultureInfo.InvariantCulture),
						["type"] = notice.Value,
						["alive"] = trade.Alive ? 1 : 0,
						["from_user_id"] = trade.FromUserId.ToString(CultureInfo.InvariantCulture),
						["to_user_id"] = trade.ToUserId.ToString(CultureInfo.InvariantCulture),
					});
				}
			}
			return new JsonObject
			{
				["notifies"] = notifies,
				["alive_cnt"] = call.State.Trades.Count(t => t.Alive && (t.FromUserId == player.Id || t.ToUserId == player.Id)),
			};
		}

		internal static bool InTeam(TeamData team, long id)
		{
			long?[] places = { team.user_footballer_id1, team.user_footballer_id2, team.user_footballer_id3, team.user_footballer_id4,
				team.user_footballer_id5, team.user_footballer_id6, team.user_footballer_id7, team.user_footballer_id8, team.user_footballer_id9,
				team.user_footballer_id10, team.user_footballer_id_keeper };
			return places.Contains(id);
		}

		/// <summary>Whether the club player is offered in an open trade.</summary>
		internal static bool Offered(Player player, long userFootballerId)
		{
			return player.Footballers.Any(f => f.id == userFootballerId && f.trade != 0);
		}

		static TradeRecord AliveOf(Call call, int a, int b)
		{
			return call.State.Trades.FirstOrDefault(t => t.Alive && ((t.FromUserId == a && t.ToUserId == b) || (t.FromUserId == b && t.ToUserId == a)));
		}

		/// <summary>The request's offer, checked against what the user has: its own club players not in the team, inbox players, items held.</summary>
		static TradeOffer Offer(Call call, Player player)
		{
			var offer = new TradeOffer();
			for (int i = 1; i <= 3; i++)
			{
				long id = call.Long("user_footballer_id" + i);
				if (id == 0)
				{
					continue;
				}
				OwnedFootballer footballer = player.Footballers.FirstOrDefault(f => f.id == id);
				if (footballer == null || InTeam(player.Team, id) || footballer.trade != 0 || offer.Footballers.Contains(id))
				{
					throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
				}
				offer.Footballers.Add(id);
			}
			Inbox.Sync(call, player);
			foreach (JsonNode node in call.Body["user_box_trade_footballer_list"] as JsonArray ?? new JsonArray())
			{
				int boxId = (int)Json.ToLong(node?["user_box_id"], 0);
				BoxEntry entry = player.Box.Entries.FirstOrDefault(e => e.Id == boxId);
				if (entry == null || entry.Footballer == null || entry.TargetSubType == OfferedSubType || offer.BoxEntries.Contains(entry))
				{
					throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
				}
				offer.BoxEntries.Add(entry);
			}
			foreach (JsonNode node in call.Body["user_trade_item_list"] as JsonArray ?? new JsonArray())
			{
				int itemId = (int)Json.ToLong(node?["item_id"], 0);
				int count = (int)Json.ToLong(node?["item_count"], 0);
				if (count <= 0 || Shop.Have(player, itemId) < count + offer.Items.Where(p => p.Key == itemId).Sum(p => p.Value))
				{
					throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
				}
				offer.Items.Add(new KeyValuePair<int, int>(itemId, count));
			}
			if (offer.Count > Shop.Constant(call, "MAX_TRADE_FOOTBALLER", int.MaxValue))
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			return offer;
		}

		/// <summary>Marks the offered players as in a trade and takes the items offered.</summary>
		static void Hold(Player player, TradeOffer offer)
		{
			foreach (OwnedFootballer footballer in player.Footballers.Where(f => offer.Footballers.Contains(f.id)))
			{
				footballer.trade = 1;
			}
			foreach (BoxEntry entry in offer.BoxEntries)
			{
				entry.TargetSubType = OfferedSubType;
			}
			foreach (KeyValuePair<int, int> item in offer.Items)
			{
				player.AddItem(item.Key, -item.Value);
			}
		}

		static void Release(Player player, TradeOffer offer)
		{
			if (player == null)
			{
				return;
			}
			foreach (OwnedFootballer footballer in player.Footballers.Where(f => offer.Footballers.Contains(f.id)))
			{
				footballer.trade = 0;
			}
			foreach (BoxEntry entry in offer.BoxEntries)
			{
				entry.TargetSubType = null;
			}
			foreach (KeyValuePair<int, int> item in offer.Items)
			{
				player.AddItem(item.Key, item.Value);
			}
		}

		/// <summary>The send_cost of the offer's players (footballers_present_cost by type and rarity; a barcode player rarity 1).</summary>
		static int Cost(Call call, Player player, TradeOffer offer)
		{
			IEnumerable<OwnedFootballer> players = player.Footballers.Where(f => offer.Footballers.Contains(f.id)).Concat(offer.BoxEntries.Select(e => e.Footballer));
			return players.Sum(f => f.footballer_type == Messages.PcFootballerType ? Inbox.PresentCost(call, 1, Inbox.Rarity(call, f.footballer_id), "send_cost") : Inbox.PresentCost(call, 2, 1, "send_cost"));
		}

		/// <summary>Sends the offer's players and items from one user to the other's inbox.</summary>
		static void Hand(Call call, Player from, Player to, TradeOffer offer)
		{
			foreach (OwnedFootballer footballer in from.Footballers.Where(f => offer.Footballers.Contains(f.id)).ToList())
			{
				from.Footballers.Remove(footballer);
				footballer.trade = 0;
				Inbox.Put(call, to, 0, from, footballer.footballer_type == Messages.PcFootballerType ? Inbox.PC_FOOTBALLER : Inbox.BC_FOOTBALLER, footballer.footballer_id, 1, footballer);
			}
			foreach (BoxEntry entry in offer.BoxEntries)
			{
				from.Gacha.Inbox.Remove(entry.Footballer);
				from.Box.Entries.Remove(entry);
				entry.TargetSubType = null;
				Inbox.Put(call, to, 0, from, entry.TargetType, entry.TargetId, 1, entry.Footballer);
			}
			from.User.user_box_cnt = from.Box.Entries.Count;
			foreach (KeyValuePair<int, int> item in offer.Items)
			{
				Inbox.Put(call, to, 0, from, Inbox.ITEM, item.Key, item.Value, null);
			}
		}
	}
}
