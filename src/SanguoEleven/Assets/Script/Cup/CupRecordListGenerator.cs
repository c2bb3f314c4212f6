/*
 * Binds CupRankingInfo rows to CupRecordPanel, passing every row the phase number and the count of
 * leading entries that have a user.
 */
using UnityEngine;

public class CupRecordListGenerator : ListGenerator
{
	CupRankingInfo[] dataList = new CupRankingInfo[ 0 ];
    int next_phase_ranking = 0 ;
    int phase_number = 0;
	
	public CupRecordListGenerator() : base( false ){}
	
	// リスト作成
	public void SetupList( CupRankingInfo[] _list,int _phase_number )
	{
		dataList = _list;
        phase_number = _phase_number;
        next_phase_ranking = 0;
        if( dataList != null )
        {
            // Counts entries from the start until the first one without a user; e.g. users at 0, 1
            // and 2 with none at 3 gives 3, every entry having a user gives the array length, and
            // a null array gives 0.
            while( next_phase_ranking < dataList.Length )
            {
                if( dataList[next_phase_ranking].user == null )
                {
                    break;
                }
                next_phase_ranking++;
            }
        }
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
			CupRecordPanel panel = listItem.gameObject.GetComponent<CupRecordPanel>();
			if( panel != null ) panel.SetData( item.Index, dataList[ item.Index ] , phase_number , next_phase_ranking );
		}
	}
}
