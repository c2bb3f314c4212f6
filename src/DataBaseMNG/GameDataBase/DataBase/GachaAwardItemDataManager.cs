/*
 * Collects every reward entry that belongs to one award item group, which together make up a
 * single reward set.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;
using isddb;

public class GachaAwardItemDataManager : ManagerBase<GachaAwardItemDataManager, GachaAwardItemData>
{
    public GachaAwardItemDataManager() : base("master_gacha_award_items") {
    }

	/////////////////////////////////////////////////////////
	/// @brief 報酬１セットのデータリスト取得
	/// @param group_id 報酬セットグループID
	/////////////////////////////////////////////////////////
	public static List<GachaAwardItemData> GetGachaAwardItemList(int group_id)
	{
		// Returns a new list in AllData order. An unknown group gives an empty list, never null.
		List<GachaAwardItemData> ret = new List<GachaAwardItemData>();

		foreach(GachaAwardItemData data in AllData)
		{
			if(data.gacha_award_item_group_id == group_id) ret.Add(data);
		}
		
		return ret;
	}
}
