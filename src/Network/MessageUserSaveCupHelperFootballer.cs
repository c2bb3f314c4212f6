/*
 * Saves which of the user's footballers serves as the cup helper. The constructor fills a
 * SaveCupHelperFootballerData with that footballer ID, and SendContent serializes it as the POST
 * body. CallbackNetworkContent only records the status code and reports success; it reads no
 * response fields.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// ユーザカップへルパー登録メッセージ
	/// </summary>
	public class MessageUserSaveCupHelperFootballer : Message 
	{
		public MessageUserSaveCupHelperFootballer(long _cup_helper_user_footballer_id ,Callback callback) : base(Command.SaveUserCupHelperFootballer, callback) 
		{
            saveHelperFootballerData = new SaveCupHelperFootballerData();
            saveHelperFootballerData.cup_helper_user_footballer_id = _cup_helper_user_footballer_id;
		}

		/// <summary>
		/// ステータスコードを取得します
		/// </summary>
		public StatusCode status_Code { get; private set; }

		/// <summary>
		/// ユーザカップへルパー データ
		/// </summary>
        [JsonSerializable]
        public class SaveCupHelperFootballerData
        {
            public long cup_helper_user_footballer_id;
        }

        public SaveCupHelperFootballerData saveHelperFootballerData{ get; private set; }

		/// <summary>
		/// 送信
		/// </summary>
		protected override bool SendContent( ref string url , ref IDictionary data )
		{
			url = this.GetUrlWithStandardParam( this.Command );
            data = JsonHelper.ToJson(saveHelperFootballerData);

			return true;
		}

		/// <summary>
		/// ネットワーク戻り値からこのメッセージに渡された情報の回収
		/// </summary>
		protected override bool CallbackNetworkContent( bool success , IDictionary data , StatusCode statusCode )
		{
            // The status code is kept before the success check, so callers can tell failure
            // reasons apart.
            status_Code = statusCode;


			if ( success == false )
			{
				return false;
			}

			return true;
		}
	}
}
