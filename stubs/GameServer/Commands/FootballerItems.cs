// Game server stand-in: items used on one of the user's footballers (use_item_footballer_level_up, _status_reset, _experience_up):
// the item is taken from the user's item box, the footballer changed as footballer_levels says; each answers the team and footballers.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer.Commands
{
	static class FootballerItems
	{
		// The game's Network.StatusCode numbers these commands answer.
		const int USER_FOOTBALLER_NOT_FOUND = 8;
		const int USE_ITEM_FOOTBALLER_MAX_LEVEL = 201;
		const int USE_ITEM_FOOTBALLER_NO_STATUS_BONUS = 202;

		// The game's ItemCategoryId numbers.
		const int LEVEL_UP = 13;
		const int COACH = 14;
		const int STATUS_RESET = 15;
		const int STATUS_RESET6 = 18;

		/// <summary>The experience one coach item gives (this stand-in's amount; the game reads it only from the dry run's answer).</summary>
		const int CoachExperience = 500;

		/// <summary>
		/// MessageUseLevelupItem: body user_footballer_id. Uses one of the user's level-up items: the footballer reaches the next level
		/// (its experience set to what that level needs, gaining its bonus points). USE_ITEM_FOOTBALLER_MAX_LEVEL at the top level,
		/// ITEM_COUNT_NOT_ENOUGH without the item. Answers user_team, user_footballers, formation_ids.
		/// </summary>
		[Command("use_item_footballer_level_up")]
		static JsonObject UseLevelUp(Call call)
		{
			OwnedFootballer footballer = Owned(call);
			int itemId = call.Player.Items.Keys.FirstOrDefault(id => Shop.Category(call, id) == LEVEL_UP);
			if (itemId == 0)
			{
				throw new ApiError(Shop.ITEM_COUNT_NOT_ENOUGH);
			}
			string[] next = LevelRow(call, footballer, footballer.level + 1);
			if (next == null)
			{
				throw new ApiError(USE_ITEM_FOOTBALLER_MAX_LEVEL);
			}
			Training.GainExperience(call.Masters, footballer, (int)(call.Masters["footballer_levels"].GetInt(next, "experience") - footballer.experience));
			call.Player.AddItem(itemId, -1);
			return Team(call.Player);
		}

		/// <summary>
		/// MessageUseStatusResetItem: body user_footballer_id, item_id, item_category_id. The points the footballer was given go back
		/// to its bonus_point. USE_ITEM_FOOTBALLER_NO_STATUS_BONUS when it has none, ITEM_CANNOT_BE_USED for another kind of item.
		/// Answers user_team, user_footballers, formation_ids.
		/// </summary>
		[Command("use_item_footballer_status_reset")]
		static JsonObject UseStatusReset(Call call)
		{
			OwnedFootballer footballer = Owned(call);
			int itemId = Item(call);
			int category = Shop.Category(call, itemId);
			if (category < STATUS_RESET || category > STATUS_RESET6)
			{
				throw new ApiError(Shop.ITEM_CANNOT_BE_USED);
			}
			int total = footballer.kick + footballer.heading + footballer.speed + footballer.toughness + footballer.finish + footballer.assist
				+ footballer.control + footballer.defense + footballer.strategy + footballer.stamina + footballer.jump + footballer.saving;
			if (total == 0)
			{
				throw new ApiError(USE_ITEM_FOOTBALLER_NO_STATUS_BONUS);
			}
			footballer.kick = footballer.heading = footballer.speed = footballer.toughness = footballer.finish = footballer.assist = 0;
			footballer.control = footballer.defense = footballer.strategy = footballer.stamina = footballer.jump = footballer.saving = 0;
			footballer.bonus_point += total;
			call.Player.AddItem(itemId, -1);
			return Team(call.Player);
		}

		/// <summary>
		/// MessageUseItemFootballerExperienceUp: body user_footballer_id, item_id (a coach), exec (ItemUtilizationMethod: 0 dry run,
		/// 1 consume). The footballer gains CoachExperience; a dry run only reports it. USE_ITEM_FOOTBALLER_MAX_LEVEL at the top level.
		/// Answers user, user_team, user_footballers, formation_ids and status (the footballer as it is, or would be, after).
		/// </summary>
		[Command("use_item_footballer_experience_up")]
		static JsonObject UseExperienceUp(Call call)
		{
			OwnedFootballer footballer = Owned(call);
			int itemId = Item(call);
			if (Shop.Category(call, itemId) != COACH)
			{
				throw new ApiError(Shop.ITEM_CANNOT_BE_USED);
			}
			if (LevelRow(call, footballer, footballer.level + 1) == null)
			{
				throw new ApiError(USE_ITEM_FOOTBALLER_MAX_LEVEL);
			}
			bool consume = call.Int("exec") == 1;
			OwnedFootballer after = consume ? footballer : JsonSerializer.Deserialize<OwnedFootballer>(Json.From(footballer), Json.Options);
			Training.GainExperience(call.Masters, after, CoachExperience);
			if (consume)
			{
				call.Player.AddItem(itemId, -1);
			}
			JsonObject reply = Team(call.Player);
			reply["user"] = Json.From(call.Player.User);
			reply["status"] = Json.From(after);
			return reply;
		}

		/// <summary>The user's footballer the body's user_footballer_id names; USER_FOOTBALLER_NOT_FOUND else.</summary>
		internal static OwnedFootballer Owned(Call call)
		{
			long id = call.Long("user_footballer_id");
			return call.Player.Footballers.FirstOrDefault(f => f.id == id) ?? throw new ApiError(USER_FOOTBALLER_NOT_FOUND);
		}

		/// <summary>The body's item_id, one the user holds; ITEM_COUNT_NOT_ENOUGH else.</summary>
		internal static int Item(Call call)
		{
			int itemId = call.Int("item_id");
			if (Shop.Have(call.Player, itemId) < 1)
			{
				throw new ApiError(Shop.ITEM_COUNT_NOT_ENOUGH);
			}
			return itemId;
		}

		/// <summary>user_team, user_footballers, formation_ids.</summary>
		internal static JsonObject Team(Player player)
		{
			return new JsonObject
			{
				["user_team"] = Json.From(player.Team),
				["user_footballers"] = Json.Array(player.Footballers),
				["formation_ids"] = Json.Array(player.Formations),
			};
		}

		/// <summary>The footballer_levels row of the footballer's group (its rarity) at the level given; null past the top level.</summary>
		static string[] LevelRow(Call call, OwnedFootballer footballer, int level)
		{
			Masters.Table levels = call.Masters["footballer_levels"];
			Masters.Table pcs = call.Masters["pc_footballers"];
			string[] pc = footballer.footballer_type == 1 ? pcs?.Find("id", footballer.footballer_id.ToString()) : null;
			string group = pc != null ? pcs.Get(pc, "rarity_id") : "1";
			return levels?.Rows.FirstOrDefault(r => levels.Get(r, "group_id") == group && levels.GetInt(r, "level") == level);
		}
	}
}
