/*
 * Returns the slot rows of one gacha group, ordered by id from smallest to largest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataBase;
using System.Linq;
using isddb;

public class GachaSlotDataManager : ManagerBase<GachaSlotDataManager, GachaSlotData>
{
	public GachaSlotDataManager() : base("master_gacha_slots") {
	}

  	// マスタデータ
	public static GachaSlotData[] MakeList(int gachaGroupId)
	{
		IEnumerable<GachaSlotData> awmData = AllData
			.Where(dto => dto.gacha_group_id == gachaGroupId);
		// OrderBy is stable and ToArray yields a new array. An unknown group gives an empty array.
		GachaSlotData[] awmDataArray = awmData
			.OrderBy(dto => dto.id)
			.ToArray();
		return awmDataArray;
	}
}
