/*
 * Requests one page of exchange history and records the outcome as a Result plus the parsed
 * response. The page number given to the constructor is the only request field. ResultCode stays
 * Non until the network callback runs.
 */
using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using global::System.Text;
using global::Network;

namespace Miladex.Bfb.Network
{
	public class MessageGetExchangeHistories : SwaggerBasedMessage
	{
		public MessageGetExchangeHistories(Message.Callback callback, int page)
			: this(callback, null, page)
		{
		}

		public MessageGetExchangeHistories(Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog, int page)
			: base(Command.GetExchangeHistories, callback, callbackErrorDialog)
		{
			this.page = page;
			this.ResultCode = Result.Non;
		}

		public Result ResultCode { get; protected set; }
		public ResponseGetExchangeHistories Response { get; protected set; }

		// ページ番号
		public int page { get; protected set; }

		/// <summary>
		/// The page number is sent as given with no range check, so zero or negative pages reach
		/// the server unchanged.
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary postParams)
		{
			// リクエストのURLと送信内容を構築
			var build_succeeded = true;

			var urlsb = new StringBuilder();
			urlsb.Append(GetUrlWithBaseParam(Command));
			url = urlsb.ToString();

			postParams = new Dictionary<string, object> {
			{ "page", page.AsBfbJsonizable() },
		};

			return build_succeeded;
		}

		protected override bool CallbackNetworkContent(bool succeeded, IDictionary responseDict, StatusCode statusCode)
		{
			// 失敗する場合
			if (!succeeded)
			{
				// On failure, StatusCode.Non becomes ErrorNetwork and any other code becomes
				// ErrorServer.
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

			Response = ReceiveResponse<ResponseGetExchangeHistories>(responseDict);
			// A null parse result turns an otherwise successful call into ErrorServer, with
			// Response left null.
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
