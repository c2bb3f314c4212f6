/*
 * Builds the area selection list: a fixed header row at index 0, then one row per area, each row
 * carrying the area id as its data.
 */
using UnityEngine;

/// <summary>
/// UIListObject用：活動領域リスト生成器
/// </summary>
public class OP_AreaListGenerator : ListGenerator
{
	AreaData[]	dataList = new AreaData[]{};
	
	/// <summary>
	/// Constructor
	/// </summary>
	public OP_AreaListGenerator(): base()
	{
	}

	
	#region 継承
	
	protected override int GetListCount()
	{
		// The area array is rebuilt on each count request, and SetListItem indexes this same
		// array, so the count must be taken before any row is filled.
		dataList = AreaDataManager.MakeList();
		// One extra row for the header, so row i (i ≥ 1) maps to dataList[i - 1].
		return (dataList.Length + 1);
	}
	
	protected override void SetListItem(ref IUIListObject item)
	{
		int	index = item.Index;
		
		if (0 == index) {
			// ヘッダ
			item.Text = TextDataManager.Change("C_OPTION_LISTITEM_SELECT_AREA");
			(item as IEZDragDrop).Data = 0;

		} else {
			AreaData	area = dataList[index - 1];
			item.Text = area.name;
			(item as IEZDragDrop).Data = area.id;
		}
	}
	
	#endregion
}
