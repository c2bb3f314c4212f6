/*
 * Holds one read-only row of friend-match settings: the stamina a match costs and the supporter,
 * game point and EXP rewards for a win, loss or draw. Fields are filled only through the
 * deserialization constructor, which hands them to SerializeHelper.Constructor.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;
using isddb;

[Serializable]
public class FriendMatchData : DataBasis
{
	public readonly int id;						// ID
	public readonly int match_point_cost;		// 1試合消費スタミナ
	public readonly int award_win_supporter_cnt;// 勝利時サポーター報酬数
	public readonly int award_lose_supporter_cnt;// 敗北時サポーター報酬数
	public readonly int award_draw_supporter_cnt;// 引き分け時サポーター報酬数
	public readonly int award_game_point;		// ゲームポイント
	public readonly int award_win_exp;			// 勝利時EXP
	public readonly int award_lose_exp;			// 敗北時EXP
	public readonly int award_draw_exp;			// 引き分け時EXP

	private FriendMatchData() { }
	protected FriendMatchData(SerializationInfo info, StreamingContext context) {
		SerializeHelper.Constructor(this, info, context);
	}
}
