/*
 * Builds emblem lists in three ways: from given ids, from rows whose condition is initial
 * acquisition for club creation, or by finding the emblem linked to an item.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>マスタデータ管理</summary>
public class EmblemDataManager : DataBase.ManagerBase<EmblemDataManager,EmblemData>
{
	public EmblemDataManager() : base( "emblems" )
	{
	}

	public static EmblemData[] MakeList( List<int> emblems )
	{
		// Keeps the input order and any duplicate ids, adding whatever Get returns for each id.
		// The id list itself must not be null.
		List<EmblemData> list = new List<EmblemData>();
		foreach( int id in emblems ){
			EmblemData data = EmblemDataManager.Get( id );
			list.Add( data );
		}
		return list.ToArray();
	}

	public static EmblemData[] MakeListForCreateClub()
	{
		List<EmblemData> list = new List<EmblemData>();
		foreach( EmblemData data in AllData ){
			if( data.condition_id == EmblemConditionId.Initial ){	// 初期取得
				list.Add( data );
			}
		}
		return list.ToArray();
	}

	public static EmblemData GetData( ItemData _data )
	{
		// Matches the emblem's item_id against the item's id. A null item, or no matching emblem,
		// gives null.
		if( _data != null )	
		{
			foreach( EmblemData data in AllData )
			{
				if( data.item_id == _data.id )
				{
					return data;
				}
			}
		}
		return null;
	}
}
