/*
 * Shows a win screen with the win BGM. A tap destroys any leftover TheGame object and its player
 * team, then loads the scene whose label comes from GameStateManager.Scene.
 */
using UnityEngine;

/// <summary>
/// 優勝演出シーン
/// 優勝チームと大会の名前(RtmWinnerName)を見せ、画面タップで読み込んだシーンへ戻る
/// 戻り先は GameResult.isVictory を見て結果を出す
/// </summary>
public class LeaguePromotionScene : MonoBehaviour
{
	void Awake()
	{
		CameraUtility.setupCamera();
		Sound.PlayBgm(CutScene.BGM_WIN);
	}

	/// <summary>
	/// 画面タップ
	/// </summary>
	public void OnClickScreen()
	{
		// 演出用の試合と自チームを片付ける
		TheGame game = FindObjectOfType(typeof(TheGame)) as TheGame;
		if (game != null)
		{
			if (game.playerTeam != null)
			{
				Destroy(game.playerTeam.gameObject);
			}
			Destroy(game.gameObject);
		}
		GameStateManager.LoadLevelAndEffect(GameStateManager.Scene.GetLabel());
	}
}
