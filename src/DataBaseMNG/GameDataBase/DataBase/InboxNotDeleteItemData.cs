/*
 * One rule that blocks deleting inbox entries. Depending on type, target_id is matched against a
 * reason id, an item category, an item id or a footballer id.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;
using isddb;

[Serializable]
public class InboxNotDeleteItemData : DataBasis
{
	public enum Type
	{
		None,
		Reason,			// 理由
		Item_Category,	// アイテムカテゴリ
		Item,			// アイテム
		PC_Footballer,	// 選手
	}

	public readonly int id;				// ID
  	public readonly InboxNotDeleteItemData.Type type;			// 種類
  	public readonly int target_id;		// target

	private InboxNotDeleteItemData() { }
	protected InboxNotDeleteItemData(SerializationInfo info, StreamingContext context) {
		SerializeHelper.Constructor(this, info, context);
	}
}
