/*
 * Requests a page of the player's inbox items and unpacks the response into four results: the
 * items keyed by id, a list of reason ids, the user's own data and a total count. SendContent adds
 * paging and filter parameters only when a limit is set. CallbackNetworkContent fills the
 * properties in a fixed order and stops at the first part that fails to parse, so properties
 * assigned before that point keep their new values. In test mode the two list helpers return empty
 * collections without reading the response.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetUserBoxItems : Message
	{
		[JsonSerializable]
		public class InBoxItemData
		{
			public readonly int id;
			public readonly Reason reason_id;
			public readonly string send_club_name;
			public readonly MessageSellItem.ItemType target_type;
			public readonly int target_id;
			public readonly int cnt;
			public readonly string stored_at;
			public readonly string name;
			public readonly int? target_sub_type;

			public InBoxItemData()
			{

			}

			/// <summary>
			/// A null target_sub_type compares unequal to 2, so an item with no sub type is never
			/// counted as trading.
			/// </summary>
			public bool IsTrading()
			{
				return target_sub_type == 2;
			}
		}

		public enum Filter : int
		{
			ALL = 1,
			ITEM = 2,     // アイテム
			PC_FOOTBALLER = 3,    // 自分のクラブの選手(未)
			BARCODE_FOOTBALLER = 4, // カード選手(未)
			FOOTBALLER = 5, //選手（クラブ・カード選手の区別なく)(未)
		}

		public enum Reason : int
		{
			NONE = 0,
			REWARD = 1, // 報酬
			EMBLEM = 2, // チームエンブレム
			LOGIN = 3,
			MANAGEMENT = 4,
			GACHA = 5,  // ガチャ
			PRESENT = 6,    // プレゼント
			INVITATION = 7, // 招待
			MISSON_CLEAR_BONUS = 8, // ミッションクリアボーナス
		}

		/// <summary>
		/// InBoxItemList starts null and is only replaced after the item list parses successfully.
		/// </summary>
		public MessageGetUserBoxItems(Message.Callback callback, int inBoxLimit, int inBoxOffset, Filter filter = Filter.ALL) : base(Command.GetUserBoxItems, callback) {
			InBoxLimit = inBoxLimit;
			InBoxOffset = inBoxOffset;
			InBoxItemList = null;
			FilterType = filter;
		} 

		public int InBoxLimit { get; private set; }

		public int InBoxOffset { get; private set; }

		public UserData MyData { get; private set; }

		public Filter FilterType { get; private set; }	// 受け取るリストに制限をかけるかどうか

		public Dictionary<int, InBoxItemData> InBoxItemList { get; private set; }

		public List<long> UngiftableReasonIdList { get; private set; }

		public int TotalCount { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithStandardParam(this.Command);	// ゲットコマンドから、URL文字列と、Commandコマンドを取ってくる

			// A limit of zero leaves out all three parameters, including the filter. Example:
			// limit 20, offset 40 and Filter.ITEM append "&limit=20&offset=40&filter_type=2".
			if (InBoxLimit != 0) {	// InBoxLimitがゼロじゃないなら 一回に受け取るアイテム数を指定
				url += string.Format("&limit={0}&offset={1}&filter_type={2}", InBoxLimit, InBoxOffset, (int)FilterType);	// &limit={0}&offset={1}&filter_type
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(success == false)
			{
				return false;
			}
			// 受け取るアイテム　取ってくる
			Dictionary<int, InBoxItemData> itemList;
			if (getUserBoxItems(data, out itemList) == false) {
				return false;
			}
			InBoxItemList = itemList;	// プロパティに格納

			// UngiftableReasonIdListというアイテムが格納してある
			List<long> reasonIdList;
			if (GetUngiftableReasonIdList(data, out reasonIdList) == false) {
				return false;
			}
			UngiftableReasonIdList = reasonIdList;	// プロパティに格納

			// きっと、プレイヤー自身の基本情報を格納してある
			UserData myData;
			if(JsonHelper.FromJson<UserData>(data, out myData, "user") == false) {
				return false;
			}
			MyData = myData;	// プロパティに格納

			// 受け取る商品数が格納してある
			int totalCount = 0;
			if(GetData(data, "total_count", out totalCount) == false) {
				return false;
			}
			TotalCount = totalCount;	//プロパティに格納
			
			return true;
		}

		// 受け取るアイテム
		private static bool getUserBoxItems(IDictionary data, out Dictionary<int, InBoxItemData> itemList)
		{
			itemList = null;

			if (NetworkTest.IsTest == false) {
				List<object> itemDatas;
				if(GetData(data, "items", out itemDatas) == false) {
					return false;
				}
				var ret = new Dictionary<int, InBoxItemData>();
				// A null "items" value gives an empty dictionary rather than a failure, but any
				// element that is not a dictionary fails the whole list.
				if(itemDatas != null) {
					foreach(var v in itemDatas) {
						var d = v as IDictionary;
						if(d == null) {
							return false;
						}
						InBoxItemData inBoxItemData;
						if(JsonHelper.FromJson<InBoxItemData>(d, out inBoxItemData) == false) {
							return false;
						}
						// Items are keyed by their id; Dictionary.Add throws if two items share
						// the same id.
						ret.Add(inBoxItemData.id, inBoxItemData);
					}
				}
				itemList = ret;
			}
			else
			{
				itemList = new Dictionary<int, InBoxItemData>();
			}

			return true;
		}

		private static bool GetUngiftableReasonIdList(IDictionary data, out List<long> reasonIdList)
		{
			reasonIdList = null;

			if (NetworkTest.IsTest == false) {
				List<object> itemDatas;
				if (GetData(data, "ungiftable_reason_id_list", out itemDatas) == false) {
					return false;
				}
				var ret = new List<long>();
				if (itemDatas != null) {
					foreach (var v in itemDatas) {
						// Each element must be a boxed long; unboxing any other boxed type throws
						// InvalidCastException.
						ret.Add((long)v);
					}
				}
				reasonIdList = ret;
			} else {
				reasonIdList = new List<long>();
			}

			return true;
		}
	}
}
