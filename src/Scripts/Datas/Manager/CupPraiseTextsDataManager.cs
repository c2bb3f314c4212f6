/*
 * Finds the praise text for a phase number and a rank.
 */
using UnityEngine;

/// <summary>マスタデータ管理</summary>
public class CupPraiseTextsDataManager : DataBase.ManagerBase<CupPraiseTextsDataManager,CupPraiseTextsData>
{
	public CupPraiseTextsDataManager() : base( "cup_praise_texts" )
	{
	}

	//フェーズと順位から適切な称賛文言を返す
	public static string GetPraiseText( int _pahse_number, int _rank )
	{
		// The first row of the phase whose inclusive range holds the rank wins, so rank 3 matches
		// a 1–3 row. If no row matches, the result is null.
		foreach( CupPraiseTextsData data in AllData ){
			if( data.phase_number == _pahse_number ){
				if( _rank >= data.rank_start && _rank <= data.rank_end ){
					return data.text;
				}
			}
		}
		//みつからなかった
		return null;
	}
}
