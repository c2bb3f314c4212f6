/*
 * Builds and runs API requests and turns their replies into a success flag, an error category and,
 * when needed, a system error dialog; an enum attribute supplies each command's API path. A
 * subclass fills the URL and body through SendContent, Send serializes the body to JSON and hands
 * it to the network manager with CallbackNetwork as the completion handler, and CallbackNetwork
 * checks the reply before giving the parsed dictionary to the subclass through
 * CallbackNetworkContent. The checks run in a fixed order: non-empty body, valid JSON, a parseable
 * server time, an optional clock-gap check, then a known result code that must be Success. The
 * outcome goes into IsDone, IsSuccess, StatusCode, ErrorType and ServerTime, then the caller's
 * message callback runs, and unless it returns true an error dialog is raised whose button handler
 * lets the optional error-dialog callback intercept before returning to login. ClearState resets
 * this per-request state so one instance can be sent again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Runtime.CompilerServices;
using UnityEngine;
using MiniJSON;

namespace Network
{
	/// <summary>
	/// APIのURLを決めるためのString装飾
	/// </summary>
	public class UrlAttribute : LabelAttributeBase
	{
		/// <summary>
		/// Stores the path fragment through LabelAttributeBase; GetUrl reads it back from the enum
		/// member carrying this attribute.
		/// </summary>
		public UrlAttribute(string str) : base(str) { }
	}

	/// <summary>
	/// APIのURLを決めるためのString装飾の拡張メソッド版
	/// </summary>
	public static class UrlAttributeExtensions
	{
		public static string GetUrl(this Enum value)
		{
			// Looks up the UrlAttribute on the given enum member; GetUrlWithApi appends this
			// result to NetworkDefine.URL_API_BASE.
			return LabelAttributeBase.Get<UrlAttribute>(value);
		}
	}

	/// <summary>
	/// API通信をするメッセージのベースクラス
	/// </summary>
	public abstract class Message
	{
		/// <summary>
		/// メッセージが帰って来た後に呼ばれるコールバック型
		/// </summary>
		/// <returns>通知を消すかどうか</returns>
		public delegate bool Callback(Message message);

		/// <summary>
		/// エラーダイアログの機能をメッセージ側に持たせるコールバック型
		/// self以外の情報が必要であればメンバ変数に持つようにするが
		/// 実装すること自体を減らすためにColle/Hoge()ではなくnewする必要がない様な形でお願いします
		/// </summary>
		/// <param name="error">エラーの大分類</param>
		/// <param name="status">エラーの詳細</param>
		/// <returns>自分で何かしらを通知するなら、論理通知を消すかどうか</returns>
		public delegate bool CallbackErrorDialog(Message message, ErrorType error, StatusCode status);

		/// <summary>
		/// 通知するためのコールバック
		/// </summary>
		Callback callbackMessage;

		/// <summary>
		/// エラーダイアログの機能をメッセージ側に持たせるコールバック
		/// </summary>
		CallbackErrorDialog callbackErrorDialog;

		/// <summary>
		/// 接続で使うURL
		/// </summary>
		string url;

		/// <summary>
		/// 接続で渡すデータ
		/// </summary>
		IDictionary data;

		/// <summary>
		/// 送信するコンテンツを設定するため、継承先で必ず実装しなくてはいけない部分
		/// </summary>
		/// <param name="url">URL</param>
		/// <param name="data">データ</param>
		/// <returns>成否</returns>
		protected abstract bool SendContent(ref string url, ref IDictionary data);

		/// <summary>
		/// 帰って来たコンテンツを処理するため、継承先で必ず実装しなくてはいけない部分
		/// </summary>
		/// <param name="success">ネットワーク的に成否どちらだったか</param>
		/// <param name="data">ネットワークで受け取ったデータ</param>
		/// <param name="statusCode">ネットワークから取得したステータスコード、ネットワークが成功していなければNetwork.StatusCode.Non</param>
		/// <returns>正常に処理できたかでUpdate1shotでの解放を防ぐ</returns>
		protected abstract bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode);

		/// <summary>
		/// ネットワークのマネージャを呼び出して使い回すためのもの
		/// </summary>
		protected readonly NetworkManager manager = NetworkManager.Instance;
		
		/// <summary>
		/// コンストラクタ、継承先で継承元のコンストラクタを呼ぶだけの実装が必要
		/// </summary>
		/// <param name="command">コマンド種別、APIのURLを選択するのに使う</param>
		/// <param name="callbackMessage">できたら通知してねという関数を渡す、何も無いならSystemMessageを使ってね</param>
		/// <param name="callbackErrorDialog">Callback型に準拠している</param>
		protected Message(Command command, Callback callbackMessage, CallbackErrorDialog callbackErrorDialog = null)
		{
			this.Command = command;
			this.callbackMessage = callbackMessage;
			this.callbackErrorDialog = callbackErrorDialog;
			this.UrlEncode = true;
			// Starts each instance in the same reset state that Send re-establishes before every
			// request.
			this.ClearState();
		}

		/// <summary>
		/// Subclasses may turn this off through the protected setter; Send passes it to
		/// NetworkManager.Send with each request.
		/// </summary>
		public bool UrlEncode { get; protected set; }

		/// <summary>
		/// Command情報の取得
		/// </summary>
		public Command Command { get; private set; }

		/// <summary>
		/// 使用後、通信が終了していればTrue
		/// </summary>
		public bool IsDone { get; private set; }

		/// <summary>
		/// 通信が成功したかどうか
		/// </summary>
		public bool IsSuccess { get; set; }

		/// <summary>
		/// 帰ってきたステータスコード
		/// </summary>
		StatusCode StatusCode { get; set; }

		/// <summary>
		/// 帰ってきたサーバ時間
		/// </summary>
		public DateTime ServerTime { get; private set; }

		/// <summary>
		/// エラーの大分類
		/// </summary>
		public ErrorType ErrorType	{ get; private set; }

		/// <summary>
		/// トラブルシューティング時、json以外(maintenance,cashingpage等)対策
		/// </summary>
		public string ReceivedHtml { get; private set; }

		/// <summary>
		/// コールバックを後からセットしたい時に使う
		/// </summary>
		public CallbackErrorDialog OnErrorDialog
		{
			// Write-only, so the dialog hook can be attached after construction;
			// CallCallbackErrorDialog reads the field when an error dialog button is pressed.
			set { this.callbackErrorDialog = value; }
		}

		/// <summary>
		/// 使いまわし出来るように生成できるようにリセットのメソッドを用意
		/// </summary>
		public void ClearState()
		{
			// Send calls this first, so a reused instance never reports the previous reply's
			// status, time, error type or captured HTML.
			this.IsDone = false;
			this.IsSuccess = false;
			this.StatusCode = StatusCode.Non;
			this.ServerTime = default( DateTime );
			this.ErrorType = ErrorType.Non;
			this.url = null;
			this.data = null;
			this.ReceivedHtml = null;
		}

		/// <summary>
		/// 送信する
		/// </summary>
		/// <returns>通信のコルーチン</returns>
		public Coroutine Send()
		{
			// Reset before SendContent so the subclass fills fresh url and data fields rather than
			// seeing the previous request's.
			this.ClearState();
			// A false return from the subclass aborts the send; the caller then gets a null
			// coroutine and no callbacks run.
			if( ! this.SendContent( ref this.url, ref this.data ) )
			{
				return null;
			}
			byte[] data = null;
			string contentType = null;
			// A null body is allowed: the request then goes out with no payload and a null content
			// type.
			if( this.data != null )
			{
				var ser = Json.Serialize( this.data );
				if( ser != null )
				{
					data = Encoding.UTF8.GetBytes( ser );
					contentType = "application/json";
				}
				else
				{
					// If serialization yields null, the dictionary is dumped to the log and the
					// request is still sent, but without a body.
					DumpLog( this.data );
				}
			}
			// CallbackNetwork is passed as the completion handler and later receives an
			// identifier, the transport success flag and the raw response text.
			return manager.Send( this, CallbackNetwork, this.url, data, contentType,this.UrlEncode);
		}

		/// <summary>
		/// ネットワークの結果を処理するコールバック
		/// </summary>
		protected bool CallbackNetwork( object idnt, bool success, string html )
		{
			// With the debug menu enabled, the raw reply prefixed with the identifier is kept in
			// ReceivedHtml for inspection.
			if(DebugMenuScene.isEnabled)
			{
				this.ReceivedHtml = idnt + " ==== " + html;
			}

			string jsonString;
			// In test mode the transport result is ignored: success is forced and the canned
			// response for this Command, indexed by its integer value, is parsed instead.
			if( ! NetworkTest.IsTest )
			{
				// The response text is only parsed when the transport reported success; otherwise
				// jsonString stays null and the parsing checks below are skipped.
				jsonString = success ? html : null;
			}
			else
			{
				success = true;
				jsonString = NetworkTest.RESULT_API[(int)this.Command];
			}

			// Keeps the transport-level result before parsing can clear success, so a failed
			// connection can later be told apart from a bad reply and mapped to ErrorType.Connect.
			bool success1_bfb_ph = success;
			StatusCode statusCode = StatusCode.Non;
			DateTime serverTime = default(DateTime);
			IDictionary d = null;
			// Single-pass do/while(false): a failed check sets a status code and breaks out,
			// skipping the later checks.
			do
			{
				if( success )
				{
					// An empty or null body counts as a reply without content.
					if( string.IsNullOrEmpty( jsonString ) )
					{
						statusCode = StatusCode.NothingHtml;
						success = false;
						break;
					}
					d = (IDictionary)Json.Deserialize( jsonString );
					// The decoder's last-decode flag decides whether the text parsed as JSON.
					if( ! Json.LastDecodeSuccessful() )
					{
						statusCode = StatusCode.WrongJson;
						success = false;
						break;
					}
				}

				if( success )
				{
					string time;
					// Unlike the other failures, a missing time field does not break out, so the
					// else branch further down can still read result_code and turn this into
					// REQUEST_TIMEOUT.
					if( GetData( d, "time", out time ) == false )
					{
						DumpLog( d );
						statusCode = StatusCode.NothingServerTime;
						success = false;
					}
					else if( ! DateTime.TryParseExact( time, "yyyyMMdd HHmmss", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out serverTime ) )
					{
						statusCode = StatusCode.WrongServerTime;
						success = false;
						break;
					}
				}

				// Runs only when the manager enables the clock check.
				if( success && manager.IsSererTimeCheck)
				{
					DateTime now = GameStateManager.GetCurrentTime();
					// gap is device time minus server time, less the manager's debug offset. A
					// device ten minutes ahead with no offset gives a ten-minute gap, which fails
					// if LIMIT_SERVER_TIME_GAP is shorter; a device behind the server gives a
					// negative gap and passes.
					TimeSpan gap = now - serverTime;

					gap = gap - manager.GetServerTimeGap;			// サーバ時間差のデバッグ分を考慮

					if (gap > NetworkDefine.LIMIT_SERVER_TIME_GAP)
					{
						statusCode = StatusCode.ServerTimeOverGapError;
						success = false;
						break;
					}
				}

				if( success )
				{
					int statusCodeNum;
					// result_code is required in every reply that got this far; its absence dumps
					// the dictionary and fails.
					if( GetData( d, "result_code", out statusCodeNum ) == false )
					{
						DumpLog( d );
						statusCode = StatusCode.NothingStatusCode;
						success = false;
						break;
					}
					statusCode = StatusCodeUtil.Change( statusCodeNum );
					// A mapping result of Non is treated as an unrecognized number.
					if( statusCode == StatusCode.Non )
					{
						statusCode = StatusCode.WrongStatusCode;
						success = false;
						break;
					}
				}
				else
				{
					// Reached only after an earlier check failed. A reply that lacked time but
					// carries a result_code mapping to REQUEST_TIMEOUT is reported as
					// REQUEST_TIMEOUT, so the timeout text is shown instead of the generic one.
					if( statusCode == StatusCode.NothingServerTime )
					{
						int statusCodeNum;
						if( GetData( d, "result_code", out statusCodeNum ) == true )
						{
							StatusCode status = StatusCodeUtil.Change( statusCodeNum );
							if( status == StatusCode.REQUEST_TIMEOUT )
							{
								statusCode = StatusCode.REQUEST_TIMEOUT;
							}
						}
					}
				}
			}
			while( false );

			// Passing every format check is not enough: any result code other than Success makes
			// the request a failure and logs the identifier, status and raw reply under this URL.
			if( success && statusCode != StatusCode.Success )
			{
				success = false;
				NetworkManager.Instance.AddDebugLog( url, "\n Message#CallbackNetwork req fail statusCode idnt=[" + idnt + "] statusCode=" + statusCode + "\nhtml=[" + html + "]" );
			}
				
			// Stored before the subclass runs so CallbackNetworkContent can read them.
			this.IsDone = true;
			this.IsSuccess = success;
			this.StatusCode = statusCode;
			this.ServerTime = serverTime;

			bool callbackContentSuccess = false;
			try
			{
				// The subclass is called on failure too, with d possibly null and the status
				// reached so far, so it can record error flags.
				callbackContentSuccess = this.CallbackNetworkContent( success, d, statusCode );
			}
			catch(Exception e)
			{
				// An exception from the subclass is logged and leaves callbackContentSuccess
				// false, which turns the whole request into a failure.
				DumpLog( d );
				NetworkManager.Instance.AddDebugLog( url, "\n Message#CallbackNetwork req fail CallbackNetworkContent e=" + e );
			}

			if( ! callbackContentSuccess )
			{
				success = false;
				this.IsSuccess = success;
			}

			// Error category: Non on success, Connect if the transport itself failed, otherwise
			// chosen by status code, with every code other than maintenance and session falling
			// into Etc.
			ErrorType error;
			if( success )
			{
				error = ErrorType.Non;
			}
			else if( ! success1_bfb_ph )
			{
				error = ErrorType.Connect;
			}
			else
			{
				switch( statusCode )
				{
				case StatusCode.MAINTAINANCE:
					error = ErrorType.Maintainance;
					break;
				case StatusCode.SESSION_ERROR:
					error = ErrorType.Session;
					break;
				case StatusCode.Success:
				case StatusCode.Non:
				default:
					error = ErrorType.Etc;
					break;
				}
			}
			this.ErrorType = error;

			// If the caller's callback returns true it has handled the outcome itself; the debug
			// log for this URL is cleared and no dialog is shown, even on failure.
			if( this.callbackMessage != null )
			{
				if( this.callbackMessage( this ) )
				{
					NetworkManager.Instance.SetDebugLog( this.url, null );
					return true;
				}
			}
			// A success with no callback ends quietly. A success whose callback returned false
			// falls through as ErrorType.Etc, so an error dialog is shown anyway.
			if( success )
			{
				if( this.callbackMessage == null )
				{
					return true;
				}
				else
				{
					this.ErrorType = ErrorType.Etc;
				}
			}

			Dialog.Callback callback;
			string descriptionStr;
			string okLabel = null;
			// Each case picks the message text and the button handler; every case except Connect
			// returns to login unless the error-dialog callback intercepts.
			switch( this.ErrorType )
			{
			case ErrorType.Connect:
				descriptionStr = TextDataManager.Change("C_NETWORK_MESSGE_ERROR_CONNECT");
				callback = ErrorDialogCallbackNormal;
				break;
			case ErrorType.Etc:
				// Within Etc, a timeout and a clock-gap failure get their own texts; any other
				// code shows the numeric status code with the user id and session id, each shown
				// as '-' when unavailable.
				if ( statusCode == StatusCode.REQUEST_TIMEOUT )
				{
					descriptionStr = TextDataManager.Change("C_NETWORK_MESSGE_ERROR_REQUEST_TIMEOUT");
				}
				else  if ( statusCode == StatusCode.ServerTimeOverGapError )
				{
					descriptionStr = TextDataManager.Change("C_NETWORK_MESSGE_FRAME_TIME_ERROR");
					callback = ErrorDialogCallbackReturnLogin;
				}
				else
				{
					string userId = "-";
					string sessionId = "-";

					if( GameStateManager.UserData.Value != null )
					{
						userId = GameStateManager.UserData.Value.id.ToString();
					}

					if( !string.IsNullOrEmpty( NetworkManager.Instance.SessionId ) )
					{
						sessionId = NetworkManager.Instance.SessionId;
					}

					descriptionStr = string.Format( TextDataManager.Change("C_NETWORK_MESSGE_ERROR_ETC"), (int)statusCode, userId, sessionId );
				}
				callback = ErrorDialogCallbackReturnLogin;
				break;
			case ErrorType.Maintainance:
				descriptionStr = TextDataManager.Change("C_NETWORK_MESSGE_ERROR_MAINTENANCE");
				callback = ErrorDialogCallbackReturnLogin;
				break;
			case ErrorType.Session:
				descriptionStr = TextDataManager.Change("C_NETWORK_MESSGE_ERROR_SESSION");
				callback = ErrorDialogCallbackReturnLogin;
				break;
			// ErrorType.Non never reaches this switch, since a success either returns above or is
			// rewritten to Etc.
			default:
				throw new Exception( "wrong error-type=" + this.ErrorType );
			}
			var dialog = DialogManager.Instance.CallSystemDialog( descriptionStr, SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, callback );
			if( okLabel != null )
			{
				dialog.SetButtonLabel( SystemDialog.Result.Ok, okLabel );
			}

			// Every path of this method returns true; the request outcome is carried by IsSuccess
			// and ErrorType instead.
			return true;
		}
		
		private void ErrorDialogCallbackNormal( Dialog dialog, int result )
		{
			// Used for connection errors: only the optional error-dialog callback runs, and
			// nothing else follows whatever it returns.
			if( this.CallCallbackErrorDialog() )
			{
				return;
			}
		}
		
		private void ErrorDialogCallbackRetry( Dialog dialog, int result )
		{
			// Unless the error-dialog callback returns true, sends this message again, which
			// resets its state first.
			if( this.CallCallbackErrorDialog() )
			{
				return;
			}
			this.Send();
		}
		
		private void ErrorDialogCallbackReturnLogin( Dialog dialog, int result )
		{
			// A true result from the error-dialog callback cancels the return to login.
			if( this.CallCallbackErrorDialog() )
			{
				return;
			}

			GameStateManager.GotoLogin();
		}

		bool CallCallbackErrorDialog()
		{
			// Returns false when no error-dialog callback is set, so the default handling
			// proceeds; otherwise the stored ErrorType and StatusCode are passed along.
			bool ret = false;
			
			if( this.callbackErrorDialog != null )
			{
				ret = this.callbackErrorDialog(this, this.ErrorType, this.StatusCode );
			}

			return ret;
		}

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}


		#region URL取得
		/// <summary>
		/// API毎URLを取得する
		/// </summary>
		/// <returns>URL</returns>
		/// <param name="command">コマンド</param>
		public string GetUrlWithApi( Command command )
		{
			// Concatenates the base address with the command's UrlAttribute path; no separator is
			// added here.
			return NetworkDefine.URL_API_BASE + command.GetUrl();
		}
		
		/// <summary>
		/// Urlを取得
		/// </summary>
		/// <returns>URL</returns>
		/// <param name="command">コマンド</param>
		public string GetUrlWithBaseParam( Command command )
		{
			string url = this.GetUrlWithApi( command );
			// Appends client_type and client_version from NetworkDefine as the query string.
			return string.Format( "{0}?client_type={1}&client_version={2}", url, NetworkDefine.CLIENT_TYPE, NetworkDefine.CLIENT_VERSION );
		}
		
		/// <summary>
		/// セッションついてるURL取得
		/// </summary>
		/// <returns>URL</returns>
		/// <param name="command">コマンド</param>
		public string GetUrlWithStandardParam( Command command )
		{
			string url = this.GetUrlWithBaseParam( command );
			// Formats with a single '{0}', so the result equals GetUrlWithBaseParam's.
			return string.Format( "{0}", url );
		}

		/// <summary>
		/// Urlを取得(Message.GetUrlWithBaseParamの形で呼ぶ版)
		/// </summary>
		public static string GetUrlWithBaseParam( Command command, bool _ = true )
		{
			// The unused bool parameter gives this static version a signature distinct from the
			// instance method, which C# needs to allow both; it builds the same string.
			return string.Format( "{0}?client_type={1}&client_version={2}", NetworkDefine.URL_API_BASE + command.GetUrl(), NetworkDefine.CLIENT_TYPE, NetworkDefine.CLIENT_VERSION );
		}

		/// <summary>
		/// セッションついてるURL取得(Message.GetUrlWithStandardParamの形で呼ぶ版)
		/// </summary>
		public static string GetUrlWithStandardParam( Command command, bool _ = true )
		{
			// Gives the same result as the instance GetUrlWithStandardParam.
			return GetUrlWithBaseParam( command, true );
		}
		#endregion URL取得
		
		#region ネットワークレスポンス取得を簡潔化
		/// <summary>
		/// These wrappers forward to JsonUtility; CallbackNetwork treats a false return as the
		/// field being absent.
		/// </summary>
		public static bool GetData( IDictionary data, object key, out IDictionary ret )
		{
			return JsonUtility.GetData( data, key, out ret );
		}

		public static bool GetData( IDictionary data, object key, out List<object> ret )
		{
			return JsonUtility.GetData( data, key, out ret );
		}

		public static bool IsKeyData( IDictionary data, object key )
		{
			return JsonUtility.IsKeyData( data, key );
		}

		public static bool GetData( IDictionary data, object key, out string ret )
		{
			return JsonUtility.GetData( data, key, out ret );
		}
		
		public static bool GetData( IDictionary data, object key, out int ret )
		{
			return JsonUtility.GetData( data, key, out ret );
		}

		public static bool GetData( IDictionary data, object key, out bool ret )
		{
			return JsonUtility.GetData( data, key, out ret );
		}

		/// <summary>
		/// Forwards to JsonUtility.DumpLog; used when a body cannot be serialized or a reply lacks
		/// required fields.
		/// </summary>
		public static void DumpLog( System.Collections.ICollection data)
		{
			JsonUtility.DumpLog( data, String.Empty );
		}
		#endregion ネットワークレスポンス取得を簡潔化
	}

}
