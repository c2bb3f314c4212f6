/*
 * Holds one level of one experience group, with the cumulative experience and bonus points it
 * needs. FootballerLevelDataManager looks rows up by group_id and level.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>マスタデータ</summary>
[Serializable]
public class FootballerLevelData : DataBase.DataBasis
{
	public readonly int id;			//footballer_levels.id
	public readonly int group_id;	//経験値グループID
	public readonly int level;		//レベル
	public readonly int experience;	//必要累計経験値
	public readonly int bonus_point;//必要ボーナスポイント

	/// <summary>デシリアライズ用のprivateコンストラクタ</summary>
	private FootballerLevelData()
	{
	}

	/// <summary>デシリアライズ用のprotectedコンストラクタ</summary>
	protected FootballerLevelData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
