using System;
using System.Runtime.Serialization;
using Bfb.Proto;

/// <summary>
/// スキルデータ
/// </summary>
[Serializable]
public class SkillData:
	DataBase.DataBasis
{
	/// <summary>
	/// Private, so no code outside this class can create an instance that carries no data.
	/// </summary>
	private SkillData(){
	}

	/// <summary>
	/// セーブ用のデシリアライズ
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	protected SkillData(SerializationInfo info, StreamingContext context)
	{
		// skill_id groups the levels of one skill. SkillDataManager looks rows up by (skill_id,
		// level) and by item_id.
		SerializeHelper.Constructor(this, info, context);
	}
	
	/// <summary>
	/// ID
	/// </summary>
	public readonly int id;
	/// <summary>
	/// スキルID(進化系で集約したもの)
	/// </summary>
	public readonly int skill_id;
	/// <summary>
	/// レベル
	/// </summary>
	public readonly int level;
	/// <summary>
	/// 次のスキルID(最大レベルの場合は可能な限りの進化先)
	/// </summary>
	public readonly int next_skill_id;
	/// <summary>
	/// スキル名
	/// </summary>
	public readonly string name;
	/// <summary>
	/// 発動確率
	/// </summary>
	public readonly int possibility;
	/// <summary>
	/// 発動幅
	/// </summary>
	public readonly int intensity;
	/// <summary>
	/// 論理スキルID
	/// </summary>
	public readonly int logic_skill_id;
	/// <summary>
	/// スキルタイプ、0：通常スキル 1：変化スキル
	/// </summary>
	public readonly int skill_type;
	/// <summary>
	/// アイテムID
	/// </summary>
	public readonly int item_id;
}
