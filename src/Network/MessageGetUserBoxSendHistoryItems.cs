/*
 * Requests one page of the gift send history and stores the page counters and the history entries
 * from the response. SendContent asks for a page only when TagetPage is nonzero.
 * CallbackNetworkContent reads now_page, max_page and count_per_page before the entries and
 * returns false at the first field it cannot read. The entries are exposed twice: as a dictionary
 * keyed by position and as a list in the same order. Every field of InBoxSendHistoryItemData is a
 * string, so numbers and dates arrive unparsed.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Network
{
	//プロデューサー向けプレゼント配布でつかっている
	//いずれかの画面でプレゼントの送信履歴を表示
	public class MessageGetUserBoxSendHistoryItems : Message
	{
		[JsonSerializable]
		public class InBoxSendHistoryItemData
		{
			public readonly string id;			//ID
			public readonly string reason_id;	//理由ID
			public readonly string receive_user_id;	//受取人ユーザーID
			public readonly string receive_club_name;	//受取人クラブ名
			public readonly string target_type;	//アイテムタイプ
			public readonly string target_id;	//ターゲット (アイテムID、カード選手ID、自分クラブの選手ID)
			public readonly string name;		//受取人の名前
			public readonly string cnt;			//個数
			public readonly string received;	//受け取り状態
			public readonly string created_at;	//送信日
			public readonly string updated_at;	//送信日
			public InBoxSendHistoryItemData()
			{

			}
		}

		public MessageGetUserBoxSendHistoryItems(Message.Callback callback, int tagetPage) : base(Command.GetUserBoxSendHistoryItems, callback)
		{
			TagetPage = tagetPage;
		} 

		public int TagetPage { get; private set; }

		public int now_page { get; private set; }	//現在表示しているページ数

		public int max_page { get; private set; }	//プレゼントの送信データがあるページ数

		public int count_per_page { get; private set; }	//1ページに何件のプレゼント送信データを表示するか

		public Dictionary<int, InBoxSendHistoryItemData> InBoxSendHistoryItemList { get; private set; }	//データペア

		/// <summary>
		/// Holds the same objects as InBoxSendHistoryItemList, in response order.
		/// </summary>
		public List<InBoxSendHistoryItemData> listInBoxSendHistoryItemList { get; private set; }
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithStandardParam(this.Command);	// ゲットコマンドから、URL文字列と、Commandコマンドを取ってくる

			// A page of zero sends neither a page nor a type parameter. Example: page 3 appends
			// "&page=3&type=2".
			if (TagetPage != 0) {
				// typeは
				// 0の場合は受信ボックス
				// １の場合はアイテム受け渡しボックス
				// ２の場合プレゼント送信履歴情報取得
				url += string.Format("&page={0}&type=2", TagetPage);
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (success == false) {
				return false;
			}

			int nowPageNum = 0;
			if (GetData (data, "now_page", out nowPageNum) == false) {
				return false;
			}
			now_page = nowPageNum;

			int maxPage = 0;
			if (GetData (data, "max_page", out maxPage) == false) {
				return false;
			}
			max_page = maxPage;

			int countPerPage;
			if (GetData (data, "count_per_page", out countPerPage) == false) {
				return false;
			}
			count_per_page = countPerPage;

			// 受け取るアイテム　取ってくる
			Dictionary<int, InBoxSendHistoryItemData> itemList;
			List<InBoxSendHistoryItemData> itemList2;
			if (getUserBoxItems (data, out itemList, out itemList2) == false) {
				return false;
			 }
			InBoxSendHistoryItemList = itemList;	// プロパティに格納
			listInBoxSendHistoryItemList = itemList2;

			return true;
		}

		// 受け取るアイテム
		private static bool getUserBoxItems(IDictionary data, out Dictionary<int, InBoxSendHistoryItemData> itemList, out List<InBoxSendHistoryItemData> listhistories)
		{
			itemList = null;
			listhistories = null;

			if (NetworkTest.IsTest == false) {
				List<object> itemDatas;
				// A null list yields empty collections; an element that is not a dictionary fails
				// the whole call and leaves both outputs null.
				if(GetData(data, "user_box_histories", out itemDatas) == false) {	// 重要な構造体
					return false;
				}
				var ret = new Dictionary<int, InBoxSendHistoryItemData>();
				var retlist = new List<InBoxSendHistoryItemData>();

				if(itemDatas != null) {
					int count = 0;
					foreach(var v in itemDatas) {
						var d = v as IDictionary;
						if(d == null) {
							return false;
						}
						InBoxSendHistoryItemData inBoxSendHistoryItemData;
						if(JsonHelper.FromJson<InBoxSendHistoryItemData>(d, out inBoxSendHistoryItemData) == false) {
							return false;
						}
						// Keys are the running position 0, 1, 2 and so on, not the entry id, so
						// dictionary key n and list index n refer to the same entry.
						ret.Add(count, inBoxSendHistoryItemData);
						retlist.Add(inBoxSendHistoryItemData);
						count += 1;
					}
				}
				itemList = ret;
				listhistories = retlist;
			}
			else
			{
				// In test mode the response is not read and both collections are empty.
				itemList = new Dictionary<int, InBoxSendHistoryItemData>();
				listhistories = new List<InBoxSendHistoryItemData>();
			}

			return true;
		}
	}
}
