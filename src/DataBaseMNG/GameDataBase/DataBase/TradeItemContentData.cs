/*
 * Read-only master row for an item that can be put up for trade, with a per-trade count limit;
 * itemData looks the item up in ItemDataManager on every access.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// トレードに出せるアイテムデータ
/// </summary>
[Serializable]
public class TradeItemContentData : DataBasis
{
	public readonly int id;					// ID
	public readonly int item_id;			// アイテムID
	public readonly int limit_item_count;	// 1回に出せる上限数

	/// <summary>
	/// アイテムデータ
	/// </summary>
	public ItemData itemData
	{
		get { return ItemDataManager.Get(item_id); }
	}

	private TradeItemContentData() { }
	protected TradeItemContentData(SerializationInfo info, StreamingContext context) {
		SerializeHelper.Constructor(this, info, context);
	}
}
