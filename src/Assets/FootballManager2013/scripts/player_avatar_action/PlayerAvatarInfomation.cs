/*
 * Combines a person avatar, a uniform avatar and a shirt number for one player. Clone builds a
 * fresh instance whose nested objects are filled through CopyFrom.
 */
using System;
using UnityEngine;

/// <summary>
/// 選手アバター情報
/// </summary>
public class PlayerAvatarInfomation : ICloneable
{
	public int footballer_id;
	/// <summary>人物情報</summary>
	public PersonAvatarInfomation person = new PersonAvatarInfomation();
	/// <summary>ユニホーム情報</summary>
	public UniformAvatarInfomation uniform = new UniformAvatarInfomation();
	/// <summary>背番号</summary>
	public int number = 1;
	
	public PlayerAvatarInfomation(){}
	
	public override string ToString()
	{
		return Utility.ToDefaultString(this);	
	}
	
	public System.Object Clone()
	{
		var tmp = new PlayerAvatarInfomation();
		tmp.CopyFrom(this);
		return tmp;
	}
	
	/// <summary>
	/// Copies into this object's own person and uniform objects rather than sharing src's;
	/// footballer_id is not copied, so a clone keeps 0.
	/// </summary>
	public void CopyFrom(PlayerAvatarInfomation src)
	{
		person.CopyFrom(src.person);
		uniform.CopyFrom(src.uniform);
		number = src.number;
	}
}
