/*
 * Master row for a challenge mission that holds only an id; SerializeHelper fills it during
 * deserialization.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// チャレンジミッションデータ
/// </summary>
[Serializable]
public class Tutorial2Data : DataBasis
{
	public readonly int id;						// ID

	private Tutorial2Data() { }
	protected Tutorial2Data(SerializationInfo info, StreamingContext context) {
		SerializeHelper.Constructor(this, info, context);
	}
}
