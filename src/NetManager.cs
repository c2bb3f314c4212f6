using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

/// <summary>
/// 通信エラーID
/// </summary>
public class NetErrorID
{
	public const int SUCCESS = 0;	// 成功
	public const int CONNECT = 1;	// 通信失敗
	public const int TIME_OUT = 2;	// タイムアウト
}

public class NetManager
{
	/// <summary>
	/// On SUCCESS the text is the response body. Failures pass an empty string.
	/// </summary>
	public delegate void NetCallback(int nErrorID, string strText);

	public class KeyValue
	{
		public const int VALUE_TYPE_STRING = 0;	// ダブルコーテーションして通信する
		public const int VALUE_TYPE_INT = 1;	// そのまま通信する

		public string strKey;
		public string strValue;
		/// <summary>
		/// This should be VALUE_TYPE_STRING or VALUE_TYPE_INT. For any other number, createJsonText
		/// writes the key and colon with no value.
		/// </summary>
		public int nValueType;

		public KeyValue(string _strKey, string _strValue, int _nValueType )
		{
			strKey = _strKey;
			strValue = _strValue;
			nValueType = _nValueType;
		}

		// エディション情報(client_edition)は数値のまま通信する
		public KeyValue(string _strKey, string _strValue, bool isEditionInfo = false)
			: this(_strKey, _strValue, isEditionInfo ? VALUE_TYPE_INT : VALUE_TYPE_STRING)
		{
		}
	}

	/// <summary>
	/// A request with an empty strApiName or an empty pList is dropped by stateConnect without its
	/// callback being called.
	/// </summary>
	public class WWWParam
	{
		public string strApiName;
		public List<KeyValue> pList;
		public NetCallback callback;

		public WWWParam()
		{
			strApiName = string.Empty;
			pList = new List<KeyValue>();
			callback = null;
		}
	}

	private const int STATE_REQUEST_WAIT = 0;	// リクエスト待ち状態
	private const int STATE_CONNECT = 1;		// 通信開始状態
	private const int STATE_CONNECT_WAIT = 2;	// 通信完了待ち状態
	private const float TIME_OUT = 60.0f; //タイムアウト時間

	/// <summary>
	/// Pending requests in arrival order. Index 0 is always the one being sent or about to be sent.
	/// </summary>
	private List<WWWParam> m_pConnectList;
	private int m_nState;
	private WWW m_pWWW;
	private float m_fTime;

	private NetManager()
	{
		m_pConnectList = new List<WWWParam>();
		m_nState = STATE_REQUEST_WAIT;
		m_pWWW = null;
		m_fTime = 0.0f;
	}

	// シングルトンのインスタンス
	private static NetManager m_pInstance = null;
	// シングルトンのゲッター
	static public NetManager getInstance()
	{
		if (m_pInstance == null)
		{
			// ローカルコンストラクターでインスタンスを生成
			m_pInstance = new NetManager();
		}

		return m_pInstance;
	}

	// APIコール
	public void connect(WWWParam pWWWParam )
	{
		// This only enqueues. Nothing goes out until update runs, and later requests wait behind
		// earlier ones.
		m_pConnectList.Add(pWWWParam);
	}

	// 毎更新処理
	public void update()
	{
		// Each call advances at most one state. A new request therefore needs two calls to go out:
		// one to leave REQUEST_WAIT and one to send.
		switch (m_nState)
		{
		case STATE_REQUEST_WAIT:
			stateRequestWait();
			break;
		case STATE_CONNECT:
			stateConnect();
			break;
		case STATE_CONNECT_WAIT:
			stateConnectWait();
			break;
		default:
			break;
		}
	}

	// リクエスト待ち状態
	private void stateRequestWait()
	{
		// リクエストがあれば
		if(m_pConnectList.Count > 0 )
		{
			m_nState = STATE_CONNECT;
		}
	}

	// 通信開始状態
	private void stateConnect()
	{
		if(m_pConnectList[0].strApiName.Length > 0 )
		{
			// URL指定があったら通信開始
			if(m_pConnectList[0].pList.Count > 0)
			{
				// JSON構築
				string strJsonText = createJsonText(m_pConnectList[0]);
				// JSONデータを変換
				byte[] pJson = System.Text.Encoding.UTF8.GetBytes(strJsonText);

				// URLを構築
				string strPath = "/api/v1/" + m_pConnectList[0].strApiName + "?client_type="+Network.NetworkDefine.CLIENT_TYPE+"&client_version="+Network.NetworkDefine.CLIENT_VERSION;

				// The hash covers the "/api/v1/" path with its query, the JSON body and
				// getKeyNetwork, joined by single spaces. The request itself goes to URL_API_BASE
				// plus the same name and query.
				string strText = strPath + " " + strJsonText + " " + NetworkManager.Instance.getKeyNetwork();
				byte[] sha256 = Utility.CalcSha256( System.Text.Encoding.UTF8.GetBytes( strText ) );
				string strSha256 = Utility.BytesToHexString( sha256 );

				// ヘッダを作成
				Hashtable Headers = new Hashtable();
				Headers["X-BFB-RequestHash"] = strSha256;
				Headers["X-BFB-SessionId"] = NetworkManager.Instance.SessionId;

				// WWWを作成
				string strData = Network.NetworkDefine.URL_API_BASE + m_pConnectList[0].strApiName + "?client_type=" + Network.NetworkDefine.CLIENT_TYPE + "&client_version=" + Network.NetworkDefine.CLIENT_VERSION;
				m_pWWW = new WWW(strData, pJson, Headers);
				// Each exit from stateConnectWait calls SubNetworkAccess once, balancing this
				// call.
				DialogManager.Instance.AddNetworkAccess();

				// 経過時間を保存
				m_fTime = Time.realtimeSinceStartup;

				// 通信完了待ち状態へ
				m_nState = STATE_CONNECT_WAIT;
			}
			else
			{
				// リクエストリストから削除、リクエスト待ち状態へ
				m_pConnectList.RemoveAt(0);
				m_nState = STATE_REQUEST_WAIT;
			}
        }
        else
        {
            // リクエストリストから削除、リクエスト待ち状態へ
            m_pConnectList.RemoveAt(0);
            m_nState = STATE_REQUEST_WAIT;
        }
	}

	//Json作成
	private string createJsonText(WWWParam pWWWParam)
	{
		// Example: pairs ("a","x") and ("n","3" as INT) produce { "a" : "x", "n" : 3 }. An empty
		// or null param gives "{ }".
		string strJson = string.Empty;
		strJson += "{";

		if(pWWWParam != null )
		{
			for( int i = 0; i < pWWWParam.pList.Count; i++ )
			{
				// キー
				strJson += " ";
				strJson += "\"";
				strJson += pWWWParam.pList[i].strKey;
				strJson += "\"";
				strJson += " ";

				// コロン
				strJson += ":";
				strJson += " ";

				// 値
				switch (pWWWParam.pList[i].nValueType)
				{
				case KeyValue.VALUE_TYPE_STRING:
					strJson += "\"";
					strJson += escapeJsonString(pWWWParam.pList[i].strValue);
					strJson += "\"";
					break;
				case KeyValue.VALUE_TYPE_INT:
					// This is inserted verbatim, so strValue must already be a valid JSON literal.
					strJson += pWWWParam.pList[i].strValue;
					break;
				}

				// カンマ
				if (i + 1 < pWWWParam.pList.Count)
				{
					strJson += ",";
				}
			}
		}

		strJson += " ";
		strJson += "}";

		return strJson;
	}

	// JSON文字列用のエスケープ
	private static string escapeJsonString(string str)
	{
		// A null value is returned as null, and the concatenation in createJsonText then writes it
		// as "".
		if (str == null)
		{
			return str;
		}
		// Backslashes are doubled first, so the ones added before quotes are not doubled again.
		// Example: a"b\ becomes a\"b\\.
		return str.Replace("\\", "\\\\").Replace("\"", "\\\"");
	}

	// 通信完了待ち状態
	private void stateConnectWait()
	{
		if(m_pWWW != null)
		{
			// 通信開始時間から現在の時間までの差が制限時間を超えたかどうか
			float fTime = Time.realtimeSinceStartup - m_fTime;

			// 通信完了してるかどうか
			if (m_pWWW.isDone )
			{
				// An empty body also counts as failure, so a reply with no text reaches the
				// callback as CONNECT.
				if(!string.IsNullOrEmpty(m_pWWW.error) || string.IsNullOrEmpty( m_pWWW.text ))
				{
					// 通信に失敗していた
					if( m_pConnectList[0].callback != null )
					{
						// The callback runs while the request is still at index 0. A connect call
						// made inside it queues behind it.
						m_pConnectList[0].callback(NetErrorID.CONNECT, string.Empty);
					}
				}
				else
				{
					// 通信に成功していた
					if( m_pConnectList[0].callback != null )
					{
						m_pConnectList[0].callback(NetErrorID.SUCCESS, m_pWWW.text);
					}
				}

				// リクエストリストから削除、リクエスト待ち状態へ
				m_pConnectList.RemoveAt(0);
				m_nState = STATE_REQUEST_WAIT;

				// データを破棄
				m_pWWW.Dispose();

				DialogManager.Instance.SubNetworkAccess();
            }
			// タイムアウトしているかどうか
			else if ( fTime >= TIME_OUT)
			{
				// 通信タイムアウト
				if( m_pConnectList[0].callback != null )
				{
					m_pConnectList[0].callback(NetErrorID.TIME_OUT, string.Empty);
				}

				// リクエストリストから削除、リクエスト待ち状態へ
				m_pConnectList.RemoveAt(0);
				m_nState = STATE_REQUEST_WAIT;

				// データを破棄
				m_pWWW.Dispose();

				DialogManager.Instance.SubNetworkAccess();
			}
		}
		else
		{
			// 通信に失敗していた
			if( m_pConnectList[0].callback != null )
			{
				// The WWW is missing here, so this is reported as a connection failure and the
				// request is dropped.
				m_pConnectList[0].callback(NetErrorID.CONNECT, string.Empty);
			}
			
			// リクエストリストから削除、リクエスト待ち状態へ
			m_pConnectList.RemoveAt(0);
			m_nState = STATE_REQUEST_WAIT;

			DialogManager.Instance.SubNetworkAccess();
		}
	}
}
