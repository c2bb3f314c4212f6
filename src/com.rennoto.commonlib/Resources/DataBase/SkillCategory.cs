/// <summary>
/// スキル名称のカテゴリID(skill_types.category_id)
/// </summary>
public enum SkillCategory
{
	NULL = 0,				// なし
}
