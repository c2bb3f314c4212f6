/*
 * Finds the present cost row for a footballer type and a rarity.
 */
using UnityEngine;
using System;

/// <summary>マスタデータ管理</summary>
public class FootballersPresentCostDataManager : DataBase.ManagerBase<FootballersPresentCostDataManager,FootballersPresentCostData>
{
	public FootballersPresentCostDataManager() : base( "footballers_present_cost" )
	{
	}

	/// <summary>適切なデータを返す</summary>
	public static FootballersPresentCostData Get( int footballer_type, int rarity_id )
	{
		// Returns the first row matching both keys. When none does it throws instead of returning
		// null, so an unknown type and rarity pair stops the caller.
		foreach( FootballersPresentCostData data in AllData ){
			if( data.footballer_type == footballer_type && data.rarity_id == rarity_id ){
				return data;
			}
		}
		throw new Exception("not found data. type=" + footballer_type + " rarity_id=" + rarity_id );
	}
}
