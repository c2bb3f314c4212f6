/*
 * Footballer present panel. It clears the avatar preview when destroyed and before each
 * activation, and always activates with skip false while passing the inbox entry through. On
 * cancel it also sends the present scene back to its inbox player selector.
 */
using DataBase;

public class PresentTabPanelChildPlayer : PresentTabPanelChildCommon
{
	public void OnDestroy()
	{
		ItemTabPanelChildAvatarDetail.cleanupAvatar();
	}
	
	public override void activate(ItemTabPanel parent, CommonFootballerData itemData, int count, bool skip = false, PresentInboxPlayerData inboxData = null)
	{
		ItemTabPanelChildAvatarDetail.cleanupAvatar();
        base.activate(parent, itemData, count, false, inboxData);
	}

    /// <summary>
    /// Casts mParent to ItemTabPanelPlayer, so this panel must be opened from the player tab.
    /// </summary>
    public override void onCLickCancel()
    {
       base.onCLickCancel();
       ItemTabPanelPlayer parent = (ItemTabPanelPlayer)mParent;
       parent.ReturnInboxPlayerSelector();
    }
}
