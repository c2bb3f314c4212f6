/*
 * Maps a range of play counts within one gacha award to a reward set. The managers apply a row
 * when the play count lies between play_cnt_start and play_cnt_end, with both ends counted. Each
 * row also carries up to two icons, counts and descriptions for display.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;
using isddb;

[Serializable]
public class GachaAwardItemGroupData : DataBasis
{
	public readonly int id;						// ID
	public readonly int gacha_award_id;			// ガチャ景品ID
	public readonly int play_cnt_start;			// ガチャプレイ数開始
	public readonly int play_cnt_end;			// ガチャプレイ数終了
	public readonly string award_icon1;			// 景品アイコン１(消費)
	public readonly string award_icon2;			// 景品アイコン２
	public readonly int award_count1;			// 景品数１
	public readonly int award_count2;			// 景品数２
	public readonly string award_description1;	// 景品説明１
	public readonly string award_description2;	// 景品説明２

	private GachaAwardItemGroupData() { }

	protected GachaAwardItemGroupData(SerializationInfo info, StreamingContext context) {
		SerializeHelper.Constructor(this, info, context);
	}
}
