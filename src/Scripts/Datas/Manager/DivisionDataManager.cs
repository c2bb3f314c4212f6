/*
 * Manager for division master rows, with nothing beyond the shared base.
 */
using UnityEngine;

/// <summary>マスタデータ管理</summary>
public class DivisionDataManager : DataBase.ManagerBase<DivisionDataManager,DivisionData>
{
	public DivisionDataManager() : base( "master_divisions" )
	{
	}
}
