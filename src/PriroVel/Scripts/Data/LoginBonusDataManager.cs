/*
 * Registers LoginBonusData rows under "login_bonuses" without adding lookups.
 */
using UnityEngine;
using System.Collections.Generic;	//追加

/// <summary>
/// ログインボーナスデータマネージャー
/// </summary>
public class LoginBonusDataManager : DataBase.ManagerBase<LoginBonusDataManager, LoginBonusData>
{
	public LoginBonusDataManager() : base("login_bonuses", 1) { }
}
