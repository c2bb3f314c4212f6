using UnityEngine;

/// <summary>
/// 文字入力欄
/// キーボードに渡す文字列は textBuf に入る(派生クラスで書き換えられる)
/// </summary>
public class TextField : UITextField
{
	protected string	textBuf	= string.Empty;		// キーボードに渡す文字列

	/// <summary>
	/// キーボードを開くときに入力中の文字列を返す
	/// </summary>
	public override string GetInputText(ref KEYBOARD_INFO info)
	{
		base.GetInputText(ref info);
		textBuf = Text;
		return textBuf;
	}
}
