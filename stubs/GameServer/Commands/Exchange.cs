// Game server stand-in: the exchange (get_exchange_status, exchange_item, get_exchange_histories): what each exchange rate of the
// master table master_exchange_schedules asks and gives, the user's exchanges of each rate and the history of them, page by page.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>One exchange the user made: the game's ExchangeHistory (required_item_type ExchangeableItemType, prize_type PrizeType).</summary>
	public sealed class ExchangeHistoryEntry
	{
		public int ExchangeRateId;
		public int RequiredItemType;
		public int RequiredItemId;
		public int RequiredItemQty;
		public int PrizeType;
		public int PrizeId;
		public string PrizeName = "";
		public int PrizeQty;
		public DateTime CreatedAt;
	}
}

namespace GameServer.Commands
{
	public static class Exchange
	{
		// The game's Network.StatusCode numbers these commands answer.
		const int EXCHANGEABLE_COUNT_REACHED_UPPER_LIMIT = 800;
		const int OUT_OF_EXCHANGEABLE_PERIOD = 801;
		const int NOT_ENOUGH_ITEMS_TO_EXCHANGE = 802;

		/// <summary>The inbox reason of a prize (MessageGetUserBoxItems.Reason.REWARD) and its target type (an item).</summary>
		const int REASON_REWARD = 1;
		const int ITEM = 1;

		/// <summary>The RT coin (ItemCategoryId.RT_COIN) the status counts.</summary>
		const int RT_COIN = 22;

		/// <summary>Histories on one page of get_exchange_histories.</summary>
		public const int CountPerPage = 10;

		static readonly ConditionalWeakTable<Player, List<ExchangeHistoryEntry>> s_Histories = new ConditionalWeakTable<Player, List<ExchangeHistoryEntry>>();

		/// <summary>The user's exchanges, oldest first.</summary>
		public static List<ExchangeHistoryEntry> HistoriesOf(Player player)
		{
			return s_Histories.GetOrCreateValue(player);
		}

		/// <summary>
		/// MessageGetExchangeStatus: rtcoin_cnt (the RT coins the user holds) and exchange_states, for each rate open now, its
		/// exchange_rate_id and the times the user exchanged it (exchanged_cnt).
		/// </summary>
		[Command("get_exchange_status")]
		static JsonObject GetExchangeStatus(Call call)
		{
			Masters.Table rates = call.Masters["master_exchange_schedules"];
			var states = new JsonArray();
			foreach (string[] row in rates?.Rows.Where(r => IsOpen(call, rates, r)) ?? Enumerable.Empty<string[]>())
			{
				int id = rates.GetInt(row, "id");
				states.Add(new JsonObject { ["exchange_rate_id"] = id, ["exchanged_cnt"] = Exchanged(call.Player, id) });
			}
			int coins = call.Player.Items.Where(pair => Shop.Category(call, pair.Key) == RT_COIN).Sum(pair => pair.Value);
			return new JsonObject { ["rtcoin_cnt"] = coins, ["exchange_states"] = states };
		}

		/// <summary>
		/// MessageExchangeItem: body exchange_rate_id. Takes required_item_qty of the required item and puts the prize in the user's
		/// inbox; answers user. OUT_OF_EXCHANGEABLE_PERIOD outside the rate's period, EXCHANGEABLE_COUNT_REACHED_UPPER_LIMIT once the
		/// user made prize_exchangeable_cnt exchanges of it (0: no limit), NOT_ENOUGH_ITEMS_TO_EXCHANGE with too few items.
		/// </summary>
		[Command("exchange_item")]
		static JsonObject ExchangeItem(Call call)
		{
			Player player = call.Player;
			Masters.Table rates = call.Masters["master_exchange_schedules"];
			int id = call.Int("exchange_rate_id");
			string[] row = rates?.Find("id", id.ToString(CultureInfo.InvariantCulture));
			if (row == null)
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			if (!IsOpen(call, rates, row))
			{
				throw new ApiError(OUT_OF_EXCHANGEABLE_PERIOD);
			}
			int limit = rates.GetInt(row, "prize_exchangeable_cnt");
			if (limit > 0 && Exchanged(player, id) >= limit)
			{
				throw new ApiError(EXCHANGEABLE_COUNT_REACHED_UPPER_LIMIT);
			}
			int itemId = rates.GetInt(row, "required_item_id");
			int qty = rates.GetInt(row, "required_item_qty");
			if (Shop.Have(player, itemId) < qty)
			{
				throw new ApiError(NOT_ENOUGH_ITEMS_TO_EXCHANGE);
			}
			player.AddItem(itemId, -qty);
			Inbox.Put(call, player, REASON_REWARD, null, ITEM, rates.GetInt(row, "prize_id"), rates.GetInt(row, "prize_qty"), null);
			HistoriesOf(player).Add(new ExchangeHistoryEntry
			{
				ExchangeRateId = id,
				RequiredItemType = rates.GetInt(row, "required_item_type"),
				RequiredItemId = itemId,
				RequiredItemQty = qty,
				PrizeType = rates.GetInt(row, "prize_type"),
				PrizeId = rates.GetInt(row, "prize_id"),
				PrizeName = rates.Get(row, "prize_name"),
				PrizeQty = rates.GetInt(row, "prize_qty"),
				CreatedAt = call.Now,
			});
			return new JsonObject { ["user"] = Json.From(player.User) };
		}

		/// <summary>
		/// MessageGetExchangeHistories: body page (from 1). The user's exchanges, newest first, CountPerPage a page: current_page,
		/// max_page, count_per_page, user_exchange_histories.
		/// </summary>
		[Command("get_exchange_histories")]
		static JsonObject GetExchangeHistories(Call call)
		{
			List<ExchangeHistoryEntry> all = HistoriesOf(call.Player);
			int maxPage = Math.Max(1, (all.Count + CountPerPage - 1) / CountPerPage);
			int page = Math.Min(Math.Max(1, call.Int("page", 1)), maxPage);
			var histories = new JsonArray();
			foreach (ExchangeHistoryEntry entry in Enumerable.Reverse(all).Skip((page - 1) * CountPerPage).Take(CountPerPage))
			{
				histories.Add(new JsonObject
				{
					["required_item_type"] = entry.RequiredItemType,
					["required_item_id"] = entry.RequiredItemId,
					["required_item_qty"] = entry.RequiredItemQty,
					["prize_type"] = entry.PrizeType,
					["prize_id"] = entry.PrizeId,
					["prize_name"] = entry.PrizeName,
					["prize_qty"] = entry.PrizeQty,
					["created_at"] = entry.CreatedAt.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
				});
			}
			return new JsonObject
			{
				["current_page"] = page,
				["max_page"] = maxPage,
				["count_per_page"] = CountPerPage,
				["user_exchange_histories"] = histories,
			};
		}

		static int Exchanged(Player player, int rateId)
		{
			return HistoriesOf(player).Count(h => h.ExchangeRateId == rateId);
		}

		static bool IsOpen(Call call, Masters.Table rates, string[] row)
		{
			DateTime start, end;
			bool hasStart = DateTime.TryParse(rates.Get(row, "start_at"), CultureInfo.InvariantCulture, DateTimeStyles.None, out start);
			bool hasEnd = DateTime.TryParse(rates.Get(row, "end_at"), CultureInfo.InvariantCulture, DateTimeStyles.None, out end);
			return (!hasStart || start <= call.Now) && (!hasEnd || call.Now < end);
		}
	}
}
