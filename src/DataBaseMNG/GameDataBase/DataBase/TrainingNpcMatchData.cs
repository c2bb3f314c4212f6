/*
 * Read-only master row that links a tactical training to an NPC club with an appearance rate;
 * SerializeHelper fills the fields in the serialization constructor.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// 練習試合の対戦NPCデータ
/// </summary>
[Serializable]
public class TrainingNpcMatchData : DataBasis
{
	public readonly int id;						// ID
	public readonly int tactical_training_id;	// 戦術練習ID
	public readonly int npc_club_id;			// NPCクラブID
	public readonly int possibility;			// 出現率

	private TrainingNpcMatchData() { }
	protected TrainingNpcMatchData(SerializationInfo info, StreamingContext context) {
		SerializeHelper.Constructor(this, info, context);
	}
}
