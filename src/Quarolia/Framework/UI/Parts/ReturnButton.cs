using UnityEngine;

/// <summary>
/// 戻るボタン
/// 押されると前のシーンに戻る
/// </summary>
public class ReturnButton : MonoBehaviour
{
	/// <summary>
	/// 前のシーンに戻る
	/// </summary>
	public static void GotoReturn()
	{
		GameStateManager.GotoPrevScene();
	}

	/// <summary>
	/// 押された
	/// </summary>
	public void OnButtonClick()
	{
		GotoReturn();
	}
}
