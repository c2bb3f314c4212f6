/*
 * Registers award rows under "league_awards". MakeList returns, as a new array in AllData order,
 * every row whose award_id equals the given value, or an empty array when none match.
 */
using UnityEngine;
using System.Collections.Generic;	//追加

/// <summary>
/// リーグ報酬データ
/// </summary>
public class LeagueAwardDataManager : DataBase.ManagerBase<LeagueAwardDataManager, LeagueAwardData>
{
	public LeagueAwardDataManager() : base("league_awards", 1) { }

	public static LeagueAwardData[] MakeList( int league )
	{
		List<LeagueAwardData> sList = new List<LeagueAwardData>();
		foreach (LeagueAwardData data in LeagueAwardDataManager.AllData)
		{
			if( data.award_id == league )	sList.Add( data );
		}
		return sList.ToArray();
	}
}
