/*
 * Shows one slot entry's name and icon; SetContent fills the label, fits the text and sets the
 * icon texture. The flag passed in the last SetContent call decides whether OnDestroy unloads that
 * texture.
 */
using UnityEngine;

public class SlotItem : MonoBehaviour
{
	// 아이템 컨텐츠
	public class Content
	{
		public string Name;
		public Texture Icon;
		public bool IsUnloadIcon;
	}

	public Label LabelName;
	public LabelTextScaler TextScaler;
	public Renderer RendererIcon;

	bool mIsUnloadIcon = false;

	void Awake()
	{
	}

	/// <summary>
	/// Unity3d.onDestroy 메시지 응답함수
	/// </summary>
	void OnDestroy()
	{
		if (RendererIcon != null && mIsUnloadIcon)
		{
			Resources.UnloadAsset(RendererIcon.material.mainTexture);
		}
	}

	public void SetContent(Content content, int textScaleCountDown)
	{
		LabelName.Text = content.Name;

		// 오토스케일
		TextScaler.Scaling(content.Name, Label.Align.Center, textScaleCountDown);

		if (RendererIcon != null)
		{
			RendererIcon.material.mainTexture = content.Icon;
		}
		mIsUnloadIcon = content.IsUnloadIcon;
	}
}
