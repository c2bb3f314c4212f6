/*
 * Feeds a FriendData array into the ListGenerator base. SetSearchList stores the array and
 * callback and rebuilds with SetupList, after which the base reads GetListCount and fills each row
 * through SetListItem. A row's FD_SearchPanel click is forwarded to the stored callback with null
 * ActivityData.
 */
using UnityEngine;

public class FD_SearchListGenerator : ListGenerator 
{
	public delegate void Callback(int _index, FriendData _data, ActivityData _adata, FD_FriendView.SHORTCUT_TYPE _stype);
	private Callback		callback;

	FriendData[]	dataList = new FriendData[0];

	public FD_SearchListGenerator() : base(false) {}

	public void SetSearchList(FriendData[] _list, Callback _callback)
	{
		dataList = _list;
		callback = _callback;

		SetupList();
	}

	protected override int GetListCount()
	{
		// A null list counts as zero rows.
		return (dataList != null)? dataList.Length : 0;
	}

	protected override void SetListItem(ref IUIListObject item)
	{
		if (dataList != null)
		{
			FD_SearchPanel listitem = ((UIListItem)item).gameObject.GetComponent<FD_SearchPanel>();
			if (listitem != null)
			{
				// The item index is used directly as the array index; items without an
				// FD_SearchPanel are left unfilled.
				listitem.SetData(item.Index, dataList[item.Index], CallbackSearchListGenerator);
			}
		}
	} 

	private void CallbackSearchListGenerator(int _index, FriendData _data, FD_FriendView.SHORTCUT_TYPE _stype)
	{
		if (callback != null)
		{ 
			callback(_index, _data, null, _stype);
		}
	}
}
