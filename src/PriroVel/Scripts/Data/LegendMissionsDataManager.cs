/*
 * Registers mission rows under "legend_missions" and scans AllData either to find one stage or to
 * count a circuit's stages.
 */
using UnityEngine;
using System.Collections.Generic;	//追加
/// <summary>
/// レジェンダリーミッションデータベースマネージャ
/// </summary>
public class LegendMissionsDataManager : DataBase.ManagerBase<LegendMissionsDataManager, LegendMissionsData>
{
	public LegendMissionsDataManager() : base("legend_missions", 1) { }

	//サーキット番号とステージ番号からデータを取る
	public static LegendMissionsData GetStageData(int circle_num, int stage_num)
	{
		// circle_num is compared with legend_circle_id, not with a circle number, and stage_num
		// with mission_number. The first match wins, and null means none matched.
		foreach( LegendMissionsData pData in LegendMissionsDataManager.AllData)
		{
			if( pData.legend_circle_id == circle_num && pData.mission_number == stage_num ){ return pData; }
		}
		return null;
	}

	/// <summary>
	/// Counts the rows that share that legend_circle_id. For example, three rows with
	/// legend_circle_id 5 make GetStageCnt(5) return 3, and an unknown id returns 0.
	/// </summary>
	public static int GetStageCnt( int circle_num )
	{
		int cnt = 0;
		foreach( LegendMissionsData pData in LegendMissionsDataManager.AllData)
		{
			if( pData.legend_circle_id == circle_num ){ cnt++; }
		}
		return cnt;
	}
}
