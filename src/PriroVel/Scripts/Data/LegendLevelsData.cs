/*
 * Holds one legend level row: a player-power range and the legend power for that level, filled by
 * SerializeHelper.Constructor.
 */
using UnityEngine;
using System.Collections.Generic;	//追加

/// <summary>
/// レジェンドレベルデータ
/// </summary>
[System.Serializable]
public class LegendLevelsData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int level;
	public readonly int min_player_power;
	public readonly int max_player_power;
	public readonly int legend_player_power;

	private LegendLevelsData() { }

	protected LegendLevelsData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}

	/// <summary>
	/// Both bounds are inclusive: with min 100 and max 200, powers 100 and 200 are adequate but 201
	/// is not.
	/// </summary>
	public bool GetAdequate(int pow)
	{
		return (pow >= min_player_power && pow <= max_player_power);
	}
}
