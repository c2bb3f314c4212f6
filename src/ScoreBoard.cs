/*
 * Sets up which boards a pre-match screen shows. Awake looks up the TheGame instance; without one,
 * it hides the score and briefing boards and shows the help button. With one, it keeps the start
 * button that matches the match type, then shows the score board with both team scores in the
 * second half or the briefing board in the first. Start may then open the remaining-time window,
 * and SetDeckCost toggles the deck cost popup afterwards.
 */
using UnityEngine;

// スコアボードの表示を制御するスクリプト
public class ScoreBoard : MonoBehaviour
{
	/// <summary>
	/// ゲーム本体
	/// </summary>
	private TheGame game;

	/// <summary>
	/// 後半戦用スコアボード背景
	/// </summary>
	public GameObject scoreBoardBack;

	/// <summary>
	/// 前半戦用ブリーフィングボード
	/// </summary>
	public GameObject briefingBoard;

	/// <summary>
	/// デッキコストパラメータボード
	/// </summary>
	public GameObject deckCostBoard;

	/// <summary>
	/// ヘルプボタン
	/// </summary>
	public GameObject helpButton;

	/// <summary>
	/// スコアボード
	/// </summary>
	public Label board;


	/// <summary>
	/// リアルタイムマッチの残り時間ウインドウ
	/// </summary>
	public RtmLeftTime mRtmLeftTime;

	/// <summary>
	/// 通常試合スタートボタン
	/// </summary>
	public GameObject mStartButtonNormal;

	/// <summary>
	/// リアルタイムマッチスタートボタン
	/// </summary>
	public GameObject mStartButtonRtm;


	void Awake()
	{
		// ゲーム本体
		game = FindObjectOfType(typeof(TheGame)) as TheGame;

		// デッキコストのポップアップは非表示にしておく
		deckCostBoard.active = false ;
		
		// ゲーム本体がナルだったら（バックエンドがゲームロジックじゃなかったら）
		if ( ! game )
		{
			// スコアボードはオフっておく
			scoreBoardBack.active = false;
			
			// ブリーフィングボードはオフ
			briefingBoard.active = false;
			
			// ヘルプボタンはオンで見えるようにしておく
			helpButton.active = true;
			
			// スコアの文字は表示しない
			board.enabled = false;
			
			// Returning here skips the start-button removal, so both start buttons remain when no
			// game exists.
			return;
		}


        // Exactly one start button is destroyed, leaving the one for this match type.
        if( game.matchType != TheGame.MatchType.RealtimeMatch ) {
        	Destroy( mStartButtonRtm );
        }
        else {
        	Destroy( mStartButtonNormal );
        }
        
		// 2ndハーフだったら
		if ( game.is2ndHalf )
		{
			// スコアの文字を表示
			board.enabled = true;
			
			// スコアに自チームと敵チームの得点を入れる
			board.text = GameResult.playerTeamScore.ToString() + " - " + GameResult.opposingTeamScore.ToString();
			
			// スコアボード表示
			scoreBoardBack.active = true;
			
			// ブリーフィングボードオフ
			briefingBoard.active = false;
			
			// ヘルプボタンは非表示にしておく
			helpButton.active = false;
		}
		else
		{
			// スコアは非表示にしておく
			board.enabled = false;
			
			// スコアボードオフ
			scoreBoardBack.active = false;
			
			// ブリーフィングボードオン
			briefingBoard.active = true;
			
			//　ヘルプボタンは非表示にしておく
			helpButton.active = false;
		}
	}


	void Start()
	{
		// The flag alone can trigger the timer even when Awake found no game; the null check
		// protects that path.
		if (GameStateManager.IsRealtimeMatchDeckShowRemainTime || ( game != null && game.matchType == TheGame.MatchType.RealtimeMatch ) )
		{
			// The flag is cleared so it doesn't trigger the timer again on a later start.
			GameStateManager.IsRealtimeMatchDeckShowRemainTime = false;
			mRtmLeftTime.Startup(GameStateManager.RealtimeMatchFixedLeftTime,
			                     StopWatch.LapTime(RealtimeMatchScene.SW_ID_REALTIME_MATCH, true),
			                     TextDataManager.Change("C_REALTIME_MATCH_TIME_LEFT_TIME_CAPTION"));
		}
	}


	void Update()
	{
	}


	/// <summary>
	/// The popup starts hidden from Awake; passing true shows it and false hides it again.
	/// </summary>
	public void SetDeckCost(bool enable)
	{
		deckCostBoard.active = enable;
	}
}
