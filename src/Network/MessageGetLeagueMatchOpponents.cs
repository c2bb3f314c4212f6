using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network {
	/// <summary>
	/// 対戦相手一覧情報取得 
	/// </summary>
	public class MessageGetLeagueMatchOpponents : Message {

		public MessageGetLeagueMatchOpponents( Callback callback )
			: this( callback, 0 ) {
			
		}

		/// <summary>
		/// A getCount of 0 means unspecified and sends no cnt parameter.
		/// </summary>
		public MessageGetLeagueMatchOpponents( Callback callback, int getCount )
			: base( Command.GetLeagueMatchOpponents, callback ) {

			this.GetCount = getCount;
		}

		/// <summary>
		/// 取得数 (0なら未指定)
		/// </summary>
		/// <value>The get count.</value>
		public int GetCount { get; private set; }

		/// <summary>
		/// 対戦相手一覧
		/// </summary>
		/// <value>The opponents.</value>
		public List<OpponentData> Opponents { get; private set; }

		[JsonSerializable]
		protected class ResponseData {
			public List<OpponentData> opponents;
		}

		// 送信するデータを構築する。
		override protected bool SendContent( ref string url, ref IDictionary data ) {

			url = this.GetUrlWithStandardParam( Command );
			if( this.GetCount != 0 ) {
				url = url + string.Format("&cnt={0}", this.GetCount );
			}  

			return true;
		}

		/// <summary>
		/// Callbacks the network content.
		/// </summary>
		/// <returns><c>true</c>, if network content was callbacked, <c>false</c> otherwise.</returns>
		/// <param name="success">If set to <c>true</c> success.</param>
		/// <param name="data">Data.</param>
		/// <param name="statusCode">Status code.</param>
		override protected bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode ) {
			if( success == false ) {
				return false;
			}

			ResponseData resData;
			// The whole body is parsed into ResponseData in one step. Opponents takes the parsed
			// list as is, with no checks on its elements.
			if( JsonHelper.FromJson<ResponseData>( data, out resData ) == false ) {
				return false;
			}

			this.Opponents		= resData.opponents;
			
			return true;
		}
	}
}
