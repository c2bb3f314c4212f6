/*
 * Feeds a CupState array to the list base class and binds each row to a CupGameStatePanel; a null
 * array yields an empty list.
 */
using UnityEngine;

public class CupGameStatusListGenerator : ListGenerator
{
	CupState[] dataList = new CupState[ 0 ];

	public CupGameStatusListGenerator()
		: base( false )
	{
	}
	
	// リスト作成
	public void SetupList( CupState[] _list )
	{
		dataList = _list;
		SetupList();
	}
	
	// リスト数を返します
	protected override int GetListCount()
	{
		if( dataList != null ) return dataList.Length;
		return 0;
	}
	
	// リストアイテムに値をセット
	protected override void SetListItem( ref IUIListObject item )
	{
		if( dataList != null )
		{
			UIListItem listItem = item as UIListItem;
			CupGameStatePanel panel = listItem.gameObject.GetComponent<CupGameStatePanel>();
			// Only the last row, where the index equals the count minus one, hides its separator
			// line.
			if( panel != null ) panel.SetData( dataList[ item.Index ], item.Index == GetListCount() - 1 );
		}
	}
}
