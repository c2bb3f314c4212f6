/*
 * Manager for exchange schedule rows, loaded through the shared base with no extra lookups.
 */
using UnityEngine;

/// <summary>マスタデータ管理</summary>
public class ExchangeSchedulesDataManager : DataBase.ManagerBase<ExchangeSchedulesDataManager,ExchangeSchedulesData>
{
	public ExchangeSchedulesDataManager() : base( "master_exchange_schedules" )
	{
	}
}
