// Game server stand-in: the user's own data (get_user, save_user, get_user_team, get_tutorial_team, restart_tutorial,
// save_access_history, get_barcode_footballers, get_user_item_stacks).
using System.Text.Json.Nodes;

namespace GameServer.Commands
{
	static class UserInfo
	{
		/// <summary>
		/// MessageGetUser (&amp;user_id= for another user): user, emblem_ids, friend_status (FriendData.STATE: 0 none, 2 the session's
		/// user proposed, 3 the other proposed, 4 friends), total_login_count.
		/// </summary>
		[Command("get_user")]
		static JsonObject GetUser(Call call)
		{
			Player player = call.TargetPlayer();
			Friendships book = call.State.Friendships;
			int me = call.Player.Id;
			return new JsonObject
			{
				["user"] = Json.From(player.User),
				["emblem_ids"] = Json.Array(player.Emblems),
				["friend_status"] = player == call.Player ? 0 : book.AreFriends(me, player.Id) ? 4 : book.Proposed(me, player.Id) ? 2 : book.Proposed(player.Id, me) ? 3 : 0,
				["total_login_count"] = player.LoginDays,
			};
		}

		/// <summary>
		/// MessageSaveUser: body the whole UserData. Keeps what the game changes through it (tutorial, tutorial2 progress and
		/// effect_status, help, notified_cup_*, club phrases, hometown); the rest stays the server's. Answers user.
		/// </summary>
		[Command("save_user")]
		static JsonObject SaveUser(Call call)
		{
			UserData user = call.Player.User;
			JsonObject body = call.Body;
			int value;
			if (Json.TryInt(body, "tutorial", out value)) user.tutorial = value;
			if (Json.TryInt(body, "help", out value)) user.help = value;
			if (Json.TryInt(body, "notified_cup_schedule_id", out value)) user.notified_cup_schedule_id = value;
			if (Json.TryInt(body, "notified_cup_schedule_phase_number", out value)) user.notified_cup_schedule_phase_number = value;
			if (Json.TryInt(body, "club_phrases_id1", out value)) user.club_phrases_id1 = value;
			if (Json.TryInt(body, "club_phrases_id2", out value)) user.club_phrases_id2 = value;
			if (Json.TryInt(body, "club_phrases_id3", out value)) user.club_phrases_id3 = value;
			if (Json.TryInt(body, "hometown_id", out value) && call.Masters["hometowns"]?.Find("id", value.ToString()) != null) user.hometown_id = value;
			var tutorial2 = body["tutorial2"] as JsonObject;
			if (Json.TryInt(tutorial2, "progress", out value)) user.tutorial2.progress = value;
			if (Json.TryInt(tutorial2, "effect_status", out value)) user.tutorial2.effect_status = value;
			return new JsonObject { ["user"] = Json.From(user) };
		}

		/// <summary>MessageGetUserTeam (&amp;user_id=, &amp;cup_number=): user_team (with cup_number the team registered for that cup, null when none), user_footballers, formation_ids.</summary>
		[Command("get_user_team")]
		static JsonObject GetUserTeam(Call call)
		{
			Player player = call.TargetPlayer();
			return new JsonObject
			{
				["user_team"] = call.Int("cup_number") != 0 ? Json.From(Cup.TeamOf(call, player, call.Int("cup_number"))) : Json.From(player.Team),
				["user_footballers"] = Json.Array(player.Footballers),
				["formation_ids"] = Json.Array(player.Formations),
			};
		}

		/// <summary>
		/// MessageGetTutorialTeam (asked while the short tutorial runs): the club the short tutorial plays with, which is the
		/// session user's (dummy) club: user_team {id, emblem_id, formation_id, name, user_footballer_id1..10, _keeper},
		/// user_footballers [TutorialFootballerData: the owned PC footballer with its pc_footballers row], formation_ids,
		/// field_uniform_items, keeper_uniform_items.
		/// </summary>
		[Command("get_tutorial_team")]
		static JsonObject GetTutorialTeam(Call call)
		{
			Player player = call.Player;
			UserData user = player.User;
			TeamData team = player.Team;
			var userTeam = new JsonObject
			{
				["id"] = user.id,
				["emblem_id"] = user.emblem_id,
				["formation_id"] = team.formation_id,
				["name"] = user.club_name,
			};
			long?[] field = { team.user_footballer_id1, team.user_footballer_id2, team.user_footballer_id3, team.user_footballer_id4, team.user_footballer_id5,
				team.user_footballer_id6, team.user_footballer_id7, team.user_footballer_id8, team.user_footballer_id9, team.user_footballer_id10 };
			for (int i = 0; i < field.Length; i++)
			{
				userTeam["user_footballer_id" + (i + 1)] = field[i];
			}
			userTeam["user_footballer_id_keeper"] = team.user_footballer_id_keeper;

			var footballers = new JsonArray();
			Masters.Table pcs = call.Masters["pc_footballers"];
			foreach (OwnedFootballer owned in player.Footballers)
			{
				string[] row = owned.footballer_type == PcFootballerType ? pcs?.Find("id", owned.footballer_id.ToString()) : null;
				if (row == null)
				{
					continue;
				}
				var footballer = new JsonObject();
				foreach (string column in TutorialFootballerColumns)
				{
					footballer[column] = column == "name" || column == "playing_year" ? (JsonNode)pcs.Get(row, column) : pcs.GetInt(row, column);
				}
				footballer["id"] = owned.id;
				footballer["level"] = owned.level;
				footballers.Add(footballer);
			}
			return new JsonObject
			{
				["user_team"] = userTeam,
				["user_footballers"] = footballers,
				["formation_ids"] = Json.Array(player.Formations),
				["field_uniform_items"] = Json.From(user.field_uniform_items),
				["keeper_uniform_items"] = Json.From(user.keeper_uniform_items),
			};
		}

		/// <summary>OwnedFootballerType.Pc.</summary>
		const int PcFootballerType = 1;

		/// <summary>The fields of the game's TutorialFootballerData that come from the footballer's pc_footballers row.</summary>
		static readonly string[] TutorialFootballerColumns =
		{
			"rarity_id", "position_id", "nationality_id", "name", "playing_year",
			"kick", "heading", "speed", "toughness", "finish", "assist", "control", "defense", "strategy", "stamina", "jump", "saving",
			"skill_id1", "skill_id2", "skill_id3",
			"skin_id", "hair_shape_id", "hair_color_id", "hair_texture_id", "face_shape_id", "face_all_id", "wrinkle_id",
			"eye_id", "eyebrow_id", "mouth_id", "beard_id", "body_id",
		};

		/// <summary>
		/// MessageRestartTutorial (sent at the start by a user left in the old long tutorial, whose short tutorial never began):
		/// the tutorial starts again from the short tutorial's first step (both states 0).
		/// </summary>
		[Command("restart_tutorial")]
		static JsonObject RestartTutorial(Call call)
		{
			call.Player.User.tutorial = 0;
			return null;
		}

		/// <summary>MessageSaveAccessHistory: body to_id (where the user goes), scene_id (the flow it came from); kept in order; answers user.</summary>
		[Command("save_access_history")]
		static JsonObject SaveAccessHistory(Call call)
		{
			call.Player.AccessHistory.Add(new[] { call.Int("to_id"), call.Int("scene_id") });
			return new JsonObject { ["user"] = Json.From(call.Player.User) };
		}

		/// <summary>MessageGetBarcodeFootballers (&amp;ids=a,b): barcode_footballers {id: BarcodeFootballerData}, those of the ids made by create_barcode_footballer.</summary>
		[Command("get_barcode_footballers")]
		static JsonObject GetBarcodeFootballers(Call call)
		{
			var footballers = new JsonObject();
			foreach (string id in (call.Str("ids") ?? "").Split(','))
			{
				int key;
				if (int.TryParse(id, out key) && call.State.BarcodeFootballers.TryGetValue(key, out JsonObject made))
				{
					footballers[id] = made.DeepClone();
				}
			}
			return new JsonObject { ["barcode_footballers"] = footballers };
		}

		/// <summary>MessageGetUserItemStacks: items [{item_id, cnt}].</summary>
		[Command("get_user_item_stacks")]
		static JsonObject GetUserItemStacks(Call call)
		{
			return new JsonObject { ["items"] = Json.Array(call.Player.ItemStacks()) };
		}
	}
}
