/*
 * Saves the user's chosen nickname entry by sending its ID.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageSaveNickName : Message
	{
		// 送信パラメータ
		public int unique_nickName_id;

		public MessageSaveNickName(Callback in_callBack, int in_uniqueNickNameId) : base(Command.SaveNickName, in_callBack)
		{
			unique_nickName_id = in_uniqueNickNameId;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);

			data = new Dictionary<string, object>();
			// The server receives the value under "id", not under the field's name.
			data.Add("id", unique_nickName_id);

			return true;
		}

		/// <summary>
		/// レスポンス処理
		/// </summary>
		/// <param name="success">成功か失敗か</param>
		/// <param name="data">レスポンスデータ</param>
		/// <param name="statusCode">ステータスコード</param>
		/// <returns>true成功</returns>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// Returns true whatever the success flag or status, so a failed save is not reported
			// through this method's result.
			return true;
		}
	}

}
