/*
 * Abstract coordinator for one family of detail pages. activate records the parent panel, item and
 * count so that later click handlers can reopen pages for the same item. The typed overloads
 * narrow to the DataBasis version and always pass skip as false.
 */
using UnityEngine;
using DataBase;

public abstract class ItemTabPanelChildActivator : MonoBehaviour
{
	protected ItemTabPanel mParent;
	protected DataBasis mCurrentItemData;
	protected int mCurrentCount;

    /// <summary>
    /// Subclasses pass the panel manager on to each detail page they own.
    /// </summary>
    public abstract void initialize(UIPanelManager panelManager);

    public virtual void activate(
		ItemTabPanel parent,
		DataBasis itemData,
		int count,
		bool skip = false,
		PresentInboxPlayerData inboxData = null)
    {
		mParent = parent;
		mCurrentItemData = itemData;
		mCurrentCount = count;
	}

	public virtual void activate(
		ItemTabPanel parent,
		ItemData itemData,
		int count,
		bool skip = false)
	{
		this.activate(parent, (DataBasis)itemData, count, false, null);
	}

	public virtual void activate(
		ItemTabPanel parent,
		CommonFootballerData itemData,
		int count,
		bool skip = false,
		PresentInboxPlayerData inboxData = null)
	{
		this.activate(parent, (DataBasis)itemData, count, false, inboxData);
	}
}
