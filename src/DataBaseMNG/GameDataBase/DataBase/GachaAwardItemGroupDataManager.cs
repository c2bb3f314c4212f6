/*
 * Works out which reward set applies at a given play count of a gacha award, and which one comes
 * next. Every lookup scans AllData for rows with a matching gacha_award_id. The award's maximum
 * play count is the largest play_cnt_end among those rows. The next-reward search uses that
 * maximum to wrap loop awards back to 1 or to stop normal awards. Reward contents come from
 * GachaAwardItemDataManager by the group row's id.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DataBase;
using isddb;

public class GachaAwardItemGroupDataManager : ManagerBase<GachaAwardItemGroupDataManager, GachaAwardItemGroupData>
{
    public GachaAwardItemGroupDataManager() : base("master_gacha_award_item_groups") {
    }

	/////////////////////////////////////////////////////////
	/// @brief ガチャ景品グループデータ取得
	/// @param award_id ガチャ景品ID
	/// @param play_cnt プレイ数
	/////////////////////////////////////////////////////////
	public static GachaAwardItemGroupData GetGachaAwardItemGroupData(int award_id, int play_cnt)
	{
		foreach(GachaAwardItemGroupData data in AllData)
		{
			// Both ends of the range count as inside. When ranges overlap, the first row in
			// AllData order is returned.
			if(data.gacha_award_id == award_id && play_cnt >= data.play_cnt_start && play_cnt <= data.play_cnt_end)
			{
				return (data);
			}
		}
		
		return null;
	}

	/////////////////////////////////////////////////////////
	/// @brief ガチャ景品グループIDから次のガチャ景品グループデータ取得
	/// @param award_id ガチャ景品ID
	/// @param current_play_cnt 現在のプレイ数
	/// @return 次の獲得景品IDが返却される。存在しない場合は0
	/////////////////////////////////////////////////////////
	public static int GetNextGachaAwardItemGroupID(int award_id, int current_play_cnt)
	{
		int ret = 0;
		GachaAwardData awardData = GachaAwardDataManager.Get(award_id);

		if(awardData != null)
		{
			// 次プレイ数
			int nextPlayCount = current_play_cnt + 1;
			// 最大プレイ数
			int maxPlayCount = GetGachaAwardMaxCount(award_id);

			// ループガチャ？
			if(awardData.award_type == GachaAwardData.AwardType.Loop)
			{
				// Loop awards wrap around. With a maximum of 10, a current count of 10 gives 1 and
				// a current count of 3 gives 4.
				nextPlayCount = (current_play_cnt % maxPlayCount) + 1;
			}
			else if(nextPlayCount > maxPlayCount)
			{
				// A normal award that is past its last counted play has no next reward.
				return (0);
			}

			// ループガチャは次の景品確定
			int nearNum = int.MaxValue;

			foreach(GachaAwardItemGroupData data in AllData)
			{
				if(data.gacha_award_id == award_id)
				{
					if(nextPlayCount >= data.play_cnt_start && nextPlayCount <= data.play_cnt_end)
					{
						// A range that contains the next play is returned at once, ahead of any
						// nearer-start candidate already seen.
						return (data.id);
					}
					else if(nextPlayCount < data.play_cnt_start && nearNum > (data.play_cnt_start - nextPlayCount))
					{
						// Example: for next play 4 with ranges 1-3 and 6-8, the gap is 2 and the
						// 6-8 row is returned. If no later range exists, ret stays 0.
						nearNum = data.play_cnt_start - nextPlayCount;
						ret = data.id;
					}
				}
			}
		}
		
		return (ret);
	}

	/////////////////////////////////////////////////////////
	/// @brief ガチャ景品グループ１セット分のデータ取得
	/// @param award_id ガチャ景品ID
	/// @param play_cnt プレイ数
	/////////////////////////////////////////////////////////
	public static List<GachaAwardItemData> GetGachaAwardItemList(int award_id, int play_cnt)
	{
		// Returns null when no range covers play_cnt. Returns an empty list when the range exists
		// but has no reward entries.
		GachaAwardItemGroupData data = GetGachaAwardItemGroupData(award_id, play_cnt);

		if(data != null) return(GachaAwardItemDataManager.GetGachaAwardItemList(data.id));

		return (null);
	}

	/////////////////////////////////////////////////////////
	/// @brief 指定したガチャ景品ID内の最大プレイ回数取得
	/// @param award_id ガチャ景品ID
	/// @return 最大プレイ回数
	/////////////////////////////////////////////////////////
	public static int GetGachaAwardMaxCount(int award_id)
	{
		// Starting from 0 means an award with no rows reports 0.
		int max_num = 0;

		foreach(GachaAwardItemGroupData data in AllData)
		{
			if(data.gacha_award_id == award_id && data.play_cnt_end > max_num)
			{
				max_num = data.play_cnt_end;
			}
		}

		return (max_num);
	}

	/////////////////////////////////////////////////////////
	/// @brief 獲得景品報酬グループから、次の景品を獲得する報酬データ取得
	/// @param id ガチャ景品報酬グループID
	/// @return ガチャ景品報酬データ
	/////////////////////////////////////////////////////////
	public static GachaAwardData GetGachaAwardData(int id)
	{
		// Goes from a reward-set row back to its parent award. Returns null if either row is
		// missing.
		GachaAwardItemGroupData data = GachaAwardItemGroupDataManager.Get(id);

		if(data != null)
		{
			return(GachaAwardDataManager.Get(data.gacha_award_id));
		}

		return (null);
	}

	/////////////////////////////////////////////////////////
	/// @brief ガチャ景品グループ１セットのデータのリストを配列形式に変換して取得
	/// @param award_id ガチャ景品ID
	/// @return ガチャ景品グループ
	/////////////////////////////////////////////////////////
	public static GachaAwardItemGroupData[] GetArray(int award_id)
	{
		List<GachaAwardItemGroupData> temp = new List<GachaAwardItemGroupData>();

		foreach(GachaAwardItemGroupData data in AllData)
		{
			if(data.gacha_award_id == award_id)
			{
				temp.Add(data);
			}
		}

		// Sorts by play_cnt_start, smallest first, so callers get ranges in play order whatever
		// the AllData order is.
		if(temp.Count > 1)
		{
			temp.Sort(delegate(GachaAwardItemGroupData a, GachaAwardItemGroupData b)
					  {
						  return a.play_cnt_start - b.play_cnt_start;
					  });
		}

		return (temp.ToArray());
	}

	/////////////////////////////////////////////////////////
	/// @brief 指定したガチャ景品ID内のプレイ回数を配列形式で取得
	/// @param award_id ガチャ景品ID
	/// @return プレイ回数の配列
	/////////////////////////////////////////////////////////
	public static int[] GetCountArray(int award_id)
	{
		List<int> temp = new List<int>();
		
		foreach(GachaAwardItemGroupData data in AllData)
		{
			if(data.gacha_award_id == award_id)
			{
				// Expands each range into every count it covers, so ranges 1-3 and 5-5 give 1, 2,
				// 3, 5. Overlapping ranges produce repeated counts.
				for(int i = data.play_cnt_start; i <= data.play_cnt_end; i++)
				{
					temp.Add(i);
				}
			}
		}

		if(temp.Count > 1)
		{
			temp.Sort(delegate(int a, int b)
					  {
						  return a - b;
					  });
		}

		return (temp.ToArray());
	}
}
