// Game server stand-in: the gacha (get_gacha_play_histories, play_gacha, play_gacha_eleven, play_mixer_gacha, play_slot_gacha,
// get_gacha_footballer_histories, get_mixer_target_footballer) from the tables gacha_groups, gachas, gacha_elevens,
// master_gacha_slots, master_gacha_awards (with their item groups and items) and pc_footballers, and what the server keeps of each
// user's draws (GachaRecord).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>What the server keeps of one user's gacha: the last play of each group, the draws, the players sent to the inbox.</summary>
	public sealed class GachaRecord
	{
		/// <summary>gacha_group_id -> when the user last played it.</summary>
		public SortedDictionary<int, DateTime> LastPlayed = new SortedDictionary<int, DateTime>();

		/// <summary>Every player drawn, oldest first (get_gacha_footballer_histories).</summary>
		public List<GachaDraw> Draws = new List<GachaDraw>();

		/// <summary>Players drawn that went to the inbox (team full or already owned), as owned footballers with user_id 0.</summary>
		public List<OwnedFootballer> Inbox = new List<OwnedFootballer>();

		/// <summary>gacha_awards_id -> the draws counted toward that bonus (user_gacha_awards).</summary>
		public SortedDictionary<int, GachaAwardCount> Awards = new SortedDictionary<int, GachaAwardCount>();
	}

	/// <summary>The game's GachaAwardsHistory: the draws of the current round and the rounds done (a loop bonus starts over).</summary>
	public sealed class GachaAwardCount
	{
		public int PlayCnt;
		public int LoopCnt;
	}

	/// <summary>One draw: the game's GatyaHistoryData.</summary>
	public sealed class GachaDraw
	{
		public int Id;
		public int PcFootballerId;
		public DateTime CreatedAt;
		public int Price;
		public int PaymentType;
		public int GachaGroupId;
		public int RarityId;
	}
}

namespace GameServer.Commands
{
	static class Gacha
	{
		// GachaScene.Category
		const int FRIEND = 1, PREMIUM = 2, ELEVEN = 3, OLYMPIC = 4, BRONZE = 100, GOLD = 102, SILVER = 104, CAMPAIGN = 200,
			MIXER_CONTENT = 202, ITEM = 300;

		// MessagePlayGacha.Status
		const int JOINED_TEAM = 1, SEND_TO_BOX_TOO_MANY_USER_FOOTBALLERS = 3, SEND_TO_BOX_HAS_SAME_FOOTBALLER = 5;

		// GachaItemPayment
		const int BFB_POINT_1 = 1, CLUB_MONEY_2 = 2, FRIEND_POINT_3 = 3, TICKET_5 = 5;

		// Network.StatusCode
		const int NOT_ENOUGH_MONEY = 43, NOT_ENOUGH_GAME_POINT = 44, NOT_ENOUGH_FRIEND_POINT = 47,
			GACHA_NG_DIFF_BFB_POINT = 421, GACHA_NG_DIFF_CLUB_MOMEY = 422, GACHA_NG_DIFF_FRIEND_POINT = 423,
			GACHA_NG_MIXER_DIFF_COUNT = 425, GACHA_NG_MIXER_NO_PLAYERS = 426, GACHA_NG_MIXER_SAME_PLAYERS = 428,
			GACHA_AWARD_NOT_FOUND = 429, GACHA_AWARD_OUT_OF_PERIOD = 430, SLOT_MEDAL_NOT_ENOUGH = 450, GACHA_SLOT_NOT_FOUND = 451;

		const int INVALID_PAYMENT_METHOD = 42;

		// GachaAwardData.AwardType, GachaAwardItemData.AWARD_TYPE
		const int AWARD_LOOP = 1, AWARD_ITEM = 1, AWARD_PC_FOOTBALLER = 2;

		/// <summary>OwnedFootballerType.Pc.</summary>
		const int PcFootballerType = 1;

		/// <summary>GachaHistoryPanel counts a page that is not the last as 30 rows.</summary>
		const int HistoriesPerPage = 30;

		static readonly Random random = new Random();

		/// <summary>MessageGetGachaPlayHistories: histories [{gacha_group_id, played_at}], campaign_histories, user_gacha_awards.</summary>
		[Command("get_gacha_play_histories")]
		static JsonObject GetGachaPlayHistories(Call call)
		{
			return Histories(call.Player);
		}

		/// <summary>
		/// MessagePlayGacha (body gacha_group_id, is_my_ticket, cost, gacha_award_id): takes the price, draws one player of the
		/// group by weight, counts the draw toward the bonus (Award); answers pc_footballer_id, gacha_result, user_team,
		/// user_footballer, user, the histories, gacha_award_group_id.
		/// </summary>
		[Command("play_gacha")]
		static JsonObject PlayGacha(Call call)
		{
			Player player = call.Player;
			string[] group = Group(call, call.Int("gacha_group_id"));
			Masters.Table groups = call.Masters["gacha_groups"];
			int category = groups.GetInt(group, "category_id");
			if (category == ELEVEN || category == MIXER_CONTENT || category == ITEM)
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			int groupId = groups.GetInt(group, "id");
			string[] award = Award(call, groupId);
			int paymentType = Pay(call, group, call.Int("cost"), call.Int("is_my_ticket"));
			UseCampaign(call, group);
			int pcId = Draw(call, groupId);
			OwnedFootballer footballer;
			int result = Give(call, pcId, out footballer);
			Record(call, groupId, pcId, paymentType);
			int awarded = Count(call, award);
			if (category == FRIEND)
			{
				Challenge.Clear(call, player, Challenge.PlayFriendGacha);
			}

			JsonObject reply = Histories(player);
			reply["pc_footballer_id"] = pcId;
			reply["gacha_result"] = result;
			reply["user_team"] = Json.From(player.Team);
			reply["user_footballer"] = Json.From(footballer);
			reply["user"] = Json.From(player.User);
			reply["gacha_award_group_id"] = awarded;
			return reply;
		}

		/// <summary>
		/// MessagePlayGachaEleven (body gacha_group_id, cost, gacha_award_id): takes the price once, draws eleven players from the
		/// eleven's high group (one) and low group (ten); answers user_footballers [{user_footballer, pc_footballer_id, gacha_result}].
		/// </summary>
		[Command("play_gacha_eleven")]
		static JsonObject PlayGachaEleven(Call call)
		{
			Player player = call.Player;
			string[] group = Group(call, call.Int("gacha_group_id"));
			Masters.Table groups = call.Masters["gacha_groups"];
			if (groups.GetInt(group, "category_id") != ELEVEN)
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			string[] eleven = call.Masters["gacha_elevens"]?.Find("id", groups.Get(group, "gacha_eleven_id"))
				?? throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			int high = call.Masters["gacha_elevens"].GetInt(eleven, "gacha_group_id_high");
			int low = call.Masters["gacha_elevens"].GetInt(eleven, "gacha_group_id_low");
			int groupId = groups.GetInt(group, "id");
			string[] award = Award(call, groupId);
			int paymentType = Pay(call, group, call.Int("cost"), 0);
			UseCampaign(call, group);

			var results = new JsonArray();
			for (int i = 0; i < 11; i++)
			{
				int pcId = Draw(call, i == 0 ? high : low);
				OwnedFootballer footballer;
				int result = Give(call, pcId, out footballer);
				Record(call, groupId, pcId, paymentType);
				results.Add(new JsonObject
				{
					["user_footballer"] = Json.From(footballer),
					["pc_footballer_id"] = pcId,
					["gacha_result"] = result,
				});
			}

			int awarded = Count(call, award);
			JsonObject reply = Histories(player);
			reply["user_footballers"] = results;
			reply["user_team"] = Json.From(player.Team);
			reply["user"] = Json.From(player.User);
			reply["gacha_award_group_id"] = awarded;
			return reply;
		}

		/// <summary>
		/// MessagePlayMixerGacha (body gacha_group_id, user_footballer_list [{type_id 1 own / 2 inbox, target_id}], gacha_award_id):
		/// the group's price is the number of players given up; they leave the team or inbox and one player of the group is drawn;
		/// answers pc_footballer_id, gacha_result, user_team, user_footballer, user, the histories, gacha_award_group_id.
		/// </summary>
		[Command("play_mixer_gacha")]
		static JsonObject PlayMixerGacha(Call call)
		{
			Player player = call.Player;
			string[] group = Group(call, call.Int("gacha_group_id"));
			Masters.Table groups = call.Masters["gacha_groups"];
			if (groups.GetInt(group, "category_id") != MIXER_CONTENT)
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			string[] award = Award(call, groups.GetInt(group, "id"));
			var list = call.Body["user_footballer_list"] as JsonArray;
			if (list == null || list.Count == 0)
			{
				throw new ApiError(GACHA_NG_MIXER_NO_PLAYERS);
			}
			if (list.Count != groups.GetInt(group, "price"))
			{
				throw new ApiError(GACHA_NG_MIXER_DIFF_COUNT);
			}
			var given = new List<OwnedFootballer>();
			foreach (JsonObject entry in list.OfType<JsonObject>())
			{
				int type;
				long targetId;
				Json.TryInt(entry, "type_id", out type);
				Json.TryLong(entry, "target_id", out targetId);
				List<OwnedFootballer> from = type == 2 ? player.Gacha.Inbox : player.Footballers;
				OwnedFootballer footballer = from.FirstOrDefault(f => f.id == targetId) ?? throw new ApiError(GACHA_NG_MIXER_NO_PLAYERS);
				if (given.Contains(footballer))
				{
					throw new ApiError(GACHA_NG_MIXER_SAME_PLAYERS);
				}
				if (type != 2 && InTeam(player.Team, footballer.id))
				{
					throw new ApiError(GACHA_NG_MIXER_NO_PLAYERS);
				}
				given.Add(footballer);
			}
			foreach (OwnedFootballer footballer in given)
			{
				if (!player.Footballers.Remove(footballer) && player.Gacha.Inbox.Remove(footballer))
				{
					player.User.user_box_cnt--;
				}
			}

			int groupId = groups.GetInt(group, "id");
			int pcId = Draw(call, groupId);
			OwnedFootballer got;
			int result = Give(call, pcId, out got);
			Record(call, groupId, pcId, 0);
			int awarded = Count(call, award);

			JsonObject reply = Histories(player);
			reply["pc_footballer_id"] = pcId;
			reply["gacha_result"] = result;
			reply["user_team"] = Json.From(player.Team);
			reply["user_footballer"] = Json.From(got);
			reply["user"] = Json.From(player.User);
			reply["gacha_award_group_id"] = awarded;
			return reply;
		}

		/// <summary>
		/// MessageGetMixerTargetFootballer (&amp;gacha_group_id, &amp;type_id 1 own / 2 inbox, [&amp;limit, &amp;offset]): the players
		/// that may be given up: footballers [{id, name, type, target_id, state, reason_id}], user, ungiftable_reason_id_list, total_count.
		/// </summary>
		[Command("get_mixer_target_footballer")]
		static JsonObject GetMixerTargetFootballers(Call call)
		{
			Player player = call.Player;
			int type = call.Int("type_id", 1);
			int limit = call.Int("limit");
			int offset = call.Int("offset");
			Masters.Table pcs = call.Masters["pc_footballers"];
			List<OwnedFootballer> from = type == 2 ? player.Gacha.Inbox : player.Footballers;
			IEnumerable<OwnedFootballer> page = from.Skip(offset);
			if (limit > 0)
			{
				page = page.Take(limit);
			}
			var footballers = new JsonArray();
			foreach (OwnedFootballer footballer in page)
			{
				string[] row = pcs?.Find("id", footballer.footballer_id.ToString(CultureInfo.InvariantCulture));
				bool inTeam = type != 2 && InTeam(player.Team, footballer.id);
				footballers.Add(new JsonObject
				{
					["id"] = footballer.id,
					["name"] = row != null ? pcs.Get(row, "name") : "",
					["type"] = footballer.footballer_type == PcFootballerType ? "pc_footballer" : "barcode_footballer",
					["target_id"] = footballer.footballer_id,
					["state"] = inTeam ? 1 : 0,
					["reason_id"] = inTeam ? 1 : 0,
				});
			}
			return new JsonObject
			{
				["footballers"] = footballers,
				["user"] = Json.From(player.User),
				["ungiftable_reason_id_list"] = new JsonArray(1),
				["total_count"] = from.Count,
			};
		}

		/// <summary>
		/// MessagePlaySlotGacha (&amp;gacha_group_id): takes one of the group's medals (payment_item_id, price each) and stops the
		/// slot on a row of master_gacha_slots drawn by weight; the row's item (cnt of it) is given as a received item is (friend points
		/// to the user's count too). Answers slot_id.
		/// </summary>
		[Command("play_slot_gacha")]
		static JsonObject PlaySlotGacha(Call call)
		{
			Player player = call.Player;
			Masters.Table groups = call.Masters["gacha_groups"];
			string[] group = groups?.Find("id", call.Str("gacha_group_id")) ?? throw new ApiError(GACHA_SLOT_NOT_FOUND);
			int groupId = groups.GetInt(group, "id");
			Masters.Table slots = call.Masters["master_gacha_slots"];
			List<string[]> rows = slots?.Rows.Where(r => slots.GetInt(r, "gacha_group_id") == groupId && slots.GetInt(r, "weight") > 0).ToList();
			if (rows == null || rows.Count == 0)
			{
				throw new ApiError(GACHA_SLOT_NOT_FOUND);
			}
			int medal = groups.GetInt(group, "payment_item_id");
			int price = groups.GetInt(group, "price");
			int have;
			player.Items.TryGetValue(medal, out have);
			if (have < price)
			{
				throw new ApiError(SLOT_MEDAL_NOT_ENOUGH);
			}
			string[] hit = Weighted(rows, r => slots.GetInt(r, "weight"));
			if (slots.GetInt(hit, "cnt") > 0)
			{
				Inbox.ReceiveItem(call, player, slots.GetInt(hit, "target_id"), slots.GetInt(hit, "cnt"));
			}
			player.AddItem(medal, -price);
			player.Gacha.LastPlayed[groupId] = call.Now;
			return new JsonObject { ["slot_id"] = slots.GetInt(hit, "id") };
		}

		/// <summary>MessageGetGatyaHistory (&amp;page=): now_page, max_page, count_per_page, gacha_footballer_histories, newest first.</summary>
		[Command("get_gacha_footballer_histories")]
		static JsonObject GetGachaFootballerHistories(Call call)
		{
			List<GachaDraw> draws = call.Player.Gacha.Draws;
			int maxPage = Math.Max(1, (draws.Count + HistoriesPerPage - 1) / HistoriesPerPage);
			int page = Math.Min(Math.Max(1, call.Int("page", 1)), maxPage);
			var histories = new JsonArray();
			foreach (GachaDraw draw in Enumerable.Reverse(draws).Skip((page - 1) * HistoriesPerPage).Take(HistoriesPerPage))
			{
				histories.Add(new JsonObject
				{
					["id"] = draw.Id.ToString(CultureInfo.InvariantCulture),
					["pc_footballer_id"] = draw.PcFootballerId.ToString(CultureInfo.InvariantCulture),
					["created_at"] = draw.CreatedAt.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
					["price"] = draw.Price.ToString(CultureInfo.InvariantCulture),
					["payment_type"] = draw.PaymentType.ToString(CultureInfo.InvariantCulture),
					["gacha_group_id"] = draw.GachaGroupId.ToString(CultureInfo.InvariantCulture),
					["rarity_id"] = draw.RarityId.ToString(CultureInfo.InvariantCulture),
				});
			}
			return new JsonObject
			{
				["now_page"] = page,
				["max_page"] = maxPage,
				["count_per_page"] = HistoriesPerPage,
				["gacha_footballer_histories"] = histories,
			};
		}

		static JsonObject Histories(Player player)
		{
			var histories = new JsonArray();
			foreach (KeyValuePair<int, DateTime> played in player.Gacha.LastPlayed)
			{
				histories.Add(new JsonObject
				{
					["gacha_group_id"] = played.Key,
					["played_at"] = played.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
				});
			}
			var awards = new JsonArray();
			foreach (KeyValuePair<int, GachaAwardCount> award in player.Gacha.Awards)
			{
				awards.Add(new JsonObject
				{
					["gacha_awards_id"] = award.Key,
					["play_cnt"] = award.Value.PlayCnt,
					["loop_cnt"] = award.Value.LoopCnt,
				});
			}
			return new JsonObject
			{
				["histories"] = histories,
				["campaign_histories"] = new JsonArray(),
				["user_gacha_awards"] = awards,
			};
		}

		static string[] Group(Call call, int groupId)
		{
			return call.Masters["gacha_groups"]?.Find("id", groupId.ToString(CultureInfo.InvariantCulture))
				?? throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
		}

		/// <summary>
		/// The group's price now, as GachaScene.consumePoint reckons it: the friend gacha is free once a day (the day turning at
		/// 04:00); a gacha paid with BFB points or club money costs init_price the first time; tickets cost price items. During a
		/// gacha sale (sale) price_campaign stands in for price.
		/// </summary>
		public static int Price(Masters.Table groups, string[] group, GachaRecord record, DateTime now, bool sale = false)
		{
			int groupId = groups.GetInt(group, "id");
			int category = groups.GetInt(group, "category_id");
			int price = groups.GetInt(group, sale ? "price_campaign" : "price");
			DateTime last;
			bool played = record.LastPlayed.TryGetValue(groupId, out last);
			switch (category)
			{
				case FRIEND:
					TimeSpan shift = new TimeSpan(4, 0, 0);
					return !played || (now - shift).Date != (last - shift).Date ? 0 : price;
				case PREMIUM:
				case ELEVEN:
				case OLYMPIC:
				case SILVER:
					return played ? price : groups.GetInt(group, "init_price");
				default:
					return price;
			}
		}

		/// <summary>
		/// Whether the group is on sale now, as CampaginSchedulesDataManager.IsCampaignGachaPrice reckons it: a campaign_schedules
		/// row of game_constants CAMPAIGN_TYPE_GACHA_SALE whose target_id is the group, shown in the user's domain
		/// (master_campaign_exhibitions), with start_at &lt;= now &lt; end_at.
		/// </summary>
		public static bool IsSale(Masters masters, int groupId, int domainId, DateTime now)
		{
			return SaleCampaign(masters, groupId, domainId, now) != 0;
		}

		/// <summary>The id of the campaign_schedules row that puts the group on sale now (see IsSale), or 0.</summary>
		static int SaleCampaign(Masters masters, int groupId, int domainId, DateTime now)
		{
			Masters.Table schedules = masters["campaign_schedules"];
			Masters.Table constants = masters["game_constants"];
			Masters.Table exhibitions = masters["master_campaign_exhibitions"];
			string[] constant = constants?.Find("name", "CAMPAIGN_TYPE_GACHA_SALE");
			if (schedules == null || constant == null) return 0;
			int type = constants.GetInt(constant, "value");
			foreach (string[] row in schedules.Rows)
			{
				if (schedules.GetInt(row, "campaign_type") != type || schedules.GetInt(row, "target_id") != groupId) continue;
				int exhibition = schedules.GetInt(row, "campaign_exhibition_group_id");
				if (exhibitions == null || !exhibitions.Rows.Any(e => exhibitions.GetInt(e, "campaign_exhibition_group_id") == exhibition
					&& exhibitions.GetInt(e, "domain_id") == domainId)) continue;
				DateTime start = DateTime.Parse(schedules.Get(row, "start_at"), CultureInfo.InvariantCulture);
				DateTime end = DateTime.Parse(schedules.Get(row, "end_at"), CultureInfo.InvariantCulture);
				if (start <= now && now < end) return schedules.GetInt(row, "id");
			}
			return 0;
		}

		/// <summary>A draw paid at a sale price counts a use of its campaign (get_campaign_activities).</summary>
		static void UseCampaign(Call call, string[] group)
		{
			int campaign = SaleCampaign(call.Masters, call.Masters["gacha_groups"].GetInt(group, "id"), call.Player.User.domain_id, call.Now);
			if (campaign != 0)
			{
				int used;
				call.Player.CampaignUses.TryGetValue(campaign, out used);
				call.Player.CampaignUses[campaign] = used + 1;
			}
		}

		/// <summary>Takes the price from the user (the game's cost must match it); returns the GachaItemPayment.</summary>
		static int Pay(Call call, string[] group, int cost, int isMyTicket)
		{
			Player player = call.Player;
			UserData user = player.User;
			Masters.Table groups = call.Masters["gacha_groups"];
			int category = groups.GetInt(group, "category_id");
			int price = Price(groups, group, player.Gacha, call.Now, IsSale(call.Masters, groups.GetInt(group, "id"), user.domain_id, call.Now));
			switch (category)
			{
				case FRIEND:
					if (cost != price) throw new ApiError(GACHA_NG_DIFF_FRIEND_POINT);
					if (user.greeting_point < price) throw new ApiError(NOT_ENOUGH_FRIEND_POINT);
					user.greeting_point -= price;
					SyncFriendPointItem(call);
					return FRIEND_POINT_3;
				case PREMIUM:
				case ELEVEN:
				case OLYMPIC:
					if (cost != price) throw new ApiError(GACHA_NG_DIFF_BFB_POINT);
					if (user.money < price) throw new ApiError(NOT_ENOUGH_MONEY);
					user.money -= price;
					return BFB_POINT_1;
				case SILVER:
					if (cost != price) throw new ApiError(GACHA_NG_DIFF_CLUB_MOMEY);
					if (user.game_point < price) throw new ApiError(NOT_ENOUGH_GAME_POINT);
					user.game_point -= price;
					return CLUB_MONEY_2;
				default:
					int item = TicketItem(call, group, isMyTicket);
					int have;
					player.Items.TryGetValue(item, out have);
					if (item == 0 || have < price) throw new ApiError(INVALID_PAYMENT_METHOD);
					player.AddItem(item, -price);
					return TICKET_5;
			}
		}

		/// <summary>The item a ticket gacha takes: the constant for bronze, silver and gold (my gold ticket when asked), else payment_item_id.</summary>
		static int TicketItem(Call call, string[] group, int isMyTicket)
		{
			Masters.Table groups = call.Masters["gacha_groups"];
			string constant = null;
			switch (groups.GetInt(group, "category_id"))
			{
				case BRONZE: constant = "BRONZE_TICKET_ITEM_ID"; break;
				case SILVER: constant = "SILVER_TICKET_ITEM_ID"; break;
				case GOLD: constant = isMyTicket != 0 ? "MY_GOLD_TICKET_ITEM_ID" : "GOLD_TICKET_ITEM_ID"; break;
			}
			if (constant == null)
			{
				return groups.GetInt(group, "payment_item_id");
			}
			Masters.Table constants = call.Masters["game_constants"];
			string[] row = constants?.Find("name", constant);
			return row != null ? constants.GetInt(row, "value") : 0;
		}

		/// <summary>The friend points are also an item stack (FRIEND_POINT_ITEM_ID), as the game keeps them.</summary>
		static void SyncFriendPointItem(Call call)
		{
			Masters.Table constants = call.Masters["game_constants"];
			string[] row = constants?.Find("name", "FRIEND_POINT_ITEM_ID");
			int item = row != null ? constants.GetInt(row, "value") : 0;
			if (item > 0 && call.Player.Items.ContainsKey(item))
			{
				Player player = call.Player;
				player.AddItem(item, player.User.greeting_point - player.Items[item]);
			}
		}

		/// <summary>A pc_footballer_id of the group's gachas rows, drawn by weight.</summary>
		static int Draw(Call call, int groupId)
		{
			Masters.Table gachas = call.Masters["gachas"];
			List<string[]> rows = gachas?.Rows.Where(r => gachas.GetInt(r, "gacha_group_id") == groupId && gachas.GetInt(r, "weight") > 0).ToList();
			if (rows == null || rows.Count == 0)
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			return gachas.GetInt(Weighted(rows, r => gachas.GetInt(r, "weight")), "pc_footballer_id");
		}

		static string[] Weighted(List<string[]> rows, Func<string[], int> weight)
		{
			int total = rows.Sum(weight);
			int pick;
			lock (random)
			{
				pick = random.Next(total);
			}
			foreach (string[] row in rows)
			{
				pick -= weight(row);
				if (pick < 0)
				{
					return row;
				}
			}
			return rows[rows.Count - 1];
		}

		/// <summary>
		/// The drawn player joins the club, or goes to the inbox when the club already has them (team or inbox) or is full
		/// (max_footballer_cnt); returns the gacha_result.
		/// </summary>
		static int Give(Call call, int pcId, out OwnedFootballer footballer)
		{
			Player player = call.Player;
			footballer = Make(call, pcId);
			bool same = player.Footballers.Concat(player.Gacha.Inbox).Any(f => f.footballer_type == PcFootballerType && f.footballer_id == pcId);
			if (same || player.Footballers.Count >= player.User.max_footballer_cnt)
			{
				footballer.user_id = 0;
				player.Gacha.Inbox.Add(footballer);
				player.User.user_box_cnt++;
				return same ? SEND_TO_BOX_HAS_SAME_FOOTBALLER : SEND_TO_BOX_TOO_MANY_USER_FOOTBALLERS;
			}
			player.Footballers.Add(footballer);
			return JOINED_TEAM;
		}

		/// <summary>A new owned footballer of the pc_footballers row: its initial level and abilities.</summary>
		internal static OwnedFootballer Make(Call call, int pcId)
		{
			Player player = call.Player;
			Masters.Table pcs = call.Masters["pc_footballers"];
			string[] row = pcs?.Find("id", pcId.ToString(CultureInfo.InvariantCulture));
			var footballer = new OwnedFootballer
			{
				id = call.State.NewFootballerId(),
				user_id = player != null ? player.Id : 0,
				footballer_type = PcFootballerType,
				footballer_id = pcId,
				level = 1,
			};
			if (row != null)
			{
				Func<string, int> get = column => pcs.GetInt(row, column);
				footballer.level = Math.Max(1, get("initial_level"));
				footballer.kick = get("kick");
				footballer.heading = get("heading");
				footballer.speed = get("speed");
				footballer.toughness = get("toughness");
				footballer.finish = get("finish");
				footballer.assist = get("assist");
				footballer.control = get("control");
				footballer.defense = get("defense");
				footballer.strategy = get("strategy");
				footballer.stamina = get("stamina");
				footballer.jump = get("jump");
				footballer.saving = get("saving");
				footballer.skill_id1 = get("skill_id1");
				footballer.skill_id2 = get("skill_id2");
				footballer.skill_id3 = get("skill_id3");
				footballer.can_gift = get("can_gift");
			}
			return footballer;
		}

		static void Record(Call call, int groupId, int pcId, int paymentType)
		{
			Player player = call.Player;
			GachaRecord record = player.Gacha;
			Masters.Table pcs = call.Masters["pc_footballers"];
			string[] row = pcs?.Find("id", pcId.ToString(CultureInfo.InvariantCulture));
			record.LastPlayed[groupId] = call.Now;
			record.Draws.Add(new GachaDraw
			{
				Id = record.Draws.Count + 1,
				PcFootballerId = pcId,
				CreatedAt = call.Now,
				Price = call.Int("cost"),
				PaymentType = paymentType,
				GachaGroupId = groupId,
				RarityId = row != null ? pcs.GetInt(row, "rarity_id") : 0,
			});
		}

		/// <summary>
		/// The bonus the game counts the draw toward (gacha_award_id, 0 for none): a master_gacha_awards row of the group in its
		/// period, else GACHA_AWARD_NOT_FOUND or GACHA_AWARD_OUT_OF_PERIOD before anything is taken.
		/// </summary>
		static string[] Award(Call call, int groupId)
		{
			int awardId = call.Int("gacha_award_id");
			if (awardId == 0)
			{
				return null;
			}
			Masters.Table awards = call.Masters["master_gacha_awards"];
			string[] award = awards?.Find("id", awardId.ToString(CultureInfo.InvariantCulture));
			if (award == null || awards.GetInt(award, "gacha_group_id") != groupId)
			{
				throw new ApiError(GACHA_AWARD_NOT_FOUND);
			}
			if (call.Now < DateTime.Parse(awards.Get(award, "start_at"), CultureInfo.InvariantCulture)
				|| call.Now >= DateTime.Parse(awards.Get(award, "end_at"), CultureInfo.InvariantCulture))
			{
				throw new ApiError(GACHA_AWARD_OUT_OF_PERIOD);
			}
			return award;
		}

		/// <summary>
		/// Counts the draw toward the bonus; when the count reaches the play_cnt_end of one of its master_gacha_award_item_groups,
		/// that group's master_gacha_award_items go to the inbox. A loop bonus starts over after its last group. Returns the group
		/// given (gacha_award_group_id), or 0.
		/// </summary>
		static int Count(Call call, string[] award)
		{
			if (award == null)
			{
				return 0;
			}
			Player player = call.Player;
			Masters.Table awards = call.Masters["master_gacha_awards"];
			Masters.Table steps = call.Masters["master_gacha_award_item_groups"];
			Masters.Table items = call.Masters["master_gacha_award_items"];
			int awardId = awards.GetInt(award, "id");
			List<string[]> rows = steps?.Rows.Where(r => steps.GetInt(r, "gacha_award_id") == awardId).ToList() ?? new List<string[]>();
			GachaAwardCount count;
			if (!player.Gacha.Awards.TryGetValue(awardId, out count))
			{
				player.Gacha.Awards[awardId] = count = new GachaAwardCount();
			}
			count.PlayCnt++;
			string[] step = rows.FirstOrDefault(r => steps.GetInt(r, "play_cnt_end") == count.PlayCnt);
			if (awards.GetInt(award, "award_type") == AWARD_LOOP && rows.Count > 0 && count.PlayCnt >= rows.Max(r => steps.GetInt(r, "play_cnt_end")))
			{
				count.PlayCnt = 0;
				count.LoopCnt++;
			}
			if (step == null)
			{
				return 0;
			}
			int stepId = steps.GetInt(step, "id");
			foreach (string[] item in items?.Rows.Where(r => items.GetInt(r, "gacha_award_item_group_id") == stepId) ?? Enumerable.Empty<string[]>())
			{
				int targetId = items.GetInt(item, "target_id");
				int cnt = items.GetInt(item, "cnt");
				if (items.GetInt(item, "target_type") == AWARD_PC_FOOTBALLER)
				{
					for (int i = 0; i < cnt; i++)
					{
						Inbox.Put(call, player, Inbox.REASON_GACHA, null, Inbox.PC_FOOTBALLER, targetId, 1, Make(call, targetId));
					}
				}
				else if (items.GetInt(item, "target_type") == AWARD_ITEM)
				{
					Inbox.Put(call, player, Inbox.REASON_GACHA, null, Inbox.ITEM, targetId, cnt, null);
				}
			}
			return stepId;
		}

		static bool InTeam(TeamData team, long id)
		{
			long?[] places = { team.user_footballer_id1, team.user_footballer_id2, team.user_footballer_id3, team.user_footballer_id4,
				team.user_footballer_id5, team.user_footballer_id6, team.user_footballer_id7, team.user_footballer_id8, team.user_footballer_id9,
				team.user_footballer_id10, team.user_footballer_id_keeper };
			return places.Contains(id);
		}
	}
}
