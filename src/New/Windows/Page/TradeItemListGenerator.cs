/*
 * Feeds TradeItemListData rows to the base ListGenerator. SetList replaces the rows and calls
 * SetupList. The GetListCount and SetListItem overrides report the row count and pass the row at
 * each item's Index to that item's TradeItemListPanel.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;

/// <summary> リストジェネレータークラス. </summary>
public class TradeItemListGenerator : ListGenerator
{
		List<TradeItemListData> dataList = new List<TradeItemListData> ();

		public TradeItemListGenerator () : base(false)
		{
		}

		// 表示リストのデータをセットする
		public void SetList (TradeItemListData[] _list)
		{
				// Clearing first means a second call replaces the earlier rows instead of
				// appending to them.
				dataList.Clear ();
				dataList.AddRange (_list);
				// リストを生成する
				SetupList ();
		}

		protected override int GetListCount ()
		{
				if (dataList != null)
						return dataList.Count;
				return 0;
		}
	
		protected override void SetListItem (ref IUIListObject item)
		{
				//アイテム情報取得
				if (dataList != null) {
						UIListItem li = (UIListItem)item;

						TradeItemListPanel panel = li.gameObject.GetComponent (typeof(TradeItemListPanel)) as TradeItemListPanel;
						if (panel != null) {
								panel.SetData (item.Index, dataList [item.Index]);
						}
				}
		}
}
