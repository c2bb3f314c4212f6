/*
 * Plays the slot gacha for one gacha group and records the outcome. SendContent posts the group id
 * taken by the constructor. CallbackNetworkContent turns the reply into ResultCode and Response,
 * and it separates too few slot medals and an unknown slot from generic network and server errors.
 */
using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using global::System.Text;
using global::Network;

namespace Miladex.Bfb.Network
{
	public class MessagePlaySlotGacha : SwaggerBasedMessage
	{
		public MessagePlaySlotGacha(Message.Callback callback, int gacha_group_id)
			: this(callback, null, gacha_group_id)
		{
		}

		public MessagePlaySlotGacha(Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog, int gacha_group_id)
			: base(Command.PlaySlotGacha, callback, callbackErrorDialog)
		{
			this.gacha_group_id = gacha_group_id;
			this.ResultCode = Result.Non;
		}

		public Result ResultCode { get; protected set; }
		public ResponsePlaySlotGacha Response { get; protected set; }

		/// <summary>
		/// Sent as the gacha_group_id field of the request body.
		/// </summary>
		public int gacha_group_id { get; protected set; }

		protected override bool SendContent(ref string url, ref IDictionary postParams)
		{
			// リクエストのURLと送信内容を構築
			var build_succeeded = true;

			var urlsb = new StringBuilder();
			urlsb.Append(GetUrlWithBaseParam(Command));
			url = urlsb.ToString();

			postParams = new Dictionary<string, object> {
			{ "gacha_group_id", gacha_group_id.AsBfbJsonizable() },
		};

			return build_succeeded;
		}

		protected override bool CallbackNetworkContent(bool succeeded, IDictionary responseDict, StatusCode statusCode)
		{
			// 失敗する場合
			if (!succeeded)
			{
				// Example: a failed call with SLOT_MEDAL_NOT_ENOUGH yields
				// ErrorSlotMedalNotEnough, while a failed call with any unlisted code yields
				// ErrorServer.
				switch (statusCode)
				{
					case StatusCode.Non:
						ResultCode = Result.ErrorNetwork;
						break;
					case StatusCode.SLOT_MEDAL_NOT_ENOUGH:
						ResultCode = Result.ErrorSlotMedalNotEnough;
						break;
					case StatusCode.GACHA_SLOT_NOT_FOUND:
						ResultCode = Result.ErrorGachaSlotNotFound;
						break;
					default:
						ResultCode = Result.ErrorServer;
						break;
				}
				return succeeded = false;
			}

			Response = ReceiveResponse<ResponsePlaySlotGacha>(responseDict);
			// Success needs both a successful call and a non-null parsed response; either one
			// missing gives ErrorServer.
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
			ErrorSlotMedalNotEnough,
			ErrorGachaSlotNotFound,
		}
	}
}
