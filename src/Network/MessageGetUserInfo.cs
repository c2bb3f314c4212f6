/*
 * Requests the current user's data with Command.GetUser. SendContent only sets a URL carrying the
 * standard parameters and leaves the data untouched. CallbackNetworkContent parses the reply
 * through MessageGetUser.GetUserData into UserData.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetUserInfo : Message
	{
		/// <summary>
		/// 代表戦の前にインボックス内の賞品を確認するか(定数CUP_REGULATION_INBOX_CHECKの値)
		/// </summary>
		public enum UserBoxCheck : int
		{
			DISABLE = 0,	// 確認しない
			ENABLE = 1,		// 確認する
		}

		public MessageGetUserInfo(Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog = null) : base(Command.GetUser, callback, callbackErrorDialog) {
		}

		public UserData UserData { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithStandardParam(this.Command);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(success == false)
			{
				return false;
			}

			UserData user;
			// On a parse failure UserData keeps its previous value and the method reports false.
			if(MessageGetUser.GetUserData(data, out user) == false) {
				return false;
			}
			UserData = user;

			return true;
		}
	}
}
