/*
 * Reports the first boot by sending manager.Uiid and manager.CyUuid as uuid and cy_uuid to
 * SaveFirstBoot. Nothing in the reply is read.
 */
using System.Collections.Generic;

namespace Network
{
	public class MessageSaveFirstBoot:Message
	{
		public MessageSaveFirstBoot (Message.Callback callback)
			: base (
				Command.SaveFirstBoot,
				callback)
		{

		}

		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			// Uses GetUrlWithBaseParam rather than GetUrlWithStandardParam, as
			// MessageProposeFriendships does.
			url = Message.GetUrlWithBaseParam(this.Command);
			data = new Dictionary<string, object>();
			data.Add("uuid", manager.Uiid);
			data.Add("cy_uuid", manager.CyUuid);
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
			if(success == false)
			{
				return false;
			}

			return true;
		}
    }
}
