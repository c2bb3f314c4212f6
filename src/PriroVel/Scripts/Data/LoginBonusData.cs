/*
 * Holds one login bonus: the login day count it applies to, a name and a description. The
 * read-only fields are filled by SerializeHelper.Constructor during deserialization.
 */
using UnityEngine;
using System.Collections.Generic;	//追加

/// <summary>
/// ログインボーナスデータ
/// </summary>
[System.Serializable]
public class LoginBonusData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int login_days;
	public readonly string name;
	public readonly string description;

	private LoginBonusData() { }

	protected LoginBonusData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
