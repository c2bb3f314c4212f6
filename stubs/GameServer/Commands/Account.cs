// Game server stand-in: making users and logging in (create_dummy_user, sign_up, login with its daily bonus, the use agreements).
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer.Commands
{
	static class Account
	{
		// A new user's limits when data/ has no club_levels table.
		const int FallbackMaxPoint = 10;
		const int FallbackMaxFootballers = 50;

		/// <summary>MessageSignUpDummy (LoginScene.TemporaryClubCreate): body uuid, cy_uuid, device_model, device_token, client_edition and the UserData fields; answers LoginData.</summary>
		[Command("create_dummy_user", Session = false)]
		static JsonObject CreateDummyUser(Call call)
		{
			string uuid = call.RequireUuid();
			if (call.State.FindUuid(uuid) != null)
			{
				throw new ApiError(StatusCode.USER_ALREADY_EXISTS);
			}
			CheckClubName(call);
			Player player = Create(call, uuid, true);
			NewLoginDay(call, player);
			call.State.StartSession(player);
			return LoginData(call, player);
		}

		/// <summary>MessageSignUp (scene CreateClub): as create_dummy_user; makes the session's dummy user a real club, or a new user for an unknown uuid. Answers LoginData and user.</summary>
		[Command("sign_up", Session = false)]
		static JsonObject SignUp(Call call)
		{
			string uuid = call.RequireUuid();
			CheckClubName(call);
			Player player = call.State.FindUuid(uuid);
			if (player == null)
			{
				player = Create(call, uuid, false);
				NewLoginDay(call, player);
				call.State.StartSession(player);
			}
			else
			{
				if (call.State.FindSession(call.SessionId) != player)
				{
					throw new ApiError(StatusCode.SESSION_ERROR);
				}
				if (!player.IsDummy)
				{
					throw new ApiError(StatusCode.USER_ALREADY_EXISTS);
				}
				ReadDevice(call, player);
				ReadClub(call.Body, player);
				player.IsDummy = false;
			}
			JsonObject reply = LoginData(call, player);
			reply["user"] = Json.From(player.User);
			return reply;
		}

		/// <summary>MessageLogin: body uuid, cy_uuid, device_token, device_model, client_edition. USER_NOT_FOUND for an unknown uuid.</summary>
		[Command("login", Session = false)]
		static JsonObject Login(Call call)
		{
			Player player = call.State.FindUuid(call.RequireUuid()) ?? throw new ApiError(StatusCode.USER_NOT_FOUND);
			ReadDevice(call, player);
			call.State.StartSession(player);

			var items = new JsonArray();
			var footballers = new JsonArray();
			bool bonus = NewLoginDay(call, player);
			if (bonus)
			{
				GiveLoginBonus(call, player, items, footballers);
			}
			player.User.played_at = call.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

			JsonObject reply = LoginData(call, player);
			reply["login_bonus"] = bonus ? 1 : 0;
			reply["login_bonus_friend_point"] = 0;
			reply["login_bonus_items"] = items;
			reply["login_bonus_footballers"] = footballers;
			reply["blacklist_type"] = player.BlacklistType;
			reply["payment_transaction_type"] = call.Settings.PaymentTransactionType;
			reply["room_session_id"] = player.RoomSessionId ?? "";
			return reply;
		}

		/// <summary>MessageSaveUseAgreement (UserPolicyManager.SaveFlag): the session's user agrees to the terms of use.</summary>
		[Command("save_use_agreement")]
		static JsonObject SaveUseAgreement(Call call)
		{
			call.Player.User.use_agreement = 1;
			return null;
		}

		/// <summary>MessageSaveUseAgreement2 (UserPolicyManager.SaveLog, sent right after save_use_agreement): body uuid, cy_uuid; the age confirmation.</summary>
		[Command("save_use_agreement2", Session = false)]
		static JsonObject SaveUseAgreement2(Call call)
		{
			Player player = call.State.FindUuid(call.RequireUuid()) ?? throw new ApiError(StatusCode.USER_NOT_FOUND);
			player.AgeConfirmed = true;
			return null;
		}

		/// <summary>LoginData: session_id, user_id, domain_id.</summary>
		static JsonObject LoginData(Call call, Player player)
		{
			return new JsonObject
			{
				["session_id"] = player.SessionId,
				["user_id"] = player.Id,
				["domain_id"] = player.User.domain_id,
			};
		}

		static Player Create(Call call, string uuid, bool dummy)
		{
			Player player = call.State.Add(uuid);
			player.IsDummy = dummy;
			ReadDevice(call, player);

			UserData user = player.User;
			user.domain_id = call.State.ActiveDomain(uuid) ?? call.Settings.DomainId;
			user.invitation_id = "U" + user.id.ToString("D7", CultureInfo.InvariantCulture);
			user.level = 1;
			user.league_id = 1;
			user.tactical_training_id = Shop.Constant(call, "INIT_TACTICAL_TRAINING_ID", 0);
			user.max_training_point = user.max_match_point = user.max_legend_point = FallbackMaxPoint;
			user.max_footballer_cnt = FallbackMaxFootballers;
			Masters.Table levels = call.Masters["club_levels"];
			string[] row = levels?.Find("level", "1");
			if (row != null)
			{
				user.max_training_point = levels.GetInt(row, "max_training_point");
				user.max_match_point = levels.GetInt(row, "max_match_point");
				user.max_legend_point = levels.GetInt(row, "max_legend_point");
				user.max_footballer_cnt = levels.GetInt(row, "max_footballer_cnt");
			}
			user.training_point = user.max_training_point;
			user.match_point = user.max_match_point;
			user.legend_point = user.max_legend_point;
			user.played_at = call.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			ReadClub(call.Body, player);

			player.Team.user_id = user.id;
			player.Team.formation_id = 1;
			player.Formations.Add(1);
			Club.GiveStartingSquad(call, player);
			// the new club's first login bonus, which the game tells of (GameStateManager: LOGIN_BONUS_FRIEND_POINT and the bonus
			// LOGIN_BONUS_FIRST_ID), waits in the inbox
			int points = Shop.Constant(call, "LOGIN_BONUS_FRIEND_POINT", 0);
			if (points > 0)
			{
				Inbox.Put(call, player, Inbox.REASON_LOGIN_BONUS, null, Inbox.ITEM, Shop.Constant(call, "FRIEND_POINT_ITEM_ID", 0), points, null);
			}
			PutLoginBonus(call, player, Shop.Constant(call, "LOGIN_BONUS_FIRST_ID", 0).ToString(CultureInfo.InvariantCulture), new JsonArray(), new JsonArray());
			return player;
		}

		static void ReadDevice(Call call, Player player)
		{
			player.CyUuid = call.Str("cy_uuid") ?? player.CyUuid;
			player.DeviceToken = call.Str("device_token") ?? player.DeviceToken;
			player.DeviceModel = call.Str("device_model") ?? player.DeviceModel;
		}

		/// <summary>The club the sign-up names: club_name, emblem_id, hometown_id, club phrases and uniforms.</summary>
		static void ReadClub(JsonObject body, Player player)
		{
			UserData user = player.User;
			JsonNode node;
			if (body.TryGetPropertyValue("club_name", out node) && node != null)
			{
				user.club_name = Json.ToStr(node);
			}
			int value;
			if (Json.TryInt(body, "emblem_id", out value)) user.emblem_id = value;
			if (Json.TryInt(body, "hometown_id", out value)) user.hometown_id = value;
			if (Json.TryInt(body, "club_phrases_id1", out value)) user.club_phrases_id1 = value;
			if (Json.TryInt(body, "club_phrases_id2", out value)) user.club_phrases_id2 = value;
			if (Json.TryInt(body, "club_phrases_id3", out value)) user.club_phrases_id3 = value;
			user.field_uniform_items = ReadUniform(body, "field_uniform_items") ?? user.field_uniform_items;
			user.keeper_uniform_items = ReadUniform(body, "keeper_uniform_items") ?? user.keeper_uniform_items;
			if (user.emblem_id > 0 && !player.Emblems.Contains(user.emblem_id))
			{
				player.Emblems.Add(user.emblem_id);
			}
		}

		static UniformItemSet ReadUniform(JsonObject body, string key)
		{
			JsonNode node;
			if (!body.TryGetPropertyValue(key, out node) || !(node is JsonObject))
			{
				return null;
			}
			try
			{
				return node.Deserialize<UniformItemSet>(Json.Options);
			}
			catch (JsonException)
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
		}

		/// <summary>NOT_SUPPORTED_CHARACTER for a club name that is blank, holds control characters, or is longer than game_constants LENGTH_CLUB_NAME.</summary>
		static void CheckClubName(Call call)
		{
			string name = call.Str("club_name");
			if (string.IsNullOrWhiteSpace(name) || name.Any(char.IsControl))
			{
				throw new ApiError(StatusCode.NOT_SUPPORTED_CHARACTER);
			}
			Masters.Table constants = call.Masters["game_constants"];
			string[] row = constants?.Find("name", "LENGTH_CLUB_NAME");
			int limit = row != null ? constants.GetInt(row, "value") : 0;
			if (limit > 0 && new System.Globalization.StringInfo(name).LengthInTextElements > limit)
			{
				throw new ApiError(StatusCode.NOT_SUPPORTED_CHARACTER);
			}
		}

		/// <summary>True on the user's first login of the server's day; counts the day.</summary>
		static bool NewLoginDay(Call call, Player player)
		{
			DateTime day = call.Now.Date;
			if (player.LastLoginDay == day)
			{
				return false;
			}
			player.LastLoginDay = day;
			player.LoginDays++;
			return true;
		}

		/// <summary>
		/// The day's bonus from the tables login_bonuses (id, login_days) and login_bonuses_items (login_bonus_id, item_id, footballer_id, cnt):
		/// the row for the user's login-day count, counted round when past the last. Its items and players wait in the user's inbox.
		/// </summary>
		static void GiveLoginBonus(Call call, Player player, JsonArray items, JsonArray footballers)
		{
			Masters.Table bonuses = call.Masters["login_bonuses"];
			Masters.Table contents = call.Masters["login_bonuses_items"];
			if (bonuses == null || contents == null || bonuses.Rows.Count == 0)
			{
				return;
			}
			int lastDay = bonuses.Rows.Max(row => bonuses.GetInt(row, "login_days"));
			if (lastDay <= 0)
			{
				return;
			}
			int day = (player.LoginDays - 1) % lastDay + 1;
			string[] bonus = bonuses.Find("login_days", day.ToString(CultureInfo.InvariantCulture));
			if (bonus == null)
			{
				return;
			}
			PutLoginBonus(call, player, bonuses.Get(bonus, "id"), items, footballers);
		}

		/// <summary>Puts the items and players of login bonus bonusId in the user's inbox (reason login bonus) and lists them as the login tells them.</summary>
		static void PutLoginBonus(Call call, Player player, string bonusId, JsonArray items, JsonArray footballers)
		{
			Masters.Table contents = call.Masters["login_bonuses_items"];
			if (contents == null)
			{
				return;
			}
			foreach (string[] row in contents.Rows.Where(row => contents.Get(row, "login_bonus_id") == bonusId))
			{
				var item = new LoginBonusItem
				{
					item_id = contents.GetInt(row, "item_id"),
					footballer_id = contents.GetInt(row, "footballer_id"),
					cnt = contents.GetInt(row, "cnt"),
				};
				if (item.item_id > 0)
				{
					Inbox.Put(call, player, Inbox.REASON_LOGIN_BONUS, null, Inbox.ITEM, item.item_id, item.cnt, null);
					items.Add(Json.From(item));
				}
				else if (item.footballer_id > 0)
				{
					Inbox.Put(call, player, Inbox.REASON_LOGIN_BONUS, null, Inbox.PC_FOOTBALLER, item.footballer_id, 1, Gacha.Make(call, item.footballer_id));
					footballers.Add(Json.From(item));
				}
			}
		}
	}
}
