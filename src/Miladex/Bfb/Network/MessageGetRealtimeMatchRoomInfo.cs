/*
 * Fetches the info for a realtime match room identified by a room session id. The constructor
 * records the id with ResultCode Non, SendContent posts that id to the command URL, and
 * CallbackNetworkContent sets ResultCode and, only on success, Response. Three server status codes
 * get their own Result values instead of the generic ErrorServer, so callers can branch on them.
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

	public class MessageGetRealtimeMatchRoomInfo:SwaggerBasedMessage {

		// Result
		public enum Result {
			Non									= 0,
			Success								= 1,
			ErrorNetwork						= 2,
			ErrorServer							= 3,
			ErrorNotToJoinTournament			= 4,
			ErrorKickedFromRealtimeRoomByRoomOwner= 5,
			ErrorUnusedRoomExpired				= 6,
		}
		public Result ResultCode { get; protected set; }

		// Response
		public ResponseGetRealtimeMatchRoomInfo Response { get; protected set; }

		// RequestData
		public string room_session_id { get; protected set; }

		/// <summary>
		/// The short form passes null as the error-dialog callback.
		/// </summary>
		public MessageGetRealtimeMatchRoomInfo(Callback callback, string room_session_id):
			this(callback, null, room_session_id) {}
		public MessageGetRealtimeMatchRoomInfo(Callback callback, CallbackErrorDialog callbackErrorDialog, string room_session_id):
			base(Command.GetRealtimeMatchRoomInfo, callback, callbackErrorDialog) {
			this.room_session_id = room_session_id;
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
			return result;
		}

		protected override bool CallbackNetworkContent(bool succeeded, IDictionary responseDict, global::Network.StatusCode statusCode) {
			//--- ネットワークエラー
			if(!succeeded) {
				// Each of the three listed status codes keeps its own Result; Non becomes
				// ErrorNetwork and any other code becomes ErrorServer. For example, a
				// KICKED_FROM_REALTIME_ROOM_BY_ROOM_OWNER status yields ResultCode 5 and leaves
				// Response null.
				switch(statusCode) {
					case global::Network.StatusCode.Non:
						this.ResultCode = Result.ErrorNetwork;
						break;
					case global::Network.StatusCode.NOT_TO_JOIN_TOURNAMENT:
						this.ResultCode = Result.ErrorNotToJoinTournament;
						break;
					case global::Network.StatusCode.KICKED_FROM_REALTIME_ROOM_BY_ROOM_OWNER:
						this.ResultCode = Result.ErrorKickedFromRealtimeRoomByRoomOwner;
						break;
					case global::Network.StatusCode.UNUSED_ROOM_EXPIRED:
						this.ResultCode = Result.ErrorUnusedRoomExpired;
						break;
					default:
						this.ResultCode = Result.ErrorServer;
						break;
				}
				return succeeded = false;
			}

			//--- スワッガーベースの共通処理
			this.Response = this.ReceiveResponse<ResponseGetRealtimeMatchRoomInfo>(responseDict);
			succeeded = (this.Response != null);
			{
				this.ResultCode = ((!succeeded) ? Result.ErrorServer: Result.Success);
			}
			return succeeded;
		}
	}
}
