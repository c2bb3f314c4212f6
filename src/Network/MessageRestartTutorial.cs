using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// チュートリアルやり直し
	/// </summary>
	public class MessageRestartTutorial : Message
	{
		/// <summary>
		/// コンストラクター
		/// </summary>
		/// <param name="callback">送信後のコールバック</param>
		public MessageRestartTutorial(
			Message.Callback callback)
			: base(
				Command.RestartTutorial
				, callback)
		{
		}

		/// <summary>
		/// 送信したいデータを追加
		/// </summary>
		/// <param name="data">送りたいデータが格納されるディクショナリ</param>
		/// <returns>送信するか</returns>
		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			// data is left as passed in, so no body fields are added.
			url = Message.GetUrlWithBaseParam(this.Command);

			return true;
		}

		/// <summary>
		/// ネットワーク開始時パケットのコールバック関数
		/// </summary>
		/// <param name="success">成功したかどうか</param>
		/// <param name="data">サーバーから返却されたデータのディクショナリ</param>
		/// <returns>処理継続可否</returns>
		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			// The reply carries nothing to read. Only success matters.
			if (success == false)
			{
				return false;
			}

			return true;
		}
	}
}
