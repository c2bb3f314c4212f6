/*
 * One individual training level: the footballer level it requires, its training and game point
 * costs, its time limit, ball speed, the number of balls and bombs fired, and the EXP added for
 * each save.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;
using isddb;

[Serializable]
public class IndividualTrainingData : DataBasis
{
	public readonly int id;	// ID
	public readonly int footballer_level;		// 要求選手レベル
	public readonly int training_point;		// 消費トレーニングポイント
	public readonly int game_point;		// 消費ゲームポイント
	public readonly int timelimit;		// プレイ可能時間
	public readonly int speed;		// ボールスピード
	public readonly int ball_cnt;		// 発射ボール数
	public readonly int bomb_cnt;		// 発射ボム数
	public readonly float exp_per_save;		// １セーブあたりの加算経験値

	private IndividualTrainingData() { }

	protected IndividualTrainingData(SerializationInfo info, StreamingContext context) {
		SerializeHelper.Constructor(this, info, context);
	}
}
