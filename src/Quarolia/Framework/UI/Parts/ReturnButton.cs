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
	/// 戻り先を確認してシーンを移動する
	/// 移動先が GameScene.Kind(指定なし)なら前のシーンに戻る
	/// </summary>
	public void RetunCheck(GameScene next)
	{
		if (next == GameScene.Kind)
		{
			GotoReturn();
		}
		else
		{
			GameStateManager.GotoSceneFromMenuBar(next);
		}
	}

	/// <summary>
	/// 押された
	/// </summary>
	public void OnButtonClick()
	{
		GotoReturn();
	}
}
