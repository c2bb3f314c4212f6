/*
 * Builds and handles the StartRealtimeMatchTournament request. The request carries only
 * room_session_id. The reply is mapped onto the tournament-specific Result values, and a parsed
 * ResponseStartRealtimeMatchTournament is kept in Response. The send and callback overrides follow
 * the same pattern as MessageStartRealtimeMatch, with a different error set.
 */
using System.Collections;
using System.Collections.Generic;
using JsonData = System.Collections.Generic.Dictionary<string, object>;
using Network;

namespace Miladex.Bfb.Network
{
    public class MessageStartRealtimeMatchTournament : SwaggerBasedMessage
    {
        /// <summary>
        /// Three error codes are specific to starting a tournament. Non stays set until a reply has
        /// been processed.
        /// </summary>
        public enum Result
        {
            Non,
            Success,
            ErrorNetwork,
            ErrorServer,
            ErrorRealtimeMatchServiceUnavailable,
            ErrorIrregularRealtimeMatchTeam,
            ErrorNotEnoughNumToStartTournament,
        }

        public Result ResultCode { get; protected set; }
        public ResponseStartRealtimeMatchTournament Response { get; protected set; }

        public string room_session_id { get; protected set; } 

        public MessageStartRealtimeMatchTournament(Message.Callback callback, string room_session_id) : base(Command.StartRealtimeMatchTournament, callback)
        {
            this.room_session_id = room_session_id;
            this.ResultCode = Result.Non;
        }

        public MessageStartRealtimeMatchTournament(Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog, string room_session_id) : base(Command.StartRealtimeMatchTournament, callback, callbackErrorDialog)
        {
            this.room_session_id = room_session_id;
            this.ResultCode = Result.Non;
        }

        /// <summary>
        /// The URL is just the command's base URL, and the single post parameter is the room
        /// session id.
        /// </summary>
        protected override bool SendContent(ref string url, ref IDictionary postParams)
        {
            var result = true;

            var builder = new System.Text.StringBuilder();
            builder.Append(GetUrlWithBaseParam(Command));

            url = builder.ToString();
            postParams = new JsonData ();
            postParams.Add("room_session_id", room_session_id.AsBfbJsonizable());

            return result;
        }

        protected override bool CallbackNetworkContent (bool succeeded, IDictionary responseDict, StatusCode statusCode)
        {
            if (!succeeded)
            {
                // StatusCode.Non becomes ErrorNetwork. The three tournament statuses each map to
                // their own code. Any other status becomes ErrorServer.
                switch (statusCode)
                {
                case StatusCode.Non:
                    ResultCode = Result.ErrorNetwork;
                    break;
                case StatusCode.REALTIME_MATCH_SERVICE_UNAVAILABLE:
                    ResultCode = Result.ErrorRealtimeMatchServiceUnavailable;
                    break;
                case StatusCode.IRREGULAR_REALTIME_MATCH_TEAM:
                    ResultCode = Result.ErrorIrregularRealtimeMatchTeam;
                    break;
                case StatusCode.NOT_ENOUGH_NUM_TO_START_TOURNAMENT:
                    ResultCode = Result.ErrorNotEnoughNumToStartTournament;
                    break;
                default:
                    ResultCode = Result.ErrorServer;
                    break;
                }
                return succeeded = false;
            }

            // A null parse result becomes ErrorServer and makes the method return false. This
            // matches the explicit null check in MessageStartRealtimeMatch, written as one
            // expression.
            Response = ReceiveResponse <ResponseStartRealtimeMatchTournament> (responseDict);
            succeeded = (Response != null);
            ResultCode = succeeded ? Result.Success : Result.ErrorServer;
            return succeeded;
        }

    }
}
