using UnityEngine;

/// <summary>
/// ダイアログの基底クラス
/// ボタンが押されると結果番号を付けてコールバックを呼び、閉じる
/// </summary>
public class Dialog : MonoBehaviour
{
	/// <summary>
	/// ダイアログが閉じたときのコールバック
	/// </summary>
	/// <param name="dialog">閉じたダイアログ</param>
	/// <param name="result">押されたボタン(Result)</param>
	public delegate void Callback(Dialog dialog, int result);

	/// <summary>
	/// ダイアログの結果(押されたボタン)
	/// </summary>
	public enum Result
	{
		Ok	= 0,
		Yes	= 1,
		No	= 2,
		YES	= Yes,
		NO	= No,
	}

	/// <summary>
	/// ダイアログの結果(Result と同じ値)
	/// </summary>
	public enum ResultState
	{
		OK	= Result.Ok,
		YES	= Result.Yes,
		NO	= Result.No,
	}

	/// <summary>
	/// 押されたボタン(Result と同じ値)
	/// </summary>
	public enum BounceButton
	{
		Ok	= Result.Ok,
		Yes	= Result.Yes,
		No	= Result.No,
	}

	public const int RESULT_YES = (int)Result.Yes;

	protected Callback	callback	= null;
	protected bool		isClosed	= false;

	public bool IsClosed { get { return isClosed; } }

	/// <summary>
	/// 結果を付けて閉じる
	/// コールバックを呼んでからオブジェクトを破棄する
	/// </summary>
	public virtual void Close(int result)
	{
		if (isClosed)
		{
			return;
		}
		isClosed = true;
		OnClose(result);
		if (callback != null)
		{
			Callback cb = callback;
			callback = null;
			cb(this, result);
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// 閉じる直前(コールバックの前)に呼ばれる
	/// </summary>
	protected virtual void OnClose(int result)
	{
	}
}
