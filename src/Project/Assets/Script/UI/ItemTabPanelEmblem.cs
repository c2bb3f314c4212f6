/*
 * Emblem tab of the item screen. It uses the item tab's cover flow but takes names and
 * descriptions from the item's EmblemData and builds icon paths from mEmblemPath.
 */
using UnityEngine;
using DataBase;

/// <summary>
/// アイテム画面　エンブレムタブ
/// </summary>
public class ItemTabPanelEmblem : ItemTabPanelItem
{
	public string mEmblemPath = "GUI/Emblem/";

	protected override ItemCategoryId getCategory()
	{
		return ItemCategoryId.EMBLEM;
	}

	protected override void getNameAndDesc(int coverFlowItemId, out string name, out string desc, out int count)
	{
		ItemData itemData = ManagerBase<ItemDataManager, ItemData>.Get(coverFlowItemId);
		EmblemData emblem = EmblemDataManager.GetData(itemData);

		name = emblem.name;
		desc = emblem.description;
		// Items not held count as 0.
		count = mItemList.ContainsKey(itemData) ? mItemList[itemData] : 0;
	}

	protected override string getIconPath(ItemData itemData)
	{
		// For example, with mEmblemPath "GUI/Emblem/" and image_id 12, the icon path is
		// "GUI/Emblem/12".
		return mEmblemPath + itemData.image_id;
	}
}
