/*
 * Manager for cup regulation rows, loaded through the shared base with no extra lookups.
 */
using UnityEngine;

/// <summary>マスタデータ管理</summary>
public class CupRegulationDataManager : DataBase.ManagerBase<CupRegulationDataManager,CupRegulationData>
{
	public CupRegulationDataManager() : base( "master_cup_regulations" )
	{
	}
}
