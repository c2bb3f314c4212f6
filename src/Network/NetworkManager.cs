/*
 * Owns one persistent component that sends HTTP requests as coroutines. Each request carries a
 * SHA-256 request hash and the current session id as headers, and the outcome goes to a callback.
 * The component also keeps the device UUIDs, the server-time gap recorded at login and per-URL
 * debug logs, and it pumps the older NetManager every frame. Send can percent-encode the URL
 * first. Request then hashes the path, body and key, waits up to NetworkDefine.TimeOut seconds,
 * and reports success only when the response finished without an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Network
{
	/// <summary>
	/// API通信のマネージャ
	/// セッション、端末のUUID、サーバ時間のチェックを持ち、Messageの送信を行う
	/// </summary>
	public class NetworkManager : MonoBehaviour
	{
		/// <summary>
		/// 通信が終わった時に呼ばれるコールバック型
		/// </summary>
		/// <param name="idnt">送信したもの(Message)</param>
		/// <param name="success">通信的に成功したかどうか</param>
		/// <param name="html">受け取ったテキスト</param>
		/// <returns>処理したかどうか</returns>
		public delegate bool Callback(object idnt, bool success, string html);

		public const string HEADER_SESSION_ID = "X-BFB-SessionId";
		public const string HEADER_REQUEST_HASH = "X-BFB-RequestHash";

		static NetworkManager instance = null;

		public static NetworkManager Instance { get { return GetInstance(); } }

		public static NetworkManager GetInstance()
		{
			if (instance == null)
			{
				// Adding the component runs Awake at once, which sets instance, so the returned
				// value is the new manager.
				var go = new GameObject("NetworkManager");
				go.AddComponent<NetworkManager>();
			}
			return instance;
		}

		/// <summary>
		/// URL毎のデバッグログ
		/// </summary>
		readonly Dictionary<string, string> debugLogs = new Dictionary<string, string>();

		/// <summary>
		/// 端末のUUID
		/// </summary>
		string uiid;

		/// <summary>
		/// 他企画と共通のUUID
		/// </summary>
		string cyUuid;

		public void Awake()
		{
			// A second copy destroys itself, so the first one stays the only instance across scene
			// loads.
			if (instance != null && instance != this)
			{
				Destroy(gameObject);
				return;
			}

			instance = this;
			DontDestroyOnLoad(gameObject);

			this.UpdateUiid();
		}

		public void Update()
		{
			// 旧形式の通信(NetManager)もここで回す
			NetManager.getInstance().update();
		}

		public void OnDestroy()
		{
			// Only the registered instance clears the static field, so destroying a rejected
			// duplicate leaves it intact.
			if (instance == this)
			{
				instance = null;
			}
		}

		#region UUID
		/// <summary>
		/// 端末のUUID、デバッグメニューで指定されていればそちらを使う
		/// </summary>
		public string Uiid
		{
			get
			{
				// The debug-menu UUID replaces the stored one only while the debug menu is
				// enabled.
				if (DebugMenuScene.isEnabled && DebugMenuScene.overridingUuid != null)
				{
					return DebugMenuScene.overridingUuid;
				}
				return this.uiid;
			}
		}

		/// <summary>
		/// 他企画のUUID
		/// </summary>
		public string CyUuid
		{
			get { return this.cyUuid; }
		}

		/// <summary>
		/// 端末に保存されたUUIDを読み直す(UiidUtility.Resetの後など)
		/// </summary>
		public void UpdateUiid()
		{
			this.uiid = UiidUtility.GetUiid();
			this.cyUuid = UiidUtility.GetCyUuid();
		}
		#endregion UUID

		#region セッション
		public string SessionId { get; private set; }

		public bool IsSession { get; private set; }

		public void StartSession(string sessionId)
		{
			this.SessionId = sessionId;
			this.IsSession = true;
		}

		public void EndSession()
		{
			this.SessionId = null;
			this.IsSession = false;
		}
		#endregion セッション

		#region サーバ時間のチェック
		/// <summary>
		/// サーバ時間とのずれをチェックするかどうか
		/// </summary>
		public bool IsSererTimeCheck { get; private set; }

		/// <summary>
		/// ログイン時の端末時間とサーバ時間の差
		/// </summary>
		public TimeSpan GetServerTimeGap { get; private set; }

		public void StartServerTimeCheck(TimeSpan gap)
		{
			this.GetServerTimeGap = gap;
			this.IsSererTimeCheck = true;
		}

		public void EndServerTimeCheck()
		{
			this.GetServerTimeGap = TimeSpan.Zero;
			this.IsSererTimeCheck = false;
		}
		#endregion サーバ時間のチェック

		#region デバッグログ
		public void AddDebugLog(string url, string log)
		{
			string key = url ?? string.Empty;
			string prev;
			this.debugLogs.TryGetValue(key, out prev);
			// On first use prev is null and the concatenation yields just log. Later calls append,
			// so "a" then "b" stores "ab".
			this.debugLogs[key] = prev + log;
			Debug.LogWarning("NetworkManager " + key + log);
		}

		public void SetDebugLog(string url, string log)
		{
			string key = url ?? string.Empty;
			// A null log deletes the URL's entry instead of storing null.
			if (log == null)
			{
				this.debugLogs.Remove(key);
			}
			else
			{
				this.debugLogs[key] = log;
			}
		}
		#endregion デバッグログ

		/// <summary>
		/// リクエストハッシュの鍵
		/// デバッグメニューで指定されていればそちらを使い、なければ設定から
		/// </summary>
		public string getKeyNetwork()
		{
			if (DebugMenuScene.isEnabled && DebugMenuScene.keyNetwork != null)
			{
				return DebugMenuScene.keyNetwork;
			}
			return NetworkDefine.KEY_NETWORK;
		}

		/// <summary>
		/// 送信する、結果は後のフレームでcallbackに渡す
		/// </summary>
		/// <param name="idnt">送信したもの、callbackにそのまま渡す</param>
		/// <param name="callback">結果を受け取る</param>
		/// <param name="url">URL</param>
		/// <param name="data">POSTするデータ、nullならGET</param>
		/// <param name="contentType">dataの種類</param>
		/// <param name="urlEncode">URLの使えない文字をエンコードするかどうか</param>
		/// <returns>通信のコルーチン</returns>
		public Coroutine Send(object idnt, Callback callback, string url, byte[] data, string contentType, bool urlEncode)
		{
			// Encoding happens before the coroutine starts, so the hash in Request covers the
			// encoded URL.
			if (urlEncode)
			{
				url = EncodeUrl(url);
			}
			return StartCoroutine(this.Request(idnt, callback, url, data, contentType));
		}

		IEnumerator Request(object idnt, Callback callback, string url, byte[] data, string contentType)
		{
			// Paired with the SubNetworkAccess call reached after both the test path and the real
			// path.
			DialogManager.Instance.AddNetworkAccess();

			bool success = false;
			string html = null;
			if (NetworkTest.IsTest)
			{
				// テスト時はサーバに繋がず、Message側で用意された結果を使う
				yield return null;
				// Test mode reports success after one frame, with html still null.
				success = true;
			}
			else
			{
				string json = (data != null) ? Encoding.UTF8.GetString(data) : string.Empty;
				// The hashed text is path, body and key separated by single spaces. A GET to
				// /api/v1/x hashes "/api/v1/x", two spaces (one around the empty body), then the
				// key.
				string text = GetPath(url) + " " + json + " " + this.getKeyNetwork();
				string hash = Utility.BytesToHexString(Utility.CalcSha256(Encoding.UTF8.GetBytes(text)));

				Hashtable headers = new Hashtable();
				headers[HEADER_REQUEST_HASH] = hash;
				if (!string.IsNullOrEmpty(this.SessionId))
				{
					headers[HEADER_SESSION_ID] = this.SessionId;
				}
				// Content-Type is sent only with a body, just as the session header is sent only
				// once a session has started.
				if (data != null && contentType != null)
				{
					headers["Content-Type"] = contentType;
				}

				WWW www = new WWW(url, data, headers);
				// Elapsed time uses realtimeSinceStartup, so pausing or scaling game time does not
				// stretch the timeout.
				float start = Time.realtimeSinceStartup;
				while (!www.isDone)
				{
					if (Time.realtimeSinceStartup - start >= NetworkDefine.TimeOut)
					{
						break;
					}
					yield return null;
				}

				// A timeout leaves isDone false. Both a timeout and an error keep success false
				// and are logged under the URL.
				if (!www.isDone)
				{
					this.AddDebugLog(url, "\n NetworkManager#Request timeout");
				}
				else if (!string.IsNullOrEmpty(www.error))
				{
					this.AddDebugLog(url, "\n NetworkManager#Request error=" + www.error);
				}
				else
				{
					success = true;
					html = www.text;
				}
				www.Dispose();
			}

			DialogManager.Instance.SubNetworkAccess();

			// The callback runs after the access counter is decremented, with html null on any
			// failure.
			if (callback != null)
			{
				callback(idnt, success, html);
			}
		}

		/// <summary>
		/// ハッシュに使うパス(サーバのURLより後ろ)
		/// </summary>
		static string GetPath(string url)
		{
			string server = NetworkDefine.URL_SERVER;
			// For server S, the url S/api/v1/user?id=1 yields /api/v1/user?id=1. Other absolute
			// URLs use PathAndQuery, and unparsable strings are hashed whole.
			if (!string.IsNullOrEmpty(server) && url.StartsWith(server, StringComparison.Ordinal))
			{
				return url.Substring(server.Length);
			}
			Uri uri;
			if (Uri.TryCreate(url, UriKind.Absolute, out uri))
			{
				return uri.PathAndQuery;
			}
			return url;
		}

		/// <summary>
		/// URLに使えない文字(空白、ASCII外など)をUTF-8の%エンコードにする
		/// </summary>
		static string EncodeUrl(string url)
		{
			const string allowed = "-._~:/?#[]@!$&'()*+,;=%";
			StringBuilder sb = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(url))
			{
				char c = (char)b;
				// Each UTF-8 byte is tested on its own. ASCII letters, digits and the listed
				// symbols pass, including %, so existing escapes are kept. A space becomes %20 and
				// é becomes %C3%A9.
				if (b < 0x80 && (char.IsLetterOrDigit(c) || allowed.IndexOf(c) >= 0))
				{
					sb.Append(c);
				}
				else
				{
					sb.Append('%').Append(b.ToString("X2"));
				}
			}
			return sb.ToString();
		}
	}
}
