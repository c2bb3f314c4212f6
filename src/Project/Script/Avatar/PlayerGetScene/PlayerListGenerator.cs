/*
 * Feeds an array of owned footballers into a list view. SetList copies the data and builds the
 * list, and SetListItem gives each row's PlayerListPanel its entry plus a callback that forwards
 * to the caller's callback. RemoveItem and ClearALL update both the data and the view.
 */
using UnityEngine;
using System.Collections.Generic;


public class PlayerListGenerator : ListGenerator
{

	public delegate void Callback(int _index, OwnedFootballerData _data, int _result);

	private Callback callback = null;
	private List<OwnedFootballerData> dataList = new List<OwnedFootballerData>();

	public PlayerListGenerator()
		:base(false )
	{}


	// セットアップ
	public void SetList( OwnedFootballerData[] _list, Callback _callback )
	{
		this.dataList.Clear();
		// Copies the array, so later changes to it are not seen; a null array throws
		// ArgumentNullException.
		this.dataList.AddRange( _list );
		this.callback = _callback;
		this.SetupList();
	}

  // リザルト用リロード
	public void Reload( OwnedFootballerData[] _list)
	{
		// Replaces the data without calling SetupList.
		this.dataList.Clear();
		this.dataList.AddRange( _list );
	}

	protected override int GetListCount()
	{
		if ( this.dataList == null ) return 0;
		return this.dataList.Count;
	}

	protected override void SetListItem( ref IUIListObject item )
	{
		if ( this.dataList == null ) return;

		UIListItem uiItem = (UIListItem)item;
		PlayerListPanel panel = uiItem.gameObject.GetComponent( typeof(PlayerListPanel )) as PlayerListPanel;
		if ( panel != null )
		{
			panel.SetData( item.Index, this.dataList[item.Index], new PlayerListPanel.Callback( this.CallbackGenerator ) );
		}
	}

  // コールバック
  private void CallbackGenerator(int _index, OwnedFootballerData _data, int _result)
  {
    if(callback != null)
    {
      callback(_index, _data, _result);
    }
  }

	// 選手削除
  public void RemoveItem(OwnedFootballerData _data)
  {
		// The flag is true when _data is not the final entry; both values are read before Remove
		// shifts the indices.
		bool isLastItem = (this.dataList.IndexOf( _data ) != (this.dataList.Count-1) );
    int removeIndex = this.dataList.IndexOf( _data );
   	this.list.RemoveItem( removeIndex, true, isLastItem); 
		this.dataList.Remove( _data );
  }

	// クリア
	public bool ClearALL()
	{
		// Returns false and leaves the view alone when there is no data.
		if ( this.dataList.Count > 0 )
		{
			this.dataList.Clear();

			if ( this.list != null )
			{
				this.list.ClearList(true);
			}
			return true;
		}

		return false;
	}

}
