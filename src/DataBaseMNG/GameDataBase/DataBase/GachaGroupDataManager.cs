/*
 * Query helpers over gacha group rows. They list all groups except given ids, sorted by sort, or
 * list groups by category. They also pick a single group by id or by category. Single lookups
 * return the first match in AllData order, or null or 0 when none matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DataBase;
using System.Linq;
using isddb;
public class GachaGroupDataManager : ManagerBase<GachaGroupDataManager, GachaGroupData>
{
	public GachaGroupDataManager() : base("gacha_groups") {
	}
	public static GachaGroupData[] MakeList(int[] exceptIds)
	{
		var list = new List<GachaGroupData>();
		foreach (GachaGroupData data in AllData)
		{
			var isContinue = false;
			// Each row is checked against every excluded id, so an empty exceptIds keeps all rows.
			foreach (int exceptId in exceptIds)
			{
				if (data.id == exceptId)
				{
					isContinue = true;
					break;
				}
			}
			if (isContinue) continue;

			list.Add(data);
		}

		// 並び順でソート
		list.Sort(delegate(GachaGroupData a, GachaGroupData b) {
			// Sorts by the sort value, smallest first. List.Sort is not stable, so groups with
			// equal sort values have no fixed order.
			return a.sort - b.sort;
		});

		return list.ToArray();
	}

	public static GachaGroupData[] MakeListByCategoryId(int categoryId)
	{
		GachaGroupData[] result = AllData
			.Where(dto => dto.category_id == categoryId)
			.ToArray();
		return result;
	}

	// 11人ガチャ取得
	public static int GetElevenGachaId()
	{
		foreach(GachaGroupData data in AllData)
		{
			// Returns the id of the first category-3 group, or 0 when there is none.
			if(data.category_id == 3) return data.id;
		}
		
		return 0;
	}

	/////////////////////////////////////////////////////////
	/// @brief ガチャグループID指定してデータを取得
	/// @param id ガチャグループID
	/////////////////////////////////////////////////////////
	public static GachaGroupData GetGachaGroupDataWithGroupId(int id)
	{
		foreach(GachaGroupData data in AllData)
		{
			if(data.id == id) return (data);
		}
		
		return null;
	}

	/////////////////////////////////////////////////////////
	/// @brief カテゴリ指定してデータ取得
	/// @param category_id カテゴリ
	/////////////////////////////////////////////////////////
	public static GachaGroupData GetDataFromCategory(int category_id)
	{
		foreach(GachaGroupData data in AllData)
		{
			if(data.category_id == category_id) return (data);
		}

		return (null);
	}


}
