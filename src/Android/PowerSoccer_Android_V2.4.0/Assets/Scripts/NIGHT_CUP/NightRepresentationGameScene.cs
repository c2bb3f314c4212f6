using System.Collections;
using UnityEngine;

/// <summary>
/// ナイト代表戦シーン
/// </summary>
public class NightRepresentationGameScene : MonoBehaviour
{
	public UIPanelManager	panelManager;				// パネルマネージャー
	public GameResultScreen	resultPrefab = null;		// リザルト画面プレハブ
	public bool				isOpenResult = false;		// リザルトが開かれている最中

	void Awake()
	{
		GameStateManager.SetUseFullScreen(false);

		// 試合後のリザルト表示
		if (GameResult.isGameFinished)
		{
			isOpenResult = true;
			if (panelManager != null)
			{
				GameStateManager.DeactivateChildren(panelManager.gameObject, false);
				panelManager.gameObject.SetActiveRecursively(false);
			}
			if (resultPrefab != null)
			{
				Instantiate(resultPrefab);
			}
			else
			{
				isOpenResult = false;
			}
		}
	}

	IEnumerator Start()
	{
		// リザルトを見ているときは待つ
		while (isOpenResult)
		{
			yield return null;
		}

		if (panelManager != null)
		{
			GameStateManager.DeactivateChildren(panelManager.gameObject, true);
			panelManager.gameObject.SetActiveRecursively(true);
			panelManager.BringIn(0);
		}
	}
}
