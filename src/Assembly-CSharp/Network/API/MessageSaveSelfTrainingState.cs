/// <summary>個別強化訓練の状態送信</summary>
public class MessageSaveSelfTrainingState : Network.Message 
{
	/// <summary>パラメータ</summary>
	public SendParameter Parameter { get; private set; }

	
	/// <summary>トランザクションが無効かどうか</summary>
	public bool IsInvalidTransaction { get; private set; }

	/// <summary>フットボーラー</summary>
	public OwnedFootballerData OwnedFootballer { get; private set; }

	/// <summary>ユーザーデータ</summary>
	public UserData MyData { get; private set; }

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MessageSaveSelfTrainingState(Network.Message.Callback callback, SendParameter parameter)
		:base(Network.Command.AssignBonusPoints, callback)
	{
		// SendParameter is a struct, so this keeps its own copy, and later edits to the caller's
		// variable are not sent.
		Parameter = parameter;
	}

	/// <summary>送信するパラメータ</summary>
	[JsonSerializable]
	public struct SendParameter
	{
		/// <summary>個別強化訓練リストの要素ID</summary>
		public int user_footballer_id;
		/// <summary>キック分の割り振り値</summary>
		public int kick;
		/// <summary>ヘディング分の割り振り値</summary>
		public int heading;
		/// <summary>スピード分の割り振り値</summary>
		public int speed;
		/// <summary>足腰分の割り振り値</summary>
		public int toughness;
		/// <summary>フィニッシュ分の割り振り値</summary>
		public int finish;
		/// <summary>アシスト分の割り振り値</summary>
		public int assist;
		/// <summary>トラップ分の割り振り値</summary>
		public int control;
		/// <summary>守備分の割り振り値</summary>
		public int defense;
		/// <summary>戦術分の割り振り値</summary>
		public int strategy;
		/// <summary>スタミナ分の割り振り値</summary>
		public int stamina;
		/// <summary>ジャンプ分の割り振り値</summary>
		public int jump;
		/// <summary>セービング分の割り振り値</summary>
		public int saving;

	}

	/// <summary>
	/// 送信するContentを作成する
	/// </summary>
	protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
	{
		url = GetUrlWithStandardParam(Command);

		// The whole struct is serialized as the request body: the footballer ID and each
		// per-ability allocation value.
		data = JsonHelper.ToJson(Parameter);
		return true;
	}

	/// <summary>
	/// レスポンスのContentから必要なデータを取り出す　※ダミーの時は呼ばれない
	/// </summary>
	protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, Network.StatusCode statusCode)
	{
		switch (statusCode)
		{
			// Setting both the local flag and IsSuccess lets a repeated request fall through to
			// the parsing below and still yield the footballer and user data.
			case Network.StatusCode.TRANSACTION_ALREADY_COMMITTED:
				// 2回目以降に実行された場合は正常終了扱い
				success = true;
				IsSuccess = success;
				break;
		}

		// トランザクションが無効
		IsInvalidTransaction = (statusCode == Network.StatusCode.TRANSACTION_NOT_FOUND);

		// IsInvalidTransaction is assigned before this return, so the caller can read it even when
		// the request failed.
		if (!success) return false;

		// 所有フットボーラーのデータ取得
		OwnedFootballerData footballer;
		// Each step returns false on failure, and a property is assigned only after its own step
		// succeeds. So a bad footballer entry leaves MyData unchanged.
		if (!GetOwnedFootballerData(data, out footballer)) return false;
		OwnedFootballer = footballer;

		// ユーザーデータの取得
		UserData userdata;
		// User data is read directly from the response's "user" key.
		if (!JsonHelper.FromJson<UserData>(data, out userdata, "user")) return false;
		MyData = userdata;

		return true;
	}

	/// <summary>
	/// Outside test mode, reads the "user_footballer" object. In test mode it returns a new empty
	/// OwnedFootballerData without touching the response.
	/// </summary>
	private bool GetOwnedFootballerData(System.Collections.IDictionary data, out OwnedFootballerData footballer)
	{
		footballer = null;
		if (!Network.NetworkTest.IsTest)
		{
			System.Collections.IDictionary dataDictionary;
			JsonUtility.GetData(data, "user_footballer", out dataDictionary);
			// A missing or null "user_footballer" entry fails the whole response, with footballer
			// still null.
			if (dataDictionary == null) return false;

			OwnedFootballerData temp;
			if (!JsonHelper.FromJson(dataDictionary, out temp)) return false;
			footballer = temp;
		}
		else
			footballer = new OwnedFootballerData();


		return true;
	}

}
