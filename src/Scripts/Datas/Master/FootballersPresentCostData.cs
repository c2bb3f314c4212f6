/*
 * Holds the send and receive costs and the sale price for presenting a footballer, keyed by
 * footballer type and rarity. FootballersPresentCostDataManager throws when a pair has no row.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>マスタデータ</summary>
[Serializable]
public class FootballersPresentCostData : DataBase.DataBasis
{
	public readonly int id;					//footballers_present_cost.id
	public readonly int footballer_type;	//選手のタイプ(1:フットボーラー, 2:ロケテフットボーラー, 4:ジーノ)
	public readonly int send_cost;			//送信コスト
	public readonly int receive_cost;		//受信コスト
	public readonly int rarity_id;			//レアリティID
	public readonly int present_sale_price;	//売却値段

	/// <summary>デシリアライズ用のprivateコンストラクタ</summary>
	private FootballersPresentCostData()
	{
	}

	/// <summary>デシリアライズ用のprotectedコンストラクタ</summary>
	protected FootballersPresentCostData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
