/*
 * Requests the trade state from the server, optionally for one trade id, and parses the reply into
 * trades, item rows, footballer rows and the caller's own user data. The constructor first reads
 * game constants to decide which trade_type_id means the sending side and which the receiving
 * side. After CallbackNetworkContent succeeds, GetTradesDataAlive picks the live trade, and the
 * two list getters filter the stored rows by trade id and side into new TradeItemData and
 * TradeInboxPlayerData objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{
	public class MessageGetTrade : Message
	{
		public enum STATE
		{
			NOT_TRADE = 0,
			
			REQUEST = 1,
			ACCEPT  = 2,
			DECI    = 3,
			CONFIRM = 4
		};

		/// <summary>
		/// One element of the response's trades array; the footballer slots are int?, so any of
		/// them may come back null.
		/// </summary>
		[JsonSerializable]
		public class TradesData
		{
			public int    id;
			public int    alive;
			public int    status_from;
			public int    status_to;
			public int    advance;
			public int    from_user_id;
			public int    from_user_notify;
			public int?   from_user_footballer_id1;
			public int?   from_user_footballer_id2;
			public int?   from_user_footballer_id3;
			public int    to_user_id;
			public int    to_user_viewed;
			public int    to_user_notify;
			public int?   to_user_footballer_id1;
			public int?   to_user_footballer_id2;
			public int?   to_user_footballer_id3;
			public int    to_game_point;
		}

		/// <summary>
		/// One item row of user_trade_item_list, tied to a trade by trade_id and to a side by
		/// trade_type_id.
		/// </summary>
		[JsonSerializable]
		class UserTradeItemData
		{
			public int trade_id;
			public int trade_type_id;
			public int item_id;
			public int item_count;
		}

		/// <summary>
		/// One footballer row of user_box_trade_footballer_list, matched to a trade and a side the
		/// same way as the item rows.
		/// </summary>
		[JsonSerializable]
		class UserBoxTradeFootballerData
		{
			public int trade_id;
			public int trade_type_id;
			public int user_box_id;
			public string name;
			public OwnedFootballerType footballer_type;
			public int footballer_id;
		}

		/// <summary>
		/// The defaults 1 and 2 stay in force when the matching game constant is not found.
		/// </summary>
		int TRADE_TYPE_ID_FROM_USER = 1;
		int TRADE_TYPE_ID_TO_USER = 2;

		/// <summary>
		/// Both stay null until a full response is parsed, and the list getters return empty lists
		/// until then.
		/// </summary>
		List<UserTradeItemData> userTradeItemDataList = null;
		List<UserBoxTradeFootballerData> userBoxTradeFootballerDataList = null;

		/// <summary>
		/// A trade_id of 0, the default, means the request carries no trade_id parameter.
		/// </summary>
		public MessageGetTrade(Callback callback, int _trade_id = 0)
			: base(Command.GetTrade, callback)
		{
			trade_id = _trade_id;

			//交換種別IDの設定を取得する
			GameConstantData TTFU = GameConstantDataManager.Get("TRADE_TYPE_ID_FROM_USER");
			if (TTFU != null)
			{
				TRADE_TYPE_ID_FROM_USER = TTFU.intValue;
			}

			GameConstantData TTTU = GameConstantDataManager.Get("TRADE_TYPE_ID_TO_USER");
			if (TTTU != null)
			{
				TRADE_TYPE_ID_TO_USER = TTTU.intValue;
			}
		}

		public StatusCode status_Code
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the trades data list.
		/// </summary>
		/// <value>The trades data list.</value>
		public List<TradesData> TradesDataList
		{
			get;
			private set;
		}

		public int trade_id
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets my data.
		/// </summary>
		/// <value>The my data.</value>
		public UserData MyData
		{
			get;
			private set;
		}

		/// <summary>
		/// Sends the content.
		/// </summary>
		/// <returns><c>true</c>, if content was sent, <c>false</c> otherwise.</returns>
		/// <param name="url">URL.</param>
		/// <param name="data">Data.</param>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);

			//トレードIDを設定する
			if (trade_id != 0)
			{
				// For example, trade_id 42 appends "&trade_id=42" to the standard URL.
				url += string.Format("&trade_id={0}", trade_id);
			}

			return true;
		}

		/// <summary>
		/// Callbacks the network content.
		/// </summary>
		/// <returns><c>true</c>, if network content was callbacked, <c>false</c> otherwise.</returns>
		/// <param name="success">If set to <c>true</c> success.</param>
		/// <param name="data">Data.</param>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}


			// Parts are parsed in a fixed order, and the first failure returns false. Properties
			// set before it, such as TradesDataList, keep their new values, while later ones stay
			// as they were.
			List<TradesData> tradesDataList;
			if (!GetTradesData(data, out tradesDataList))
			{
				return false;
			}

			TradesDataList = tradesDataList;



			List<UserTradeItemData> userTradeItemDataList_;
			if (!GetUserTradeItemData(data, out userTradeItemDataList_))
			{
				return false;
			}

			userTradeItemDataList = userTradeItemDataList_;


			List<UserBoxTradeFootballerData> userBoxTradeFootballerDataList_;
			if (!GetUserBoxTradeFootballerData(data, out userBoxTradeFootballerDataList_))
			{
				return false;
			}

			userBoxTradeFootballerDataList = userBoxTradeFootballerDataList_;


			UserData myData;
			if (!JsonHelper.FromJson(data, out myData, "user"))
			{
				return false;
			}

			MyData = myData;
			// status_Code is recorded only when every part has parsed.
			status_Code = statusCode;

			return true;
		}

		//交換するリストの更新
		private static bool GetTradesData(IDictionary data, out List<TradesData> tradesDataList)
		{
			tradesDataList = null;
			// In test mode the response is not read, and an empty list is returned as success.
			if (!NetworkTest.IsTest)
			{
				List<object> tradesDataArray = null;
				if (!GetData(data, "trades", out tradesDataArray))
				{
					return false;
				}

				List<TradesData> tDataList = new List<TradesData>();
				// A null trades array yields an empty list, but any element that is not an object
				// or fails to deserialize fails the whole parse.
				if (tradesDataArray != null)
				{
					foreach (var value in tradesDataArray)
					{
						IDictionary tDataDictionary = value as IDictionary;
						if (tDataDictionary == null)
						{
							return false;
						}
						TradesData tDataData;
						if (!JsonHelper.FromJson(tDataDictionary, out tDataData))
						{
							return false;
						}
						tDataList.Add(tDataData);
					}
				}
				tradesDataList = tDataList;
			}
			else
			{
				tradesDataList = new List<TradesData>();
			}
			return true;
		}

		private bool GetUserTradeItemData(IDictionary data, out List<UserTradeItemData> dataList)
		{
			dataList = null;

			List<object> dataArray = null;
			if (!GetData(data, "user_trade_item_list", out dataArray))
			{
				return false;
			}

			List<UserTradeItemData> list = new List<UserTradeItemData>();

			if (dataArray != null)
			{
				foreach (var value in dataArray)
				{
					IDictionary dataDictionary = (IDictionary) value;
					if (dataDictionary == null)
					{
						return false;
					}

					UserTradeItemData data2 = null;
					if (!JsonHelper.FromJson(dataDictionary, out data2))
					{
						return false;
					}
					list.Add(data2);
				}
			}
			
			dataList = list;
			
			return true;
		}

		private bool GetUserBoxTradeFootballerData(IDictionary data, out List<UserBoxTradeFootballerData> dataList)
		{
			dataList = null;
			
			List<object> dataArray = null;
			if (!GetData(data, "user_box_trade_footballer_list", out dataArray))
			{
				return false;
			}

			List<UserBoxTradeFootballerData> list = new List<UserBoxTradeFootballerData>();

			if (dataArray != null)
			{
				foreach (var value in dataArray)
				{
					IDictionary dataDictionary = (IDictionary) value;
					if (dataDictionary == null)
					{
						return false;
					}

					UserBoxTradeFootballerData data2 = null;
					if (!JsonHelper.FromJson(dataDictionary, out data2))
					{
						return false;
					}
					list.Add(data2);
				}
			}
			
			dataList = list;
			
			return true;
		}

		/// <summary>
		/// Returns the first trade whose alive equals 1, or null when none matches or nothing was
		/// parsed; for alive values 0, 1, 1 the second entry is returned.
		/// </summary>
		public TradesData GetTradesDataAlive()
		{
			if (TradesDataList == null)
			{
				return null;
			}

			for (int i = 0; 
			     i < TradesDataList.Count;
			     ++i)
			{
				if (TradesDataList[i].alive == 1)
				{
					return TradesDataList[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Builds new TradeItemData objects holding only item_id and item_count for rows that match
		/// tradeId and the side. With the default constants, isFrom true keeps trade_type_id 1 and
		/// false keeps 2.
		/// </summary>
		public List<TradeItemData> GetTradeItemDataList(int tradeId, bool isFrom)
		{
			List<TradeItemData> ret = new List<TradeItemData>();

			if (userTradeItemDataList == null)
			{
				return ret;
			}

			foreach (UserTradeItemData itemData in userTradeItemDataList)
			{
				if (tradeId != itemData.trade_id)
				{
					continue;
				}

				// A row whose trade_type_id matches neither constant is never returned for either
				// side.
				if (isFrom &&
				    itemData.trade_type_id != TRADE_TYPE_ID_FROM_USER)
				{
					continue;
				}
				else if (!isFrom &&
				         itemData.trade_type_id != TRADE_TYPE_ID_TO_USER)
				{
					continue;
				}

				TradeItemData tradeItemData = new TradeItemData();
				tradeItemData.item_id = itemData.item_id;
				tradeItemData.item_count = itemData.item_count;
				ret.Add(tradeItemData);
			}

			return ret;
		}

		/// <summary>
		/// Uses the same trade and side filter as GetTradeItemDataList, copying box id, name, type
		/// and footballer id into new TradeInboxPlayerData objects.
		/// </summary>
		public List<TradeInboxPlayerData> GetTradeInboxPlayerDataList(int tradeId, bool isFrom)
		{
			List<TradeInboxPlayerData> ret = new List<TradeInboxPlayerData>();

			if (userBoxTradeFootballerDataList == null)
			{
				return ret;
			}

			foreach (UserBoxTradeFootballerData playerData in userBoxTradeFootballerDataList)
			{
				if (tradeId != playerData.trade_id)
				{
					continue;
				}
				
				if (isFrom &&
				    playerData.trade_type_id != TRADE_TYPE_ID_FROM_USER)
				{
					continue;
				}
				else if (!isFrom &&
				         playerData.trade_type_id != TRADE_TYPE_ID_TO_USER)
				{
					continue;
				}
				
				TradeInboxPlayerData tradePlayerData = new TradeInboxPlayerData();
				tradePlayerData.user_box_id = playerData.user_box_id;
				tradePlayerData.name = playerData.name;
				tradePlayerData.footballer_type = playerData.footballer_type;
				tradePlayerData.footballer_id = playerData.footballer_id;
				ret.Add(tradePlayerData);
			}
			
			return ret;
		}
	}
}
