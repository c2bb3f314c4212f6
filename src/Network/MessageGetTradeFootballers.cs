/*
 * Requests the trade footballer list for one target user and stores the reply's tradeFootballers
 * array as gift records in a dictionary keyed by array position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{
	public class MessageGetTradeFootballers : Message
	{
		public MessageGetTradeFootballers(Callback callback, int toUserId)
			: base(Command.GetTradeFootballers, callback)
		{
			ToUserId = toUserId;
			// ItemGifts stays null until a successful response is parsed.
			ItemGifts = null;
		}

		public int ToUserId
		{
			get;
			private set;
		}

		public Dictionary<int, MessageGetGifts.ItemGift> ItemGifts
		{
			get;
			private set;
		}

		#region implemented abstract members of Message

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			// to_user_id is always appended, including when it is 0.
			url += string.Format("&to_user_id={0}", ToUserId);			
			
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			
			Dictionary<int, MessageGetGifts.ItemGift> itemList;
			
			if (!getGifts(data, out itemList))
			{
				return false;
			}
			ItemGifts = itemList;
			return true;
		}

		#endregion
		
		
		/// <summary>
		/// Keys run 0, 1, 2 in array order, so three entries give keys 0 to 2. A null array gives
		/// an empty dictionary, and test mode skips the response entirely. Any element that is not
		/// an object or fails to deserialize fails the whole parse.
		/// </summary>
		private static bool getGifts(IDictionary data, out Dictionary<int, MessageGetGifts.ItemGift> itemList)
		{
			itemList = null;
			if (!NetworkTest.IsTest)
			{
				List<object> giftArray = null;
				if (!GetData(data, "tradeFootballers", out giftArray))
				{
					return false;
				}
				
				Dictionary<int, MessageGetGifts.ItemGift> gifts = new Dictionary<int, MessageGetGifts.ItemGift>();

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

						MessageGetGifts.ItemGift giftData;
						if (!JsonHelper.FromJson(giftDict, out giftData))
						{
							return false;
						}
						gifts.Add(i++, giftData);
					}
				}

				itemList = gifts;
			}
			
			else
			{
				itemList = new Dictionary<int, MessageGetGifts.ItemGift>();
			}
			
			return true;
		}
	}
}
