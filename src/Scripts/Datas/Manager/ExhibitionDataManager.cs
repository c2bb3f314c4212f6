/*
 * Lists the exhibitions that belong to a domain.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>マスタデータ管理</summary>
public class ExhibitionDataManager : DataBase.ManagerBase<ExhibitionDataManager,ExhibitionData>
{
	public ExhibitionDataManager() : base( "master_exhibitions" )
	{
	}

	//ドメインに対して開催地リストを返す
	public static ExhibitionData[] GetArray( int domain_id )
	{
		// Keeps AllData order. A domain with no rows gives an empty array, which
		// CupNewsDataManager then treats as having no news.
		List<ExhibitionData> list = new List<ExhibitionData>();
		foreach( ExhibitionData data in AllData ){
			if( data.domain_id == domain_id ){
				list.Add( data );
			}
		}
		return list.ToArray();
	}
}
