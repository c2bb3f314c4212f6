/*
 * Holds one candidate NPC opponent for a league: the NPC club and formation to use, with
 * category_id and possibility values. The fields are filled from serialized data by
 * SerializeHelper.Constructor.
 */
using UnityEngine;
using System.Collections.Generic;	//追加

/// <summary>
/// リーグNPCマッチデータ
/// </summary>
[System.Serializable]
public class LeagueNpcMatchData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int league_id;
	public readonly int category_id;
	public readonly int possibility;
	public readonly int npc_club_id;
	public readonly int formation_id;

	private LeagueNpcMatchData() { }

	protected LeagueNpcMatchData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
