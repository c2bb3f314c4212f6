/*
 * Stores a uniform's player type, the id and colour id of each garment, and the number id, and
 * copies them as one unit. The player-type constructor sets only player_type and leaves every
 * other id at 0. Clone starts from the parameterless constructor and fills all twelve fields
 * through CopyFrom.
 */
using System;
using UnityEngine;
using JsonFormatterPlus;

/// <summary>
/// ユニホーム構成情報
/// </summary>
[JsonSerializable]
public class UniformAvatarInfomation : ICloneable
{
	/// <summary>ポジションタイプ</summary>
	public PlayerAvatarType player_type;
	/// <summary>シャツ</summary>
	public int shirt_id;
	/// <summary>シャツ色</summary>
	public int shirt_color_id;
	/// <summary>ズボン</summary>
	public int pants_id;
	/// <summary>ズボン色</summary>
	public int pants_color_id;
	/// <summary>ソックス</summary>
	public int socks_id;
	/// <summary>ソックス色</summary>
	public int socks_color_id;
	/// <summary>シューズ</summary>
	public int shoes_id;
	/// <summary>シューズ色</summary>
	public int shoes_color_id;
	/// <summary>手袋</summary>
	public int gloves_id;
	/// <summary>手袋色</summary>
	public int gloves_color_id;
	/// <summary>背番号</summary>
	public int number_id;
	
	public UniformAvatarInfomation(){}
	
	public UniformAvatarInfomation(PlayerAvatarType player)
	{
		player_type = player;
	}
	
	public override string ToString()
	{
		return Utility.ToDefaultString(this);	
	}
	
	public System.Object Clone()
	{
		var tmp = new UniformAvatarInfomation();
		tmp.CopyFrom(this);
		return tmp;
	}
	
	/// <summary>
	/// Copies all twelve fields in place, so the target object keeps its identity and any
	/// references to it see the new values.
	/// </summary>
	public void CopyFrom(UniformAvatarInfomation src)
	{
		player_type = src.player_type;
		shirt_id = src.shirt_id;
		shirt_color_id = src.shirt_color_id;
		pants_id = src.pants_id;
		pants_color_id = src.pants_color_id;
		socks_id = src.socks_id;
		socks_color_id = src.socks_color_id;
		shoes_id = src.shoes_id;
		shoes_color_id = src.shoes_color_id;
		gloves_id = src.gloves_id;
		gloves_color_id = src.gloves_color_id;
		number_id = src.number_id;
	}
}
