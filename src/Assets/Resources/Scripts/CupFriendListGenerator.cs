/*
 * Binds an array of FriendData to list items, giving each item's CupFriendPanel its index and
 * data. It relays the panel's click callback to the caller's callback, adding a null ActivityData
 * argument.
 */
using UnityEngine;
using System;

public class CupFriendListGenerator : ListGenerator
{
	public delegate void Callback(int _index, FriendData _data, ActivityData _adata, FM_FriendView.SHORTCUT_TYPE _stype);
	
	private CupFriendListGenerator.Callback callback;
	
	private FriendData[] dataList = new FriendData[0];
	
	public CupFriendListGenerator() : base(false)
	{
	}
	
	public void SetFriendList(FriendData[] _list, CupFriendListGenerator.Callback _callback)
	{
		dataList = _list;
		callback = _callback;
		// The list and callback are stored before SetupList runs, so any item filled in during it
		// reads the new data.
		SetupList();
	}
	
	protected override int GetListCount()
	{
		if(dataList != null){
			return dataList.Length;
		}
		// A null list counts as empty, so no item gets data.
		return 0;
	}
	
	protected override void SetListItem(ref IUIListObject item)
	{
		if(dataList != null){
			UIListItem listItem = (UIListItem)item;
			CupFriendPanel panel = listItem.gameObject.GetComponent<CupFriendPanel>();
			if(panel != null){
				panel.SetData(item.Index, dataList[item.Index], CallbackFriendListGenerator);
			}
		}
	}
	
	private void CallbackFriendListGenerator(int _index, FriendData _data, FM_FriendView.SHORTCUT_TYPE _stype)
	{
		if(callback != null){
			// Panels carry no activity data, so the fourth argument is always null.
			callback(_index, _data, null, _stype);
		}
	}
}
