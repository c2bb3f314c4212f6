/*
 * Feeds a scroll list from an array of play counts, three counts per row, each row shown by a
 * GachaAwardListItem. SetItemList stores the scene, award id and array, builds the list and then
 * marks the reached awards. ReSetup later refreshes only those marks for a new play count.
 */
using System;
using UnityEngine;

/// <summary>
/// 抽選確定情報リスト表示処理
/// </summary>
public class GachaAwardListGenerator : ListGenerator
{
	// 1行あたりのアイテム個数
	private const int ITEM_NUM = 3;

	// 抽選ボーナスシーン
	private GachaScene gachaScene = null;

	// アワードID
	private int award_id = 0;

	// ガチャアイテムグループリスト
	private int[] dataListArray = new int[0];

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public GachaAwardListGenerator() : base( false )
	{
	}

	/// <summary>
	/// リスト数を取得します。
	/// </summary>
	protected override int GetListCount()
	{
		if( dataListArray != null )
		{
			// Rows are the ceiling of Length / 3: 7 counts give 2 + 1 = 3 rows, and 6 counts give
			// exactly 2.
			return ( dataListArray.Length / ITEM_NUM ) + ( ( dataListArray.Length % ITEM_NUM > 0 )? 1 : 0 );
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// リスト項目を設定します。
	/// </summary>
	/// <param name="item">Item.</param>
	protected override void SetListItem( ref IUIListObject item )
	{
		if( dataListArray != null )
		{
			// リストアイテムをロード
			UIListItemContainer container = (UIListItemContainer)item;
			GachaAwardListItem award_list_item = container.gameObject.GetComponent<GachaAwardListItem>();	
			if( award_list_item != null )
			{
				// Row i takes the counts at i*3 to i*3+2, and positions past the array end pass 0;
				// with 7 counts, row 2 gets arr[6], 0, 0.
				int top = item.Index * ITEM_NUM;
				award_list_item.SetData( item.Index, award_id,
					( top < dataListArray.Length )? dataListArray[ top ] : 0,
					( top + 1 < dataListArray.Length )? dataListArray[ top + 1 ] : 0,
					( top + 2 < dataListArray.Length )? dataListArray[ top + 2 ] : 0 );
			}
		}

		return;
	}

	/// <summary>
	/// アイテムリストを設定
	/// </summary>
	public void SetItemList( GachaScene gachaScene, int award_id, int[] dataListArray, int play_cnt )
	{
		this.gachaScene = gachaScene;
		this.award_id = award_id;
		this.dataListArray = dataListArray;

		// The list has to be built before ReSetup, because ReSetup reads each row back with
		// list.GetItem.
		SetupList();

		ReSetup( play_cnt );
	}

	/// <summary>
	/// アワードリストの再設定
	/// </summary>
	public void ReSetup( int play_cnt )
	{
		if( dataListArray != null )
		{
			int list_count = GetListCount();
			for( int i = 0 ; i < list_count ; i++ )
			{
				// リストアイテムをロード
				UIListItemContainer container = (UIListItemContainer)list.GetItem( i );
				GachaAwardListItem award_list_item = container.gameObject.GetComponent<GachaAwardListItem>();	
				if( award_list_item != null )
				{
					award_list_item.SetGetImage( play_cnt );
				}
			}
		}
	}

	/// <summary>
	/// リスト選択時
	/// </summary>
	protected void OnListSelect()
	{
		UIListItemContainer container = (UIListItemContainer)list.SelectedItem;
		GachaAwardListItem award_list_item = container.gameObject.GetComponent<GachaAwardListItem>();
	}
}
