using System;
using System.Runtime.Serialization;
using Bfb.Proto;

/// <summary>
/// リアルタイム戦レギュレーションマスタデータ
/// </summary>
[Serializable]
public class RealtimeMatchRegulationData:
	DataBase.DataBasis
{
	/// <summary>
	/// Private, so no code outside this class can create an instance that carries no data.
	/// </summary>
	private RealtimeMatchRegulationData(){
	}

	/// <summary>
	/// セーブ用のデシリアライズ
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	protected RealtimeMatchRegulationData(SerializationInfo info, StreamingContext context)
	{
		// All fields are read-only, and there is no AfterSetup, so nothing here is derived or
		// linked to other tables.
		SerializeHelper.Constructor(this, info, context);
	}
	
	/// <summary>
	/// ID
	/// </summary>
	public readonly int id;
	public readonly string name;
	/// <summary>
	/// 最小レベル
	/// </summary>
	public readonly int min_level;
	/// <summary>
	/// 最大レベル
	/// </summary>
	public readonly int max_level;
	/// <summary>
	/// 最大希少度
	/// </summary>
	public readonly int max_rarities;
	/// <summary>
	/// カード最小バーコード値
	/// </summary>
	public readonly int min_barcode;
	/// <summary>
	/// 最大レジェンド数
	/// </summary>
	public readonly int max_legend;
	/// <summary>
	/// デッキ合計コスト
	/// </summary>
	public readonly int deck_cost;
	/// <summary>
	/// 最低RARE 7レジェンド数
	/// </summary>
	public readonly int rare7_legend_num;
	/// <summary>
	/// 最低RARE 6レジェンド数
	/// </summary>
	public readonly int rare6_legend_num;
	/// <summary>
	/// 最低RARE 5レジェンド数
	/// </summary>
	public readonly int rare5_legend_num;
	/// <summary>
	/// フレンド参加制限数
	/// </summary>
	public readonly int max_friends;
	/// <summary>
	/// リザーブ枚数
	/// </summary>
	public readonly int max_reserves;
	/// <summary>
	/// 終了時経験値獲得量
	/// </summary>
	public readonly int award_finish_exp;
}
