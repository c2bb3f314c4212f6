/*
 * Feeds an array of gacha group data into a list whose item count is the array length, or 0 when
 * the array is null. Each list item's GachaListItem receives the scene, its index and the matching
 * array entry.
 */
using System;
using UnityEngine;

// ガチャ一覧
public class GachaListGenerator : ListGenerator
{
	/// <summary>
	/// リスト内に表示するデータ
	/// </summary>
	private GachaGroupData[] dataListArray = new GachaGroupData[]{};

	private GachaScene gachaScene;

	public GachaListGenerator() : base(false)
	{
	}
	
	protected override int GetListCount()
	{
		if (dataListArray != null)
		{
			return dataListArray.Length;
		}
		return 0;
	}
	
	/// <summary>
	/// リストアイテムにデータを設定。
	/// </summary>
	protected override void SetListItem(ref IUIListObject item)
	{
		if (dataListArray != null)
		{
			UIListItem listItem = item as UIListItem;
			
			GachaListItem listContent = listItem.gameObject.GetComponent<GachaListItem>();
			
			if (listContent != null)
			{
				listContent.SetData(gachaScene, item.Index, dataListArray[item.Index]);
			}
		}
	}
	
	/// <summary>
	///  リストを作成
	/// </summary>
	/// <param name="dataListArray"></param>
	public void SetItemList(GachaScene gachaScene, GachaGroupData[] dataListArray)
	{
		this.gachaScene = gachaScene;
		this.dataListArray = dataListArray;
		
		SetupList();
	}

	public void ReSetupText()
	{
		if (dataListArray != null)
		{
			// Refreshes text on the existing items by index 0 to Length-1, so the list must
			// already hold one item per array entry, as it does after SetItemList.
			for (int index = 0; index < dataListArray.Length; ++index)
			{
				UIListItem listItem = list.GetItem(index) as UIListItem;
				
				GachaListItem listContent = listItem.gameObject.GetComponent<GachaListItem>();
				
				if (listContent != null)
				{
					listContent.setText();
				}
			}
		}
	}
	
	/// <summary>
	/// リストアイテムが選択された。
	/// </summary>
	protected void OnListSelect() 
	{
		// Only starts the selection animation; the scene is told about the chosen category when
		// that animation ends in GachaListItem.EndSelectAction.
		UIListItem listItem = (UIListItem)list.SelectedItem;
		
		GachaListItem listContent = listItem.gameObject.GetComponent<GachaListItem>();
		
		if (listContent != null)
		{
			listContent.StartSelectAction();
		}
	}
}
