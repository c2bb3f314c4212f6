using System;
using System.Runtime.Serialization;

/// <summary>
/// スキル名称判定グループデータ
/// </summary>
[Serializable]
public class SkillGroupData : DataBase.DataBasis
{
	/// <summary>
	/// ID
	/// </summary>
	public readonly int id;
	/// <summary>
	/// カテゴリID
	/// </summary>
	public readonly SkillGroupCategory category_id;
	/// <summary>
	/// スキル名称
	/// </summary>
	public readonly string skill_name;
	/// <summary>
	/// 論理スキルID
	/// </summary>
	public readonly int logic_skill_id;
	/// <summary>
	/// 優先度
	/// </summary>
	public readonly int priority;
	/// <summary>
	/// フィニッシュパターン条件1
	/// </summary>
	public readonly int finish_pattern_limit_1;
	/// <summary>
	/// フィニッシュパターン条件2
	/// </summary>
	public readonly int finish_pattern_limit_2;

	/// <summary>
	/// NULL用コンストラクタ
	/// </summary>
	public SkillGroupData()
	{
		// This is the null-object row. skill_name stays null, and both finish limits stay 0, so
		// IsLimitFinishPattern returns true for any pattern except 0.
		id = 0;
		category_id = SkillGroupCategory.NULL;
		logic_skill_id = 0;
		priority = 0;
	}

	/// <summary>
	/// セーブ用のデシリアライズ
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	protected SkillGroupData( SerializationInfo info, StreamingContext context )
	{
		// Field values come from the serialization info through SerializeHelper.
		SerializeHelper.Constructor( this, info, context );
	}

	/// <summary>
	/// 条件フィニッシュパターンに適合しているか調べる
	/// </summary>
	/// <returns>適合していない場合はTrue。</returns>
	public bool IsLimitFinishPattern(int finishPatternId)
	{
		// A limit below 0 means unused. If either limit is 0 or more, the pattern must equal one
		// of them. With limits 3 and -1, pattern 3 gives false and pattern 5 gives true.
		if (finish_pattern_limit_1 >= 0 || finish_pattern_limit_2 >= 0) {
			if (finishPatternId != finish_pattern_limit_1 && finishPatternId != finish_pattern_limit_2) {
				return true;
			}
		}

		return false;
	}

}
