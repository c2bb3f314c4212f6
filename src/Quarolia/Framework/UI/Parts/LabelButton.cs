/*
 * Extends UIButton with a child Label. Text reads from the label when there is one and writes to
 * both the button and the label, textId resolves through the label, and textBuf reaches only the
 * button's own text. A hidden button ignores input, and a visible one plays a click sound when the
 * input event matches.
 */
using UnityEngine;

/// <summary>
/// ラベル付きボタン
/// 押されると scriptWithMethodToInvoke の methodToInvoke を呼ぶ(UIButtonと同じ)
/// </summary>
public class LabelButton : UIButton
{
	/// <summary>
	/// ボタン押下時のデフォルトSE
	/// </summary>
	public static readonly string DEFAULT_SE_CLICK = "13_button";

	public Label	view;						// 表示ラベル
	public bool		isPlaySeClick	= true;		// 押下時にSEを鳴らすか

	private bool	isVisible		= true;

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

	/// <summary>
	/// 表示文字列のテキストリソースID
	/// </summary>
	public string textId
	{
		get { return (view != null) ? view.textId : string.Empty; }
		set
		{
			if (view != null)
			{
				view.textId = value;
				// The resolved string is copied to the button so that base.Text matches what the
				// label shows.
				base.Text = view.Text;
			}
			else
			{
				// Without a view, the raw id is stored as the text.
				base.Text = value;
			}
		}
	}

	/// <summary>
	/// ボタン自身が持つ文字列(表示ラベルには反映しない)
	/// </summary>
	public string textBuf
	{
		get { return base.Text; }
		set { base.Text = value; }
	}

	public bool IsVisible { get { return isVisible; } }

	/// <summary>
	/// 表示・非表示
	/// 非表示のボタンは押せない
	/// </summary>
	public void SetVisible(bool visible)
	{
		isVisible = visible;
		// Hide takes the inverse of visible.
		Hide(!visible);
		UpdateView();
	}

	/// <summary>
	/// 表示を更新する
	/// </summary>
	public void UpdateView()
	{
		if (view != null)
		{
			view.SetVisible(isVisible);
		}
	}

	public override void OnInput(ref POINTER_INFO ptr)
	{
		// A hidden button ignores all input, so no sound plays and the base handler never runs.
		if (!isVisible)
		{
			return;
		}
		// The sound plays only for the event that triggers the button, only while the button is
		// enabled, and only when a sound player exists.
		if (isPlaySeClick && m_controlIsEnabled && ptr.evt == whenToInvoke && Sound.player != null)
		{
			Sound.PlaySe(DEFAULT_SE_CLICK);
		}
		base.OnInput(ref ptr);
	}
}
