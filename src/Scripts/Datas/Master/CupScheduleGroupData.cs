/*
 * Holds one cup schedule group: its exhibition area, run order and period. The dates are stored as
 * strings.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>マスタデータ</summary>
[Serializable]
public class CupScheduleGroupData : DataBase.DataBasis
{
	public readonly int id;						//cup_schedule_groups.id
	public readonly string name;				//管理用名称
	public readonly int exhibition_group_id;	//開催エリア
	public readonly int order_number;			//開催順序
	public readonly string start_at;			//グループ開始日時
	public readonly string end_at;				//グループ終了日時

	/// <summary>デシリアライズ用のprivateコンストラクタ</summary>
	private CupScheduleGroupData()
	{
	}

	/// <summary>デシリアライズ用のprotectedコンストラクタ</summary>
	protected CupScheduleGroupData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
