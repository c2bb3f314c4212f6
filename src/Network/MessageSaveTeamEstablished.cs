/*
 * Sends a save request for the team formation count with no body, then reads back the updated user
 * data.
 */
using System.Collections;

namespace Network
{
	/// <summary>チーム編成数保存</summary>
	public class MessageSaveTeamEstablished : Message
	{
		/// <summary>ユーザーデータ</summary>
		public UserData UserData { get; private set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MessageSaveTeamEstablished(Callback callback)
			:base(Command.SaveTeamEstablished, callback)
		{
		}


		/// <summary>
		/// 送信するContentを作成する
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			// Only the URL is built; no request body is assigned.
			url = GetUrlWithBaseParam(Command);
			return true;
		}

		/// <summary>
		/// レスポンスのContentから必要なデータを取り出す　※ダミーの時は呼ばれない
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// A failed request returns false without touching UserData.
			if (!success) return false;

			// ユーザーデータ取得
			UserData userdata;
			if (!MessageGetUser.GetUserData(data, out userdata)) return false;
			UserData = userdata;


			return true;
		}
	}
}
