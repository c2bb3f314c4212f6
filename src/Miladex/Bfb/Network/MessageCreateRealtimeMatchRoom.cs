/*
 * Request message for creating a realtime match room. The constructors store the seven room
 * settings and set ResultCode to Non; SendContent builds the command URL and copies each setting
 * into postParams under a key equal to its property name; CallbackNetworkContent then turns the
 * outcome into a Result value and, on success, a parsed Response. Read ResultCode and Response
 * only after the callback has run, since until then ResultCode stays Non and Response stays null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Network;
using System.Text;

namespace Miladex.Bfb.Network
{
	public class MessageCreateRealtimeMatchRoom : SwaggerBasedMessage
	{
		/// <summary>
		/// Values are local to this class: ErrorIrregularRealtimeMatchTeamLevel is 7 here but 8 in
		/// MessageEnterRealtimeMatchRoom, so compare by name, not by number.
		/// </summary>
		public enum Result
		{
			Non = 0,
			Success = 1,
			ErrorNetwork = 2,
			ErrorServer = 3,
			ErrorRealtimeMatchServiceUnavailable = 4,
			ErrorNotEnoughItemsToBet = 5,
			ErrorNotEnoughRealtimeMatchPoint = 6,
			ErrorIrregularRealtimeMatchTeamLevel = 7,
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
		public ResponseCreateRealtimeMatchRoom Response { get; protected set; }

		/// <summary>
		/// Sent as an int, not a bool, exactly as stored.
		/// </summary>
		public int is_private_room { get; protected set; }
		public string room_name { get; protected set; }
		public RoomType room_type { get; protected set; }
		public TournamentType tournament_type { get; protected set; }
		public RoomOwnerRole room_owner_observer { get; protected set; }
		public RegulationType regulation_type { get; protected set; }
		public RegulationInfo regulation_info { get; protected set; }

		/// <summary>
		/// Convenience overload that passes null as the error-dialog callback to the full
		/// constructor.
		/// </summary>
		public MessageCreateRealtimeMatchRoom(Callback callback, int is_private_room, string room_name, RoomType room_type, TournamentType tournament_type, RoomOwnerRole room_owner_observer, RegulationType regulation_type, RegulationInfo regulation_info)
			: this(callback, null, is_private_room, room_name, room_type, tournament_type, room_owner_observer, regulation_type, regulation_info) { }

		public MessageCreateRealtimeMatchRoom(Callback callback, CallbackErrorDialog callbackErrorDialog, int is_private_room, string room_name, RoomType room_type, TournamentType tournament_type, RoomOwnerRole room_owner_observer, RegulationType regulation_type, RegulationInfo regulation_info)
			: base(Command.CreateRealtimeMatchRoom, callback, callbackErrorDialog)
		{
			this.is_private_room = is_private_room;
			this.room_name = room_name;
			this.room_type = room_type;
			this.tournament_type = tournament_type;
			this.room_owner_observer = room_owner_observer;
			this.regulation_type = regulation_type;
			this.regulation_info = regulation_info;
			this.ResultCode = Result.Non;
		}

		/// <summary>
		/// Sends the content.
		/// </summary>
		/// <param name="url">URL.</param>
		/// <param name="postParams">Post parameters.</param>
		protected override bool SendContent(ref string url, ref IDictionary postParams)
		{
			// Never set to false here, so this override always asks for the request to be sent.
			bool bSendMessage = true;

			StringBuilder sb = new StringBuilder();
			// The URL carries only the command and base parameters; every room setting travels in
			// postParams.
			sb.Append(GetUrlWithBaseParam(Command));
			url = sb.ToString();

			// Replaces whatever dictionary came in by ref, so no earlier entries survive.
			postParams = new Dictionary<string, object>();
			postParams.Add("is_private_room", this.is_private_room.AsBfbJsonizable());
			postParams.Add("room_name", this.room_name.AsBfbJsonizable());
			postParams.Add("room_type", this.room_type.AsBfbJsonizable());
			postParams.Add("tournament_type", this.tournament_type.AsBfbJsonizable());
			postParams.Add("room_owner_observer", this.room_owner_observer.AsBfbJsonizable());
			postParams.Add("regulation_type", this.regulation_type.AsBfbJsonizable());
			// The nested RegulationInfo model goes through the same AsBfbJsonizable conversion as
			// the scalar settings.
			postParams.Add("regulation_info", this.regulation_info.AsBfbJsonizable());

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
			// Failure path: the status code picks the Result, and Response is not assigned.
			if( !succeeded )
			{
				switch(statusCode)
				{
				// A Non status is reported as a network error rather than a server error.
				case global::Network.StatusCode.Non:
					this.ResultCode = Result.ErrorNetwork;
					break;

				case global::Network.StatusCode.REALTIME_MATCH_SERVICE_UNAVAILABLE:
					this.ResultCode = Result.ErrorRealtimeMatchServiceUnavailable;
					break;

				// Example: a NOT_ENOUGH_ITEMS_TO_BET status lands here and sets ResultCode to
				// ErrorNotEnoughItemsToBet (5).
				case global::Network.StatusCode.NOT_ENOUGH_ITEMS_TO_BET:
					this.ResultCode = Result.ErrorNotEnoughItemsToBet;
					break;

				case global::Network.StatusCode.NOT_ENOUGH_REALTIME_MATCH_POINT:
					this.ResultCode = Result.ErrorNotEnoughRealtimeMatchPoint;
					break;

				case global::Network.StatusCode.IRREGULAR_REALTIME_MATCH_TEAM_LEVEL:
					this.ResultCode = Result.ErrorIrregularRealtimeMatchTeamLevel;
					break;

				// Any status not listed above falls back to the generic ErrorServer.
				default:
					this.ResultCode = Result.ErrorServer;
					break;
				}

				// Assigning the parameter only changes the local copy; the method simply returns
				// false.
				return succeeded = false;
			}

			// レスポンスを取得する
			this.Response = ReceiveResponse<ResponseCreateRealtimeMatchRoom>(responseDict);
			// A transport success whose ReceiveResponse returns null still ends as failure, with
			// ErrorServer on the next line.
			succeeded = (this.Response != null);
			this.ResultCode = succeeded ? Result.Success : Result.ErrorServer;
			return succeeded;
		}
	}
}
