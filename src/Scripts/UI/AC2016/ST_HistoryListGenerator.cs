/*
 * Feeds league match history entries to the list base class. SetList stores the array and rebuilds
 * the list, the count is 0 for null, and each row's panel is filled from the entry at that row's
 * index.
 */
using UnityEngine;

public class ST_HistoryListGenerator : ListGenerator
{
	private LeagueMatchHistory[] dataList = new LeagueMatchHistory[0];

	public ST_HistoryListGenerator() : base(false) { }

	public void SetList(LeagueMatchHistory[] _list)
	{
		dataList = _list;
		SetupList();
	}

	protected override int GetListCount()
	{
		if( dataList != null )
		{
			return dataList.Length;
		}
		return 0;
	}

	protected override void SetListItem( ref IUIListObject item )
	{
		if(dataList != null)
        {
			UIListItem uIListItem = (UIListItem)item;

			ST_RecordHistoryPanel histpanel = uIListItem.gameObject.GetComponent("ST_RecordHistoryPanel") as ST_RecordHistoryPanel;
			if (histpanel != null)
			{
				histpanel.SetupView(dataList[item.Index]);
			}
		}
	}
}
