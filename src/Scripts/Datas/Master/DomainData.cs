/*
 * Holds one domain row, linking a domain number to its division and image. Fields are filled by
 * the deserialization constructor.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>マスタデータ</summary>
[Serializable]
public class DomainData : DataBase.DataBasis
{
	public readonly int id;				//domain.id
	public readonly int domain_number;	//ドメイン番号
	public readonly int division_id;	//ディビジョンID
	public readonly string image_id;	//ドメイン画像

	/// <summary>デシリアライズ用のprivateコンストラクタ</summary>
	private DomainData()
	{
	}

	/// <summary>デシリアライズ用のprotectedコンストラクタ</summary>
	protected DomainData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
