/*
 * Lists help menu entries one per row, each showing the entry text and carrying its id as row
 * data; SetList replaces the entries and rebuilds the list.
 */
using UnityEngine;

/// <summary>
/// UIListObject用：ヘルプメニューリスト生成器
/// </summary>
public class OP_HelpMenuListGenerator : ListGenerator
{
	private HelpMenuData[] dataList = new HelpMenuData[]{};
	
	/// <summary>
	/// Constructor
	/// </summary>
	public OP_HelpMenuListGenerator(): base()
	{
	}
	
	// リストセット
	public void SetList(HelpMenuData[] _list) {
		dataList = _list;

		SetupList ();
	}
	
	#region 継承
	
	protected override int GetListCount()
	{
		// The row count comes straight from the array set in SetList.
		return (dataList.Length);
	}
	
	protected override void SetListItem(ref IUIListObject item)
	{
		if (dataList != null) {
			int index = item.Index;
			
			// タイトル
			HelpMenuData	menu = dataList[index];
			item.Text = menu.text;
			(item as IEZDragDrop).Data = menu.id;
		}
	}
	
	#endregion
}
