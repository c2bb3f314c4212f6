/*
 * Holds SkillTypeData rows and answers lookups keyed on logic skill id or category. A row with
 * is_base_skill greater than 0 marks a base row of its category. GetSkillCategory finds a category
 * only through such a row, and GetDataByLogicSkillId and GetBaseSkillData build on that link
 * between a logic skill and its category's base row.
 */
using DataBase;
using System.Collections.Generic;
using System.Linq;

public class SkillTypeDataManager : ManagerBase<SkillTypeDataManager, SkillTypeData>
{

	/// <summary>
	/// マスターデータなどを読み込むため、このクラスを生成すると同時にLoadを行います。
	/// 生成した直後にSetupを行うため、そのタイミングで読まれるAfterSetupでは
	/// 未全てのDataBaseの読み込みが終わっている保証はありません。
	/// その代わりに AfterAllSetup があるので、こちらを使いましょう。
	/// </summary>
	public SkillTypeDataManager()
		: base("skill_types")
	{

	}

	/// <summary>
	/// 指定した論理スキルIDに一致するデータのカテゴリIDを返す。
	/// </summary>
	/// <returns>存在しない論理スキルIDである場合はSkillCategory.NULL</returns>
	/// <param name="logicSkillId">論理スキルID</param>
	public static SkillCategory GetSkillCategory(int logicSkillId)
	{
		// Only base rows count here. A logic skill id that appears only on non-base rows still
		// returns SkillCategory.NULL.
		SkillTypeData data = AllData.FirstOrDefault(dto =>
		{
			return dto.logic_skill_id == logicSkillId && dto.is_base_skill > 0;
		});
		if (data != null)
		{
			return data.category_id;
		}

		return SkillCategory.NULL;
	}

	/// <summary>
	/// 指定した論理スキルIDの基本スキルフラグを返す。
	/// </summary>
	/// <returns>存在しない論理スキルIDである場合はfalse</returns>
	public static bool IsBaseSkill(int logicSkillId)
	{
		// Unlike GetSkillCategory, this takes the first row with the logic id whatever its flag,
		// and that row's flag decides the result.
		SkillTypeData data = AllData.FirstOrDefault(dto =>
		{
			return dto.logic_skill_id == logicSkillId;
		});
		if (data != null)
		{
			return data.is_base_skill > 0;
		}

		return false;
	}

	/// <summary>
	/// 指定したカテゴリに一致するデータを返す。
	/// </summary>
	/// <returns>存在しないカテゴリIDである場合はnull</returns>
	/// <param name="categoryId">カテゴリID</param>
	/// <param name="exceptedLogicSkillIds">除示論理スキルIDの配列</param>
	public static SkillTypeData[] GetDataByCategoryId(SkillCategory categoryId, int[] exceptedLogicSkillIds)
	{
		// Same filter as in SkillGroupDataManager: a null exclusion array excludes nothing, and no
		// match gives null instead of an empty array.
		var list = AllData.Where(dto =>
		{
			if (dto.category_id != categoryId)
			{
				return false;
			}
			if (exceptedLogicSkillIds != null)
			{
				foreach (var logicSkillId in exceptedLogicSkillIds)
				{
					if (dto.logic_skill_id == logicSkillId)
					{
						return false;
					}
				}
			}
			return true;
		});

		if (list.Count() == 0)
		{
			return null;
		}

		return list.ToArray();
	}

	/// <summary>
	/// 指定した論理スキルIDと同じカテゴリのスキル名称データを返す。
	/// </summary>
	/// <returns>存在しない論理スキルIDである場合はnull</returns>
	/// <param name="logicSkillId">論理スキルID</param>
	public static SkillTypeData[] GetDataByLogicSkillId(int logicSkillId)
	{
		// When no base row has this logic id, the category is SkillCategory.NULL. The result is
		// then whatever rows carry category NULL, or null if none do.
		SkillCategory categoryId = GetSkillCategory(logicSkillId);

		return GetDataByCategoryId(categoryId, null);
	}

	/// <summary>
	/// 指定した論理スキルIDから基本スキルのデータを返す。
	/// </summary>
	/// <returns>存在しない論理スキルIDである場合は空の配列</returns>
	/// <param name="logicSkillId">論理スキルID</param>
	public static SkillTypeData[] GetBaseSkillData(int logicSkillId)
	{
		var list = new List<SkillTypeData>();

		// For each row with the logic id, the first base row of that row's category is added. Two
		// such rows in the same category add that base row twice, and no match leaves the array
		// empty.
		var rows = AllData.Where(dto =>
		{
			return dto.logic_skill_id == logicSkillId;
		});
		foreach (var typeData in rows)
		{
			var data = AllData.FirstOrDefault(dto =>
			{
				return dto.category_id == typeData.category_id && dto.is_base_skill > 0;
			});
			if (data != null)
			{
				list.Add( data );
			}
		}

		return list.ToArray();
	}

}
