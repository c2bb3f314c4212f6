/*
 * Holds one league's settings as read-only values: its name, match point cost, promotion score and
 * user match count, and the supporter, game point and experience awards for a win, loss, draw or
 * finish, plus an award_id. Its fields are set through SerializeHelper.Constructor when
 * deserialized, since the parameterless constructor is private.
 */
using UnityEngine;
using System.Collections.Generic;			//追加

/// <summary>
/// リーグデータ
/// </summary>
[System.Serializable]
public class LeagueData : DataBase.DataBasis
{
	public readonly int id;
	public readonly string name;
	public readonly int match_point_cost;
	public readonly int promotion_score;
	public readonly int user_match_cnt;
	public readonly int award_win_supporter_cnt;
	public readonly int award_lose_supporter_cnt;
	public readonly int award_draw_supporter_cnt;
	public readonly int award_game_point;
	public readonly int award_win_exp;
	public readonly int award_lose_exp;
	public readonly int award_draw_exp;
	public readonly int award_finish_exp;
	public readonly int award_id;

	private LeagueData() { }

	protected LeagueData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
