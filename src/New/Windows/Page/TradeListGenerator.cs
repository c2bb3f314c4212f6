/*
 * Lists trade friends. SetFriendList stores the friend array and callback, then calls SetupList.
 * SetListItem gives each TradePanel its friend plus CallbackFriendListGenerator. That relay
 * forwards panel button presses to the stored callback with a null ActivityData.
 */
using UnityEngine;

using DataBase;

/// <summary> リストジェネレータークラス. </summary>
public class TradeListGenerator : ListGenerator
{
		public delegate void Callback (int _index, TradeFriendData _data, ActivityData _adata, TradePanel.BUTTON_TYPE _stype);
		TradeFriendData[] dataList = new TradeFriendData[0];
		Callback callback;

		public TradeListGenerator () : base(false)
		{
		}

		public void SetFriendList (TradeFriendData[] _list, Callback _callback)
		{
				// The array is kept by reference, not copied; a null array gives a count of 0.
				dataList = _list;
				callback = _callback;

				// リストを生成する
				SetupList ();
		}

		protected override int GetListCount ()
		{
				if (dataList != null)
						return dataList.Length;
				return 0;
		}

		protected override void SetListItem (ref IUIListObject item)
		{
				//アイテム情報取得
				if (dataList != null) {
						UIListItem li = (UIListItem)item;

						TradePanel panel = li.gameObject.GetComponent<TradePanel> ();
						if (panel != null) {
								panel.SetData (item.Index, dataList [item.Index], CallbackFriendListGenerator);
						}
				}
		}

		void CallbackFriendListGenerator (int _index, TradeFriendData _data, TradePanel.BUTTON_TYPE _stype)
		{
				if (callback != null)
						callback (_index, _data, null, _stype);
		}
}
