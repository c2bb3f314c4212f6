/*
 * Holds SkillGroupData rows and returns those in one category, minus any whose logic_skill_id
 * appears in an exclusion list.
 */
using DataBase;
using System.Linq;

public class SkillGroupDataManager : ManagerBase<SkillGroupDataManager, SkillGroupData>
{
	/// <summary>
	/// マスターデータなどを読み込むため、このクラスを生成すると同時にLoadを行います。
	/// 生成した直後にSetupを行うため、そのタイミングで読まれるAfterSetupでは
	/// 未全てのDataBaseの読み込みが終わっている保証はありません。
	/// その代わりに AfterAllSetup があるので、こちらを使いましょう。
	/// </summary>
	public SkillGroupDataManager()
		: base("skill_groups")
	{

	}

	/// <summary>
	/// 指定したカテゴリに一致するデータを返す。
	/// </summary>
	/// <returns>存在しないカテゴリIDである場合はnull</returns>
	/// <param name="categoryId">カテゴリID</param>
	/// <param name="exceptedLogicSkillIds">除示論理スキルIDの配列</param>
	public static SkillGroupData[] GetDataByCategoryId(SkillGroupCategory categoryId, int[] exceptedLogicSkillIds)
	{
		// A null exclusion array excludes nothing. For example, with exclusions {4, 9}, a row in
		// the category whose logic_skill_id is 9 is dropped.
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

		// The Where query is deferred, so the filter runs once for Count and again for ToArray. An
		// empty result returns null, not an empty array.
		if (list.Count() == 0)
		{
			return null;
		}

		return list.ToArray();
	}

}
