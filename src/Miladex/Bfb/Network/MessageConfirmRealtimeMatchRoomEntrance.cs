using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Network;
using System.Text;

namespace Miladex.Bfb.Network
{
	public class MessageConfirmRealtimeMatchRoomEntrance : SwaggerBasedMessage
	{
		/// <summary>
		/// ResultCode stays Non until CallbackNetworkContent runs.
		/// </summary>
		public enum Result
		{
			Non = 0,
			Success = 1,
			ErrorNetwork = 2,
			ErrorServer = 3,
		}

		/// <summary>
		/// Gets the result code.
		/// </summary>
		/// <value>The result code.</value>
		public Result ResultCode { get; protected set; }

		/// <summary>
		/// Gets the response.
		/// </summary>
		/// <value>The response.</value>
		public ResponseConfirmRealtimeMatchRoomEntrance Response { get; protected set; }

		public int room_key { get; protected set; }

		/// <summary>
		/// Passes null as the error dialog callback.
		/// </summary>
		public MessageConfirmRealtimeMatchRoomEntrance(Callback callback, int room_key)
			: this(callback, null, room_key) { }

		public MessageConfirmRealtimeMatchRoomEntrance(Callback callback, CallbackErrorDialog callbackErrorDialog, int room_key)
			: base(Command.ConfirmRealtimeMatchRoomEntrance, callback, callbackErrorDialog)
		{
			this.room_key = room_key;
			this.ResultCode = Result.Non;
		}

		/// <summary>
		/// Sends the content.
		/// </summary>
		/// <param name="url">URL.</param>
		/// <param name="postParams">Post parameters.</param>
		protected override bool SendContent(ref string url, ref IDictionary postParams)
		{
			bool bSendMessage = true;

			StringBuilder sb = new StringBuilder();
			sb.Append(GetUrlWithBaseParam(Command));
			url = sb.ToString();

			// Replaces any dictionary passed in, so room_key is the only posted value.
			postParams = new Dictionary<string, object>();
			postParams.Add("room_key", this.room_key.AsBfbJsonizable());

			// Always true, so this class never holds the request back.
			return bSendMessage;
		}

		/// <summary>
		/// Callbacks the network content.
		/// </summary>
		/// <returns><c>true</c>, if network content was callbacked, <c>false</c> otherwise.</returns>
		/// <param name="succeeded">If set to <c>true</c> succeeded.</param>
		/// <param name="responseDict">Response dict.</param>
		/// <param name="statusCode">Status code.</param>
		protected override bool CallbackNetworkContent(bool succeeded, IDictionary responseDict, StatusCode statusCode)
		{
			if( !succeeded )
			{
				switch(statusCode)
				{
				// A failure with no status code counts as a network error; any other code becomes
				// ErrorServer.
				case global::Network.StatusCode.Non:
					this.ResultCode = Result.ErrorNetwork;
					break;

				default:
					this.ResultCode = Result.ErrorServer;
					break;
				}

				return succeeded = false;
			}

			// レスポンスを取得する
			this.Response = ReceiveResponse<ResponseConfirmRealtimeMatchRoomEntrance>(responseDict);
			// Even after a transport success, a null parsed response is reported as ErrorServer
			// and returns false.
			succeeded = (this.Response != null);
			this.ResultCode = succeeded ? Result.Success : Result.ErrorServer;
			return succeeded;
		}
	}
}
