/*
 * Item detail panel: it shows the icon, name, description and held count, and picks either the
 * OK/Cancel or the OK/Cancel/Sale button set. OK does one of three things: it hides the panel and
 * opens a player selection window for player items, it sends a use request for training, match and
 * legend items, or it warns that the item cannot be used here. Both use paths end in onUsed, which
 * lowers the stack, removes one from the parent tab and tells the listener. The icon texture is
 * cached in a static field that the sale confirmation panel also reads.
 */
using UnityEngine;
using Network;

/// <summary>
/// アイテム画面　アイテム詳細パネル項目
/// </summary>
public class ItemTabPanelChildItemDetail : ItemTabPanelChild
{
	/// <summary>
	///選択リクエストリスナー 
	/// </summary>
	public interface OnClickListener : ItemTabPanelChild.OnClickListenerBase
	{
		/// <summary> 使用完了コールバック </summary>
		void onCLickOk(ItemTabPanelChild itemTabPanelChild);

		/// <summary> 売却リクエストコールバック </summary>
		void onCLickSale(ItemTabPanelChild itemTabPanelChild);
	}

	public Renderer mPreviewRenderer;
	public Label mItemName;
	public Label mItemDesc;
	public Label mItemCount;
	public GameObject mButtonOkCancel;
	public GameObject mButtonOkCancelSale;		// 売却
	public SelectPlayerWindow mSelectPlayerWindowPrefab;	// 選手に使うアイテムの選手選択

	private SelectPlayerWindow mSelectPlayerWindow;

	/// <summary>
	/// 能動的に使う
	/// </summary>
	public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
	{
		if(mPanelManager == null)
		{
			return;
		}

		base.activate(parent, itemData, count, skip);
		mPanelManager.BringIn(GetComponent<UIPanel>());
		setup(itemData, count);
	}

	//--------------------------------------------------------------------------
	// Private
	/// <summary>
	/// 構築
	/// </summary>
	private void setup(ItemData itemData, int count)
	{
		if(itemData == null)
		{
			return;
		}

		// The preview comes from the static cache, so it can show an icon loaded for an earlier
		// item.
		mPreviewRenderer.material.mainTexture = createImagePreview(itemData);

		mItemName.Text = itemData.name;
		mItemDesc.Text = itemData.description;
		if(mItemCount != null)
		{
			mItemCount.Text = ItemTabPanel.getFormatedText(ItemConstants.ITEM_LABEL_OWNED_COUNT, count);
		}

		GameObject activeParts;			// ここで、Buttonの状態を切り替える。
		// 売却はリスナー(アイテム画面)がある時だけ
		if(itemData.can_sell > 0 && mButtonOkCancelSale != null && mOnClickListener != null)
		{
			// The sale set needs a sellable item, its button object and a listener. Otherwise the
			// plain set is shown and the sale set is hidden along with its children.
			GameStateManager.DeactivateChildren(mButtonOkCancel, false);
			mButtonOkCancel.SetActiveRecursively(false);
			activeParts = mButtonOkCancelSale;
		}
		else
		{
			if(mButtonOkCancelSale != null)
			{
				GameStateManager.DeactivateChildren(mButtonOkCancelSale, false);
				mButtonOkCancelSale.SetActiveRecursively(false);
			}
			activeParts = mButtonOkCancel;
		}
		GameStateManager.DeactivateChildren(activeParts, true);
		activeParts.SetActiveRecursively(true);

		// A positive specified id means the screen was opened directly for one item, which also
		// changes what Cancel does.
		if(mParent.getSpecifiedItemId() > 0)
		{
			changeButtonLabel(activeParts);
		}
	}

	/// <summary>
	/// 選手に使うアイテムか
	/// </summary>
	private static bool isPlayerItem(ItemData itemData)
	{
		// These categories need a target player, so onCLickOk routes them to the player selection
		// window instead of using them here.
		switch(itemData.category_id)
		{
		case ItemCategoryId.LEVEL_UP:
		case ItemCategoryId.COACH:
		case ItemCategoryId.STATUS_RESET:
		case ItemCategoryId.STATUS_RESET4:
		case ItemCategoryId.STATUS_RESET5:
		case ItemCategoryId.STATUS_RESET6:
		case ItemCategoryId.SKILL_BALL:
		case ItemCategoryId.SKILL_ERASER:
		case ItemCategoryId.SKILL_SPOIT:
			return true;
		}
		return false;
	}

	/// <summary>
	/// 使用完了(所持数を減らして通知)
	/// </summary>
	private void onUsed(ItemData itemData)
	{
		// Lowers the global stack, then lets the parent tab remove its entry, which may rebuild
		// the cover flow, and only then informs the listener.
		GameStateManager.DecItemStack(itemData.id, 1);
		mParent.deleteItem(itemData, 1);

		if(mOnClickListener != null)
		{
			((OnClickListener)mOnClickListener).onCLickOk(this);
		}
	}

	//--------------------------------------------------------------------------
	// OnClikck

	public void onCLickOk()
	{
		ItemData itemData = (ItemData)mCurrentItemData;

		if(isPlayerItem(itemData))
		{
			// 使う選手を選ぶ
			GameStateManager.DeactivateChildren(gameObject, false);
			gameObject.SetActiveRecursively(false);
			// The panel stays hidden while the window is open; CallbackSelectPlayerWindow destroys
			// the window and shows the panel again.
			mSelectPlayerWindow = Instantiate(mSelectPlayerWindowPrefab) as SelectPlayerWindow;
			mSelectPlayerWindow.Open(itemData, CallbackSelectPlayerWindow);
			return;
		}

		switch(itemData.category_id)
		{
		case ItemCategoryId.FOR_TRAINING:
		case ItemCategoryId.FOR_MATCH:
		case ItemCategoryId.FOR_LEGEND:
			// アイテムをサーバーへ送信
			mParent.sendUseItem(itemData.id, (isSuccess)=> {
				// Runs after the server replies; the item leaves the lists only when the
				// confirmation dialog closes.
				string text = ItemTabPanel.getFormatedText(ItemConstants.ITEM_MESSAGE_USED_OK, itemData.name);
				DialogManager.Instance.CallAppliDialog(text, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, (dialog, result)=> {
					onUsed(itemData);
				});
			});
			break;

		default:
			// ここでは使えない
			DialogManager.Instance.CallAppliDialog(ItemTabPanel.getFormatedText(ItemConstants.ITEM_MESSAGE_CANNOT_USE, itemData.name),
				SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null);
			break;
		}
	}

	public void onCLickCancel()
	{
		// アイテム一覧からの直接遷移の場合は前シーンに戻る
		if(mParent.getSpecifiedItemId() > 0)
		{
			// When opened directly for one item, Cancel leaves the scene; otherwise it returns to
			// the parent tab.
			GameStateManager.GotoPrevScene();
		}
		else
		{
			mParent.backFromChild(0);
		}
	}

	/// <summary>
	/// 売却ボタンが押されました。
	/// </summary>
	public void onCLickSale()
	{
		if(mOnClickListener != null)
		{
			((OnClickListener)mOnClickListener).onCLickSale(this);
		}
	}

	/// <summary>
	/// 選手選択ウインドウが閉じた
	/// </summary>
	private void CallbackSelectPlayerWindow(SelectPlayerWindow.Result _result, ItemData _item)
	{
		if(mSelectPlayerWindow != null)
		{
			Destroy(mSelectPlayerWindow.gameObject);
			mSelectPlayerWindow = null;
		}

		GameStateManager.DeactivateChildren(gameObject, true);
		gameObject.SetActiveRecursively(true);

		// Any result other than Used restores the panel without consuming the item.
		if(_result == SelectPlayerWindow.Result.Used)
		{
			onUsed(_item);
		}
	}

	//--------------------------------------------------------------------------
	// プレハブ利用共通処理
	/// <summary> アイテム画像 </summary>
	static private Texture sImagePreview = null;
	static public Texture getImagePreview() { return sImagePreview; }

	static public void cleanupImagePreview()
	{
		sImagePreview = null;
	}

	/// <summary>
	/// アイテム画像を読む(読み済みならそのまま)
	/// </summary>
	static public Texture createImagePreview(ItemData itemData)
	{
		// Loads only when the cache is empty, so the icon of a different item appears only after
		// cleanupImagePreview has cleared it.
		if(sImagePreview == null)
		{
			sImagePreview = itemData.LoadIcon();
		}
		return sImagePreview;
	}
}
