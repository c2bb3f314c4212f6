/*
 * Stores the ids of a person avatar's face and body parts and copies them field by field. Clone
 * creates a new instance and fills it through CopyFrom, so a clone and its source can then change
 * independently.
 */
using System;
using UnityEngine;
using JsonFormatterPlus;

/// <summary>
/// 顔構成情報
/// </summary>
[JsonSerializable]
public class PersonAvatarInfomation : ICloneable
{
	/// <summary>肌色</summary>
	public int skin_id;
	/// <summary>髪型</summary>
	public int hair_shape_id;
	/// <summary>髪色</summary>
	public int hair_color_id;
	/// <summary>髪質感</summary>
	public int hair_texture_id;
	/// <summary>輪郭</summary>
	public int face_shape_id;
	/// <summary>輪郭統合番号</summary>
	[JsonNonSerialized]
	public int face_all_id;
	/// <summary>鼻形</summary>
	[JsonNonSerialized]
	public int nose_shape_id;
	/// <summary>しわ</summary>
	public int wrinkle_id;
	/// <summary>目</summary>
	public int eye_id;
	/// <summary>眉</summary>
	public int eyebrow_id;
	/// <summary>口</summary>
	public int mouth_id;
	/// <summary>髭</summary>
	public int beard_id;
	/// <summary>身体</summary>
	public int body_id;
	
	public PersonAvatarInfomation(){}
	
	public override string ToString()
	{
		return Utility.ToDefaultString(this);	
	}
	
	public System.Object Clone()
	{
		var tmp = new PersonAvatarInfomation();
		tmp.CopyFrom(this);
		return tmp;
	}
	
	/// <summary>
	/// Copies all thirteen ids, including face_all_id and nose_shape_id; those two are left out of
	/// JSON but are still carried over by Clone and CopyFrom.
	/// </summary>
	public void CopyFrom(PersonAvatarInfomation src)
	{
		skin_id = src.skin_id;
		hair_shape_id = src.hair_shape_id;
		hair_color_id = src.hair_color_id;
		hair_texture_id = src.hair_texture_id;
		face_shape_id = src.face_shape_id;
		face_all_id = src.face_all_id;
		nose_shape_id = src.nose_shape_id;
		wrinkle_id = src.wrinkle_id;
		eye_id = src.eye_id;
		eyebrow_id = src.eyebrow_id;
		mouth_id = src.mouth_id;
		beard_id = src.beard_id;
		body_id = src.body_id;
	}
}
