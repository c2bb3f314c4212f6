/*
 * Finds a constant by exact, case-sensitive name and returns the first match or null. The
 * constructor passes extra arguments to ManagerBase.
 */
using UnityEngine;
using DataBase;
using isddb;

public class GameConstantDataManager : ManagerBase<GameConstantDataManager, GameConstantData>
{
	public GameConstantDataManager() : base("game_constants", 1, "name") {
    }

	// 定数取得
	public static GameConstantData GetConstantData(string name)
	{
		foreach(GameConstantData data in AllData)
		{
			if(data.name == name) return data;
		}
		return null;
	}
}
