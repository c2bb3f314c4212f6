/*
 * Holds TeamTacticsData rows and maps a formation and position role to the actor numbers assigned
 * to that role.
 */
using DataBase;
using System.Collections.Generic;

/// <summary>
/// チームのロール割り当て情報
/// </summary>
public class TeamTacticsDataManager:ManagerBase<TeamTacticsDataManager,TeamTacticsData>
{
	public TeamTacticsDataManager() :base("team_tactics")
	{

    }

	/// <summary>
	/// フォーメーションIDとポジションロールIDから、そのアクター番号の配列を作る
	/// </summary>
	/// <param name="formationID"></param>
	/// <param name="position_roleID"></param>
	/// <returns></returns>
	public static int[] roleActorsNumbers(int formationID, int position_roleID)
	{
		var list = new List<int>();

		foreach (var data in TeamTacticsDataManager.AllData) {
			// A row must match both formation_id and position_role_id. Numbers come out in AllData
			// order, and an empty array means no actor is assigned.
			if (data.formation_id != formationID || data.position_role_id != position_roleID) {
				continue;
			}
			list.Add(data.number);
		}

		return list.ToArray();
	}

}
