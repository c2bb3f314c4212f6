using System;

/// <summary>
/// デバック補助.
/// </summary>
public static class DebugUtils
{
	/// <summary>
	/// 想定外の例外を報告する(処理は続行する).
	/// </summary>
	/// <param name="ex">例外.</param>
	public static void Fail(Exception ex)
	{
		Debug.LogError(ex);
	}
}
