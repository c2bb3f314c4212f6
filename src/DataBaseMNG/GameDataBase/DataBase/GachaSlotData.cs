/*
 * One slot entry of a gacha group: a target type and id with a count and a weight, all read-only
 * after deserialization.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;
using isddb;

[Serializable]
public class GachaSlotData : DataBasis
{
	public readonly int id;
	public readonly int gacha_group_id;
	public readonly int target_type;
	public readonly int target_id;
	public readonly int cnt;
	public readonly int weight;

	private GachaSlotData() { }
	protected GachaSlotData(SerializationInfo info, StreamingContext context) {
		SerializeHelper.Constructor(this, info, context);
	}
}
