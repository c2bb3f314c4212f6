/*
 * Holds one reward entry of a gacha award set: the item group it belongs to, what it grants (an
 * item or a footballer, chosen by target_type together with target_id) and how many of it (cnt).
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;
using isddb;

[Serializable]
public class GachaAwardItemData : DataBasis
{
	public enum AWARD_TYPE
	{
		None,
		Item,					// アイテム 
		PcFootballer,			// 選手 
	}

	public readonly int id;						// ID
	public readonly int gacha_award_item_group_id;// 景品アイテムグループID
	public readonly int target_id;				// 対象ID
	public readonly GachaAwardItemData.AWARD_TYPE target_type;	// 景品タイプ
	public readonly int cnt;					// 個数

	private GachaAwardItemData() { }

	protected GachaAwardItemData(SerializationInfo info, StreamingContext context) {
		SerializeHelper.Constructor(this, info, context);
	}
}
