/*
 * Activator for emblem items with one detail page and no click listener. activate stores the item,
 * opens the detail page, and then enables the parent and this object.
 */
using UnityEngine;
using DataBase;

public class ItemTabPanelChildEmblem : ItemTabPanelChildActivator
{
	public ItemTabPanelChild mItemTabPanelChildEmblemDetail;

    public override void initialize(UIPanelManager panelManager)
    {
        mItemTabPanelChildEmblemDetail.initialize(panelManager, null);
    }

	public override void activate(
		ItemTabPanel parent,
		ItemData itemData,
		int count,
		bool skip = false)
	{
		base.activate(parent, itemData, count, skip);

		mItemTabPanelChildEmblemDetail.activate(parent, itemData, count, skip);
		if (!this.gameObject.transform.parent.gameObject.activeSelf) {
			this.gameObject.transform.parent.gameObject.SetActive(true);
		}
		this.gameObject.SetActive(true);
	}
}
