using System;
using System.Runtime.Serialization;
using Bfb.Proto;

/// <summary>
/// 戦術訓練ランクデータ
/// </summary>
[Serializable]
public class TacticalTrainingRankData:
	DataBase.DataBasis
{
	/// <summary>
	/// Private, so no code outside this class can create an instance that carries no data.
	/// </summary>
	private TacticalTrainingRankData(){
	}

	/// <summary>
	/// セーブ用のデシリアライズ
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	protected TacticalTrainingRankData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
	
	/// <summary>
	/// ID
	/// </summary>
	public readonly int id;
	/// <summary>
	/// 次のランクID
	/// </summary>
	public readonly int next_id;
	/// <summary>
	/// 名前
	/// </summary>
	public readonly string name;

	/// <summary>
	/// 解除条件ID
	/// </summary>
	[NonSerialized]
	[JsonNonSerialized]
	public int unlockCriteria;

	/// <summary>
	/// シークレットランクか否か
	/// </summary>
	[NonSerialized]
	[JsonNonSerialized]
	public bool isSecret;

	/// <summary>
	/// シークレットランクを判別する値
	/// </summary>
	public static readonly int RANK_SECRET = 5;

	/// <summary>
	/// 初期設定
	/// </summary>
	public override void AfterSetup()
	{
		base.AfterSetup();

		// Ranks with id 5 and above are secret: 4 is not, while 5 and 6 are.
		this.isSecret = (id >= RANK_SECRET);
	}
}
