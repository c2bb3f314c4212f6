/*
 * Lists activity records in a scroll list, filling each row's FD_HistoryPanel with its index and
 * record. Row events come back through CallbackHistoryListGenerator, which forwards them to the
 * callback given in SetHistoryList with null in the FriendData slot.
 */
using System;
using UnityEngine;

public class FD_ActivityListGenerator : ListGenerator
{

	public delegate void Callback( int _index, FriendData _data, ActivityData _adata, FD_FriendView.SHORTCUT_TYPE _stype);

	private Callback callback = null;
	
	private ActivityData[] dataList = new ActivityData[0];

	public FD_ActivityListGenerator() : base(false) { }

	public void SetHistoryList( ActivityData[] _list, Callback _callback)
	{
		dataList   = _list;
		callback	 = _callback;
		SetupList();
	}
	
	protected override int GetListCount()
	{
		if( dataList != null ) {
			return dataList.Length;
		}
		return 0;
	}
	
	protected override void SetListItem(ref IUIListObject item)
	{
		if( dataList != null ) {
			UIListItem uiListItem        = (UIListItem)item;
			FD_HistoryPanel fp = uiListItem.gameObject.GetComponent<FD_HistoryPanel>();
			if( fp != null )
			{
				// データを設定
				fp.SetData( item.Index, dataList[item.Index], CallbackHistoryListGenerator );
			}
		}
	}

	/// <summary>
	/// Does nothing when no callback was set, so rows can be shown without a listener.
	/// </summary>
	private void CallbackHistoryListGenerator( int _index, ActivityData _data, FD_FriendView.SHORTCUT_TYPE _stype)
	{
		if( callback != null ) {
			callback( _index, null, _data, _stype);
		}
	}
}
