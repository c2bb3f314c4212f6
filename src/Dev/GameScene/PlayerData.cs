/*
 * Keeps per-player state for the placement test screen: a moving flag and a count of formation
 * changes, logged on each change.
 */
using UnityEngine;

// 配置テスト画面の選手の状態
public class PlayerData : MonoBehaviour {

	// 選手が移動中か
	public bool isMoving = false;

	// フォーメーションが変わった回数
	public int formationChangedCount = 0;

	// フォーメーション変更時に呼ばれる
	public void FormationChanged()
	{
		formationChangedCount++;
		Debug.Log("Formation changed : " + formationChangedCount);
	}
}
