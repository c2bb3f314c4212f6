/*
 * Holds one exchange offer. It records what the player must hand in by type, id and quantity, and
 * the prize given with its slot order, quantity and exchange limit. It also holds the period,
 * notes and permanence flag shown with the offer. Dates are kept as strings.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>マスタデータ</summary>
[Serializable]
public class ExchangeSchedulesData : DataBase.DataBasis
{
	public readonly int id;						//exchange_schedules.id
	public readonly int required_item_type;		//必要アイテム（種別）
	public readonly int required_item_id;		//必要アイテム（アイテム）
	public readonly int required_item_qty;		//必要アイテム（数量）
	public readonly int prize_seq;				//プレゼント枠（順序）
	public readonly int prize_type;				//プレゼント内容（種別）
	public readonly int prize_id;				//プレゼント内容（アイテム）
	public readonly string prize_name;			//プレゼント内容（名称）
	public readonly int prize_qty;				//プレゼント内容（数量）
	public readonly int prize_exchangeable_cnt;	//プレゼント内容（交換制限回数）
	public readonly string prize_image_id;		//プレゼント内容（画像リソースID）
	public readonly int period_limit_visible;	//交換可能期間表示
	public readonly string notice_text;			//注記テキスト
	public readonly int permanent_flag;			//常設フラグ
	public readonly string start_at;			//開始日時
	public readonly string end_at;				//終了日時

	/// <summary>デシリアライズ用のprivateコンストラクタ</summary>
	private ExchangeSchedulesData()
	{
	}

	/// <summary>デシリアライズ用のprotectedコンストラクタ</summary>
	protected ExchangeSchedulesData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
