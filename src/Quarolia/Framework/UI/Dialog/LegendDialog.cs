/*
 * Provides the small OK or yes/no dialog used by legend missions. The caller sets the text, the
 * two callbacks and the button type. UpdateButton points each LabelButton at one of this
 * component's click handlers and shows only the buttons for the chosen type. Every click goes
 * through Close, which runs at most one callback once and then destroys the object.
 */
using UnityEngine;

/// <summary>
/// レジェンドダイアログのボタンの種類
/// </summary>
public enum eLegendDialogButtonType
{
	OK,		// OKボタン
	YESNO,	// はい・いいえボタン
}

/// <summary>
/// レジェンドダイアログの用途
/// </summary>
public enum eLegendDialogCallBackType
{
	ENTRY,		// ミッション開始
	RESULT,		// ミッション結果
	SKILLSLOT,	// スキルスロット・獲得
}

/// <summary>
/// レジェンドミッション用ダイアログ(プレハブ LegendMission/LegendDialog)
/// Instantiate して setTextLabel / setCallBack / ボタンの種類を設定する
/// OK(はい)で1つ目の、いいえで2つ目のコールバックを呼んで閉じる
/// </summary>
public class LegendDialog : MonoBehaviour
{
	/// <summary>
	/// ボタンが押されたときのコールバック
	/// </summary>
	public delegate void legendDialogCallBack();

	public Label		labelText;		// 本文
	public LabelButton	buttonOk;		// OKボタン
	public LabelButton	buttonYes;		// はいボタン
	public LabelButton	buttonNo;		// いいえボタン

	/// <summary>
	/// Used by both the OK and the yes button.
	/// </summary>
	private legendDialogCallBack	callBackYes		= null;
	private legendDialogCallBack	callBackNo		= null;
	private eLegendDialogButtonType	buttonType		= eLegendDialogButtonType.OK;
	/// <summary>
	/// Only stored and written to the log; it does not change behavior here.
	/// </summary>
	private eLegendDialogCallBackType	callBackType	= eLegendDialogCallBackType.ENTRY;
	private string					text			= string.Empty;
	private bool					isClosed		= false;

	/// <summary>
	/// ボタンの種類
	/// </summary>
	public eLegendDialogButtonType ELegendDialogButtonType
	{
		get { return buttonType; }
		set
		{
			buttonType = value;
			// Buttons are refreshed right away, so a type set after Start still takes effect.
			UpdateButton();
		}
	}

	/// <summary>
	/// 用途
	/// </summary>
	public eLegendDialogCallBackType ELegendDialogCallBackType
	{
		get { return callBackType; }
		set { callBackType = value; }
	}

	public string Text { get { return text; } }

	/// <summary>
	/// 表示中か(閉じるまで)
	/// </summary>
	public bool IsOpen { get { return !isClosed; } }

	void Start()
	{
		// Applies the layout for the current type even when the property was never set, so the
		// default shows the OK button alone.
		UpdateButton();
		Debug.Log("[dialog] LegendDialog " + callBackType + " (" + buttonType + "): " + text);
	}

	/// <summary>
	/// 本文を設定する
	/// </summary>
	public void setTextLabel(string _text)
	{
		// Null becomes empty, so Text and the log never hold null.
		text = _text ?? string.Empty;
		if (labelText != null)
		{
			labelText.Text = text;
		}
	}

	/// <summary>
	/// コールバックを設定する
	/// </summary>
	/// <param name="_yes">OK・はいのときのコールバック</param>
	/// <param name="_no">いいえのときのコールバック</param>
	public void setCallBack(legendDialogCallBack _yes, legendDialogCallBack _no = null)
	{
		callBackYes = _yes;
		callBackNo = _no;
	}

	/// <summary>
	/// OKボタンが押された
	/// </summary>
	public void OnButtonClickOk()
	{
		Close(callBackYes);
	}

	/// <summary>
	/// はいボタンが押された
	/// </summary>
	public void OnButtonClickYes()
	{
		Close(callBackYes);
	}

	/// <summary>
	/// いいえボタンが押された
	/// </summary>
	public void OnButtonClickNo()
	{
		Close(callBackNo);
	}

	private void Close(legendDialogCallBack _callBack)
	{
		// Stops a second click before the end-of-frame Destroy from running a callback twice.
		if (isClosed)
		{
			return;
		}
		isClosed = true;
		Debug.Log("[dialog] LegendDialog closed: " + text);
		if (_callBack != null)
		{
			// The callback runs before Destroy, so it can still read Text from this dialog.
			_callBack();
		}
		Destroy(gameObject);
	}

	private void UpdateButton()
	{
		// OK shows only buttonOk; YESNO shows buttonYes and buttonNo.
		bool isOk = (buttonType == eLegendDialogButtonType.OK);
		SetupButton(buttonOk, "OnButtonClickOk", isOk);
		SetupButton(buttonYes, "OnButtonClickYes", !isOk);
		SetupButton(buttonNo, "OnButtonClickNo", !isOk);
	}

	private void SetupButton(LabelButton _button, string _method, bool _visible)
	{
		if (_button == null)
		{
			return;
		}
		// The click target is set in code and replaces whatever the button had before.
		_button.scriptWithMethodToInvoke = this;
		_button.methodToInvoke = _method;
		_button.gameObject.SetActive(_visible);
	}
}
