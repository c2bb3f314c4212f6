/*
 * Holds a formation's ten position bonuses and twenty-five shot-order entries as separate
 * read-only fields. After setup, it copies them into two arrays for indexed access. The arrays are
 * marked NonSerialized and are set only in AfterSetup, so they are null on a row that has not been
 * through it.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>フォーメーションのマスタデータ</summary>
[Serializable]
public class FormationData : DataBase.DataBasis
{
	public readonly int id;				//フォーメーションID
	public readonly string name;		//フォーメーション名
	public readonly int position_bonus_1;	//ポジション序列１位のボーナス
	public readonly int position_bonus_2;	//ポジション序列２位のボーナス
	public readonly int position_bonus_3;	//ポジション序列３位のボーナス
	public readonly int position_bonus_4;	//ポジション序列４位のボーナス
	public readonly int position_bonus_5;	//ポジション序列５位のボーナス
	public readonly int position_bonus_6;	//ポジション序列６位のボーナス
	public readonly int position_bonus_7;	//ポジション序列７位のボーナス
	public readonly int position_bonus_8;	//ポジション序列８位のボーナス
	public readonly int position_bonus_9;	//ポジション序列９位のボーナス
	public readonly int position_bonus_10;	//ポジション序列10位のボーナス
	public readonly int finish_priority_1;	//シュート順１位
	public readonly int finish_priority_2;	//シュート順２位
	public readonly int finish_priority_3;	//シュート順３位
	public readonly int finish_priority_4;	//シュート順４位
	public readonly int finish_priority_5;	//シュート順５位
	public readonly int finish_priority_6;	//シュート順６位
	public readonly int finish_priority_7;	//シュート順７位
	public readonly int finish_priority_8;	//シュート順８位
	public readonly int finish_priority_9;	//シュート順９位
	public readonly int finish_priority_10;	//シュート順10位
	public readonly int finish_priority_11;	//シュート順11位
	public readonly int finish_priority_12;	//シュート順12位
	public readonly int finish_priority_13;	//シュート順13位
	public readonly int finish_priority_14;	//シュート順14位
	public readonly int finish_priority_15;	//シュート順15位
	public readonly int finish_priority_16;	//シュート順16位
	public readonly int finish_priority_17;	//シュート順17位
	public readonly int finish_priority_18;	//シュート順18位
	public readonly int finish_priority_19;	//シュート順19位
	public readonly int finish_priority_20;	//シュート順20位
	public readonly int finish_priority_21;	//シュート順21位
	public readonly int finish_priority_22;	//シュート順22位
	public readonly int finish_priority_23;	//シュート順23位
	public readonly int finish_priority_24;	//シュート順24位
	public readonly int finish_priority_25;	//シュート順25位

	/// <summary>
	/// Index 0 holds position_bonus_1, so position n is at index n - 1, and the length is 10.
	/// </summary>
	[NonSerialized]public int[] position_bonus;	// ポジション序列のボーナス
	/// <summary>
	/// Holds 25 entries, from finish_priority_1 at index 0 through finish_priority_25 at index 24.
	/// </summary>
	[NonSerialized]public int[] finish_priority;// シュート順

	/// <summary>デシリアライズ用のprivateコンストラクタ</summary>
	private FormationData()
	{
	}

	/// <summary>デシリアライズ用のprotectedコンストラクタ</summary>
	protected FormationData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}

	/// <summary>
	/// Builds new arrays from the current field values each time it runs. The order in the
	/// initializers fixes the indices, so any new numbered field must be placed at its matching
	/// position here.
	/// </summary>
	public override void AfterSetup ()
	{
		position_bonus = new int[] {
			position_bonus_1,	position_bonus_2,	position_bonus_3,	position_bonus_4,	position_bonus_5,
			position_bonus_6,	position_bonus_7,	position_bonus_8,	position_bonus_9,	position_bonus_10
		};
		finish_priority = new int[] {
			finish_priority_1,	finish_priority_2,	finish_priority_3,	finish_priority_4,	finish_priority_5,
			finish_priority_6,	finish_priority_7,	finish_priority_8,	finish_priority_9,	finish_priority_10,
			finish_priority_11,	finish_priority_12,	finish_priority_13,	finish_priority_14,	finish_priority_15,
			finish_priority_16,	finish_priority_17,	finish_priority_18,	finish_priority_19,	finish_priority_20,
			finish_priority_21,	finish_priority_22,	finish_priority_23,	finish_priority_24,	finish_priority_25
		};
	}
}
