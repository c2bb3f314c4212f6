/*
 * Passes "master_realtime_match_campaign_schedules" to ManagerBase for
 * RealtimeMatchCampaignSchedulesData rows and adds no queries of its own.
 */
using DataBase;

/// <summary>
/// リアルタイム戦キャンペーンスケジューラへの購読対象一覧
/// </summary>
public class RealtimeMatchCampaignSchedulesDataManager:ManagerBase<RealtimeMatchCampaignSchedulesDataManager,RealtimeMatchCampaignSchedulesData>
{
	public RealtimeMatchCampaignSchedulesDataManager():base("master_realtime_match_campaign_schedules")
	{

    }

}
