/*
 * Describes one gacha award campaign: the gacha group it belongs to, the display group that gates
 * it, whether its rewards loop or run once, and a start and end time kept as strings that callers
 * parse.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;
using isddb;

[Serializable]
public class GachaAwardData : DataBasis
{
	public enum AwardType
	{
		NONE = 0,
		Loop,			// ループ
		Normal,			// 通常
	}

	public readonly int id;						// ID
	public readonly int campaign_exhibition_group_id;// 開催グループ(※キャンペーン端末表示グループなので注意！)
	public readonly int gacha_group_id;			// ガチャグループID
	public readonly GachaAwardData.AwardType award_type;	// 景品タイプ
	public readonly string start_at;			// 開始日時
	public readonly string end_at;				// 終了日時
	
	private GachaAwardData() { }
	protected GachaAwardData(SerializationInfo info, StreamingContext context) {
		SerializeHelper.Constructor(this, info, context);
	}
}
