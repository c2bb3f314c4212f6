/*
 * Activator for general items. The detail page can lead to a use-result page through onCLickOk, or
 * to a sale confirmation. That confirmation then opens the sale result or returns to the detail
 * page. Each handler reopens a page with the parent, item and count stored by activate. The static
 * image preview is cleaned up before each activation and when this object is destroyed.
 */
using UnityEngine;
using DataBase;

public class ItemTabPanelChildItem	
	: ItemTabPanelChildActivator
	, ItemTabPanelChildItemDetail.OnClickListener
	, ItemTabPanelChildItemSaleConfirm.OnClickListener
	, ItemTabPanelChild.OnClickListenerBase
{
	public ItemTabPanelChild mItemTabPanelChildItemDetail;
	public ItemTabPanelChild mItemTabPanelChildItemResult;
	public ItemTabPanelChild mItemTabPanelChildItemSaleConfirm;
	public ItemTabPanelChild mItemTabPanelChildItemSaleResult;

	public void OnDestroy()
	{
		ItemTabPanelChildItemDetail.cleanupImagePreview();
	}

    public override void initialize(UIPanelManager panelManager)
    {
        mItemTabPanelChildItemDetail.initialize(panelManager, this);
        // The result pages get no listener, so they report no clicks.
        mItemTabPanelChildItemResult.initialize(panelManager, null);
		mItemTabPanelChildItemSaleConfirm.initialize(panelManager, this);
		mItemTabPanelChildItemSaleResult.initialize(panelManager, null);
    }

	public override void activate(
		ItemTabPanel parent,
		ItemData itemData,
		int count,
		bool skip = false)
	{
		base.activate(parent, itemData, count, skip);

		// The previous image preview is cleared before the detail page opens again.
		ItemTabPanelChildItemDetail.cleanupImagePreview();
		mItemTabPanelChildItemDetail.activate(parent, itemData, count, skip);
		if (!this.gameObject.transform.parent.gameObject.activeSelf) {
			this.gameObject.transform.parent.gameObject.SetActive(true);
		}
		this.gameObject.SetActive(true);
	}

	public void onCLickOk(
		ItemTabPanelChild itemTabPanelChild)
	{
		// OK on the detail page leads to the use-result page.
		mItemTabPanelChildItemResult.activate(mParent, (ItemData)mCurrentItemData, mCurrentCount);
	}

	public void onCLickSale(
		ItemTabPanelChild itemTabPanelChild)
	{
		mItemTabPanelChildItemSaleConfirm.activate(mParent, (ItemData)mCurrentItemData, mCurrentCount);
	}

	public void onCLickSaleOK(
		ItemTabPanelChild itemTabPanelChild)
	{
		mItemTabPanelChildItemSaleResult.activate(mParent, (ItemData)mCurrentItemData, mCurrentCount);
	}

	public void onCLickSaleCancel(
		ItemTabPanelChild itemTabPanelChild)
	{
		mItemTabPanelChildItemDetail.activate(mParent, (ItemData)mCurrentItemData, mCurrentCount);
	}
}
