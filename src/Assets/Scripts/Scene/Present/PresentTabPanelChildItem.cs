/*
 * Clears the item image preview when destroyed and before each activation, then activates the
 * common panel with skip false.
 */
using DataBase;

public class PresentTabPanelChildItem : PresentTabPanelChildCommon
{
	public void OnDestroy()
	{
		ItemTabPanelChildItemDetail.cleanupImagePreview();
	}
	
    public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
	{
		ItemTabPanelChildItemDetail.cleanupImagePreview();
        base.activate(parent, itemData, count, false);
	}
}
