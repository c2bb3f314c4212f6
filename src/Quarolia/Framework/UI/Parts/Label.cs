/*
 * Keeps a display string and an optional text resource id. Setting the id resolves it through
 * TextDataManager into text, and every change calls UpdateView, which only switches the renderer
 * on or off and applies textColor.
 */
using UnityEngine;

/// <summary>
/// 文字列表示ラベル
/// textId を設定するとテキストリソース(TextDataManager)の文章を表示する
/// </summary>
public class Label : MonoBehaviour
{
	/// <summary>
	/// 文字寄せ
	/// </summary>
	public enum Align
	{
		Left,
		Center,
		Right,
	}

	public string	text		= string.Empty;		// 表示文字列
	[SerializeField]
	private string	m_textId	= string.Empty;		// テキストリソースのID
	public Color	textColor	= Color.white;		// 文字色
	public int		textSize	= 24;				// 文字サイズ
	public int		textWidth	= 256;				// 表示幅
	public int		textHeight	= 32;				// 表示高さ
	public Align	drawAlign	= Align.Center;		// 文字寄せ

	private bool	isVisible	= true;

	/// <summary>
	/// テキストリソースのID
	/// リソースに無いIDはそのまま表示する
	/// </summary>
	public string textId
	{
		get { return m_textId; }
		set
		{
			m_textId = value ?? string.Empty;
			// Setting the id always replaces text, so any text set earlier is lost; an unknown id
			// such as "ABC" shows "ABC".
			text = ChangeText(m_textId);
			UpdateView();
		}
	}

	/// <summary>
	/// 表示文字列
	/// </summary>
	public string Text
	{
		get { return text; }
		set
		{
			text = value ?? string.Empty;
			UpdateView();
		}
	}

	public bool IsVisible { get { return isVisible; } }

	public virtual void Awake()
	{
		// Text set in the inspector wins at start, and the id is resolved only when text is empty.
		if (string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(m_textId))
		{
			text = ChangeText(m_textId);
		}
		UpdateView();
	}

	/// <summary>
	/// 表示・非表示
	/// </summary>
	public void SetVisible(bool visible)
	{
		isVisible = visible;
		UpdateView();
	}

	/// <summary>
	/// 表示を更新する
	/// </summary>
	public void UpdateView()
	{
		if (gameObject == null)
		{
			return;
		}
		Renderer r = renderer;
		if (r != null)
		{
			r.enabled = isVisible;
			// Renderer.material gives this renderer its own material instance, so the color change
			// affects only this label.
			r.material.color = textColor;
		}
	}

	/// <summary>
	/// テキストIDを表示文字列に変換する
	/// </summary>
	private static string ChangeText(string id)
	{
		if (string.IsNullOrEmpty(id))
		{
			return string.Empty;
		}
		if (!TextDataManager.ContainsId(id))
		{
			// Ids not found in the resource are shown as written.
			return id;
		}
		return TextDataManager.Change(id);
	}
}
