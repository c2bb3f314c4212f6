using UnityEngine;

/// <summary>
/// ラベル付きスクロールリスト項目
/// </summary>
public class LabelListItem : UIListItem
{
	public Label	view;						// 表示ラベル

	/// <summary>
	/// 表示文字列
	/// </summary>
	public override string Text
	{
		get { return (view != null) ? view.Text : base.Text; }
		set
		{
			base.Text = value;
			if (view != null)
			{
				view.Text = value;
			}
		}
	}
}
