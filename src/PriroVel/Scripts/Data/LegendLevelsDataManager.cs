/*
 * Maps a player power to a legend level row through each row's inclusive range, and finds rows by
 * id or by level. Every lookup takes the first match in AllData order, so with overlapping ranges
 * the earlier row wins.
 */
using UnityEngine;
using System.Collections.Generic;	//追加

/// <summary>
/// レジェンドレベルデータベースマネージャ
/// </summary>
public class LegendLevelsDataManager: DataBase.ManagerBase<LegendLevelsDataManager, LegendLevelsData>
{
	public LegendLevelsDataManager() : base("legend_levels", 1) { }

	public static LegendLevelsData GetAdequateData(int pow)
	{
		foreach( LegendLevelsData pData in LegendLevelsDataManager.AllData)
		{
			if( pData.GetAdequate(pow) ){ return pData; }
		}
		return null;
	}

    //IDから、該当するレベルを探す
    public static LegendLevelsData GetData( int _id )
    {
        foreach( LegendLevelsData pData in LegendLevelsDataManager.AllData)
        {
			if( pData.id == _id ){ return pData; }
		}
		return null;
	}

	/// <summary>
	/// Unlike GetAdequateData, which gives null, a power outside every range yields level 1.
	/// </summary>
	public static int GetLegendLevel( int pow )
	{
		foreach( LegendLevelsData pData in LegendLevelsDataManager.AllData)
		{
			if( pData.GetAdequate(pow) ){ return pData.level; }
		}
		return 1;
	}

	/// <summary>
	/// Gives the absolute gap between the level's legend power and _pow: legend power 500 with _pow
	/// 420 or 580 both give 80. An unknown level uses 0, so the result is then the size of _pow
	/// itself.
	/// </summary>
	public static int GetCorrectionValue( int _level, int _pow )
	{
		int legend_pow = GetLegendPower( _level );
		if( legend_pow > _pow )
		{
			return legend_pow - _pow;
		}
		else if( legend_pow < _pow )
		{
			return _pow - legend_pow;
		}
		return 0;
	}

    public static int GetLegendPower(int level)
    {
        foreach( LegendLevelsData pData in LegendLevelsDataManager.AllData)
        {
			if( pData.level == level ){ return pData.legend_player_power; }
		}
		return 0;
    }

}
