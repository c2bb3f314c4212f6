namespace Network
{
	/// <summary>
	/// サーバ無しで通信を試すための設定
	/// IsTestの時はサーバに繋がず、RESULT_APIの結果を受け取ったものとする
	/// </summary>
	public static class NetworkTest
	{
		/// <summary>
		/// テスト通信をするかどうか
		/// </summary>
		public static bool IsTest = false;

		/// <summary>
		/// テスト時の成功の結果
		/// </summary>
		public const string RESULT_SUCCESS = "{\"result_code\":0,\"time\":\"20150401 000000\"}";

		/// <summary>
		/// コマンド毎のテスト時の結果
		/// </summary>
		public static readonly string[] RESULT_API = CreateResultApi();

		static string[] CreateResultApi()
		{
			// One entry per Command value below Kind, so RESULT_API can be indexed directly by a
			// command cast to int.
			string[] ret = new string[(int)Command.Kind];
			for (int i = 0; i < ret.Length; i++)
			{
				ret[i] = RESULT_SUCCESS;
			}
			return ret;
		}
	}
}
