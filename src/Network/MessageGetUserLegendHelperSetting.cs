/*
 * Requests the user's legend helper settings and stores them as one UesrLegendHelperSettingData
 * parsed from the user_legend_helper_setting object of the response.
 */
using System.Collections;

namespace Network
{
	// カップ大会設定取得
	public class MessageGetUserLegendHelperSetting : Message
	{

		[JsonSerializable]
		public class UesrLegendHelperSettingData
		{
			public int user_id;                   // クリアしたユーザID
			public int manual_mode;
			public int legend_helper_user_id_1;
			public int legend_helper_user_id_2;
			public int legend_helper_user_id_3;
			public int legend_helper_user_id_4;
			public int legend_helper_user_id_5;
			public UesrLegendHelperSettingData() { }
		}

		public UesrLegendHelperSettingData legendHelperSettingData {
			get;
			private set;
		}

		public MessageGetUserLegendHelperSetting(Message.Callback callback) : base(Command.GetUserLegendHelperSetting, callback) {
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			// Only the standard parameters are sent; this request takes no arguments beyond the
			// callback.
			url = this.GetUrlWithStandardParam(this.Command);   // ゲットコマンドから、URL文字列と、Commandコマンドを取ってくる
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (success == false) {
				return false;
			}
			UesrLegendHelperSettingData legendHelperSettingData;
			// legendHelperSettingData changes only on a successful parse; after a failure it keeps
			// its earlier value, which is null on a new message.
			if (JsonHelper.FromJson<UesrLegendHelperSettingData>(data, out legendHelperSettingData, "user_legend_helper_setting") == false) {
				return false;
			} else {
				this.legendHelperSettingData = legendHelperSettingData;
			}
			return true;
		}
	}
}
