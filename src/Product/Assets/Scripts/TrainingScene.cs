/*
 * Drives the team tactical training screen: it lists training menus with their lock, unlock or
 * master state, shows the selected menu's progress, rewards and formation, and starts either a
 * training or a training match. Selection is kept in teamSelectTrainingMenu, which is also the key
 * into teamStates and TacticalTrainingDataManager, and UpdateView redraws everything from it. A
 * training goes through CostProcess and then SendTraining, whose server reply replaces shared
 * state in GameStateManager, shows level-up reports and possibly a tutorial clear scene before
 * running callbackSendAfter. A match instead builds a TheGame object and NPC opponent and loads
 * the Team scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DataBase;

public class TrainingScene : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no scene object is alive.
	/// </summary>
	public static TrainingScene Instance { get; private set; }
	public GameObject prefabTheGame;
	public GameObject prefabResultScreen;
	public UIPanelManager panelManager;
	/// <summary>
	/// Multiplies each formation offset before it is added to the goalkeeper icon's position in
	/// UpdateView.
	/// </summary>
	public Vector2 teamScaleFormation = Vector2.one;
	public LabelButton teamButtonStartTraining;
	public LabelButton teamButtonStartGame;
	public GameObject parentUnlockSet;
	public Label teamLabelProgressValue;
	public ProgressMeter teamMeterProgress;
	public Label teamLabelMastered;
	public Label teamLabelSystemValue;
	public Label teamLabelLocked;
	public ListGenerator teamListMenu;
	public Label teamLabelFormation;
	public GameObject teamSecretFormation;
	public GameObject teamParentPositionIcon;
	public TrainingTeamPositionIcon teamPositionIconGK;
	public TrainingTeamPositionIcon[] teamPositionIcons;
	public Label teamLabelParamExperience;
	public Label teamLabelParamGamePoint;
	public Label teamLabelParamSuppoerter;
	
	/// <summary>
	/// Id of the selected training menu; it is used both as list item data and as the key into
	/// teamStates.
	/// </summary>
	private int teamSelectTrainingMenu = 0;
	/// <summary>
	/// Shared dictionary from GameStateManager keyed by training id; server replies write new
	/// states into it.
	/// </summary>
	private Dictionary<int, TrainingTeamState> teamStates;
	/// <summary>
	/// Recreated after each successful save so that the next send starts from fresh parameters.
	/// </summary>
	private Network.MessageSaveTacticalTrainingState.SendParameter sendParameterTraining;
	private Network.MessageStartTrainingMatch.SendParameter sendParameterMatchStart;
	private Network.MessageSaveTrainingMatch.SendParameter sendParameterMatchSave;
	
	private delegate void CallbackSendAfter();
	/// <summary>
	/// Deferred continuation shared by SendTraining, SendMatchSave and CallbackTutorial2; each
	/// later assignment replaces the previous one.
	/// </summary>
	private CallbackSendAfter callbackSendAfter;

	/// <summary>
	/// Holds a newly snapped menu id until the snap callback commits it to teamSelectTrainingMenu.
	/// </summary>
	private int tmpTeamSelectTrainingMenu = 0;

	// 移動制限時間
	private int trainingWaitTime = 0;
	/// <summary>
	/// Seconds left before the start training button comes back; counted down in Update.
	/// </summary>
	private float waitLeftTime = 0f;
	/// <summary>
	/// Found by path in Start; Update and OnButtonClickTeamStartTraining dereference it, so that
	/// child must exist.
	/// </summary>
	private GameObject lockButtonKey = null;

	/// <summary>
	/// Tutorial clear object created by StartT2MissionClear and destroyed in CallbackTutorial2.
	/// </summary>
	private Tutorial2Scene objectT2scene = null;

	void Awake()
	{
		// The two data managers are loaded only when empty, and OnDestroy resets them again.
		TrainingScene.Instance = this;
		GameStateManager.SetUseFullScreen(false);
		CameraUtility.setupCamera();
		if (DataBase.TrainingNpcMatchDataManager.Count == 0) {
			DataBase.TrainingNpcMatchDataManager.Instance.Load();
		}
		if (TacticalTrainingRankDataManager.Count == 0) {
			TacticalTrainingRankDataManager.Instance.Load();
		}
	}

	void OnDestroy()
	{
		// The existence checks keep teardown from creating a manager just to reset it.
		if( DataBase.TrainingNpcMatchDataManager.IsExistInstance ) DataBase.TrainingNpcMatchDataManager.Instance.Reset();
		if( TacticalTrainingRankDataManager.IsExistInstance ) TacticalTrainingRankDataManager.Instance.Reset();
		TrainingScene.Instance = null;
	}

	// Use this for initialization
	void Start()
	{
		sendParameterTraining = new Network.MessageSaveTacticalTrainingState.SendParameter();
		// While this handler is set, any scene change is sent through PurchaseRecoveryScene with
		// the real target stored; returning false leaves the direct change undone. GotoLockerRoom
		// clears it before loading the match scene.
		GameStateManager.OnChangeScene = delegate( GameScene next ) {
			PurchaseRecoveryScene.setNextScene(next);
			GameStateManager.LoadLevelAndEffect("PurchaseRecoveryScene");
			return false;
		};

		// Coming back from a finished game shows the result screen instead of building the
		// training screen here.
		if (GameResult.isGameFinished) {
			Instantiate(prefabResultScreen);
		} else {
			StartTrainingScreen();
		}
		lockButtonKey = teamButtonStartTraining.transform.parent.FindChild("LockedButtonAnchor/LockedButton/LockedKey").gameObject;
		GameStateManager.SetupBlinkGacha();
	}

	private void InitialSetup()
	{
		UserData user = GameStateManager.UserData.Value;
		if (user != null) {
			teamSelectTrainingMenu = user.tactical_training_id;
		}

		// UpdateTeamTrainingMenuList returns the value held before it rebuilt the list, so the
		// selection ends on the user's saved tactical_training_id (when user data exists) and the
		// list is then moved to that item.
		teamSelectTrainingMenu = UpdateTeamTrainingMenuList();
		teamListMenu.SetSelectedItemWithData(teamSelectTrainingMenu);
		teamListMenu.List.SetPositionToSelectedItem(false);

		UpdateView();
	}

	public void StartTrainingScreen()
	{
		panelManager.BringInImmediate(2);

		// Must be set before InitialSetup, which hands these states to the list generator and
		// reads them in UpdateView.
		teamStates = GameStateManager.TrainingTeamState.Value;

		teamListMenu.List.AddItemSnappedDelegate(OnListSnappedTeamMenu);


		InitialSetup();
		// Only the first guidance that applies is started; training guidance is checked before
		// formation guidance.
		if (GameStateManager.IsChallengeGuidanceId(ChallengeGuidanceId.TACTICAL_TRAINING)) {
			GuidanceManager.StartGuidanceStateEasy(GuidanceState.TACTICAL_TRAINING_FIRST_DIALOG, true, null);
		} else if (GameStateManager.IsChallengeGuidanceId(ChallengeGuidanceId.FORMATION)) {
			GuidanceManager.StartGuidanceStateEasy(GuidanceState.FORMATION_FIRST_DIALOG, true, null);
		}
	}

	void Update()
	{
		// Runs only after a start with a positive wait time; once the countdown reaches zero the
		// button and lock key are reactivated, with the active checks keeping this from repeating
		// each frame.
		if (0 < trainingWaitTime) {
			if (0.0f < waitLeftTime) {
				waitLeftTime -= Time.deltaTime;
			} else {
				if (!teamButtonStartTraining.gameObject.active) {
					teamButtonStartTraining.gameObject.SetActiveRecursively(true);
				}
				if (!lockButtonKey.active) {
					lockButtonKey.SetActiveRecursively(true);
				}
			}
		}
	}

	public void UpdateView()
	{
		int index = teamSelectTrainingMenu;
		TacticalTrainingData training = TacticalTrainingDataManager.Get(index);
		TrainingTeamState trainingState = teamStates[index];
		TrainingTeamState.Status status = trainingState.status;
		int supporters = trainingState.supporter_cnt;
		int targetPoint = training.target_point;
		// For example, 45 supporters against a target of 50 gives 0.9.
		float progress = (float)supporters / (float)targetPoint;

		switch (status) {
		case TrainingTeamState.Status.Lock:
			teamLabelLocked.SetVisible(true);
			parentUnlockSet.SetVisibleRecursively(false);
			teamButtonStartTraining.SetVisible(false);
			teamButtonStartGame.SetVisible(false);
			break;
		case TrainingTeamState.Status.Unlock:
			teamLabelLocked.SetVisible(false);
			parentUnlockSet.SetVisibleRecursively(true);
			teamLabelMastered.SetVisible(false);
			// An unlocked menu whose supporters reach the target switches from the training button
			// to the game button.
			if (progress < 1f) {
				teamButtonStartTraining.SetVisible(true);
				teamButtonStartGame.SetVisible(false);
			} else {
				teamButtonStartTraining.SetVisible(false);
				teamButtonStartGame.SetVisible(true);
			}
			break;
		case TrainingTeamState.Status.Master:
			teamLabelLocked.SetVisible(false);
			parentUnlockSet.SetVisibleRecursively(true);
			teamMeterProgress.SetVisible(false);
			teamLabelProgressValue.SetVisible(false);
			teamButtonStartTraining.SetVisible(true);
			teamButtonStartGame.SetVisible(false);
			break;
		}

		if (status != TrainingTeamState.Status.Master) {
			// Keeps an unfinished menu's meter below full, e.g. 50/50 = 1.0 is shown as 0.99; only
			// mastered menus can show 1.
			progress = Math.Min(0.99f, progress);
		}
		teamMeterProgress.Progress = progress;

		teamLabelProgressValue.Text = string.Empty;
		teamLabelSystemValue.Text = training.description;

		// A criteria of 0 means no rank is needed, so the locked label is emptied.
		if (training.rankData.unlockCriteria != 0) {
			var rankData = TacticalTrainingRankDataManager.Get(training.rankData.unlockCriteria);
			teamLabelLocked.Text = string.Format(TextDataManager.Change("C_TRAINING_TEAM_LABEL_LOCKED"), rankData.name);
		} else {
			teamLabelLocked.Text = null;
		}
		teamLabelParamExperience.Text = Utility.MakeValueRangeLabel( training.experience, training.max_experience );
		teamLabelParamGamePoint.Text = Utility.MakeValueRangeLabel( training.game_point, training.max_game_point );
		teamLabelParamSuppoerter.Text = Utility.MakeValueRangeLabel( training.supporter_cnt, training.max_supporter_cnt );
		
		teamLabelFormation.Text = TacticalTrainingDataManager.Get(teamSelectTrainingMenu).name;
		// Formation ids start at 1 while Formation's tables are indexed from 0.
		int formationIndex = training.formation_id - 1;
		teamPositionIconGK.Position = FootballerPositionType.GK;		// GKはGK
		Vector3 origin = teamPositionIconGK.transform.localPosition;
		float scaleX = teamScaleFormation.x;
		float scaleY = teamScaleFormation.y;
		for (int i = 0; i < teamPositionIcons.Length; i++) {
			TrainingTeamPositionIcon icon = teamPositionIcons[i];
			FootballerPositionType type = (FootballerPositionType)Formation.GetPositionType(formationIndex, i);
			icon.Position = type;
			
			Vector2 p = Formation.formations[formationIndex][i];
			// Each icon sits at the goalkeeper icon's position plus the scaled formation offset,
			// e.g. offset (10, 20) with scale (2, 1.5) gives origin + (20, 30, 0).
			Vector3 position = origin + new Vector3(p.x * scaleX, p.y * scaleY, 0f);
			icon.transform.localPosition = position;
		}
		// Only a locked secret menu hides its formation; once unlocked the real icons and values
		// show.
		bool secret = status == TrainingTeamState.Status.Lock && training.rankData.isSecret;
		teamSecretFormation.SetRendererAndColliderRecursively(secret);
		teamParentPositionIcon.SetRendererAndColliderRecursively(!secret);

		if (secret) {
			// 非公開の場合
			string label = TextDataManager.Change("C_TRAINING_TEAM_LABEL_SECRET");
			teamLabelFormation.Text = label;
			teamLabelParamExperience.Text = label;
			teamLabelParamGamePoint.Text = label;
			teamLabelParamSuppoerter.Text = label;
		}
	}

	public void OnButtonClickCommonTeamTraining()
	{
		panelManager.MoveBack();
	}

	public void OnButtonClickCommonSelfTraining()
	{
		// The delegate is built and invoked at once, so the scene change happens immediately.
		CallbackSendAfter callback = delegate {
			GameStateManager.GotoSceneFromMenuBar(GameScene.SelfTraining, null);
		};
		callback();
	}

	public void OnListSnappedTeamMenu(IUIListObject item)
	{
		int selectIndex = (int)item.Data;
		// Snapping back onto the current menu only re-marks it and skips sound and redraw.
		if (selectIndex == teamSelectTrainingMenu) {
			teamListMenu.SetSelectedItemWithData(teamSelectTrainingMenu);
			return;
		}

		Sound.PlaySe(ScrollList.DEFAULT_SE_SNAPPED);
		tmpTeamSelectTrainingMenu = selectIndex;
		// The list is first put back on the old selection, and then the callback below moves it to
		// the new one with animation.
		teamListMenu.SetSelectedItemWithData(teamSelectTrainingMenu);
		teamListMenu.List.SetPositionToSelectedItem(false);
		
		CallbackSendAfter callback = delegate {

			teamSelectTrainingMenu = tmpTeamSelectTrainingMenu;

			teamListMenu.SetSelectedItemWithData(teamSelectTrainingMenu);
			teamListMenu.List.SetPositionToSelectedItem(true);
			UpdateView();	
		};
		callback();
	}

	public void OnListSelectTeamMenu()
	{
		int temporaryTeamMenu = (int)teamListMenu.SelectedItem.Data;
	}

	// チーム戦術トレーニングメニュー一覧を更新し、更新前の選択を返す
	private int UpdateTeamTrainingMenuList()
	{
		TrainingTeamMenuListGenerator menuListGenerator = (TrainingTeamMenuListGenerator)teamListMenu;
		menuListGenerator.SetList(teamStates);
		int prevTeamSelectTrainingMenu = teamSelectTrainingMenu;
		// Takes the generator's currently selected item, overwriting the selection until the
		// caller assigns the returned value back.
		teamSelectTrainingMenu = (int)teamListMenu.SelectedItem.Data;

		return prevTeamSelectTrainingMenu;
	}
	
	// チームトレーニング開始ボタン
	public void OnButtonClickTeamStartTraining()
	{
		// ロック中表示する
		if (waitLeftTime <= 0.0f) {
			// マスターデータから待ち時間を取得
			try {
				trainingWaitTime = GameConstantDataManager.Get("TRAINING_WAIT_TIME").intValue;
			}
			catch(Exception)
			{
				//待ち時間を0にしておく
				trainingWaitTime = 0;
				
			}
			// 有効な時間の場合
			if(0 < trainingWaitTime) {
				// The master value is in milliseconds, e.g. 1500 gives 1.5 seconds of a hidden
				// button.
				waitLeftTime = (float)(trainingWaitTime) / 1000f;
				teamButtonStartTraining.gameObject.SetActiveRecursively(false);
				if(lockButtonKey.active) {
					lockButtonKey.SetActiveRecursively(false);
				}
			}
			// The training is attempted whether or not a wait was set, but only when no wait is
			// pending.
			CalcTraining(false);
		}
	}
	
	// 対人戦開始ボタン
	public void OnButtonClickTeamStartGame()
	{
		DialogManager dialog = DialogManager.Instance;
		// The match starts from the dialog's Ok callback, whatever result value is passed.
		var systemDialog = dialog.CallAppliDialog(TextDataManager.Change("C_TRAINING_TEAM_MESSAGE_START_GAME"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
			delegate (Dialog dlg, int result) {
				CalcTraining(true); 
			}
		);
		systemDialog.SetButtonLabel(SystemDialog.Result.Ok, TextDataManager.Change("C_TRAINING_TEAM_BUTTON_DIALOG_START_GAME"));
	}

	private void CalcTraining(bool match)
	{
		int training = teamSelectTrainingMenu;
		TacticalTrainingData tacticalTraining = TacticalTrainingDataManager.Get(training);
		int needCost = tacticalTraining.training_point;
		// Random.Range with ints excludes its maximum, so the +1 makes each reward range
		// inclusive, e.g. 3 to 5 rolls 3, 4 or 5.
		int supporter = UnityEngine.Random.Range(tacticalTraining.supporter_cnt, tacticalTraining.max_supporter_cnt + 1);
		int exp = UnityEngine.Random.Range(tacticalTraining.experience, tacticalTraining.max_experience + 1);
		int gp = UnityEngine.Random.Range(tacticalTraining.game_point, tacticalTraining.max_game_point + 1);
		// When the cost process reports false, neither a training nor a match is started.
		if (!CostProcess.StartProcess(CostProcess.CostType.Training, needCost, true,
			delegate (CostProcess process) {
			}))
		{
			return;
		}

		if (!match) {
			sendParameterTraining.tactical_training_id = training;
			CallbackSendAfter callback = delegate {
				// 送信成功後のコールバックを置いておくところ
			};
			SendTraining(callback);
		} else {
			GotoLockerRoom(training, needCost, exp, gp, supporter);
		}
	}

	private void SendTraining(CallbackSendAfter callback)
	{
		// The callback is stored rather than passed down, because it may run only after the
		// level-up report or the tutorial clear finishes.
		callbackSendAfter = callback;
		new Network.MessageSaveTacticalTrainingState(delegate(Network.Message message) {
			Network.MessageSaveTacticalTrainingState msg = (Network.MessageSaveTacticalTrainingState)message;
			if (message.IsSuccess) {
				sendParameterTraining = new Network.MessageSaveTacticalTrainingState.SendParameter();
				
				// 状態差し替え
				TrainingTeamState newState = msg.State;
				// The server's state replaces the entry for its own training id, which need not be
				// the selected one.
				GameStateManager.TrainingTeamState.Value[newState.tactical_training_id] = newState;

				// ユーザーデータの更新
				UserData oldUserData = GameStateManager.UserData.Value;
				UserData newUserData = msg.UserData;

				// The tutorial2 object held before the update is filled from the server copy and
				// put back on the current user data after UpdateData.
				oldUserData.tutorial2.CopyFrom( newUserData.tutorial2 );
				GameStateManager.UserData.UpdateData(newUserData);
				GameStateManager.UserData.Value.tutorial2 = oldUserData.tutorial2;
				
				//所属選手の更新
				Dictionary<long, OwnedFootballerData> oldOwnedFootballerData = GameStateManager.OwnedFootballerData.Value;
				Dictionary<long, OwnedFootballerData> newOwnedFootballerData = msg.OwnedFootballers;
				GameStateManager.OwnedFootballerData.UpdateData(newOwnedFootballerData);
				
				// 表示の実態の変更
				UpdateView();
				bool levelUpFlag = false;
				LevelUpReportList report = new LevelUpReportList();
				// Each level-up kind is compared old against new; the list is hidden while any
				// report plays and shown again when it ends.
				levelUpFlag |= report.AutoAddClubLevelUp(oldUserData, newUserData);
				levelUpFlag |= report.AutoAddHomeTownStadiumLevelUp(oldUserData, newUserData);
				levelUpFlag |= report.AutoAddFootballerLevelUp(oldOwnedFootballerData, newOwnedFootballerData);
				if (levelUpFlag) {
					SetListVisible(false);
				}
				report.StartReport(delegate {
					if (levelUpFlag) {
						SetListVisible(true);
					}

					// When a tutorial clear opens, the stored callback is run later by
					// CallbackTutorial2 instead of here.
					if (StartT2MissionClear()) {
						return;
					}

					// 送信後コールバック
					if (callbackSendAfter != null) {
						callbackSendAfter();
					}
				});
				return true;
			} else {
				return false;
			}
		}, sendParameterTraining).Send();
	}

	// ロッカールームへの移行
	private void GotoLockerRoom(int training, int needCost, int addExperience, int addGamePoint, int addSupporter)
	{
		// The rewards rolled in CalcTraining are handed to the match object rather than sent to
		// the server here.
		GameObject theGameObject = (GameObject)Instantiate(prefabTheGame, Vector3.zero, Quaternion.identity);
		TheGame theGame = theGameObject.GetComponent<TheGame>();
		theGame.matchType = TheGame.MatchType.TrainingMatch;
		theGame.gameCost = needCost;
		theGame.trainingMatch_id = training;
		theGame.trainingMatch_exp = addExperience;
		theGame.trainingMatch_gamePoint = addGamePoint;
		theGame.trainingMatch_supporters = addSupporter;

		UserData user = GameStateManager.UserData.Value;
		// The stadium follows the user's current club level.
		theGame.stadiumID = ClubLevelDataManager.Get(user.level).stadium_id;
		theGame.isHomeGame = true;

		TrainingNpcMatchData trainingNpcData = DataBase.TrainingNpcMatchDataManager.Instance.GetRandom(training);
		NpcClubData npcData = NpcClubDataManager.Get(trainingNpcData.npc_club_id);

		GameResult.opponentEmblemID = npcData.emblem_id;
		GameResult.opponentDomainID = 0;

		TacticalTrainingData tacticalTrandingData = TacticalTrainingDataManager.Get(training);
		int formationIndex = tacticalTrandingData.formation_id;
		// Converts the 1-based formation id to the 0-based index expected for the NPC team.
		formationIndex--;
		GameObject opposingTeamObject = OpposingTeamManager.InstantiateNPCTeam(npcData, formationIndex);
		Team opposingTeam = opposingTeamObject.GetComponent<Team>();
		// The redirect handler is cleared and the Team scene is loaded only when the NPC object
		// has a Team component.
		if (opposingTeam) {
			GameStateManager.OnChangeScene = null;
			GameStateManager.LoadLevelAndEffect("Team");
		}
	}

	private void SendMatch()
	{
		// Without a transaction id, a transaction is begun first; its id goes into both the start
		// and save parameters, and SendMatch calls itself to send the start.
		if (sendParameterMatchStart.transaction_id == null) {
			new Network.MessageBeginTrainingMatchTransaction(delegate(Network.Message message) {
				Network.MessageBeginTrainingMatchTransaction msg = (Network.MessageBeginTrainingMatchTransaction)message;
				if (message.IsSuccess) {
					sendParameterMatchStart.transaction_id = msg.TransactionId;
					sendParameterMatchSave.transaction_id = msg.TransactionId;
					SendMatch();
					return true;
				} else {
					// 失敗
					return false;
				}
			}).Send();
		} else {
			new Network.MessageStartTrainingMatch(delegate(Network.Message message) {
				if (message.IsSuccess) {
					// A successful start is saved straight away with a Win result.
					SendMatchSave(Network.MessageSaveTrainingMatch.Result.Win);
					return true;
				} else {
					return false;
				}
			}, sendParameterMatchStart).Send();
		}
	}

	private void SendMatchSave(Network.MessageSaveTrainingMatch.Result result)
	{
		sendParameterMatchSave.result = result;
		new Network.MessageSaveTrainingMatch(delegate(Network.Message message) {
			Network.MessageSaveTrainingMatch msg = (Network.MessageSaveTrainingMatch)message;
			if (message.IsSuccess) {
				TrainingTeamState newState = msg.State;
				GameStateManager.TrainingTeamState.Value[newState.tactical_training_id] = newState;
				UserData oldUserData = GameStateManager.UserData.Value;
				UserData newUserData = msg.UserData;
				GameStateManager.UserData.UpdateData(newUserData);
				Dictionary<long, OwnedFootballerData> oldOwnedFootballerData = GameStateManager.OwnedFootballerData.Value;
				Dictionary<long, OwnedFootballerData> newOwnedFootballerData = msg.OwnedFootballers;
				GameStateManager.OwnedFootballerData.UpdateData(newOwnedFootballerData);
				List<int> trainings = msg.NextTraining;
				// Each training listed by the server is marked unlocked in the shared states.
				foreach (int next in trainings) {
					GameStateManager.TrainingTeamState.Value[next].status = TrainingTeamState.Status.Unlock;
				}
				// 表示の実態の変更
				InitialSetup();
				LevelUpReportList report = new LevelUpReportList();
				if (sendParameterMatchSave.result == Network.MessageSaveTrainingMatch.Result.Win) {
					TacticalTrainingData tactical = TacticalTrainingDataManager.Get(sendParameterMatchSave.tactical_training_id);
					int formationID = tactical.formation_id;
					// A won formation is added only once, though the formation report entry is
					// added on every win.
					if (GameStateManager.FomationData.Value.IndexOf(formationID) < 0) {
						GameStateManager.FomationData.Value.Add(formationID);
					}
					report.Add(LevelUpReportData.CreateFormationGet(formationID));
				}
				report.AutoAddClubLevelUp(oldUserData, newUserData);
				report.AutoAddHomeTownStadiumLevelUp(oldUserData, newUserData);
				report.AutoAddFootballerLevelUp(oldOwnedFootballerData, newOwnedFootballerData);
				// Unlike SendTraining, the list is hidden during this report even when no level-up
				// was found.
				SetListVisible(false);
				report.StartReport(delegate {
					SetListVisible(true);
					// 送信後コールバック
					if (callbackSendAfter != null) {
						callbackSendAfter();
					}
				});
				return true;
			} else {
				return false;
			}
		}, sendParameterMatchSave).Send();
	}

	private void SetListVisible(bool visible)
	{
		// Both calls receive the same flag, so children and list are switched together.
		teamListMenu.gameObject.DeactivateChildren(visible);
		teamListMenu.gameObject.SetActiveRecursively(visible);
	}

	private bool StartT2MissionClear()
	{
		bool open = false;
		
		UserData user = GameStateManager.UserData.Value;
		// The clear scene opens only at tutorial progress 1 when the tutorial reports cleared.
		if (user != null && user.tutorial2.progress == 1 && user.tutorial2.IsClear()) {
			UnityEngine.Object t2Scene = UnityEngine.Resources.Load( Tutorial2Scene.PREFAB_PATH );
			GameObject.Instantiate(t2Scene);
			
			objectT2scene = GameObject.FindObjectOfType( typeof(Tutorial2Scene) ) as Tutorial2Scene;
			if (objectT2scene != null) {
				objectT2scene.StartClearActionWithClearBits( user.tutorial2.clear_status,
				                                            new Tutorial2Scene.Callback( CallbackTutorial2 ),
				                                            false );
				// The clear bits are handed to the scene before the status is reset, and true is
				// returned only when the scene object was found.
				user.tutorial2.InitializeClearStatus();
				open = true;
			}
		}
		
		return open;
	}
	
	private void CallbackTutorial2( int _result )
	{
		// Destroying the tutorial object and unloading unused assets runs before the deferred
		// callback.
		if (objectT2scene != null) {
			GameObject.Destroy(objectT2scene.gameObject);
			objectT2scene = null;
			Resources.UnloadUnusedAssets();
		}

		// 送信後コールバック
		if (callbackSendAfter != null) {
			callbackSendAfter();
		}
	}

	/// <summary>
	/// 戦術マスタの数を返す
	/// </summary>
	/// <returns>チーム戦術マスターの数</returns>
	int GetMasteredTrainingMenuCount()
	{
		// Returns 0 before StartTrainingScreen has loaded the states.
		if (teamStates == null) {
			return 0;
		}

		int masterCount = 0;
		foreach (var state in teamStates) {
			if (state.Value.status == TrainingTeamState.Status.Master) {
				masterCount++;
			}
		}

		return masterCount;
	}
}
