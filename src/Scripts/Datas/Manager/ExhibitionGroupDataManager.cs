/*
 * Manager for exhibition group rows, loaded through the shared base with no extra lookups.
 */
using UnityEngine;

/// <summary>マスタデータ管理</summary>
public class ExhibitionGroupDataManager : DataBase.ManagerBase<ExhibitionGroupDataManager,ExhibitionGroupData>
{
	public ExhibitionGroupDataManager() : base( "master_exhibition_groups" )
	{
	}
}
