/*
 * Tells the server that a legend schedule's entry was viewed, sending only its schedule ID.
 * IsEntryViewed reports whether the server answered LEGEND_ENTRY_VIEWED.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageSaveLegendEntryViewed : Message
	{
		// 送信パラメータ
		public int legend_schedule_id;
		public bool IsEntryViewed;

		public MessageSaveLegendEntryViewed(Callback in_callBack, int in_legend_schedule_id, CallbackErrorDialog callbackErrorDialog = null) : base(Command.SaveLegendEntryViewed, in_callBack, callbackErrorDialog)
		{
			legend_schedule_id = in_legend_schedule_id;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);

			data = new Dictionary<string, object>();
			data.Add("legend_schedule_id", legend_schedule_id);

			return true;
		}

		/// <summary>
		/// レスポンス処理
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// Success and data are ignored. Any other status leaves the flag false, yet the method
			// still returns true.
			IsEntryViewed = (statusCode == StatusCode.LEGEND_ENTRY_VIEWED);
			return true;
		}
	}
}
