/*
 * Item tab of the item screen, showing held items and their counts in a cover flow. activate
 * builds the flow at the first entry, and when a specific item id was requested and is held, it
 * opens that item through forceSelectItem. deleteItem lowers counts and rebuilds the flow when an
 * item runs out. Subclasses change the category, names and icon paths through the overridable
 * hooks.
 */
using System.Collections.Generic;
using UnityEngine;
using DataBase;

/// <summary>
/// アイテム画面　アイテムタブ
/// </summary>
public class ItemTabPanelItem : ItemTabPanel
{
	public override void activate(Dictionary<DataBasis, int> itemList)
	{
		// Without a panel manager nothing is activated, not even the base.
		if (mPanelManager == null) {
			return;
		}

		base.activate(itemList);

		createCoverFlow(itemList, 0);

		// アイテム一覧から指定されたアイテムは詳細を開く
		if (mSpecifiedItemId > 0 && itemList.ContainsKey(ManagerBase<ItemDataManager, ItemData>.Get(mSpecifiedItemId))) {
			StartCoroutine(forceSelectItem(mSpecifiedItemId));
		}
	}

	public override void deleteItem(DataBasis itemData, int deleteCount)
	{
		// The item must already be in mItemList, since the Dictionary indexer throws
		// KeyNotFoundException otherwise.
		int itemCount = mItemList[itemData];
		itemCount -= deleteCount;

		if (itemCount > 0) {
			mItemList[itemData] = itemCount;
		}
		else {
			mItemList.Remove(itemData);

			if (mCoverFlow != null) {
				// Rebuilds with the entry before the removed one selected; e.g. removing at index
				// 3 selects 2, while removing at 0 stays at 0.
				int nextIndex = mCoverFlow.SelectIndex - 1;
				if (nextIndex < 0) {
					nextIndex = 0;
				}
				createCoverFlow(mItemList, nextIndex);
			}
		}
	}

	protected override ItemCategoryId getCategory()
	{
		return ItemCategoryId.NONE;
	}

	//面クリックによるもの
	public void onSelectedItem()
	{
		int id = onCoverFlowSelectedItem();
		// An id of 0 or less means there is no valid item under the selection.
		if (id <= 0) {
			return;
		}

		ItemData itemData = ManagerBase<ItemDataManager, ItemData>.Get(id);
		mItemTabPanelChildActivator.activate(this, itemData, mItemList[itemData]);
	}

	protected override void getNameAndDesc(int coverFlowItemId, out string name, out string desc, out int count)
	{
		ItemData itemData = ManagerBase<ItemDataManager, ItemData>.Get(coverFlowItemId);

		name = itemData.name;
		desc = itemData.description;
		count = mItemList.ContainsKey(itemData) ? mItemList[itemData] : 0;
	}

	/// <summary>
	/// カバーフローの画像のパス
	/// </summary>
	protected virtual string getIconPath(ItemData itemData)
	{
		return ItemData.RESOURCE_TEXTURE_PATH + itemData.image_id;
	}

	private void createCoverFlow(Dictionary<DataBasis, int> itemList, int selectIndex)
	{
		createCoverFlow(itemList, itemGenerator, selectIndex);
	}

	private void itemGenerator(DataBasis data, out string iconPath, out string name, out int id)
	{
		ItemData itemData = (ItemData)data;

		iconPath = getIconPath(itemData);
		name = itemData.name;
		id = itemData.id;
	}
}
