/*
 * Sale confirmation panel for one item: it shows the cached icon, name, description, sell price
 * and the club money the sale yields. Confirming sends a sell request. After the result dialog
 * closes, club money is added, one item is removed from the parent tab and from the global stack,
 * and the listener is told. Cancelling only informs the listener.
 */
using UnityEngine;
using Network;

/// <summary>
/// アイテム画面　アイテム売却確認パネル項目
/// </summary>
public class ItemTabPanelChildItemSaleConfirm : ItemTabPanelChild
{
    /// <summary>
    ///選択リクエストリスナー 
    /// </summary>
    public interface OnClickListener : ItemTabPanelChild.OnClickListenerBase
    {
        /// <summary> 売却OKコールバック </summary>
		void onCLickSaleOK(ItemTabPanelChild itemTabPanelChild);

        /// <summary> 売却Cancelコールバック </summary>
        void onCLickSaleCancel(ItemTabPanelChild itemTabPanelChild);
    }

    public Renderer mPreviewRenderer;
    public Label mItemName;
    public Label mItemDesc;
    /// <summary>
    /// setup writes slots 0 and 1, so both must be assigned.
    /// </summary>
    public Label[] mItemPrices = new Label[2];

    //--------------------------------------------------------------------------
    /// <summary>
    /// 能動的に使う
    /// </summary>
	public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
    {
        if (mPanelManager == null)
        {
            return;
        }

		base.activate(parent, itemData, count, skip);
        mPanelManager.BringIn(GetComponent<UIPanel>());
        setup(itemData);
    }

    //--------------------------------------------------------------------------
    // Private
    /// <summary>
    /// 構築
    /// </summary>
	private void setup(ItemData itemData)
    {
		// アイテム画像
		mPreviewRenderer.material.mainTexture = ItemTabPanelChildItemDetail.createImagePreview(itemData);

		// アイテム名、説明
		mItemName.Text = itemData.name;
		mItemDesc.Text = itemData.description;

		// 相場　クラブマネー
		mItemPrices[0].Text = TextDataManager.Change( "C_ITEM_LABEL_SALE_PRICE" ) + itemData.sell_price;
		// Slot 0 shows the raw sell price, and slot 1 shows the same price passed through
		// getClubMoney.
		mItemPrices[1].Text = TextDataManager.Change( "C_ITEM_LABEL_SALE_CLUB_MONEY" ) + getClubMoney(itemData.sell_price);
    }

	//--------------------------------------------------------------------------
	// OnClikck

	public void onCLickSaleOK()
    {
		ItemData itemData = (ItemData)mCurrentItemData;

		// アイテムをサーバーへ送信
		mParent.sendSellItem(MessageSellItem.ItemType.ITEM, itemData.id, (isSuccess)=> {

			// ダイアログ表示
			string text = ItemTabPanel.getFormatedText(ItemConstants.ITEM_MESSAGE_SOLD_OK, itemData.name);
			// Everything inside waits for the player to close the sold dialog, and setClubMoney
			// receives the sell price.
			DialogManager.Instance.CallAppliDialog(text, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, (dialog, result)=> {

				// マネー追加
				setClubMoney(itemData.sell_price);

				// アイテム画面からアイテム削除
				mParent.deleteItem(itemData, 1);
				GameStateManager.DecItemStack(itemData.id, 1);

				// コールバック
				if(mOnClickListener != null)
				{
					((OnClickListener)mOnClickListener).onCLickSaleOK(this);
				}
			});
		});
    }

    public void onCLickSaleCancel()
    {
        // Cancel changes nothing itself, so without a listener the click has no effect.
        if(mOnClickListener != null)
        {
            ((OnClickListener)mOnClickListener).onCLickSaleCancel(this);
        }
    }
}
