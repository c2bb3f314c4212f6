/*
 * Holds one reward line of a login bonus, linked by login_bonus_id, naming an item with its count
 * and a footballer id. The fields are filled by SerializeHelper.Constructor when deserialized.
 */
using UnityEngine;
using System.Collections.Generic;	//追加

/// <summary>
/// ログインボーナスアイテムデータ
/// </summary>
[System.Serializable]
public class LoginBonusItemData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int login_bonus_id;
	public readonly int item_id;
	public readonly int cnt;
	public readonly int footballer_id;

	private LoginBonusItemData() { }

	protected LoginBonusItemData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
