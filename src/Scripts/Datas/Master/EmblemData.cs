/*
 * Holds one emblem row tied to an item, with its unlock condition, name and description. Its icon
 * comes from the linked item.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>マスタデータ</summary>
[Serializable]
public class EmblemData : DataBase.DataBasis
{
	public readonly int id;					//ID
	public readonly int item_id;			//アイテムID(master_item.id と同じ値)
	/// <summary>
	/// EmblemDataManager picks rows with EmblemConditionId.Initial when building the club creation
	/// list.
	/// </summary>
	public readonly EmblemConditionId condition_id;		//エンブレム条件ID
	public readonly int condition_value;	//エンブレム条件の値
	public readonly string name;			//エンブレム名
	public readonly string description;	//エンブレム説明文
	public readonly string icon;			//HTML表示用エンブレム画像リソースパス


	public static readonly string RESOURCE_TEXTURE_PATH	= "GUI/Emblem/";

	/// <summary>
	/// Looks up the item by item_id and returns that item's icon. When the lookup gives null, the
	/// result is null.
	/// </summary>
	public Texture LoadIcon()
	{
		Texture tex = null;
		ItemData item = ItemDataManager.Get( item_id );
		if( item != null ){
			tex = item.LoadIcon();
		}
		return tex;
	}

	/// <summary>デシリアライズ用のprivateコンストラクタ</summary>
	private EmblemData()
	{
	}

	/// <summary>デシリアライズ用のprotectedコンストラクタ</summary>
	protected EmblemData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
