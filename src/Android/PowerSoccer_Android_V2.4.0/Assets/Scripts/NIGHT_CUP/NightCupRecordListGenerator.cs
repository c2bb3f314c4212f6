/*
 * Feeds night cup ranking rows to the base ListGenerator. Each row's NightCupRecordPanel receives
 * its index, its ranking entry and the schedule id that was stored with the list.
 */
using UnityEngine;

public class NightCupRecordListGenerator : ListGenerator {
	
	/// <summary>
	/// Shared by every row and replaced on each SetupList call.
	/// </summary>
	private int schedule_id;
	
	
	private NightCupRankingInfo[] dataList = new NightCupRankingInfo[0];
	
	public NightCupRecordListGenerator() : 
		base(false)
	{
	}
	
	public void SetupList( NightCupRankingInfo[] _list, int _schedule_id ) {

		dataList = _list;
		schedule_id = _schedule_id;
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
			UIListItem ui = (UIListItem) item;
			NightCupRecordPanel _Panel = ui.gameObject.GetComponent<NightCupRecordPanel>();
			
			if ( _Panel != null ) {
				// The row index is passed along, so each panel knows its position in the list.
				_Panel.SetData( item.Index, dataList[ item.Index ], schedule_id );
			}
		}
		
	}
	
}
