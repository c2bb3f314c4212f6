using UnityEngine;
using System.Collections.Generic;
/* 　全ファイル共通　*/
//DataBase管理マネージャー記述用
using DataBase; //テーブル抽象クラスに当たる基底クラス　これを継承する
using System.Runtime.Serialization;	//serializeに必要？　注意)参照ファイル

/// <summary>
/// ログインボーナスアイテム一覧取得マネージャー
/// </summary>
public class LoginBonusItemDataManager : ManagerBase<LoginBonusItemDataManager, LoginBonusItemData> {
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public LoginBonusItemDataManager() : base("login_bonuses_items", true/*軽量テーブル*/) {
    }
	
	#region 独自処理	
	/// <summary>
	/// 対象IDのアイテム一覧を取得
	/// </summary>
	/// <param name="_id"></param>
	/// <returns></returns>
	public static LoginBonusItemData[] MakeItemList(int _id){
		// Keeps table order and returns an empty array, never null, when no row has this
		// login_bonus_id.
		List<LoginBonusItemData> _list = new List<LoginBonusItemData>();
		
		foreach(var item in AllData){
			if(item.login_bonus_id == _id){
				_list.Add(item);
			}
		}
		return _list.ToArray();
	}
	#endregion
}
