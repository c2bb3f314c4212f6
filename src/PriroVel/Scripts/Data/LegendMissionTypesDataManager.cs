/*
 * Registers mission type rows under "legend_mission_types" and finds one by id with a linear scan
 * over AllData, taking the first row whose id matches.
 */
using UnityEngine;
using System.Collections.Generic;	//追加
/// <summary>
/// レジェンダリーミッション種別のデータベースマネージャ
/// </summary>
public class LegendMissionTypesDataManager : DataBase.ManagerBase<LegendMissionTypesDataManager, LegendMissionTypesData>
{
	public LegendMissionTypesDataManager() : base("legend_mission_types", 1) { }
    
    //IDからミッション種別データを探す　なければnullをかえす
    public static LegendMissionTypesData GetData(int _id)
    {
		foreach( LegendMissionTypesData pData in LegendMissionTypesDataManager.AllData)
		{
			if( pData.id == _id ){ return pData; }
		}
		return null;
    }
}
