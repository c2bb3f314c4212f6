/*
 * Manager for cup schedule group rows, loaded through the shared base with no extra lookups.
 */
using UnityEngine;

/// <summary>マスタデータ管理</summary>
public class CupScheduleGroupDataManager : DataBase.ManagerBase<CupScheduleGroupDataManager,CupScheduleGroupData>
{
	public CupScheduleGroupDataManager() : base( "cup_schedule_groups" )
	{
	}
}
