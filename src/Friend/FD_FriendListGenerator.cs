/*
 * Feeds an array of FriendData to the inherited list UI. SetFriendList stores the array and the
 * callback, then calls SetupList. The overrides report the array length and give each panel its
 * entry by item index, and panel callbacks are forwarded.
 */
using UnityEngine;

// フレンドの一覧生成

public class FD_FriendListGenerator : ListGenerator
{
	public delegate void Callback(int _index, FriendData _data, ActivityData _adata, FD_FriendView.SHORTCUT_TYPE _stype);
	private Callback callback = null;
	private FriendData[]	dataList	= new FriendData[0];
	// コンストラクタ.
	public FD_FriendListGenerator() : base(false){}
	
	public void SetFriendList(FriendData[] _list, Callback _callback)
	{
		dataList = _list;
		callback = _callback;
		
		this.SetupList();
	}
	// リストの数を返す.
	protected override int GetListCount()
	{
		if(dataList != null){ return dataList.Length; }
		return 0;
	}
	// リストのアイテムをセットする.
	protected override void SetListItem(ref IUIListObject item)
	{
		// パネルをセット.
		if(dataList != null)
		{
			UIListItem uiitem = (UIListItem)item;
			FD_FriendPanel fpnl = uiitem.gameObject.GetComponent<FD_FriendPanel>();
			if(fpnl != null){ fpnl.SetData(item.Index, dataList[item.Index], CallbackFriendListGenerator); }
		}
	}
	/// <summary>
	/// Passes null as the activity argument, since these items carry only friend data.
	/// </summary>
	private void CallbackFriendListGenerator(int _index, FriendData _data, FD_FriendView.SHORTCUT_TYPE _stype)
	{
		if(callback != null){ callback(_index, _data, null, _stype); }
	}
}
