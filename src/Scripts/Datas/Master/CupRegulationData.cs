/*
 * Holds the rules of one cup regulation: level limits, card and cost limits, match cost, and
 * rewards for each result. The raw japan_cup_flag is private and is read only through two
 * properties.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>マスタデータ</summary>
[Serializable]
public class CupRegulationData : DataBase.DataBasis
{
	public readonly int id;						//cup_regulations.id
	public readonly int nationality_group_id;	//国グループ
	public readonly string name;				//規定名
	public readonly int min_level;				//最低Lv
	public readonly int max_level;				//最大Lv
	public readonly int registration_flag;		//登録要否
	/// <summary>
	/// JapanCupFlag folds any nonzero raw value to 1, while IsOnedayCup is true only for exactly 2.
	/// A raw 2 gives JapanCupFlag 1 and IsOnedayCup true. A raw 1 gives 1 and false. A raw 0 gives
	/// 0 and false.
	/// </summary>
	private readonly int japan_cup_flag;		//ナイトカップ専用フラグ
	public int JapanCupFlag { get{ return (japan_cup_flag==0)?0:1; } }
	public bool IsOnedayCup { get{ return japan_cup_flag==2; } }
	public readonly int max_rarities;			//選手レアリティ（上限）
	public readonly int min_barcode;			//選手システムバーコード番号　（下限）
	public readonly int max_legend;				//選手スペシャルカード（上限）
	public readonly int deck_cost;				//デッキコスト（上限）
	public readonly int rare7_legend_num;		//特別選手エリア限定素材数（星7）
	public readonly int rare6_legend_num;		//特別選手エリア限定素材数（星6）
	public readonly int rare5_legend_num;		//特別選手エリア限定素材数（星5）
	public readonly int match_point_cost;		//試合開始時に消費するMP
	public readonly int award_win_supporter_cnt;	//勝利時に獲得できる希望の光
	public readonly int award_lose_supporter_cnt;	//敗北時に獲得できる応援の光
	public readonly int award_draw_supporter_cnt;	//引き分け時に獲得できる応援の光
	public readonly int max_friends;			//出場できる、スタメン選手（友達）の最大数
	public readonly int max_reserves;			//出場できる、控え選手の最大数
	public readonly int award_win_exp;			//勝利時に獲得できる経験値
	public readonly int award_lose_exp;			//敗北時に獲得できる経験値
	public readonly int award_draw_exp;			//引き分け時に獲得できる経験値
	public readonly int award_finish_exp;		//トーナメント終了時に獲得できる経験値
	public readonly int priority_number;		//優先順位


	/// <summary>デシリアライズ用のprivateコンストラクタ</summary>
	private CupRegulationData()
	{
	}

	/// <summary>デシリアライズ用のprotectedコンストラクタ</summary>
	protected CupRegulationData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
