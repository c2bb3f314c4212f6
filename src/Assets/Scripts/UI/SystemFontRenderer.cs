using UnityEngine;

/// <summary>
/// 端末のシステムフォントで文字列を描く
/// text を変えると次の Update() で描き直す
/// </summary>
public class SystemFontRenderer : MonoBehaviour
{
	public string	text		= string.Empty;		// 表示文字列
	public Color	textColor	= Color.white;		// 文字色
	public int		fontSize	= 24;				// 文字サイズ

	private string	drawnText	= null;				// 描画済みの文字列

	/// <summary>
	/// 描画済みの文字列
	/// </summary>
	public string DrawnText
	{
		get { return drawnText; }
	}

	/// <summary>
	/// 文字列が変わっていれば描き直す
	/// </summary>
	public void Update()
	{
		if (drawnText == text)
		{
			return;
		}
		drawnText = text;
		renderer.material.color = textColor;
	}
}
