/*
 * Sends a trade proposal to another user through ProposeTrade, combining up to three of the
 * sender's footballers with optional inbox players and items. The constructor normalizes the
 * inputs and SendContent flattens them into one dictionary. The reply only records the status
 * code.
 */
using System.Collections.Generic;

namespace Network
{
	public class MessageProposeTrade : Message
	{
		public long[] footBallerList;
		TradeInboxPlayerSendParameter inboxPlayerParameter;
		TradeItemSendParameter itemParameter;

		public StatusCode status_Code { get; private set; }

		public int to_user_id { get; private set; }

		public MessageProposeTrade(
			Message.Callback callback,
			int _to_user_id,
			List<long> _userFootBallerList,
			List<TradeInboxPlayerData> inboxPlayerDatas,
			List<TradeItemData> itemDatas) : base(Command.ProposeTrade, callback)
		{
			to_user_id = _to_user_id;

			// There are always three slots: missing entries are padded with 0 and entries past the
			// third are dropped. For example, [42, 7] becomes [42, 7, 0].
			footBallerList = new long[3];
			for (int i = 0; i < footBallerList.Length; i++)
			{
				footBallerList[i] = i < _userFootBallerList.Count ? _userFootBallerList[i] : 0;
			}

			// A null or empty list leaves its parameter null, so SendContent adds nothing for it.
			if (inboxPlayerDatas != null && inboxPlayerDatas.Count > 0)
				this.inboxPlayerParameter = new TradeInboxPlayerSendParameter(inboxPlayerDatas);

			if (itemDatas != null && itemDatas.Count > 0)
				this.itemParameter = new TradeItemSendParameter(itemDatas);
		}

		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url = Message.GetUrlWithStandardParam(this.Command);
			data = new Dictionary<string, object>();
			data.Add("to_user_id", to_user_id);

			if(footBallerList != null)
			{
				for (int i = 0; i < footBallerList.Length; i++)
				{
					// Zero slots are skipped, so [42, 7, 0] sends only user_footballer_id1 = 42
					// and user_footballer_id2 = 7.
					if (footBallerList[i] == 0)
						continue;

					data.Add("user_footballer_id" + (i + 1).ToString(), footBallerList[i]);
				}
			}

			if (inboxPlayerParameter != null)
				JsonHelper.ToJson(inboxPlayerParameter, data);

			if (itemParameter != null)
				JsonHelper.ToJson(itemParameter, data);

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			status_Code = statusCode;
			if (success == false)
			{
				return false;
			}

			return true;
		}
	}
}
