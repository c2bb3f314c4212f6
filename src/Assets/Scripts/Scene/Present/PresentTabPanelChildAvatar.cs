/*
 * Clears the avatar preview when destroyed and before each activation, and always activates the
 * common panel with skip false.
 */
using DataBase;

public class PresentTabPanelChildAvatar : PresentTabPanelChildCommon
{
	public void OnDestroy()
	{
		ItemTabPanelChildAvatarDetail.cleanupAvatar();
	}
	
    public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
	{
		ItemTabPanelChildAvatarDetail.cleanupAvatar();
        base.activate(parent, itemData, count, false);
	}
}
