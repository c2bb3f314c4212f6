// Game server stand-in: the commands of messages no scene of the game sends yet (barcodes, spreads, the domain list, device info,
// campaigns, friend-match opponents, cup and legend helpers, legend viewed flags, bonus points, the active domain, store purchases).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>A user's cup or legend helper setting (manual_mode and the five chosen helper users).</summary>
	public sealed class HelperSetting
	{
		public int ManualMode;
		public int[] UserIds = new int[5];
	}
}

namespace GameServer.Commands
{
	static class Messages
	{
		// The game's Network.StatusCode numbers these commands answer.
		const int USER_FOOTBALLER_NOT_FOUND = 8;
		const int NOT_ENOUGH_BONUS_POINT = 12;
		const int TOO_MANY_USER_FOOTBALLERS = 13;
		const int ALREADY_PURCHASED = 41;
		const int APP_STORE_RECEIPT_VERIFICATOIN_ERROR = 48;
		const int HAS_SAME_BARCODE_FOOTBALLER = 50;
		const int INVALID_BARCODE = 52;
		const int ALREADY_SPREAD = 110;
		const int LEGEND_ENTRY_VIEWED = 2007;
		const int LEGEND_RESULT_VIEWED = 2008;

		/// <summary>OwnedFootballerType.</summary>
		internal const int PcFootballerType = 1;
		internal const int BarcodeFootballerType = 2;

		/// <summary>FootballerPositionType.GK.</summary>
		const int KeeperPosition = 4;

		static readonly string[] Abilities =
		{
			"kick", "heading", "speed", "toughness", "finish", "assist", "control", "defense", "strategy", "stamina", "jump", "saving",
		};

		static readonly string[] Appearance =
		{
			"skin_id", "hair_shape_id", "hair_color_id", "hair_texture_id", "face_shape_id", "face_all_id", "nose_shape_id", "wrinkle_id",
			"eye_id", "eyebrow_id", "mouth_id", "beard_id", "body_id",
		};

		#region barcodes

		/// <summary>
		/// MessageCheckBarcodeId (&amp;code=, &amp;is_check_digit=): exist (a barcode footballer was made from the code), award and
		/// footballer_id (the barcode_awards row naming the code and its award footballer; else false, 0). INVALID_BARCODE for a
		/// code that is not digits or, when is_check_digit is set, whose last digit is not its EAN/UPC check digit.
		/// </summary>
		[Command("check_barcode_id")]
		static JsonObject CheckBarcodeId(Call call)
		{
			string code = ValidCode(call.Str("code"), call.Int("is_check_digit") != 0);
			Masters.Table awards = call.Masters["barcode_awards"];
			string[] award = awards?.Find("code", code);
			return new JsonObject
			{
				["exist"] = call.State.BarcodeFootballers.Values.Any(f => (string)f["code"] == code),
				["award"] = award != null,
				["footballer_id"] = award == null ? 0 : awards.GetInt(award, "footballer_id"),
			};
		}

		/// <summary>
		/// MessageCreateBarcodeFootballer: body the BarcodeFootballerData the game made from the code (or only code) and award.
		/// Makes the barcode footballer and the user's owned footballer of it, placed in the first free place of the team (the
		/// keeper's for a keeper), else in the box. Answers created, user, user_team, user_footballer, barcode_footballer.
		/// Refuses INVALID_BARCODE, NOT_SUPPORTED_CHARACTER (name), HAS_SAME_BARCODE_FOOTBALLER (with user_footballer_id),
		/// TOO_MANY_USER_FOOTBALLERS (past max_footballer_cnt).
		/// </summary>
		[Command("create_barcode_footballer")]
		static JsonObject CreateBarcodeFootballer(Call call)
		{
			Player player = call.Player;
			JsonObject body = call.Body;
			string code = ValidCode(call.Str("code"), false);
			string name = call.Str("name") ?? "No." + code.Substring(Math.Max(0, code.Length - 4));
			if (string.IsNullOrWhiteSpace(name) || name.Any(char.IsControl) || name.Any(char.IsSurrogate))
			{
				throw new ApiError(StatusCode.NOT_SUPPORTED_CHARACTER);
			}
			OwnedFootballer same = player.Footballers.FirstOrDefault(f => f.footballer_type == BarcodeFootballerType
				&& call.State.BarcodeFootballers.TryGetValue(f.footballer_id, out JsonObject made) && (string)made["code"] == code);
			if (same != null)
			{
				throw new ApiError(HAS_SAME_BARCODE_FOOTBALLER) { Payload = new JsonObject { ["user_footballer_id"] = same.id } };
			}
			if (player.User.max_footballer_cnt > 0 && player.Footballers.Count >= player.User.max_footballer_cnt)
			{
				throw new ApiError(TOO_MANY_USER_FOOTBALLERS);
			}

			int id = call.State.BarcodeFootballers.Keys.DefaultIfEmpty(0).Max() + 1;
			var barcode = new JsonObject
			{
				["id"] = id,
				["code"] = code,
				["can_gift"] = 0,
				["name"] = name,
				["playing_year"] = call.Str("playing_year") ?? "",
			};
			foreach (string column in new[] { "rarity_id", "position_id", "nationality_id" }.Concat(Abilities).Concat(new[] { "skill_id1", "skill_id2", "skill_id3" }))
			{
				int value;
				barcode[column] = Json.TryInt(body, column, out value) ? value : FromCode(code, column);
			}
			var appearance = new JsonObject();
			var sent = body["appearance"] as JsonObject;
			foreach (string column in Appearance)
			{
				int value;
				appearance[column] = Json.TryInt(sent, column, out value) ? value : Part(call, code, column);
			}
			barcode["appearance"] = appearance;
			call.State.BarcodeFootballers[id] = barcode;

			var owned = new OwnedFootballer
			{
				id = call.State.NewFootballerId(),
				user_id = player.Id,
				footballer_type = BarcodeFootballerType,
				footballer_id = id,
				level = 1,
			};
			owned.kick = (int)barcode["kick"]; owned.heading = (int)barcode["heading"]; owned.speed = (int)barcode["speed"];
			owned.toughness = (int)barcode["toughness"]; owned.finish = (int)barcode["finish"]; owned.assist = (int)barcode["assist"];
			owned.control = (int)barcode["control"]; owned.defense = (int)barcode["defense"]; owned.strategy = (int)barcode["strategy"];
			owned.stamina = (int)barcode["stamina"]; owned.jump = (int)barcode["jump"]; owned.saving = (int)barcode["saving"];
			owned.skill_id1 = (int)barcode["skill_id1"]; owned.skill_id2 = (int)barcode["skill_id2"]; owned.skill_id3 = (int)barcode["skill_id3"];
			player.Footballers.Add(owned);
			Place(player.Team, owned.id, (int)barcode["position_id"] == KeeperPosition);

			return new JsonObject
			{
				["created"] = true,
				["user"] = Json.From(player.User),
				["user_team"] = Json.From(player.Team),
				["user_footballer"] = Json.From(owned),
				["barcode_footballer"] = barcode.DeepClone(),
			};
		}

		/// <summary>The code when it is digits (and, when asked, ends in its check digit); else INVALID_BARCODE.</summary>
		static string ValidCode(string code, bool checkDigit)
		{
			if (string.IsNullOrEmpty(code) || !code.All(c => c >= '0' && c <= '9') || (checkDigit && (code.Length < 2 || !CheckDigitHolds(code))))
			{
				throw new ApiError(INVALID_BARCODE);
			}
			return code;
		}

		/// <summary>The EAN/UPC check: weights 3 and 1 from the right, starting left of the check digit.</summary>
		static bool CheckDigitHolds(string code)
		{
			int sum = 0;
			for (int i = code.Length - 2, weight = 3; i >= 0; i--, weight = 4 - weight)
			{
				sum += (code[i] - '0') * weight;
			}
			return (10 - sum % 10) % 10 == code[code.Length - 1] - '0';
		}

		/// <summary>A value the code gives a field the request left out: abilities 40..89, position 1..4, rarity 1, no skills.</summary>
		static int FromCode(string code, string column)
		{
			int hash = 17;
			foreach (char c in code + column)
			{
				hash = unchecked(hash * 31 + c);
			}
			hash = Math.Abs(hash % 1000);
			switch (column)
			{
				case "rarity_id": return 1;
				case "position_id": return 1 + hash % 4;
				case "nationality_id": return 1;
				case "skill_id1": case "skill_id2": case "skill_id3": return 0;
				default: return 40 + hash % 50;
			}
		}

		// The barcode_parts type (BarcodePartsData.Type) of each appearance part a barcode footballer's face is made of.
		static readonly Dictionary<string, int> PartTypes = new Dictionary<string, int>
		{
			["hair_shape_id"] = 1, ["hair_texture_id"] = 1, ["face_shape_id"] = 2, ["wrinkle_id"] = 3, ["eye_id"] = 4, ["eyebrow_id"] = 5,
			["mouth_id"] = 6, ["beard_id"] = 7, ["skin_id"] = 8,
		};

		/// <summary>
		/// An appearance part the request left out: one of barcode_parts' parts of its type, picked by the code (the hair's texture
		/// follows its shape, as the character maker does); a part barcode_parts has no type for, 1.
		/// </summary>
		static int Part(Call call, string code, string column)
		{
			int type;
			Masters.Table parts = call.Masters["barcode_parts"];
			if (parts == null || !PartTypes.TryGetValue(column, out type))
			{
				return 1;
			}
			List<string[]> rows = parts.Rows.Where(r => parts.GetInt(r, "type") == type).ToList();
			return rows.Count == 0 ? 1 : parts.GetInt(rows[FromCode(code, type == 1 ? "hair_shape_id" : column) % rows.Count], "parts_id");
		}

		/// <summary>Puts the footballer in the keeper's place or the first free field place; a full team leaves it in the box.</summary>
		static void Place(TeamData team, long id, bool keeper)
		{
			if (keeper)
			{
				if (team.user_footballer_id_keeper == null) team.user_footballer_id_keeper = id;
				return;
			}
			if (team.user_footballer_id1 == null) team.user_footballer_id1 = id;
			else if (team.user_footballer_id2 == null) team.user_footballer_id2 = id;
			else if (team.user_footballer_id3 == null) team.user_footballer_id3 = id;
			else if (team.user_footballer_id4 == null) team.user_footballer_id4 = id;
			else if (team.user_footballer_id5 == null) team.user_footballer_id5 = id;
			else if (team.user_footballer_id6 == null) team.user_footballer_id6 = id;
			else if (team.user_footballer_id7 == null) team.user_footballer_id7 = id;
			else if (team.user_footballer_id8 == null) team.user_footballer_id8 = id;
			else if (team.user_footballer_id9 == null) team.user_footballer_id9 = id;
			else if (team.user_footballer_id10 == null) team.user_footballer_id10 = id;
		}

		/// <summary>The footballer's data for a helper list: its barcode footballer, or the pc_footballers row's common fields.</summary>
		static JsonNode FootballerOf(Call call, OwnedFootballer owned)
		{
			JsonObject barcode;
			if (owned.footballer_type == BarcodeFootballerType && call.State.BarcodeFootballers.TryGetValue(owned.footballer_id, out barcode))
			{
				return barcode.DeepClone();
			}
			var footballer = new JsonObject();
			Masters.Table pcs = call.Masters["pc_footballers"];
			string[] row = pcs?.Find("id", owned.footballer_id.ToString(CultureInfo.InvariantCulture));
			if (row != null)
			{
				footballer["name"] = pcs.Get(row, "name");
				foreach (string column in new[] { "rarity_id", "position_id", "nationality_id" }.Concat(Abilities))
				{
					footballer[column] = pcs.GetInt(row, column);
				}
			}
			return footballer;
		}

		#endregion

		#region user list, device, spread, campaigns

		/// <summary>MessageGetUserList: domain_list [{domain_id}] (master_domains, else the user's own) and user_list, the clubs of the device's uuid.</summary>
		[Command("get_user_list")]
		static JsonObject GetUserList(Call call)
		{
			Player player = call.Player;
			var domains = new JsonArray();
			foreach (int domain in Domains(call).DefaultIfEmpty(player.User.domain_id))
			{
				domains.Add(new JsonObject { ["domain_id"] = domain });
			}
			return new JsonObject
			{
				["domain_list"] = domains,
				["user_list"] = Json.Array(call.State.Players.Where(p => p.Uuid == player.Uuid).Select(p => p.User)),
			};
		}

		/// <summary>
		/// MessageSaveUserAtiveDomain: body domain_id, one of master_domains; the device plays there from its next login: with its
		/// club of that domain, or a new club it signs up (login answers USER_NOT_FOUND until then).
		/// </summary>
		[Command("save_user_active_domain")]
		static JsonObject SaveUserActiveDomain(Call call)
		{
			int domain = call.Int("domain_id");
			if (!Domains(call).Contains(domain))
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			call.State.SetActiveDomain(call.Player.Uuid, domain);
			return null;
		}

		static IEnumerable<int> Domains(Call call)
		{
			Masters.Table table = call.Masters["master_domains"];
			return table == null ? Enumerable.Empty<int>() : table.Rows.Select(row => table.GetInt(row, "id"));
		}

		/// <summary>
		/// MessageGetDeviceModelInfo: device_model_info [{barcode_input_type}] for the device model the user logged in with, from
		/// device_models (a model not listed: 0, the camera).
		/// </summary>
		[Command("get_device_model_info")]
		static JsonObject GetDeviceModelInfo(Call call)
		{
			Masters.Table models = call.Masters["device_models"];
			string[] row = call.Player.DeviceModel == null ? null : models?.Find("device_model", call.Player.DeviceModel);
			int input = row == null ? 0 : models.GetInt(row, "barcode_input_type");
			return new JsonObject { ["device_model_info"] = new JsonArray(new JsonObject { ["barcode_input_type"] = input }) };
		}

		/// <summary>
		/// MessageSpreadResult: body target_id. Once per server day and target: gives the spread bonus (game_constants
		/// SPREAD_BONUS_ITEM_ID, SPREAD_BONUS_ITEM_CNT) and answers release_time (the next day), bonus 1 and bonus_items
		/// [{item_id, amount}] (bonus 0, [] without a bonus item) and user; again the same day ALREADY_SPREAD with release_time.
		/// </summary>
		[Command("spread_result")]
		static JsonObject SpreadResult(Call call)
		{
			Player player = call.Player;
			int target = call.Int("target_id");
			DateTime release;
			if (player.SpreadReleases.TryGetValue(target, out release) && call.Now < release)
			{
				throw new ApiError(ALREADY_SPREAD) { Payload = new JsonObject { ["release_time"] = Time(release) } };
			}
			release = call.Now.Date.AddDays(1);
			player.SpreadReleases[target] = release;
			int item = Shop.Constant(call, "SPREAD_BONUS_ITEM_ID", 0), amount = Shop.Constant(call, "SPREAD_BONUS_ITEM_CNT", 0);
			var items = new JsonArray();
			if (item != 0 && amount > 0)
			{
				player.AddItem(item, amount);
				items.Add(new JsonObject { ["item_id"] = item, ["amount"] = amount });
			}
			return new JsonObject
			{
				["release_time"] = Time(release),
				["bonus"] = items.Count > 0 ? 1 : 0,
				["bonus_items"] = items,
				["user"] = Json.From(player.User),
			};
		}

		/// <summary>
		/// MessageGetCampaignActivities: campaign_activities [{campaign_id, used_count}], the campaigns the user used (a gacha drawn
		/// at a campaign_schedules sale price counts a use of that campaign).
		/// </summary>
		[Command("get_campaign_activities")]
		static JsonObject GetCampaignActivities(Call call)
		{
			var activities = new JsonArray();
			foreach (KeyValuePair<int, int> use in call.Player.CampaignUses)
			{
				activities.Add(new JsonObject { ["campaign_id"] = use.Key, ["used_count"] = use.Value });
			}
			return new JsonObject { ["campaign_activities"] = activities };
		}

		static string Time(DateTime time)
		{
			return time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		#endregion

		#region friend match, cup and legend helpers

		/// <summary>MessageGetFriendMatchOpponent (&amp;user_id=): opponent {user, user_team, user_footballers, barcode_footballers}; USER_NOT_FOUND, or INVALID_REQUEST_PARAMETER for oneself.</summary>
		[Command("get_friend_match_opponents")]
		static JsonObject GetFriendMatchOpponents(Call call)
		{
			int userId = call.Int("user_id");
			Player other = call.State.FindUser(userId) ?? throw new ApiError(StatusCode.USER_NOT_FOUND);
			if (other == call.Player)
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			var barcodes = new JsonArray();
			foreach (OwnedFootballer owned in other.Footballers.Where(f => f.footballer_type == BarcodeFootballerType))
			{
				barcodes.Add(FootballerOf(call, owned));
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
			};
		}

		/// <summary>MessageGetUserCupHelperSetting: user_cup_helper_setting {user_id, manual_mode, cup_helper_user_id_1..5}.</summary>
		[Command("get_user_cup_helper_setting")]
		static JsonObject GetUserCupHelperSetting(Call call)
		{
			return new JsonObject { ["user_cup_helper_setting"] = Setting(call.Player, call.Player.CupHelpers, "cup_helper_user_id_") };
		}

		/// <summary>MessageSaveCupHelperSetting: body manual_mode, cup_helper_user_id_1..5 (each 0 or a known user other than oneself).</summary>
		[Command("save_user_cup_helper_setting")]
		static JsonObject SaveUserCupHelperSetting(Call call)
		{
			SaveSetting(call, call.Player.CupHelpers, "cup_helper_user_id_");
			return null;
		}

		/// <summary>MessageUserSaveCupHelperFootballer: body cup_helper_user_footballer_id, one of the user's footballers; it alone becomes the cup helper.</summary>
		[Command("save_user_cup_helper_footballer")]
		static JsonObject SaveUserCupHelperFootballer(Call call)
		{
			OwnedFootballer chosen = Owned(call, "cup_helper_user_footballer_id");
			foreach (OwnedFootballer owned in call.Player.Footballers)
			{
				owned.is_cup_helper = owned == chosen ? 1 : 0;
			}
			return null;
		}

		/// <summary>
		/// MessageGetCupHelperCandidates (&amp;limit=, &amp;offset=): friend_helpers [{user, user_footballer, footballer_type,
		/// footballer_id, footballer}], the user's friends' cup helper footballers by user id, and total_count.
		/// </summary>
		[Command("get_cup_helper_candidates")]
		static JsonObject GetCupHelperCandidates(Call call)
		{
			var candidates = call.State.Players.Where(p => call.State.Friendships.AreFriends(call.Player.Id, p.Id)).OrderBy(p => p.Id)
				.SelectMany(p => p.Footballers.Where(f => f.is_cup_helper != 0).Take(1).Select(f => new { Player = p, Footballer = f }))
				.ToList();
			int limit = call.Int("limit");
			int offset = Math.Max(0, call.Int("offset"));
			var helpers = new JsonArray();
			foreach (var candidate in candidates.Skip(limit > 0 ? offset : 0).Take(limit > 0 ? limit : candidates.Count))
			{
				helpers.Add(HelperEntry(call, candidate.Player, candidate.Footballer));
			}
			return new JsonObject { ["friend_helpers"] = helpers, ["total_count"] = candidates.Count };
		}

		/// <summary>MessageGetUserLegendHelperSetting: user_legend_helper_setting {user_id, manual_mode, legend_helper_user_id_1..5}.</summary>
		[Command("get_user_legend_helper_setting")]
		static JsonObject GetUserLegendHelperSetting(Call call)
		{
			return new JsonObject { ["user_legend_helper_setting"] = Setting(call.Player, call.Player.LegendHelpers, "legend_helper_user_id_") };
		}

		/// <summary>MessageSaveLegendHelperSetting: body manual_mode, legend_helper_user_id_1..5.</summary>
		[Command("save_user_legend_helper_setting")]
		static JsonObject SaveUserLegendHelperSetting(Call call)
		{
			SaveSetting(call, call.Player.LegendHelpers, "legend_helper_user_id_");
			return null;
		}

		/// <summary>MessageUserSaveLegendHelperFootballer: body legend_helper_user_footballer_id; it alone becomes the legend helper.</summary>
		[Command("save_user_legend_helper_footballer")]
		static JsonObject SaveUserLegendHelperFootballer(Call call)
		{
			OwnedFootballer chosen = Owned(call, "legend_helper_user_footballer_id");
			foreach (OwnedFootballer owned in call.Player.Footballers)
			{
				owned.is_legend_helper = owned == chosen ? 1 : 0;
			}
			return null;
		}

		/// <summary>
		/// MessageGetUserLegendHelperFootballer (&amp;user_id=a,b): user_legend_helper_footballer_info [{user, user_footballer,
		/// footballer_type, footballer_id, footballer}] for each listed user that has a legend helper footballer.
		/// </summary>
		[Command("get_user_legend_helper_footballer")]
		static JsonObject GetUserLegendHelperFootballer(Call call)
		{
			return new JsonObject { ["user_legend_helper_footballer_info"] = HelpersOfUsers(call, f => f.is_legend_helper != 0) };
		}

		/// <summary>
		/// The HelperEntry of the helper footballer (the first one isHelper picks) of each user the request lists (&amp;user_id=a,b)
		/// that has one; with orFirst, of the user's first footballer when it has none (the caller checks the helper flag itself).
		/// </summary>
		internal static JsonArray HelpersOfUsers(Call call, Func<OwnedFootballer, bool> isHelper, bool orFirst = false)
		{
			var list = new JsonArray();
			foreach (string part in (call.Str("user_id") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				int userId;
				Player other = int.TryParse(part, out userId) ? call.State.FindUser(userId) : null;
				OwnedFootballer helper = other?.Footballers.FirstOrDefault(isHelper) ?? (orFirst ? other?.Footballers.FirstOrDefault() : null);
				if (helper != null)
				{
					list.Add(HelperEntry(call, other, helper));
				}
			}
			return list;
		}

		internal static JsonObject HelperEntry(Call call, Player player, OwnedFootballer footballer)
		{
			return new JsonObject
			{
				["user"] = Json.From(player.User),
				["user_footballer"] = Json.From(footballer),
				["footballer_type"] = footballer.footballer_type,
				["footballer_id"] = footballer.footballer_id,
				["footballer"] = FootballerOf(call, footballer),
			};
		}

		static JsonObject Setting(Player player, HelperSetting setting, string prefix)
		{
			var json = new JsonObject { ["user_id"] = player.Id, ["manual_mode"] = setting.ManualMode };
			for (int i = 0; i < setting.UserIds.Length; i++)
			{
				json[prefix + (i + 1)] = setting.UserIds[i];
			}
			return json;
		}

		static void SaveSetting(Call call, HelperSetting setting, string prefix)
		{
			var ids = new int[setting.UserIds.Length];
			for (int i = 0; i < ids.Length; i++)
			{
				ids[i] = call.Int(prefix + (i + 1));
				if (ids[i] != 0 && (ids[i] == call.Player.Id || call.State.FindUser(ids[i]) == null))
				{
					throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
				}
			}
			setting.ManualMode = call.Int("manual_mode");
			setting.UserIds = ids;
		}

		/// <summary>The user's footballer the body names; USER_FOOTBALLER_NOT_FOUND when the user has none by that id.</summary>
		static OwnedFootballer Owned(Call call, string key)
		{
			long id = call.Long(key);
			return call.Player.Footballers.FirstOrDefault(f => f.id == id) ?? throw new ApiError(USER_FOOTBALLER_NOT_FOUND);
		}

		#endregion

		#region legend viewed, bonus points

		/// <summary>MessageSaveLegendEntryViewed: body legend_schedule_id; the first time success, after that LEGEND_ENTRY_VIEWED.</summary>
		[Command("save_legend_entry_viewed")]
		static JsonObject SaveLegendEntryViewed(Call call)
		{
			if (!call.Player.LegendEntriesViewed.Add(call.Int("legend_schedule_id")))
			{
				throw new ApiError(LEGEND_ENTRY_VIEWED);
			}
			return null;
		}

		/// <summary>MessageSaveLegendResultViewed: body legend_schedule_id; the first time success, after that LEGEND_RESULT_VIEWED.</summary>
		[Command("save_legend_result_viewed")]
		static JsonObject SaveLegendResultViewed(Call call)
		{
			if (!call.Player.LegendResultsViewed.Add(call.Int("legend_schedule_id")))
			{
				throw new ApiError(LEGEND_RESULT_VIEWED);
			}
			return null;
		}

		/// <summary>
		/// MessageSaveSelfTrainingState: body user_footballer_id and the points given to each of the 12 abilities. Adds them and
		/// takes their sum from the footballer's bonus_point (which clears the challenge's mission 12); answers user_footballer,
		/// user. USER_FOOTBALLER_NOT_FOUND, INVALID_REQUEST_PARAMETER for a negative share, NOT_ENOUGH_BONUS_POINT past the
		/// footballer's points.
		/// </summary>
		[Command("assign_bonus_points")]
		static JsonObject AssignBonusPoints(Call call)
		{
			OwnedFootballer footballer = Owned(call, "user_footballer_id");
			int[] points = Abilities.Select(name => call.Int(name)).ToArray();
			if (points.Any(p => p < 0))
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			if (points.Sum() > footballer.bonus_point)
			{
				throw new ApiError(NOT_ENOUGH_BONUS_POINT);
			}
			footballer.kick += points[0]; footballer.heading += points[1]; footballer.speed += points[2]; footballer.toughness += points[3];
			footballer.finish += points[4]; footballer.assist += points[5]; footballer.control += points[6]; footballer.defense += points[7];
			footballer.strategy += points[8]; footballer.stamina += points[9]; footballer.jump += points[10]; footballer.saving += points[11];
			footballer.bonus_point -= points.Sum();
			Challenge.Clear(call, call.Player, Challenge.UsePoint);
			return new JsonObject
			{
				["user_footballer"] = Json.From(footballer),
				["user"] = Json.From(call.Player.User),
			};
		}

		#endregion

		#region store purchases

		/// <summary>
		/// MessagePurchaseShopBFBPointState: body user_id, receipt. Grants the BFB points of the receipt's product (iap_shop_items
		/// quantity) only for a receipt in the store's record of paid purchases (GameState.StoreReceipts); answers user_id, money.
		/// Any other receipt: APP_STORE_RECEIPT_VERIFICATOIN_ERROR; a receipt already granted: ALREADY_PURCHASED with user_id, money.
		/// </summary>
		[Command("purchase_money")]
		static JsonObject PurchaseMoney(Call call)
		{
			return Grant(call, call.Str("receipt"));
		}

		/// <summary>
		/// MessageIapIosPurchaseMoney: body user_id, application_username, transaction_id, receipt_type, receipt, purchased_at; as
		/// purchase_money (the store's record is asked for the receipt).
		/// </summary>
		[Command("iap_ios_purchase_money")]
		static JsonObject IapIosPurchaseMoney(Call call)
		{
			return Grant(call, call.Str("receipt"));
		}

		// The status numbers get_purchase_status_android answers. Nothing in the game reads PurchaseStatus.m_nStatus, so these are
		// GooglePurchase.GooglePurchaseState's (stubs/Plugins/GoogleIAB): PURCHASED = 0 for a paid product, CANCELED = 1 for one that is not.
		const int PurchaseStatePurchased = 0;
		const int PurchaseStateNotPurchased = 1;

		/// <summary>
		/// MessageGetPurchaseStatusAndroid: body product -> developer payload, one entry per purchase (the product is the last
		/// '.'-part of its id). Each product answers PURCHASED when the store's record of paid purchases (GameState.StoreReceipts)
		/// holds a receipt for it, else not purchased; answers status_list [{product_id, status}] in the request's order.
		/// </summary>
		[Command("get_purchase_status_android")]
		static JsonObject GetPurchaseStatusAndroid(Call call)
		{
			HashSet<string> paid = new HashSet<string>(call.State.StoreReceipts.Values.Where(product => product != null).Select(ProductPart), StringComparer.Ordinal);
			JsonArray statusList = new JsonArray();
			foreach (KeyValuePair<string, JsonNode> entry in call.Body)
			{
				statusList.Add(new JsonObject
				{
					["product_id"] = entry.Key,
					["status"] = paid.Contains(ProductPart(entry.Key)) ? PurchaseStatePurchased : PurchaseStateNotPurchased,
				});
			}
			return new JsonObject { ["status_list"] = statusList };
		}

		/// <summary>The last '.'-part of a product id, as MessageGetPurchaseStatusAndroid sends it.</summary>
		static string ProductPart(string productId)
		{
			string[] parts = productId.Split('.');
			return parts[parts.Length - 1];
		}

		static JsonObject Grant(Call call, string receipt)
		{
			Player player = call.Player;
			if (call.Int("user_id") != player.Id)
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			string product;
			if (string.IsNullOrEmpty(receipt) || !call.State.StoreReceipts.TryGetValue(receipt, out product))
			{
				throw new ApiError(APP_STORE_RECEIPT_VERIFICATOIN_ERROR);
			}
			if (!call.State.UsedReceipts.Add(receipt))
			{
				throw new ApiError(ALREADY_PURCHASED) { Payload = new JsonObject { ["user_id"] = player.Id, ["money"] = player.User.money } };
			}
			Masters.Table products = call.Masters["iap_shop_items"];
			string[] row = products?.Find("product_id", product);
			player.User.money += row != null ? products.GetInt(row, "quantity") : 0;
			return new JsonObject { ["user_id"] = player.Id, ["money"] = player.User.money };
		}

		#endregion
	}
}
