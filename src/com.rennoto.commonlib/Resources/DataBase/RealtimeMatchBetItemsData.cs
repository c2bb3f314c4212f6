using System;
using System.Runtime.Serialization;
using Bfb.Proto;

/// <summary>
/// リアルタイム戦ベットアイテムマスタデータ
/// </summary>
[Serializable]
public class RealtimeMatchBetItemsData:
	DataBase.DataBasis
{
	/// <summary>
	/// Private, so no code outside this class can create an instance that carries no data.
	/// </summary>
	private RealtimeMatchBetItemsData(){
	}

	/// <summary>
	/// セーブ用のデシリアライズ
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	protected RealtimeMatchBetItemsData(SerializationInfo info, StreamingContext context)
	{
		// regulation_type holds the int value of RegulationType. Together with bet_row or
		// bet_item_cnt, it forms the key that RealtimeMatchBetItemsDataManager searches by.
		SerializeHelper.Constructor(this, info, context);
	}
	
	/// <summary>
	/// ID
	/// </summary>
	public readonly int id;
	/// <summary>
	/// 対象レギュレーション
	/// </summary>
	public readonly int regulation_type;
	/// <summary>
	/// ベット行
	/// </summary>
	public readonly int bet_row;
	/// <summary>
	/// ベットアイテム数
	/// </summary>
	public readonly int bet_item_cnt;
	/// <summary>
	/// マッチポイント消費数
	/// </summary>
	public readonly int match_point_cost;
	/// <summary>
	/// 勝利時経験値獲得量
	/// </summary>
	public readonly int award_win_exp;
	/// <summary>
	/// 敗北時経験値獲得量
	/// </summary>
	public readonly int award_lose_exp;
	/// <summary>
	/// 引分時経験値獲得量
	/// </summary>
	public readonly int award_draw_exp;
	/// <summary>
	/// 勝利時獲得応援数
	/// </summary>
	public readonly int award_win_supporter_cnt;
	/// <summary>
	/// 敗北時獲得応援数
	/// </summary>
	public readonly int award_lose_supporter_cnt;
	/// <summary>
	/// 引分時獲得応援数
	/// </summary>
	public readonly int award_draw_supporter_cnt;
	/// <summary>
	/// ゲームポイント獲得量
	/// </summary>
	public readonly int award_game_point;
	/// <summary>
	/// チャンピョンコイン獲得数
	/// </summary>
	public readonly int award_coin_champion;
	/// <summary>
	/// 敗者コイン獲得数
	/// </summary>
	public readonly int award_coin_participant;
}
