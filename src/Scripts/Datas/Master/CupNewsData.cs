/*
 * Holds one cup news row with its text, links, area and display period. Dates are kept as strings
 * and parsed when checked.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>マスタデータ</summary>
[Serializable]
public class CupNewsData : DataBase.DataBasis
{
	public readonly int id;						//cup_news.id
	public readonly string time;				//時間
	public readonly int exhibition_group_id;	//エリア（1～14が島(15は東京　16は福岡)　開催期間判定にはこの値で判定してください）
	public readonly string text;				//文言
	public readonly string url_news;			//ニュースURL
	public readonly string url_awards;			//表彰URL
	public readonly string url_schedules;		//開催予定URL
	/// <summary>
	/// Must be parseable by DateTime.Parse, since GetData parses start_at and end_at for every row
	/// it checks. A row is active from start_at inclusive until end_at exclusive.
	/// </summary>
	public readonly string start_at;			//開始日時
	public readonly string end_at;				//終了日時

	/// <summary>デシリアライズ用のprivateコンストラクタ</summary>
	private CupNewsData()
	{
	}

	/// <summary>デシリアライズ用のprotectedコンストラクタ</summary>
	protected CupNewsData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
