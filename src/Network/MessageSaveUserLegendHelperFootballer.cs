/*
 * Selects a legend helper footballer by sending its ID inside a small serializable wrapper. The
 * constructor builds the wrapper from the ID, and SendContent serializes it as the body.
 * CallbackNetworkContent records the status code and passes the success flag back.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 助っ人を選択
	/// </summary>
	public class MessageUserSaveLegendHelperFootballer : Message
	{
		/// <summary>
		/// Http Status Code
		/// </summary>
		public StatusCode status_Code { get; private set; }

		public SaveLegendHelperFootballerData saveHelperFootballerData { get; private set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MessageUserSaveLegendHelperFootballer(long _legend_helper_user_footballer_id, Callback callback ) : base( Command.SaveUserLegendHelperFootballer, callback )
		{
			// Each message gets its own new wrapper, so each request carries only the ID given to
			// its own constructor.
			saveHelperFootballerData = new SaveLegendHelperFootballerData();
			saveHelperFootballerData.legend_helper_user_footballer_id = _legend_helper_user_footballer_id;
		}

		/// <summary>
		/// 送信するContentを作成する
		/// </summary>
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithStandardParam( Command );

			data = JsonHelper.ToJson( saveHelperFootballerData );
			return true;
		}

		/// <summary>
		/// レスポンスのContentから必要なデータを取り出す　※ダミーの時は呼ばれない
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			// Stored before the success check, so callers can inspect it on failure.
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
		public class SaveLegendHelperFootballerData
		{
			// 協会のユーザー助っ人ID
			public long legend_helper_user_footballer_id = 0;
		}

	}
}
