/*
 * Records the user's consent after age confirmation, sending the two identifiers held by manager
 * along with the base URL parameters. When needRetry is true, the constructor installs an error
 * handler that resends the message on connection errors.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>年齢確認による同意</summary>
	public class MessageSaveUseAgreement2: Message
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MessageSaveUseAgreement2(Callback callback, bool needRetry = false)
			:base(Command.SaveUseAgreement2, callback)
		{
			if (needRetry)
			{
				OnErrorDialog = OnCallbackErrorDialog;
			}
		}

		/// <summary>
		/// 送信するContentを作成する
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			data = new Dictionary<string, object>();
			data.Add("uuid", manager.Uiid);
			data.Add("cy_uuid", manager.CyUuid);
			return true;
		}

		/// <summary>
		/// レスポンスのContentから必要なデータを取り出す　※ダミーの時は呼ばれない
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;

			return true;
		}

		// 接続失敗時のリトライ
		private bool OnCallbackErrorDialog(Message message, ErrorType error, StatusCode status)
		{
			// Returns true after resending, but only for ErrorType.Connect; every other error type
			// returns false.
			if (error == ErrorType.Connect)
			{
				message.Send();
				return true;
			}
			else
			{
				return false;
			}
		}

	}
}
