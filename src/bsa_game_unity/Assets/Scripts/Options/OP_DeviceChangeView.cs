/*
 * Device change password window: the entered password is checked locally for a length of 8 to 16,
 * at least one lowercase letter, one uppercase letter and one digit, and no characters other than
 * ASCII letters and digits, then sent with the save_user_password API. The server's result code
 * picks a success dialog that shows the password or an error dialog, and either one closes the
 * window and reports 0 to the stored callback. isPushButton blocks further taps from the moment a
 * request is sent or cancel is pressed until the window is opened again.
 */
using UnityEngine;
using System;

public class OP_DeviceChangeView : MonoBehaviour
{
	public delegate void Callback(int _result);
	
	private Callback			callback;

	public GameObject prefabScreenMask;
	private GameObject objectScreenMask;

	public TextField inputField;
	/// <summary>
	/// Set when a request is sent or cancel is pressed; only OpendWindow clears it, so the OK and
	/// Cancel buttons stay inert until the next open.
	/// </summary>
	private bool isPushButton = false;

	private string inputStr = string.Empty;
	/// <summary>
	/// Holds the password sent in the last request so the success dialog can show it.
	/// </summary>
	private string m_strPassword = string.Empty;

	void Awake()
	{
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public void OpendWindow(Callback _callback)
	{
		inputStr = string.Empty;
		inputField.Text = inputStr;
		objectScreenMask = GameObject.Instantiate(prefabScreenMask) as GameObject;
		objectScreenMask.transform.parent = transform;
		objectScreenMask.transform.position = transform.position;	// 位置をあわせる

		GameStateManager.DeactivateChildren(gameObject, true);
		gameObject.SetActiveRecursively(true);

		// Shows the user's invitation id in the label found by name, only when the label, its
		// component and a non-empty id all exist; otherwise the label keeps its current text.
		GameObject inviteValueObj = GameObject.Find("Label_InviteValue");
		if (inviteValueObj != null) {
			Label label = inviteValueObj.GetComponent<Label>();
			if (label != null) {
				UserData userData = GameStateManager.UserData.Value;
				if (userData != null && !string.IsNullOrEmpty(userData.invitation_id)) {
					label.text = userData.invitation_id;
				}
			}
		}

		callback = _callback;
		isPushButton = false;
	}

	public void CloseWindow()
	{
		Destroy(objectScreenMask);
		GameStateManager.DeactivateChildren(gameObject, false);
		gameObject.SetActiveRecursively(false);

		if (callback != null) {
			callback(0);
		}
	}

	// パスワード入力が有効かを判定
	bool isEnablePassword(string strPassword)
	{
		bool flagSMALL = false;
		bool flagBIG = false;
		bool flagNUMBER = false;

		// Each character sets at most one flag; characters outside the three ranges set none and
		// are left to isInvalidWord. Example: "abcDEF12" sets all three flags and passes,
		// "abcdefgh" sets only one and fails.
		for (int i=0; i<strPassword.Length; ++i) {
			if ('a' <= strPassword[i] && strPassword[i] <= 'z') {
				flagSMALL = true;
			} else if ('A' <= strPassword[i] && strPassword[i] <= 'Z') {
				flagBIG = true;
			} else if ('0' <= strPassword[i] && strPassword[i] <= '9') {
				flagNUMBER = true;
			}
		}

		bool flag = flagSMALL && flagBIG && flagNUMBER ? true : false;
		return flag;
	}

	// 使えない単語がないかを判定
	bool isInvalidWord(string strPassword)
	{
		bool flag = false;

		// Returns true if any character lies outside a–z, A–Z and 0–9; once set, the flag cannot
		// go back to false. Example: "abcD12_x" is rejected for the underscore.
		for (int i = 0; i < strPassword.Length; ++i) {
			if ('a' <= strPassword[i] && strPassword[i] <= 'z'
			    || 'A' <= strPassword[i] && strPassword[i] <= 'Z'
			    || '0' <= strPassword[i] && strPassword[i] <= '9') continue;
			//半角英数字と数字の組み合わせのみ
			flag = true;
		}
		return flag;
	}

	#region ボタン

	public void OnButtonClickOK()
	{
		if (isPushButton) {
			return;
		}
		DialogManager _dialogManager = DialogManager.Instance;
		string strPassword = inputField.Text;

		if (string.IsNullOrEmpty(strPassword)) {
			// パスワードが未入力時
			_dialogManager.CallAppliDialog(TextDataManager.Change("C_DIALOG_MESSAGE_PASSWORD_NO_INPUT"),
			                               SystemDialog.AppearanceType.Warning,
			                               SystemDialog.ButtonType.Ok,
			                               null);
			return;
		}
		// Checks run in this order: empty, then length, then missing character classes, then other
		// characters; only the first failing check shows its message and the button stays usable.
		if (strPassword.Length < 8 || 16 < strPassword.Length) {
			// パスワードが8文字未満、16文字を超える場合
			_dialogManager.CallAppliDialog(TextDataManager.Change("C_DIALOG_MESSAGE_PASSWORD_LENGTH"),
			                               SystemDialog.AppearanceType.Warning,
			                               SystemDialog.ButtonType.Ok,
			                               null);
			return;
		}
		if (!isEnablePassword(strPassword)) {
			// パスワードが小文字アルファベット、大文字アルファベット、数字のどれかかかけている場合
			_dialogManager.CallAppliDialog(TextDataManager.Change("C_DIALOG_MESSAGE_PASSWORD_SHORTAGE"), 
			                               SystemDialog.AppearanceType.Warning,
			                               SystemDialog.ButtonType.Ok,
			                               null);
			return;
		}
		if (isInvalidWord(strPassword)) {
			// 使えない単語が含まれている場合
			_dialogManager.CallAppliDialog(TextDataManager.Change("C_DIALOG_MESSAGE_PASSWORD_INVALID"),
			                               SystemDialog.AppearanceType.Warning,
			                               SystemDialog.ButtonType.Ok,
			                               null);
			return;
		}
		// Set only after every check passes, so a rejected entry can be corrected and retried at
		// once.
		isPushButton = true;

		NetManager.WWWParam pParam = new NetManager.WWWParam ();
		pParam.strApiName = "save_user_password";
		pParam.pList.Add (new NetManager.KeyValue ("password", strPassword));
		pParam.callback = saveUserPasswordCallback;
		NetManager.getInstance ().connect (pParam);

		// パスワード保存
		m_strPassword = strPassword;
	}

	public void saveUserPasswordCallback (int nErrorID, string strText) {
		bool	bSuccess = false;
		// Stays 1 on a connection error, so only a parsed result_code can mark success.
		long	nParam = 1;
		string	strMessage = TextDataManager.Change("C_NETWORK_MESSGE_ERROR_CONNECT");

		if (0 == nErrorID) {
			nParam = JsonUtility.getLongValue (strText, "result_code");
			// Result codes 0 and 302 both count as success; 303 and 317 replace the message, and
			// any other code keeps the generic connection error text.
			if (nParam == 0 || nParam == 302) {
				bSuccess = true;
			} else if (nParam == 303) {
				// 端末BANエラーメッセージ
				string message = JsonUtility.getStringValue (strText, "message");
				// The server message is parsed as a date and shifted by the
				// TERMINAL_CHANGE_BAN_SEC constant, added as seconds, and the result's year,
				// month, day, hour and minute fill the error message.
				DateTime deleteTime = DateTime.Parse(message);
				GameConstantData gameConstantData = GameConstantDataManager.Get("TERMINAL_CHANGE_BAN_SEC");
				int days = (int)gameConstantData.intValue;
				deleteTime = deleteTime.AddSeconds(days);
				strMessage = string.Format(TextDataManager.Change ("C_DEVICE_CHANGE_NEW_USER_ERROR_MESSAGE"), deleteTime.Year, deleteTime.Month, deleteTime.Day, deleteTime.Hour, deleteTime.Minute);
			} else if (nParam == 317) {
				// BLACKLIST判定エラー
				strMessage = TextDataManager.Change("C_DEVICE_CHANGE_OPTION_BLACK_LIST_ERROR");
			}
		}

		DialogManager	dialogManager = DialogManager.Instance;
		// 結果ダイアログ 
		if (bSuccess) {
			dialogManager.CallAppliDialog(m_strPassword + "\n" + TextDataManager.Change ("C_DIALOG_MESSAGE_PASSWORD_REGIST"), 
			                              SystemDialog.AppearanceType.Warning,
			                              SystemDialog.ButtonType.Ok,
			                              new Dialog.Callback (saveSuccessDialogCallback));
		} else {
			dialogManager.CallSystemDialog(strMessage,
			                               SystemDialog.AppearanceType.Error,
			                               SystemDialog.ButtonType.Ok,
			                               new Dialog.Callback (saveErrorDialogCallback));
		}
	}

	/// <summary>
	/// Both result dialogs close the window the same way, and closing is what fires the caller's
	/// callback.
	/// </summary>
	private void saveSuccessDialogCallback(Dialog _dialog, int _result) {
		CloseWindow();
	}

	private void saveErrorDialogCallback(Dialog _dialog, int _result) {
		CloseWindow();
	}

	public void OnButtonClickCancel()
	{
		if (isPushButton) {
			return;
		}
		isPushButton = true;

		CloseWindow();
	}
	
	#endregion

}
