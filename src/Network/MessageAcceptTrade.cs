/*
 * Confirms a trade: the constructor copies up to three of the player's footballer ids into a fixed
 * array and wraps any inbox-player or item data in send parameters, and SendContent turns these
 * into the request body together with the trade id. On success the updated player record is read
 * from the reply's user field; the status code is kept in every case.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

namespace Network
{
	/// <summary>
	/// 交換の決定
	/// 「申請された」状態を「決定された」状態へ移行させます
	/// </summary>
	public class MessageAcceptTrade : Message
	{
		public StatusCode status_Code { get; private set; }

		public int trade_id { get; private set; }

		public long[] footBallerList;

		private TradeInboxPlayerSendParameter inboxPlayerParameter;

		private TradeItemSendParameter itemParameter;

		public UserData MyData { get; private set; }

		public MessageAcceptTrade( Callback callback, int _trade_id, List<long> _userFootBallerList, List<TradeInboxPlayerData> inboxPlayerDatas, List<TradeItemData> itemDatas ) : base( Command.AcceptTrade, callback )
		{
			this.trade_id = _trade_id;

			// Always three slots: ids beyond the third are dropped and missing ones become 0, so
			// [5, 9] gives {5, 9, 0}. The list itself must not be null since Count is read.
			this.footBallerList = new long[3];

			for(int i = 0; i < this.footBallerList.Length; ++i )
			{
				this.footBallerList[i] = i < _userFootBallerList.Count ? _userFootBallerList[i] : 0;
			}

			// Null or empty lists leave the parameter null so nothing is added to the body.
			if( inboxPlayerDatas != null && inboxPlayerDatas.Count > 0 )
			{
				this.inboxPlayerParameter = new TradeInboxPlayerSendParameter( inboxPlayerDatas );
			}

			if( itemDatas != null && itemDatas.Count > 0 )
			{
				this.itemParameter = new TradeItemSendParameter( itemDatas );
			}


		}

		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			url = this.GetUrlWithStandardParam( this.Command );


			data = new Dictionary<string, object>();

			//トレードIDです
			data.Add("trade_id", this.trade_id );

			if ( this.footBallerList != null )
			{
				for(int i = 0; i < this.footBallerList.Length; ++i )
				{
					// Zero slots are skipped, so keys follow slot position: {5, 0, 9} sends
					// user_footballer_id1 and user_footballer_id3.
					if( this.footBallerList[i] == 0 )
					{
						continue;
					}

					//交換に出す選手のIDです
					data.Add("user_footballer_id" + ( i + 1 ), this.footBallerList[i]);
				}
			}

			if( this.inboxPlayerParameter != null )
			{

				// JsonHelper.ToJson receives the body dictionary itself, so the parameter's fields
				// go into the same request body.
				JsonHelper.ToJson( this.inboxPlayerParameter , data );
			}

			if( this.itemParameter != null )
			{

				JsonHelper.ToJson( this.itemParameter , data );
			}
			return true;
		}

		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			// Recorded before the success check, so callers see the code even on failure.
			this.status_Code = statusCode;

			if( success == false )
				return false;

			UserData userData;
			if( ! JsonHelper.FromJson( data, out userData , "user" ) )
				return false;

			this.MyData = userData;
			return true;
		}
	}
}
