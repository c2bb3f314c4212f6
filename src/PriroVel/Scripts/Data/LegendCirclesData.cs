/*
 * Describes one circuit of a legend schedule: its schedule link, circle number, adjustment value
 * and legend point cost, and the supporter, game point and experience awards per result. It also
 * holds up to three skill ids, each paired with a ratio field. Like the other rows here, its
 * readonly fields are filled by SerializeHelper.Constructor during deserialization.
 */
using UnityEngine;
using System.Collections.Generic;	//追加

/// <summary>
/// リバクリデータ（レジェンドサーキット）
/// </summary>
[System.Serializable]
public class LegendCirclesData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int legend_schedule_id;
	public readonly int circle_number;
	public readonly int adjustment_value;
	public readonly int legend_point_cost;
	public readonly int award_win_supporter_cnt;
	public readonly int award_lose_supporter_cnt;
	public readonly int award_draw_supporter_cnt;
	public readonly int award_game_point;
	public readonly int award_win_exp;
	public readonly int award_lose_exp;
	public readonly int award_draw_exp;
	public readonly int award_finish_exp;
	public readonly int skill_id1;
	public readonly int skill_id2;
	public readonly int skill_id3;
	public readonly int skill_id1_ratio;
	public readonly int skill_id2_ratio;
	public readonly int skill_id3_ratio;

	private LegendCirclesData() { }

	protected LegendCirclesData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
