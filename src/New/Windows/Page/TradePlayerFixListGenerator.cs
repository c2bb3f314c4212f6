/*
 * Lists TradeFixListData rows on TradePlayerFixListPanel items. SetList replaces the rows, stores
 * a footballer info callback and an inbox player callback, and calls SetupList. SetListItem passes
 * each panel its row and two relay methods. The relays forward to whichever callbacks SetList last
 * stored and do nothing while one is null. Panels set up earlier therefore follow later callback
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;

/// <summary> リストジェネレータークラス. </summary>
public class TradePlayerFixListGenerator : ListGenerator
{
		public delegate void OwnedFootballerCallback (int _index, OwnedFootballerData _data, int _result);

		public delegate void InboxPlayerCallback (int footballerId);

		List<TradeFixListData> dataList = new List<TradeFixListData> ();

		private OwnedFootballerCallback ownedCallback;
		private InboxPlayerCallback inboxCallback;

		public TradePlayerFixListGenerator () : base(false)
		{
		}

		// 表示リストのデータをセットする
		public void SetList (TradeFixListData[] _list, OwnedFootballerCallback owned, InboxPlayerCallback inbox)
		{
				dataList.Clear ();
				dataList.AddRange (_list);
				this.ownedCallback = owned;
				this.inboxCallback = inbox;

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

						TradePlayerFixListPanel panel = li.gameObject.GetComponent (typeof(TradePlayerFixListPanel)) as TradePlayerFixListPanel;
						if (panel != null) {
								panel.SetData (item.Index, dataList [item.Index], OwnedFootballerCallbackGenerator, InboxPlayerCallbackGenerator);
						}
				}
		}

		// Info button event.
		private void OwnedFootballerCallbackGenerator (int _index, OwnedFootballerData _data, int _result)
		{
				// _result carries the panel's can_gift value.
				if (ownedCallback == null)
						return;
				ownedCallback (_index, _data, _result);
		}

		private void InboxPlayerCallbackGenerator (int footballerId)
		{
				if (inboxCallback == null)
						return;
				inboxCallback (footballerId);
		}
}
