/// <summary>
/// 端末のシステムフォントでの文字列の大きさ
/// 全角文字は文字サイズ分、半角文字は文字サイズの半分の幅で並ぶ
/// </summary>
public static class SystemFontUtility
{
	/// <summary>
	/// 文字列を1行に並べたときの幅(ピクセル)
	/// </summary>
	/// <param name="text">文字列</param>
	/// <param name="fontSize">文字サイズ</param>
	public static int GetWidth(string text, int fontSize)
	{
		if (string.IsNullOrEmpty(text))
		{
			return 0;
		}
		int halfWidth = 0;		// 半角文字何個分か
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c == '\n' || c == '\r')
			{
				continue;
			}
			if (char.IsHighSurrogate(c) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]))
			{
				// サロゲートペアは1文字(全角)
				i++;
				halfWidth += 2;
				continue;
			}
			halfWidth += IsFullWidth(c) ? 2 : 1;
		}
		return halfWidth * fontSize / 2;
	}

	/// <summary>
	/// 全角で表示される文字か
	/// </summary>
	public static bool IsFullWidth(char c)
	{
		return (c >= '\u1100' && c <= '\u115F')		// ハングル字母
			|| (c >= '\u2E80' && c <= '\uA4CF')		// CJK・かな・記号
			|| (c >= '\uAC00' && c <= '\uD7A3')		// ハングル
			|| (c >= '\uF900' && c <= '\uFAFF')		// CJK互換漢字
			|| (c >= '\uFE30' && c <= '\uFE4F')		// CJK互換形
			|| (c >= '\uFF00' && c <= '\uFF60')		// 全角英数・記号
			|| (c >= '\uFFE0' && c <= '\uFFE6');	// 全角記号
	}
}
