/*
 * Looks up base award rows by award group. One overload keeps only the rows whose inclusive rank
 * range holds a given rank. The other returns the whole group sorted. IsShowAwards uses the rank
 * filter and reports whether any matching row is marked for the top screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>マスタデータ管理</summary>
public class CupBaseAwardDataManager : DataBase.ManagerBase<CupBaseAwardDataManager,CupBaseAwardData>
{
	public CupBaseAwardDataManager() : base( "master_cup_base_awards" )
	{
	}

	/// <summary>基礎表彰を取得</summary>
	public static CupBaseAwardData[] GetAwards( int _group_id, int _rank )
	{
		List<CupBaseAwardData> list = new List<CupBaseAwardData>();
		foreach( CupBaseAwardData data in AllData ){
			if( data.cup_base_award_group_id == _group_id ){
				// Both bounds are inclusive. For example, rank 3 matches a row with rank_start 1
				// and rank_end 3. A group with no matching row gives an empty array, not null.
				if( _rank >= data.rank_start && _rank <= data.rank_end ){
					list.Add(data);
				}
			}
		}
		return list.ToArray();
	}
	public static CupBaseAwardData[] GetAwards( int _group_id )
	{
		List<CupBaseAwardData> list = new List<CupBaseAwardData>();
		foreach( CupBaseAwardData data in AllData ){
			if( data.cup_base_award_group_id == _group_id ){
				list.Add(data);
			}
		}
		// OrderBy is a stable sort, so with three passes the last one decides first. Rows end up
		// ordered by rank_start, then rank_end breaks ties, then item_id.
		list = list.OrderBy(x=>x.item_id).ToList();
		list = list.OrderBy(x=>x.rank_end).ToList();
		list = list.OrderBy(x=>x.rank_start).ToList();
		return list.ToArray();
	}
	/// <summary>表彰をTOP画面に表示するかチェック</summary>
	public static bool IsShowAwards( int _cup_base_award_group_id, int _rank )
	{
		// ランキングによって表示するしないを判断する
		CupBaseAwardData[] awards = CupBaseAwardDataManager.GetAwards( _cup_base_award_group_id, _rank );
		// When the rank matches no award, the loop never runs and the result is false.
		for(int i=0; i<awards.Length; i++ ){
			if( awards[i].show_top != CupAwardData.SHOW_TOP.NONE ){//表示しているものが1つでもあれば表示
				return true;
			}
		}
		return false;
	}
}
