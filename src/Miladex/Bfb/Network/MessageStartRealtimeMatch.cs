/*
 * Builds and handles the StartRealtimeMatch request. SendContent overrides Message's hook: it
 * sends the command's base URL with room_session_id, opponent_type and opponent_id as post
 * parameters, each passed through AsBfbJsonizable. CallbackNetworkContent then turns the reply
 * into a Result code. On success it keeps the parsed ResponseStartRealtimeMatch in Response.
 * ResultCode stays Non until that callback has run.
 */
using System.Collections;
using System.Collections.Generic;
using JsonData = System.Collections.Generic.Dictionary<string, object>;
using Network;

namespace Miladex.Bfb.Network
{
    public class MessageStartRealtimeMatch : SwaggerBasedMessage
    {
        /// <summary>
        /// Non means no reply has been handled yet. Success means both transport and parsing
        /// worked. The other values come from the status mapping in CallbackNetworkContent.
        /// </summary>
        public enum Result
        {
            Non,
            Success,
            ErrorNetwork,
            ErrorServer,
            ErrorCupNotOpen,
            ErrorTournamentNotFound,
        }

        public Result ResultCode { get; protected set; }
        public ResponseStartRealtimeMatch Response { get; protected set; }

        public string room_session_id { get; protected set; } 
        public OpponentType opponent_type { get; protected set; } 
        public int opponent_id { get; protected set; } 

        public MessageStartRealtimeMatch(Message.Callback callback, string room_session_id, OpponentType opponent_type, int opponent_id) : base(Command.StartRealtimeMatch, callback)
        {
            this.room_session_id = room_session_id;
            this.opponent_type = opponent_type;
            this.opponent_id = opponent_id;
            this.ResultCode = Result.Non;
        }

        public MessageStartRealtimeMatch(Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog, string room_session_id, OpponentType opponent_type, int opponent_id) : base(Command.StartRealtimeMatch, callback, callbackErrorDialog)
        {
            this.room_session_id = room_session_id;
            this.opponent_type = opponent_type;
            this.opponent_id = opponent_id;
            this.ResultCode = Result.Non;
        }

        /// <summary>
        /// Nothing is appended to the base URL. All request data travels in postParams, and the
        /// method always reports true.
        /// </summary>
        protected override bool SendContent(ref string url, ref IDictionary postParams)
        {
            var result = true;

            var builder = new System.Text.StringBuilder();
            builder.Append(GetUrlWithBaseParam(Command));

            url = builder.ToString();
            postParams = new JsonData ();
            postParams.Add("room_session_id", room_session_id.AsBfbJsonizable());
            // opponent_type is an enum, so AsBfbJsonizable sends it as its int value rather than
            // its name.
            postParams.Add("opponent_type", opponent_type.AsBfbJsonizable());
            postParams.Add("opponent_id", opponent_id.AsBfbJsonizable());

            return result;
        }

        protected override bool CallbackNetworkContent (bool succeeded, IDictionary responseDict, StatusCode statusCode)
        {
            if (!succeeded)
            {
                // StatusCode.Non is taken to mean the server sent no status, so it counts as a
                // network failure. Any status not listed here becomes ErrorServer.
                switch (statusCode)
                {
                case StatusCode.Non:
                    ResultCode = Result.ErrorNetwork;
                    break;
                case StatusCode.CUP_NOT_OPEN:
                    ResultCode = Result.ErrorCupNotOpen;
                    break;
                case StatusCode.TOURNAMENT_NOT_FOUND:
                    ResultCode = Result.ErrorTournamentNotFound;
                    break;
                default:
                    ResultCode = Result.ErrorServer;
                    break;
                }
                return succeeded = false;
            }

            // Transport succeeded, but if ReceiveResponse yields null the message still fails,
            // with ErrorServer.
            Response = ReceiveResponse <ResponseStartRealtimeMatch> (responseDict);
            if (Response == null) {
                ResultCode = Result.ErrorServer;
                return succeeded = false;
            }

            // Response is non-null only on this path. On every failure path it keeps whatever it
            // held before, which is null for a fresh message.
            ResultCode = Result.Success;
            return succeeded;
        }

    }
}
