/*
 * Holds one praise text for a phase number and an inclusive range of ranks.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>マスタデータ</summary>
[Serializable]
public class CupPraiseTextsData : DataBase.DataBasis
{
	public readonly int id;						//cup_praise_texts.id
	public readonly int phase_number;			//フェーズ番号
	/// <summary>
	/// Both bounds are inclusive. A row with 2 and 4 is picked for ranks 2, 3 and 4 when its phase
	/// number matches.
	/// </summary>
	public readonly int rank_start;				//順位下限
	public readonly int rank_end;				//順位上限
	public readonly string text;				//文言

	/// <summary>デシリアライズ用のprivateコンストラクタ</summary>
	private CupPraiseTextsData()
	{
	}

	/// <summary>デシリアライズ用のprotectedコンストラクタ</summary>
	protected CupPraiseTextsData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
