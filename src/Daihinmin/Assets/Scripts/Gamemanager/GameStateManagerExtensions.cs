/*
 * Lets a GameObject call GameStateManager.DeactivateChildren as an extension method, passing
 * itself and the already flag straight through.
 */
using UnityEngine;

/// <summary>
/// GameStateManagerの処理をGameObjectから呼ぶための拡張
/// </summary>
public static class GameStateManagerExtensions
{
	/// <summary>
	/// 子を含めてアクティブ状態を設定する(GameStateManager.DeactivateChildren)
	/// </summary>
	public static void DeactivateChildren(this GameObject g, bool already = false)
	{
		GameStateManager.DeactivateChildren(g, already);
	}
}
