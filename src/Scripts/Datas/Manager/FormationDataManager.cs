/*
 * Manager for formation rows; the indexed arrays are built inside each FormationData row.
 */
using UnityEngine;

/// <summary>フォーメーションデータ管理</summary>
public class FormationDataManager : DataBase.ManagerBase<FormationDataManager,FormationData>
{
	public FormationDataManager() : base( "formations" )
	{
	}
}
