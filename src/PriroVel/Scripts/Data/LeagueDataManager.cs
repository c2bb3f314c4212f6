/*
 * Registers LeagueData rows under "leagues" and adds no lookups of its own.
 */
using UnityEngine;
using System.Collections.Generic;	//追加

/// <summary>
/// リーグデータ
/// </summary>
public class LeagueDataManager : DataBase.ManagerBase< LeagueDataManager, LeagueData>
{
	public LeagueDataManager() : base("leagues", 1) { }
}
