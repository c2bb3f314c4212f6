/*
 * Terms-of-use window. OpenWindow stores the callback, fills the warning and terms labels and
 * shows the object. Each of the three buttons reports its CallbackResult through that callback,
 * but only while the window is open; CloseWindow hides it and stops further reports.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// 利用規約ウインドウ
/// 押されたボタンをコールバックで返す
/// </summary>
public class Login_UserPolicyWindow : MonoBehaviour {

	/// <summary>
	/// ウインドウ操作結果
	/// </summary>
	public enum CallbackResult
	{
		YES,	// 同意する
		NEXT,	// 次へ
		NO,		// 同意しない(戻る)
	}

	/// <summary>
	/// ウインドウ操作結果のコールバックメソッド
	/// </summary>
	/// <param name="_result">結果</param>
	public delegate void Callback(CallbackResult _result);

	/// <summary>注意文</summary>
	public Label labelWarning = null;
	/// <summary>規約本文</summary>
	public Label labelTerms = null;
	private Callback callback = null;
	private string message = string.Empty;
	private bool isOpen = false;

	public string Message { get { return message; } }
	public bool IsOpen { get { return isOpen; } }

	/// <summary>
	/// ウインドウ表示
	/// </summary>
	public void OpenWindow( Callback _callback, string _message )
	{
		callback = _callback;
		message = _message ?? string.Empty;
		if( labelWarning != null ){
			labelWarning.Text = message;
		}
		if( labelTerms != null ){
			// ロビーで破棄されていれば端末から読み直す
			if( UseAgreementDataManager.Count == 0 ){
				UseAgreementDataManager.Instance.Load();
			}
			// The terms text is the text of every loaded agreement entry, joined with line breaks
			// in AllData order.
			labelTerms.Text = string.Join( "\n", UseAgreementDataManager.AllData.Select( data => data.text ).ToArray() );
		}
		gameObject.SetActive( true );
		isOpen = true;
		Debug.Log( "[dialog] UserPolicy: " + message );
	}

	/// <summary>
	/// ウインドウを閉じる
	/// </summary>
	public void CloseWindow()
	{
		isOpen = false;
		gameObject.SetActive( false );
	}

	/// <summary>
	/// 「同意する」ボタン
	/// </summary>
	public void OnButtonClickYes()
	{
		CallCallback( CallbackResult.YES );
	}

	/// <summary>
	/// 「次へ」ボタン
	/// </summary>
	public void OnButtonClickNext()
	{
		CallCallback( CallbackResult.NEXT );
	}

	/// <summary>
	/// 「同意しない」ボタン
	/// </summary>
	public void OnButtonClickNo()
	{
		CallCallback( CallbackResult.NO );
	}

	private void CallCallback( CallbackResult _result )
	{
		// Presses after CloseWindow are ignored. The window never closes itself, so whoever
		// handles the callback must call CloseWindow.
		if( !isOpen ){
			return;
		}
		if( callback != null ){
			callback( _result );
		}
	}
}
