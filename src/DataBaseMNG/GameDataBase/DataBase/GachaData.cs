/*
 * One gacha pool entry: a footballer in a gacha group with a normal weight and a campaign weight.
 * The managers drop entries whose applicable weight is zero or less.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;
using isddb;

[Serializable]
public class GachaData : DataBasis
{
	public readonly int id;
	public readonly int gacha_group_id;
	public readonly int pc_footballer_id;
	public readonly int weight;
	public readonly int weight_campaign;

	private GachaData() { }
	protected GachaData(SerializationInfo info, StreamingContext context) {
		SerializeHelper.Constructor(this, info, context);
	}
}
