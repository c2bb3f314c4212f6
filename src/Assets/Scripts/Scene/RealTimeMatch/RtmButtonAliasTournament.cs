using UnityEngine;

/// <summary>
/// RTMでのエイリアスです。
/// </summary>
public class RtmButtonAliasTournament : MonoBehaviour
{
	/// <summary>
	/// 方法を戻るボタン.
	/// </summary>
	public LabelButton mButtonBack = null;

	/// <summary>
	/// NEXTボタン.
	/// </summary>
	public LabelButton mButtonNext = null;

	/// <summary>
	/// あきらめるボタン.
	/// </summary>
	public LabelButton mButtonGiveup = null;

	/// <summary>
	/// 登録ボタン.
	/// </summary>
	public LabelButton mButtonSignup = null;

	/// <summary>
	/// 方法を戻るボタンを取得します。
	/// </summary>
	/// <value>方法を戻るボタン</value>
	public LabelButton ButtonBack
	{
		get { return mButtonBack; }
	}

	/// <summary>
	/// NEXTボタンを取得します。.
	/// </summary>
	/// <value>NEXTボタン</value>
	public LabelButton ButtonNext
	{
		get { return mButtonNext; }
	}

	/// <summary>
	/// あきらめるボタンを取得します。
	/// </summary>
	/// <value>あきらめるボタン</value>
	public LabelButton ButtonGiveup
	{
		get { return mButtonGiveup; }
	}

	/// <summary>
	/// 登録ボタンを取得します。
	/// </summary>
	/// <value>登録ボタン</value>
	public LabelButton ButtonSignup
	{
		get { return mButtonSignup; }
	}

	/// <summary>
	///  有効かどうか取得/設定します。
	/// </summary>
	/// <value>有効かどうか</value>
	public bool IsEnabled
	{
		// This reads only the back button's state, while the setter changes all four buttons
		// together.
		get { return mButtonBack.enabled; }
		set
		{
			mButtonBack.enabled = value;
			mButtonNext.enabled = value;
			mButtonGiveup.enabled = value;
			mButtonSignup.enabled = value;
		}
	}

	/// <summary>
	/// NEXTボタン、あきらめるボタン、登録ボタンのアクティブを設定します。
	/// </summary>
	/// <param name="isActive">アクティブかどうか</param>
	public void SetActive(bool isActive)
	{
		// The back button is left out and keeps its current active state.
		this.mButtonNext.gameObject.SetActive(isActive);
		this.mButtonGiveup.gameObject.SetActive(isActive);
		this.mButtonSignup.gameObject.SetActive(isActive);
	}

	/// <summary>
	/// NEXTボタンのアクティブと有効状態を設定します。
	/// </summary>
	/// <param name="isActive">アクティブ状態.</param>
	/// <param name="isEnabled">有効状態.</param>
	public void SetActiveNext(bool isActive, bool isEnabled)
	{
		this.mButtonNext.gameObject.SetActive(isActive);
		// Active state and control state are set independently, so the button can be shown yet
		// disabled.
		this.mButtonNext.SetControlState(isEnabled ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED);
	}

	/// <summary>
	/// あきらめるボタンのアクティブを設定します。
	/// </summary>
	/// <param name="isActive">アクティブ状態</param>
	public void SetActiveGiveup(bool isActive)
	{
		this.mButtonGiveup.gameObject.SetActive(isActive);
	}

	/// <summary>
	/// 登録ボタンのアクティブを設定します。
	/// </summary>
	/// <param name="isActive">アクティブ状態</param>
	public void SetActiveSignup(bool isActive)
	{
		this.mButtonSignup.gameObject.SetActive(isActive);
	}

	/// <summary>
	/// 方法を戻るボタンのラベルテキストのIDを取得します。
	/// </summary>
	/// <returns>方法を戻るボタンのラベルテキストのID</returns>
	public string GetBackButtonLabelTextId()
	{
		return this.ButtonBack.textId;
	}

	/// <summary>
	/// 方法を戻るボタンのラベルテキストを設定します。
	/// </summary>
	/// <remarks>
	/// [TextDataManager.Change]で変換を行い、textId, textBuf, viewの各データを設定します。
	/// </remarks>
	/// <param name="textId">テキストリソースのID</param>
	public void SetBackButtonLabelText(string textId)
	{
		// textBuf and view.text both receive the converted text while textId keeps the raw id, so
		// GetBackButtonLabelTextId returns the id, not the displayed text.
		this.ButtonBack.textBuf = TextDataManager.Change(textId);
		this.ButtonBack.textId = textId;
		this.ButtonBack.view.text = TextDataManager.Change(textId);
	}
}
