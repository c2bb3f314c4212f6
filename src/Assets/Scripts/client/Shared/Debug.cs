using System;
using System.Diagnostics;

/// <summary>
/// デバック(ゲーム向け).
/// </summary>
public static class Debug
{
	#region Field

	/// <summary>
	/// Debugビルド.
	/// </summary>
	public static bool isDebugBuild = false;
	/// <summary>
	/// 出力ログ表示.
	/// </summary>
	public static bool isOutputLog = isDebugBuild;

	#endregion Field

	#region Immediate Functions

	/// <summary>
	/// セットアップ.
	/// </summary>
	public static void SetUp()
	{
		// The field initializer copied isDebugBuild while it was still false, so both flags must
		// be set again here. Until SetUp runs, Log, LogWarning and NSLog print nothing.
		isDebugBuild = UnityEngine.Debug.isDebugBuild;
		isOutputLog = isDebugBuild;
	}

	#endregion Immediate Functions

	#region Static Functions

	/// <summary>
	/// デバックブレイク.
	/// </summary>
	public static void Break()
	{
		UnityEngine.Debug.Break();
	}

	/// <summary>
	/// ログ.
	/// </summary>
	/// <param name="message">メッセージ.</param>
	[Conditional("DEBUG")]
	public static void Log(object message)
	{
		// Calls to this method are removed from builds without the DEBUG symbol. Where they
		// remain, this flag still gates the output at run time.
		if (isOutputLog)
		{
			message = CheckStringLength(message);
			UnityEngine.Debug.Log(message);
		}
	}

	/// <summary>
	/// 警告.
	/// </summary>
	/// <param name="message">メッセージ.</param>
	[Conditional("DEBUG")]
	public static void LogWarning(object message)
	{
		if (isOutputLog)
		{
			message = CheckStringLength(message);
			UnityEngine.Debug.LogWarning(message);
		}
	}

	/// <summary>
	/// エラーログ.
	/// </summary>
	/// <param name="message">メッセージ.</param>
	public static void LogError(object message)
	{
		// Errors ignore isOutputLog and the DEBUG condition, so they are always written.
		message = CheckStringLength(message);
		UnityEngine.Debug.LogError(message);
	}

    /// <summary>
    /// 強制ログ.
    /// </summary>
    /// <param name="message">メッセージ.</param>
    public static void ForceLog(object message)
    {
        // Same output as Log, but with neither the flag nor the DEBUG condition.
        message = CheckStringLength(message);
        UnityEngine.Debug.Log(message);
    }

	/// <summary>
	/// プログラマビリティ.
	/// </summary>
	/// <param name="message">メッセージ.</param>
	public static void BreakOrThrow(string message)
	{
		// 例外を投げて強制変更.
		throw new Exception(message);
	}

	/// <summary>
	/// デバック専用出力 for IOS不具合回避策.
	/// </summary>
	/// <param name="message">出力テキスト.</param>
	public static void NSLog(object message)
	{
		if (isOutputLog)
		{
			NativeUtility.NSLog(message.ToString());
		}
	}

	/// <summary>
	/// ログ文字列長制限.
	/// </summary>
	/// <param name="message">メッセージ.</param>
	/// <returns></returns>
	private static string CheckStringLength(object message)
	{
		// A message of LogMaxLength characters or more is cut to its first LogMaxLength - 1
		// characters. message.ToString() is called directly, so a null message throws here.
		if (IsTooLargeString(message.ToString()))
		{
			string substring = message.ToString().Substring(0, LogMaxLength - 1);
			return substring;
		}
		return message.ToString();
	}

	/// <summary>
	/// 文字列サイズのチェック.
	/// </summary>
	/// <param name="message">文字列.</param>
	/// <returns>制限以上は true.</returns>
	private static bool IsTooLargeString(string message)
	{
		// The comparison is inclusive, so a string of exactly LogMaxLength characters is already
		// too long.
		return (message.Length >= LogMaxLength);
	}

	#endregion Static Functions



	/////////////////////////////////////////////////////////////////////////////////
	// const項目
	/////////////////////////////////////////////////////////////////////////////////

	/// <summary>		Log出力文字の最大数		</summary>
	private static ushort LogMaxLength { get { return 0xF448; } }
}
