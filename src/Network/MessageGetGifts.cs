using System;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// 受け取ったライフの履歴の取得
/// </summary>
namespace Network {
	/// <summary>
	/// Fetches gifts addressed to one user, optionally limited to a window of them.
	/// </summary>
	public class MessageGetGifts : Message {
		/// <summary>
		/// 贈与情報の取得メッセージを作成する
		/// </summary>
		/// <param name="callback">callback.</param>
		/// <param name="toUserId">receiving user id.</param>
		/// <param name="itemLimit">item limit (0 if not specified).</param>
		/// <param name="itemOffset">item offset.</param>
		public MessageGetGifts( Message.Callback callback, int toUserId, int itemLimit, int itemOffset ) : base( Command.GetGifts, callback ) {
			ToUserId = toUserId;
			ItemLimit = itemLimit;
			ItemOffset = itemOffset;
			ItemGifts = null;
		}

		/// <summary>
		/// Receiving user id.
		/// </summary>
		/// <value>user id.</value>
		public int ToUserId { get; private set; }
		public int ItemLimit { get; private set; }
		public int ItemOffset { get; private set; }

		/// <summary>
		/// レスポンスのライフ贈与情報
		/// </summary>
		/// <value>The item gifts.</value>
		public Dictionary<int, ItemGift> ItemGifts { get; private set; }

		/// <summary>
		/// 贈与情報
		/// </summary>
		[JsonSerializable]
		public class ItemGift {

			public readonly int		id;
			public readonly string	type;
			public readonly int		state;
		}
		// 送信するデータを構築する。
		override protected bool SendContent( ref string url, ref IDictionary data ) {

			url = this.GetUrlWithStandardParam( Command );
			url = url + string.Format("&to_user_id={0}", ToUserId );
			// The offset is sent only together with the limit. An ItemLimit of 0 drops both
			// parameters, so ItemOffset is then ignored.
			if( ItemLimit != 0 ) {
				url = url + string.Format("&limit={0}&offset={1}", ItemLimit, ItemOffset );
			} 
			return true;
		}

		/// <summary>
		/// ライフ贈与履歴のレスポンス取得処理
		/// </summary>
		/// <returns><c>true</c> if callback network content the specified success data statusCode; otherwise, <c>false</c>.</returns>
		/// <param name="success">If set to <c>true</c> success.</param>
		/// <param name="data">Data.</param>
		/// <param name="statusCode">Status code.</param>
		override protected bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode ) {
			if( success == false ) {
				return false;
			}

			//Giftsの取得
			Dictionary<int, ItemGift> itemList;

			if( getGifts( data, out itemList ) == false ) {
				return false;
			}
			this.ItemGifts = itemList;
			
			return true;
		}

		/// <summary>
		/// 贈与ライフ履歴の取得処理
		/// </summary>
		/// <param name="data"></param>
		/// <param name="itemList"></param>
		/// <returns></returns>
		private static bool getGifts( IDictionary data ,out Dictionary<int, ItemGift> itemList ) {
			itemList = null;
			if( NetworkTest.IsTest == false ) {
				//read body data
				List<object> history_array;
				if( Message.GetData( data ,"gifts" ,out history_array ) == false ) {
					return false;
				}
				
				Dictionary<int, ItemGift> tempData = new Dictionary<int, ItemGift>();
				if( history_array != null ) {
					Int32 counter = 0;
					foreach( object elem in history_array ) {
						IDictionary history = elem as IDictionary;
						if( history == null ) {
							return false;
						}
						
						ItemGift itemGiftList;
						if( JsonHelper.FromJson<ItemGift>( history ,out itemGiftList ) == false ) {
							return false;
						}
						
						// The post-increment gives the first gift key 0, and keys stay unique even
						// if gift ids repeat.
						tempData.Add( counter++, itemGiftList );
					}
				}
				
				itemList = tempData;
			} else {
				itemList = new Dictionary<int, ItemGift>();
			}
			
			return true;
		}
	}
}
