/*
 * Uses an experience-up item on one owned footballer. The constructor captures the footballer id,
 * the item id and the usage method, and SendContent posts all three. CallbackNetworkContent maps
 * the reply to a Result value, giving four item-use failures their own results apart from network
 * and generic server errors. ResultCode stays Non until that callback runs.
 */
using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using global::System.Text;
using global::Network;

namespace Miladex.Bfb.Network
{
	public class MessageUseItemFootballerExperienceUp : SwaggerBasedMessage
	{
		public MessageUseItemFootballerExperienceUp(Message.Callback callback, long user_footballer_id, int item_id, ItemUtilizationMethod exec)
			: this(callback, null, user_footballer_id, item_id, exec)
		{
		}

		public MessageUseItemFootballerExperienceUp(Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog, long user_footballer_id, int item_id, ItemUtilizationMethod exec)
			: base(Command.UseItemFootballerExperienceUp, callback, callbackErrorDialog)
		{
			this.user_footballer_id = user_footballer_id;
			this.item_id = item_id;
			this.exec = exec;
			this.ResultCode = Result.Non;
		}

		public Result ResultCode { get; protected set; }
		public ResponseUseItemFootballerExperienceUp Response { get; protected set; }

		// ユーザー所持　選手ID
		public long user_footballer_id { get; protected set; }
		// 強化アイテムID
		public int item_id { get; protected set; }
		// 使用方法
		public ItemUtilizationMethod exec { get; protected set; }

		/// <summary>
		/// The body always has exactly three keys, user_footballer_id, item_id and exec, each
		/// passed through AsBfbJsonizable. Building never reports failure.
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary postParams)
		{
			// リクエストのURLと送信内容を構築
			var build_succeeded = true;

			var urlsb = new StringBuilder();
			urlsb.Append(GetUrlWithBaseParam(Command));
			url = urlsb.ToString();

			postParams = new Dictionary<string, object> {
			{ "user_footballer_id", user_footballer_id.AsBfbJsonizable() },
			{ "item_id", item_id.AsBfbJsonizable() },
			{ "exec", exec.AsBfbJsonizable() },
		};

			return build_succeeded;
		}

		protected override bool CallbackNetworkContent(bool succeeded, IDictionary responseDict, StatusCode statusCode)
		{
			// 失敗する場合
			if (!succeeded)
			{
				// A missing footballer, too few items, a footballer already at max level and an
				// incorrect coach each get their own result. Non becomes ErrorNetwork and any
				// other code becomes ErrorServer.
				switch (statusCode)
				{
					case StatusCode.Non:
						ResultCode = Result.ErrorNetwork;
						break;
					case StatusCode.USER_FOOTBALLER_NOT_FOUND:
						ResultCode = Result.ErrorUserFootballerNotFound;
						break;
					case StatusCode.ITEM_COUNT_NOT_ENOUGH:
						ResultCode = Result.ErrorItemCountNotEnough;
						break;
					case StatusCode.USE_ITEM_FOOTBALLER_MAX_LEVEL:
						ResultCode = Result.ErrorUseItemFootballerMaxLevel;
						break;
					case StatusCode.USE_ITEM_FOOTBALLER_INCORRECT_COACH:
						ResultCode = Result.ErrorUseItemFootballerIncorrectCoach;
						break;
					default:
						ResultCode = Result.ErrorServer;
						break;
				}
				return succeeded = false;
			}

			Response = ReceiveResponse<ResponseUseItemFootballerExperienceUp>(responseDict);
			// Response is assigned even when null, so after an ErrorServer result it reads null.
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
			ErrorUserFootballerNotFound,
			ErrorItemCountNotEnough,
			ErrorUseItemFootballerMaxLevel,
			ErrorUseItemFootballerIncorrectCoach,
		}
	}
}
