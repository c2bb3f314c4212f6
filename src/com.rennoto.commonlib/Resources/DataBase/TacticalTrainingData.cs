using System;
using System.Runtime.Serialization;
using Bfb.Proto;

/// <summary>
/// 戦術訓練データ
/// </summary>
[Serializable]
public class TacticalTrainingData:
	DataBase.DataBasis
{
	/// <summary>
	/// Private, so no code outside this class can create an instance that carries no data.
	/// </summary>
	private TacticalTrainingData(){
	}

	/// <summary>
	/// セーブ用のデシリアライズ
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	protected TacticalTrainingData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
	
	/// <summary>
	/// ID
	/// </summary>
	public readonly int id;
	/// <summary>
	/// ランクID
	/// </summary>
	public readonly int rank_id;
	/// <summary>
	/// フォーメーションID
	/// </summary>
	public readonly int formation_id;
	/// <summary>
	/// 名前
	/// </summary>
	public readonly string name;
	/// <summary>
	/// 説明
	/// </summary>
	public readonly string description;
	/// <summary>
	/// 目標値
	/// </summary>
	public readonly int target_point;
	/// <summary>
	/// 訓練値
	/// </summary>
	public readonly int training_point;
	/// <summary>
	/// 応援数追加値
	/// </summary>
	public readonly int supporter_cnt;
	/// <summary>
	/// 最大応援数追加量
	/// </summary>
	public readonly int max_supporter_cnt;
	/// <summary>
	/// 経験値追加量
	/// </summary>
	public readonly int experience;
	/// <summary>
	/// ボーナス経験値最大値
	/// </summary>
	public readonly int max_experience;
	/// <summary>
	/// ゲームポイント追加量
	/// </summary>
	public readonly int game_point;
	/// <summary>
	/// ボーナスゲームポイント最大値
	/// </summary>
	public readonly int max_game_point;
	/// <summary>
	/// 表示順
	/// </summary>
	public readonly int seq;

	/// <summary>
	/// Not serialized. It is set from rank_id in AfterSetup.
	/// </summary>
	[NonSerialized]
	[JsonNonSerialized]
	public TacticalTrainingRankData rankData;

	/// <summary>
	/// 初期設定
	/// </summary>
	public override void AfterSetup()
	{
		base.AfterSetup();

		// Per the manager comments, AfterSetup may run before every DataBase is loaded.
		// TacticalTrainingRankDataManager needs its data by this point.
		this.rankData = TacticalTrainingRankDataManager.Get(rank_id);
	}
}
