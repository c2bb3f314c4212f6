using System;
using System.Runtime.Serialization;

/// <summary>
/// スキル名称データ
/// </summary>
[Serializable]
public class SkillTypeData : DataBase.DataBasis
{
	/// <summary>
	/// ID
	/// </summary>
	public readonly int id;
	/// <summary>
	/// カテゴリID
	/// </summary>
	public readonly SkillCategory category_id;
	/// <summary>
	/// スキル名称
	/// </summary>
	public readonly string skill_name;
	/// <summary>
	/// 基本スキルフラグ、0：追加効果あり 1：追加効果なし
	/// </summary>
	public readonly int is_base_skill;
	/// <summary>
	/// 論理スキルID
	/// </summary>
	public readonly int logic_skill_id;
	/// <summary>
	/// 優先度
	/// </summary>
	public readonly int priority;
	/// <summary>
	/// 名称表示フラグ、0：非表示 1：表示
	/// </summary>
	public readonly int is_disp_name;
	/// <summary>
	/// 効力パーセンテージ
	/// </summary>
	public readonly int intensity_percent;

	/// <summary>
	/// NULL用コンストラクタ
	/// </summary>
	public SkillTypeData()
	{
		// This is the null-object row. skill_name stays null, and is_base_skill and is_disp_name
		// stay 0, so it counts as not base and its name is hidden.
		id = 0;
		category_id = SkillCategory.NULL;
		logic_skill_id = 0;
		priority = 0;
	}

	/// <summary>
	/// セーブ用のデシリアライズ
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	protected SkillTypeData( SerializationInfo info, StreamingContext context )
	{
		// Field values come from the serialization info through SerializeHelper.
		SerializeHelper.Constructor( this, info, context );
	}
}
