/*
 * Drives the room-waiting panel of a realtime match. It polls the server for room details on a
 * timer, redraws the team plates from the entries it gets back, and reacts when the tournament
 * starts, is broken down or has ended. A Step state machine in Update controls the polling. Every
 * network request or dialog parks the machine in SLEEP, and only that request's callback or the
 * dialog's close handler moves it on again, usually through ResetStep. MsgGetRoomInfo writes the
 * shared fields (mRoomEntries, mTournamentState, mRoomType) and the scene's InfoDesc. RefreshTeam
 * and the button handlers read them afterwards. Flags set in MsgStartTournament are read back in
 * StartTournament's callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BfbNetwork = Miladex.Bfb.Network;

public class RtmPanelRoom : MonoBehaviour
{
	public UIPanel mPanel;
	public RtmTemaPlateGrid mTeamPlateGrid;
	public RtmLabelAliasRoom mLabelAlias;
	public RtmButtonAliasRoom mButtonAlias;

	/// <summary>
	/// Found on the parent object in Awake. Every method assumes it is non-null and reads or writes
	/// its InfoDesc.
	/// </summary>
	private RealtimeMatchScene mRealtimeMatchScene;

	private float mRefreshPastTime;
	/// <summary>
	/// Seconds between polls, read from a game constant. Update adds Time.deltaTime until this is
	/// reached, so a value of 5 at 60 fps polls about every 300 frames.
	/// </summary>
	private float mRefreshFrequency;

	private BfbNetwork.RoomType mRoomType = BfbNetwork.RoomType.Standard;
	/// <summary>
	/// Always holds the eight fixed room positions after a successful poll. Empty positions may be
	/// null, so every reader checks for null.
	/// </summary>
	private List<BfbNetwork.RoomEntry> mRoomEntries = new List<BfbNetwork.RoomEntry>();
	private RtmLeftTime mRtmLeftTime;

	// リフレッシュで部屋有効時間を監視し、タイムアップのフラグを立てる。
	private bool mIsTimeOut;
	/// <summary>
	/// Set by MsgStartTournament when the server rejects a team's regulation. Read by
	/// StartTournament and FORCE_EXIT.
	/// </summary>
	private bool mIsInvalidRegulation;
	private bool mIsLessTeamCount;

	/// <summary>
	/// Last-known privacy flag and regulation type, kept only while the room is neither broken down
	/// nor ended. They decide whether leaving returns to the room browser or to the top panel.
	/// </summary>
	private int isPrivate;
	private BfbNetwork.RegulationType regulationType;

	/// <summary>
	/// IDOL waits out the poll interval, REFRESH_START sends a poll, REFRESH applies its result,
	/// SLEEP does nothing, and FORCE_EXIT leaves the room. The field starts at IDOL because that is
	/// the first enum value.
	/// </summary>
	private enum Step
	{
		IDOL,
		REFRESH_START,
		REFRESH,
		SLEEP,
		FORCE_EXIT,
	}
	private Step mStep;

	/// <summary>
	/// Maps each entry's regulation state to a text key and plate colour. A state missing from this
	/// map leaves the plate's state label as it was.
	/// </summary>
	private Dictionary<BfbNetwork.RegulationState, KeyValuePair<string, Color>> mRegulationStateAssign = new Dictionary<BfbNetwork.RegulationState, KeyValuePair<string, Color>>()
	{
		{ BfbNetwork.RegulationState.Untouched, new KeyValuePair<string, Color>("C_REALTIME_MATCH_ROOM_REGULATION_NG"	, Color.red		) },
		{ BfbNetwork.RegulationState.TeamingUp, new KeyValuePair<string, Color>("C_REALTIME_MATCH_ROOM_REGULATION_DO"	, Color.yellow	) },
		{ BfbNetwork.RegulationState.Ready,	 new KeyValuePair<string, Color>("C_REALTIME_MATCH_ROOM_REGULATION_OK"	, Color.green	) },
	};

	/// <summary>
	/// Written only by MsgGetRoomInfo. REFRESH compares it against InProgress, BrokenDown and Ended
	/// to choose a dialog.
	/// </summary>
	private BfbNetwork.TournamentState mTournamentState;

	// 部屋の有効時間
	private TimeSpan mRoomLifeTime;

	public const int TruncatedRoomHashValueLength = 7;

	void Awake()
	{
		// The panel must be a child of the RealtimeMatchScene object; otherwise this returns null
		// and everything below fails.
		mRealtimeMatchScene = transform.parent.gameObject.GetComponent<RealtimeMatchScene>();
		// Setup runs each time the scene brings this panel in, not in Start, so a re-entered room
		// is rebuilt from fresh InfoDesc data.
		mRealtimeMatchScene.SetBringCallback(RealtimeMatchScene.PanelId.Panel_Room, panel =>
		{
			mRealtimeMatchScene.SetBgEffectActive(true);
			Setup();
		});

		mRefreshFrequency = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("REALTIME_MATCH_ROOM_REFRESH_FREQUENCY").floatValue;

		// The timeout callback marks the room timed out only for quick-match or non-private rooms,
		// and the flag then blocks OnClickNext.
		mRtmLeftTime = RtmLeftTime.Create(mLabelAlias.RtmLeftTimePrefab, mLabelAlias.LeftTimeAnchor, Color.magenta, Label.Align.Right, () =>
		{
			if (mRealtimeMatchScene.InfoDesc.regulationType == BfbNetwork.RegulationType.QuickMatch || 
				mRealtimeMatchScene.InfoDesc.isPrivate == 0)
			{
				mIsTimeOut = true;	// タイムアップ時に行いたい処理もここにかく
			}
		});

		// CMS配信によるアイテム対戦可否フラグで
		// アイテムベット対戦が可能か取得する。
		if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("REALTIME_MATCH_BET_ITEM_ENABLE").intValue == 1)
		{
			// Runs only when the constant is exactly 1. Setup hides the same icon when it is 0.
			mButtonAlias.SetupBetItemIcon(mTeamPlateGrid.mTeamPlateMat, RealtimeMatchScene.BetItemID);
		}

		GameConstantData GcdCommunityEnableLobi = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("COMMUNITY_ENABLE_LOBI");
		// A missing constant keeps the button. Only an explicit 0 deletes it.
		if (GcdCommunityEnableLobi != null && GcdCommunityEnableLobi.intValue == 0)
		{
			mButtonAlias.DeleteLobiButton();
		}
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// While another panel is current the whole machine freezes, including the poll timer.
		if (!mRealtimeMatchScene.IsCurrentPanel(mPanel))
		{
			return;
		}

		switch (mStep)
		{
		case Step.IDOL:
			mRefreshPastTime += Time.deltaTime;
			if (mRefreshPastTime >= mRefreshFrequency)
			{
				mRefreshPastTime = 0;
				// The timer restarts from zero rather than carrying over the extra time, so polls
				// drift slightly later than the interval.
				mStep = Step.REFRESH_START;
			}
			break;
		case Step.REFRESH_START:
			{
				DialogManager dlgMgr = DialogManager.Instance;
				// Stays in REFRESH_START while a modal dialog is up, retrying on the next frame.
				if (dlgMgr.IsModal)
				{
					break;
				}
				// On success the stopwatch is restarted so RefreshTeam can subtract the time
				// elapsed since this poll from mRoomLifeTime.
				MsgGetRoomInfo((isSuccess, isAfterDialog) =>
				{
					if (isSuccess)
					{
						// ServerTimeから部屋の有効時間を計算して、タイマー計測開始
						StopWatch.Start(RealtimeMatchScene.SW_ID_REALTIME_MATCH);
						mStep = Step.REFRESH;

						RealtimeMatchScene.InfoDescription info = mRealtimeMatchScene.InfoDesc;
						mLabelAlias.SetSwitchableObj(info.regulationType == BfbNetwork.RegulationType.QuickMatch, info.isPrivate);

						// 解散・終了していないルームの情報を保持しておく。
						if (mTournamentState != BfbNetwork.TournamentState.BrokenDown && mTournamentState != BfbNetwork.TournamentState.Ended)
						{
							// Snapshots are skipped once the room is broken down or ended, so the
							// exit branches below use the values from before that.
							isPrivate		= info.isPrivate;
							regulationType	= info.regulationType;
						}
					}
					else
					{
						if (!isAfterDialog)
						{
							// A failure with no dialog parks the machine. A failure after a dialog
							// retries the poll immediately.
							mStep = Step.SLEEP;
						}
						else
						{
							mStep = Step.REFRESH_START;
						}
					}
				});
				// Parks the machine right after sending, so later frames do nothing until the
				// callback picks the next step.
				mStep = Step.SLEEP;
			}
			break;
		case Step.REFRESH:
			{
				// Plates are redrawn before the state checks, so the final roster is visible
				// behind any dialog shown below.
				RefreshTeam();

				bool isAutoStart = CheckAutoStart();
				// Non-owners have the start button hidden, so for them an InProgress state alone
				// means the owner already started. Owners reach this only through CheckAutoStart
				// in quick-match rooms.
				if (isAutoStart || (!mButtonAlias.IsActiveSelf && mTournamentState == BfbNetwork.TournamentState.InProgress))
				{
					SetButtonEnabledAtMessage(false);
					mStep = Step.SLEEP;

					// トーナメントが始まった事をダイアログで通知
					string message = TextDataManager.Change("C_REALTIME_MATCH_ROOM_START_MESSAGE");
					DialogManager.Instance.CallAppliDialog(
						message,
						SystemDialog.AppearanceType.Infomation,
						SystemDialog.ButtonType.Ok,
						(dialog, result) =>
						{
							SetButtonEnabledAtMessage(true);

							//トーナメントを開始する
							StartTournament(false);
						});
				}
				else if (mTournamentState == BfbNetwork.TournamentState.BrokenDown || mTournamentState == BfbNetwork.TournamentState.Ended)
				{
					// Buttons stay disabled until the player dismisses the dialog, so no other
					// action can race the exit.
					SetButtonEnabledAtMessage(false);
					mStep = Step.SLEEP;

					// ルームが解散されるか、トーナメントが終了していたらこの処理に入る
					string message;
					if (mTournamentState == BfbNetwork.TournamentState.BrokenDown)
					{
						message = TextDataManager.Change("C_REALTIME_MATCH_ROOM_BROKEN_MESSAGE");
					}
					else
					{
						message = TextDataManager.Change("C_REALTIME_MATCH_TOURNAMENT_FINISH_MESSAGE");
					}

					DialogManager.Instance.CallAppliDialog(
						message,
						SystemDialog.AppearanceType.Infomation,
						SystemDialog.ButtonType.Ok,
						(dialog, result) =>
						{
							SetButtonEnabledAtMessage(true);

							// Non-quick-match rooms with isPrivate equal to 0 return to the room
							// browser. Every other room goes to the top panel.
							if (regulationType != BfbNetwork.RegulationType.QuickMatch && isPrivate == 0)
							{
								//解散かつ抜けている場合はルームブラウザに戻る。
								ClearToRoomBrowser();
							}
							else
							{
								// ここから「はやく遊ぶ！」ボタンが消える
								// トップ画面に戻る
								ClearToTop();
							}
						});
				}
				else
				{
					mStep = Step.IDOL;
				}
				break;
			}
		case Step.SLEEP:
			break;
		// When the regulation is valid and the player owns enough bet items, it exits without
		// telling the server. Otherwise it sends a leave request and warns with a message chosen
		// by mIsInvalidRegulation.
		case Step.FORCE_EXIT:
		{
			//イレギュラーレギュレーションチームが混じっている場合は解散する。
			//アイテム対戦で、ベットできるアイテムが足りていなかったら解散する。
			if (!mIsInvalidRegulation && CheckOwnBetItemCount())
			{
				if (regulationType != BfbNetwork.RegulationType.QuickMatch && isPrivate == 0)
				{
					//解散かつ抜けている場合はルームブラウザに戻る。
					ClearToRoomBrowser();
				}
				else
				{
					// トップ画面に戻る
					ClearToTop();
				}
				mStep = Step.SLEEP;
			}
			else
			{
				// ルーム部屋から抜ける
				MsgLeaveRoom((isSuccess, isAfterDialog) =>
				{
					if (isSuccess)
					{
						string message = TextDataManager.Change(mIsInvalidRegulation ? "C_REALTIME_MATCH_ROOM_INVALID_REGULATION" : "C_REALTIME_MATCH_ROOM_BET_ITEM_NOT_ENOUGH");
						DialogManager.Instance.CallAppliDialog(
							message,
							SystemDialog.AppearanceType.Warning,
							SystemDialog.ButtonType.Ok,
							(dialog, result) =>
							{
								// トップ画面に戻る
								if (regulationType != BfbNetwork.RegulationType.QuickMatch && isPrivate == 0)
								{
									//解散かつ抜けている場合はルームブラウザに戻る。
									ClearToRoomBrowser();
								}
								else
								{
									// ここから「はやく遊ぶ！」ボタンが消える
									// トップ画面に戻る
									ClearToTop();
								}
							});
					}
					else if (isAfterDialog)
					{
						// Retries the leave on the next frame only when the failure came after a
						// dialog. Otherwise the machine stays asleep.
						mStep = Step.FORCE_EXIT;
					}
				});
				mStep = Step.SLEEP;
			}
			break;
		}
		}
	}

	/// <summary>
	/// UIパネルを組み立てます。
	/// </summary>
	private void Setup()
	{
		// Rebuilds the panel from the scene's InfoDesc, so InfoDesc must already hold the room
		// being entered.
		RealtimeMatchScene.InfoDescription info = mRealtimeMatchScene.InfoDesc;

		mTeamPlateGrid.DestroyTeamPlates();
		// Creates one empty plate per expected team. RefreshTeam later fills plates by user id.
		mTeamPlateGrid.CreateTeamPlates(info.teamCount, 0, 0f, 0f);

		UserData user = GameStateManager.UserData.Value;
		//自分のカードにフレームを付ける
		mTeamPlateGrid.SetPlateFrame(user.id, OpponentType.UserTeam);

		//ボタンの状態を指定	
		mButtonAlias.SetActive(info.isRoomOwner);
		// Only the room owner sees the owner buttons. Non-owners rely on the InProgress check in
		// REFRESH to start.
		mButtonAlias.SwitchButtonBack(info.isRoomOwner);

		mIsInvalidRegulation = false;
		mIsLessTeamCount = false;

		//初期リフレッシュ
		mRefreshPastTime = 0f;
		// Requests a poll on the first frame the panel is current instead of waiting a full
		// interval.
		mStep = Step.REFRESH_START;

		//ラベルを設定
		mLabelAlias.RoomKey = info.roomKey;
		mLabelAlias.SetRoomAndRegulationName(info.roomName, info.regulationName);
		mLabelAlias.SetMatchCostAndBetItemCount(info.matchCost, info.betItemCount);
		mLabelAlias.SetQuickMatchAwardCoin(info.regulationType == BfbNetwork.RegulationType.QuickMatch);

		// アイテム対戦の可否を見て
		// アイテムベット数の表示/非表示を制御する。
		if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("REALTIME_MATCH_BET_ITEM_ENABLE").intValue == 0)
		{
			// Each bet-item widget has both its children and itself deactivated, and this runs
			// only when item betting is switched off.
			GameStateManager.DeactivateChildren(mLabelAlias.mLabelBetItemCap.gameObject, false);
			mLabelAlias.mLabelBetItemCap.gameObject.SetActiveRecursively(false);

			GameStateManager.DeactivateChildren(mLabelAlias.mLabelBetItemValue.gameObject, false);
			mLabelAlias.mLabelBetItemValue.gameObject.SetActiveRecursively(false);

			GameStateManager.DeactivateChildren(mButtonAlias.mBetItemIconRenderer.gameObject, false);
			mButtonAlias.mBetItemIconRenderer.gameObject.SetActiveRecursively(false);
		}

		mLabelAlias.SetSwitchableObj(info.regulationType == BfbNetwork.RegulationType.QuickMatch, info.isPrivate);

		// ここでラベルを初期化しておかないと、他の対戦に移行して一瞬だけ表示されてしまう。
		mRtmLeftTime.gameObject.SetActive(false);
		// Clears the timeout left over from a previous room, which would otherwise block
		// OnClickNext.
		mIsTimeOut = false;
	}

	/// <summary>
	/// アイテムベット数が足りているかどうかを判定。
	/// SAL-1511を受けて、生存しているチームのアイテム数を判定していたものを、
	/// 申請を出したプレイヤーのアイテム数を判定するように変更した。
	/// </summary>
	private bool CheckOwnBetItemCount()
	{
		// A room owner who has not entered a team has nothing at stake, so the check passes.
		if (!mRealtimeMatchScene.InfoDesc.isOwnerEntry)
		{
			return true;
		}

		int ownBetItemCnt = 0;
		ItemStack ownedItem;
		// An item missing from the stack counts as 0. For example, a bet of 3 with 2 owned returns
		// false.
		if (GameStateManager.ItemStack.Value.TryGetValue(RealtimeMatchScene.BetItemID, out ownedItem))
		{
			ownBetItemCnt = ownedItem.cnt;
		}
		return ownBetItemCnt >= mRealtimeMatchScene.InfoDesc.betItemCount;
	}

	/// <summary>
	/// 最新の対戦参加プレイヤー情報を参照して、UIを更新します。
	/// </summary>
	private void RefreshTeam()
	{
		// Plates are keyed by user id and OpponentType, and every entry here uses UserTeam. The
		// method adds plates for new entries, updates every state label and removes plates whose
		// user left. It then restarts the remaining-time label from the room lifetime minus the
		// time elapsed since the last successful poll.
		List<KeyValuePair<int, OpponentType>> existUserIds = mTeamPlateGrid.ValidUserId;
		List<KeyValuePair<int, OpponentType>> validUserIds = new List<KeyValuePair<int, OpponentType>>();

		for (int i = 0; i < mRoomEntries.Count; ++i)
		{
			// Null positions are empty seats and produce no plate.
			if (mRoomEntries[i] != null)
			{
				UserData user = mRoomEntries[i].user;

				int teamIndex = user.id;//SAL-1305 プレイヤーIDで管理する
				OpponentType opponentType = OpponentType.UserTeam;
				//テンプレート作成
				bool isContained = false;
				foreach (KeyValuePair<int, OpponentType> kvp in existUserIds)
				{
					if (kvp.Key == teamIndex && kvp.Value == opponentType)
					{
						isContained = true;
						break;
					}
				}
				// Only users without a plate get one, so repeated polls do not duplicate plates.
				// Existing plates keep their name and level and only get a state update.
				if (!isContained)
				{
					//新規作成	
					RtmTemaPlate plate = mTeamPlateGrid.AddTeam(teamIndex, opponentType, user.club_name, user.level, user.emblem_id);
					// SAL-1576 実質レベル部分にディビジョンを表示するよう変更します。
					mTeamPlateGrid.SetDivision(teamIndex, opponentType, user.domain_id);
					// The select callback is registered again each time a plate is added.
					mTeamPlateGrid.SetSelectTeamCallback(OnSelectTeam);
				}

				// ステートを変更
				KeyValuePair<string, Color> result;
				if (mRegulationStateAssign.TryGetValue(mRoomEntries[i].regulation_state, out result))
				{
					mTeamPlateGrid.SetState(teamIndex, opponentType, TextDataManager.Change(result.Key), result.Value);
				}
				// Records each user still present, so the loop below can drop plates of users no
				// longer listed.
				validUserIds.Add(new KeyValuePair<int, OpponentType>(teamIndex, opponentType));
			}
		}

		//生存しているチーム一覧を参照して、
		//エントリーしていないチーム表示を削除
		foreach (KeyValuePair<int, OpponentType> existInfo in existUserIds)
		{
			// Any plate owner not in this poll's entries has left or been kicked, so the plate is
			// removed. At most eight entries keep the nested scan small.
			int existTeamIndex = existInfo.Key;
			OpponentType existOpponentType = existInfo.Value;

			bool isContained = false;
			foreach (KeyValuePair<int, OpponentType> validInfo in validUserIds)
			{
				if (validInfo.Key == existTeamIndex && validInfo.Value == existOpponentType)
				{
					isContained = true;
					break;
				}
			}

			if (!isContained)
			{
				mTeamPlateGrid.RemoveTeam(existTeamIndex, existOpponentType);
			}
		}

		// SAL-1315 ラベルを表示する
		mRtmLeftTime.Startup(mRoomLifeTime, StopWatch.LapTime(RealtimeMatchScene.SW_ID_REALTIME_MATCH, true), string.Empty);
	}

	/// <summary>
	/// 全体設定のトーナメント開始ボタンが押されたら自動で対戦を開始する。
	/// </summary>
	private bool CheckAutoStart()
	{
		// クイックマッチルームにおいて、ルーム主、かつ全体設定においてトーナメント開始ボタンが押されている場合
		// 対戦シーンに自動で移行する。
		if (mRoomType == BfbNetwork.RoomType.QuickMatch && mButtonAlias.IsActiveSelf
			&& mTournamentState == BfbNetwork.TournamentState.InProgress)
		{
			// True only for a quick-match room where the owner buttons are active and the server
			// reports the tournament in progress.
			return true;
		}
		return false;
	}

	/// <summary>
	/// Zeroes the poll timer. With isRefreshStart true it polls on the next frame; otherwise it
	/// waits a full interval in IDOL.
	/// </summary>
	private void ResetStep(bool isRefreshStart = false)
	{
		mRefreshPastTime = 0;
		mStep = Step.IDOL;

		if (isRefreshStart)
		{
			mStep = Step.REFRESH_START;
		}
	}

	/// <summary>
	/// 自分のチームのレギュレーションがOKかどうかをチェックします。
	/// </summary>
	private bool IsValidOwnRegulation()
	{
		// Same owner exemption as CheckOwnBetItemCount.
		if (!mRealtimeMatchScene.InfoDesc.isOwnerEntry)
		{
			return true;
		}

		UserData user = GameStateManager.UserData.Value;
		foreach (var entry in mRoomEntries)
		{
			if ((entry != null) && (entry.user.id == user.id))
			{
				// Only the Ready state passes. Untouched and TeamingUp both fail.
				if (entry.regulation_state == BfbNetwork.RegulationState.Ready)
				{
					return true;
				}
				break;
			}
		}

		// Also reached when the player's own entry is missing from the roster.
		return false;
	}

	/// <summary>
	/// トップに遷移する時のデータクリア処理を行い、トップに移動する。
	/// </summary>
	private void ClearToTop()
	{
		// The session id is cleared before the team request, so it stays cleared even if that
		// request fails and the panel is not changed.
		GameStateManager.SetRealtimeMatchRoomSessionId(null);

		// InfoDesc is reset only after the team data comes back, and only then is the top panel
		// brought in.
		mRealtimeMatchScene.MsgGetUserTeam((isSuccess) =>
		{
			if (isSuccess)
			{
				mRealtimeMatchScene.InitializeInfoDescription();
				mRealtimeMatchScene.BringIn(RealtimeMatchScene.PanelId.Panel_Top);
			}
		});
	}

	/// <summary>
	/// ルームブラウザに遷移する時のデータクリア処理を行い、ルームブラウザに移動する。
	/// </summary>
	private void ClearToRoomBrowser()
	{
		// Same sequence as ClearToTop, but ends on the room browser panel.
		GameStateManager.SetRealtimeMatchRoomSessionId(null);

		mRealtimeMatchScene.MsgGetUserTeam((isSuccess) =>
		{
			if (isSuccess)
			{
				mRealtimeMatchScene.InitializeInfoDescription();
				mRealtimeMatchScene.BringIn(RealtimeMatchScene.PanelId.Panel_RoomBrowser);
			}
		});
	}

	/// <summary>
	/// Kick handler for a tapped plate.
	/// </summary>
	private void OnSelectTeam(RtmTemaPlate selectedTeam)
	{
		// SAL-2069 このルームがマッチルームの場合は処理を実行しない
		if (mRoomType == BfbNetwork.RoomType.QuickMatch)
		{
			return;
		}

		// ルームオーナーのプレイヤー以外はキックできない
		if (!mRealtimeMatchScene.InfoDesc.isRoomOwner)
		{
			// Non-owners, and the owner tapping their own plate, get no dialog and the step is
			// left unchanged.
			return;
		}

		UserData user = GameStateManager.UserData.Value;
		if (user.id != selectedTeam.UserId)
		{
			// SAL-737対応
			string message = string.Format(TextDataManager.Change("C_REALTIME_MATCH_ROOM_KICKE_USER_MESSAGE"), selectedTeam.TeamLevel, selectedTeam.Division, selectedTeam.TeamName);
			// The confirm text is filled with the selected team's level, division and name, in
			// that order.
			DialogManager.Instance.CallAppliDialog(
				message,
				SystemDialog.AppearanceType.Confirm,
				SystemDialog.ButtonType.YesNo,
				(dialog, result) =>
				{
					// A result of 1 is the Yes button. Every outcome except a failure without a
					// dialog ends in an immediate repoll.
					if (result == 1)
					{
						// ユーザーをキック
						MsgKickUser((isSuccess, isAfterDialog) =>
						{
							if (isSuccess)
							{
								ResetStep(true);
							}
							else
							{
								if (!isAfterDialog)
								{
									mStep = Step.SLEEP;
								}
								else
								{
									ResetStep(true);
								}
							}
						}, selectedTeam.UserId);
					}
					else
					{
						ResetStep(true);
					}
				});
		}
	}

	/// <summary>
	/// ルーム詳細情報をサーバーから取得
	/// </summary>
	private bool MsgGetRoomInfo(Action<bool, bool> callback)
	{
		// Returns false and sends nothing while a modal dialog is open.
		if (DialogManager.Instance.IsModal)
		{
			return false;
		}

		// Buttons stay disabled from send until response, so the OnClick handlers ignore taps
		// meanwhile.
		SetButtonEnabledAtMessage(false);

		var message = new BfbNetwork.MessageGetRealtimeMatchRoomInfo(
			(msg) =>
			{
				var response = (BfbNetwork.MessageGetRealtimeMatchRoomInfo)msg;
				bool result = response.IsSuccess;

				SetButtonEnabledAtMessage(true);

				if (result)
				{
					mTournamentState = response.Response.tournament_state;
					mRoomType = response.Response.room_type;

					// エントリー参加者一覧
					BfbNetwork.RoomEntries entries = response.Response.room_entries;
					// Cleared and refilled with exactly eight positions, including null ones.
					mRoomEntries.Clear();
					mRoomEntries.Add(entries.position_1);
					mRoomEntries.Add(entries.position_2);
					mRoomEntries.Add(entries.position_3);
					mRoomEntries.Add(entries.position_4);
					mRoomEntries.Add(entries.position_5);
					mRoomEntries.Add(entries.position_6);
					mRoomEntries.Add(entries.position_7);
					mRoomEntries.Add(entries.position_8);

					//部屋と大会の情報を更新
					mRealtimeMatchScene.InfoDesc.roomName = response.Response.room_name;
					mRealtimeMatchScene.InfoDesc.regulationName = response.Response.regulation_name;
					mLabelAlias.SetRoomAndRegulationName(mRealtimeMatchScene.InfoDesc.roomName, mRealtimeMatchScene.InfoDesc.regulationName);

					int betItemCount = response.Response.bet_item_cnt;
					int entryUserCount = RealtimeMatchScene.ConvTournamentType2TeamCount(response.Response.tournament_type);

					mRealtimeMatchScene.InfoDesc.regulationType = response.Response.regulation_type;
					// The displayed match cost is derived from the regulation type and bet count
					// the server just returned, not from earlier InfoDesc values.
					int matchCost = RealtimeMatchScene.CalcMatchCostByBetItemCount(mRealtimeMatchScene.InfoDesc.regulationType, betItemCount);
					mRealtimeMatchScene.InfoDesc.matchCost = matchCost;
					mRealtimeMatchScene.InfoDesc.betItemCount = betItemCount;
					mLabelAlias.SetMatchCostAndBetItemCount(matchCost, betItemCount);
					mLabelAlias.SetQuickMatchAwardCoin(mRealtimeMatchScene.InfoDesc.regulationType == BfbNetwork.RegulationType.QuickMatch);

					mRealtimeMatchScene.InfoDesc.isPrivate = response.Response.is_private_room;
					// The room hash label gets a truncated form of the room hash from the
					// response.
					mLabelAlias.mLabelRoomHash.Text = BfbNetwork.ResponseGetRealtimeMatchRoomInfoExtensions.TruncatedRoomHashValue(response.Response);

					// サーバー時刻から部屋の有効時間を計算
					mRoomLifeTime = TimeSpan.Zero;
					// If parsing fails the lifetime stays zero. For example, an end time 5 minutes
					// after the server time gives a lifetime of 5 minutes.
					DateTime endTime;
					if (DateTime.TryParse(response.Response.room_lifetime, out endTime))
					{
						mRoomLifeTime = endTime - response.ServerTime;
					}
				}
				else
				{
					// When the scene's error dialog handler returns true, the failure is passed to
					// the callback as success.
					if (mRealtimeMatchScene.ShowGetRoomInfoErrorDialog(response, true))
					{
						result = true;
					}
				}

				// isAfterDialog is always false on this path. Connection errors go through the
				// scene's ConnectErrorHandler instead.
				callback(result, false);
				return result;
			},
			(msg, error, status) =>
			{
				// The caller's callback is handed to the scene's error handler.
				return mRealtimeMatchScene.ConnectErrorHandler(msg, error, callback);
			},
			mRealtimeMatchScene.InfoDesc.roomSessionId
		);
		message.Send();

		return true;
	}

	/// <summary>
	/// ルームから抜けるメッセージをサーバーに送信する。
	/// </summary>
	private void MsgLeaveRoom(Action<bool, bool> callback)
	{
		// Sends the leave request for the current session and passes only the server's success
		// flag on.
		var message = new BfbNetwork.MessageLeaveRealtimeMatchRoom(
			(msg) =>
			{
				var response = (BfbNetwork.MessageLeaveRealtimeMatchRoom)msg;
				callback(response.IsSuccess, false);

				return response.IsSuccess;
			},
			(msg, error, status) =>
			{
				return mRealtimeMatchScene.ConnectErrorHandler(msg, error, callback);
			},
			mRealtimeMatchScene.InfoDesc.roomSessionId
		);
		message.Send();
	}

	/// <summary>
	/// プレイヤーをキックするメッセージを送信する。
	/// </summary>
	private void MsgKickUser(Action<bool, bool> callback, int targetUserId)
	{
		// Same pattern as MsgLeaveRoom, with the target user id added to the request.
		var message = new BfbNetwork.MessageKickUserFromRealtimeMatchRoom(
			(msg) =>
			{
				var response = (BfbNetwork.MessageKickUserFromRealtimeMatchRoom)msg;
				callback(response.IsSuccess, false);

				return response.IsSuccess;
			},
			(msg, error, status) =>
			{
				return mRealtimeMatchScene.ConnectErrorHandler(msg, error, callback);
			},
			mRealtimeMatchScene.InfoDesc.roomSessionId,
			targetUserId
		);
		message.Send();
	}

	/// <summary>
	/// トーナメントを開始するメッセージを送信する。
	/// </summary>
	private void MsgStartTournament(bool isRoomOwner, Action<bool, bool> callback)
	{
		// Flags are reset before every attempt, so stale results never carry over to
		// StartTournament's callback.
		mIsInvalidRegulation	= false;
		mIsLessTeamCount		= false;

		// While a modal dialog is open nothing is sent and the callback is not invoked, so the
		// step stays as the caller set it.
		if (DialogManager.Instance.IsModal)
		{
			return;
		}

		SetButtonEnabledAtMessage(false);

		var message = new BfbNetwork.MessageStartRealtimeMatchTournament(
			(msg) =>
			{
				var response = (BfbNetwork.MessageStartRealtimeMatchTournament)msg;
				bool result = response.IsSuccess;

				SetButtonEnabledAtMessage(true);

				if (result)
				{
					// The team count is updated from the tournament type the server actually
					// started with.
					mRealtimeMatchScene.InfoDesc.teamCount = RealtimeMatchScene.ConvTournamentType2TeamCount(response.Response.tournament_type);
				}
				else
				{
					// These three known rejections are reported as success with a flag or static
					// state set, so StartTournament decides the next step instead of the generic
					// failure path.
					if (response.ResultCode == BfbNetwork.MessageStartRealtimeMatchTournament.Result.ErrorIrregularRealtimeMatchTeam)
					{
						mIsInvalidRegulation = true;
						result = true;
					}
					else if (response.ResultCode == BfbNetwork.MessageStartRealtimeMatchTournament.Result.ErrorNotEnoughNumToStartTournament)
					{
						mIsLessTeamCount = true;
						result = true;
					}
					else if (response.ResultCode == BfbNetwork.MessageStartRealtimeMatchTournament.Result.ErrorRealtimeMatchServiceUnavailable)
					{
						// Only the owner's attempt clears the static open flag, which
						// StartTournament then reads as maintenance.
						if (isRoomOwner)
						{
							RealtimeMatchScene.isTournamentOpen = false;
						}
						result = true;
					}
				}
				callback(result, false);
				return result;
			},
			(msg, error, status) =>
			{
				return mRealtimeMatchScene.ConnectErrorHandler(msg, error, callback);
			},
			mRealtimeMatchScene.InfoDesc.roomSessionId
		);
		message.Send();
	}

	/// <summary>
	/// メッセージ送信に関連する操作ボタンの有効・無効を切り替えます。
	/// </summary>
	/// <remarks>
	/// UIパネルのボタンと、ゲームステータスワールドのボタンを一括で指定します。
	/// </remarks>
	private void SetButtonEnabledAtMessage(bool isEnabled)
	{
		// Also toggles the global status bar, so scene-level buttons are blocked during requests
		// too.
		mButtonAlias.IsEnabled = isEnabled;
		GameStatusBar.Instance.IsButtonEnabled = isEnabled;
	}

	/// <summary>
	/// 戻るボタンが押された時に退出確認ダイアログを表示してからルームを抜ける
	/// </summary>
	public void OnClickBack()
	{
		// Ignored while a request is in flight.
		if (!mButtonAlias.IsEnabled)
		{
			return;
		}

		// Polling stops while the confirm dialog is open.
		mStep = Step.SLEEP;
		// 部屋主がチームを解散しようとしているかの判定
		string dialogText = mRealtimeMatchScene.InfoDesc.isRoomOwner ?
			"C_REALTIME_MATCH_ROOM_BREAK_WARNING" : //チーム解散
			"C_REALTIME_MATCH_ROOM_EXIT_WARNING"; //抜ける確認メッセージ

		string text = TextDataManager.Change(dialogText);
		DialogManager.Instance.CallAppliDialog(
			text,
			SystemDialog.AppearanceType.Confirm,
			SystemDialog.ButtonType.YesNo,
			(dialog, result) =>
			{
				// Declining or a failure after a dialog returns to IDOL and waits a full interval
				// rather than polling at once.
				if (result == 1)
				{
					MsgLeaveRoom((isSuccess, isAfterDialog) =>
					{
						if (isSuccess)
						{
							ClearToTop();
						}
						else
						{
							if (!isAfterDialog)
							{
								mStep = Step.SLEEP;
							}
							else
							{
								ResetStep();
							}
						}
					});
				}
				else
				{
					ResetStep();
				}
			});
	}

	/// <summary>
	/// 次へボタンが押されたら参加者が2チーム未満であればダイアログ表示、そうでなければトーナメントを開始する。
	/// </summary>
	public void OnClickNext()
	{
		// Ignored while a request is in flight.
		if (!mButtonAlias.IsEnabled)
		{
			return;
		}

		//もし残り時間が0秒になったらキー押下できない
		if (mIsTimeOut)
		{
			return;
		}

		// Polling stops while this handler's dialogs and requests run.
		mStep = Step.SLEEP;

		//間違えているレギュレーションがあるかチェック
		if (!IsValidOwnRegulation())
		{
			//ダイアログを出して、OKが押されたら再リフレッシュ
			string message = TextDataManager.Change("C_REALTIME_MATCH_ROOM_REGULATION_WARNING"); //レギュレーション設定不備
			DialogManager.Instance.CallAppliDialog(
				message,
				SystemDialog.AppearanceType.Warning,
				SystemDialog.ButtonType.Ok,
				(dialog, result) =>
				{
					ResetStep(true);
				});
		}
		else
		{
			// For example, with teamCount 8: one plate shows the not-enough dialog, five asks for
			// confirmation, and eight starts at once.
			int currentTeamNum = mTeamPlateGrid.ValidTeamPlateCount;
			if (currentTeamNum < mRealtimeMatchScene.InfoDesc.teamCount)
			{
				if (currentTeamNum < 2)
				{
					//ダイアログを出して、ダイアログを消したらRefreshに戻る
					ShowDialogLessTeamCount();
				}
				else
				{
					//はいならば開始処理、いいえならばダイアログを消したらRefreshに戻る
					string message = TextDataManager.Change("C_REALTIME_MATCH_ROOM_START_WARNING");
					DialogManager.Instance.CallAppliDialog(
						message,
						SystemDialog.AppearanceType.Confirm,
						SystemDialog.ButtonType.YesNo,
						(dialog, result) =>
						{
							if (result == 1)
							{
								StartTournament(true);
							}
							else
							{
								ResetStep(true);
							}
						});
				}
			}
			else
			{
				// 参加チームが揃っている場合
				StartTournament(true);
			}
		}
	}

	/// <summary>
	/// 参加者が未満であることを描画するダイアログ
	/// </summary>
	private void ShowDialogLessTeamCount()
	{
		// Shows the not-enough-teams notice and repolls once it is closed.
		string message = TextDataManager.Change("C_REALTIME_MATCH_ROOM_NOTSTART_WARNING"); //参加チーム未満
		DialogManager.Instance.CallAppliDialog(
			message,
			SystemDialog.AppearanceType.Infomation,
			SystemDialog.ButtonType.Ok,
			(dialog, result) =>
			{
				ResetStep(true);
			});
	}

	/// <summary>
	/// トーナメント開始の結果により、トーナメント開始またはリフレッシュを行う
	/// </summary>
	private void StartTournament(bool isRoomOwner)
	{
		// Bet item counts are not checked here. FORCE_EXIT checks them only after an
		// invalid-regulation result.
		MsgStartTournament(isRoomOwner, (isSuccess, isAfterDialog) =>
		{
			if (isSuccess)
			{
				// Flags set in MsgStartTournament are checked in priority order, with invalid
				// regulation first.
				if (mIsInvalidRegulation)       // レギュレーション誤りチームがいる
				{
					mStep = Step.FORCE_EXIT;
				}
				else if (mIsLessTeamCount)      // チーム数が足りない
				{
					ShowDialogLessTeamCount();
				}
				else if (!RealtimeMatchScene.isTournamentOpen)    // サーバーメンテナンス中
				{
					// 部屋から抜けてトップに戻る
					DialogManager dialog = DialogManager.Instance;
					// Maintenance path: after the warning it leaves the room and jumps to the Top
					// scene directly, not via ClearToTop.
					dialog.CallAppliDialog(
						TextDataManager.Change("C_REALTIME_MATCH_CLOSE_WARNING_4"),
						SystemDialog.AppearanceType.Warning,
						SystemDialog.ButtonType.Ok,
						delegate(Dialog _dialog, int _result)
						{
							MsgLeaveRoom((_isSuccess, _isAfterDialog) =>
							{
								if (_isSuccess)
								{
									// The session id is cleared before the scene change.
									GameStateManager.SetRealtimeMatchRoomSessionId(null);

									//　はやく遊ぶ！ボタンを消いた状態で、トップに戻る
									GameStateManager.GotoScene(GameScene.Top, false);
								}
								else
								{
									if (!_isAfterDialog)
									{
										mStep = Step.SLEEP;
									}
									else
									{
										//error = iOS特別ダイアログ。特に何もしない。
									}
								}
							});
						}
						);
				}
				else
				{
					// Marks the prologue as pending before the tournament panel comes in.
					mRealtimeMatchScene.InfoDesc.isPrologue = true;
					//　トーナメントパネルに移動
					mRealtimeMatchScene.BringIn(RealtimeMatchScene.PanelId.Panel_Tournament);
				}
			}
			else
			{
				if (!isAfterDialog)
				{
					mStep = Step.SLEEP;
				}
				else
				{
					ResetStep(true);
				}
			}
		});
	}

	/// <summary>
	/// 編成ボタンを押したら編成を開始する
	/// </summary>
	public void OnClickTeam()
	{
		// Ignored while a request is in flight.
		if (!mButtonAlias.IsEnabled)
		{
			return;
		}

		//　デッキ編成パネルに移動
		mStep = Step.SLEEP;
		// These global flags set up deck editing for realtime-match team editing before the Blank
		// level is loaded.
		GameStateManager.IsRealtimeMatchDeck = true;
		GameStateManager.IsRealtimeMatchDeckRegulationCheck = true;
		GameStateManager.IsRealtimeMatchDeckShowRemainTime = false;
		GameStateManager.IsRealtimeMatchTeamEdit = true;
		GameStateManager.LoadLevelAndEffect("Blank");
	}

	/// <summary>
	/// Lobiを起動する。
	/// </summary>
	public void OnClickLobi()
	{
		if (!mButtonAlias.IsEnabled)
		{
			return;
		}

		// Guarded like the other buttons. Awake deletes this button when COMMUNITY_ENABLE_LOBI is
		// 0.
		RealtimeMatchScene.StartLobi(null);
	}

	/// <summary>
	/// ルームキーをコピーする
	/// </summary>
	public void OnClickCopy()
	{
		if (!mButtonAlias.IsEnabled)
		{
			return;
		}

		string roomKey = mLabelAlias.mLabelRoomKey.Text;
		// Copies the room key label's text to the clipboard. An empty or missing label leaves the
		// clipboard unchanged.
		if (!string.IsNullOrEmpty(roomKey))
		{
			Miladex.Bfb.NativeUtility.SystemClipboard.Text = roomKey;
		}
	}
}
