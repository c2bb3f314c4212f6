// Game server stand-in: items used on one of the user's footballers (use_item_footballer_level_up, _status_reset, _experience_up,
// _give_skill, _del_skill, extract_skill_ball): the item is taken from the user's item box, the footballer changed as footballer_levels
// and skills say; each answers the team and footballers.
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
		const int SKILL_BALL = 19;
		const int SKILL_ERASER = 20;
		const int SKILL_SPOIT = 21;

		/// <summary>The experience one coach item gives (this stand-in's amount; the game reads it only from the dry run's answer).</summary>
		const int CoachExperience = 500;

		/// <summary>
		/// MessageUseLevelupItem: body user_footballer_id. Uses one of the user's level-up items: the footballer reaches the next level
		/// (given what its level still needs, gaining the next one's bonus points). USE_ITEM_FOOTBALLER_MAX_LEVEL at the top level,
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
			Training.GainExperience(call.Masters, footballer, call.Masters["footballer_levels"].GetInt(LevelRow(call, footballer, footballer.level), "experience") - footballer.level_experience);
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

		/// <summary>
		/// MessageUseItemFootballerGiveSkill: body user_footballer_id, item_id (a skill ball), skill_slot_number (1..3). The skill
		/// whose item_id is the ball goes into that slot and becomes the footballer's ball skill; a ball skill it had in another slot
		/// gives way to the slot's own skill. Answers user_team, user_footballers, formation_ids.
		/// </summary>
		[Command("use_item_footballer_give_skill")]
		static JsonObject GiveSkill(Call call)
		{
			OwnedFootballer footballer = Owned(call);
			int itemId = Item(call);
			int slot = call.Int("skill_slot_number");
			Masters.Table skills = call.Masters["skills"];
			string[] skill = skills?.Find("item_id", itemId.ToString());
			if (Shop.Category(call, itemId) != SKILL_BALL || skill == null || slot < 1 || slot > 3)
			{
				throw new ApiError(Shop.ITEM_CANNOT_BE_USED);
			}
			if (footballer.skill_slot_number != 0)
			{
				RestoreSlot(call, footballer);
			}
			SetSkill(footballer, slot, skills.GetInt(skill, "id"));
			footballer.skill_slot_number = slot;
			call.Player.AddItem(itemId, -1);
			return Team(call.Player);
		}

		/// <summary>
		/// MessageUseItemFootballerDelSkill: body user_footballer_id, item_id (an eraser). The footballer's ball skill gives way to the
		/// slot's own skill. ITEM_NEED_NOT_BE_USED when it has none. Answers user_team, user_footballers, formation_ids.
		/// </summary>
		[Command("use_item_footballer_del_skill")]
		static JsonObject DelSkill(Call call)
		{
			TakeBallSkill(call, SKILL_ERASER);
			return Team(call.Player);
		}

		/// <summary>
		/// MessageExtractSkillBall: body user_footballer_id, item_id (a spoit). As del_skill, and the ball of the skill taken goes back
		/// to the item box. Answers user, user_team, user_footballers, formation_ids.
		/// </summary>
		[Command("extract_skill_ball")]
		static JsonObject ExtractSkillBall(Call call)
		{
			OwnedFootballer footballer = Owned(call);
			int slot = footballer.skill_slot_number;
			int skillId = slot == 1 ? footballer.skill_id1 : slot == 2 ? footballer.skill_id2 : footballer.skill_id3;
			Masters.Table skills = call.Masters["skills"];
			string[] skill = skills?.Find("id", skillId.ToString());
			TakeBallSkill(call, SKILL_SPOIT);
			if (skill != null && skills.GetInt(skill, "item_id") != 0)
			{
				call.Player.AddItem(skills.GetInt(skill, "item_id"), 1);
			}
			JsonObject reply = Team(call.Player);
			reply["user"] = Json.From(call.Player.User);
			return reply;
		}

		/// <summary>Uses the body's item (of the category given) to take the footballer's ball skill away.</summary>
		static OwnedFootballer TakeBallSkill(Call call, int category)
		{
			OwnedFootballer footballer = Owned(call);
			int itemId = Item(call);
			if (Shop.Category(call, itemId) != category)
			{
				throw new ApiError(Shop.ITEM_CANNOT_BE_USED);
			}
			if (footballer.skill_slot_number == 0)
			{
				throw new ApiError(Shop.ITEM_NEED_NOT_BE_USED);
			}
			RestoreSlot(call, footballer);
			footballer.skill_slot_number = 0;
			call.Player.AddItem(itemId, -1);
			return footballer;
		}

		/// <summary>Puts back in the footballer's ball-skill slot the skill its pc_footballers row has there (none for others).</summary>
		static void RestoreSlot(Call call, OwnedFootballer footballer)
		{
			Masters.Table pcs = call.Masters["pc_footballers"];
			string[] pc = footballer.footballer_type == Messages.PcFootballerType ? pcs?.Find("id", footballer.footballer_id.ToString()) : null;
			int slot = footballer.skill_slot_number;
			SetSkill(footballer, slot, pc != null ? pcs.GetInt(pc, "skill_id" + slot) : 0);
		}

		static void SetSkill(OwnedFootballer footballer, int slot, int skillId)
		{
			switch (slot)
			{
				case 1: footballer.skill_id1 = skillId; break;
				case 2: footballer.skill_id2 = skillId; break;
				case 3: footballer.skill_id3 = skillId; break;
			}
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
			string[] pc = footballer.footballer_type == Messages.PcFootballerType ? pcs?.Find("id", footballer.footballer_id.ToString()) : null;
			string group = pc != null ? pcs.Get(pc, "rarity_id") : "1";
			return levels?.Rows.FirstOrDefault(r => levels.Get(r, "group_id") == group && levels.GetInt(r, "level") == level);
		}
	}
}
