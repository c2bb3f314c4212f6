/*
 * Picks the cup news row to show for a domain at a given time by matching rows that are active at
 * that time against the domain's exhibition groups.
 */
using UnityEngine;
using System;

/// <summary>マスタデータ管理</summary>
public class CupNewsDataManager : DataBase.ManagerBase<CupNewsDataManager,CupNewsData>
{
	public CupNewsDataManager() : base( "cup_news" )
	{
	}

	public static CupNewsData GetData( int _domain_id, DateTime _date )
	{
		// ドメインに選択されている開催地を取得して配列作成
		ExhibitionData[] exhibitions = ExhibitionDataManager.GetArray( _domain_id );
		if( exhibitions != null ){
			foreach( CupNewsData data in AllData ){
				// 期限内かチェック
				TimeSpan task = _date - DateTime.Parse( data.start_at );//ログイン時・スタート時間から何秒たったか
				TimeSpan fin = DateTime.Parse( data.end_at ) - _date;//終了時間からログイン時を引く
				// A row counts from start_at inclusive up to end_at exclusive. With end_at 12:00
				// and _date 12:00, fin is zero and the row is skipped.
				if( task.TotalSeconds >= 0 && fin.TotalSeconds > 0 ){//開始秒をたして0より大きく、終了秒が0より大きい
					// Returns the first active row in AllData order whose group belongs to any of
					// the domain's exhibitions. A domain with no exhibitions gives null.
					for( int i = 0 ; i < exhibitions.Length ; i ++ ){
						// エリアにあっている物を返す
						if( data.exhibition_group_id == exhibitions[i].exhibition_group_id ){
							return data;
						}
					}
				}
			}
		}
		// 条件に合ってないので何も返さない
		return null;
	}
}
