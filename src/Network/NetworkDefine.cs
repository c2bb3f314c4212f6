/*
 * Resolves connection settings through the static constructor. Setup picks the debug-menu server
 * or the first SERVER_ENVS entry, then stores its URL, the client version and the default timeout.
 * The server URL and the request-hash key are read from environment variables at the time of
 * access. Later, SetupTimeOutValue replaces the timeout from master data, and SetServerURL can
 * redirect requests.
 */
using System;
using UnityEngine;

namespace Network
{
	/// <summary>
	/// 通信の定義
	/// 接続先のサーバはソースに書かず、設定(環境変数 BFB_SERVER_URL、例 http://127.0.0.1:8780)から読む
	/// 設定が無ければこの端末(127.0.0.1:8780、サーバのスタンドインの既定のポート)に繋ぐ
	/// </summary>
	public static class NetworkDefine
	{
		/// <summary>
		/// 接続先のサーバを指定する設定(環境変数)の名前
		/// </summary>
		public const string SETTING_SERVER_URL = "BFB_SERVER_URL";

		/// <summary>
		/// リクエストハッシュの鍵を指定する設定(環境変数)の名前
		/// </summary>
		public const string SETTING_KEY_NETWORK = "BFB_NETWORK_KEY";

		/// <summary>
		/// 設定が無い時の接続先、この端末のみ
		/// </summary>
		public const string URL_SERVER_LOCAL = "http://127.0.0.1:8780";

		/// <summary>
		/// このビルドのクライアントバージョン
		/// </summary>
		public const int DEFAULT_CLIENT_VERSION = 20034;

		public const int CLIENT_TYPE_IOS = 1;
		public const int CLIENT_TYPE_ANDROID = 2;

		/// <summary>
		/// 通信のタイムアウト(秒)、マスタを読んだ後はTIMEOUT_READ_WRITE(ミリ秒)
		/// </summary>
		public const float DEFAULT_TIME_OUT = 60.0f;

		public const int BOOL_TRUE = 1;
		public const int BOOL_FALSE = 0;

		/// <summary>
		/// ログイン時から端末時間がサーバ時間より進んでよい幅
		/// </summary>
		public static readonly TimeSpan LIMIT_SERVER_TIME_GAP = TimeSpan.FromHours(1);

		/// <summary>
		/// 前のフレームから時間が戻ってよい幅
		/// </summary>
		public static readonly TimeSpan LIMIT_PREV_FRAME_TIME_GAP = TimeSpan.FromSeconds(1);

		static ServerEnv serverEnv;

		static NetworkDefine()
		{
			// The static constructor runs Setup on first access to this class, so URL_SERVER,
			// CLIENT_VERSION and TimeOut are set before any read.
			Setup();
		}

		/// <summary>
		/// 接続先の一覧、設定のサーバ
		/// </summary>
		public static ServerEnv[] SERVER_ENVS
		{
			get
			{
				// The variable is reread on every access and the array is rebuilt with one
				// element. An unset or empty variable falls back to URL_SERVER_LOCAL.
				string url = Environment.GetEnvironmentVariable(SETTING_SERVER_URL);
				if (string.IsNullOrEmpty(url))
				{
					url = URL_SERVER_LOCAL;
				}
				return new ServerEnv[] { new ServerEnv(url, false, SERVER_TYPE.OLD_DEV) };
			}
		}

		/// <summary>
		/// 接続先を決める、デバッグメニューを通ったならそこで選んだもの
		/// </summary>
		public static void Setup()
		{
			// An enabled debug menu supplies both server and client version. Otherwise the first
			// SERVER_ENVS entry and DEFAULT_CLIENT_VERSION apply, and TimeOut resets to 60
			// seconds.
			serverEnv = DebugMenuScene.isEnabled ? DebugMenuScene.serverEnv : SERVER_ENVS[0];
			SetServerURL(serverEnv.urlServer);
			CLIENT_VERSION = DebugMenuScene.isEnabled ? DebugMenuScene.clientVersion : DEFAULT_CLIENT_VERSION;
			TimeOut = DEFAULT_TIME_OUT;
		}

		/// <summary>
		/// マスタの定数から通信のタイムアウトを決める
		/// </summary>
		public static void SetupTimeOutValue()
		{
			GameConstantData data = GameConstantDataManager.GetConstantData("TIMEOUT_READ_WRITE");
			if (data != null && data.floatValue > 0.0f)
			{
				// The constant is in milliseconds, so 30000 becomes 30 seconds. A missing or
				// non-positive value keeps the current TimeOut.
				TimeOut = data.floatValue / 1000.0f;
			}
		}

		/// <summary>
		/// 接続先のURLを変える(get_url_redirectの結果など)
		/// </summary>
		public static void SetServerURL(string url)
		{
			if (string.IsNullOrEmpty(url))
			{
				return;
			}
			// Empty input keeps the previous URL. A trailing slash is trimmed so that URL_API_BASE
			// joins with exactly one slash.
			URL_SERVER = url.TrimEnd('/');
		}

		public static string URL_SERVER { get; private set; }

		public static string URL_API_BASE { get { return URL_SERVER + "/api/v1/"; } }

		public static int CLIENT_VERSION { get; private set; }

		public static int CLIENT_TYPE
		{
			// Every platform other than iPhone, including the editor, reports the Android client
			// type.
			get { return (Application.platform == RuntimePlatform.IPhonePlayer) ? CLIENT_TYPE_IOS : CLIENT_TYPE_ANDROID; }
		}

		public static float TimeOut { get; private set; }

		public static SERVER_TYPE ServerType { get { return serverEnv.serverType; } }

		public static bool IsRequiringGetUrlRedirect { get { return serverEnv.requiresUrlRedirect; } }

		/// <summary>
		/// 本番(と審査用)以外のサーバかどうか
		/// </summary>
		public static bool IS_TEST_SERVER
		{
			// Anything but production or pre-production counts, including the OLD_DEV entry that
			// SERVER_ENVS builds.
			get { return ServerType != SERVER_TYPE.PRODUCTION && ServerType != SERVER_TYPE.PRE_PRODUCTION; }
		}

		/// <summary>
		/// テストサーバのうちステージングかどうか
		/// </summary>
		public static bool IS_STAGE_SERVER
		{
			get { return ServerType == SERVER_TYPE.STAGING || ServerType == SERVER_TYPE.OLD_STA; }
		}

		/// <summary>
		/// リクエストハッシュの鍵、設定(環境変数)から、無ければ空
		/// </summary>
		public static string KEY_NETWORK
		{
			get { return Environment.GetEnvironmentVariable(SETTING_KEY_NETWORK) ?? string.Empty; }
		}
	}
}
