/*
 * Requests the user's cup helper settings and stores them as one CupHelperSettingData read from
 * the user_cup_helper_setting object of the response.
 */
using System.Collections;

namespace Network
{
	// カップ大会設定取得
	public class MessageGetUserCupHelperSetting : Message
	{

		[JsonSerializable]
		public class CupHelperSettingData
		{
			public int user_id;                   // クリアしたユーザID
			public int manual_mode;
			public int cup_helper_user_id_1;
			public int cup_helper_user_id_2;
			public int cup_helper_user_id_3;
			public int cup_helper_user_id_4;
			public int cup_helper_user_id_5;
			public CupHelperSettingData() { }
		}

		public CupHelperSettingData cupHelperSettingData {
			get;
			private set;
		}

		public MessageGetUserCupHelperSetting(Message.Callback callback) : base(Command.GetUserCupHelperSetting, callback) {
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			// No extra parameters are added; the request carries only the standard ones.
			url = this.GetUrlWithStandardParam(this.Command);   // ゲットコマンドから、URL文字列と、Commandコマンドを取ってくる
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (success == false) {
				return false;
			}
			CupHelperSettingData cupHelperSettingData;
			// The property is assigned only when parsing succeeds, so after a failure it keeps its
			// earlier value, which is null on a new message.
			if (JsonHelper.FromJson<CupHelperSettingData>(data, out cupHelperSettingData, "user_cup_helper_setting") == false) {
				return false;
			} else {
				this.cupHelperSettingData = cupHelperSettingData;
			}
			return true;
		}
	}
}
