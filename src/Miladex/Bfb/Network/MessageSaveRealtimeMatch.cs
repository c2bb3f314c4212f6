/*
 * Uploads the result of a realtime match, tied to a transaction id and a room session id: scores,
 * scorers, footballer experience and the opponent. The constructor copies every argument into the
 * matching property and sets ResultCode to Non. SendContent turns each property into a POST entry
 * under the same name. CallbackNetworkContent maps the outcome to a Result and, on success, parses
 * Response. Three server statuses get their own Result values, and on those failures Response is
 * left null.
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

	public class MessageSaveRealtimeMatch:SwaggerBasedMessage {

		// Result
		public enum Result {
			Non									= 0,
			Success								= 1,
			ErrorNetwork						= 2,
			ErrorServer							= 3,
			ErrorCupNotOpen						= 4,
			ErrorIsCheatingUserOfRealtimeMatch	= 5,
			ErrorTournamentNotFound				= 6,
		}
		public Result ResultCode { get; protected set; }

		// Response
		public ResponseSaveRealtimeMatch Response { get; protected set; }

		// RequestData
		public string transaction_id { get; protected set; }
		public string room_session_id { get; protected set; }
		public OpponentType opponent_type { get; protected set; }
		public int opponent_id { get; protected set; }
		public int user_score { get; protected set; }
		public int opponent_score { get; protected set; }
		/// <summary>
		/// Nullable, so null can be passed and is handed to AsBfbJsonizable unchanged in
		/// SendContent.
		/// </summary>
		public int? user_scorer_footballer_id { get; protected set; }
		public string user_scorer_footballer_name { get; protected set; }
		public int? opponent_scorer_footballer_id { get; protected set; }
		public string opponent_scorer_footballer_name { get; protected set; }
		/// <summary>
		/// The three lists are kept by reference, not copied, so changes the caller makes before
		/// SendContent runs are what get posted.
		/// </summary>
		public List<OwnedFootballerExperienceData> experiences { get; protected set; }
		public List<long> user_scorer_footballer_list { get; protected set; }
		public List<long> opponent_scorer_footballer_list { get; protected set; }

		/// <summary>
		/// The short constructor forwards all thirteen request values with a null error-dialog
		/// callback. Arguments must stay in the same order, since several neighbours share a type
		/// and a swap would still compile.
		/// </summary>
		public MessageSaveRealtimeMatch(Callback callback, string transaction_id, string room_session_id, OpponentType opponent_type, int opponent_id, int user_score, int opponent_score, int? user_scorer_footballer_id, string user_scorer_footballer_name, int? opponent_scorer_footballer_id, string opponent_scorer_footballer_name, List<OwnedFootballerExperienceData> experiences, List<long> user_scorer_footballer_list, List<long> opponent_scorer_footballer_list):
			this(callback, null, transaction_id, room_session_id, opponent_type, opponent_id, user_score, opponent_score, user_scorer_footballer_id, user_scorer_footballer_name, opponent_scorer_footballer_id, opponent_scorer_footballer_name, experiences, user_scorer_footballer_list, opponent_scorer_footballer_list) {}
		public MessageSaveRealtimeMatch(Callback callback, CallbackErrorDialog callbackErrorDialog, string transaction_id, string room_session_id, OpponentType opponent_type, int opponent_id, int user_score, int opponent_score, int? user_scorer_footballer_id, string user_scorer_footballer_name, int? opponent_scorer_footballer_id, string opponent_scorer_footballer_name, List<OwnedFootballerExperienceData> experiences, List<long> user_scorer_footballer_list, List<long> opponent_scorer_footballer_list):
			base(Command.SaveRealtimeMatch, callback, callbackErrorDialog) {
			this.transaction_id = transaction_id;
			this.room_session_id = room_session_id;
			this.opponent_type = opponent_type;
			this.opponent_id = opponent_id;
			this.user_score = user_score;
			this.opponent_score = opponent_score;
			this.user_scorer_footballer_id = user_scorer_footballer_id;
			this.user_scorer_footballer_name = user_scorer_footballer_name;
			this.opponent_scorer_footballer_id = opponent_scorer_footballer_id;
			this.opponent_scorer_footballer_name = opponent_scorer_footballer_name;
			this.experiences = experiences;
			this.user_scorer_footballer_list = user_scorer_footballer_list;
			this.opponent_scorer_footballer_list = opponent_scorer_footballer_list;
			// ResultCode starts at Non, so a caller reading it before the callback sees a value
			// distinct from every outcome.
			this.ResultCode = Result.Non;
		}

		protected override bool SendContent(ref string url, ref IDictionary postParams) {
			bool result = true;

			StringBuilder urlBuilder = new StringBuilder();
			urlBuilder.Append(GetUrlWithBaseParam(this.Command));
			url = urlBuilder.ToString();
			// for POST
			postParams = new Dictionary<string, object>();
			// Each key matches its property name and all thirteen keys are distinct, so
			// Dictionary.Add never throws for a duplicate here.
			postParams.Add("transaction_id", transaction_id.AsBfbJsonizable());
			postParams.Add("room_session_id", room_session_id.AsBfbJsonizable());
			// opponent_type is an enum and, like the other values, is converted by
			// AsBfbJsonizable. Scores are sent without any range check; for example, a 3-1 result
			// posts user_score 3 and opponent_score 1.
			postParams.Add("opponent_type", opponent_type.AsBfbJsonizable());
			postParams.Add("opponent_id", opponent_id.AsBfbJsonizable());
			postParams.Add("user_score", user_score.AsBfbJsonizable());
			postParams.Add("opponent_score", opponent_score.AsBfbJsonizable());
			postParams.Add("user_scorer_footballer_id", user_scorer_footballer_id.AsBfbJsonizable());
			postParams.Add("user_scorer_footballer_name", user_scorer_footballer_name.AsBfbJsonizable());
			postParams.Add("opponent_scorer_footballer_id", opponent_scorer_footballer_id.AsBfbJsonizable());
			postParams.Add("opponent_scorer_footballer_name", opponent_scorer_footballer_name.AsBfbJsonizable());
			postParams.Add("experiences", experiences.AsBfbJsonizable());
			postParams.Add("user_scorer_footballer_list", user_scorer_footballer_list.AsBfbJsonizable());
			postParams.Add("opponent_scorer_footballer_list", opponent_scorer_footballer_list.AsBfbJsonizable());
			return result;
		}

		protected override bool CallbackNetworkContent(bool succeeded, IDictionary responseDict, global::Network.StatusCode statusCode) {
			//--- ネットワークエラー
			if(!succeeded) {
				// Non becomes ErrorNetwork; CUP_NOT_OPEN, IS_CHEATING_USER_OF_REALTIME_MATCH and
				// TOURNAMENT_NOT_FOUND each get their own Result; any other status becomes
				// ErrorServer. Unlike MessageGetRealtimeMatchTournamentInfo, the CUP_NOT_OPEN body
				// is not parsed here, so Response stays null.
				switch(statusCode) {
					case global::Network.StatusCode.Non:
						this.ResultCode = Result.ErrorNetwork;
						break;
					case global::Network.StatusCode.CUP_NOT_OPEN:
						this.ResultCode = Result.ErrorCupNotOpen;
						break;
					case global::Network.StatusCode.IS_CHEATING_USER_OF_REALTIME_MATCH:
						this.ResultCode = Result.ErrorIsCheatingUserOfRealtimeMatch;
						break;
					case global::Network.StatusCode.TOURNAMENT_NOT_FOUND:
						this.ResultCode = Result.ErrorTournamentNotFound;
						break;
					default:
						this.ResultCode = Result.ErrorServer;
						break;
				}
				return succeeded = false;
			}

			//--- スワッガーベースの共通処理
			this.Response = this.ReceiveResponse<ResponseSaveRealtimeMatch>(responseDict);
			// A successful exchange whose body cannot be parsed is still reported as ErrorServer
			// with a false return.
			succeeded = (this.Response != null);
			{
				this.ResultCode = ((!succeeded) ? Result.ErrorServer: Result.Success);
			}
			return succeeded;
		}
	}
}
