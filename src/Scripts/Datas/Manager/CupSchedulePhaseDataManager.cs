/*
 * Looks up one cup schedule phase by its phase group and phase number.
 */
using UnityEngine;

/// <summary>マスタデータ管理</summary>
public class CupSchedulePhaseDataManager : DataBase.ManagerBase<CupSchedulePhaseDataManager,CupSchedulePhaseData>
{
	public CupSchedulePhaseDataManager() : base( "cup_schedule_phases" )
	{
	}

	public static CupSchedulePhaseData GetData( int _cup_schedule_phase_group_id, int _phase_number )
	{
		// Both keys must match. The first such row in AllData order is returned, and null is
		// returned when no row has the pair.
		foreach( CupSchedulePhaseData data in AllData ){
			if( data.cup_schedule_phase_group_id == _cup_schedule_phase_group_id && data.phase_number == _phase_number ){
				return data;
			}
		}
		return null;
	}

}
