using System;
using DataBase;
using UnityEngine;
using Miladex.Bfb.Network;

public class ExPanel2ListGenerator : ListGenerator
{
	private ExchangeScene exchangeScene  = null;

	private ExchangeState[] dataListArray = new ExchangeState[0];

	public ExPanel2ListGenerator() : base(false) { }

	protected override int GetListCount()
	{
		if (this.dataListArray != null)
		{
			return this.dataListArray.Length;
		}
		return 0;
	}

	protected override void SetListItem(ref IUIListObject item)
	{
		if (this.dataListArray != null)
		{
			UIListItem uiListItem        = (UIListItem)item;
			ExPanel2ListItem exListItem = uiListItem.gameObject.GetComponent<ExPanel2ListItem>();
			if (exListItem != null)
			{
				// データを設定
				exListItem.SetData(this.exchangeScene, item.Index, this.dataListArray[item.Index]);
			}
		}
	}

	public void SetItemList(ExchangeScene exchangeScene, ExchangeState[] dataListArray)
	{
		this.exchangeScene   = exchangeScene;
		this.dataListArray = dataListArray;
		this.SetupList();
	}

	private void callbackMessageExchangeItem(Network.Message message, bool isSuccess)
	{
		MessageExchangeItem res = (MessageExchangeItem)message;

		if (isSuccess)
		{
			if (res.ResultCode == MessageExchangeItem.Result.Success)
			{
				IUIListObject selectedItem = this.list.SelectedItem;
				ExchangeSchedulesData _exchangeSchedulesData;
				_exchangeSchedulesData = ExchangeSchedulesDataManager.Get(this.dataListArray[selectedItem.Index].exchange_rate_id);

				// 交換成功時に交換所パネルで消費したアイテムを減らす
				GameStateManager.DecItemStack(this.exchangeScene.exPanel2.requireItemId, _exchangeSchedulesData.required_item_qty);
				GameStateManager.SetInboxNum(res.Response.user.user_box_cnt);

				try
				{
					DialogManager dialogManager = DialogManager.Instance;
#if BFB_LOG
					Debug.Log("アプリ内DIALOG 交換しました");
#endif
					dialogManager.CallAppliDialog(
						TextDataManager.Change("C_EXCHANGE_PANEL2_EXCHANGE_SUCCESS_MESSAGE_1"),
						SystemDialog.AppearanceType.Infomation,
						SystemDialog.ButtonType.Ok,
						delegate(Dialog dialog, int result)
						{
							// OKボタン処理
							this.exchangeScene.MsgGetExchangeStatus(callbackMessageGetExchangeStatus);
						}
					);
				}
				catch (Exception)
				{
#if BFB_LOG
					Debug.LogError("Failed to loading data.");;
#endif
				}
			}
		}
		else
		{
			// 通信失敗
		}
	}

	private void callbackMessageGetExchangeStatus(Network.Message message, bool isSuccess)
	{
		MessageGetExchangeStatus res = (MessageGetExchangeStatus)message;

		if (isSuccess)
		{
			if (res.ResultCode == MessageGetExchangeStatus.Result.Success)
			{
				float scrollPos = exchangeScene.exPanel2.scrollList.ScrollPosition;
				// 交換状態更新成功
				this.exchangeScene.exPanel2.Setup();
				exchangeScene.exPanel2.scrollList.ScrollListTo(scrollPos);
			}
		}
		else
		{
			// 通信失敗
		}

	}

	protected void OnListSelect()
	{
		IUIListObject selectedItem = this.list.SelectedItem;
		try
		{

			ExchangeSchedulesData _exchangeSchedulesData;
			_exchangeSchedulesData = ExchangeSchedulesDataManager.Get(this.dataListArray[selectedItem.Index].exchange_rate_id);
			string itemName = exchangeScene.GetItemName(this.exchangeScene.exPanel2.requireItemId);
			if (itemName == null)
			{
				return;
			}

			if ((0 < _exchangeSchedulesData.prize_exchangeable_cnt) && (_exchangeSchedulesData.prize_exchangeable_cnt <= this.dataListArray[selectedItem.Index].exchanged_cnt))
			{
				// 交換上限回数に達しているため未処理
			}
			else if (this.exchangeScene.exPanel2.userExchangeItemCount < _exchangeSchedulesData.required_item_qty)
			{
				// 所持数が交換必要数に達していないため警告表示
				DialogManager dialogManager = DialogManager.Instance;
#if BFB_LOG
				Debug.Log("アプリ内DIALOG");
#endif
				dialogManager.CallAppliDialog(
					string.Format(TextDataManager.Change("C_EXCHANGE_PANEL2_EXCHANGE_WARNING_MESSAGE_1"), itemName),
					SystemDialog.AppearanceType.Warning,
					SystemDialog.ButtonType.Ok,
					delegate(Dialog dialog, int result)
					{
						// OKボタン処理
					}
				);
			}
			else
			{
				// 所持数が交換必要数に達しているため確認ダイアログ表示
				DialogManager dialogManager = DialogManager.Instance;
#if BFB_LOG
				Debug.Log("アプリ内DIALOG");
#endif
				dialogManager.CallAppliDialog(
					string.Format(TextDataManager.Change("C_EXCHANGE_PANEL2_CONFIRM_MESSAGE_1"), itemName, _exchangeSchedulesData.required_item_qty, _exchangeSchedulesData.prize_name),
					SystemDialog.AppearanceType.Confirm,
					SystemDialog.ButtonType.YesNo,
					delegate(Dialog dialog, int result)
					{
						if (result == 1)
						{
							// OKボタン処理
							this.exchangeScene.MsgExchangeItem(callbackMessageExchangeItem, this.dataListArray[selectedItem.Index].exchange_rate_id);
						}
						else if (result == 2)
						{
							// Cancelボタン処理
						}
					}
				);
			}
		}
		catch (System.Exception)
		{
#if BFB_LOG
			Debug.LogError("Failed to loading data.");;
#endif
		}

	}


}
