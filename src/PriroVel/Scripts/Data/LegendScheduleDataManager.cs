/*
 * Registers schedule rows under "legend_schedules" and answers by-id and by-date queries with
 * linear scans over AllData in stored order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;	//追加
/// <summary>
/// レジェンダリーデータベースマネージャ
/// </summary>
public class LegendScheduleDataManager : DataBase.ManagerBase<LegendScheduleDataManager, LegendScheduleData>
{
	public LegendScheduleDataManager() : base("legend_schedules", 1) { }

	//指定したスケジュールIDのスケジュールデータを作る	(マッチ用)
	public static LegendScheduleData[] MakeMatchList( int _id )
	{
		// Collects every row with that id into a new array, so the result is empty rather than
		// null when none match.
		List<LegendScheduleData> sList = new List<LegendScheduleData>();
		foreach (LegendScheduleData pData in LegendScheduleDataManager.AllData)
		{
			if( pData.id == _id )	sList.Add( pData );
		}
		return sList.ToArray();
	}


	//現在開催中のデータを特定する
	public static LegendScheduleData GetOpeningData( DateTime _date )
	{
		// If several schedules are open at _date, the first in AllData order is returned. A
		// start_at or end_at that DateTime.Parse cannot read throws from here.
		foreach( LegendScheduleData pData in LegendScheduleDataManager.AllData)
		{
			if( pData.isOpening(_date) ){ return pData; }
		}
		return null;
	}

	//IDに対応するスケジュールを返す
	public static LegendScheduleData GetData( int _id )
	{
		foreach( LegendScheduleData pData in LegendScheduleDataManager.AllData)
		{
			if( pData.id == _id ){ return pData; }
		}
		return null;
	}

	//すべてのデータを走査する
	public static void DataLog()
	{
		foreach( LegendScheduleData pData in LegendScheduleDataManager.AllData)
		{
		}
	}
}
