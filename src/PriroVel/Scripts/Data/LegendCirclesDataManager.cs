/*
 * Registers circuit rows under "legend_circles" with two linear lookups over AllData. One finds a
 * circuit by its id and returns null when it is absent; the other finds one by schedule id.
 */
using UnityEngine;
using System.Collections.Generic;	//追加
/// <summary>
/// レジェンダリーデータベースマネージャ
/// </summary>
public class LegendCirclesDataManager: DataBase.ManagerBase<LegendCirclesDataManager, LegendCirclesData>
{
	public LegendCirclesDataManager() : base("legend_circles", 1) { }

    //IDから、対象のサーキットを探す
	public static LegendCirclesData GetData( int _id )
	{
		foreach( LegendCirclesData pData in LegendCirclesDataManager.AllData)
		{
			if( pData.id == _id ){ return pData; }
		}
		return null;
	}

    //スケジュールIDから該当するサーキットのIDを返す
    public static int GetCircleId( int _id )
    {
        foreach( LegendCirclesData pData in LegendCirclesDataManager.AllData)
        {
            // Returns the first match in AllData order. It returns 0 when none matches, which a
            // caller cannot tell apart from a circuit whose id is 0.
            if( pData.legend_schedule_id == _id ) { return pData.id; }
        }
        return 0;
    }

}
