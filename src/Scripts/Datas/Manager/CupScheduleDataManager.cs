/*
 * Filters cup schedule rows by cup number or by schedule group. MakeMatchList and
 * MakeList_ScheduleGroup return every match, while GetDataFromCupNumber returns only the first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>マスタデータ管理</summary>
public class CupScheduleDataManager : DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>
{
	public CupScheduleDataManager() : base( "cup_schedules",2 )
	{
	}

	//
	// G)開催回数から進行中試合リストを作る
	//
	public static CupScheduleData[] MakeMatchList( int _cup_number )
	{
		// Keeps AllData order. A cup number with no rows gives an empty array, never null.
		List<CupScheduleData> list = new List<CupScheduleData>();

		foreach( CupScheduleData data in AllData ){
			if( data.cup_number == _cup_number ){
				list.Add( data );
			}
		}
		return list.ToArray();
	}


	public static CupScheduleData GetDataFromCupNumber( int _cup_number )
	{
		// Returns the first row in AllData order with this cup number, or null when none has it,
		// even if several rows share the number.
		foreach( CupScheduleData data in AllData ){
			if( data.cup_number == _cup_number ){
				return data;
			}
		}
		return null;
	}

	// スケジュールグループIDからリストを作る
	public static CupScheduleData[] MakeList_ScheduleGroup( int group_id )
	{
		List<CupScheduleData> list = new List<CupScheduleData>();

		foreach( CupScheduleData data in AllData ){
			if( data.cup_schedule_group_id == group_id ){
				list.Add( data );
			}
		}
		return list.ToArray();
	}

}
