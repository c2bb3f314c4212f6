/*
 * Saves team data, optionally for a numbered cup, and reads back user data. The two constructors
 * differ only in cup_number, which SendContent adds to the URL when it is non-zero.
 */
namespace Network
{
	/// <summary>
	/// チームデータ保存
	/// </summary>
	public class MessageSaveUserTeam : Message
	{
		/// <summary>送信パラメータ</summary>
		public TeamData TeamData { get; private set; }
		/// <summary>
		/// Public and read at send time, so it can still be changed after construction; 0 leaves it
		/// out of the URL.
		/// </summary>
		public int cup_number;

		/// <summary>
		/// Http Status Code
		/// </summary>
		public StatusCode status_Code { get; private set; }

		public UserData UserData { get; private set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MessageSaveUserTeam(Callback callback, TeamData teamData)
			: base(Command.SaveUserTeam, callback)
		{
			TeamData = teamData;
			cup_number = 0;
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MessageSaveUserTeam(Callback callback, TeamData teamData, int _cup_number)
			: base(Command.SaveUserTeam, callback)
		{
			TeamData = teamData;
			cup_number = _cup_number;
		}

		/// <summary>
		/// 送信するContentを作成する
		/// </summary>
		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);

			data = JsonHelper.ToJson(TeamData);
			// Zero leaves the URL untouched. For example, cup_number 3 appends "&cup_number=3" to
			// the standard URL.
			if( cup_number != 0 )
			{
				url = url + string.Format( "&cup_number={0}", cup_number );
			}

			return true;
		}

		/// <summary>
		/// レスポンスのContentから必要なデータを取り出す　※ダミーの時は呼ばれない
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			status_Code = statusCode;

			// The success flag is not checked; user data is parsed whatever the result.
			UserData userdata;
			if( !MessageGetUser.GetUserData( data, out userdata ) ) return false;
			UserData = userdata;

			return true;
		}
	}
}
