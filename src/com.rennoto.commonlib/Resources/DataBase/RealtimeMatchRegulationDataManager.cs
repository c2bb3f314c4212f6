/*
 * Passes "master_realtime_match_regulations" to ManagerBase for RealtimeMatchRegulationData rows
 * and adds no queries.
 */
using DataBase;

/// <summary>
/// リアルタイム戦レギュレーションマスタデータ
/// </summary>
public class RealtimeMatchRegulationDataManager:ManagerBase<RealtimeMatchRegulationDataManager,RealtimeMatchRegulationData>
{
	public RealtimeMatchRegulationDataManager():base("master_realtime_match_regulations")
	{

    }

}
