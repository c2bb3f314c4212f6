using UnityEngine;

/// <summary>
/// オプション(設定)画面
/// </summary>
public class OptionScene : MonoBehaviour
{
	/// <summary>
	/// 招待を受理できるか(アプリケーション状態の invitation_enable_flag)
	/// </summary>
	public static bool IsEnableInvite()
	{
		return GameStateManager.IsEnableInvite;
	}
}
