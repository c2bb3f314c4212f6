/*
 * Switch a whole hierarchy on or off. SetVisibleRecursively toggles Renderers and calls SetVisible
 * on every Label, LabelButton and ProgressMeter, while SetRendererAndColliderRecursively toggles
 * Renderers and Colliders together so hidden parts stop taking hits.
 */
using UnityEngine;

/// <summary>
/// GameObjectの拡張(子を含めた表示切り替え)
/// </summary>
public static class GameObjectExtensions
{
	/// <summary>
	/// 子を含めて表示・非表示を切り替える
	/// ラベル・ボタン・メーターは SetVisible、それ以外は Renderer の有効無効
	/// </summary>
	public static void SetVisibleRecursively(this GameObject g, bool visible)
	{
		// Passing true includes inactive children, so they match once they are reactivated.
		foreach (Renderer r in g.GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = visible;
		}
		foreach (Label label in g.GetComponentsInChildren<Label>(true))
		{
			label.SetVisible(visible);
		}
		foreach (LabelButton button in g.GetComponentsInChildren<LabelButton>(true))
		{
			button.SetVisible(visible);
		}
		foreach (ProgressMeter meter in g.GetComponentsInChildren<ProgressMeter>(true))
		{
			meter.SetVisible(visible);
		}
	}

	/// <summary>
	/// 子を含めて Renderer と Collider の有効無効を切り替える(見えないものは押せない)
	/// </summary>
	public static void SetRendererAndColliderRecursively(this GameObject g, bool enable)
	{
		foreach (Renderer r in g.GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = enable;
		}
		foreach (Collider c in g.GetComponentsInChildren<Collider>(true))
		{
			c.enabled = enable;
		}
	}
}
