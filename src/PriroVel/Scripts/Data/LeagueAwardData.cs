/*
 * Describes one league award row: the award_id group it belongs to, plus a footballer or item with
 * its count. The readonly fields are filled by SerializeHelper.Constructor during deserialization.
 */
using UnityEngine;
using System.Collections.Generic;	//追加

/// <summary>
/// リーグ報酬データ
/// </summary>
[System.Serializable]
public class LeagueAwardData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int award_id;
	public readonly int footballer_id;
	public readonly int item_id;
	public readonly int cnt;

	private LeagueAwardData() { }

	protected LeagueAwardData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
