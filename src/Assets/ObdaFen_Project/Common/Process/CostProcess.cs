/*
 * Decides whether the player can pay a training, match, cup or legend cost, and if they cannot,
 * leads them through spending a recovery item or going to the shop. The static StartProcess wraps
 * its arguments in a fresh instance. The instance method returns true only when the cost check
 * passes straight away; otherwise it returns false and carries on through confirmation dialogs and
 * network messages. OnDidNot is raised where the player declines or where the short tutorial
 * blocks recovery. Match and Cup share one cost pool, one item category and one set of messages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Network;

public class CostProcess
{
	public delegate void CallbackDidNot(CostProcess process);

	public enum CostType
	{
		Training,
		Match,
		Cup,
		Legend
	}

	/// <summary>
	/// cost処理失敗時のデリゲート
	/// </summary>
	public CallbackDidNot OnDidNot{ get; private set; }

	/// <summary>
	/// cost種類
	/// </summary>
	public CostType Type{ get; private set; } 

	/// <summary>
	/// cost量
	/// </summary>
	public int Need { get; private set; }

	/// <summary>
	/// 試験的に消化するか true:試験的 false:実際に消化 
	/// </summary>
	public bool Test { get; private set; }

	/// <summary>
	/// 使用した回復アイテムのID
	/// </summary>
	public int UseItemID{ get; private set; }
	
	/// <summary>
	/// Entry point, and callbackDidNot may be null. A false result does not mean the player
	/// refused, because recovery may still be under way in a dialog. The item-use and shop paths
	/// raise no callback.
	/// </summary>
	public static bool StartProcess(CostType type, int need, bool test, CallbackDidNot callbackDidNot = null)
	{
		CostProcess process = new CostProcess()
		{
			Type = type,
			Need = need,
			Test = test,
			OnDidNot = callbackDidNot
		};

		return process.StartProcess();
	}

	bool StartProcess()
	{
		//チーターアプリ起動チェック
		if (CheatAppDataManager.CheckInstalledCheatApp())
		{
			// When a cheat app is detected the cost is never checked. An error dialog with code
			// 14000 is shown, and pressing OK quits the application.
			DialogManager.Instance.CallSystemDialog(
					string.Format(TextDataManager.Change("C_NETWORK_MESSGE_ERROR_ETC"), 14000, string.Empty, string.Empty),
					SystemDialog.AppearanceType.Error,
					SystemDialog.ButtonType.Ok,
					(Dialog dialog, int _result) => { Application.Quit(); return; },
					0);
			return false;
		}
	
		if (CheckCost(Type, Need, Test) == true)
		{
			return true;
		}

		// ショートチュートリアル中の場合は回復しない
		if (ShortTutorialManager.IsExec())
		{
			CallDidNot();
			return false;
		}
	
		var dManager = DialogManager.Instance;

		// The item chosen here drives both branches: its owned count picks the use or buy dialog,
		// and in the buy path its category picks the shop tab.
		int item_id = GetHealItem(Type);
		int item_cnt = GameStateManager.HaveItemStack(item_id);
		if (item_cnt > 0) //回復アイテムを持っていたら使用確認ダイアログ
		{
			dManager.CallAppliDialog(GetMessageForUse(Type, item_id, item_cnt),
				SystemDialog.AppearanceType.Confirm,
				SystemDialog.ButtonType.YesNo,
				delegate(Dialog dlg, int result)
				{
					if (result == (int)SystemDialog.Result.Yes)
					{
						// The outcome of using the item is handled in callbackUseItem, not here.
						UseItem(item_id);
					}
					else
					{
						CallDidNot();
					}
				}, 0.0f);
		}
		else //持っていなかったらアイテム購入画面へ
		{
			dManager.CallAppliDialog(GetMessageForBuy(Type),
				SystemDialog.AppearanceType.Confirm,
				SystemDialog.ButtonType.YesNo,
				delegate(Dialog dlg, int result)
				{
					if (result == (int)SystemDialog.Result.Yes)
					{
						if (Type == CostType.Cup)
						{
							// For cup costs the access history is saved first, and the shop opens
							// only if that message succeeds. On failure nothing further happens
							// and OnDidNot is not raised.
							new MessageSaveAccessHistory(
							(int)PlayPageDataCenter.ArenaType.ARENA_TYPE__PLAYER_CUP, 
							(int)MenuMaintenanceInfo.Kind.ALL, 
							delegate(Message _message)
							{
								if (_message.IsSuccess == false)
								{
									return false;
								}

								GotoShopFromHealType(item_id);
								return true;
							}
							).Send();
						}
						else
						{
							GotoShopFromHealType(item_id);
						}
					}
					else
					{
						CallDidNot();
					}
				}, 0.0f);
		}

		// Reached whenever a dialog was opened. The answer is handled later in that dialog's
		// callback, so the caller always gets false here.
		return false;
	}

	void CallDidNot()
	{
		if (OnDidNot != null)
		{
			OnDidNot(this);
		}
	}

	/// <summary>
	/// Passes the need as a negative delta together with the Test flag, so need 5 becomes -5. The
	/// result is whatever the matching GameStateManager call reports, and undefined enum values
	/// throw.
	/// </summary>
	static bool CheckCost(CostType type, int need, bool test)
	{
		bool result;
		switch(type)
		{
		case CostType.Training:
			result = GameStateManager.UserDataAddCostTraining(-need, test);
			break;
		case CostType.Match:
		case CostType.Cup:
			result = GameStateManager.UserDataAddCostMatch(-need, test);
			break;
		case CostType.Legend:
			result = GameStateManager.UserDataAddCostLegend(-need, test);
			break;
		default:
			throw new Exception("wrong cost type=" + type);
		}

		return result;
	}

	/// <summary>
	/// Returns 0 when the category constant is 0. If the player owns none of the category's items,
	/// the item at index 0 is returned so the buy dialog still has one to refer to.
	/// </summary>
	static int GetHealItem(CostType type)
	{
		int itemID = 0;

		int categoryID = 0;

		switch(type)
		{
		case CostType.Training:
			categoryID = GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_TRAINING_POINT").intValue;
				break;
		case CostType.Match:
		case CostType.Cup:
			categoryID = GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_MATCH_POINT").intValue;
			break;
		case CostType.Legend:
			categoryID = GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_LEGEND_POINT").intValue;
			break;
		default:
			throw new Exception("wrong cost type=" + type);
		}

		if(categoryID != 0)
		{
			int have_cnt = 0;
			int item_cnt = ItemDataManager.GetItemCountFromCategoryID((ItemCategoryId)categoryID);
			List<AutoUseHealItem> autoUseItemList = new List<AutoUseHealItem>();
			for(int index=0;index<item_cnt;++index)
			{
				ItemData itemData = ItemDataManager.GetItemFromCategoryID((ItemCategoryId)categoryID, index);

				if(itemData != null)
				{
					have_cnt = GameStateManager.HaveItemStack(itemData.id);
					if(have_cnt > 0)
					{
						autoUseItemList.Add(new AutoUseHealItem(itemData.id, itemData.can_gift));
					}
				}
			}

			//持っていなければちっぽけな回復アイテムを表示
			if(autoUseItemList.Count == 0)
			{
				ItemData smallItemData = ItemDataManager.GetItemFromCategoryID((ItemCategoryId)categoryID, 0);
				if(smallItemData != null)
				{
					itemID = smallItemData.id;
				}
			}
			else
			{
				if(autoUseItemList.Count > 0)
				{
					//持っていた場合は、
					//プレゼント可能なものを優先して
					//持っているアイテムがプレゼント可能だったら・・・
					//更に少数所持のものを優先して表示
					itemID = autoUseItemList[0].nItemID;
					int nMinCanGift = autoUseItemList[0].nCanGift;
					// Keeps the owned item with the smallest can_gift value, and the first one
					// wins ties. For example, owned (101, 1), (102, 0), (103, 0) gives 102.
					for(int index = 0; index < autoUseItemList.Count; ++index)
					{
						if(nMinCanGift > autoUseItemList[index].nCanGift)
						{
							nMinCanGift = autoUseItemList[index].nCanGift;
							itemID = autoUseItemList[index].nItemID;
						}
					}
				}
			}

			autoUseItemList.Clear ();
		}

		return itemID;
	}

	static string GetMessageForUse(CostType type)
	{
		string message;
		switch(type)
		{
		case CostType.Training:
			message = TextDataManager.Change("C_LACKCOST_MESSAGE_CONFIRM_USE_TRAINING");
			break;
		case CostType.Match:
		case CostType.Cup:
			message = TextDataManager.Change("C_LACKCOST_MESSAGE_CONFIRM_USE_MATCH");
			break;
		case CostType.Legend:
			message = TextDataManager.Change("C_LACKCOST_MESSAGE_CONFIRM_USE_LEGEND");
			break;
		default:
			throw new Exception("wrong cost type=" + type);
		}

		return message;
	}

	/// <summary>
	/// Formats the item's name and the owned count into the type's confirm text. The name is read
	/// without a null check, so ItemDataManager.Get must find item_id.
	/// </summary>
	static string GetMessageForUse(CostType type, int item_id, int cnt)
	{
		string message;
		switch(type)
		{
		case CostType.Training:
			message = String.Format(TextDataManager.Change("C_LACKCOST_MESSAGE_CONFIRM_USE_TRAINING2"),
				ItemDataManager.Get(item_id).name, cnt);
			break;
		case CostType.Match:
		case CostType.Cup:
			message = String.Format(TextDataManager.Change("C_LACKCOST_MESSAGE_CONFIRM_USE_MATCH2"),
				ItemDataManager.Get(item_id).name, cnt);
			break;
		case CostType.Legend:
			message = String.Format(TextDataManager.Change("C_LACKCOST_MESSAGE_CONFIRM_USE_LEGEND2"),
				ItemDataManager.Get(item_id).name, cnt);
		    break;
		default:
			throw new Exception("wrong cost type=" + type);
		}

		return message;
	}

	static string GetMessageForBuy(CostType type)
	{
		string message;
		switch(type)
		{
		case CostType.Training:
			message = TextDataManager.Change("C_LACKCOST_MESSAGE_CONFIRM_BUY_TRAINING");
			break;
		case CostType.Match:
		case CostType.Cup:
			message = TextDataManager.Change("C_LACKCOST_MESSAGE_CONFIRM_BUY_MATCH");
			break;
		case CostType.Legend:
			message = TextDataManager.Change("C_LACKCOST_MESSAGE_CONFIRM_BUY_LEGEND");
			break;
		default:
			throw new Exception("wrong cost type=" + type);
		}

		return message;
	}

	void UseItem(int item_id)
	{
		// The ID is stored on the instance because the network callback and the notice dialog
		// after it both read it.
		UseItemID = item_id;

		new MessageUseItem(callbackUseItem, UseItemID).Send();
	}

	/// <summary>
	/// Acts only on a successful UseItem reply: the local user data is replaced with the server's
	/// copy and a notice names the used item. Any other reply returns false without raising
	/// OnDidNot.
	/// </summary>
	bool callbackUseItem(Message message)
	{
		if (message.Command == Command.UseItem)
		{
			MessageUseItem recv = (MessageUseItem)message;
			if (message.IsSuccess)
			{
				UserData userData = recv.UserData;

				GameStateManager.UserData.UpdateData(userData);

				string sMessage = String.Format(TextDataManager.Change(ItemConstants.ITEM_MESSAGE_USED_OK),ItemDataManager.Get(UseItemID).name);

				var dManager = DialogManager.Instance;
				dManager.CallAppliDialog(sMessage,
					SystemDialog.AppearanceType.Infomation,
					SystemDialog.ButtonType.Ok,
					delegate(Dialog dialog, int result)
					{
						// The local stack drops by one only when the notice is dismissed, and
						// UseItemID is cleared after that, so it must stay set until then.
						GameStateManager.DecItemStack(UseItemID, 1);
						UseItemID = 0;
					}, 0.0f);

				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Opens the shop tab that matches the item's category. An unknown item ID or any other
	/// category does nothing.
	/// </summary>
	void GotoShopFromHealType(int item_id)
	{
		var itemData = ItemDataManager.Get(item_id);
		if (itemData != null)
		{
			switch (itemData.category_id)
			{
			case ItemCategoryId.FOR_TRAINING:
				GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, ShopScene.DELIVERY_FLAG_BUY_TRAINING);
				break;
			case ItemCategoryId.FOR_MATCH:
				GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, ShopScene.DELIVERY_FLAG_BUY_MATCH);
				break;
			case ItemCategoryId.FOR_LEGEND:
				GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, ShopScene.DELIVERY_FLAG_BUY_LEGEND);
				break;
			}
		}
	}

	/// <summary>
	/// Pairs an owned item's ID with its can_gift value for the choice made in GetHealItem.
	/// </summary>
	class AutoUseHealItem
	{
		public int nItemID;
		public int nCanGift;
		public AutoUseHealItem (int _nItemID, int _nCanGift){
			nItemID = _nItemID;
			nCanGift = _nCanGift;
		}
	}
}
