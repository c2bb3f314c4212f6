/*
 * Holds one base award row: an award group, an inclusive rank range, and the item and count given.
 * Fields are read-only and are filled by the deserialization constructor.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>マスタデータ</summary>
[Serializable]
public class CupBaseAwardData : DataBase.DataBasis
{
	public enum SHOW_TOP
	{
		NONE,
		LEFT,
		RIGHT,
	}

	public readonly int id;						//cup_base_awards.id
	public readonly int cup_base_award_group_id;//カップ表彰パターン
	/// <summary>
	/// Together with rank_end, this forms the inclusive range the manager tests. A row with 1 and 3
	/// covers ranks 1, 2 and 3.
	/// </summary>
	public readonly int rank_start;				//順位下限
	public readonly int rank_end;				//順位上限
	public readonly int footballer_id;			//モチーフフットボーラー
	public readonly int item_id;				//プレゼント内容（アイテム）（item_id）
	public readonly int cnt;					//プレゼント内容（数量）
	/// <summary>
	/// Any value other than NONE makes IsShowAwards return true for a rank this row covers.
	/// </summary>
	public readonly CupAwardData.SHOW_TOP show_top;	//大会勝利TOP画面表示

	/// <summary>デシリアライズ用のprivateコンストラクタ</summary>
	private CupBaseAwardData()
	{
	}

	/// <summary>デシリアライズ用のprotectedコンストラクタ</summary>
	protected CupBaseAwardData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
