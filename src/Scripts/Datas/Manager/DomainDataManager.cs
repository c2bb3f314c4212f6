/*
 * Manager for domain master rows, with nothing beyond the shared base.
 */
using UnityEngine;

/// <summary>マスタデータ管理</summary>
public class DomainDataManager : DataBase.ManagerBase<DomainDataManager,DomainData>
{
	public DomainDataManager() : base( "master_domains" )
	{
	}
}
