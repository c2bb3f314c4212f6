/*
 * Holds one usage-agreement record, an id and its text, as a serializable DataBasis. Its
 * deserializing constructor hands the filling of these fields to SerializeHelper.Constructor.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// 利用規約データ
/// </summary>
[Serializable]
public class UseAgreementData : DataBasis
{
	public readonly int id;						// ID
	public readonly string text;				// 規約本文

	private UseAgreementData() { }
	protected UseAgreementData(SerializationInfo info, StreamingContext context) {
		SerializeHelper.Constructor(this, info, context);
	}
}
