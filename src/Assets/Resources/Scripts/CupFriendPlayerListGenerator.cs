/*
 * Binds an array of CupHelper entries to list items, giving each item's CupFriendPlayerPanel its
 * index, its entry and the schedule id, and relays each panel's result to the caller's callback.
 */
using UnityEngine;
using System;

public class CupFriendPlayerListGenerator : ListGenerator
{
	private int schedule_id;
	public delegate void Callback(int _index, OwnedFootballerData _data, int _result);
	
	private CupFriendPlayerListGenerator.Callback callback;
	
	public CupFriendPlayerListGenerator() : base(false)
	{
	}
	
	private CupHelper[] dataList = new CupHelper[0];
	
	public void SetupList(CupHelper[] _list, int _schedule_id, CupFriendPlayerListGenerator.Callback _callback)
	{
		dataList = _list;
		
		schedule_id = _schedule_id;
		
		SetupList();
		
		// This is set after SetupList, but panels are given CallbackGenerator, which reads the
		// field only when a panel reports a result, so the stored callback still reaches them.
		callback = _callback;
	}
	
	protected override int GetListCount()
	{
		if(dataList != null){
			return dataList.Length;
		}
		// A null list counts as empty.
		return 0;
	}
	
	private void CallbackGenerator(int _index, OwnedFootballerData _data, int _result)
	{
		if(callback != null){
			callback(_index, _data, _result);
		}
	}
	
	
	
	protected override void SetListItem(ref IUIListObject item)
	{
		if(dataList != null){
			UIListItem listItem = (UIListItem)item;
			CupFriendPlayerPanel panel = listItem.gameObject.GetComponent<CupFriendPlayerPanel>();
			if(panel != null){
				panel.SetData(item.Index, dataList[item.Index], schedule_id, CallbackGenerator);
			}
		}
	}
	
	
}
