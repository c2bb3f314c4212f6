/*
 * Fetches the current exchange status, which needs no request fields, and stores the outcome as a
 * Result plus the parsed response. ResultCode reads Non until CallbackNetworkContent sets it.
 */
using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using global::System.Text;
using global::Network;

namespace Miladex.Bfb.Network
{
	public class MessageGetExchangeStatus : SwaggerBasedMessage
	{
		public MessageGetExchangeStatus(Message.Callback callback)
			: this(callback, null)
		{
		}

		public MessageGetExchangeStatus(Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog)
			: base(Command.GetExchangeStatus, callback, callbackErrorDialog)
		{
			this.ResultCode = Result.Non;
		}

		public Result ResultCode { get; protected set; }
		public ResponseGetExchangeStatus Response { get; protected set; }

		/// <summary>
		/// Only the URL is filled in. postParams is left exactly as it was passed in, because this
		/// request carries no body fields.
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary postParams)
		{
			// リクエストのURLと送信内容を構築
			var build_succeeded = true;

			var urlsb = new StringBuilder();
			urlsb.Append(GetUrlWithBaseParam(Command));
			url = urlsb.ToString();

			return build_succeeded;
		}

		protected override bool CallbackNetworkContent(bool succeeded, IDictionary responseDict, StatusCode statusCode)
		{
			// 失敗する場合
			if (!succeeded)
			{
				// Non maps to ErrorNetwork and everything else maps to ErrorServer.
				switch (statusCode)
				{
					case StatusCode.Non:
						ResultCode = Result.ErrorNetwork;
						break;
					default:
						ResultCode = Result.ErrorServer;
						break;
				}
				return succeeded = false;
			}

			Response = ReceiveResponse<ResponseGetExchangeStatus>(responseDict);
			// Response is null whenever ReceiveResponse yields nothing, and ResultCode then reads
			// ErrorServer.
			succeeded = (Response != null);
			ResultCode = succeeded ? Result.Success : Result.ErrorServer;
			return succeeded;
		}

		public enum Result
		{
			Non,
			Success,
			ErrorNetwork,
			ErrorServer,
		}
	}
}
