/*
 * Activator for avatar items that moves between three pages: detail, sale confirmation and sale
 * result. It implements the listener interfaces of the detail and confirm pages, so those pages
 * report clicks to the onCLick methods here. Each handler reopens the next page with the parent,
 * item and count stored by activate. The static avatar preview is cleaned up before each
 * activation and when this object is destroyed.
 */
using UnityEngine;
using DataBase;

public class ItemTabPanelChildAvatar
	: ItemTabPanelChildActivator
	, ItemTabPanelChildAvatarDetail.OnClickListener
	, ItemTabPanelChildAvatarSaleConfirm.OnClickListener
	, ItemTabPanelChild.OnClickListenerBase
{
	public ItemTabPanelChild mItemTabPanelChildAvatarDetail;
	public ItemTabPanelChild mItemTabPanelChildAvatarSaleConfirm;
	public ItemTabPanelChild mItemTabPanelChildAvatarSaleResult;

	public void OnDestroy()
	{
		ItemTabPanelChildAvatarDetail.cleanupAvatar();
	}

    public override void initialize(UIPanelManager panelManager)
    {
        mItemTabPanelChildAvatarDetail.initialize(panelManager, this);
		mItemTabPanelChildAvatarSaleConfirm.initialize(panelManager, this);
		// The result page gets no listener, so it reports no clicks.
		mItemTabPanelChildAvatarSaleResult.initialize(panelManager, null);
    }
	
	public override void activate(
		ItemTabPanel parent,
		ItemData itemData,
		int count,
		bool skip = false)
	{
		// State is stored first so later click handlers reopen pages with this item.
		base.activate(parent, itemData, count, skip);

		// The previous preview is cleared before the detail page builds a new one.
		ItemTabPanelChildAvatarDetail.cleanupAvatar();
		mItemTabPanelChildAvatarDetail.activate(parent, itemData, count, skip);
		// The parent is enabled before this object so that this object is actually shown.
		if (!this.gameObject.transform.parent.gameObject.activeSelf) {
			this.gameObject.transform.parent.gameObject.SetActive(true);
		}
		this.gameObject.SetActive(true);
	}

	public void onCLickSale(
		ItemTabPanelChild itemTabPanelChild)
	{
		mItemTabPanelChildAvatarSaleConfirm.activate(mParent, (ItemData)mCurrentItemData, mCurrentCount);
	}

	public void onCLickSaleOK(
		ItemTabPanelChild itemTabPanelChild)
	{
		mItemTabPanelChildAvatarSaleResult.activate(mParent, (ItemData)mCurrentItemData, mCurrentCount);
	}

	public void onCLickSaleCancel(
		ItemTabPanelChild itemTabPanelChild)
	{
		// Cancel returns to the detail page for the same item.
		mItemTabPanelChildAvatarDetail.activate(mParent, (ItemData)mCurrentItemData, mCurrentCount);
	}
}
