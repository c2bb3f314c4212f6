/*
 * Drives the slot result display: it sets the nickname label, shows the mask and starts the
 * blinking touch prompt, and each step does nothing if its inspector reference is unset.
 */
using UnityEngine;

///
///************************************************************* <summary>
/// <see cref="CResultSlotGUI"/> class.							</summary>
/// <remarks>													</remarks>
///************************************************************* 
/// <remarks>	スロットの結果表示								</remarks>
///************************************************************* 
///
public class CResultSlotGUI : MonoBehaviour
{
	/// <summary>
	/// ニックネームのラベル
	/// </summary>
	public Label m_nicNameLabel;

	/// <summary>
	/// 結果表示の前に出すマスク
	/// </summary>
	public GameObject m_mask;

	/// <summary>
	/// 「画面をタッチ」のテクスチャ
	/// </summary>
	public CObjectAnimation m_touchToText;

	///
	///********************************************** 
	/// <summary>
	/// ニックネームを設定する
	/// </summary>
	///********************************************** 
	///
	public void setNicName(string in_nicName)
	{
		if(m_nicNameLabel != null)
		{
			m_nicNameLabel.Text = in_nicName;
		}
	}

	///
	///********************************************** 
	/// <summary>
	/// マスクを表示する
	/// </summary>
	///********************************************** 
	///
	public void callOnMaskActive()
	{
		if(m_mask != null)
		{
			m_mask.SetActive(true);
		}
	}

	///
	///********************************************** 
	/// <summary>
	/// 「画面をタッチ」の点滅を始める
	/// </summary>
	///********************************************** 
	///
	public void StartTouchToAnim()
	{
		if(m_touchToText != null)
		{
			// Activating first lets the prompt's CObjectAnimation run Awake if it has not run yet,
			// so its default color is recorded before the blink resets alpha to it.
			m_touchToText.gameObject.SetActive(true);
			// Fades linearly from the default alpha to zero over one second and restarts each
			// cycle.
			m_touchToText.callAlphaLoopAnimation(1.0f, iTween.LoopType.loop);
		}
	}
}
