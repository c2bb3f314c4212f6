/*
 * Shows one texture from m_Images on this object's renderer, chosen by index, or hides the
 * renderer when the index is out of range.
 */
using UnityEngine;

/// <summary>
/// 複数の画像から1枚を選んで表示する
/// </summary>
public class ImageSelectSprite : MonoBehaviour 
{
	public Texture2D[] m_Images = new Texture2D[0];		// 選べる画像

	private int m_nSelect = -1;

	/// <summary>
	/// 表示する画像の番号(範囲外は非表示)
	/// </summary>
	public int SelectImage
	{
		get { return m_nSelect; }
		set
		{
			m_nSelect = value;
			// With 3 images, the values 0 to 2 show a texture, while -1 or 3 hide the renderer and
			// keep the old texture; an out-of-range index is still stored and returned.
			bool bShow = (m_nSelect >= 0 && m_nSelect < m_Images.Length);
			renderer.enabled = bShow;
			if (bShow)
			{
				renderer.material.mainTexture = m_Images[m_nSelect];
			}
		}
	}
}
