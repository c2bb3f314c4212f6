/*
 * Finds the award row that is active at a given local time, either by gacha group or by gacha
 * category through GachaGroupDataManager. Both lookups read the user's domain_id, using 0 when no
 * user is loaded. A row must pass CampaignExhibitionDataManager.IsEnable for its display group.
 * Its start_at and end_at are then parsed with DateTime.Parse, and the window's start counts as
 * inside while its end does not. The first matching row in AllData order wins, and null means none
 * matched.
 */
using UnityEngine;
using System;
using DataBase;
using isddb;

public class GachaAwardDataManager : ManagerBase<GachaAwardDataManager, GachaAwardData>
{
    public GachaAwardDataManager() : base("master_gacha_awards") {
    }

	/////////////////////////////////////////////////////////
	/// @brief 指定したガチャグループの有効な景品取得
	/// @param gacha_group_id ガチャグループID
	/// @param date 取得判定するローカル時刻
	/////////////////////////////////////////////////////////
	public static GachaAwardData GetGachaAwardData(int gacha_group_id, DateTime date)
	{
		int domain_id = 0;
		UserData userdata = GameStateManager.UserData.Value;
		if(userdata != null) domain_id = userdata.domain_id;

		foreach(GachaAwardData data in AllData)
		{
			if(data.gacha_group_id == gacha_group_id && CampaignExhibitionDataManager.IsEnable(data.campaign_exhibition_group_id, domain_id))
			{
				TimeSpan t1 = date - DateTime.Parse(data.start_at);
				TimeSpan t2 = DateTime.Parse(data.end_at) - date;

				// Example: with start 10:00 and end 12:00, a date of 10:00 gives t1 = 0 and is
				// accepted, while a date of 12:00 gives t2 = 0 and is rejected.
				if(t1.TotalSeconds >= 0 && t2.TotalSeconds > 0) return (data);
			}
		}

		return null;
	}

	/////////////////////////////////////////////////////////
	/// @brief 指定したガチャカテゴリの有効な景品取得
	/// @param gacha_category_id ガチャカテゴリID
	/// @param date 取得判定するローカル時刻
	/////////////////////////////////////////////////////////
	public static GachaAwardData GetGachaAwardDataFromCategory(int gacha_category_id, DateTime date)
	{
		int domain_id = 0;
		UserData userdata = GameStateManager.UserData.Value;
		if(userdata != null) domain_id = userdata.domain_id;

		foreach(GachaAwardData data in AllData)
		{
			// A row whose gacha group cannot be found is skipped rather than stopping the search.
			GachaGroupData group_data = GachaGroupDataManager.Get(data.gacha_group_id);
			if(group_data != null && group_data.category_id == gacha_category_id && CampaignExhibitionDataManager.IsEnable(data.campaign_exhibition_group_id, domain_id))
			{
				TimeSpan t1 = date - DateTime.Parse(data.start_at);
				TimeSpan t2 = DateTime.Parse(data.end_at) - date;
				
				if(t1.TotalSeconds >= 0 && t2.TotalSeconds > 0) return (data);
			}
		}
		
		return null;
	}
}
