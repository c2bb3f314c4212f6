/*
 * Feeds an array of NightCupResultInfo rows to the base ListGenerator. SetupList stores the array
 * and rebuilds the list. GetListCount reports the array's length, or 0 for null. SetListItem
 * passes each row's entry, picked by the item's Index, to the NightCupMatchPanel on that row.
 */
using UnityEngine;

public class NightCupMatchListGenerator : ListGenerator {

	/// <summary>
	/// Starts as an empty array, so the count is 0 before SetupList is called.
	/// </summary>
	private NightCupResultInfo[] dataList = new NightCupResultInfo[0];
	
	public NightCupMatchListGenerator() : 
		base(false)
	{
	}
	
	public void SetupList( NightCupResultInfo[] _list ) {

		dataList = _list;
		SetupList();

	}
	
	protected override int GetListCount() {
		if (dataList != null) {
			return dataList.Length;
		}
		
		return 0;
	}

	protected override void SetListItem(ref IUIListObject item) {
		
		if (dataList != null) {
			// Assumes each list item is a UIListItem. Rows without a NightCupMatchPanel are
			// skipped.
			UIListItem ui = (UIListItem) item;
			NightCupMatchPanel _Panel = ui.gameObject.GetComponent<NightCupMatchPanel>();
			
			if ( _Panel != null ) {
				_Panel.SetData( dataList[ item.Index ] );
			}
		}
		
	}
	
}
