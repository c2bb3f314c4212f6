/*
 * Answers campaign questions from the rows of the "campaign_schedules" table. Each query scans
 * every loaded row and keeps those whose campaign_type matches a type id, read either from
 * GameConstantDataManager by key or from the fixed constants below. Most queries also require
 * CampaignExhibitionDataManager to enable the row's exhibition group for the user's domain, which
 * falls back to 0 when GameStateManager has no user data. A row counts as active when the checked
 * time is at or after start_at and before end_at, and both are parsed with DateTime.Parse on every
 * pass. Queries return the first active row in table order, a bool, or that row's text.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DataBase;

public class CampaginSchedulesDataManager : DataBase.ManagerBase<CampaginSchedulesDataManager, CampaginSchedulesData>
{
	public CampaginSchedulesDataManager ()
		: base("campaign_schedules", 1)
	{
	}
	/// <summary>
	/// Fixed campaign type ids that are compared directly with campaign_type; the gacha display
	/// getters below also require target_id to equal the gacha group id passed in.
	/// </summary>
	static readonly int CAMPAIGN_TYPE_GACHA_EFFECT	= 7;
	static readonly int CAMPAIGN_TYPE_GACHA_BAND	= 300;
	static readonly int CAMPAIGN_TYPE_GACHA_BUTTON_CHANGE	= 301;
	static readonly int CAMPAIGN_TYPE_GACHA_COMMENT	= 302;
	static readonly int CAMPAIGN_TYPE_GACHA_BONUS_ICON	= 303;
	static readonly int CAMPAIGN_TYPE_GACHA_BANNER	= 304;
	/// <summary>
	/// Only the first active exp-up row for the date and domain decides: it gives false when its
	/// target_id is 0, and later active rows are never consulted.
	/// </summary>
	public static bool IsExpDouble( DateTime _date )
	{
		int exp_up_id = GameConstantDataManager.Get ( "CAMPAIGN_TYPE_EXP_UP" ).intValue;
		CampaginSchedulesData data = GetSchduleData ( _date, exp_up_id );
		if( data != null )
		{
			if( data.target_id == 0 )
				return false;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// True whenever any item-sale row is active now for the user's domain, whatever its target.
	/// </summary>
	public static bool IsSale(  )
	{
		int type = GameConstantDataManager.Get ( "CAMPAIGN_TYPE_ITEM_SALE" ).intValue;
		CampaginSchedulesData data = GetSchduleData ( GameStateManager.GetCurrentTime (), type );
		if( data != null )
			return true;
		return false;
	}
	
	public static bool IsGacha(  )
	{
		int type = GameConstantDataManager.Get ( "CAMPAIGN_TYPE_GACHA_CHANCE_UP" ).intValue;
		CampaginSchedulesData data = GetSchduleData ( GameStateManager.GetCurrentTime (), type );
		if( data != null )
			return true;
		return false;
	}
	
	/// <summary>
	/// The parameterless overloads check the current time from GameStateManager.
	/// </summary>
	public static bool IsWebView( )
	{
		return IsWebView ( GameStateManager.GetCurrentTime () );
	}
	public static bool IsWebView( DateTime time )
	{
		int type = GameConstantDataManager.Get ( "CAMPAIGN_TYPE_WEB_VIEW" ).intValue;
		CampaginSchedulesData data = GetSchduleData ( time, type );
		if( data != null )
			return true;
		return false;
	}
	
	public static string GetWebViewURL( )
	{
		return GetWebViewURL ( GameStateManager.GetCurrentTime () );
	}
	/// <summary>
	/// Returns the text of the first active web-view row, or null when there is no such row or its
	/// text is null or empty; a later row with text is not tried.
	/// </summary>
	public static string GetWebViewURL( DateTime time )
	{
		int type = GameConstantDataManager.Get ( "CAMPAIGN_TYPE_WEB_VIEW" ).intValue;
		CampaginSchedulesData data = GetSchduleData ( time, type );
		if( data != null && !string.IsNullOrEmpty ( data.text ) )
		{
			return data.text;
		}
		return null;
	}
	
	/// <summary>
	/// Unlike GetSchduleData, keeps scanning past active rows with other targets, so any active
	/// exp-up row whose target_id equals trainingId makes this true.
	/// </summary>
	public static bool IsTrainingExpUp(int trainingId)
	{
		int exp_up_id = GameConstantDataManager.Get ( "CAMPAIGN_TYPE_EXP_UP" ).intValue;
		int domainId = 0;
		UserData data = GameStateManager.UserData.Value;
        if (data != null) domainId = data.domain_id;

        foreach (CampaginSchedulesData scheduleData in DataBase.ManagerBase<CampaginSchedulesDataManager, CampaginSchedulesData>.AllData)
        {
            if (scheduleData.campaign_type != exp_up_id) continue;
            if (!CampaignExhibitionDataManager.IsEnable(scheduleData.campaign_exhibition_group_id, domainId)) continue;

            // The current time is read again for each row. With start 10:00 and end 12:00, a time
            // of 10:00 gives start 0 and passes, while 12:00 gives end 0 and the row is skipped.
            DateTime _date = GameStateManager.GetCurrentTime();
            TimeSpan start = _date - DateTime.Parse(scheduleData.start_at);
            TimeSpan end = DateTime.Parse(scheduleData.end_at) - _date;
            if (start.TotalSeconds < 0 || end.TotalSeconds <= 0) continue;
            if (scheduleData.target_id == trainingId)
                return true;
        }
		return false;
	}

	/// <summary>
	/// Same scan as IsTrainingExpUp, but for the gacha chance-up type and matching target_id
	/// against gachaId.
	/// </summary>
	public static bool IsGachaWeightUp(int gachaId)
	{
		int exp_up_id = GameConstantDataManager.Get ( "CAMPAIGN_TYPE_GACHA_CHANCE_UP" ).intValue;
		int domainId = 0;
		UserData data = GameStateManager.UserData.Value;
        if (data != null) domainId = data.domain_id;

        foreach (CampaginSchedulesData scheduleData in DataBase.ManagerBase<CampaginSchedulesDataManager, CampaginSchedulesData>.AllData)
        {
            if (scheduleData.campaign_type != exp_up_id) continue;
            if (!CampaignExhibitionDataManager.IsEnable(scheduleData.campaign_exhibition_group_id, domainId)) continue;

            DateTime _date = GameStateManager.GetCurrentTime();
            TimeSpan start = _date - DateTime.Parse(scheduleData.start_at);
            TimeSpan end = DateTime.Parse(scheduleData.end_at) - _date;
            if (start.TotalSeconds < 0 || end.TotalSeconds <= 0) continue;
            if (scheduleData.target_id == gachaId)
                return true;
        }
		return false;
	}

	/// <summary>
	/// Same scan for the gacha-sale type: true if any active row targets gachaId.
	/// </summary>
	public static bool IsCampaignGachaPrice(int  gachaId)
	{
		//ガチャキャンペーン期間中は金色 
		int camp_gacha_id = GameConstantDataManager.Get ( "CAMPAIGN_TYPE_GACHA_SALE" ).intValue;
		int domainId = 0;
		UserData data = GameStateManager.UserData.Value;
        if (data != null) domainId = data.domain_id;

        foreach (CampaginSchedulesData scheduleData in DataBase.ManagerBase<CampaginSchedulesDataManager, CampaginSchedulesData>.AllData)
        {
            if (scheduleData.campaign_type != camp_gacha_id) continue;
            if (!CampaignExhibitionDataManager.IsEnable(scheduleData.campaign_exhibition_group_id, domainId)) continue;

            DateTime _date = GameStateManager.GetCurrentTime();
            TimeSpan start = _date - DateTime.Parse(scheduleData.start_at);
            TimeSpan end = DateTime.Parse(scheduleData.end_at) - _date;
            if (start.TotalSeconds < 0 || end.TotalSeconds <= 0) continue;
            if (scheduleData.target_id == gachaId)
				return true;
        }
		return false;
	}

	/// <summary>
	/// Same scan for the init-price type: true if any active row targets gachaId.
	/// </summary>
	public static bool IsCampaignGachaInitPrice(int  gachaId)
	{
		//ガチャキャンペーン3日目に金色 
		int campaignGacha3Day = GameConstantDataManager.Get ( "CAMPAIGN_TYPE_GACHA_INIT_PRICE" ).intValue;
		int domainId = 0;
		UserData data = GameStateManager.UserData.Value;
		if( data != null )
			domainId = data.domain_id;

        foreach (CampaginSchedulesData scheduleData in DataBase.ManagerBase<CampaginSchedulesDataManager, CampaginSchedulesData>.AllData)
        {
            if (scheduleData.campaign_type != campaignGacha3Day) continue;
            if (!CampaignExhibitionDataManager.IsEnable(scheduleData.campaign_exhibition_group_id, domainId)) continue;

            DateTime _date = GameStateManager.GetCurrentTime();
            TimeSpan start = _date - DateTime.Parse(scheduleData.start_at);
            TimeSpan end = DateTime.Parse(scheduleData.end_at) - _date;
            if (start.TotalSeconds < 0 || end.TotalSeconds <= 0) continue;
            if (scheduleData.target_id == gachaId)
                return true;
        }
		return false;
	}

	public static bool IsSaleItemId(int itemId)
	{
		// Returns false early when no item-sale row is active; otherwise the loop looks for an
		// active sale row whose target_id equals itemId.
		if (!IsSale())
			return false;
		
		int giftCampaiginType = GameConstantDataManager.Get ( "CAMPAIGN_TYPE_ITEM_SALE" ).intValue;
		int domainId = 0;
		UserData data = GameStateManager.UserData.Value;
		if( data != null )
			domainId = data.domain_id;
        foreach (CampaginSchedulesData scheduleData in DataBase.ManagerBase<CampaginSchedulesDataManager, CampaginSchedulesData>.AllData)
        {
			if (scheduleData.campaign_type != giftCampaiginType)
				continue;
            if (!CampaignExhibitionDataManager.IsEnable(scheduleData.campaign_exhibition_group_id, domainId))
				continue;
			
			DateTime _date = GameStateManager.GetCurrentTime ();
			TimeSpan _start = _date - DateTime.Parse (scheduleData.start_at);
			TimeSpan _end = DateTime.Parse (scheduleData.end_at) - _date;
			if (_start.TotalSeconds < 0 || _end.TotalSeconds <= 0)
				continue;
			if (scheduleData.target_id == itemId)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Returns string.Empty when no row of expType is active at _date for the user's domain.
	/// </summary>
	public static string GetExpCampaignTime( DateTime _date, int expType )
	{
		CampaginSchedulesData data =  GetSchduleData( _date, expType );
		if( data == null )
			return string.Empty;
		
		string start_at = data.start_at;
		string end_at = data.end_at;
		
		string campaignTime = string.Empty;
		//日時フォーマット
		int REMOVE_SEC_LENGTH = 3;
		// Drops the last three characters of each bound, so a value ending in "10:00:00" ends in
		// "10:00". A string shorter than three characters throws ArgumentOutOfRangeException.
		start_at=start_at.Remove(start_at.Length - REMOVE_SEC_LENGTH, REMOVE_SEC_LENGTH);
		end_at=end_at.Remove(end_at.Length - REMOVE_SEC_LENGTH, REMOVE_SEC_LENGTH);
		campaignTime = string.Format( "{0} 〜 {1}", start_at, end_at );
		
		//まだたまに入力を忘れているキャンペーンがある
		if( data.text != null)
		{
			campaignTime = data.text;
		}
		return campaignTime;
	}
	
	/// <summary>
	/// Checks the given date rather than the current time. It uses fixed type 7 and needs target_id
	/// to equal footballer_id.
	/// </summary>
	public static bool IsSpecialGachaEffect( DateTime date, int footballer_id )
	{
		int domainId = 0;
		UserData data = GameStateManager.UserData.Value;
		if (data != null)
			domainId = data.domain_id;

        foreach (CampaginSchedulesData scheduleData in DataBase.ManagerBase<CampaginSchedulesDataManager, CampaginSchedulesData>.AllData)
        {
            if (scheduleData.campaign_type != CAMPAIGN_TYPE_GACHA_EFFECT) continue;
            if (!CampaignExhibitionDataManager.IsEnable(scheduleData.campaign_exhibition_group_id, domainId)) continue;

            TimeSpan start = date - DateTime.Parse(scheduleData.start_at);
            TimeSpan end = DateTime.Parse(scheduleData.end_at) - date;

            if (start.TotalSeconds < 0 || end.TotalSeconds <= 0) continue;

            if (footballer_id == scheduleData.target_id)
                return true;
        }
        return false;
    }
	
	/// <summary>
	/// Core row lookup. It returns the first row in AllData order whose type matches, whose
	/// exhibition group is enabled for domain_id, and whose window contains _date; otherwise it
	/// returns null.
	/// </summary>
	public static CampaginSchedulesData GetSchduleData( int domain_id, DateTime _date, int expType )
	{
        foreach (CampaginSchedulesData scheduleData in DataBase.ManagerBase<CampaginSchedulesDataManager, CampaginSchedulesData>.AllData)
        {
            if (scheduleData.campaign_type != expType) continue;
            if (!CampaignExhibitionDataManager.IsEnable(scheduleData.campaign_exhibition_group_id, domain_id)) continue;


            TimeSpan start = _date - DateTime.Parse(scheduleData.start_at);
            TimeSpan end = DateTime.Parse(scheduleData.end_at) - _date;

            if (start.TotalSeconds >= 0 && end.TotalSeconds > 0)
                return scheduleData;
        }
		return null;
	}
	
	/// <summary>
	/// Resolves the domain from the current user data, using 0 when none is loaded, then delegates.
	/// </summary>
	public static CampaginSchedulesData GetSchduleData( DateTime _date, int expType )
	{
		int domain_id = 0;
		UserData data = GameStateManager.UserData.Value;
		if( data != null )
			domain_id = data.domain_id;
		
		return GetSchduleData( domain_id, _date, expType );
	}
	
	/// <summary>
	/// Behaves like GetSchduleData(date, type) using the coefficient-up type read from the constant
	/// table.
	/// </summary>
	public static CampaginSchedulesData GetSelfTraningCoefficientUpData( DateTime date )
	{
		int domainId = 0;
		UserData data = GameStateManager.UserData.Value;
		if( data != null )
			domainId = data.domain_id;
		
		int expType = GameConstantDataManager.Get ( "CAMPAIGN_TYPE_CONFICIENT_UP" ).intValue;

        foreach (CampaginSchedulesData scheduleData in DataBase.ManagerBase<CampaginSchedulesDataManager, CampaginSchedulesData>.AllData)
        {
            if (scheduleData.campaign_type != expType) continue;
            if (!CampaignExhibitionDataManager.IsEnable(scheduleData.campaign_exhibition_group_id, domainId)) continue;

            TimeSpan start = date - DateTime.Parse(scheduleData.start_at);
            TimeSpan end = DateTime.Parse(scheduleData.end_at) - date;

            if (start.TotalSeconds >= 0 && end.TotalSeconds > 0)
                return scheduleData;
        }
        return null;
	}	
	
	/// <summary>
	/// Returns the first active exp-up row regardless of its target_id, unlike IsExpDouble, which
	/// rejects a row whose target is 0.
	/// </summary>
	public static CampaginSchedulesData GetExpUpData( DateTime date )
	{
		int domainId = 0;
		UserData data = GameStateManager.UserData.Value;
		if( data != null )
			domainId = data.domain_id;
		
		int expType = GameConstantDataManager.Get ( "CAMPAIGN_TYPE_EXP_UP" ).intValue;

        foreach (CampaginSchedulesData scheduleData in DataBase.ManagerBase<CampaginSchedulesDataManager ,CampaginSchedulesData>.AllData)
        {
            if (scheduleData.campaign_type != expType) continue;
            if (!CampaignExhibitionDataManager.IsEnable(scheduleData.campaign_exhibition_group_id, domainId)) continue;

            TimeSpan start = date - DateTime.Parse(scheduleData.start_at);
            TimeSpan end = DateTime.Parse(scheduleData.end_at) - date;

            if (start.TotalSeconds >= 0 && end.TotalSeconds > 0)
                return scheduleData;
        }
		return null;
	}

	/// <summary>
	/// Skips the exhibition and domain check, so an active row matches for every domain.
	/// </summary>
	public static CampaginSchedulesData GetTipsImageChangeData( DateTime date )
	{
		int expType = GameConstantDataManager.Get ( "CAMPAIGN_TYPE_TIPS_IMAGE_CHANGE" ).intValue;

        foreach (CampaginSchedulesData scheduleData in DataBase.ManagerBase<CampaginSchedulesDataManager ,CampaginSchedulesData>.AllData)
        {
            if (scheduleData.campaign_type != expType) continue;

            TimeSpan start = date - DateTime.Parse(scheduleData.start_at);
            TimeSpan end = DateTime.Parse(scheduleData.end_at) - date;

            if (start.TotalSeconds >= 0 && end.TotalSeconds > 0)
                return scheduleData;
        }
		return null;
	}
	#region ガチャキャンペーンスケジュール
	
	
	/// <summary>
	/// Matches both type 300 and target gacha group. It returns the row's text as stored, which may
	/// be null, or string.Empty when no row is active.
	/// </summary>
	public static string GetGachaBandFileName( int gacha_group_id, DateTime date )
	{
		int domain_id = 0;
		UserData data = GameStateManager.UserData.Value;
		if( data != null )
			domain_id = data.domain_id;
        foreach (CampaginSchedulesData scheduleData in DataBase.ManagerBase<CampaginSchedulesDataManager ,CampaginSchedulesData>.AllData)
        {
            if (scheduleData.campaign_type != CAMPAIGN_TYPE_GACHA_BAND || scheduleData.target_id != gacha_group_id) continue;
            if (!CampaignExhibitionDataManager.IsEnable(scheduleData.campaign_exhibition_group_id, domain_id)) continue;

            TimeSpan start = date - DateTime.Parse(scheduleData.start_at);
            TimeSpan end = DateTime.Parse(scheduleData.end_at) - date;
            if (start.TotalSeconds >= 0 && end.TotalSeconds > 0)
                return scheduleData.text;
        }
		return string.Empty;
	}	
	
	/// <summary>
	/// Same lookup as GetGachaBandFileName but for type 301.
	/// </summary>
	public static string GetChangeGachaButtonFileName( int gacha_group_id, DateTime date )
	{		
		int domain_id = 0;
		UserData data = GameStateManager.UserData.Value;
		if( data != null )
			domain_id = data.domain_id;

        foreach (CampaginSchedulesData scheduleData in DataBase.ManagerBase<CampaginSchedulesDataManager ,CampaginSchedulesData>.AllData)
        {
            if (scheduleData.campaign_type != CAMPAIGN_TYPE_GACHA_BUTTON_CHANGE || scheduleData.target_id != gacha_group_id) continue;
            if (!CampaignExhibitionDataManager.IsEnable(scheduleData.campaign_exhibition_group_id, domain_id)) continue;

            TimeSpan start = date - DateTime.Parse(scheduleData.start_at);
            TimeSpan end = DateTime.Parse(scheduleData.end_at) - date;

            if (start.TotalSeconds >= 0 && end.TotalSeconds > 0)
                return scheduleData.text;
        }
		return string.Empty;
	}
	
	/// <summary>
	/// Same lookup for type 302.
	/// </summary>
	public static string GetChangeGachaDescription( int gacha_group_id, DateTime date )
	{
		int domain_id = 0;
		UserData data = GameStateManager.UserData.Value;
		if( data != null )
			domain_id = data.domain_id;

        foreach (CampaginSchedulesData scheduleData in DataBase.ManagerBase<CampaginSchedulesDataManager ,CampaginSchedulesData>.AllData)
        {
            if (scheduleData.campaign_type != CAMPAIGN_TYPE_GACHA_COMMENT || scheduleData.target_id != gacha_group_id) continue;
            if (!CampaignExhibitionDataManager.IsEnable(scheduleData.campaign_exhibition_group_id, domain_id)) continue;

            TimeSpan start = date - DateTime.Parse(scheduleData.start_at);
            TimeSpan end = DateTime.Parse(scheduleData.end_at) - date;

            if (start.TotalSeconds >= 0 && end.TotalSeconds > 0)
                return scheduleData.text;
        }
		return string.Empty;
	}

	
	/// <summary>
	/// Same lookup, using the bonus-icon type 303.
	/// </summary>
	public static string GetGachaPriceFileName( int gacha_group_id, DateTime date )
	{
		int domain_id = 0;
		UserData data = GameStateManager.UserData.Value;
		if( data != null )
			domain_id = data.domain_id;

        foreach (CampaginSchedulesData scheduleData in DataBase.ManagerBase<CampaginSchedulesDataManager ,CampaginSchedulesData>.AllData)
        {
            if (scheduleData.campaign_type != CAMPAIGN_TYPE_GACHA_BONUS_ICON || scheduleData.target_id != gacha_group_id) continue;
            if (!CampaignExhibitionDataManager.IsEnable(scheduleData.campaign_exhibition_group_id, domain_id)) continue;

            TimeSpan start = date - DateTime.Parse(scheduleData.start_at);
            TimeSpan end = DateTime.Parse(scheduleData.end_at) - date;

            if (start.TotalSeconds >= 0 && end.TotalSeconds > 0)
                return scheduleData.text;
        }
        return string.Empty;
	}
	
	/// <summary>
	/// Same lookup, using the banner type 304.
	/// </summary>
	public static string GetGachaCampaignIconFileName( int gacha_group_id, DateTime date )
	{
		int domain_id = 0;
		UserData data = GameStateManager.UserData.Value;
		if( data != null )
			domain_id = data.domain_id;

        foreach (CampaginSchedulesData scheduleData in DataBase.ManagerBase<CampaginSchedulesDataManager ,CampaginSchedulesData>.AllData)
        {
            if (scheduleData.campaign_type != CAMPAIGN_TYPE_GACHA_BANNER || scheduleData.target_id != gacha_group_id) continue;
            if (!CampaignExhibitionDataManager.IsEnable(scheduleData.campaign_exhibition_group_id, domain_id)) continue;

            TimeSpan start = date - DateTime.Parse(scheduleData.start_at);
            TimeSpan end = DateTime.Parse(scheduleData.end_at) - date;

            if (start.TotalSeconds >= 0 && end.TotalSeconds > 0)
                return scheduleData.text;
        }
        return string.Empty;
	}


	/// <summary>
	/// True if any row of type 3 or 4 is active for the domain, whatever its target.
	/// </summary>
	public static bool IsGachaCampaign( DateTime date )
	{
		int domain_id = 0;
		UserData data = GameStateManager.UserData.Value;
		if( data != null )
			domain_id = data.domain_id;
        foreach (CampaginSchedulesData scheduleData in DataBase.ManagerBase<CampaginSchedulesDataManager ,CampaginSchedulesData>.AllData)
        {
            if (scheduleData.campaign_type != 3 && scheduleData.campaign_type != 4) continue;
            if (!CampaignExhibitionDataManager.IsEnable(scheduleData.campaign_exhibition_group_id, domain_id)) continue;

            TimeSpan start = date - DateTime.Parse(scheduleData.start_at);
            TimeSpan end = DateTime.Parse(scheduleData.end_at) - date;

            if (start.TotalSeconds >= 0 && end.TotalSeconds > 0)
                return true;
        }
		return false;
	}
	#endregion
}
