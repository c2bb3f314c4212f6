/*
 * Holds one division row: its name, display order number and image id, filled by the
 * deserialization constructor.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>マスタデータ</summary>
[Serializable]
public class DivisionData : DataBase.DataBasis
{
	public readonly int id;					//divisions.id
	public readonly string name;			//ディビジョン名
	public readonly int division_number;	//ディビジョン番号(表示順) TOP画面やリーグ結果などで表示する際の順番に使用します
	public readonly string image_id;		//ディビジョン（リーグ階層）画像

	/// <summary>デシリアライズ用のprivateコンストラクタ</summary>
	private DivisionData()
	{
	}

	/// <summary>デシリアライズ用のprotectedコンストラクタ</summary>
	protected DivisionData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
