/*
 * Request message that applies one item, item_id, to one user footballer, user_footballer_id. The
 * constructors store both ids and set ResultCode to Non; SendContent posts them under keys
 * matching their names; CallbackNetworkContent maps failure statuses to Result values and, on
 * success, parses Response.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Network;
using System.Text;

namespace Miladex.Bfb.Network
{
	public class MessageExtractSkillBall : SwaggerBasedMessage
	{
		/// <summary>
		/// Besides the shared codes, four statuses about bad parameters, a missing footballer, and
		/// item usability or count get their own values.
		/// </summary>
		public enum Result
		{
			Non = 0,
			Success = 1,
			ErrorNetwork = 2,
			ErrorServer = 3,
			ErrorInvalidRequestParameter = 4,
			ErrorUserFootballerNotFound = 5,
			ErrorItemCannotBeUsed = 6,
			ErrorItemCountNotEnough = 7,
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
		public ResponseExtractSkillBall Response { get; protected set; }

		/// <summary>
		/// Held as long while item_id is an int; both go through AsBfbJsonizable unchanged.
		/// </summary>
		public long user_footballer_id { get; protected set; }
		public int item_id { get; protected set; }

		/// <summary>
		/// Overload without an error-dialog callback; it forwards null for it.
		/// </summary>
		public MessageExtractSkillBall(Callback callback, long user_footballer_id, int item_id)
			: this(callback, null, user_footballer_id, item_id) { }

		public MessageExtractSkillBall(Callback callback, CallbackErrorDialog callbackErrorDialog, long user_footballer_id, int item_id)
			: base(Command.ExtractSkillBall, callback, callbackErrorDialog)
		{
			this.user_footballer_id = user_footballer_id;
			this.item_id = item_id;
			this.ResultCode = Result.Non;
		}

		/// <summary>
		/// Sends the content.
		/// </summary>
		/// <param name="url">URL.</param>
		/// <param name="postParams">Post parameters.</param>
		protected override bool SendContent(ref string url, ref IDictionary postParams)
		{
			// Never cleared, so the request is always sent.
			bool bSendMessage = true;

			StringBuilder sb = new StringBuilder();
			sb.Append(GetUrlWithBaseParam(Command));
			url = sb.ToString();

			postParams = new Dictionary<string, object>();
			postParams.Add("user_footballer_id", this.user_footballer_id.AsBfbJsonizable());
			postParams.Add("item_id", this.item_id.AsBfbJsonizable());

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
				// A Non status maps to ErrorNetwork; statuses not listed below fall to
				// ErrorServer.
				case global::Network.StatusCode.Non:
					this.ResultCode = Result.ErrorNetwork;
					break;

				case global::Network.StatusCode.INVALID_REQUEST_PARAMETER:
					this.ResultCode = Result.ErrorInvalidRequestParameter;
					break;

				case global::Network.StatusCode.USER_FOOTBALLER_NOT_FOUND:
					this.ResultCode = Result.ErrorUserFootballerNotFound;
					break;

				case global::Network.StatusCode.ITEM_CANNOT_BE_USED:
					this.ResultCode = Result.ErrorItemCannotBeUsed;
					break;

				// Example: an ITEM_COUNT_NOT_ENOUGH status sets ResultCode to
				// ErrorItemCountNotEnough (7) and the method returns false.
				case global::Network.StatusCode.ITEM_COUNT_NOT_ENOUGH:
					this.ResultCode = Result.ErrorItemCountNotEnough;
					break;

				default:
					this.ResultCode = Result.ErrorServer;
					break;
				}

				// Response is not assigned on this path, so callers should check ResultCode before
				// using it.
				return succeeded = false;
			}

			// レスポンスを取得する
			this.Response = ReceiveResponse<ResponseExtractSkillBall>(responseDict);
			// Success needs both a successful call and a non-null parsed Response.
			succeeded = (this.Response != null);
			this.ResultCode = succeeded ? Result.Success : Result.ErrorServer;
			return succeeded;
		}
	}
}
