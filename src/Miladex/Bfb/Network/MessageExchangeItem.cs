/*
 * Sends a request to exchange items at one exchange rate and turns the reply into a Result value
 * plus, on success, a parsed response. The constructor fixes the rate id and sets ResultCode to
 * Non. SendContent then builds the URL and body from that id, and CallbackNetworkContent maps the
 * outcome. ResultCode and Response hold meaningful values only after the network callback has run.
 */
using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using global::System.Text;
using global::Network;

namespace Miladex.Bfb.Network
{
	public class MessageExchangeItem : SwaggerBasedMessage
	{
		public MessageExchangeItem(Message.Callback callback, int exchange_rate_id)
			: this(callback, null, exchange_rate_id)
		{
		}

		public MessageExchangeItem(Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog, int exchange_rate_id)
			: base(Command.ExchangeItem, callback, callbackErrorDialog)
		{
			this.exchange_rate_id = exchange_rate_id;
			this.ResultCode = Result.Non;
		}

		public Result ResultCode { get; protected set; }
		public ResponseExchangeItem Response { get; protected set; }

		// 回復ポーション交換レートID
		public int exchange_rate_id { get; protected set; }

		/// <summary>
		/// Building never fails. The body holds exactly one key, exchange_rate_id, whose value is
		/// passed through AsBfbJsonizable first.
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary postParams)
		{
			// リクエストのURLと送信内容を構築
			var build_succeeded = true;

			var urlsb = new StringBuilder();
			urlsb.Append(GetUrlWithBaseParam(Command));
			url = urlsb.ToString();

			postParams = new Dictionary<string, object> {
			{ "exchange_rate_id", exchange_rate_id.AsBfbJsonizable() },
		};

			return build_succeeded;
		}

		protected override bool CallbackNetworkContent(bool succeeded, IDictionary responseDict, StatusCode statusCode)
		{
			// 失敗する場合
			if (!succeeded)
			{
				// Only the three exchange-specific codes get their own results. StatusCode.Non
				// becomes ErrorNetwork, and every other failing code collapses into ErrorServer.
				switch (statusCode)
				{
					case StatusCode.Non:
						ResultCode = Result.ErrorNetwork;
						break;
					case StatusCode.EXCHANGEABLE_COUNT_REACHED_UPPER_LIMIT:
						ResultCode = Result.ErrorExchangeableCountReachedUpperLimit;
						break;
					case StatusCode.OUT_OF_EXCHANGEABLE_PERIOD:
						ResultCode = Result.ErrorOutOfExchangeablePeriod;
						break;
					case StatusCode.NOT_ENOUGH_ITEMS_TO_EXCHANGE:
						ResultCode = Result.ErrorNotEnoughItemsToExchange;
						break;
					default:
						ResultCode = Result.ErrorServer;
						break;
				}
				// The assignment only changes the local parameter; the method returns false.
				return succeeded = false;
			}

			// A transport success whose reply ReceiveResponse cannot turn into a response (null)
			// is still reported as ErrorServer.
			Response = ReceiveResponse<ResponseExchangeItem>(responseDict);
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
			ErrorExchangeableCountReachedUpperLimit,
			ErrorOutOfExchangeablePeriod,
			ErrorNotEnoughItemsToExchange,
		}
	}
}
