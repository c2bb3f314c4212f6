/*
 * Links an eleven-player gacha entry to two gacha group ids, a high one and a low one, which are
 * read-only after deserialization.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;
using isddb;

[Serializable]
public class GachaElevensData : DataBasis
{
	public readonly int id;
	public readonly int gacha_group_id_high;
	public readonly int gacha_group_id_low;
	
	private GachaElevensData() { }

	protected GachaElevensData(SerializationInfo info, StreamingContext context) {
		SerializeHelper.Constructor(this, info, context);
	}
}
