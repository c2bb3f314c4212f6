/// <summary>
/// 文字列の拡張
/// </summary>
public static class StringExtensions
{
	/// <summary>
	/// 書式文字列として引数を埋め込む(string.Format)
	/// </summary>
	/// <param name="format">書式文字列</param>
	/// <param name="args">埋め込む値</param>
	public static string F(this string format, params object[] args)
	{
		return string.Format(format, args);
	}
}
