/*
 * Picks the scene to open next: a GameScene in the delivery data is used, any other value falls
 * back to Top, and navigation goes through the menu bar.
 */
using UnityEngine;

public class ChallengeBlankScene : MonoBehaviour
{
	void Awake()
	{
		CameraUtility.setupCamera();

		GameScene scene = GameScene.Top;
		object challengeResult = GameStateManager.SceneDeliveryData;
		if (challengeResult != null) {
			var type = challengeResult.GetType();
			if (type == typeof(GameScene)) {
				scene = (GameScene)(int)challengeResult;
			}
			// 配送データの再利用を抑制しておく.
			GameStateManager.SceneDeliveryData = null;
		}

		GameStateManager.GotoSceneFromMenuBar( scene, null );
	}
}
