/*
 * Shows a device-change window that takes a transfer ID and a password, checks the input locally,
 * and sends the ID and a SHA-256 hex of the password with a fixed suffix to the
 * change_user_terminal API through NetManager. OpendWindow must run first: it clears both fields,
 * adds a screen mask, stores the caller's callback and re-arms the buttons. The server's
 * result_code chooses a success or an error dialog. Dismissing either one runs CloseWindow, which
 * removes the mask, hides the window and calls the stored callback.
 */
using System;
using System.Text;
using FootballerDataExtensions;
using UnityEngine;
using Network;

public class Login_DeviceChangeView : MonoBehaviour {
	
	private string inputStr = string.Empty;
	private string inputStr2 = string.Empty;
	private Login_DeviceChangeView.Callback callback = null;
	public GameObject prefabScreenMask = null;
	private GameObject objectScreenMask = null;
	/// <summary>入力初期値</summary>
	public TextField inputField = null;
	/// <summary>入力初期値</summary>
	public TextField inputField2 = null;
	/// <summary>
	/// isPushButton is set only after every input check passes, so a warning dialog leaves OK
	/// usable. Only OpendWindow clears it again.
	/// </summary>
	private bool isPushButton = false;
	
	/// <summary>
	/// 引継ぎウインドウ表示時のコールバックメソッド
	/// </summary>
	/// <param name="_result">結果</param>
	public delegate void Callback(int _result);
	
	private void Awake()
	{
	}
	
	// Use this for initialization
	void Start() {
	}
	
	// Update is called once per frame
	void Update() {
	}

	/// <summary>
	/// ウインドウ表示
	/// </summary>
	public void OpendWindow( Callback _callback )
	{
		
		inputStr = string.Empty;
		inputField.Text = inputStr;
		inputStr2 = string.Empty;
		inputField2.Text = inputStr2;

		// スクリーンに制御を加えない
		objectScreenMask = Instantiate( prefabScreenMask ) as GameObject;
		// The mask is parented to this window at its position and kept in a field so CloseWindow
		// can destroy it. The DeactivateChildren call with true is paired with the false call in
		// CloseWindow.
		objectScreenMask.transform.parent = transform;
		objectScreenMask.transform.position = transform.position;
		
		GameStateManager.DeactivateChildren( gameObject, true );
		gameObject.SetActiveRecursively( true );
		
		callback = _callback;
		isPushButton = false;
	}
	
	/// <summary>
	/// ウインドウ非表示
	/// </summary>
	public void CloseWindow()
	{
		Destroy( objectScreenMask );
		GameStateManager.DeactivateChildren( gameObject, false );
		gameObject.SetActiveRecursively( false );

		
		if( callback != null )
		{
			// The callback always receives 0, whether the window closed through success, error or
			// cancel.
			callback( 0 );
		}
	}


	// パスワードの有効判定
	// 大文字、小文字、数値を１回以上含んでいるか
	private bool isEnablePassword(string strPassword)
	{
		bool bLower = false;
		bool bUpper = false;
		bool bNumber = false;
		
		for(int i = 0; i < strPassword.Length; i++)
		{
			if( 'a' <= strPassword[i] && strPassword[i] <= 'z' )
			{
				bLower = true;
			}
			else if( 'A' <= strPassword[i] && strPassword[i] <= 'Z' )
			{
				bUpper = true;
			}
			else if( '0' <= strPassword[i] && strPassword[i] <= '9' )
			{
				bNumber = true;
			}
		}
		
		return (bLower && bUpper && bNumber) ? true : false;
	}
	
	// 使用禁止文字・記号が使われているかチェック
	private bool isInvalidWord(string strPassword)
	{
		// 半角英数字以外を使用していたら true
		bool bInvalid = false;
		
		for(int i = 0; i < strPassword.Length; i++)
		{
			// Any character outside ASCII a–z, A–Z and 0–9 marks the password invalid. For
			// example, "Abc12" passes, while "Abc-12" or a full-width digit fails. An empty string
			// passes, which is why OK checks for empty input first.
			if( !('a' <= strPassword[i] && strPassword[i] <= 'z') &&
			   !('A' <= strPassword[i] && strPassword[i] <= 'Z') &&
			   !('0' <= strPassword[i] && strPassword[i] <= '9')
			   )
			{
				bInvalid = true;
			}
		}
		return (bInvalid) ? true : false;
	}
	
	// OKボタン
	public void OnButtonClickOK()
	{
	
				
		if( isPushButton == true ) { return; }
		
		DialogManager dialogMng = DialogManager.Instance;

		// 引継IDの入力チェック
		string inputID = inputField.Text;
		
		if( string.IsNullOrEmpty(inputID) == true )
		{
			// 引継ID入力したでください
			dialogMng.CallAppliDialog( TextDataManager.Change( "C_DIALOG_MESSAGE_INVITE_NO_INPUT" ), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null );
			
			return;
		}

		// パスワードの入力チェック
		string strInputPassword = null;
		strInputPassword = inputField2.Text;
		
		if( string.IsNullOrEmpty(strInputPassword) == true )
		{
			// パスワード入力したでください
			dialogMng.CallAppliDialog( TextDataManager.Change( "C_DIALOG_MESSAGE_PASSWORD_NO_INPUT" ), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null );
			
			return;
		}

		// 入力規約チェック
		if( isInvalidWord(strInputPassword) )
		{
			// パスワードが正しくありません。再度入力してください。
			dialogMng.CallAppliDialog( TextDataManager.Change( "C_DIALOG_MESSAGE_PASSWORD_INVALID" ), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null );
			
			return;
		}
		
		// The UTF-8 bytes of the password with the fixed suffix appended are hashed with SHA-256
		// and sent as the hex text from BytesToHexString, so the typed password itself is not sent
		// as a parameter.
		isPushButton = true;

		// パスワードをsha256ハッシュ化
		  byte[] inPassword = System.Text.Encoding.UTF8.GetBytes(strInputPassword + "PASSWORD_SALT_PLACEHOLDER");
		  byte[] password = Utility.CalcSha256(inPassword);
		string storePassword = Utility.BytesToHexString(password);

		// チェック結果OK
		//—————————————————————
		
		// リクエストのセットアップ（GET）
		NetManager.WWWParam _param = new NetManager.WWWParam();
		_param.strApiName = "change_user_terminal";
		_param.pList.Add( new NetManager.KeyValue( "uuid",			NetworkManager.Instance.Uiid ) );
		_param.pList.Add( new NetManager.KeyValue( "cy_uuid",		NetworkManager.Instance.CyUuid ) );
		_param.pList.Add( new NetManager.KeyValue( "invitation_id", inputID ) );
		_param.pList.Add( new NetManager.KeyValue( "password",		storePassword ) );
		// client_edition is sent as "2" with the isEditionInfo flag set. The response arrives in
		// changeUserTerminalCallback.
		_param.pList.Add( new NetManager.KeyValue( "client_edition", 2.ToString(), isEditionInfo: true ) );
		_param.callback = changeUserTerminalCallback;
		
		// GET送信
		NetManager.getInstance().connect( _param );
	}
	
	/// <summary>
	/// ユーザーデータの更新
	/// </summary>
	/// <param name="nErrorID"></param>
	/// <param name="strText"></param>
	public void changeUserTerminalCallback( int nErrorID, string strText )
	{

		bool isSuccess = false;
		long checkCode = 1;
		string bannedMessage = string.Empty;
		
		// result_code is read only when nErrorID is 0. Otherwise checkCode stays 1 and the switch
		// falls through to the generic connection-error message. A result_code of 0 means success,
		// while 314 (account) and 315 (password) read a ban end time from "message".
		if( nErrorID == 0 )
		{
			checkCode = JsonUtility.getLongValue(strText, "result_code");
			
			if( checkCode == 0 )
			{
				// 成功
				isSuccess = true;
			}
			if( checkCode == 314 )
			{
				// アカウントBAN
				string endDateTime = JsonUtility.getStringValue(strText, "message");
				// DateTime.Parse uses the current culture and throws FormatException if "message"
				// is not a date. Year, month, day, hour and minute fill format arguments 0 to 4.
				DateTime banEndDateTime = System.DateTime.Parse(endDateTime);
				
				bannedMessage = string.Format( TextDataManager.Change( "C_DIALOG_MESSAGE_DEVICE_CHANGE_USER_BANNED" ), banEndDateTime.Year, banEndDateTime.Month, banEndDateTime.Day, banEndDateTime.Hour, banEndDateTime.Minute );
			}
			if( checkCode == 315 )
			{
				// パスワードBAN
				string endDateTime = JsonUtility.getStringValue(strText, "message");
				DateTime banEndDateTime = System.DateTime.Parse(endDateTime);
				
				bannedMessage = string.Format( TextDataManager.Change( "C_DIALOG_MESSAGE_DEVICE_CHANGE_PASSWORD_BANNED" ), banEndDateTime.Year, banEndDateTime.Month, banEndDateTime.Day, banEndDateTime.Hour, banEndDateTime.Minute );
			}
		}

		DialogManager dialogMng = DialogManager.Instance;
		
		if( isSuccess == true )
		{
			// ユーザーデータ更新成功
			string strSuccessMessage = TextDataManager.Change( "C_DIALOG_MESSAGE_DEVICE_CHANGE_SUCCESS" );
			dialogMng.CallAppliDialog( strSuccessMessage, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, changeUserTerminalSuccessDialogCallback );
		}
		else
		{
			// ユーザーデータ更新失敗
			
			string strMessage = string.Empty;
			
			// Codes 314 and 315 reuse the bannedMessage built above, and 500 and 6 share one
			// message. Code 100 (maintenance) also hides the login scene's device-change button
			// before the dialog opens.
			switch( checkCode )
			{
			case 311:
				strMessage = TextDataManager.Change( "C_DIALOG_MESSAGE_DEVICE_CHANGE_DISABLE" );
				break;
			case 312:
				strMessage = TextDataManager.Change( "C_DIALOG_MESSAGE_DEVICE_CHANGE_DOUBLE_ACCOUNT" );
				break;
			case 313:
				strMessage = TextDataManager.Change( "C_DIALOG_MESSAGE_PASSWORD_NO_REGIST" );
				break;
			case 314:
				strMessage = bannedMessage;
				break;
			case 315:
				strMessage = bannedMessage;
				break;
			case 316:
				strMessage = TextDataManager.Change( "C_DIALOG_MESSAGE_PASSWORD_ERROR" );
				break;
			case 317:
				strMessage = TextDataManager.Change( "C_DEVICE_CHANGE_LOGIN_BLACK_LIST_ERROR" );
				break;
			case 500:
				strMessage = TextDataManager.Change( "C_DEVICE_CHANGE_INVITE_ERROR" );
				break;
			case 6:
				strMessage = TextDataManager.Change( "C_DEVICE_CHANGE_INVITE_ERROR" );
				break;
			case 100:
				// メンテ開始中
				strMessage = TextDataManager.Change( "C_NETWORK_MESSGE_ERROR_MAINTENANCE" );
				LoginScene.ShowDeviceChangeButton(false);
				break;
			default:
				strMessage = TextDataManager.Change( "C_NETWORK_MESSGE_ERROR_CONNECT" );				
				break;
			}
			dialogMng.CallSystemDialog( strMessage, SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, changeUserTerminalErrorDialogCallback );
		}
		
	}
	
	/// <summary>
	/// 成功ダイアログのコールバック
	/// </summary>
	/// <param name="_dialog"></param>
	/// <param name="_result"></param>
	private void changeUserTerminalSuccessDialogCallback( Dialog _dialog, int _result )
	{
		// 閉じる
		CloseWindow();
	}
	/// <summary>
	/// 失敗ダイアログのコールバック
	/// </summary>
	/// <param name="_dialog"></param>
	/// <param name="_result"></param>
	private void changeUserTerminalErrorDialogCallback( Dialog _dialog, int _result )
	{
		// 閉じる
		CloseWindow();
	}
	
	
	// キャンセルボタン
	public void OnButtonClickCancel()
	{
		if( isPushButton == true ) { return; }
		isPushButton = true;
		CloseWindow();
	}
	
}
