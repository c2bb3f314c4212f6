/*
 * Builds the list of footballers that can come out of one gacha group, or out of two groups
 * merged. For each group it asks CampaginSchedulesDataManager whether the campaign weight applies.
 * It keeps only rows whose applicable weight (weight_campaign or weight) is positive. It keeps
 * just the first such row for each pc_footballer_id, in AllData order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DataBase;
using isddb;

public class GachaDataManager : ManagerBase<GachaDataManager, GachaData>
{
	public GachaDataManager() : base("gachas") {
	}


	/////////////////////////////////////////////////////////
	/// @brief ガチャデータリストリスト生成
	/// @param groupId ガチャグループID
	/////////////////////////////////////////////////////////
	public static GachaData[] MakeList(int groupId, Boolean IsWeightCheck = false)
	{
		bool IsWeightUP = CampaginSchedulesDataManager.IsGachaWeightUp(groupId);
  		var list = new List<GachaData>();
		var IdList = new List<int>();
		foreach(GachaData data in AllData)
		{
  			if(data.gacha_group_id != groupId) continue;
			
			if(IsWeightUP)
			{
				// キャンペーンガチャウェイトチェック
				if(data.weight_campaign <= 0) continue;
			}
			else
			{
				// 通常ガチャウェイトチェック
				if(data.weight <= 0) continue;
			}
			
			// 同じ選手がいたら追加しない
			int pcid = data.pc_footballer_id;
			// When a footballer appears more than once, only its first qualifying row is kept, so
			// that row's weights are the ones callers see.
			if(IdList.IndexOf(pcid) != -1) continue;
			IdList.Add(pcid);
			
  			list.Add(data);
  		}
		
		IdList.Clear();
		IdList = null;
  		return list.ToArray();
    }


	/////////////////////////////////////////////////////////
	/// @brief ガチャデータ２個合体リストリスト生成
	/// @param groupId ガチャグループID
	/// @param groupId2 もう一つのガチャグループID
	/////////////////////////////////////////////////////////
	public static GachaData[] MakeList2(int groupId, int groupId2, Boolean IsWeightCheck = false)
	{
		// Each group decides campaign weighting on its own, so the first group may use
		// weight_campaign while the second uses weight.
		bool IsWeightUP = CampaginSchedulesDataManager.IsGachaWeightUp(groupId);
		bool IsWeightUP2 = CampaginSchedulesDataManager.IsGachaWeightUp(groupId2);
  		var list = new List<GachaData>();
		var IdList = new List<int>();
		foreach(GachaData data in AllData)
		{
  			if(data.gacha_group_id != groupId) continue;
		
			if(IsWeightUP)
			{
				// キャンペーンガチャウェイトチェック
				if(data.weight_campaign <= 0) continue;
			}
			else
			{
				// 通常ガチャウェイトチェック
				if(data.weight <= 0) continue;
			}

			// 同じ選手がいたら追加しない
			int pcid = data.pc_footballer_id;
			if(IdList.IndexOf(pcid) != -1) continue;
			IdList.Add(pcid);

  			list.Add(data);
  		}
		
		// IdList carries over from the first pass. A footballer already taken from groupId is
		// therefore skipped in groupId2, and the first group's row wins.
		foreach(GachaData data in AllData)
		{
  			if(data.gacha_group_id != groupId2) continue;
  			
			if(IsWeightUP2)
			{
				// キャンペーンガチャウェイトチェック
				if(data.weight_campaign <= 0) continue;
			}
			else
			{
				// 通常ガチャウェイトチェック
				if(data.weight <= 0) continue;
			}

			// 同じ選手がいたら追加しない
			int pcid = data.pc_footballer_id;
			if(IdList.IndexOf(pcid) != -1) continue;
			IdList.Add(pcid);

  			list.Add(data);
		}

		IdList.Clear();
		IdList = null;

  		return list.ToArray();
	}
}
