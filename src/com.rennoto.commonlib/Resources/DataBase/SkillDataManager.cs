/*
 * Holds SkillData rows and looks them up by grouped skill id, by skill-ball item id, or by skill
 * id plus level. Each lookup scans AllData in order.
 */
using DataBase;
using System.Collections.Generic;

/// <summary>
/// スキルごとの情報
/// </summary>
public class SkillDataManager:ManagerBase<SkillDataManager,SkillData>
{
	public SkillDataManager() :base("skills")
	{

    }

	/// <summary>
	/// スキルリストを作る
	/// </summary>
	/// <param name="skillId"></param>
	/// <returns></returns>
	public static SkillData[] MakeList(int skillId)
	{
		// Collects every level row of one skill_id in AllData order. An unknown id gives an empty
		// array.
		var list = new System.Collections.Generic.List<SkillData>();

		foreach (var skills in SkillDataManager.AllData)
		{
			if (skills.skill_id == skillId) {
				list.Add(skills);
			}
		}

		return list.ToArray();
	}

	/// <summary>
	/// スキルボールのアイテムIDをもとにデータを引っ張ってくる
	/// </summary>
	/// <param name="in_SkillBall_ItemId"></param>
	/// <returns></returns>
	public static SkillData GetFormSkillBallItemId(int in_SkillBall_ItemId)
	{
		// Returns the first row whose item_id matches, or null.
		foreach (var dto in SkillDataManager.AllData) {
			if(dto.item_id == in_SkillBall_ItemId) {
				return dto;
			}
		}

		return null;
	}

	/// <summary>
	/// スキルIDとレベルが示すデータを引っ張ってくる
	/// </summary>
	/// <param name="skill_id"></param>
	/// <param name="level"></param>
	/// <returns></returns>
	public static SkillData Get(int skill_id, int level)
	{
		// Both skill_id and level must match. Returns null when that level does not exist for the
		// skill.
		foreach (var dto in SkillDataManager.AllData) {
			if(dto.skill_id == skill_id && dto.level == level) {
				return dto;
			}
		}

		return null;
	}

}
