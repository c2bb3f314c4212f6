/*
 * Holds an exhibition group's name and description. Exhibition and news rows refer to it through
 * exhibition_group_id.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>マスタデータ</summary>
[Serializable]
public class ExhibitionGroupData : DataBase.DataBasis
{
	public readonly int id;					//exhibition_groups.id
	public readonly string name;			//開催グループ名
	public readonly string description;		//開催グループ説明文

	/// <summary>デシリアライズ用のprivateコンストラクタ</summary>
	private ExhibitionGroupData()
	{
	}

	/// <summary>デシリアライズ用のprotectedコンストラクタ</summary>
	protected ExhibitionGroupData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
