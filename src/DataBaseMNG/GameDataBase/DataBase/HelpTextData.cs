/*
 * One block of a help page, grouped by help_id. Depending on type, it holds text, an image name or
 * a blank gap measured in lines.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;
using isddb;

[Serializable]
public class HelpTextData : DataBasis
{
	public enum TYPE
	{
		NONE = 0,
		TEXT,	// テキスト
		IMAGE,	// 画像
		SPACE,	// 空きスペース
	}


	public static readonly string IMAGE_PATH = "Help/";

	public readonly int id;			// ID
	public readonly int help_id;		// help_id
	public readonly HelpTextData.TYPE type;
	public readonly string text;		// テキスト
	public readonly string image;	// 画像
	public readonly int space;		// 空きスぺース量（※行数）

	private HelpTextData() { }
	protected HelpTextData(SerializationInfo info, StreamingContext context) {
		SerializeHelper.Constructor(this, info, context);
	}
	
}
