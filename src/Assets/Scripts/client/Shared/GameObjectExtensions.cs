using UnityEngine;

/// <summary>
/// GameObjectの表示・当たり判定を子を含めて切り替える拡張
/// </summary>
public static class GameObjectExtensions
{
	/// <summary>
	/// 子を含めてレンダラとコライダの有効・無効を設定する(非表示のものは押せない)
	/// </summary>
	public static void SetRendererAndColliderRecursively(this GameObject target, bool enable)
	{
		foreach (Renderer r in target.GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = enable;
		}
		foreach (Collider c in target.GetComponentsInChildren<Collider>(true))
		{
			c.enabled = enable;
		}
	}

	/// <summary>
	/// 子を含めて表示・非表示を設定する
	/// 表示状態を持つ部品(SetVisible)にはその状態も合わせる
	/// </summary>
	public static void SetVisibleRecursively(this GameObject target, bool visible)
	{
		foreach (Renderer r in target.GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = visible;
		}
		target.BroadcastMessage("SetVisible", visible, SendMessageOptions.DontRequireReceiver);
	}
}
