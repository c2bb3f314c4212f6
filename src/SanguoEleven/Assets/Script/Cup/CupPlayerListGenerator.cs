/*
 * Keeps its own copy of footballer data, binds each row to a CupPlayerListPanel and relays row
 * clicks to the callback given in SetList. RemoveItem and ClearALL keep the displayed list and the
 * backing copy in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class CupPlayerListGenerator : ListGenerator
{
	public delegate void Callback( int _index, OwnedFootballerData _data, int _result );

	Callback callback;

	List<OwnedFootballerData> dataList = new List<OwnedFootballerData>();

	public CupPlayerListGenerator()
		: base( false )
	{
	}

	// リスト作成
	public void SetList( OwnedFootballerData[] _list, Callback _callback )
	{
		// Elements are copied into the internal list, so later changes to the caller's array do
		// not change the rows.
		dataList.Clear();
		dataList.AddRange( _list );

		callback = _callback;

		SetupList();
	}
	
	// リスト数を返します
	protected override int GetListCount()
	{
		if( dataList != null ) return dataList.Count;
		return 0;
	}
	
	// リストアイテムに値をセット
	protected override void SetListItem( ref IUIListObject item )
	{
		if( dataList != null )
		{
			UIListItem listItem = item as UIListItem;
			CupPlayerListPanel panel = listItem.gameObject.GetComponent( typeof(CupPlayerListPanel) ) as CupPlayerListPanel;
			if( panel != null )
			{
				panel.SetData( item.Index, dataList[ item.Index ], CallbackGenerator );
			}
		}
	}
	
	/// <summary>
	/// Rows hold this method rather than the caller's delegate, so the callback from the latest
	/// SetList call is the one invoked.
	/// </summary>
	void CallbackGenerator( int _index, OwnedFootballerData _data, int _result )
	{
		if( callback != null )
		{
			callback( _index, _data, _result );
		}
	}
	public void RemoveItem( OwnedFootballerData _data )
	{
		// The hide flag is true unless the removed item is the last one; the index is taken before
		// removal so the displayed row and the backing entry match.
		bool hidedata = dataList.IndexOf( _data ) != dataList.Count -1;
		int index = dataList.IndexOf( _data );
		list.RemoveItem( index, true, hidedata );
		dataList.Remove( _data );
	}

	/// <summary>
	/// Returns true only when there was data to clear, and clears the displayed list too when it
	/// exists.
	/// </summary>
	public bool ClearALL()
	{
		if( dataList.Count > 0 )
		{
			dataList.Clear();
			if( list != null )
			{
				list.ClearList( true );
			}
			return true;
		}
		return false;
	}
}
