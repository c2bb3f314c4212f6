/*
 * Runs the tournament bracket panel of a real-time match scene. A step machine in Update polls the
 * server for the bracket, rebuilds one info entry per fixture slot, adds or removes team plates,
 * moves the bracket line masks and picks which buttons to show. Visual effects are queued as
 * delegates that each get a completion callback, and DoEffect runs them one at a time before
 * polling resumes. Setup runs from the bring callback registered in Awake each time the panel is
 * brought in; it builds the bracket view and resets the effect and time-over state before the
 * first poll. After the champion's trophy effect ends, the panel leaves the room on the server and
 * then either shows the winner dialog or starts the victory scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Miladex.Bfb.Network;

/// <summary>
/// リアルタイム対戦固有パネル トーナメントパネル
/// </summary>
public class RtmPanelTournament : MonoBehaviour {
	/// <summary>
	/// Update's states: IDOL counts up to the refresh interval, REFRESH_START sends the bracket
	/// request, REFRESH applies the response, SLEEP waits for a callback to change the step,
	/// DO_EFFECT drains the effect queue, BEFORE_FINISH waits for the champion trophy effect, and
	/// FINISH does nothing more.
	/// </summary>
	private enum Step {
		IDOL,
		REFRESH_START,
		REFRESH,
		SLEEP,
		DO_EFFECT,
		BEFORE_FINISH,
		FINISH,
	}
	/// <summary>
	/// One bracket slot, built from a server fixture by RefreshTournament. Its list index equals
	/// the fixture index, so slot i and slot i^1 are the two sides of one pairing.
	/// </summary>
	private class TournamentTeamInfo {
		public int userId;
		public OpponentType teamType;
		public string clubName;
		public int clubLevel;
		public int emblemId;
		public MatchState matchState;
		public int userScore;
		public int opponentScore;
		/// <summary>
		/// Limit time minus the server time of the last response; the on-screen countdowns subtract
		/// the stopwatch lap time from it.
		/// </summary>
		public TimeSpan leftTime;
		public bool canReward;
	}

	/// <summary>
	/// Multiplied by a fixture index to delay that plate during the prologue, then turned into
	/// seconds by dividing by 60; e.g. index 7 waits 42 frames, or 0.7 s.
	/// </summary>
	static readonly int TEAM_PLATE_ADD_INTERVAL_FRAME = 6;	// エフェクトが 10 フレーム連続するとコケるので

	//------------------------------------------------------------------------
	// （インスペクタ表示用）

	public const int TruncatedRoomHashValueLength = 7;	// ルームハッシュ値の省略表示桁数

	public UIPanel mPanel;							// パネル
	public RtmTemaPlateGrid mTeamPlateGrid;		// チーム駒配置マネージャー
	public RtmButtonAliasTournament mButtonAlias;	// 各ボタンエイリアス
	public RtmObjectAliasTournament mObjectAlias;	// オブジェクトエイリアス

	//-------------------------------------------------------------------------
	// private メンバ変数

	private RealtimeMatchScene mRealtimeMatchScene;		// 親
	private RtmTournamentGroups mRtmTournamentGroups;	// トーナメントグループのルートオブジェクト

	/// <summary>
	/// Seconds counted up in IDOL; set back to zero on each poll and by ResetStep and Setup.
	/// </summary>
	private float mRefreshPastTime;
	/// <summary>
	/// Polling interval in seconds, read once in Awake from a game constant.
	/// </summary>
	private float mRefreshFrequency;

	/// <summary>
	/// Server time of the last bracket response; base for every slot's leftTime and for the
	/// 30-minute default limit.
	/// </summary>
	private DateTime mGotServerTime;
	private TournamentState mTournamentState;
	private int	mCurrentPhase;					// トーナメント進捗フェーズ
	private int	mPrevPhase;						// トーナメント進捗フェーズ （前回）
	private OpponentData mOpponentData;			// 対戦相手
	private int mOpponentNpcId;					// 対戦相手 NPC
	private bool mIsRematch;					// 再戦状態
	private List<TournamentFixture> mTournamentInfos;// トーナメント組み合わせ情報リスト

	private List<TournamentTeamInfo> mTournamentTeamInfos = new List<TournamentTeamInfo>();	// トーナメント進捗情報リスト
	/// <summary>
	/// Slot index of the user's own team in mTournamentTeamInfos, or -1 when the user has no slot;
	/// reassigned on each REFRESH.
	/// </summary>
	private int mTeamInfoOwnIndex = -1;																// 自分のインデックス

	private RtmLeftTime mRtmLeftTime;	// 残り時間
	/// <summary>
	/// True only for the first cup-not-open response after Setup; the REFRESH_START callback reads
	/// it to show the time-over warning once.
	/// </summary>
	private bool mIsTimeOver;
	/// <summary>
	/// Keeps mIsTimeOver from being raised again until Setup clears it.
	/// </summary>
	private bool mIsTimeOverDone;

	private GameObject mMatchButtonEffect;	// 対戦ボタンにつくエフェクト

	/// <summary>
	/// Each entry is handed a callback that it must call when done; DoEffect dequeues the next
	/// entry only after that call.
	/// </summary>
	private Queue<System.Action<System.Action>> mEffectQueue = new Queue<System.Action<System.Action>>();	// エフェクトのキュー
	private bool mEffectDoing;				// エフェクト処理中
	/// <summary>
	/// Set while a bracket mask animates; DO_EFFECT holds back the next queued effect until it
	/// clears.
	/// </summary>
	private bool mIsTournamentLineMoving;	// トーナメント線移動中
	/// <summary>
	/// Set once the lose effect is queued, so StartEffectLose does not replay it on later
	/// refreshes.
	/// </summary>
	private bool mIsEffected_Lose;			// 負けエフェクト実行済み

	/// <summary>
	/// Raised only in the champion mask's trophy callback; BEFORE_FINISH waits for it.
	/// </summary>
	private bool mIsTournamentOver;			// トーナメント最終試合終了判定フラグ
	/// <summary>
	/// Keyed by team count (2, 4 or 8); any other count makes the indexer throw. The value is the
	/// champion slot; for eight teams the slots run 0-7, 8-11, 12-13 and 14.
	/// </summary>
	private Dictionary<int, int> mChampGroupAssign = new Dictionary<int, int> { { 2, 8 }, { 4, 12 }, { 8, 14 } };	// ※２ （チャンピオンのグループナンバー）
	/// <summary>
	/// Final phase number per team count; SetDisplayButton compares the current phase to it.
	/// </summary>
	private Dictionary<int, int> mFinalPhaseAssign = new Dictionary<int, int> { { 2, 1 }, { 4, 2 }, { 8, 3 } };	// ※３ （最終戦のフェーズ番号）

	private Step mStep;
	/// <summary>
	/// Text id of the back button's label, captured on the first Setup and restored on later ones,
	/// because SetDisplayButton relabels the button to close once the tournament has ended.
	/// </summary>
	private string backButtonLabelDefaultTextId;

	//--- Coroutine
	void Awake(){
		// The panel must be a child of the RealtimeMatchScene object. The bring callback below
		// runs Setup each time this panel is brought in.
		mRealtimeMatchScene = transform.parent.gameObject.GetComponent<RealtimeMatchScene>();
		mRealtimeMatchScene.SetBringCallback( RealtimeMatchScene.PanelId.Panel_Tournament, (panel) => {

			// BG を明るく
			mRealtimeMatchScene.SetBgEffectActive( true);
			// プロローグ処理フラグ初期化
			if( mRealtimeMatchScene.PrevPanel == null || mRealtimeMatchScene.PrevPanel.index != (int)RealtimeMatchScene.PanelId.Panel_Match) {
				// The prologue flag survives only when arriving back from the match panel; from
				// any other panel it is cleared, so plates appear without the staggered prologue.
				mRealtimeMatchScene.InfoDesc.isPrologue = false;
			}
			// 残り時間
			mRtmLeftTime.gameObject.SetActive(false);
			// Both countdown views start hidden; SetWaitTimeAtStart shows them once a wait time is
			// known.
			mObjectAlias.LeftTimeBg.SetActive(false);
			
			Setup();
		});
		mRefreshFrequency = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("REALTIME_MATCH_TOURNAMENT_REFRESH_FREQUENCY").floatValue;

		// Created once here and not in Setup, so the same countdown object is reused on every
		// visit to the panel.
		mRtmLeftTime = RtmLeftTime.Create( mObjectAlias.RtmLeftTimePrefab, mObjectAlias.LeftTimeAnchor, Color.red, Label.Align.Center, null);

		// When bet items are enabled the icon is set up once here; Setup hides it on each visit
		// when the constant is disabled.
		if( DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("REALTIME_MATCH_BET_ITEM_ENABLE").intValue == (int)GameConstantData.EventFlagValue.Enable) {
			mObjectAlias.SetupBetItemIcon(mTeamPlateGrid.mTeamPlateMat, RealtimeMatchScene.BetItemID);
		}
	}

	void Start() {
	}
	
	void Update() {
		// Nothing advances while another panel is in front, including the refresh timer and the
		// countdown update at the end.
		if( mRealtimeMatchScene.IsCurrentPanel( mPanel) == false) {
			return;
		}
		
		// ステップ処理
		switch( mStep) {
			// aaaa --- 次更新まで待ち
		case Step.IDOL:
			mRefreshPastTime += Time.deltaTime;
			// With, say, a 5 s interval, the step moves to REFRESH_START on the first frame where
			// the summed frame deltas reach 5.
			if( mRefreshPastTime >= mRefreshFrequency) {
				mRefreshPastTime = 0.0f;
				mStep = Step.REFRESH_START;
			}
			break;
			// aaaa --- 更新開始
		case Step.REFRESH_START:
			// Waits while a modal dialog is up; the step stays REFRESH_START and the check repeats
			// next frame.
			if (DialogManager.Instance.IsModal) {
				break;
			}

			// The response callback picks the next step. Success moves to REFRESH, or to SLEEP
			// behind the one-time time-over warning whose OK restarts the request. Failure stays
			// in SLEEP unless the error path reports that a dialog was shown, in which case the
			// request is sent again.
			MsgGetTournamentInfo( (isSuccess, isAfterDialog) => {
				if( isSuccess) {
					if( mIsTimeOver) {
						// リーチャブル時間切れ
						string message = TextDataManager.Change( "C_REALTIME_MATCH_WARNING_TIME_OVER");
						DialogManager.Instance.CallAppliDialog( message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (dialog, result) => {
							mStep = Step.REFRESH_START;
						});
						mStep = Step.SLEEP;
					} else {
						// Restarts the stopwatch whose lap time is subtracted from every
						// countdown, so countdowns are measured from this response.
						StopWatch.Start( RealtimeMatchScene.SW_ID_REALTIME_MATCH);
						mStep = Step.REFRESH;
					}
				} else {
					if (isAfterDialog == false) {
						mStep = Step.SLEEP;
					} else {
						mStep = Step.REFRESH_START;
					}
				}
			});
			// Set right after sending, so the request is not sent again on the next frames while
			// the response is pending.
			mStep = Step.SLEEP;
			break;
			// aaaa --- 更新
		case Step.REFRESH:
			// RefreshTournament makes startWaitFrame non-zero only when plates are added with a
			// staggered delay in the prologue; in that case the prologue coroutine finishes the
			// refresh and restores the buttons.
			int startWaitFrame;

			// トーナメント情報リストを更新
			mTeamInfoOwnIndex = RefreshTournament( mRealtimeMatchScene.InfoDesc.teamCount, mTournamentInfos, mRtmTournamentGroups, mTeamPlateGrid, out startWaitFrame);

			// トーナメント開始時、プロローグ開始
			if( startWaitFrame > 0) {
				// The step stays SLEEP; StartProloge ends with ResetStep when no effect was
				// queued.
				StartCoroutine( StartProloge( startWaitFrame));
				mStep = Step.SLEEP;
				break;
			}

			// 結果演出
			if( StartEffectLose( mTeamInfoOwnIndex) == false) {
				// トーナメント線進行
				ProgressTournamentLine();
			} else {
				// On the lose path the line progression is queued behind the lose effect, so the
				// bracket animates after it. AddEffect leaves the step at DO_EFFECT, and the rest
				// of this pass is skipped until the queue drains and triggers a new request.
				AddEffect( EmitEffect_ProgressTournamentLine);
				break;
			}

			// 対戦相手情報をセット
			bool isExistOpponent = SetOpponentInfo();

			// 表示ボタン設定
			if( SetDisplayButton( mTeamInfoOwnIndex, isExistOpponent) == false) {
				// No queued effect means the panel goes back to waiting for the next poll. A
				// queued effect keeps DO_EFFECT, and its end triggers an immediate refetch.
				mStep = Step.IDOL;
			}

			// 結果表示
			if( mRealtimeMatchScene.InfoDesc.isTournamentResultMode) {
				// 結果画面
				mRealtimeMatchScene.InfoDesc.isTournamentResultMode = false;
				// Reached when the panel was brought in to show the result; the flag is cleared
				// first so only one result pass happens.
				ResultTournament();
				mStep = Step.FINISH;
				break;
			} else
			if( mTournamentState == TournamentState.Ended) {
				// 次回チェックまで生存
				mStep = Step.BEFORE_FINISH;
				// BEFORE_FINISH replaces any step set above, so polling stops here.
				break;
			} else
			if( mTournamentState == TournamentState.Cancelled) {
				// 辞退が重なって全棄権の場合、メッセージを出して終了
				try {
					// Any exception from the dialog call is swallowed, so the session reset below
					// still runs.
					DialogManager.Instance.CallAppliDialog( TextDataManager.Change( "C_REALTIME_MATCH_TOURNAMENT_ALL_REFUSE_MESSAGE"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, (dlg, ret) => {
						// 諸々クリアしてトップへ戻る
						mRealtimeMatchScene.InitializeInfoDescription();
						mRealtimeMatchScene.BringIn( RealtimeMatchScene.PanelId.Panel_Top);
					});
				} catch (Exception) {
				}
				
				// The stored room session is cleared whether or not the dialog appeared.
				GameStateManager.SetRealtimeMatchRoomSessionId(null);
				// 次回チェックまで生存
				mStep = Step.SLEEP;
				break;
			}
			break;
			// aaaa --- 待ち
		case Step.SLEEP:
			break;
			// aaaa --- エフェクト中
		case Step.DO_EFFECT:
			// Queued effects wait while a bracket line animates, so a line started during REFRESH
			// finishes before they begin.
			if( mIsTournamentLineMoving == false) {
				DoEffect();
			}
			break;
			// aaaa --- ２位以上確定時点
		case Step.BEFORE_FINISH:
			// Set by the champion slot's trophy callback in ProgressMaskToEffect; until then the
			// step stays here every frame.
			if( mIsTournamentOver) {
				// Buttons stay disabled through the finish dialog and the leave request.
				SetButtonEnabledAtMessage( false);
				string message = TextDataManager.Change( "C_REALTIME_MATCH_TOURNAMENT_FINISH_MESSAGE");
				DialogManager.Instance.CallAppliDialog( message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, (dialog, result) => {
					// Leaves the room on the server before the result is shown. On a failure after
					// an error dialog the step returns here, and because mIsTournamentOver stays
					// true the dialog and the request repeat on the next frame.
					MsgGiveup((isSuccess, isAfterDialog) => {
						SetButtonEnabledAtMessage( true);
						if( isSuccess) {
							EndTournament();
						} else if( isAfterDialog) {
							mStep = Step.BEFORE_FINISH;
						}
					});
				});
				// Set at once so the dialog is opened only once while the user reads it.
				mStep = Step.FINISH;
			}
			break;
			// aaaa --- 終了状態で待ち
		case Step.FINISH:
			break;
		}
		
		// 制限時間
		UpdateGropusLeftTime();

	}	// Update()

	//------------------------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	private void Setup() {
		// The bracket data comes from the scene's shared info, which MsgGetTournamentInfo refills
		// through SetTournamentInfos.
		mTournamentInfos = mRealtimeMatchScene.InfoDesc.tournamentInfos;
		mTournamentTeamInfos.Clear();
		mTeamInfoOwnIndex = -1;
		// NonExistent keeps the Ended-only logic off until the first response arrives.
		mTournamentState = TournamentState.NonExistent;
				
		if( mRtmTournamentGroups != null) {
			// The old bracket view is destroyed because its prefab depends on the team count,
			// which may differ on this visit.
			Destroy( mRtmTournamentGroups.gameObject);
		}

		// 組み合わせビューをインスタンス化

		GameObject viewObj = Instantiate( mObjectAlias.GetTournamentGroupPrefab( mRealtimeMatchScene.InfoDesc.teamCount)) as GameObject;
		// The view is parented under the plate grid, so plates and lines share one hierarchy.
		Utility.SetParent( mTeamPlateGrid.gameObject, viewObj);
		mRtmTournamentGroups = viewObj.GetComponent<RtmTournamentGroups>();
		
		// チームプレートを置く
		mTeamPlateGrid.DestroyTeamPlates();
		mTeamPlateGrid.mMargin = mRtmTournamentGroups.TeamPlateMargin;
		// Plates are laid out with the margin, vertical count and offset taken from the new
		// bracket prefab, so the view has to be created first.
		mTeamPlateGrid.CreateTeamPlates( mRealtimeMatchScene.InfoDesc.teamCount, mRtmTournamentGroups.VerticalCount, 0.0f, mRtmTournamentGroups.TeamPlateOffset.y);
		
		// 自分のチームの駒はフレームをつける
		UserData userData = GameStateManager.UserData.Value;
		// The frame is matched by user id with the UserTeam type, the same pair RefreshTournament
		// uses to find the own slot.
		mTeamPlateGrid.SetPlateFrame( userData.id, OpponentType.UserTeam);
		
		// ボタン位置
		mButtonAlias.SetActive( false);
		if( mRealtimeMatchScene.InfoDesc.isOwnerEntry) {
			// The owner who entered sees the next button from the start; SetDisplayButton sets it
			// again for each state.
			mButtonAlias.SetActiveNext( true, false);
		}
		// Hides the pulsing overlay left from an earlier visit. It is not recreated, because
		// mMatchButtonEffect keeps the same object.
		SetActiveMatchButtonEffect( false);
		
		// BackButton
		if (String.IsNullOrEmpty (backButtonLabelDefaultTextId) == true) {
			// First visit: remember the label the prefab came with.
			backButtonLabelDefaultTextId = mButtonAlias.GetBackButtonLabelTextId ();
		}
		else {
			// Later visits: undo the close label set when a tournament ended.
			mButtonAlias.SetBackButtonLabelText(backButtonLabelDefaultTextId);
		}

		// ライン
		List<RtmTournamentGroup> groups = mRtmTournamentGroups.Groups;
		for( int i = 0; i < groups.Count; ++i) {
			// All bracket groups start hidden; RefreshTournamentGropus turns the anchors back on
			// per slot.
			groups[i].InitialDeactivate();
		}
		
		// トーナメントそのもののレイアウトはいったん非表示
		SetDispStaticLayout( false);
		
		// When the bet item constant is disabled, the icon's children are deactivated and the icon
		// itself is hidden.
		if( DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("REALTIME_MATCH_BET_ITEM_ENABLE").intValue == (int)GameConstantData.EventFlagValue.Disable) {
			// ベットアイテム非表示
			GameStateManager.DeactivateChildren( mObjectAlias.mBetItemIconRenderer.gameObject, false);
			mObjectAlias.mBetItemIconRenderer.gameObject.SetActiveRecursively( false);
		}
		
		// エフェクト初期化
		mEffectQueue.Clear();
		// The effect queue and the time-over flags are reset, so each visit starts with an empty
		// queue and can show the time-over warning again.
		mEffectDoing		= false;
		mIsTournamentLineMoving	= false;
		mIsTimeOverDone		= false;

		// 最終戦は表彰まで処理を戻さない
		mIsTournamentOver	= false;
		
		// ルーム名
		mObjectAlias.SetRoomAndRegulationName( mRealtimeMatchScene.InfoDesc.roomName, mRealtimeMatchScene.InfoDesc.regulationName);
		
		// 更新
		mRefreshPastTime = 0.0f;
		// The first poll goes out on the next Update instead of after a full interval.
		mStep = Step.REFRESH_START;
		
		// 結果表示モード時は、更新以外を行わない
		// ※勝者処理の場合はイベント側から特別に呼ばれるので除外
		if( mRealtimeMatchScene.InfoDesc.isTournamentResultMode == true && GameResult.isVictory == false) {
			// In result mode the request is skipped and the bracket already stored in the scene is
			// applied. When GameResult.isVictory is set, the normal request path is used instead.
			mStep = Step.REFRESH;
		}
	}

	//------------------------------------------------------------------------
	/// <summary>
	/// ステップのリセット
	/// </summary>
	void ResetStep() {
		// Restarts polling from zero; used after the prologue, after a declined dialog and after a
		// failed leave request.
		mRefreshPastTime = 0.0f;
		mStep = Step.IDOL;
	}

	//------------------------------------------------------------------------
	/// <summary>
	/// 動的情報の非表示
	/// </summary>
	void SetDispStaticLayout( bool isDisp) {
		// FixedTrophy's active state stands for all three objects, so they are switched together
		// and only when the state changes.
		if(mObjectAlias.FixedTrophy.activeSelf != isDisp) {
			mObjectAlias.FixedTrophy.SetActive( isDisp);
			mObjectAlias.FinalScoreBg.SetActive( isDisp);
			mRtmTournamentGroups.TournamentLines.SetActive( isDisp);
		}
	}
	
	//------------------------------------------------------------------------
	/// <summary>
	/// 表示ボタンをセット
	/// </summary>
	bool SetDisplayButton( int ownIndex, bool isExistOpponent) {
		// とりあえず非表示
		mButtonAlias.SetActive( false);
		
		// Any own slot shows the next button with the second flag false and hides the pulse
		// overlay; the Waiting case below may turn both on.
		if( ownIndex >= 0) {
			mButtonAlias.SetActiveNext( true, false);	// 次ボタンは置いておく
			SetActiveMatchButtonEffect( false);
		}
		
		// Only InProgress and Ended add buttons; in other states only the next button set above
		// may remain.
		if( mTournamentState == TournamentState.InProgress) {
			// トーナメントサーバ状態が継続中の時
			if( ownIndex >= 0) {
				// 自分の状態を直接のみ見れば良い
				MatchState state = mTournamentTeamInfos[ownIndex].matchState;
				// Only the user's own slot state picks the buttons; with ownIndex -1 nothing
				// beyond the initial hide happens.
				switch( state) {
				case MatchState.Waiting://:				// 対戦開始待ち
					// 勝利前提のエフェクトリスト
					// ラウンド毎に back と fore が切り替わる（例外：FirstPhase の最終戦）
					
					// 決勝からの勝ち上がり
					if( mCurrentPhase > (int)RealtimeMatchScene.PhaseType.FirstPhase) {
						// 最初の勝ち上がり試合時
						if( mCurrentPhase > mPrevPhase) {
							// 決勝戦時
							if( mCurrentPhase == GetFinalPhase()) {
								// The final phase is checked first, so for a team count whose
								// final phase equals SecondPhase the final effect plays instead of
								// the semifinal one. mPrevPhase is overwritten on every response,
								// so each rise in phase triggers the effect once.
								AddEffect( mObjectAlias.EmitEffect_WinningToFinal);
								
							// 準決勝戦時
							} else if( mCurrentPhase == (int)RealtimeMatchScene.PhaseType.SecondPhase) {
								AddEffect( mObjectAlias.EmitEffect_Winning1st);
							
							}
							// 他は特に演出なし
						}
					}
					
					// With a known opponent the match buttons come up; otherwise only give-up and
					// sign-up are offered.
					if( isExistOpponent) {
						mButtonAlias.SetActive( true);
						mButtonAlias.SetActiveNext( true, true);
						// The start or rematch effect is queued only when the pulse overlay is
						// first created, so it plays once for the life of this component rather
						// than on every poll.
						if( mMatchButtonEffect == null) {
							if( mIsRematch == false) {
								AddEffect( mObjectAlias.EmitEffect_StartMatch);
							} else {
								AddEffect( mObjectAlias.EmitEffect_StartReMatch);
							}
							mMatchButtonEffect = CreateMatchButtonEffect();
						}
						SetActiveMatchButtonEffect( true);
					} else {
						// 辞退ボタンをセット
						mButtonAlias.SetActiveGiveup( true);
						// 次の大会に参加ボタンをセット
						mButtonAlias.SetActiveSignup( true);
					}
					break;
					
				// A finished or lost own match offers leaving and signing up for the next event.
				case MatchState.Ended://:				// 対戦終了
				case MatchState.Lost://:				// 敗退/退場中
					// 辞退ボタンをセット
					mButtonAlias.SetActiveGiveup( true);
					// 次の大会に参加ボタンをセット
					mButtonAlias.SetActiveSignup( true);
					break;

				case MatchState.Playing:			// 試合中
					mButtonAlias.SetActiveGiveup( true);// 辞退ボタンのみ
					break;
				}
			}
			
		// 終了
		} else if( mTournamentState == TournamentState.Ended) {
			// 辞退ボタンをセット
			mButtonAlias.SetActiveGiveup( true);
			// The back button is relabelled as close; Setup restores the stored default on the
			// next visit.
			mButtonAlias.SetBackButtonLabelText( "C_REALTIME_MATCH_BUTTON_CLOSE");
		}

		// True when an effect was queued in this call or the step was already DO_EFFECT. REFRESH
		// and the prologue go back to IDOL on false.
		return ( mStep == Step.DO_EFFECT);
	}
	
	//------------------------------------------------------------------------
	/// <summary>
	/// エフェクトをキューに追加
	/// ※エフェクトのハンドラ側にて次エフェクト処理、または待機状態の移行判定を持つ
	///   このコールバックを使えばエフェクトの終了処理を呼ばなくていい
	/// </summary>
	/// <param name="effectFunc">エフェクトメソッドのデリゲート</param>
	/// <param name="isStart">すぐに処理を始める場合 true</param>
	void AddEffect( System.Action<System.Action> effectFunc, bool isStart = true) {
		// With isStart false the effect is only queued; DoEffect runs it the next time the step
		// becomes DO_EFFECT.
		mEffectQueue.Enqueue( effectFunc);
		if( isStart) {
			mStep = Step.DO_EFFECT;
		}
	}

	//------------------------------------------------------------------------
	/// <summary>
	/// エフェクト処理
	/// </summary>
	void DoEffect() {
		
		// Runs one effect at a time: the next is dequeued only after the previous one has called
		// its callback. When the last callback finds the queue empty, REFRESH_START makes Update
		// fetch the bracket again at once.
		if( mEffectQueue.Count > 0 && mEffectDoing == false) {
			mEffectDoing = true;
			
			System.Action<System.Action> doEffectFunc = mEffectQueue.Dequeue();
			// エフェクト終了後のコールバックを与える
			doEffectFunc( () => {
				mEffectDoing = false;
				
				// 終了条件
				if( mEffectQueue.Count <= 0) {
					mStep = Step.REFRESH_START;
				}
			});
		}
	}
	
	//------------------------------------------------------------------------
	/// <summary>
	/// 結果演出（負け）
	/// </summary>
	bool StartEffectLose( int ownIndex) {
		// Fires once per component. The lose effect is queued and the lines are set with isNoAnim,
		// which leaves Waiting and Ended slots for the animated pass that Update queues
		// afterwards.
		if( ownIndex >= 0 && mTournamentTeamInfos[ownIndex].matchState == MatchState.Lost && !mIsEffected_Lose) {
			mIsEffected_Lose = true;
			AddEffect( mObjectAlias.EmitEffect_Lose);
			
			// トーナメント線移動
			ProgressTournamentLine( true);
				
			return true;
		}
		return false;
	}
	/// <summary>
	/// Adapter for the effect queue: the callback is called only after the animated line has
	/// stopped moving.
	/// </summary>
	void EmitEffect_ProgressTournamentLine( System.Action callback) {
		StartCoroutine( CoProgressTournamentLine( callback));
	}
	IEnumerator CoProgressTournamentLine( System.Action callback) {
		ProgressTournamentLine();
		// Checks once per frame; ProgressMaskToEffect clears the flag in the mask's completion, or
		// after the trophy effect for the champion slot.
		while( mIsTournamentLineMoving) {
			yield return 0;
		}
		callback();
	}

	//------------------------------------------------------------------------
	/// <summary>
	/// 対戦ボタン上のマスクエフェクトを生成
	/// </summary>
	GameObject CreateMatchButtonEffect( GameObject overlayObj = null) {
			
		if( overlayObj == null) {
			// Overlay at depth -20 over the next button, tinted yellow at 0.4 alpha.
			overlayObj = mRealtimeMatchScene.CreateColorOverlay( mButtonAlias.ButtonNext.gameObject, -20, false, 0.3f);
			overlayObj.renderer.material.color = new Color( 1.0f, 1.0f, 0.0f, 0.4f);
			BoxCollider collider = overlayObj.GetComponent<BoxCollider>();
			// The overlay's collider is disabled so it does not catch touches meant for the button
			// below.
			collider.enabled = false;
		}

		// すでにコンポーネントがあったら演出を行わない（２位以上決定後など）
		if( overlayObj.GetComponent<iTween>() == null) {
			iTween.ColorTo( overlayObj,
								iTween.Hash(
								"a",		0.0f,
								"time",		0.3f,
								"loopType",	iTween.LoopType.pingPong));
		}

		return overlayObj;
	}
	
	//------------------------------------------------------------------------
	/// <summary>
	/// 対戦ボタン上のマスクエフェクトをアクティブ化
	/// </summary>
	void SetActiveMatchButtonEffect( bool isActive) {
		// Does nothing until CreateMatchButtonEffect has made the overlay.
		if( mMatchButtonEffect != null) {
			mMatchButtonEffect.SetActive( isActive);
		}
	}
	
	//------------------------------------------------------------------------
	/// <summary>
	/// プロローグ開始
	/// </summary>
	/// <param name="startWaitFrame">呼び出し延期フレーム数</param>
	IEnumerator StartProloge( int startWaitFrame) {
		// Buttons stay disabled until the prologue effect's completion enables them again.
		SetButtonEnabledAtMessage( false);
		bool isDoing = true;
		//--- 遅延処理
		mRealtimeMatchScene.WaitToCallback( startWaitFrame / 60f, () => {
			isDoing = false;
		});
		while( isDoing) {
			yield return 0;
		}
		
		yield return new WaitForSeconds( 0.1f);

		// Shown here directly because RefreshTournament skips SetDispStaticLayout while plates are
		// delayed.
		mRtmTournamentGroups.TournamentLines.SetActive( true);
		// 背景の明るいラインもオーバーレイ
		PackedSprite[] lineBgs = mRtmTournamentGroups.mLineBackground.GetComponentsInChildren<PackedSprite>();
		foreach( PackedSprite lineBg in lineBgs) {
			mRealtimeMatchScene.CreateColorOverlay( lineBg.gameObject, -20, true, 0.3f);
		}
		
		yield return new WaitForSeconds( 0.3f);
		for( int i = 0; i < mRealtimeMatchScene.InfoDesc.teamCount; ++i) {
			// Each first-round mask is revealed over 0.6 s, one per team.
			mRtmTournamentGroups.Masks[i].ProgressMask( true, 0.6f);
		}
		
		isDoing = true;
		// The fixed trophy and score background are shown only when the trophy effect ends,
		// completing the static layout.
		mObjectAlias.EmitEffect_Trophy( () => {
			isDoing = false;
			mObjectAlias.FixedTrophy.SetActive( true);
			mObjectAlias.FinalScoreBg.SetActive( true);
		});
		while( isDoing) {
			yield return 0;
		}
		
		// The button setup normally done in REFRESH happens here once the prologue effect ends;
		// with no queued effect, polling restarts through ResetStep.
		mObjectAlias.EmitEffect_Prologue( () => {
			// 対戦相手情報をセット
			bool isExistOpponent = SetOpponentInfo();

			// 表示ボタン設定
			if( SetDisplayButton( mTeamInfoOwnIndex, isExistOpponent) == false) {
				ResetStep();
			}
			
			SetButtonEnabledAtMessage( true);
		});
	}

	//------------------------------------------------------------------------
	/// <summary>
	/// トーナメント組み合わせ情報リストを更新
	/// </summary>
	/// <param name="teamCount">チーム数</param>
	/// <param name="tournamentInfos">トーナメント組み合わせ</param>
	/// <param name="tournamentGroups">トーナメントグループ</param>
	/// <param name="teamPlateGrid">チーム駒</param>
	/// <param name="startWaitFrame">プロローグ開始までの待ちフレーム数</param>
	/// <returns>自分のトーナメント進捗（インデックス）</returns>
	int RefreshTournament( int teamCount, List<TournamentFixture> tournamentInfos, RtmTournamentGroups tournamentGroups, RtmTemaPlateGrid teamPlateGrid, out int startWaitFrame) {
		// アクセス者自身の mTournamentTeamInfos でのインデックス（見つからない場合無効値）
		int ownIndex = -1;	
		startWaitFrame = 0;
		
		int count = tournamentInfos.Count;
		// An empty fixture list leaves the previous slot list and plates untouched and reports no
		// own slot.
		if( count == 0) {
			// そもそも情報が取得できていない場合、その時点で終了
			return ownIndex;
		}

		UserData userData = GameStateManager.UserData.Value;

		// 自分を含め参加者全員の組み合わせを管理 mTournamentTeamInfos は fixture_no とインデックスが等しくなる
		mTournamentTeamInfos.Clear();
		// Every fixture makes one slot, so the slot index equals the fixture index. Null fixtures
		// become null slots, which later code skips.
		for( int i = 0; i < count; ++i) {
			TournamentTeamInfo teamInfo = new TournamentTeamInfo();
			if( tournamentInfos[i] != null) {
				teamInfo.userId = tournamentInfos[i].user_id;
				teamInfo.teamType = (OpponentType) tournamentInfos[i].opponent_type;
				// The own slot needs both the user id and the UserTeam type, so an NPC with the
				// same numeric id is not taken for the user.
				if( userData.id == teamInfo.userId && teamInfo.teamType == OpponentType.UserTeam) {
					ownIndex = i;
				}
				teamInfo.clubName = tournamentInfos[i].club_name;
				teamInfo.clubLevel = tournamentInfos[i].level;
				teamInfo.emblemId = tournamentInfos[i].emblem_id;
				// Empty score strings count as 0; any other text goes through int.Parse.
				teamInfo.userScore = string.IsNullOrEmpty( tournamentInfos[i].user_score) == true ? 0 : int.Parse( tournamentInfos[i].user_score);
				teamInfo.opponentScore = string.IsNullOrEmpty( tournamentInfos[i].opponent_score) == true ? 0 : int.Parse( tournamentInfos[i].opponent_score);
				teamInfo.matchState = tournamentInfos[i].match_state;
				// A missing limit is filled with the server time plus 30 minutes and written back
				// into the fixture, so leftTime below starts at 30:00.
				if( String.IsNullOrEmpty( tournamentInfos[i].limit_time)) {
					tournamentInfos[i].limit_time = (mGotServerTime.AddMinutes( 30)).ToString();
				}
				
				DateTime limitTime = DateTime.Parse( tournamentInfos[i].limit_time);
				teamInfo.leftTime = limitTime - mGotServerTime;
				teamInfo.canReward = tournamentInfos[i].reward_flag > 0;
			} else {
				teamInfo = null;
			}
			mTournamentTeamInfos.Add( teamInfo);
		}
		mObjectAlias.BetItemTotalCount = mRealtimeMatchScene.InfoDesc.BetItemTotalCount;
		// The quick-match award coin display is switched on by the regulation type.
		mObjectAlias.SetQuickMatchAwardCoin( mRealtimeMatchScene.InfoDesc.regulationType == RegulationType.QuickMatch);
		
		if( DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("REALTIME_MATCH_BET_ITEM_ENABLE").intValue == (int)GameConstantData.EventFlagValue.Disable) {
			// ベットアイテム非表示
			GameStateManager.DeactivateChildren( mObjectAlias.mLabelBetItemTotalCount.gameObject, false);
			mObjectAlias.mLabelBetItemTotalCount.gameObject.SetActiveRecursively( false);
		}

		// 残り時間
		SetWaitTimeAtStart( ownIndex);
		
		//--- 現在表示中のメンバーリストを取得しておく
		List<KeyValuePair<int, OpponentType>> beforeUserIds = teamPlateGrid.ValidUserId;
		
		//--- 参加者一覧をチェックして新規プレートを生成
		List<KeyValuePair<int, OpponentType>> afterUserIds = new List<KeyValuePair<int, OpponentType>>();
		// パネル数を達するまではループ
		for( int i = 0; i < teamCount; i++) {
			// Only the first teamCount slots are first-round plates; each is matched against the
			// plates already shown by its (user id, type) pair.
			int userId = mTournamentTeamInfos[i].userId;
			OpponentType teamType = mTournamentTeamInfos[i].teamType;
			
			// 表示リストに参加者がいなかったら、新規プレート生成
			bool isExist = false;
			foreach( KeyValuePair<int, OpponentType> element in beforeUserIds) {
				if( element.Key == userId && element.Value == teamType) {
					isExist = true;
					break;
				}
			}
			if( isExist == false) {
				// プロローグ演出時は少し遅らせて表示する
				if( mRealtimeMatchScene.InfoDesc.isPrologue == true && mTournamentState == TournamentState.InProgress) {
					int cacheIndex = i;	// クロージャで参照するためにコピー
					// startWaitFrame keeps the delay of the last new plate: with all eight plates
					// new it ends at 6 × 7 = 42. A single new plate at index 0 gives 0, which does
					// not count as a prologue.
					startWaitFrame = TEAM_PLATE_ADD_INTERVAL_FRAME * cacheIndex;
					// Each plate is added after its own delay with a fading overlay; the lambda
					// reads cacheIndex, a copy made for this pass of the loop.
					mRealtimeMatchScene.WaitToCallback( startWaitFrame / 60f, () => {
						RtmTemaPlate plate = teamPlateGrid.AddTeam( userId, teamType, mTournamentTeamInfos[cacheIndex].clubName, mTournamentTeamInfos[cacheIndex].clubLevel, mTournamentTeamInfos[cacheIndex].emblemId);
						mRealtimeMatchScene.CreateColorOverlay( plate.gameObject, -20, true, 0.3f);
					});
				} else {
					// Outside the prologue the plate is added at once.
					teamPlateGrid.AddTeam( userId, teamType, mTournamentTeamInfos[i].clubName, mTournamentTeamInfos[i].clubLevel, mTournamentTeamInfos[i].emblemId);
				}
			}
			afterUserIds.Add( new KeyValuePair<int, OpponentType>( userId, teamType));
		}
		
		//--- 表示リストに存在してて参加者リストにいなかったら、プレートを除去
		foreach( KeyValuePair<int, OpponentType> element in beforeUserIds) {
			// Plates whose (id, type) pair is no longer among the first teamCount slots are
			// removed.
			int userId = element.Key;
			OpponentType teamType = element.Value;
			
			// 参加者リストに表示リストの参加者がいなかったら、除去
			bool isExist = false;
			foreach( KeyValuePair<int, OpponentType> element2 in afterUserIds) {
				if( element2.Key == userId && element2.Value == teamType) {
					isExist = true;
					break;
				}
			}
			if( isExist == false) {
				teamPlateGrid.RemoveTeam( userId, teamType);
			}
		}
		
		// トーナメント各グループに詳細情報を登録
		if( startWaitFrame == 0) {
			// Bracket details are drawn only when no plate is delayed. During the prologue,
			// StartProloge shows the lines and a later refresh fills the groups.
			SetDispStaticLayout( true);
			
			RefreshTournamentGropus( tournamentGroups, mTournamentTeamInfos, teamPlateGrid);
		}
		
		return ownIndex;
	}


	//------------------------------------------------------------------------
	/// <summary>
	/// トーナメントグループを更新
	/// </summary>
	/// <param name="tournamentGroups">トーナメントグループ</param>
	/// <param name="teamInfos">トーナメント進捗</param>
	/// <param name="teamPlateGrid">チーム駒</param>
	void RefreshTournamentGropus( RtmTournamentGroups tournamentGroups, List<TournamentTeamInfo> teamInfos, RtmTemaPlateGrid teamPlateGrid) {
		// 上下の境（Total表示→Score表示に切り替えるインデックス）
		int bandTopIndex = (mChampGroupAssign[mRealtimeMatchScene.InfoDesc.teamCount] - 8) * 2;
		
		// bandTopIndex = (champion slot − 8) × 2, which gives 12 for eight teams (slot 14), 8 for
		// four (slot 12) and 0 for two (slot 8). Slots below it get cyan totals and the true score
		// flag; the rest get yellow.
		List<RtmTournamentGroup> groups = tournamentGroups.Groups;
		for( int i = 0; i < groups.Count; ++i) {
			// アンカーを持たないものはスルー
			if( groups[i].IsValid == false) {
				continue;
			}
			// A null slot hides its group's anchor. Groups are indexed like the slot list, so the
			// group list must not be longer than it.
			if( teamInfos[i] == null) {
				groups[i].ActiveAnchor = false;
			} else {
				groups[i].ActiveAnchor = true;

				// 左右逆転すれば同じになってしまうので、秒数表示は固定下位の右側のみ
				bool activeRightTime; // 有効化
				if( (i & 1) == 0) {
					activeRightTime = false;
				} else {
					activeRightTime = groups[i - 1].ActiveLeftTime;
				}
				
				// ユーザの状態による表示
				MatchState state = teamInfos[i].matchState;
				// Each state picks how the group looks. The left-time label is forced on while a
				// match is played; otherwise IsActiveLeftTime decides it from the partner slot.
				switch( state) {
				case MatchState.Waiting://:				// 対戦開始待ち
					groups[i].SetActiveWaiting();
					groups[i].ActiveLeftTime = IsActiveLeftTime( i, teamInfos);
					break;
						
				case MatchState.Playing://:				// 対戦中
					groups[i].SetActiveDoing();
					groups[i].ActiveLeftTime = true;
					break;

				case MatchState.PlayingInRematch://:		// 再戦対戦中
					groups[i].SetActiveDoing2();
					groups[i].ActiveLeftTime = true;
					break;
					
				case MatchState.Ended://:				// 対戦終了
					// In Ended, the current opponent's slot is drawn as waiting and every other
					// slot as done. The NPC id is matched when no opponent user data came back,
					// and the user id otherwise.
					if( mOpponentData == null) {
						// npc 
						if( teamInfos[i].userId == mOpponentNpcId) {
							groups[i].SetActiveWaiting();
						} else {
							groups[i].SetDeactiveDoing();
						}
					} else {
						// 他プレイヤー
						if( teamInfos[i].userId == mOpponentData.user.id) {
							groups[i].SetActiveWaiting();
						} else {
							groups[i].SetDeactiveDoing();
						}
					}
					groups[i].ActiveLeftTime = IsActiveLeftTime( i, teamInfos);
					break;
						
				case MatchState.Quit://:				// 試合辞退
				case MatchState.Lost://:				// 敗退/退場中
					groups[i].SetDeactiveDoing();
					groups[i].ActiveLeftTime = IsActiveLeftTime( i, teamInfos);
					// Quit and lost teams have their plate contrast turned down to 0.4.
					teamPlateGrid.TurnContrast( teamInfos[i].userId, teamInfos[i].teamType, 0.4f);
					break;
						
				case MatchState.Won://:					// 勝退/退場中
					groups[i].SetDeactiveDoing();
					groups[i].ActiveLeftTime = IsActiveLeftTime( i, teamInfos);
					break;
					
				default:
					Debug.LogError("Match State Error!");
					break;
				}

				// 各組みの左右表示
				// ※アイコンで分かるのでスコアはどうでもいい
				groups[i].ActiveWin = groups[i].ActiveLose = false;
				// Odd slots swap the two scores to fit the fixed left/right layout; e.g. slot 3
				// with user score 1 and opponent score 2 is shown as 2 then 1.
				int	currScore		= teamInfos[i].userScore;
				int	oppoScore		= teamInfos[i].opponentScore;
				if( (i & 1) > 0) {
					currScore = teamInfos[i].opponentScore;
					oppoScore = teamInfos[i].userScore;
				}
				groups[i].SetScore( currScore, oppoScore, (i < bandTopIndex), Color.white);
				
				// 上下ゲームトータル
				if( teamInfos[i^1] != null) {
					// The total for slot i adds its own user score to its partner's opponent
					// score; e.g. user 3 in slot 2 plus opponent 1 in slot 3 gives 4.
					int totalScore = teamInfos[i].userScore + teamInfos[i^1].opponentScore;
					groups[i].SetTotalScore( totalScore, (i < bandTopIndex ? Color.cyan : Color.yellow));
					MatchState state2 = teamInfos[i^1].matchState;
					// The total is shown only after the partner has left the Waiting, Playing,
					// Ended and PlayingInRematch states.
					bool isActive = true;
					switch( state2) {
					case MatchState.Waiting:
					case MatchState.Playing:
					case MatchState.Ended:
					case MatchState.PlayingInRematch:
						isActive = false;
						break;
					}
					groups[i].TotalScore.gameObject.SetActive( isActive);
				}
				
				// 個人待ち時間
				RtmLeftTime.SetLeftTime( groups[i].LeftTime, teamInfos[i].leftTime, 0.0f, TextDataManager.Change( "C_REALTIME_MATCH_TIME_LEFT_TIME_CAPTION"));
				
			}	// if( teamInfos[i] == null) else
		}	// for( int i = 0; i < groups.Count; ++i)
	}
	
	//------------------------------------------------------------------------
	/// <summary>
	/// 待ち時間表示判定
	/// </summary>
	/// <param name="index">チーム進捗リストのインデックス</param>
	/// <param name="teamInfos">チーム進捗</param>
	/// <returns></returns>
	bool IsActiveLeftTime( int index, List<TournamentTeamInfo> teamInfos) {
		// 偶数（（プレイヤー）^ 0x00000001 = （左右ペアのもう片方））
		if( (index & 0x00000001) == 1) {
			// Only even slots show the pair's countdown, so the pair does not show it twice.
			return false;
		}
		
		// 対戦チームの状態しだいで演出
		TournamentTeamInfo opponentTeamInfo = teamInfos[index^1];
		// A missing partner shows no countdown.
		if( opponentTeamInfo == null) {
			return false;
		}
		
		// Shown while the partner is still waiting or playing; any other or unlisted state hides
		// it.
		switch( opponentTeamInfo.matchState) {
		case MatchState.Waiting:
		case MatchState.Playing:
		case MatchState.PlayingInRematch:
			return true;
			
		case MatchState.Quit:
		case MatchState.Ended:
		case MatchState.Lost:
		case MatchState.Won:
			return false;
		}
		
		return false;
	}
	
	//------------------------------------------------------------------------
	/// <summary>
	/// 対戦相手情報をマッチ側にセット
	/// </summary>
	bool SetOpponentInfo() {
		// An NPC id of 0 counts as no NPC, so with no opponent user either there is nothing to set
		// and the result is false.
		if( mOpponentData == null && mOpponentNpcId == 0) {
			return false;
		} else {
			RealtimeMatchScene.InfoDescription info = mRealtimeMatchScene.InfoDesc;
			// Opponent user data wins over an NPC id when both came back.
			info.opponentType = (mOpponentData != null) ? OpponentType.UserTeam : OpponentType.NpcTeam;
			if( info.opponentType == OpponentType.UserTeam) {
				info.opponentUser = mOpponentData;
				info.opponentNpc = null;
				info.npcFormationId = 0;
			} else {
				info.opponentUser = null;
				LeagueNpcMatchData npcMatchData = DataBase.ManagerBase<LeagueNpcMatchDataManager, LeagueNpcMatchData>.Get( mOpponentNpcId);
				if( npcMatchData == null) {
					// An unknown NPC id falls back to the NPC match entry with id 1.
					npcMatchData = DataBase.ManagerBase<LeagueNpcMatchDataManager, LeagueNpcMatchData>.Get( 1);
				}
				info.opponentNpc = DataBase.ManagerBase<NpcClubDataManager, NpcClubData>.Get( npcMatchData.npc_club_id);
				// リーグサーバは 1, 2, 3 で送ってくる
				info.npcFormationId = npcMatchData.formation_id - 1;
			}
		}
		
		return true;
	}
	
	//------------------------------------------------------------------------
	/// <summary>
	/// 個人待ち時間更新
	/// </summary>
	void UpdateGropusLeftTime() {
		// トーナメントそのものの状態が終了なら、残り時間は無し（と思われる）
		if( mTournamentState == TournamentState.Ended) {
			return;
		}
		
		List<RtmTournamentGroup> groups = mRtmTournamentGroups.Groups;
		// Runs only when the slot and group counts match, that is after a refresh for the current
		// bracket view. The lap time since the last successful response is subtracted from each
		// stored leftTime.
		if( mTournamentTeamInfos.Count > 0 && mTournamentTeamInfos.Count == groups.Count) {
			float lapTime = StopWatch.LapTime( RealtimeMatchScene.SW_ID_REALTIME_MATCH, true);
			for( int i = 0; i < groups.Count; ++i) {
				// アンカーを持たないものはスルー
				if( groups[i].IsValid == false) {
					continue;
				}
				
				if( mTournamentTeamInfos[i] == null) {
					continue;
				}
				RtmLeftTime.SetLeftTime( groups[i].LeftTime, mTournamentTeamInfos[i].leftTime, lapTime, TextDataManager.Change( "C_REALTIME_MATCH_TIME_LEFT_TIME_CAPTION"));
				// マッチ情報にセットして、次のマッチシーンで使う
				if( i == mTeamInfoOwnIndex) {
					// Stored every frame, for the own slot only.
					mRealtimeMatchScene.InfoDesc.fixedLeftTime = mTournamentTeamInfos[i].leftTime;
				}
			}
		}
	}
	
	//------------------------------------------------------------------------
	/// <summary>
	/// 開始時の残り待ち時間をセット
	/// </summary>
	void SetWaitTimeAtStart( int ownIndex) {
		// Zero means no countdown; any case below that assigns nothing leaves it at zero.
		TimeSpan leftTime = TimeSpan.Zero;
		
		// トーナメントの状態が終了している場合、ライン減算しない
		if( mTournamentState == TournamentState.Ended) {
			ownIndex = -1;
		}
		
		// 負けていたら減算しない
		if( ownIndex >= 0 && mTournamentTeamInfos[ownIndex].matchState == MatchState.Lost) {
			ownIndex = -1;
		}
		
		// チャンピオンだったら減算しない
		if( ownIndex == mChampGroupAssign[mRealtimeMatchScene.InfoDesc.teamCount]) {
			ownIndex = -1;	
		}
		
		// Slots 0-7 use their own time.
		if( ownIndex >= 0 && ownIndex <= 7) {
			// 未戦（待ち）
			leftTime = mTournamentTeamInfos[ownIndex].leftTime;
		} else if( ownIndex >= 8 && ownIndex <= 11) {
			// 戦況
			int ownIndex2 = ownIndex ^ 0x00000001;
			// With no partner yet in slots 8-11, the time comes from the first-round slot that
			// feeds the partner: own 8 has partner 9, and (9 − 8) × 2 = 2, so slot 2's time is
			// used.
			if( mTournamentTeamInfos[ownIndex2] != null) {
				// 右にライバルが居る --- 自分の残り時間
				leftTime = mTournamentTeamInfos[ownIndex].leftTime;
			} else {
				// 居ない場合 --- その前のラウンドの残り時間
				ownIndex2 = ((ownIndex2 - 8) * 2);
				leftTime = mTournamentTeamInfos[ownIndex2].leftTime;
			}
		} else if( ownIndex >= 12 && ownIndex <= 13) {
			// 戦況
			int ownIndex2 = ownIndex ^ 0x00000001;
			// Slots 12-13 step back up to two rounds: own 12 has partner 13, then slot (13 − 8) ×
			// 2 = 10, and if that is empty, slot (10 − 8) × 2 = 4, with the longer of slots 4 and
			// 6 taken.
			if( mTournamentTeamInfos[ownIndex2] != null) {
				// 右にライバルが居る --- 自分の残り時間
				leftTime = mTournamentTeamInfos[ownIndex].leftTime;
			} else {	
				// 居ない場合 --- その前のラウンドの残り時間
				ownIndex2 = ((ownIndex2 - 8) * 2);
				if( mTournamentTeamInfos[ownIndex2] != null) {
					// 右にライバルが居る --- 自分の残り時間
					leftTime = mTournamentTeamInfos[ownIndex2].leftTime;
				} else {	
					// 居ない場合 --- その前のラウンドの左右の長い方
					ownIndex2 = ((ownIndex2 - 8) * 2);
					if( mTournamentTeamInfos[ownIndex2].leftTime < mTournamentTeamInfos[ownIndex2 + 2].leftTime) {
						ownIndex2 +=2;
					}
					leftTime = mTournamentTeamInfos[ownIndex2].leftTime;
				}
			}
		}

		bool isActive = false;
		// A non-zero wait starts the shared countdown with the current lap time; the background is
		// shown only together with it.
		if( leftTime.Equals( TimeSpan.Zero)) {
			mRtmLeftTime.gameObject.SetActive( false);
		} else {
			mRtmLeftTime.Startup( leftTime, StopWatch.LapTime( RealtimeMatchScene.SW_ID_REALTIME_MATCH, true), TextDataManager.Change( "C_REALTIME_MATCH_TIME_WAIT_TIME_CAPTION"));
			isActive = true;
		}
		mObjectAlias.LeftTimeBg.SetActive( isActive);
	}
	
	//------------------------------------------------------------------------
	/// <summary>
	/// トーナメント線を登場
	/// </summary>
	/// <param name="isNoAnim">アニメなし</param>
	void ProgressTournamentLine( bool isNoAnim = false) {
		// Goes no further than the shorter of the mask and slot lists, skipping null slots and
		// missing masks.
		for( int i = 0, maxcount = Math.Min( mRtmTournamentGroups.Masks.Count, mTournamentTeamInfos.Count); i < maxcount; ++i) {
			TournamentTeamInfo teamInfo = mTournamentTeamInfos[i];
			if( teamInfo == null) {
				continue;
			}
			
			RtmTournamentLineMask mask = mRtmTournamentGroups.Masks[i];
			if( mask == null) {
				continue;
			}
			
			// Only the champion slot triggers the trophy effect when its line finishes.
			bool isWinning = ( i == mChampGroupAssign[mRealtimeMatchScene.InfoDesc.teamCount]);
			// ------ ゲーム１周目 0 〜 7
			// １周目はすべて表示する
			if( i >= 0 && i <= 7) {
				// First-round lines are always shown at once.
				mask.ProgressMask( true, 0.0f);
				
			// ------ ゲーム２周目 8 〜 11
			} else if( i >= 8 && i <= 11) {
				// prevIndex = (i − 8) × 2 is the upper feeder slot: 9 gives 2, 12 gives 8 and 14
				// gives 12.
				int prevIndex = (i - 8) * 2;
				
				ProgressMasks( mask, teamInfo, prevIndex, isWinning, isNoAnim);
			
			// ゲーム３周目 12 〜 13
			} else if( i >= 12 && i <= 13) {
				int prevIndex = (i - 8) * 2;
				
				ProgressMasks( mask, teamInfo, prevIndex, isWinning, isNoAnim);
			
			} else if( i == 14) {
				int prevIndex = (i - 8) * 2;
				
				ProgressMasks( mask, teamInfo, prevIndex, isWinning, isNoAnim);
			}
		}
	}

	//------------------------------------------------------------------------
	/// <summary>
	/// トーナメントマスク進行
	/// </summary>
	/// <param name="mask">マスク</param>
	/// <param name="teamInfo">チーム情報</param>
	/// <param name="prevIndex">前戦のチーム情報リストインデックス</param>
	/// <param name="isNoAnim">アニメなし</param>
	void ProgressMasks( RtmTournamentLineMask mask, TournamentTeamInfo teamInfo, int prevIndex, bool isWinning, bool isNoAnim) {
		bool isUpMask = false;	// 単純比較だと「前戦の方が空白だから進まないよ」があり得る
		// The line grows from the upper feeder when this slot's team is the one in prevIndex, and
		// from the lower feeder otherwise; the team is compared, not just the slot.
		if( teamInfo.userId == mTournamentTeamInfos[prevIndex].userId && teamInfo.teamType == mTournamentTeamInfos[prevIndex].teamType) {
			isUpMask = true;
		}

		switch( teamInfo.matchState) {
		//--- マスクは進行しない（なにもしない）
		case MatchState.Playing:				// 対戦中
		case MatchState.Quit:					// 試合辞退
		case MatchState.Lost:					// 敗退
		case MatchState.PlayingInRematch:		// 再戦対戦中
			// These states set the mask at once, with no animation to wait for.
			mask.ProgressMask( isUpMask, 0.0f);
			break;
			
		//--- マスクは進行する
		case MatchState.Waiting:				// 対戦開始待ち

		case MatchState.Ended:					// 対戦終了
			// With isNoAnim, as on the lose path, Waiting and Ended slots are left alone for the
			// animated pass queued after the lose effect.
			if( isNoAnim == false) {
				ProgressMaskToEffect( mask, isUpMask, isWinning);
			}
			break;
			
		case MatchState.Won:					// 勝退/退場中
			// A won non-champion slot is set at once; the champion slot animates and brings the
			// trophy.
			if( isWinning == false) {
				mask.ProgressMask( isUpMask, 0.0f);
			} else {
				if( isNoAnim == false) {
					ProgressMaskToEffect( mask, isUpMask, isWinning);
				}
			}
			break;
		}
	}

	//------------------------------------------------------------------------
	/// <summary>
	/// トーナメントマスク進行演出
	/// </summary>
	/// <param name="mask">マスク</param>
	/// <param name="isUpMask">上のマスクならtrue</param>
	void ProgressMaskToEffect( RtmTournamentLineMask mask, bool isUpMask, bool isWinning) {
		// 演出速度
		float duration = 0.2f;
		// 結果表示中は演出なし
		if( mRealtimeMatchScene.InfoDesc.isTournamentResultMode) {
			// In result mode the line snaps into place (duration 0), and the trophy and the
			// tournament-over flag are skipped.
			duration = 0.0f;
			isWinning = false;
		}
		// Set before starting, so DO_EFFECT and CoProgressTournamentLine wait for it.
		mIsTournamentLineMoving = true;
		bool ret = mask.ProgressMask( isUpMask, duration, () => {
			if( isWinning) {
				// トロフィー
				mObjectAlias.EmitEffect_TrophyAdd( () => {
					mIsTournamentLineMoving = false;
					// The only place that raises mIsTournamentOver, which BEFORE_FINISH waits for.
					mIsTournamentOver = true;
				});
				
			} else {
				mIsTournamentLineMoving = false;
			}
		});
		if( ret == false) {
			// A false return is taken to mean no animation started, so the flag is cleared at once
			// instead of waiting for the callback.
			mIsTournamentLineMoving = false;
		}
	}

	//------------------------------------------------------------------------
	/// <summary>
	/// チャンピオンのチーム情報を取得
	/// </summary>
	/// <returns>チャンピオンのチーム情報</returns>
	TournamentTeamInfo GetChampTeam() {
		int champIndex = mChampGroupAssign[mRealtimeMatchScene.InfoDesc.teamCount];
		// Returns null while the slot list is shorter than the champion index, e.g. before the
		// first response.
		if( mTournamentTeamInfos.Count > champIndex) {
			return mTournamentTeamInfos[champIndex];
		}
		return null;
	}
	
	//------------------------------------------------------------------------
	/// <summary>
	/// 最終戦のフェーズを取得
	/// </summary>
	/// <returns>フェーズ番号</returns>
	int GetFinalPhase() {
		// Same 2, 4 or 8 key rule as mChampGroupAssign.
		return mFinalPhaseAssign[mRealtimeMatchScene.InfoDesc.teamCount];
	}
	
	//------------------------------------------------------------------------
	/// <summary>
	/// 結果処理開始
	/// </summary>
	void ResultTournament() {
		// 真偽値は使ったら元に戻しておくこと
		if( GameResult.isVictory) {
			// The flag is cleared before the dialog, so a later Setup takes the normal request
			// path.
			GameResult.isVictory = false;
			
			// 結果表示後は再ログイン
			GameStateManager.SetRealtimeMatchRoomSessionId( null);
			
			TournamentTeamInfo champTeam = GetChampTeam();
			RtmWinnerDialog win = RtmWinnerDialog.Show( this.mObjectAlias.WinnerDialogPrefab, mTeamPlateGrid.gameObject.transform.parent.gameObject, champTeam.clubName, champTeam.emblemId, () => {
				// コインがもらえるクイックマッチだったら、コインの表示
				bool isCoine = TestAndShowQuickMatchAwardDialog( null);
				// ベットアイテム数が 0 個はできない
				if( isCoine == false && mRealtimeMatchScene.InfoDesc.betItemCount > 0) {
					// ベットアイテム獲得ダイアログ
					ItemData item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get( RealtimeMatchScene.BetItemID);
					// The bet item award dialog appears only when no coin dialog was shown and at
					// least one bet item was staked.
					string message = TextDataManager.Change( "C_REALTIME_MATCH_TOURNAMENT_GET_ITEM");
					DialogManager.Instance.CallAppliDialog( message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null, 0f);
				}
			}, true);
			mRealtimeMatchScene.CreateColorOverlay( win.Window, -20, true, 0.3f);
		}
	}

	//------------------------------------------------------------------------
	/// <summary>
	/// トーナメント終了
	/// </summary>
	void EndTournament() {
		// On the winner path the buttons stay disabled until StartVictoryAction has loaded the
		// team; on the other path the dialog's close enables them again.
		SetButtonEnabledAtMessage( false);
		
		// サーバーから受け取った情報から勝者を編集
		TournamentTeamInfo champTeam = GetChampTeam();
		UserData userData = GameStateManager.UserData.Value;
		// 自分が勝者
		if( champTeam.userId == userData.id && champTeam.teamType == OpponentType.UserTeam) {
			// 勝利演出
			RealtimeMatchScene.WinTeamName = champTeam.clubName;
			// The winner and room names are kept in static fields so they outlive this scene when
			// LeaguePromotion is loaded.
			RealtimeMatchScene.WinRoomName = mRealtimeMatchScene.InfoDesc.roomName;
			StartCoroutine( StartVictoryAction());
			
		// 自分が敗者
		} else {
			// 結果表示後は再ログイン
			GameStateManager.SetRealtimeMatchRoomSessionId( null);
			
			RtmWinnerDialog win = RtmWinnerDialog.Show( this.mObjectAlias.WinnerDialogPrefab, mTeamPlateGrid.gameObject.transform.parent.gameObject, champTeam.clubName, champTeam.emblemId, () => {
				
				TestAndShowQuickMatchAwardDialog( null);
				SetButtonEnabledAtMessage( true);
			}, true);
			mRealtimeMatchScene.CreateColorOverlay( win.Window, -20, true, 0.3f);
		}
	}

	//------------------------------------------------------------------------
	/// <summary>
	/// クイックマッチで参加者だったら賞金を渡す情報を発表
	/// </summary>
	/// <param name="dialogCallback">賞金を渡した後のコールバック</param>
	/// <returns>true ダイアログ表示が行われた</returns>
	bool TestAndShowQuickMatchAwardDialog( System.Action dialogCallback) {
		// 通常のクイックマッチ
		if( mRealtimeMatchScene.InfoDesc.regulationType != RegulationType.QuickMatch) {
			return false;
		}
		
		// 負け、もしくはその他
		if( mTeamInfoOwnIndex >= 0) {
			// A known own slot must carry the reward flag; with no own slot, or a null slot, this
			// check is skipped.
			TournamentTeamInfo team = mTournamentTeamInfos[mTeamInfoOwnIndex];
			if( team != null && team.canReward == false) {
				return false;
			}
		}

		// 未入場者
		RealtimeMatchBetItemsData item = RealtimeMatchBetItemsDataManager.GetBetItemDataFromBetItemCnt( RegulationType.QuickMatch, 0);
		// The participant award comes from the quick-match bet item row for count 0; a missing row
		// or zero coins shows nothing.
		if( item == null || item.award_coin_participant == 0) {
			return false;
		}
			
		// コイン獲得の文言ダイアログ
		string message = TextDataManager.Change( "C_REALTIME_MATCH_TOURNAMENT_GET_COIN");
		DialogManager.Instance.CallAppliDialog( message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, (dialog, result) => {
			if( dialogCallback != null) {
				dialogCallback();
			}
		});
		// True means the dialog was opened; dialogCallback runs only after OK.
		return true;
	}

	//------------------------------------------------------------------------
	/// <summary>
	/// 優勝演出
	/// </summary>
	/// <returns>The victory action.</returns>
	IEnumerator StartVictoryAction() {
		// The network-access count raised here is lowered after the level load call at the end.
		DialogManager.Instance.AddNetworkAccess();
		RtmPanelMatch match = mRealtimeMatchScene.GetComponentInChildren<RtmPanelMatch>();
		GameObject theGameObj = Instantiate( match.mTheGamePrefab, Vector3.zero, Quaternion.identity) as GameObject;
		TheGame theGame = theGameObj.GetComponent<TheGame>();
		theGame.stadiumID			= 1;
		theGame.matchType			= TheGame.MatchType.RealtimeMatch;
		
		// Read by Setup and ResultTournament when the panel is brought in again, to show the
		// winner dialog.
		GameResult.isVictory = true;
		
		//--- 読み込み中からにしておきたい
		yield return StartCoroutine( RepresentationGameScene.LoadPlayerTeam( this, new PlayerAvatar.AvatarInfomation(), new PlayerAvatarInfomation()));
		
		SetButtonEnabledAtMessage( true);
		// The player team is loaded before the switch to LeaguePromotion.
		Application.LoadLevel( "LeaguePromotion");
		
		DialogManager.Instance.SubNetworkAccess();
	}

	//------------------------------------------------------------------------
	/// <summary>
	/// メッセージ：大会情報を取得する
	/// </summary>
	/// <returns>true：　送信キックした</returns>
	bool MsgGetTournamentInfo( System.Action<bool, bool> callback) {
		// Cleared on every call, so only the response that sets it raises the warning.
		mIsTimeOver = false;
		
		if (DialogManager.Instance.IsModal == true) {
			// Returns without sending while a modal dialog is shown.
			return false;
		}
		// Buttons are locked until the response arrives.
		SetButtonEnabledAtMessage( false);
		// 大会組み合わせ情報取得
		Network.Message request = new MessageGetRealtimeMatchTournamentInfo( (message) => {
			MessageGetRealtimeMatchTournamentInfo realMessage = ( MessageGetRealtimeMatchTournamentInfo) message;
			// 成功
			bool isSuccess = realMessage.IsSuccess;
			SetButtonEnabledAtMessage( true);
			// 大会時間外
			bool isTimeOver = (realMessage.ResultCode == MessageGetRealtimeMatchTournamentInfo.Result.ErrorCupNotOpen);
			// A cup-not-open result is handled like success: its data is applied and the callback
			// reports success.
			if( isTimeOver || isSuccess) {
				mGotServerTime = realMessage.ServerTime;
				mTournamentState = realMessage.Response.tournament_state;
				// The previous phase is kept before it is overwritten; SetDisplayButton uses the
				// pair to spot a new round.
				mPrevPhase = mCurrentPhase;
				mCurrentPhase = realMessage.Response.current_phase;
				mOpponentData = realMessage.Response.current_opponent_user;
				// A null npc id becomes 0, which means no NPC opponent.
				mOpponentNpcId = realMessage.Response.npc_id ?? 0;
				mIsRematch = realMessage.Response.is_rematch == 1;
				GameStateManager.IsRealtimeMatchRematch = mIsRematch;
				
				mRealtimeMatchScene.SetTournamentInfos( realMessage.Response.realtime_match_tournament_info);
				
				// リーチャブル時間切れ
				if( isTimeOver) {
					// mIsTimeOverDone limits the warning to the first such response after Setup.
					if( mIsTimeOverDone == false) {
						mIsTimeOver = true;
						mIsTimeOverDone = true;
					}
					isSuccess = true;	// 時刻オーバーを書き換える
				}
				mObjectAlias.mLabelRoomHash.Text = realMessage.Response.TruncatedRoomHashValue();
			
			// トーナメントが見つからない
			} else if( realMessage.ResultCode == MessageGetRealtimeMatchTournamentInfo.Result.ErrorTournamentNotFound) {
				DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_TOURNAMENT_BROKEN_MESSAGE"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (dialog, result) => {
					mRealtimeMatchScene.BringIn(RealtimeMatchScene.PanelId.Panel_Top);
				});
				GameStateManager.SetRealtimeMatchRoomSessionId(null);
				// Reported as success after the broken-tournament dialog, so the caller does not
				// treat it as a network failure.
				isSuccess = true;
			}
			callback(isSuccess, false);
			return isSuccess;
		}, (message, error, status) => {
			// 通信エラー
			return mRealtimeMatchScene.ConnectErrorHandler(message, error, callback );
		}, mRealtimeMatchScene.InfoDesc.roomSessionId);
		request.Send();
		return true;
	}
	
	//------------------------------------------------------------------------
	/// <summary>
	/// メッセージ：辞退
	/// </summary>
	void MsgGiveup( System.Action<bool, bool> callback) {
		
		// Leaves the room named by the scene's session id; both the success and the error path
		// report through callback.
		Network.Message request = new MessageLeaveRealtimeMatchRoom( (message) => {
			MessageLeaveRealtimeMatchRoom realMessage = (MessageLeaveRealtimeMatchRoom) message;
			callback(realMessage.IsSuccess, false);
			return realMessage.IsSuccess;	// ※呼び出し先では戻り値を利用してないから念のため
		}, (message, error, status) => {
			// 通信エラー
			return mRealtimeMatchScene.ConnectErrorHandler(message, error, callback );
		}, mRealtimeMatchScene.InfoDesc.roomSessionId);
		request.Send();
	}
	
	
	//------------------------------------------------------------------------
	/// <summary>
	/// メッセージ処理中にボタン連打ができない（モーダル的な）
	/// </summary>
	/// <param name="isEnabled">ボタンの状態</param>
	void SetButtonEnabledAtMessage( bool isEnabled) {
		// Locks this panel's buttons, whose IsEnabled every click handler checks, and the status
		// bar's buttons.
		mButtonAlias.IsEnabled = isEnabled;
		GameStatusBar.Instance.IsButtonEnabled = isEnabled;
	}

	
	//---ユーザー操作ボタン-----

	//------------------------------------------------------------------------
	/// <summary>
	/// （ボタン入力）終了時：ルームセッションが無ければトップパネルへ、それ以外はトップシーンへ
	/// </summary>
	public void OnClickBack() {
		if( mButtonAlias.IsEnabled == false) {
			return;
		}
		
		// ルームセッションが失われていたらトップパネルに戻る
		if( mRealtimeMatchScene.InfoDesc.roomSessionId == null) {
			// Without a room session the user team is fetched first; the info is reset and the top
			// panel shown only if that fetch succeeds.
			mRealtimeMatchScene.MsgGetUserTeam( (isSuccess) => {
				if( isSuccess) {
					mRealtimeMatchScene.InitializeInfoDescription();
					mRealtimeMatchScene.BringIn( RealtimeMatchScene.PanelId.Panel_Top);
				}
			});
		} else {
			// Polling stops before the app leaves for the top scene.
			mStep = Step.SLEEP;
			GameStateManager.GotoScene( GameScene.Top, false);
		}
	}

	//------------------------------------------------------------------------
	/// <summary>
	/// （ボタン入力）次へ（次パネルへ）
	/// </summary>
	public void OnClickNext() {
		if( mButtonAlias.IsEnabled == false) {
			return;
		}

		if( mRtmTournamentGroups != null) {
			// The bracket view is destroyed and its field nulled; Setup builds a new one when this
			// panel comes back.
			Destroy( mRtmTournamentGroups.gameObject);
			mRtmTournamentGroups = null;
		}
		
		// SLEEP keeps Update from polling while the match panel is shown.
		mStep = Step.SLEEP;
		mRealtimeMatchScene.BringIn( RealtimeMatchScene.PanelId.Panel_Match);
	}
	
	//------------------------------------------------------------------------
	/// <summary>
	/// （ボタン入力）編成
	/// </summary>
	public void OnClickTeam() {
		if( mButtonAlias.IsEnabled == false) {
			return;
		}

		// Polling stops, and the flags below tell the deck edit scene it was opened from a
		// real-time match before the Blank level is loaded.
		mStep = Step.SLEEP;
		
		// リアルタイム対戦遷移フラグ
		GameStateManager.IsRealtimeMatchDeck = true;
		GameStateManager.IsRealtimeMatchDeckRegulationCheck = true;
		GameStateManager.IsRealtimeMatchDeckShowRemainTime = true;
		GameStateManager.IsRealtimeMatchTeamEdit = true;
		//フラグを受け渡しして Blank に飛ぶ
		GameStateManager.LoadLevelAndEffect("Blank");
	}
	
	//------------------------------------------------------------------------
	/// <summary>
	/// （ボタン入力）辞退
	/// </summary>
	public void OnClickGiveup() {
		if( mButtonAlias.IsEnabled == false) {
			return;
		}

		// Polling pauses while the dialog or request is pending; ResetStep resumes it on No, or
		// when a leave request fails after an error dialog.
		mStep = Step.SLEEP;

		// 試合終了後にボタンを押したら棄権も何もない終了するのみ
		if( mTournamentState == TournamentState.Ended) {
			// After the tournament has ended no leave request is sent; only the stored session is
			// cleared.
			GameStateManager.SetRealtimeMatchRoomSessionId( null);
			
			//--- トップルームパネルへ --------
			mRealtimeMatchScene.MsgGetUserTeam( (isSuccess) => {
				if( isSuccess) {
					mRealtimeMatchScene.InitializeInfoDescription();
					mRealtimeMatchScene.BringIn( RealtimeMatchScene.PanelId.Panel_Top);
				}
			});
				
		} else {
			string message	= TextDataManager.Change( "C_REALTIME_MATCH_TOURNAMENT_EXIT_WARNING");
			DialogManager.Instance.CallAppliDialog( message, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, (dialog, result) => {
				if( result == (int)SystemDialog.ButtonType.Yes) {
					MsgGiveup((isSuccess, isAfterDialog) => {
						if( isSuccess) {
							mRealtimeMatchScene.InitializeInfoDescription();
							GameStateManager.SetRealtimeMatchRoomSessionId( null);
							GameStateManager.GotoScene( GameScene.Top, false);
							
						} else if (isAfterDialog) {
							ResetStep ();
						}
					});
				} else {
					ResetStep ();
				}
			}, 0.0f);
		}
	}
}
