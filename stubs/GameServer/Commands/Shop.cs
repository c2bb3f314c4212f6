// Game server stand-in: the shop and the item box (purchase_shop_item, use_item, sell_item, save_user_uniform, create_payload,
// iap_save_failure_transaction): prices, contents and limits from the master tables shop_items, shop_item_contents, items, game_constants.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Commands
{
	static class Shop
	{
		// The game's Network.StatusCode numbers these commands answer.
		internal const int SHOP_ITEM_NOT_FOUND = 40;
		internal const int ALREADY_PURCHASED = 41;
		internal const int INVALID_PAYMENT_METHOD = 42;
		internal const int NOT_ENOUGH_MONEY = 43;
		internal const int NOT_ENOUGH_GAME_POINT = 44;
		internal const int NOT_ENOUGH_INVITATION_POINT = 45;
		internal const int ITEM_CANNOT_BE_USED = 91;
		internal const int ITEM_COUNT_NOT_ENOUGH = 92;
		internal const int ITEM_NEED_NOT_BE_USED = 93;
		internal const int ITEM_CANNOT_SELL = 94;
		internal const int ITEM_CANNOT_SELL_STATE = 95;

		// The game's ItemCategoryId numbers.
		internal const int AVATAR = 1;
		internal const int EMBLEM = 2;
		internal const int FOR_TRAINING = 3;
		internal const int FOR_MATCH = 4;
		internal const int FOR_LEGEND = 5;

		// The game's ItemPurchaseType numbers.
		const int PayMoney = 1;
		const int PayGamePoint = 2;
		const int PayInvitation = 3;

		/// <summary>
		/// MessagePurchaseShopItemState: body user_id, shop_item_id, count, payment_method (ItemPurchaseType). Takes the price (count times the
		/// unit price the shop item sells at for that method) and adds each content's quantity times count to the item box; answers money,
		/// game_point, invitation_point. An avatar set or emblem already owned, a stack past MAX_ITEM_STACK or too little to pay is refused.
		/// </summary>
		[Command("purchase_shop_item")]
		static JsonObject PurchaseShopItem(Call call)
		{
			Player player = call.Player;
			UserData user = player.User;
			Masters.Table shopItems = call.Masters["shop_items"];
			string[] row = shopItems?.Find("id", call.Int("shop_item_id").ToString());
			if (row == null)
			{
				throw new ApiError(SHOP_ITEM_NOT_FOUND);
			}
			int count = call.Int("count");
			int category = shopItems.GetInt(row, "category_id");
			if (count < 1 || (category != 1 && count != 1))
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			var contents = call.Masters["shop_item_contents"].Rows
				.Where(r => call.Masters["shop_item_contents"].GetInt(r, "shop_item_id") == shopItems.GetInt(row, "id"))
				.Select(r => (item: call.Masters["shop_item_contents"].GetInt(r, "item_id"), quantity: call.Masters["shop_item_contents"].GetInt(r, "quantity") * count))
				.ToList();
			if (category != 1 && contents.All(c => Have(player, c.item) > 0))
			{
				throw new ApiError(ALREADY_PURCHASED);
			}
			int maxStack = Constant(call, "MAX_ITEM_STACK", int.MaxValue);
			if (contents.Any(c => Have(player, c.item) + c.quantity > maxStack))
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}

			int method = call.Int("payment_method");
			switch (method)
			{
				case PayMoney:
					if (shopItems.GetInt(row, "sale_money") == 0) throw new ApiError(INVALID_PAYMENT_METHOD);
					long price = (long)shopItems.GetInt(row, "money_price") * count;
					if (user.money < price) throw new ApiError(NOT_ENOUGH_MONEY);
					user.money -= (int)price;
					break;
				case PayGamePoint:
					if (shopItems.GetInt(row, "sale_game_point") == 0) throw new ApiError(INVALID_PAYMENT_METHOD);
					long gamePrice = (long)shopItems.GetInt(row, "game_point_price") * count;
					if (user.game_point < gamePrice) throw new ApiError(NOT_ENOUGH_GAME_POINT);
					user.game_point -= gamePrice;
					break;
				case PayInvitation:
					if (shopItems.GetInt(row, "sale_invitation_point") == 0) throw new ApiError(INVALID_PAYMENT_METHOD);
					long invitationPrice = (long)shopItems.GetInt(row, "invitation_point_price") * count;
					if (user.invitation_point < invitationPrice) throw new ApiError(NOT_ENOUGH_INVITATION_POINT);
					user.invitation_point -= (int)invitationPrice;
					break;
				default:
					throw new ApiError(INVALID_PAYMENT_METHOD);
			}
			foreach (var content in contents)
			{
				player.AddItem(content.item, content.quantity);
			}
			return new JsonObject
			{
				["money"] = user.money,
				["game_point"] = user.game_point,
				["invitation_point"] = user.invitation_point,
			};
		}

		/// <summary>
		/// MessageUseItem: body item_id. A point recovery item (FOR_TRAINING / MATCH / LEGEND) fills those points to their maximum and is
		/// used up; answers user. Other items are not used this way; an item the user lacks, or points already full, are refused.
		/// </summary>
		[Command("use_item")]
		static JsonObject UseItem(Call call)
		{
			Player player = call.Player;
			UserData user = player.User;
			int itemId = call.Int("item_id");
			if (Have(player, itemId) < 1)
			{
				throw new ApiError(ITEM_COUNT_NOT_ENOUGH);
			}
			switch (Category(call, itemId))
			{
				case FOR_TRAINING:
					if (user.training_point >= user.max_training_point) throw new ApiError(ITEM_NEED_NOT_BE_USED);
					user.training_point = user.max_training_point;
					user.seconds_to_recover_training_point = 0;
					break;
				case FOR_MATCH:
					if (user.match_point >= user.max_match_point) throw new ApiError(ITEM_NEED_NOT_BE_USED);
					user.match_point = user.max_match_point;
					user.seconds_to_recover_match_point = 0;
					break;
				case FOR_LEGEND:
					if (user.legend_point >= user.max_legend_point) throw new ApiError(ITEM_NEED_NOT_BE_USED);
					user.legend_point = user.max_legend_point;
					user.seconds_to_recover_legend_point = 0;
					break;
				default:
					throw new ApiError(ITEM_CANNOT_BE_USED);
			}
			player.AddItem(itemId, -1);
			return new JsonObject { ["user"] = Json.From(user) };
		}

		/// <summary>
		/// MessageSellItem: body item_type (MessageSellItem.ItemType as its number: 1 item), item_id. Sells one of the item for its
		/// sell_price in club money (game_point, capped at MAX_GAME_POINT); answers user. An item that can't be sold, or an avatar part the
		/// user wears and holds only once, is refused.
		/// </summary>
		[Command("sell_item")]
		static JsonObject SellItem(Call call)
		{
			Player player = call.Player;
			UserData user = player.User;
			if (call.Int("item_type") != 1)
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			int itemId = call.Int("item_id");
			Masters.Table items = call.Masters["items"];
			string[] row = items?.Find("id", itemId.ToString());
			if (row == null || items.GetInt(row, "can_sell") == 0)
			{
				throw new ApiError(ITEM_CANNOT_SELL);
			}
			int have = Have(player, itemId);
			if (have < 1)
			{
				throw new ApiError(ITEM_COUNT_NOT_ENOUGH);
			}
			if (items.GetInt(row, "category_id") == AVATAR && have == 1 && Wears(user, itemId))
			{
				throw new ApiError(ITEM_CANNOT_SELL_STATE);
			}
			player.AddItem(itemId, -1);
			long max = Constant(call, "MAX_GAME_POINT", long.MaxValue);
			user.game_point = Math.Min(max, user.game_point + items.GetInt(row, "sell_price"));
			return new JsonObject { ["user"] = Json.From(user) };
		}

		/// <summary>
		/// MessageSaveUserUniform: body emblem_id, field_uniform_items, keeper_uniform_items, each optional. The emblem must be one the user
		/// has (an emblem item held, or one of the user's emblems); each uniform part must be 0 or an avatar item held. Answers user.
		/// </summary>
		[Command("save_user_uniform")]
		static JsonObject SaveUserUniform(Call call)
		{
			Player player = call.Player;
			UserData user = player.User;
			int emblemId;
			if (Json.TryInt(call.Body, "emblem_id", out emblemId) && emblemId != user.emblem_id)
			{
				if (!player.Emblems.Contains(emblemId) && !OwnsEmblem(call, player, emblemId))
				{
					throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
				}
				user.emblem_id = emblemId;
				if (!player.Emblems.Contains(emblemId))
				{
					player.Emblems.Add(emblemId);
				}
				Challenge.Clear(call, player, Challenge.ChangeEmblem);
			}
			UniformItemSet field = ReadUniform(call, player, "field_uniform_items");
			UniformItemSet keeper = ReadUniform(call, player, "keeper_uniform_items");
			if ((field != null && !JsonNode.DeepEquals(Json.From(field), Json.From(user.field_uniform_items)))
				|| (keeper != null && !JsonNode.DeepEquals(Json.From(keeper), Json.From(user.keeper_uniform_items))))
			{
				Challenge.Clear(call, player, Challenge.ChangeUniform);
			}
			user.field_uniform_items = field ?? user.field_uniform_items;
			user.keeper_uniform_items = keeper ?? user.keeper_uniform_items;
			return new JsonObject { ["user"] = Json.From(user) };
		}

		/// <summary>MessageCreatePayload: payload, a fresh string the store's purchase request carries back.</summary>
		[Command("create_payload")]
		static JsonObject CreatePayload(Call call)
		{
			return new JsonObject { ["payload"] = Guid.NewGuid().ToString("N") };
		}

		/// <summary>MessageIapSaveFailureTransaction: the store's failed transaction, kept in the server's log; answers nothing.</summary>
		[Command("iap_save_failure_transaction")]
		static JsonObject IapSaveFailureTransaction(Call call)
		{
			call.Player.FailedTransactions.Add(call.Body.ToJsonString());
			return null;
		}

		internal static int Have(Player player, int itemId)
		{
			int have;
			return player.Items.TryGetValue(itemId, out have) ? have : 0;
		}

		internal static int Category(Call call, int itemId)
		{
			Masters.Table items = call.Masters["items"];
			string[] row = items?.Find("id", itemId.ToString());
			return row == null ? 0 : items.GetInt(row, "category_id");
		}

		internal static int Constant(Call call, string name, int fallback)
		{
			return (int)Math.Min(int.MaxValue, Constant(call, name, (long)fallback));
		}

		internal static long Constant(Call call, string name, long fallback)
		{
			Masters.Table constants = call.Masters["game_constants"];
			string[] row = constants?.Find("name", name);
			long value;
			return row != null && long.TryParse(constants.Get(row, "value"), out value) ? value : fallback;
		}

		static bool Wears(UserData user, int itemId)
		{
			foreach (UniformItemSet set in new[] { user.field_uniform_items, user.keeper_uniform_items })
			{
				if (set.shirt_item_id == itemId || set.pants_item_id == itemId || set.socks_item_id == itemId
					|| set.shoes_item_id == itemId || set.gloves_item_id == itemId)
				{
					return true;
				}
			}
			return false;
		}

		static bool OwnsEmblem(Call call, Player player, int emblemId)
		{
			Masters.Table emblems = call.Masters["emblems"];
			string[] row = emblems?.Find("id", emblemId.ToString());
			return row != null && Have(player, emblems.GetInt(row, "item_id")) > 0;
		}

		static UniformItemSet ReadUniform(Call call, Player player, string key)
		{
			var node = call.Body[key] as JsonObject;
			if (node == null)
			{
				return null;
			}
			var set = new UniformItemSet();
			int value;
			if (Json.TryInt(node, "shirt_item_id", out value)) set.shirt_item_id = value;
			if (Json.TryInt(node, "pants_item_id", out value)) set.pants_item_id = value;
			if (Json.TryInt(node, "socks_item_id", out value)) set.socks_item_id = value;
			if (Json.TryInt(node, "shoes_item_id", out value)) set.shoes_item_id = value;
			if (Json.TryInt(node, "gloves_item_id", out value)) set.gloves_item_id = value;
			foreach (int part in new[] { set.shirt_item_id, set.pants_item_id, set.socks_item_id, set.shoes_item_id, set.gloves_item_id })
			{
				if (part != 0 && Have(player, part) < 1 && !Wears(player.User, part))
				{
					throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
				}
			}
			return set;
		}
	}
}
