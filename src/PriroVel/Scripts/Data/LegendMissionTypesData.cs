/*
 * Holds one legend mission type, filled by SerializeHelper.Constructor: its text and the nickname
 * id used as its title. MissionTypeData below carries the same three values as plain public,
 * writable fields, without the Serializable attribute.
 */
using UnityEngine;
using System.Collections.Generic;	//追加

/// <summary>
/// レジェンダリーミッション種別のデータ
/// </summary>
[System.Serializable]
public class LegendMissionTypesData : DataBase.DataBasis
{
	public readonly int id;
	public readonly string text;
	/// <summary>
	/// タイトル（現在称号として使用しているnickname id）のID
	/// </summary>
	public readonly string nickname_id;

	private LegendMissionTypesData() { }

	protected LegendMissionTypesData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}

public class MissionTypeData
{
    public int id;
    public string text;
    public string nickname_id;
    public MissionTypeData() { }
}
