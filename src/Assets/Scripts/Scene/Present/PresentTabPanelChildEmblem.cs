/*
 * Emblem presents use the common send panel, except that activation always passes skip as false.
 */
using DataBase;

public class PresentTabPanelChildEmblem : PresentTabPanelChildCommon
{
    public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
	{
        base.activate(parent, itemData, count, false);
	}
}
