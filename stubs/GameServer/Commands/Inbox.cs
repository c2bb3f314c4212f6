// Game server stand-in: the inbox (get_user_box_items, receive_user_box_item, sell_user_box_item, get_user_box_histories) and what
// each user's inbox holds (BoxRecord). The players in the inbox are the gacha's (GachaRecord.Inbox): each has its entry here, and a
// player sent to the inbox (gift, trade) goes there too. Prices and fees from pc_footballers, footballers_present_cost, game_constants.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>One user's inbox: the entries not yet received or sold, and the received and sent histories.</summary>
	public sealed class BoxRecord
	{
		public List<BoxEntry> Entries = new List<BoxEntry>();

		/// <summary>Entries received or sold, oldest first (get_user_box_histories).</summary>
		public List<BoxEntry> Received = new List<BoxEntry>();

		/// <summary>Entries this user sent to others (get_user_box_histories with type=2).</summary>
		public List<BoxEntry> Sent = new List<BoxEntry>();
	}

	/// <summary>An inbox entry: the game's InBoxItemData (target_type 1 item, 2 pc footballer, 3 barcode footballer).</summary>
	public sealed class BoxEntry
	{
		public int Id;
		public int ReasonId;
		public int SendUserId;
		public string SendClubName = "";
		public int ReceiveUserId;
		public string ReceiveClubName = "";
		public int TargetType;
		public int TargetId;
		public int Cnt = 1;
		public string Name = "";
		public DateTime StoredAt;
		public DateTime UpdatedAt;
		public bool Sold;

		/// <summary>The player of a footballer entry, as kept in the owner's GachaRecord.Inbox; null for items.</summary>
		public OwnedFootballer Footballer;

		/// <summary>target_sub_type: 2 while the player is offered in a trade.</summary>
		public int? TargetSubType;
	}
}

namespace GameServer.Commands
{
	static class Inbox
	{
		// MessageGetUserBoxItems.Reason
		internal const int REASON_LOGIN_BONUS = 3, REASON_GACHA = 5, REASON_PRESENT = 6;

		// MessageSellItem.ItemType
		internal const int ITEM = 1, PC_FOOTBALLER = 2, BC_FOOTBALLER = 3;

		// Network.StatusCode
		const int TOO_MANY_USER_FOOTBALLERS = 13, USER_BOX_ITEM_NOT_FOUND = 60, USER_BOX_RAISED_LEVEL = 62,
			USER_BOX_FOOTBALLER_MAX_LEVEL = 63, NOT_ENOUGH_GAME_POINT = 44;

		// ItemCategoryId
		const int GACHA_LOW = 7, GACHA_CAMPAIGN = 10;

		const int PcFootballerType = 1;
		const int HistoriesPerPage = 10;
		const string DateFormat = "yyyy-MM-dd HH:mm:ss";

		static int nextId = 1;

		/// <summary>
		/// MessageGetUserBoxItems (query limit, offset, filter_type): items [{id, reason_id, send_club_name, target_type, target_id,
		/// cnt, stored_at, name, target_sub_type}] newest first, ungiftable_reason_id_list, user, total_count.
		/// </summary>
		[Command("get_user_box_items")]
		static JsonObject GetUserBoxItems(Call call)
		{
			Player player = call.Player;
			Sync(call, player);
			int filter = call.Int("filter_type", 1);
			List<BoxEntry> entries = player.Box.Entries.Where(e => filter == 1 || (filter == 2 && e.TargetType == ITEM)
				|| (filter == 3 && e.TargetType == PC_FOOTBALLER) || (filter == 4 && e.TargetType == BC_FOOTBALLER)
				|| (filter == 5 && e.TargetType != ITEM)).Reverse().ToList();
			int limit = call.Int("limit", entries.Count);
			var items = new JsonArray();
			foreach (BoxEntry entry in entries.Skip(Math.Max(0, call.Int("offset"))).Take(limit > 0 ? limit : entries.Count))
			{
				items.Add(new JsonObject
				{
					["id"] = entry.Id,
					["reason_id"] = entry.ReasonId,
					["send_club_name"] = entry.SendClubName,
					["target_type"] = entry.TargetType,
					["target_id"] = entry.TargetId,
					["cnt"] = entry.Cnt,
					["stored_at"] = entry.StoredAt.ToString(DateFormat, CultureInfo.InvariantCulture),
					["name"] = entry.Name.Length > 0 ? entry.Name : Name(call, entry.TargetType, entry.TargetId),
					["target_sub_type"] = entry.TargetSubType,
				});
			}
			return new JsonObject
			{
				["items"] = items,
				["ungiftable_reason_id_list"] = new JsonArray(),
				["user"] = Json.From(player.User),
				["total_count"] = entries.Count,
			};
		}

		/// <summary>
		/// MessageReceiveUserBoxItem (body id): an item joins the stack (club money and BFB points the user's counts); a player joins
		/// the club, or raises the level of the same player the club has (USER_BOX_RAISED_LEVEL); a gift's receive_cost is paid. A login
		/// bonus received (not a level raised) clears the challenge's login-bonus mission.
		/// Answers user_team, user_footballer, barcode_footballer, user. A full club answers TOO_MANY_USER_FOOTBALLERS.
		/// </summary>
		[Command("receive_user_box_item")]
		static JsonObject ReceiveUserBoxItem(Call call)
		{
			Player player = call.Player;
			Sync(call, player);
			BoxEntry entry = Find(player, call.Int("id"));
			UserData user = player.User;
			OwnedFootballer joined = null;
			int status = StatusCode.Success;
			if (entry.TargetType == ITEM)
			{
				ReceiveItem(call, player, entry.TargetId, entry.Cnt);
			}
			else
			{
				int cost = entry.ReasonId == REASON_PRESENT ? PresentCost(call, entry, "receive_cost") : 0;
				if (user.game_point < cost)
				{
					throw new ApiError(NOT_ENOUGH_GAME_POINT);
				}
				OwnedFootballer same = player.Footballers.FirstOrDefault(f => f.footballer_type == entry.Footballer.footballer_type
					&& f.footballer_id == entry.Footballer.footballer_id);
				if (same != null)
				{
					if (same.level >= MaxLevel(call))
					{
						throw new ApiError(USER_BOX_FOOTBALLER_MAX_LEVEL) { Payload = Reply(player, null) };
					}
					same.level++;
					same.can_gift = entry.Footballer.can_gift;
					joined = same;
					status = USER_BOX_RAISED_LEVEL;
				}
				else if (player.Footballers.Count >= user.max_footballer_cnt)
				{
					throw new ApiError(TOO_MANY_USER_FOOTBALLERS) { Payload = Reply(player, null) };
				}
				else
				{
					joined = entry.Footballer;
					joined.user_id = player.Id;
					player.Footballers.Add(joined);
				}
				user.game_point -= cost;
				player.Gacha.Inbox.Remove(entry.Footballer);
			}
			Done(call, player, entry, false);
			if (entry.ReasonId == REASON_LOGIN_BONUS && status == StatusCode.Success)
			{
				Challenge.Clear(call, player, Challenge.GetLoginBonus);
			}
			JsonObject reply = Reply(player, joined);
			if (status != StatusCode.Success)
			{
				throw new ApiError(status) { Payload = reply };
			}
			return reply;
		}

		/// <summary>
		/// MessageSellUserBoxItem (body id): a player is sold for its sell_price (a gift's present_sale_price; a barcode player
		/// BAR_CODE_PLAYER_SELL_GAME_POINT), club money capped at MAX_GAME_POINT; answers game_point, user.
		/// </summary>
		[Command("sell_user_box_item")]
		static JsonObject SellUserBoxItem(Call call)
		{
			Player player = call.Player;
			Sync(call, player);
			BoxEntry entry = Find(player, call.Int("id"));
			if (entry.TargetType == ITEM || entry.TargetSubType == 2)
			{
				throw new ApiError(Shop.ITEM_CANNOT_SELL);
			}
			int price;
			if (entry.ReasonId == REASON_PRESENT)
			{
				price = PresentCost(call, entry, "present_sale_price");
			}
			else if (entry.TargetType == PC_FOOTBALLER)
			{
				Masters.Table pcs = call.Masters["pc_footballers"];
				string[] row = pcs?.Find("id", entry.TargetId.ToString(CultureInfo.InvariantCulture));
				price = row != null ? pcs.GetInt(row, "sell_price") : 0;
			}
			else
			{
				price = Shop.Constant(call, "BAR_CODE_PLAYER_SELL_GAME_POINT", 0);
			}
			player.User.game_point = Math.Min(player.User.game_point + price, Shop.Constant(call, "MAX_GAME_POINT", long.MaxValue));
			player.Gacha.Inbox.Remove(entry.Footballer);
			Done(call, player, entry, true);
			return new JsonObject { ["game_point"] = player.User.game_point, ["user"] = Json.From(player.User) };
		}

		/// <summary>
		/// MessageGetUserBoxHistoryItems (query page) and MessageGetUserBoxSendHistoryItems (page, type=2): now_page, max_page,
		/// count_per_page, user_box_histories [{id, reason_id, send_user_id / receive_user_id, ... all as strings}] newest first.
		/// </summary>
		[Command("get_user_box_histories")]
		static JsonObject GetUserBoxHistories(Call call)
		{
			Player player = call.Player;
			bool sent = call.Int("type") == 2;
			List<BoxEntry> all = (sent ? player.Box.Sent : player.Box.Received).AsEnumerable().Reverse().ToList();
			int maxPage = Math.Max(1, (all.Count + HistoriesPerPage - 1) / HistoriesPerPage);
			int page = Math.Min(Math.Max(1, call.Int("page", 1)), maxPage);
			var histories = new JsonArray();
			foreach (BoxEntry entry in all.Skip((page - 1) * HistoriesPerPage).Take(HistoriesPerPage))
			{
				var history = new JsonObject
				{
					["id"] = Str(entry.Id),
					["reason_id"] = Str(entry.ReasonId),
					["target_type"] = Str(entry.TargetType),
					["target_id"] = Str(entry.TargetId),
					["name"] = entry.Name,
					["cnt"] = Str(entry.Cnt),
					["received"] = sent && IsPending(call, entry) ? "0" : "1",
					["created_at"] = entry.StoredAt.ToString(DateFormat, CultureInfo.InvariantCulture),
					["updated_at"] = entry.UpdatedAt.ToString(DateFormat, CultureInfo.InvariantCulture),
				};
				if (sent)
				{
					history["receive_user_id"] = Str(entry.ReceiveUserId);
					history["receive_club_name"] = entry.ReceiveClubName;
				}
				else
				{
					history["send_user_id"] = Str(entry.SendUserId);
					history["send_club_name"] = entry.SendClubName;
					history["sell"] = entry.Sold ? "1" : "0";
				}
				histories.Add(history);
			}
			return new JsonObject
			{
				["now_page"] = page,
				["max_page"] = maxPage,
				["count_per_page"] = HistoriesPerPage,
				["user_box_histories"] = histories,
			};
		}

		/// <summary>
		/// MessageGetGifts (query to_user_id, limit, offset): gifts [{id, type label, state}]: the club's players (id the footballer
		/// id; state the FootballerInfoType bits: starting member, in a trade, not giftable) and the items it holds that can_gift.
		/// </summary>
		[Command("get_gifts")]
		static JsonObject GetGifts(Call call)
		{
			Player player = call.Player;
			Masters.Table items = call.Masters["items"];
			var gifts = new List<JsonObject>();
			foreach (OwnedFootballer footballer in player.Footballers)
			{
				int state = (Trade.InTeam(player.Team, footballer.id) ? 1 : 0) | (Trade.Offered(player, footballer.id) ? 1 << 5 : 0)
					| (footballer.can_gift == 0 ? 1 << 6 : 0);
				gifts.Add(new JsonObject
				{
					["id"] = footballer.footballer_id,
					["type"] = footballer.footballer_type == PcFootballerType ? "pc_footballer" : "barcode_footballer",
					["state"] = state,
				});
			}
			foreach (ItemStack stack in player.ItemStacks())
			{
				string[] row = items?.Find("id", stack.item_id.ToString(CultureInfo.InvariantCulture));
				if (row != null && items.GetInt(row, "can_gift") != 0)
				{
					gifts.Add(new JsonObject { ["id"] = stack.item_id, ["type"] = "item", ["state"] = 0 });
				}
			}
			int limit = call.Int("limit");
			var page = new JsonArray();
			foreach (JsonObject gift in gifts.Skip(Math.Max(0, call.Int("offset"))).Take(limit > 0 ? limit : gifts.Count))
			{
				page.Add(gift);
			}
			return new JsonObject { ["gifts"] = page, ["user"] = Json.From(player.User) };
		}

		/// <summary>
		/// MessageSendGift (body to_user_id, id, type label): a friend gets the item (one) or the player in the inbox (reason present);
		/// a player costs the sender footballers_present_cost's send_cost (NOT_ENOUGH_GAME_POINT when short). "p_pc_footballer" and
		/// "p_barcode_footballer" send the inbox entry id. Not friends: NOT_FRIEND. Answers user.
		/// </summary>
		[Command("send_gift")]
		static JsonObject SendGift(Call call)
		{
			Player player = call.Player;
			Player to = call.State.FindUser(call.Int("to_user_id")) ?? throw new ApiError(StatusCode.USER_NOT_FOUND);
			if (!call.State.Friendships.AreFriends(player.Id, to.Id))
			{
				throw new ApiError(Trade.NOT_FRIEND);
			}
			int id = call.Int("id");
			string type = call.Str("type");
			if (type == "item")
			{
				Masters.Table items = call.Masters["items"];
				string[] row = items?.Find("id", id.ToString(CultureInfo.InvariantCulture));
				if (row == null || items.GetInt(row, "can_gift") == 0 || Shop.Have(player, id) < 1)
				{
					throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
				}
				player.AddItem(id, -1);
				Put(call, to, REASON_PRESENT, player, ITEM, id, 1, null);
				return new JsonObject { ["user"] = Json.From(player.User) };
			}
			OwnedFootballer footballer;
			if (type == "p_pc_footballer" || type == "p_barcode_footballer")
			{
				Sync(call, player);
				BoxEntry entry = Find(player, id);
				footballer = entry.Footballer ?? throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			else
			{
				int footballerType = type == "pc_footballer" ? PcFootballerType : Messages.BarcodeFootballerType;
				footballer = player.Footballers.FirstOrDefault(f => f.footballer_type == footballerType && f.footballer_id == id)
					?? throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
				if (footballer.can_gift == 0 || Trade.InTeam(player.Team, footballer.id) || Trade.Offered(player, footballer.id))
				{
					throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
				}
			}
			bool pc = footballer.footballer_type == PcFootballerType;
			int cost = PresentCost(call, pc ? 1 : 2, pc ? Rarity(call, footballer.footballer_id) : 1, "send_cost");
			if (player.User.game_point < cost)
			{
				throw new ApiError(NOT_ENOUGH_GAME_POINT);
			}
			player.User.game_point -= cost;
			player.Footballers.Remove(footballer);
			player.Gacha.Inbox.Remove(footballer);
			Sync(call, player);
			Put(call, to, REASON_PRESENT, player, pc ? PC_FOOTBALLER : BC_FOOTBALLER, footballer.footballer_id, 1, footballer);
			return new JsonObject { ["user"] = Json.From(player.User) };
		}

		/// <summary>Puts an entry in the user's inbox (a player goes to the user's GachaRecord.Inbox too); returns it.</summary>
		internal static BoxEntry Put(Call call, Player to, int reasonId, Player from, int targetType, int targetId, int cnt, OwnedFootballer footballer)
		{
			Sync(call, to);
			var entry = new BoxEntry
			{
				Id = nextId++,
				ReasonId = reasonId,
				SendUserId = from != null ? from.Id : 0,
				SendClubName = from != null ? from.User.club_name : "",
				ReceiveUserId = to.Id,
				ReceiveClubName = to.User.club_name,
				TargetType = targetType,
				TargetId = targetId,
				Cnt = cnt,
				Name = Name(call, targetType, targetId),
				StoredAt = call.Now,
				UpdatedAt = call.Now,
				Footballer = footballer,
			};
			if (footballer != null)
			{
				footballer.user_id = 0;
				to.Gacha.Inbox.Add(footballer);
			}
			to.Box.Entries.Add(entry);
			to.User.user_box_cnt = to.Box.Entries.Count;
			if (from != null)
			{
				from.Box.Sent.Add(entry);
			}
			return entry;
		}

		/// <summary>Gives each player of the gacha's inbox its entry and drops the entries of players that left it.</summary>
		internal static void Sync(Call call, Player player)
		{
			player.Box.Entries.RemoveAll(e => e.Footballer != null && !player.Gacha.Inbox.Contains(e.Footballer));
			foreach (OwnedFootballer footballer in player.Gacha.Inbox.Where(f => player.Box.Entries.All(e => e.Footballer != f)).ToList())
			{
				int type = footballer.footballer_type == PcFootballerType ? PC_FOOTBALLER : BC_FOOTBALLER;
				player.Box.Entries.Add(new BoxEntry
				{
					Id = nextId++,
					ReasonId = REASON_GACHA,
					ReceiveUserId = player.Id,
					ReceiveClubName = player.User.club_name,
					TargetType = type,
					TargetId = footballer.footballer_id,
					Name = Name(call, type, footballer.footballer_id),
					StoredAt = call.Now,
					UpdatedAt = call.Now,
					Footballer = footballer,
				});
			}
			player.User.user_box_cnt = player.Box.Entries.Count;
		}

		/// <summary>
		/// Adds a received item: club money and BFB points to the user's counts, the others to the item box (gacha tickets, ItemCategoryId
		/// GACHA_LOW to GACHA_CAMPAIGN, past MAX_ITEM_STACK too, as the game lets them).
		/// </summary>
		internal static void ReceiveItem(Call call, Player player, int itemId, int cnt)
		{
			if (itemId == Shop.Constant(call, "CLUB_MONEY_ITEM_ID", -1))
			{
				player.User.game_point = Math.Min(player.User.game_point + cnt, Shop.Constant(call, "MAX_GAME_POINT", long.MaxValue));
				return;
			}
			if (itemId == Shop.Constant(call, "BFB_POINT_ITEM_ID", -1))
			{
				player.User.money = (int)Math.Min(player.User.money + cnt, Shop.Constant(call, "MAX_BFB_POINT", long.MaxValue));
				return;
			}
			string limit = itemId == Shop.Constant(call, "FRIEND_POINT_ITEM_ID", -1) ? "MAX_FRIEND_POINT"
				: itemId == Shop.Constant(call, "REALTIME_MATCH_BET_ITEM_ID", -1) ? "REALTIME_MATCH_COIN_POSSESSION_LIMIT_CNT" : "MAX_ITEM_STACK";
			int category = Shop.Category(call, itemId);
			bool ticket = category >= GACHA_LOW && category <= GACHA_CAMPAIGN;
			if (!ticket && Shop.Have(player, itemId) + cnt > Shop.Constant(call, limit, int.MaxValue))
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			player.AddItem(itemId, cnt);
			if (limit == "MAX_FRIEND_POINT")
			{
				player.User.greeting_point += cnt;
			}
		}

		/// <summary>footballers_present_cost's column for the entry's player (type 1 pc footballer by rarity, 2 barcode footballer).</summary>
		internal static int PresentCost(Call call, BoxEntry entry, string column)
		{
			return PresentCost(call, entry.TargetType == PC_FOOTBALLER ? 1 : 2, entry.TargetType == PC_FOOTBALLER ? Rarity(call, entry.TargetId) : 1, column);
		}

		internal static int PresentCost(Call call, int footballerType, int rarityId, string column)
		{
			Masters.Table costs = call.Masters["footballers_present_cost"];
			string[] row = costs?.Rows.FirstOrDefault(r => costs.GetInt(r, "footballer_type") == footballerType && costs.GetInt(r, "rarity_id") == rarityId);
			return row != null ? costs.GetInt(row, column) : 0;
		}

		internal static int Rarity(Call call, int pcId)
		{
			Masters.Table pcs = call.Masters["pc_footballers"];
			string[] row = pcs?.Find("id", pcId.ToString(CultureInfo.InvariantCulture));
			return row != null ? pcs.GetInt(row, "rarity_id") : 0;
		}

		static bool IsPending(Call call, BoxEntry entry)
		{
			Player to = call.State.FindUser(entry.ReceiveUserId);
			return to != null && to.Box.Entries.Contains(entry);
		}

		static BoxEntry Find(Player player, int id)
		{
			return player.Box.Entries.FirstOrDefault(e => e.Id == id) ?? throw new ApiError(USER_BOX_ITEM_NOT_FOUND);
		}

		static void Done(Call call, Player player, BoxEntry entry, bool sold)
		{
			entry.Sold = sold;
			entry.UpdatedAt = call.Now;
			player.Box.Entries.Remove(entry);
			player.Box.Received.Add(entry);
			player.User.user_box_cnt = player.Box.Entries.Count;
		}

		static JsonObject Reply(Player player, OwnedFootballer footballer)
		{
			return new JsonObject
			{
				["user_team"] = Json.From(player.Team),
				["user_footballer"] = footballer != null ? Json.From(footballer) : null,
				["barcode_footballer"] = null,
				["user"] = Json.From(player.User),
			};
		}

		static int MaxLevel(Call call)
		{
			Masters.Table levels = call.Masters["footballer_levels"];
			return levels != null && levels.Rows.Count > 0 ? levels.Rows.Max(r => levels.GetInt(r, "level")) : int.MaxValue;
		}

		static string Name(Call call, int targetType, int targetId)
		{
			Masters.Table table = call.Masters[targetType == ITEM ? "items" : "pc_footballers"];
			string[] row = targetType == BC_FOOTBALLER ? null : table?.Find("id", targetId.ToString(CultureInfo.InvariantCulture));
			return row != null ? table.Get(row, "name") : "";
		}

		static string Str(long value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
	}
}
