/*
 * Master row for a challenge-mission reward that holds only an id; SerializeHelper fills it during
 * deserialization.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// チャレンジミッション報酬データ
/// </summary>
[Serializable]
public class Tutorial2AwardsData : DataBasis
{
	public readonly int id;						// ID

	private Tutorial2AwardsData() { }
	protected Tutorial2AwardsData(SerializationInfo info, StreamingContext context) {
		SerializeHelper.Constructor(this, info, context);
	}
}
