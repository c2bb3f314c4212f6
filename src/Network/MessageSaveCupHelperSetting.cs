/*
 * Sends the tactical cup helper setup as the request body: a manual-mode value plus five helper
 * user IDs. The constructor keeps the caller's settings object, and SendContent serializes it.
 * CallbackNetworkContent only records the status code and passes the success flag back.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	// 戦術カップ助っ人設定を送信
	public class MessageSaveCupHelperSetting : Message
	{
		/// <summary>
		/// Http Status Code
		/// </summary>
		public StatusCode status_Code { get; private set; }

		/// <summary>
		/// Held by reference and serialized only when SendContent runs, so edits made to this
		/// object before then are sent.
		/// </summary>
		public SaveHelperSettingData saveHelperSettingData { get; private set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MessageSaveCupHelperSetting( SaveHelperSettingData _data, Callback callback ) : base( Command.SaveCupHelperSetting, callback )
		{
			this.saveHelperSettingData = _data;
		}

		/// <summary>
		/// 送信するContentを作成する
		/// </summary>
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithStandardParam( Command );

			data = JsonHelper.ToJson( saveHelperSettingData );
			return true;
		}

		/// <summary>
		/// レスポンスのContentから必要なデータを取り出す　※ダミーの時は呼ばれない
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			// Recorded before the success check, so it is available on failure too.
			status_Code = statusCode;

			if (!success)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// 送信するパラメータ
		/// </summary>
		[JsonSerializable]
		public class SaveHelperSettingData
		{
			public int manual_mode = 0;
			public int cup_helper_user_id_1;
			public int cup_helper_user_id_2;
			public int cup_helper_user_id_3;
			public int cup_helper_user_id_4;
			public int cup_helper_user_id_5;
		}

	}
}
