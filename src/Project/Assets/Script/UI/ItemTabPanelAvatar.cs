using UnityEngine;

/// <summary>
/// アイテム画面　アバタータブ
/// </summary>
public class ItemTabPanelAvatar : ItemTabPanelItem
{
	protected override ItemCategoryId getCategory()
	{
		return ItemCategoryId.AVATAR;
	}
}
