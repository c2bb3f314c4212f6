/*
 * At match start, places a screen-mask clone in front of the UI, moves the return button and the
 * start button for the current match type in front of that mask along z, and starts drag-and-drop
 * control with IsDontStop set. The static Startup finds TheGame and the limiter in the scene and
 * does nothing if either one is missing. IsLimited reports true while a mask created here still
 * exists.
 */
using UnityEngine;
using UnchartedInput;

using DataTable;
using FieldUI;

public class MatchStartUiLimiter : MonoBehaviour
{
	/// <summary>
	/// The clone is moved 20 units along +z from the prefab's own position.
	/// </summary>
	private static readonly float SCREEN_MASK_DEPTH_OFFSET = 20.0f;

	/** Prefab スクリーンマスク */
	public GameObject ScreenMaskPrefab;
	/** Prefab フォーメーションとか全体攻撃パターン選択画面 */
	public TeamManager TeamMgr;
    //  戻るボタン
    public GameObject ReturnButton;
    // 試合開始ボタン
    public GameObject StartButtonNormal;
    // RTM試合開始ボタン
    public GameObject StartButtonRtm;

	/** 生成されたスクリーンマスク */
	private GameObject mScreenMask;

    /** push buttonのマスクから指定値の分離れた場所に置く。 */
	public float OffsetFromMask = -10.0f;

	/** 開始 */
	public static void Startup()
	{
		TheGame gameMain = GameObject.FindObjectOfType(typeof(TheGame)) as TheGame;
		MatchStartUiLimiter instance = GameObject.FindObjectOfType(typeof(MatchStartUiLimiter)) as MatchStartUiLimiter;

        if (gameMain != null && instance != null)
		{
			instance.StartupDetail(gameMain);
		}
	}

	/** アプリケーションの出力制限中 */
	public static bool IsLimited
	{
		get
		{
			MatchStartUiLimiter instance = GameObject.FindObjectOfType(typeof(MatchStartUiLimiter)) as MatchStartUiLimiter;
			
			if (instance != null
				&& instance.mScreenMask != null)
			{
				return true;
			}

			return false;
		}
	}
    
	/**	開始詳細 */
	private void StartupDetail(TheGame game)
	{
		// A repeated call returns here while the mask exists, so no second mask is created.
		if (mScreenMask != null)
		{
			return;
		}
		
		// スクリーンマスクの制限を行う
		mScreenMask = GameObject.Instantiate( ScreenMaskPrefab ) as GameObject;
		mScreenMask.transform.Translate( 0.0f, 0.0f, SCREEN_MASK_DEPTH_OFFSET );

        // 戻るボタン
        ChangeDepth(this.ReturnButton);

        // 試合開始ボタン
        if (game.matchType != TheGame.MatchType.RealtimeMatch)
        {
            ChangeDepth(StartButtonNormal);
        }
        else
        {
            ChangeDepth(StartButtonRtm);
        }

		//ドラッグイベント抑止
		PlayerDragAndDropCtrl.Start(TeamMgr.gameObject, TeamMgr.GetComponent<PlayerDragAndDrop>()).IsDontStop = true;
    }

	/** 指定オブジェクトを制限無し化 */
	private void ChangeDepth(GameObject overObj)
	{
		// 押したボタンの上に置いておく
		Vector3 vec = overObj.transform.position;
		// Only z changes, while x and y are kept. For example, a prefab at z 0 gives a mask at z
		// 20, and with OffsetFromMask at -10 the button lands at z 10.
		vec.z = mScreenMask.transform.position.z + OffsetFromMask;
		overObj.transform.position = vec;
    }
}
