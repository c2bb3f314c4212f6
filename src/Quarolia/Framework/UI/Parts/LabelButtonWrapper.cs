using UnityEngine;

/// <summary>
/// LabelButton の文字列を外から差し替えるための窓口
/// text を設定して UpdatePart() で反映する
/// </summary>
public class LabelButtonWrapper : MonoBehaviour
{
	public string		text	= string.Empty;		// 表示文字列
	private LabelButton	button;						// 対象ボタン(同じオブジェクトのもの)

	/// <summary>
	/// text をボタンに反映する
	/// </summary>
	public void UpdatePart()
	{
		if (button == null)
		{
			button = GetComponent<LabelButton>();
		}
		if (button != null)
		{
			button.Text = text;
		}
	}
}
