/*
 * Shows the result panel after an item sale. activate brings the panel in through the panel
 * manager and fills it with the item's preview image, name, description and club money. The exit
 * handler either returns to the previous scene or hands control back to the parent tab panel.
 */
using UnityEngine;

/// <summary>
/// アイテム画面　アイテム売却結果パネル項目
/// </summary>
public class ItemTabPanelChildItemSaleResult : ItemTabPanelChild
{
	public Renderer mPreviewRenderer;
	public Label mItemName;
	public Label mItemDesc;
	public Label mClubMoney;

	//--------------------------------------------------------------------------
	/// <summary>
	/// 能動的に使う
	/// </summary>
	public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
	{
		// Without a panel manager nothing runs at all, not even the base activation, so the panel
		// stays as it was.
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

		// マネー表示
		mClubMoney.Text = TextDataManager.Change("C_ITEM_LABEL_CLUB_MONEY") + getClubMoney(0);
	}

	//--------------------------------------------------------------------------
	// OnClikck

	public void onCLickSaleExit()
	{
		// アイテム一覧からの直接遷移の場合は前シーンに戻る
		if (mParent.getSpecifiedItemId() > 0)
		{
			// A positive specified item id means the screen was opened for one item directly, so
			// exiting leaves the whole scene instead of going back to the list.
			GameStateManager.GotoPrevScene();
		}
		else
		{
			// Otherwise the parent tab panel takes control back.
			mParent.backFromChild(0);
		}
	}
}
