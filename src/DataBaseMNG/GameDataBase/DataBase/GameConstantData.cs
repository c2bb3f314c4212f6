/*
 * Holds a named constant stored as a string. After setup it also holds the parsed string, long,
 * int and float forms. A form that fails to parse is left at 0.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;
using isddb;

[Serializable]
public class GameConstantData : DataBasis
{
	// イベント有効フラグの値
	public enum EventFlagValue
	{
		Disable = 0,
		Enable = 1,
	}

	public readonly string name;
	public readonly string value;
	[NonSerialized] public string stringValue;
	[NonSerialized] public int intValue;
	[NonSerialized] public long longValue;
	[NonSerialized] public float floatValue;

	private GameConstantData() { }

	protected GameConstantData(SerializationInfo info, StreamingContext context) {
		SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup() {
		stringValue = value;
		try {
			longValue = long.Parse(stringValue);
			// checked makes a value outside int range throw, so intValue stays 0 while longValue
			// keeps the number. A failed long parse leaves both at 0.
			intValue = checked((int)longValue);
		} catch (Exception) {
		}
		try {
			floatValue = float.Parse(stringValue, System.Globalization.CultureInfo.InvariantCulture);
		} catch (Exception) {
		}
	}
}
