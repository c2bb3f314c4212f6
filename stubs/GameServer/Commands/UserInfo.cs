// Game server stand-in: the user's own data (get_user, save_user, get_user_team, get_barcode_footballers, get_user_item_stacks).
using System.Text.Json.Nodes;

namespace GameServer.Commands
{
	static class UserInfo
	{
		/// <summary>MessageGetUser (&amp;user_id= for another user): user, emblem_ids, friend_status, total_login_count.</summary>
		[Command("get_user")]
		static JsonObject GetUser(Call call)
		{
			Player player = call.TargetPlayer();
			return new JsonObject
			{
				["user"] = Json.From(player.User),
				["emblem_ids"] = Json.Array(player.Emblems),
				["friend_status"] = 0,
				["total_login_count"] = player.LoginDays,
			};
		}

		/// <summary>
		/// MessageSaveUser: body the whole UserData. Keeps what the game changes through it (tutorial, tutorial2 progress and
		/// effect_status, help, notified_cup_*, club phrases); the rest stays the server's. Answers user.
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
			var tutorial2 = body["tutorial2"] as JsonObject;
			if (Json.TryInt(tutorial2, "progress", out value)) user.tutorial2.progress = value;
			if (Json.TryInt(tutorial2, "effect_status", out value)) user.tutorial2.effect_status = value;
			return new JsonObject { ["user"] = Json.From(user) };
		}

		/// <summary>MessageGetUserTeam (&amp;user_id=, &amp;cup_number=): user_team, user_footballers, formation_ids.</summary>
		[Command("get_user_team")]
		static JsonObject GetUserTeam(Call call)
		{
			Player player = call.TargetPlayer();
			return new JsonObject
			{
				["user_team"] = Json.From(player.Team),
				["user_footballers"] = Json.Array(player.Footballers),
				["formation_ids"] = Json.Array(player.Formations),
			};
		}

		/// <summary>MessageGetBarcodeFootballers (&amp;ids=a,b): barcode_footballers {id: BarcodeFootballerData}; nobody owns barcode footballers yet.</summary>
		[Command("get_barcode_footballers")]
		static JsonObject GetBarcodeFootballers(Call call)
		{
			return new JsonObject { ["barcode_footballers"] = new JsonObject() };
		}

		/// <summary>MessageGetUserItemStacks: items [{item_id, cnt}].</summary>
		[Command("get_user_item_stacks")]
		static JsonObject GetUserItemStacks(Call call)
		{
			return new JsonObject { ["items"] = Json.Array(call.Player.ItemStacks()) };
		}
	}
}
