/*
 * Describes one mission stage of a legend circuit: its circuit link and mission number, up to four
 * mission type ids, an achievement number and an adjustment value. It also holds the item reward
 * with its count and four nickname ratio values. The readonly fields are filled by
 * SerializeHelper.Constructor during deserialization.
 */
using UnityEngine;
using System.Collections.Generic;	//追加

/// <summary>
/// リバクリミッションデータ（レジェンドスケジュールごとのミッション進捗状態）
/// </summary>
[System.Serializable]
public class LegendMissionsData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int legend_circle_id;
	public readonly int mission_number;
	public readonly int mission_type_id1;
	public readonly int mission_type_id2;
	public readonly int mission_type_id3;
	public readonly int mission_type_id4;
	public readonly int achivement_number;
	public readonly int adjustment_value;
	public readonly int item_id;
	public readonly int cnt;
	public readonly int nickname_id1_ratio;
	public readonly int nickname_id2_ratio;
	public readonly int nickname_id3_ratio;
	public readonly int nickname_id4_ratio;

	private LegendMissionsData() { }

	protected LegendMissionsData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
