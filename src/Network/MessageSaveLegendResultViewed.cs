/*
 * Tells the server that the result of a legend schedule was viewed, sending the schedule ID under
 * "legend_schedule_id". IsResultViewed is set when the reply status is LEGEND_RESULT_VIEWED.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageSaveLegendResultViewed : Message
	{
		public bool IsResultViewed;

		public int legend_schedule_id { get; private set; }

		/// <summary>
		/// 推計決戦リザルト表示確認リクエスト
		/// </summary>
		/// <param name="_schedule_id">推計スケジュールID</param>
		/// <param name="callback">コールバック</param>
		/// <param name="callbackErrorDialog">エラーコールバック</param>
		public MessageSaveLegendResultViewed(int _schedule_id, Callback callback, CallbackErrorDialog callbackErrorDialog = null) : base(Command.SaveLegendResultViewed, callback, callbackErrorDialog)
		{
			this.legend_schedule_id = _schedule_id;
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
			// The success flag and data are not checked. Every response returns true, and only
			// that status sets the flag.
			IsResultViewed = (statusCode == StatusCode.LEGEND_RESULT_VIEWED);
			return true;
		}
	}
}
