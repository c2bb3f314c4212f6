/*
 * Requests one page of the user box history and parses the page numbers and the user_box_histories
 * array. The entries are stored twice, as a dictionary keyed by position and as a list, both
 * holding the same objects in the same order.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetUserBoxHistoryItems : Message
	{
		/// <summary>
		/// One history entry; every field, counts and flags included, arrives as a readonly string.
		/// </summary>
		[JsonSerializable]
		public class InBoxHistoryItemData
		{
			public readonly string	id;				// ユーザーボックスID
			public readonly string	reason_id;			// プレゼント理由ID
			public readonly string	send_user_id;		// プレゼントを送ってきたユーザーID
			public readonly string	send_club_name;		// プレゼントを送ってきたユーザーチーム
			public readonly string	target_type;		// Item種類(1:TYPE_CENTER,2:TYPE_FW,3:TYPE_MF,4:TYPE_DF_GK,6ITEM)
			public readonly string	target_id;			// Item種類ID
			public readonly string	name;				// アイテム名
			public readonly string	cnt;				// プレゼント数
			public readonly string	received;			// 受取完了したか? 0:未受け取り 1:受取済み
			public readonly string	created_at;			// 受け取り日時
			public readonly string	updated_at;
			public readonly string	sell;
		}

		/// <summary>
		/// A tagetPage of 0 sends no page parameter; any other value is sent as "&amp;page="
		/// followed by the number.
		/// </summary>
		public MessageGetUserBoxHistoryItems(Callback callback,int tagetPage)
			: base(Command.GetUserBoxHistoryItems, callback)
		{
			TagetPage = tagetPage;
		}

		public int TagetPage
		{
			get;
			private set;
		}

		public int now_page
		{
			get;
			private set;
		}

		public int max_page
		{
			get;
			private set;
		}

		public int count_per_page
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the box history items by index.
		/// </summary>
		public Dictionary<int, InBoxHistoryItemData> InBoxHistoryItemList {
			get;
			private set;
		}
		/// <summary>
		/// Gets the box history item list.
		/// </summary>
		public List<InBoxHistoryItemData> listInBoxHistoryItemList {
			get;
			private set;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			if (TagetPage != 0)
			{
				url += string.Format("&page={0}", TagetPage);
			}
			return true;
		}

		/// <summary>
		/// now_page, max_page and count_per_page are read in that order before the entries. A
		/// failure returns false and keeps only the values already assigned.
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{

			if (!success)
			{
					return false;
			}

			// 現在のページ	
			int nowPage = 0;
			if (!GetData(data, "now_page", out nowPage ))
			{
				return false;
			}
			now_page = nowPage;

			// 最終ページ
			int maxPage = 0;
			if (!GetData(data, "max_page", out maxPage ))
			{
				return false;
			}
			max_page = maxPage;
			
			// ページの最大表示数
			int countPerPage = 0;
			if (!GetData(data, "count_per_page", out countPerPage ))
			{
				return false;
			}
			count_per_page = countPerPage;

			/// 一覧情報

			Dictionary<int, InBoxHistoryItemData> itemList;
			List<InBoxHistoryItemData> listhistories;
				
			if (!getUserBoxItems(data, out itemList, out listhistories))
			{
				return false;
			}
			InBoxHistoryItemList = itemList;
			listInBoxHistoryItemList = listhistories;

			return true;
		}


		/// <summary>
		/// Box一覧情報の取得
		/// </summary>
		/// <returns><c>true</c>, if user box items was gotten, <c>false</c> otherwise.</returns>
		/// <param name="data">Data.</param>
		/// <param name="itemList">Item list.</param>
		private static bool getUserBoxItems(IDictionary data, out Dictionary<int, InBoxHistoryItemData> itemList, out List<InBoxHistoryItemData> listhistories)
		{
			// Both outputs are null on failure; in test mode both are empty and the response is
			// not read.
			itemList = null;
			listhistories = null;
			if (!NetworkTest.IsTest)
			{
				List<object> giftArray = null;
				if (!GetData(data, "user_box_histories", out giftArray))
				{
					return false;
				}
				
				Dictionary<int, InBoxHistoryItemData> gifts = new Dictionary<int, InBoxHistoryItemData>();
				List<InBoxHistoryItemData> gifts1 = new List<InBoxHistoryItemData>();
				// A null array yields an empty dictionary and an empty list.
				if (giftArray != null)
				{
					var i = 0;
					foreach (var value in giftArray)
					{
						IDictionary giftDict = value as IDictionary;
						if (giftDict == null)
						{
							return false;
						}
						
						// An element that is not an object or fails to deserialize stops the whole
						// parse.
						InBoxHistoryItemData giftData;
						if (!JsonHelper.FromJson(giftDict, out giftData))
						{
							return false;
						}
						// i grows only after an entry is stored, so three entries give keys 0, 1
						// and 2, and itemList[1] is the same object as listhistories[1].
						gifts.Add(i, giftData);
						gifts1.Add(giftData);
						i++;
					}
				}
				itemList = gifts;
				listhistories = gifts1;
			}
			else
			{
				itemList = new Dictionary<int, InBoxHistoryItemData>();
				listhistories = new List<InBoxHistoryItemData>();
			}
			return true;
		}


	}




}
