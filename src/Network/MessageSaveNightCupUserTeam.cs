namespace Network
{
	/// <summary>
	/// 推計モードのチームデータセーブ
	/// </summary>
	public class MessageSaveNightCupUserTeam : Message
	{
		/// <summary>送信パラメータ</summary>
		public TeamData TeamData { get; private set; }

		/// <summary>
		/// Http Status Code
		/// </summary>
		public StatusCode status_Code { get; private set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MessageSaveNightCupUserTeam(Callback callback, TeamData teamData)
			: base(Command.SaveNightCupUserTeam, callback)
		{
			this.TeamData = teamData;
		}

		/// <summary>
		/// 送信するContentを作成する
		/// </summary>
		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);

			// The whole TeamData is serialized as the body, so its field names are the request
			// keys.
			data = JsonHelper.ToJson(TeamData);
			return true;
		}

		/// <summary>
		/// レスポンスのContentから必要なデータを取り出す　※ダミーの時は呼ばれない
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			// True is returned for every outcome, so callers must check status_Code or IsSuccess
			// themselves.
			status_Code = statusCode;
			return true;
		}
	}
}
