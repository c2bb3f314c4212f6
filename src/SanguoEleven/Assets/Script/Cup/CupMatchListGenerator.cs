/*
 * Feeds a CupResultInfo array to the list base class and binds each row to a CupMatchPanel; a null
 * array yields an empty list.
 */
using UnityEngine;

public class CupMatchListGenerator : ListGenerator
{
	CupResultInfo[] dataList = new CupResultInfo[ 0 ];
	
	public CupMatchListGenerator() : base( false ){}

	// リスト作成
	public void SetupList( CupResultInfo[] _list )
	{
		dataList = _list;
		SetupList();
	}
	
	// リスト数を返します
	protected override int GetListCount()
	{
        if (dataList != null) return dataList.Length;
        return 0;
	}
	
	// リストアイテムに値をセット
	protected override void SetListItem( ref IUIListObject item )
	{
		if( dataList != null )
		{
			UIListItem listItem = item as UIListItem;
			CupMatchPanel panel = listItem.gameObject.GetComponent<CupMatchPanel>();
			if( panel != null )
            {
                // Rows without a CupMatchPanel component are left unbound.
                panel.SetData( dataList[ item.Index ] );
            }
		}
	}
}
