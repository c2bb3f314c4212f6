/*
 * Registers rows under "league_npc_matches". MakeList gathers, in AllData order, every row whose
 * league_id matches, and returns an empty array rather than null when none do.
 */
using UnityEngine;
using System.Collections.Generic;	//追加

/// <summary>
/// リーグNPCマッチデータ
/// </summary>
public class LeagueNpcMatchDataManager : DataBase.ManagerBase<LeagueNpcMatchDataManager, LeagueNpcMatchData>
{
	public LeagueNpcMatchDataManager() : base("league_npc_matches", 1) { }


	public static LeagueNpcMatchData[] MakeList( int league )
	{
		List<LeagueNpcMatchData> sList = new List<LeagueNpcMatchData>();
		foreach (LeagueNpcMatchData data in LeagueNpcMatchDataManager.AllData)
		{
			if( data.league_id == league )	sList.Add( data );
		}
		return sList.ToArray();
	}
}
