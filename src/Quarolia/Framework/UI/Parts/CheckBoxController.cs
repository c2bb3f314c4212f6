/*
 * Implements a three-state check box. A click toggles between CHECK and DONE, DISABLE ignores
 * clicks, and every change through ECheckState turns on only the display object that matches the
 * new state.
 */
using UnityEngine;

/// <summary>
/// チェックボックスの状態
/// </summary>
public enum ECheckBoxState
{
	CHECK,		// 未チェック(押せる)
	DONE,		// チェック済み
	DISABLE,	// 押せない
}

/// <summary>
/// チェックボックス
/// 押されると状態を切り替え、設定されたコールバックに番号(index)を渡す
/// </summary>
public class CheckBoxController : MonoBehaviour
{
	/// <summary>
	/// 押されたときのコールバック
	/// </summary>
	public delegate void _CallBack(int in_index);

	public int			index		= 0;		// コールバックに渡す番号
	public GameObject	objectCheck;			// 未チェックの表示
	public GameObject	objectDone;				// チェック済みの表示
	public GameObject	objectDisable;			// 押せない表示

	/// <summary>
	/// Starts as CHECK in code, but the display objects keep their scene state until ECheckState or
	/// defaultCheckBoxState is called.
	/// </summary>
	private ECheckBoxState	state		= ECheckBoxState.CHECK;
	private _CallBack		callBack	= null;

	/// <summary>
	/// 状態
	/// </summary>
	public ECheckBoxState ECheckState
	{
		get { return state; }
		set
		{
			state = value;
			UpdateView();
		}
	}

	/// <summary>
	/// 初期状態(未チェック)に戻す
	/// </summary>
	public void defaultCheckBoxState()
	{
		ECheckState = ECheckBoxState.CHECK;
	}

	/// <summary>
	/// 押されたときのコールバックを設定する
	/// </summary>
	public void setCallBack(_CallBack in_callBack)
	{
		callBack = in_callBack;
	}

	/// <summary>
	/// 押された
	/// </summary>
	public void OnClick()
	{
		if (state == ECheckBoxState.DISABLE)
		{
			return;
		}
		// DONE becomes CHECK and CHECK becomes DONE; the view updates before the callback, so the
		// callback sees the new state.
		ECheckState = (state == ECheckBoxState.DONE) ? ECheckBoxState.CHECK : ECheckBoxState.DONE;
		if (callBack != null)
		{
			// Only index is passed, so one callback can tell several boxes apart by their index.
			callBack(index);
		}
	}

	private void UpdateView()
	{
		if (objectCheck != null)
		{
			objectCheck.SetActive(state == ECheckBoxState.CHECK);
		}
		if (objectDone != null)
		{
			objectDone.SetActive(state == ECheckBoxState.DONE);
		}
		if (objectDisable != null)
		{
			objectDisable.SetActive(state == ECheckBoxState.DISABLE);
		}
	}
}
