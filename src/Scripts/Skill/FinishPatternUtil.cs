/*
 * Looks up skill master data by type category or group category and scores each entry with a
 * caller-supplied function, such as a player's use ratio or skill level. It returns the ranked
 * entries wrapped in an SKillSet. The public Get methods pick the category and the scoring
 * function, then share the two private GetHigherSkillValues overloads, which gather candidates
 * through PoolSkillValues and sort them. SKillSet gives bounds-checked reads that fall back to 0,
 * SkillID.NULL, BASE_INTENSITY_RATIO or a new default data object. The IsContain and IsEqual
 * extensions are the membership tests behind the category checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClassDefine;
using Logic;

public static class FinishPatternUtil
{
	/// <summary>
	/// 戦術技能以外の関連技能、ポジション技能、関連ポジション技能を発動する比率のベース.
	/// 関連技能、ポジション技能、関連ポジション技能の補正率.
	/// </summary>
	public static readonly int BASE_INTENSITY_RATIO = 100;

	public static bool GetHigherSkillRatios(out SKillSet skillSet, Player player, Player.SkillID baseLogicSkillId, params Player.SkillID[] exceptedLogicSkillIds)
	{
		// Only the base skill's category is searched. Each skill in it is ranked by the player's
		// use ratio, and PoolSkillValues drops any skill that scores 0 or less.
		var type = SkillTypeDataManager.GetSkillCategory((int)baseLogicSkillId);
		skillSet = new SKillSet(GetHigherSkillValues(type, exceptedLogicSkillIds, player.GetSkillUseRatioByLogicID, true));
		return skillSet.IsExist;
	}

	public static bool GetHigherSkillLevels(out SKillSet skillSet, Player player, Player.SkillID baseLogicSkillId, params Player.SkillID[] exceptedLogicSkillIds)
	{
		var type = SkillTypeDataManager.GetSkillCategory((int)baseLogicSkillId);
		skillSet = new SKillSet(GetHigherSkillValues(type, exceptedLogicSkillIds, player.GetSkillLevelByLogicID, true));
		return skillSet.IsExist;
	}

	public static bool IsEqualSkillCategory(Player.SkillID baseLogicSkillId, Player.SkillID logicSkillId)
	{
		var datas = SkillTypeDataManager.GetDataByLogicSkillId((int)baseLogicSkillId);
		// IsContain swallows exceptions, so a base skill with no type data (a null array) yields
		// false instead of throwing.
		return datas.IsContain((int)logicSkillId);
	}

	public static int GetIntensityRatio(Player.SkillID baseLogicSkillId, Player.SkillID logicSkillId = Player.SkillID.NULL)
	{
		// The value stays 100 when the base skill has no type data or none of its entries matches
		// logicSkillId. For example, a matching entry with intensity_percent 80 makes the result
		// 80.
		var ratio = BASE_INTENSITY_RATIO;
		if (logicSkillId == Player.SkillID.NULL)
		{
			// Without a second ID, the base skill's own intensity entry is looked up.
			logicSkillId = baseLogicSkillId;
		}

		var datas = SkillTypeDataManager.GetDataByLogicSkillId((int)baseLogicSkillId);
		if (datas != null)
		{
			var data = datas.FirstOrDefault(dto => dto.logic_skill_id == (int)logicSkillId);
			if (data != null)
			{
				ratio = data.intensity_percent;
			}
		}
		return ratio;
	}
	
	public static bool GetHigherSkillRatiosInGroup(out SKillSet skillSet, Player player, SkillGroupCategory categoryId, params Player.SkillID[] exceptedLogicSkillIds)
	{
		skillSet = new SKillSet(GetHigherSkillValues(categoryId, exceptedLogicSkillIds, player.GetSkillUseRatioByLogicID, true));
		return skillSet.IsExist;
	}

	public static bool GetHigherSkillLevelsInGroup(out SKillSet skillSet, Player player, SkillGroupCategory categoryId, params Player.SkillID[] exceptedLogicSkillIds)
	{
		skillSet = new SKillSet(GetHigherSkillValues(categoryId, exceptedLogicSkillIds, player.GetSkillLevelByLogicID, true));
		return skillSet.IsExist;
	}

	public static bool GetSkillSetInGroup(out SKillSet skillSet, SkillGroupCategory categoryId, params Player.SkillID[] exceptedLogicSkillIds)
	{
		// With a null scoring function, every entry in the group is kept with value 0, so the set
		// lists the group's skills without reference to any player.
		skillSet = new SKillSet(GetHigherSkillValues(categoryId, exceptedLogicSkillIds, null, true));
		return skillSet.IsExist;
	}

	public static int GetTotalRatioInGroup(Player player, SkillGroupCategory categoryId, params Player.SkillID[] exceptedLogicSkillIds)
	{
		int ratio = 0;
		//得点得られる最大回数を取る用処理です.
		//最大回数=指定した技能グループカテゴリ内の保持技能の使用率の合計.
		FinishPatternUtil.SKillSet skillSet;
		if (GetHigherSkillRatiosInGroup(out skillSet, player, categoryId, exceptedLogicSkillIds))
		{
			// Adds up every kept use ratio. For example, ratios 30 and 20 give 50, and an empty or
			// missing group gives 0.
			for (int i = 0; i < skillSet.Count; i++)
			{
				ratio += skillSet.Values(i);
			}
		}
		return ratio;
	}

	public static int GetTotalRatioInGroup(int[,] ownedSkills, SkillGroupCategory categoryId, params Player.SkillID[] exceptedLogicSkillIds)
	{
		int ratio = 0;
		// Computes the same sum as the Player overload, but reads each ratio from the ownedSkills
		// table through the static Player lookup.
		var skillSet = new FinishPatternUtil.SKillSet(GetHigherSkillValues(categoryId, exceptedLogicSkillIds, logicSkillId => Player.GetSkillUseRatioByLogicID(logicSkillId, ownedSkills), true));
		if (skillSet.IsExist)
		{
			for (int i = 0; i < skillSet.Count; i++)
			{
				ratio += skillSet.Values(i);
			}
		}
		return ratio;
	}

	public static Player.SkillID GetBaseLogicSkillIdInGroup(SkillGroupCategory categoryId, Player.SkillID logicSkillId)
	{
		var datas = SkillGroupDataManager.GetDataByCategoryId(categoryId, null);
		if (datas == null)
		{
			return Player.SkillID.NULL;
		}

		// Picks the first group entry that is a base skill and whose type data contains
		// logicSkillId. Entries that are not base skills are skipped.
		var data = datas.FirstOrDefault(dto =>
			{
				if (SkillTypeDataManager.IsBaseSkill(dto.logic_skill_id))
				{
					return IsEqualSkillCategory((Player.SkillID)dto.logic_skill_id, logicSkillId);
				}
				return false;
			});
		if (data != null)
		{
			return (Player.SkillID)data.logic_skill_id;
		}
		return Player.SkillID.NULL;
	}

	public static bool IsEqual(this Formation.FinishPattern selfPattern, params Formation.FinishPattern[] compPatterns)
	{
		// Plain membership test; an empty compPatterns list gives false.
		return new List<Formation.FinishPattern>(compPatterns).Contains(selfPattern);
	}

	public static bool IsContain(this SkillTypeData[] typeData, params int[] logicSkillIds)
	{
		try
		{
			// A null typeData or logicSkillIds makes LINQ or the List constructor throw, and the
			// catch turns that into false.
			var count = typeData.Where(dto => new List<int>(logicSkillIds).Contains(dto.logic_skill_id)).Count();
			return count > 0;
		}
		catch
		{

		}
		return false;
	}

	public static bool IsContain(this SkillTypeData[] typeData, out SkillTypeData findData, params int[] logicSkillIds)
	{
		try
		{
			var queries = typeData.Where(dto => new List<int>(logicSkillIds).Contains(dto.logic_skill_id));
			var count = queries.Count();
			// Count and First both enumerate the query, so the first matching entry in array order
			// is returned.
			findData = count > 0 ? queries.First() : null;
			return count > 0;
		}
		catch
		{

		}
		findData = null;
		return false;
	}

	public static bool IsContain(this SkillGroupData[] groupData, params int[] logicSkillIds)
	{
		try
		{
			var count = groupData.Where(dto => new List<int>(logicSkillIds).Contains(dto.logic_skill_id)).Count();
			return count > 0;
		}
		catch
		{

		}
		return false;
	}

	/// <summary>
	/// Returns null when the manager has no data for the category, and SKillSet treats that as an
	/// empty set.
	/// </summary>
	private static SkillValue[] GetHigherSkillValues(SkillCategory categoryId, Player.SkillID[] exceptedLogicSkillIds, Func<Player.SkillID, int> function, bool isOrderByPriority)
	{
		List<int> exceptedFormIds = new List<int>();
		foreach (Player.SkillID expectedId in exceptedLogicSkillIds)
		{
			exceptedFormIds.Add((int)expectedId);
		}

		var datas = SkillTypeDataManager.GetDataByCategoryId(categoryId, exceptedFormIds.ToArray());
		if (datas == null)
		{
			return null;
		}

		var schillValues = PoolSkillValues(datas, function, data => data.logic_skill_id);

		// OrderByDescending is a stable sort. Sorting by value first and then by priority
		// therefore orders the result by priority, with equal priorities ranked by higher value.
		var parameters = schillValues.OrderByDescending(dto => dto.skillValue).ToArray();
		if (!isOrderByPriority)
		{
			return parameters;
		}
		return parameters.OrderByDescending(dto => ((SkillTypeData)dto.skillData).priority).ToArray();
	}

	private static SkillValue[] GetHigherSkillValues(SkillGroupCategory categoryId, Player.SkillID[] exceptedLogicSkillIds, Func<Player.SkillID, int> function, bool isOrderByPriority)
	{
		List<int> exceptedFormIds = new List<int>();
		foreach (Player.SkillID expectedId in exceptedLogicSkillIds)
		{
			exceptedFormIds.Add((int)expectedId);
		}

		var datas = SkillGroupDataManager.GetDataByCategoryId(categoryId, exceptedFormIds.ToArray());
		if (datas == null)
		{
			return null;
		}

		var schillValues = PoolSkillValues(datas, function, data => data.logic_skill_id);

		var parameters = schillValues.OrderByDescending(dto => dto.skillValue).ToArray();
		if (!isOrderByPriority)
		{
			return parameters;
		}
		return parameters.OrderByDescending(dto => ((SkillGroupData)dto.skillData).priority).ToArray();
	}

	private static List<SkillValue> PoolSkillValues<T>(T[] skillData, Func<Player.SkillID, int> function, Func<T, int> logicSkillIdGetter)
	{
		List<SkillValue> schillValues = new List<SkillValue>();

		foreach (var data in skillData)
		{
			int logicSkillId = logicSkillIdGetter(data);
			var value = 0;
			// With a scoring function, only entries scoring above 0 are kept, so a skill at ratio
			// 0 is dropped. With no function, every entry is kept at value 0.
			if (function != null)
			{
				value = function((Player.SkillID)logicSkillId);
			}
			if (value > 0 || function == null)
			{
				var schillValue = new SkillValue(logicSkillId, value, data);
				schillValues.Add(schillValue);
			}
		}
		return schillValues;
	}

	/// <summary>
	/// Read-only view over the ranked entries. Index 0 holds the top-ranked entry, and Value, Id,
	/// IntensityRatio and Data&lt;T&gt; all read that entry.
	/// </summary>
	public class SKillSet
	{
		private SkillValue[] skillValues;

		internal SKillSet(SkillValue[] skillValues)
		{
			this.skillValues = skillValues;
		}

		public bool IsExist
		{
			get
			{
				return skillValues != null && skillValues.Length > 0;
			}
		}

		public int Count
		{
			get
			{
				return skillValues != null ? skillValues.Length : 0;
			}
		}

		public int Value
		{
			get { return Values(0); }
		}
		public int Values(int index)
		{
			if (skillValues != null && 0 <= index && index < skillValues.Length)
			{
				return skillValues[index].skillValue;
			}
			return 0;
		}

		public Player.SkillID Id
		{
			get { return Ids(0); }
		}
		public Player.SkillID Ids(int index)
		{
			if (skillValues != null && 0 <= index && index < skillValues.Length)
			{
				return (Player.SkillID)skillValues[index].logicSkillId;
			}
			return Player.SkillID.NULL;
		}

		public int IntensityRatio
		{
			get { return IntensityRatioes(0); }
		}
		public int IntensityRatioes(int index)
		{
			//通常技能(戦術技能以外)は、関連技能、ポジション技能、関連ポジション技能で得られる補正がある.
			if (skillValues != null && 0 <= index && index < skillValues.Length && skillValues[index].skillData is SkillTypeData)
			{
				return Datas<SkillTypeData>(index).intensity_percent;
			}
			return BASE_INTENSITY_RATIO;
		}

		public T Data<T>() where T : DataBase.DataBasis, new()
		{
			return Datas<T>(0);
		}
		public T Datas<T>(int index) where T : DataBase.DataBasis, new()
		{
			if (skillValues != null && 0 <= index && index < skillValues.Length)
			{
				// Direct cast, so T must match the data type stored in that entry. Out of range, a
				// fresh default T is returned instead of null.
				return (T)skillValues[index].skillData;
			}
			return new T();
		}
	}

	/// <summary>
	/// Pairs a skill ID with its score and the master data row it came from. The row is kept as
	/// object so type data and group data can share this holder.
	/// </summary>
	internal class SkillValue
	{
		internal int logicSkillId;
		internal int skillValue;
		internal object skillData;

		internal SkillValue(int logicSkillId, int skillValue, object skillData)
		{
			this.logicSkillId = logicSkillId;
			this.skillValue = skillValue;
			this.skillData = skillData;
		}
	}
}
