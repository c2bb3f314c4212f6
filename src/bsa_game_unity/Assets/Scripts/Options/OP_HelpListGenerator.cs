/*
 * Shows a single prebuilt help view as the only row of a list, sized to the view's height.
 */
using UnityEngine;

/// <summary>
/// UIListObject用：ヘルプリスト生成器
/// </summary>
public class OP_HelpListGenerator : ListGenerator
{
	private OP_HelpDataView data = null;
	
	/// <summary>
	/// Constructor
	/// </summary>
	public OP_HelpListGenerator(): base()
	{
	}

	public void SetList(OP_HelpDataView _data) {
		data = _data;
		
		if (data != null) {
			// The height is written to the item prefab, so rows built afterwards take the help
			// view's height; it must be set before SetupList.
			UIListItem	listItem = itemPrefab.gameObject.GetComponent("UIListItem") as UIListItem;
			listItem.height = data.height;
			
			SetupList ();
		}
	}
	
	#region 継承
	
	protected override int GetListCount()
	{
		if (data != null) {
			return 1;
		}
		return 0;
	}
	
	protected override void SetListItem(ref IUIListObject _item)
	{
		if (data != null) {
			// Moves the help view under the row and onto its position.
			data.transform.parent = _item.gameObject.transform;
			data.transform.position = _item.gameObject.transform.position;
		}
	}

	#endregion
}
