/*
 * One help menu entry: its id, the help_id it refers to and its display text, filled only by
 * deserialization.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;
using isddb;

[Serializable]
public class HelpMenuData : DataBasis
{
	public readonly int id;			// ID
	public readonly int help_id;		// help_id
	public readonly string text;		// テキスト

	private HelpMenuData() { }
	protected HelpMenuData(SerializationInfo info, StreamingContext context) {
		SerializeHelper.Constructor(this, info, context);
	}
	
}
