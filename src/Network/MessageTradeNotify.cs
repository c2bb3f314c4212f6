/*
 * Polls the server for trade notifications, optionally for one trade, and reads back a list of
 * notifications and an alive count. SendContent sends no body; a trade ID other than 0 is appended
 * to the URL as a query parameter. CallbackNetworkContent stores the status code, then parses the
 * "notifies" list through GetTradesData and the "alive_cnt" number, and fails if either is
 * missing. IsTradeIcon then answers whether there is anything to show.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// トレードへの誘い通知メッセージ
	/// </summary>
	public class MessageTradeNotify : Message
	{
		//-----------------------------------------------------------------
		// enum
		//-----------------------------------------------------------------
		/// <summary>
		/// 通知種別
		/// </summary>
		public enum TYPE
		{
			/// <summary>
			/// The values are explicit and start at 1, so none of them equals the default 0 of an
			/// unset int.
			/// </summary>
			NOTIFY_TYPE_REQUEST 			= 1 ,	//!< トレード要求
			NOTIFY_TYPE_RESPONSE 			= 2 ,	//!< トレード受諾
			NOTIFY_TYPE_CANCELED_DEAD 		= 3 ,	//!< トレードキャンセル通知（死活）
			NOTIFY_TYPE_COMPLETE 			= 4 ,	//!< トレード完了
			NOTIFY_TYPE_BACK_GAME_POINT 	= 5 ,	//!< トレードキャンセル通知（戻り）
			NOTIFY_TYPE_NOT_BACK_GAME_POINT = 6 ,	//!< トレードキャンセル通知（戻り無し）
		};

		//-----------------------------------------------------------------
		// const
		//-----------------------------------------------------------------

        [JsonSerializable]
        public class NotifyData
        {
            public string id;
            public int type;
            public int alive;
            public string from_user_id;
            public string to_user_id;
        }

		//-----------------------------------------------------------------
		// member
		//-----------------------------------------------------------------

		/// <summary>
		/// ステータスコードを取得します
		/// </summary>
		public StatusCode status_Code { get; private set; }

		/// <summary>
		/// notifyで得た内容数
		/// </summary>
		public int alive_cnt { get; private set; }

		/// <summary>
		/// notify通知要求するトレードID
		/// </summary>
		public int trade_id { get; private set; }

		/// <summary>
		/// notify取得した情報
		/// </summary>
		public NotifyData notifyData{ get; private set; }

		/// <summary>
		/// notifyリスト
		/// </summary>
		public List<NotifyData> NotifyDataList{ get; private set; }

		//-----------------------------------------------------------------
		// function
		//-----------------------------------------------------------------

		/// <summary>
		/// トレードへの誘い通知メッセージ
		/// </summary>
		public MessageTradeNotify( Callback callback , int _trade_id = 0 )
			: base( Command.TradeNotify , callback )
		{
			trade_id = _trade_id;
		}
		
		/// <summary>
		/// 送信
		/// </summary>
		protected override bool SendContent( ref string url , ref IDictionary data )
		{
			url = this.GetUrlWithStandardParam( this.Command );
			// A trade_id of 0, the constructor's default, leaves the plain command URL. A trade_id
			// of 15, for example, appends "&trade_id=15".
			if( trade_id != 0 ) url = url + string.Format( "&trade_id={0}" ,trade_id );
			return true;
		}

		/// <summary>
		/// ネットワーク戻り値からこのメッセージに渡された情報の回収
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			// Stored before the success check, so it is available after a failure too.
			this.status_Code = statusCode;

			if ( success == false )
			{
				return false;
			}

			// notify情報の取得
			List<NotifyData> notifys;
			if( GetTradesData( data , out notifys ) == false )
			{
				return false;
			}
			NotifyDataList = notifys;

			int alive;
			if( GetData( data , "alive_cnt" , out alive ) == false )
			{
				return false;
			}
			alive_cnt = alive;

			return true;
		}

		/// <summary>
		/// リストを取得
		/// </summary>
		private static bool GetTradesData( IDictionary data , out List<NotifyData> tradesDataList )
		{
			// The out value is null on every failure path and is replaced only after the whole
			// list has parsed.
			tradesDataList = null;
			
			if (NetworkTest.IsTest == false)
			{
				List<object> tradesList;
				if (GetData (data, "notifies", out tradesList) == false) {
					return false;
				}
				
				List<NotifyData> tempTradesDataList = new List<NotifyData>();
				
				// データからトレード通知情報を取得
				if (tradesList != null) {
					
					foreach (object item in tradesList) {
						

						IDictionary itemData = item as IDictionary;
						if (itemData == null) {
							return false;
						}
						
						NotifyData playerData;
						if (JsonHelper.FromJson<NotifyData>(itemData, out playerData) == false)
						{
							return false;
						}
						
						tempTradesDataList.Add(playerData);
					}
				}
				tradesDataList = tempTradesDataList;
				
			}
			else
			{
				// In test mode no data is read and an empty list is returned.
				tradesDataList = new List<NotifyData>();
			}
			
			return true;
		}

		/// <summary>
		/// Notifyがあるかを返す
		/// </summary>
		public bool IsTradeIcon()
		{
			// Returns true if at least one notification was parsed or alive_cnt is positive; an
			// empty list with alive_cnt 2, for example, still returns true. Before a successful
			// response both are at their defaults and the method returns false.
			if (NotifyDataList != null && NotifyDataList.Count > 0) {
				return true;
			}

			if (alive_cnt > 0) {
				return true;
			}

			return false;
		}
	}
}
