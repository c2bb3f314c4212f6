/*
 * Asks the server to remove a user from a realtime match room. The constructor stores the room
 * session id and the target user id, and SendContent posts both to the command URL.
 * CallbackNetworkContent records only a Result. No response body is parsed, so success depends on
 * the transport outcome alone.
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

	public class MessageKickUserFromRealtimeMatchRoom:SwaggerBasedMessage {

		// Result
		public enum Result {
			Non				= 0,
			Success			= 1,
			ErrorNetwork	= 2,
			ErrorServer		= 3,
		}
		public Result ResultCode { get; protected set; }

		// RequestData
		public string room_session_id { get; protected set; }
		public int target_user_id { get; protected set; }

		public MessageKickUserFromRealtimeMatchRoom(Callback callback, string room_session_id, int target_user_id):
			this(callback, null, room_session_id, target_user_id) {}
		public MessageKickUserFromRealtimeMatchRoom(Callback callback, CallbackErrorDialog callbackErrorDialog, string room_session_id, int target_user_id):
			base(Command.KickUserFromRealtimeMatchRoom, callback, callbackErrorDialog) {
			this.room_session_id = room_session_id;
			this.target_user_id = target_user_id;
			this.ResultCode = Result.Non;
		}

		protected override bool SendContent(ref string url, ref IDictionary postParams) {
			bool result = true;

			StringBuilder urlBuilder = new StringBuilder();
			urlBuilder.Append(GetUrlWithBaseParam(this.Command));
			url = urlBuilder.ToString();
			// for POST
			postParams = new Dictionary<string, object>();
			postParams.Add("room_session_id", room_session_id.AsBfbJsonizable());
			// Both keys are distinct literals, so Dictionary.Add cannot throw for a duplicate key
			// here.
			postParams.Add("target_user_id", target_user_id.AsBfbJsonizable());
			return result;
		}

		protected override bool CallbackNetworkContent(bool succeeded, IDictionary responseDict, global::Network.StatusCode statusCode) {
			//--- ネットワークエラー
			if(!succeeded) {
				// Non maps to ErrorNetwork and every other failing status maps to ErrorServer.
				switch(statusCode) {
					case global::Network.StatusCode.Non:
						this.ResultCode = Result.ErrorNetwork;
						break;
					default:
						this.ResultCode = Result.ErrorServer;
						break;
				}
				return succeeded = false;
			}

			//--- 共通処理
			{
				// This point is reached only when succeeded is true, so ResultCode becomes
				// Success; the body in responseDict is not read.
				this.ResultCode = ((!succeeded) ? Result.ErrorServer: Result.Success);
			}
			return succeeded;
		}
	}
}
