/*
 * Saves the user's active domain by sending its ID under "domain_id"; nothing in the response is
 * read.
 */
using System.Collections.Generic;

namespace Network
{
	public class MessageSaveUserAtiveDomain : Message
	{
		public int DomainID { get; private set; }

		public MessageSaveUserAtiveDomain(int domain_id,Callback callback)
			: base(Command.SaveUserAtiveDomain, callback)
		{
			DomainID = domain_id;
		}


		/// <summary>
		/// 送信するContentを作成する
		/// </summary>
		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);

			data = new Dictionary<string, object>();
			data.Add("domain_id",DomainID);
			return true;
		}

		/// <summary>
		/// レスポンスのContentから必要なデータを取り出す　※ダミーの時は呼ばれない
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			// The result is just the success flag passed in.
			if (!success) return false;

			return true;
		}

	}
}
