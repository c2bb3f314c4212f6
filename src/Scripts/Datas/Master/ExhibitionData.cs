/*
 * Links a domain to an exhibition group. ExhibitionDataManager lists these by domain, and
 * CupNewsDataManager matches news against their group.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>マスタデータ</summary>
[Serializable]
public class ExhibitionData : DataBase.DataBasis
{
	public readonly int id;						//exhibitions.id
	public readonly int exhibition_group_id;	//開催エリア
	public readonly int domain_id;				//ドメイン

	/// <summary>デシリアライズ用のprivateコンストラクタ</summary>
	private ExhibitionData()
	{
	}

	/// <summary>デシリアライズ用のprotectedコンストラクタ</summary>
	protected ExhibitionData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
