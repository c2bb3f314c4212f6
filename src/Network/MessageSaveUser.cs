/*
 * Sends the given user data as the request body and replaces UserData with the version parsed from
 * the response.
 */
using System.Collections;

namespace Network
{
	/// <summary>ユーザー情報保存</summary>
	public class MessageSaveUser : Message
	{
		/// <summary>ユーザーデータ</summary>
		public UserData UserData { get; private set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MessageSaveUser(Callback callback, UserData userData, CallbackErrorDialog callbackErrorDialog = null)
			:base(Command.SaveUser, callback, callbackErrorDialog)
		{
			UserData = userData;
		}
		/// <summary>
		/// 送信するContentを作成する
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);

			data = JsonHelper.ToJson(UserData);
			return true;
		}

		/// <summary>
		/// レスポンスのContentから必要なデータを取り出す　※ダミーの時は呼ばれない
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// ユーザーデータ取得
			UserData userdata;
			// The success flag is not checked. If parsing fails, the method returns false and
			// UserData still holds the object that was sent.
			if (!MessageGetUser.GetUserData(data, out userdata)) return false;
			UserData = userdata;

			return true;
		}
	}
}
