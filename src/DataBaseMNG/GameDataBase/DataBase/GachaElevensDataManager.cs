/*
 * Looks up an eleven-gacha row by scanning AllData for a matching id. Returns the first match, or
 * null when there is none.
 */
using UnityEngine;
using DataBase;
using isddb;

public class GachaElevensDataManager : ManagerBase<GachaElevensDataManager, GachaElevensData>
{
	public GachaElevensDataManager() : base("gacha_elevens") {
	}

	public static GachaElevensData GetGachaElevensData(int id)
	{
		foreach(GachaElevensData data in AllData)
		{
			if(data.id == id) return data;
		}

		return null;
	}
}
