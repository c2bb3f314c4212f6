/*
 * Requests quick match info without any request data. The constructor only resets ResultCode to
 * Non. SendContent sets the command URL and leaves postParams as the caller passed it.
 * CallbackNetworkContent maps the outcome to a Result and parses Response on success.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Cassia;
using Miladex.Bfb.Util;
using Miladex.Bfb.Logging;
using Network;
using static Network.Message;
using Miladex;

namespace Miladex.Bfb.Network {

	public class MessageGetRealtimeQuickMatchInfo:SwaggerBasedMessage {

		// Result
		public enum Result {
			Non							= 0,
			Success						= 1,
			ErrorNetwork				= 2,
			ErrorServer					= 3,
			ErrorNoQuickMatchRooms		= 4,
		}
		public Result ResultCode { get; protected set; }

		// Response
		public ResponseGetRealtimeQuickMatchInfo Response { get; protected set; }

		public MessageGetRealtimeQuickMatchInfo(Callback callback):
			this(callback, null) {}
		public MessageGetRealtimeQuickMatchInfo(Callback callback, CallbackErrorDialog callbackErrorDialog):
			base(Command.GetRealtimeQuickMatchInfo, callback, callbackErrorDialog) {
			this.ResultCode = Result.Non;
		}

		/// <summary>
		/// Nothing is added to postParams, unlike the room messages, which replace it with a
		/// dictionary holding room_session_id.
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary postParams) {
			bool result = true;

			StringBuilder urlBuilder = new StringBuilder();
			urlBuilder.Append(GetUrlWithBaseParam(this.Command));
			url = urlBuilder.ToString();
			return result;
		}

		protected override bool CallbackNetworkContent(bool succeeded, IDictionary responseDict, global::Network.StatusCode statusCode) {
			//--- ネットワークエラー
			if(!succeeded) {
				// NO_QUICK_MATCH_ROOMS gets its own Result; Non gives ErrorNetwork and anything
				// else gives ErrorServer, with Response left null.
				switch(statusCode) {
					case global::Network.StatusCode.Non:
						this.ResultCode = Result.ErrorNetwork;
						break;
					case global::Network.StatusCode.NO_QUICK_MATCH_ROOMS:
						this.ResultCode = Result.ErrorNoQuickMatchRooms;
						break;
					default:
						this.ResultCode = Result.ErrorServer;
						break;
				}
				return succeeded = false;
			}

			//--- スワッガーベースの共通処理
			this.Response = this.ReceiveResponse<ResponseGetRealtimeQuickMatchInfo>(responseDict);
			// A null parse result turns a successful exchange into ErrorServer.
			succeeded = (this.Response != null);
			{
				this.ResultCode = ((!succeeded) ? Result.ErrorServer: Result.Success);
			}
			return succeeded;
		}
	}
}
