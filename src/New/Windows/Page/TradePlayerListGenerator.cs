/*
 * Lists owned footballers on TradePlayerListPanel items and relays their callbacks to the one
 * stored by SetList. Besides the usual SetList, GetListCount and SetListItem path, RemoveItem and
 * ClearALL keep the row list and the base class's list control in step. This keeps the indexes
 * passed to panels matching the rows.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;

/// <summary> リストジェネレータークラス. </summary>
public class TradePlayerListGenerator : ListGenerator
{
		public delegate void Callback (int _index, OwnedFootballerData _data, int _result);

		Callback callback;
		List<OwnedFootballerData> dataList = new List<OwnedFootballerData> ();

		public TradePlayerListGenerator () : base(false)
		{
		}

		// 表示リストのデータをセットする
		public void SetList (OwnedFootballerData[] _list, Callback _callback)
		{
				dataList.Clear ();
				dataList.AddRange (_list);
				callback = _callback;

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

						TradePlayerListPanel panel = li.gameObject.GetComponent (typeof(TradePlayerListPanel)) as TradePlayerListPanel;
						if (panel != null) {
								panel.SetData (item.Index, dataList [item.Index], CallbackGenerator);
						}
				}
		}

		private void CallbackGenerator (int _index, OwnedFootballerData _data, int _result)
		{
				if (callback != null)
						callback (_index, _data, _result);
		}

		public void RemoveItem (OwnedFootballerData _data)
		{
				// continuation is false only when the removed row is the last one; it is passed to
				// list.RemoveItem along with the row's position.
				bool continuation = dataList.IndexOf (_data) != dataList.Count - 1;
				var pos = dataList.IndexOf (_data);
		
				list.RemoveItem (pos, true, continuation);
				dataList.Remove(_data);
		}

		/// <summary>
		/// Returns whether there was anything to clear; the list control is cleared only when rows
		/// existed.
		/// </summary>
		public bool ClearALL ()
		{
				if (dataList.Count > 0) {
						dataList.Clear ();
						if (list != null)
								list.ClearList (true);
						return true;
				} else
						return false;
		}
}
