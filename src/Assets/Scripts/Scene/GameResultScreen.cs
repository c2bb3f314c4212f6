/*
 * Shows the post-match result panel from the static GameResult data. Awake fills team names,
 * emblems, scores and the close-button label from that data and the loaded scene name, and turns
 * on at most one of the WIN/LOSS/DRAW objects. Start fills the scroll list with scorers and player
 * ratings, then either shows a warning dialog or runs the same follow-up callback directly. That
 * callback hides the list while GameResult.ReportLevelUp runs, then checks for a pending Tutorial2
 * clear and, in the League scene, the legend-mission state fetched from the server, which can
 * spawn legend dialogs or the appearance object. HideIt hands control back to the scene that
 * opened the result, resets every Team found and destroys this object.
 */
using System;
using UnityEngine;
using DataBase;
using PrefabTables;
using TeamInfo;
using LegendMission;

public class GameResultScreen : MonoBehaviour
{
	// Requires references on the editor
	public GameObject playerEmblem;
	public GameObject opponentEmblem;
	public GameObject WIN;
	public GameObject LOSS;
	public GameObject DRAW;
	public Label playerTeamName;
	public Label opponentName;
	public Label playerTeamScore;
	public Label opponentScore;
	public LabelButton closeButton;
	public ScrollList listInfo;
	public GameResultScreenListItem prefabListItemFootballer;
	public GameResultScreenListItem prefabListItemPointGetter;
	// ポジション点追加
	public GameResultScreenListItem prefabListItemPlayerEvaluation;

	/// <summary>
	/// Prefab cloned into m_appearanceLegendObj when a legend mission is running and its entry has
	/// not been viewed yet; the clone is destroyed again if the schedule data cannot be found.
	/// </summary>
	public CLegendAppearanceScene m_appearanceLegendPrefab = null;
	private CLegendAppearanceScene m_appearanceLegendObj = null;
	public int legendScheduleId = 10;

	/// <summary>
	/// Tutorial2Scene found after its prefab is instantiated in StartT2MissionClear;
	/// CallbackTutorial2 destroys it and clears this field.
	/// </summary>
	private Tutorial2Scene objectT2scene = null;
	
	//チーターアラート対応
    private bool isCheatUser = false;
    
	void Awake()
	{
		// setting data
		GameResult.isGameFinished = false;

		// All three result markers are hidden first so that only the one matching
		// GameResult.result becomes visible; a result outside the three cases leaves all of them
		// hidden.
		WIN.active = false;
		LOSS.active = false;
		DRAW.active = false;
		
		
		UserData userData = GameStateManager.UserData.Value;
		playerTeamName.text = userData.club_name;
		EmblemData emblemData = EmblemDataManager.Get(userData.emblem_id);
		
		// 初心者モードでは仮作成したチーム情報で上書き
		if (ShortTutorialManager.IsExec()) {
			TutorialTeamData tutoTeamData = GameStateManager.TutoTeamData.Value;
			playerTeamName.text = tutoTeamData.name;
			emblemData = EmblemDataManager.Get(tutoTeamData.emblem_id);
		}
		
		// emblemData is reused: it holds the player's (or tutorial team's) emblem here and is
		// reassigned to the opponent's emblem just below.
		playerEmblem.renderer.material.mainTexture = emblemData.LoadIcon();

		emblemData = EmblemDataManager.Get(GameResult.opponentEmblemID);
		opponentEmblem.renderer.material.mainTexture = emblemData.LoadIcon();

		opponentName.text = GameResult.opponentName;
		playerTeamScore.text = GameResult.playerTeamScore.ToString();
		opponentScore.text = GameResult.opposingTeamScore.ToString();

		// The close-button label depends on the scene that opened the result; a scene not listed
		// keeps the button's existing text.
		switch (Application.loadedLevelName)
		{
			case "League":
				closeButton.Text = TextDataManager.Change("C_LEAGUE_LABEL_NEXTGAME");
				break;
			case "Training":
				closeButton.Text = TextDataManager.Change("C_LEAGUE_LABEL_RETURNTRAINING");
				break;
			case "RepresentationGame":
			case "NightRepresentationGame":
				closeButton.Text = TextDataManager.Change("C_COMMON_BUTTON_OK");
				break;
			case "FriendMatchList":
			case "RealtimeMatch":
				closeButton.Text = TextDataManager.Change("C_COMMON_BUTTON_OK");
				break;
			case "Legend":
				closeButton.Text = TextDataManager.Change("C_COMMON_BUTTON_OK");
				break;
			default:
				break;
		}

		switch (GameResult.result)
		{
			case GameResult.Result.WIN:
				WIN.active = true;
				break;
			case GameResult.Result.Loss:
				LOSS.active = true;
				break;
			case GameResult.Result.Draw:
				DRAW.active = true;
				break;
		}
		

		//背景とリザルト文字が重なってしまうので暫定対応でカメラズレ
		CameraUtility.setupCamera();
	}

	/// <summary>
	/// Builds the list in order: a scorer header and scorer rows only when at least one goal was
	/// scored, then one trailing footballer row, then the rating section unless the short tutorial
	/// is running. For example, a 0-0 result skips the scorer section entirely.
	/// </summary>
	void Start()
	{
		// process scrollList
		if (GameResult.playerTeamScore != 0 || GameResult.opposingTeamScore != 0)
		{
			listInfo.CreateItem(prefabListItemPointGetter.gameObject);
			// Both scorer arrays are walked by the same index i, so row i holds the i-th goal of
			// each side and a side with fewer goals leaves its column empty. opposingTeamsScoreres
			// and both time arrays are read with that index and must be at least as long as
			// playerTeamsScoreres. Example: a 2-1 result fills both sides in row 0, only the left
			// side in row 1, and index 2 has two nulls, so the loop stops.
			for (int i = 0; i < GameResult.playerTeamsScoreres.Length; ++i)
			{
				string playerScorerName = GameResult.playerTeamsScoreres[i];
				string opponentScorerName = GameResult.opposingTeamsScoreres[i];

				// exit loop if there are no more scores
				if (playerScorerName == null && opponentScorerName == null)
					break;

				// add entry to list
				GameResultScreenListItem item = listInfo.CreateItem(prefabListItemFootballer.gameObject) as GameResultScreenListItem;
				if (playerScorerName != null)
				{
					item.viewName[GameResultScreenListItem.LEFT].Text = playerScorerName;
					// Minutes get a trailing apostrophe; a stored time of 37 shows as 37'.
					item.viewValue[GameResultScreenListItem.LEFT].Text = GameResult.playerTeamScoredTime[i].ToString() + "'";
				}
				if (opponentScorerName != null)
				{
					item.viewName[GameResultScreenListItem.RIGHT].Text = opponentScorerName;

					item.viewValue[GameResultScreenListItem.RIGHT].Text = GameResult.opposingTeamScoredTime[i].ToString() + "'";
				}
			}
			// An extra footballer row with no text set is appended after the scorer rows.
			listInfo.CreateItem(prefabListItemFootballer.gameObject);
		}

		// ポジション点追加
		if(ShortTutorialManager.IsExec()){
			// 初心者モードかつ限られたものに関してはポジション点を出さない
		}else{
			CreateEvaluationList();
		}
		
        // Follow-up step after the optional warning. The list is deactivated while
        // GameResult.ReportLevelUp runs and reactivated in its completion callback, right after
        // the Tutorial2 and legend checks start. The list camera rect is changed only when
        // CameraUtility.CheckGameScreen returns true.
        Dialog.Callback callback = (_dialog, _result)=>{
			// トレーニング実行時に起こりえたエラー回避
			GameStateManager.DeactivateChildren(listInfo.gameObject, false);
			listInfo.gameObject.SetActiveRecursively(false);
			GameResult.ReportLevelUp(()=>{
				// T2 ミッションクリア対応
				StartT2MissionClear();
				// レベルアップ報告が有った場合の対策
				GameStateManager.DeactivateChildren(listInfo.gameObject, true);
				listInfo.gameObject.SetActiveRecursively(true);
				
				if(CameraUtility.CheckGameScreen()){
					SetInfoListCam();
				}
			});
		};

        // When isCupNotOpen is set, the warning text key is chosen by scene and callback runs once
        // the user closes the dialog. Otherwise callback runs immediately with a null dialog and a
        // result of 0.
        if (GameResult.isCupNotOpen)
        {
			// 実際の試合では後半が始まらない場合
			string message = "C_CUP_MESSAGE_ERROR_START_SECOND_HALF_NOT_OPEN";
           
			if (Application.loadedLevelName == "NightRepresentationGame")
            {
                message = "C_NIGHT_CUP_MESSAGE_ERROR_START_SECOND_HALF_NOT_OPEN";
            }
            else if(Application.loadedLevelName == "RealtimeMatch")//チーターアラート対応
            {
                // The cheat flag is read once and cleared on GameStateManager, so a later result
                // screen does not see it again; a flagged user also has the realtime room session
                // id cleared.
                isCheatUser = GameStateManager.RealtimeMatchIsCheatUser;
                GameStateManager.RealtimeMatchIsCheatUser = false;
                
                if(isCheatUser)
                {
                    message = "C_REALTIME_MATCH_TO_BLACK_LIST_MESSAGE";
                    GameStateManager.SetRealtimeMatchRoomSessionId(null); 
                }
                else
                {
                    message = "C_REALTIME_MATCH_WARNING_TIME_OVER";
                }
            }
            DialogManager.Instance.CallAppliDialog(TextDataManager.Change(message), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, callback);
        }
        else
        {
            callback(null, 0);
        }
	}

	/// <summary>
	///  ポジション点追加
	/// </summary>
	private void CreateEvaluationList(){
		// Adds the rating header, then one row per entry of playerTeamMembers up to the first null
		// name. playerTeamRatings is read with the same index, so it must be at least as long as
		// the member array.
		listInfo.CreateItem(prefabListItemPlayerEvaluation.gameObject);
		for (int i = 0; i < GameResult.playerTeamMembers.Length; ++i)
		{
			// Exit loop if there are no more scores.
			string playerMemberName = GameResult.playerTeamMembers[i];
			if (playerMemberName == null) break;
			
			// Add entry to list.
			GameResultScreenListItem item = listInfo.CreateItem(prefabListItemFootballer.gameObject) as GameResultScreenListItem;
			item.viewName[GameResultScreenListItem.LEFT].Text = playerMemberName;
			float rating = GameResult.playerTeamRatings[i];
			string ratingText;
			
			// 1未満は出場していないとみなす
			if(rating < 1f){
				ratingText = TextDataManager.Change("C_LEAGUE_LABEL_EVALUATION_NOT_PLAY");
			}else{
				// A rating of 1 or more is shown with one decimal, for example 6f shows as "6.0";
				// anything below 1 shows the localized not-played text instead.
				ratingText = rating.ToString("F1");
			}
			item.viewValue[GameResultScreenListItem.LEFT].Text = ratingText;
		}
	}
	
	
	/// <summary>
	/// Tells the scene that opened the result that the result is closed. League brings panel 0 back
	/// immediately and clears LeagueManager.resultScreenIsOpen, and Training restarts its screen.
	/// The other match scenes clear isOpenResult, but only when their scene object is found.
	/// </summary>
	public void HideIt()
	{
		// destroy result screen and return to appropriate scene
		switch (Application.loadedLevelName)
		{
			case "League":
				UIPanelManager panelManager = FindObjectOfType(typeof(UIPanelManager)) as UIPanelManager;
				panelManager.BringInImmediate(0);
				LeagueManager leagueManager = FindObjectOfType(typeof(LeagueManager)) as LeagueManager;
				leagueManager.resultScreenIsOpen = false;
				break;
			case "Training":
				TrainingScene.Instance.StartTrainingScreen();
				break;
			case "RepresentationGame":
                RepresentationGameScene representationGameScene = FindObjectOfType(typeof(RepresentationGameScene)) as RepresentationGameScene;
                if (representationGameScene != null)
                {
                    representationGameScene.isOpenResult = false;
                }
				break;
            case "NightRepresentationGame":
                NightRepresentationGameScene CupScene = FindObjectOfType(typeof(NightRepresentationGameScene)) as NightRepresentationGameScene;
                if (CupScene != null)
                {
                    CupScene.isOpenResult = false;
                }
                break;
			case "FriendMatchList":
				FriendMatchScene objectFriendMatchScene = FindObjectOfType(typeof(FriendMatchScene)) as FriendMatchScene;
				if (objectFriendMatchScene != null)
				{
					objectFriendMatchScene.isOpenResult = false;
				}
				break;
			case "Legend":
				LegendMissionScene objectLegendMissionScene = FindObjectOfType(typeof(LegendMissionScene)) as LegendMissionScene;
				if (objectLegendMissionScene != null)
				{
					objectLegendMissionScene.isOpenResult = false;
				}
				break;
			case "RealtimeMatch":
				RealtimeMatchScene objectRealtimeMatchScene = FindObjectOfType(typeof(RealtimeMatchScene)) as RealtimeMatchScene;
				if (objectRealtimeMatchScene != null)
				{
					objectRealtimeMatchScene.isOpenResult = false;
				}
				break;
				default:
				break;
		}

		// destroy players
		Team[] teams = FindObjectsOfType(typeof(Team)) as Team[];
		foreach (var team in teams)
			team.ResetTeamAndPlayers();

		Destroy(gameObject);
	}
	
	/// <summary>
	/// True only when the active scene is "League"; StartT2MissionClear and CallbackTutorial2 use
	/// it to decide whether the legend check runs.
	/// </summary>
	private bool checkLoadName()
	{
		bool isLoad = false;
		switch (Application.loadedLevelName)
		{
			case "League":
				isLoad = true;
				break;
			default:
				break;
		}
		return isLoad;
	}
	
	/// <summary>
	/// リーグから起動される場合のみ対応LegendMission 起動チェック
	/// </summary>
	/// <returns>
	/// リーグから起動される場合のみ対応<c>true</c> if this instance check legend start load name; otherwise, <c>false</c>.
	/// </returns>
	private bool checkLegendStartLoadName()
	{
		// The same League-only test. It decides whether legend info is fetched from the server and
		// whether the start and end dialogs in checkLegendState may appear.
		bool isLoad = false;
		switch (Application.loadedLevelName)
		{
			case "League":
				isLoad = true;
				break;
			default:
				break;
		}
		return isLoad;
	}
	
	/// <summary>
	/// レジェンドミッションの状況を確認する.
	/// </summary>
	private void getLegendState () 
	{
		// In League, fresh legend info is requested and checkLegendState becomes the success
		// handler. In any other scene, checkLegendState runs at once with a null message on the
		// cached GameStateManager.LegendInfo.
		if(checkLegendStartLoadName())
		{
			new Network.MessageGetLegendInfo(checkLegendState, OnCallbackLegendErrorDialog).Send();
		}
		else
		{
			checkLegendState(null);
		}
	}
	
	/// <summary>
	/// レジェンド判定コールバック	
	/// </summary>
	/// <returns><c>true</c>, 成功して状態を確認出来た場合, <c>false</c> otherwise.</returns>
	public bool checkLegendState(Network.Message _message)
	{	

		// In League the message must have succeeded, and its data replaces the cached LegendInfo
		// before anything is read. A failed message returns false and leaves the cache unchanged.
		if(checkLegendStartLoadName ())
		{
			if (!_message.IsSuccess) return false;

			Network.MessageGetLegendInfo e = _message as Network.MessageGetLegendInfo;
			GameStateManager.LegendInfo.UpdateData(e.InfoData);
		}

		// With a current schedule id, the branch depends on the sign of GetTimeSpanFromEnd. A
		// negative span is treated as a running mission, which may show an unviewed end message
		// for the previous schedule or the start sequence; otherwise an unviewed end message for
		// the current schedule is looked for. With a schedule id of 0, only the previous
		// schedule's end message is checked.
		LegendInfo legendInfo = GameStateManager.LegendInfo.Value;
		if (legendInfo.legend_schedule_id != 0) 
		{
			LegendScheduleData scheduleData = LegendScheduleDataManager.Get(legendInfo.legend_schedule_id);
			
			// サーバーコネクト前にロビーに戻った時に破壊
			if(scheduleData == null)
			{
				// Missing schedule data also tears down any appearance object created earlier and
				// ends the check without any dialog.
				if(m_appearanceLegendObj != null)
				{
					Destroy(m_appearanceLegendObj.gameObject);
					m_appearanceLegendObj = null;
				}
				return true;
			}
			
			// レジェンドミッションが始まっている。
			if (scheduleData.GetTimeSpanFromEnd(GameStateManager.GetCurrentTime()).TotalSeconds < 0)
			{
				// legend mission end
				// いつのターンかわからない終了メッセージ処理
				if(legendInfo.previous_legend_schedule_id != 0&& checkLegendStartLoadName())
				{
					// Circle result index 1 is the entry examined. The end message appears only
					// when entry_viewed is 1 and result_viewed is 0, and showing it returns early,
					// so the start sequence below is skipped.
					if(legendInfo.previous_legend_circle_result != null)
					{
						if(legendInfo.previous_legend_circle_result[1].entry_viewed == 1 && legendInfo.previous_legend_circle_result[1].result_viewed == 0)
						{
							LegendScheduleData previousscheduleData = LegendScheduleDataManager.Get(legendInfo.previous_legend_schedule_id);
							
							//Captain Log
							string captainName = string.Empty;
							// A manager_flg of 0 takes the captain name from PC footballer data
							// and stops without a dialog if that footballer is missing; any other
							// value uses manager_name.
							if(previousscheduleData.manager_flg == 0)
							{
								int captainId = previousscheduleData.captain_id;
								PcFootballerData captain = PcFootballerDataManager.GetPcFootBaller(captainId);
								if(captain == null)
								{
									return true;
								}
								captainName = captain.name;
							}
							else
							{
								captainName = previousscheduleData.manager_name;
							}
							
							string message = LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_END");
							message = string.Format(message, captainName);
							
							// load prefab and instantiate it
							GameObject prefabLegendDialog = Resources.Load("LegendMission/LegendDialog") as GameObject;
							GameObject objLegendDialogObj = Instantiate(prefabLegendDialog) as GameObject;
							
							// setting to datas
							LegendDialog script = objLegendDialogObj.GetComponent<LegendDialog>();
							script.setTextLabel(message);
							script.setCallBack(LegendCallBack,null);
							script.ELegendDialogButtonType = eLegendDialogButtonType.OK;
							script.ELegendDialogCallBackType = eLegendDialogCallBackType.RESULT;
							
							prefabLegendDialog = null;
							objLegendDialogObj = null;
							script = null;
							
							Resources.UnloadUnusedAssets();
							return true;
						}
					}
				}
				
				// ミッションが始まったら初回確認.
				LegendCircleResult circleResult =legendInfo.legend_circle_result[1];
				// The first time a running mission is seen (entry_viewed 0) in League, and only if
				// IsCanPlayLegendMission allows it, the appearance object builds the legend model,
				// turns on its light and starts the menu blink.
				if(circleResult.entry_viewed == 0 && checkLegendStartLoadName())
				{
					// validity チェック
					if(GameStateManager.IsCanPlayLegendMission() == false)
					{
						return true;
					}
					
					m_appearanceLegendObj = Instantiate(m_appearanceLegendPrefab) as CLegendAppearanceScene;
					if(m_appearanceLegendObj != null)
					{
						if(scheduleData != null)
						{
							m_appearanceLegendObj.createLegendPlayerModel(scheduleData);
							m_appearanceLegendObj.changeLightActive(true);
							GameStateManager.SetBlinkLegendMission(true);
							
							// The appearance object calls this delegate with a schedule to
							// announce. Closing the start dialog calls LegendCallBack and then
							// sends MessageSaveLegendEntryViewed with that schedule's id.
							m_appearanceLegendObj.starteEngineRotation( delegate (int in_index,LegendScheduleData in_scheduleData)
							{	
								//Captain Log
								string captainName = string.Empty;
								if(in_scheduleData.manager_flg == 0)
								{
									PcFootballerData captain = PcFootballerDataManager.GetPcFootBaller(in_scheduleData.captain_id);
									if(captain == null)
									{
										return;
									}
									captainName = captain.name;
								}
								else
								{
									captainName = in_scheduleData.manager_name;
								}

								string message = LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_START");

								message = string.Format(message, captainName);

								// ミッションの始まり表示
								// load prefab and instantiate it
								GameObject prefabLegendDialog = Resources.Load("LegendMission/LegendDialog") as GameObject;
								GameObject objLegendDialogObj = Instantiate(prefabLegendDialog) as GameObject;
								
								// setting to datas
								LegendDialog script = objLegendDialogObj.GetComponent<LegendDialog>();
								script.setTextLabel(message);
								// 見たことをサーバに残す
								script.setCallBack(delegate { LegendCallBack(); new Network.MessageSaveLegendEntryViewed(null, in_scheduleData.id).Send(); },null);
								script.ELegendDialogButtonType = eLegendDialogButtonType.OK;
								script.ELegendDialogCallBackType = eLegendDialogCallBackType.ENTRY;
								
								prefabLegendDialog = null;
								objLegendDialogObj = null;
								script = null;
								
								Resources.UnloadUnusedAssets();

								}
							);
						}
						else
						{
							if(m_appearanceLegendObj != null)
							{
								Destroy (m_appearanceLegendObj.gameObject);
								m_appearanceLegendObj = null;
							}
						}
					}
					Resources.UnloadUnusedAssets();
				}
				// エントリー確認済み ＆ 試合結果未確認
				else if(circleResult.entry_viewed == 1 && circleResult.result_viewed == 0)
				{
					GameStateManager.SetBlinkLegendMission(true);
					// ホーム画面に戻ったタイミングで点滅をやめる (TopScene.cs).
				}
			}
			else
			{
				// The time-to-end is not negative, so the current schedule's end message is
				// checked with in_isCheckTime set.
				checkLegendMissionEndDialog(legendInfo,true);
			}
		}
		else 
		{
			checkLegendMissionEndDialog(legendInfo);
		}
		
		return true;
	}

	/// <summary>
	/// コールバック(エラー)
	/// </summary>
	/// <returns>
	/// The callback error dialog.
	/// </returns>
	/// <param name='message'>
	/// Message.
	/// </param>
    /// <param name='error'>
	/// エラータイプ。
	/// </param>
    /// <param name='status'>
	/// ステータス。。
	/// </param>
	private bool OnCallbackLegendErrorDialog(Network.Message message,Network.ErrorType error,Network.StatusCode status){
		// OnMenuを過ぎていたら巻き戻される…
		if(error == Network.ErrorType.Connect) {
			// Only a connection error is handled here: it moves to the Top scene and returns true.
			// Any other error type returns false.
			GameStateManager.GotoScene(GameScene.Top);
			return true;
		}else{
			return false;
		}
	}
	
	/// <summary>
	/// Tutorial2の報酬があるか確認して出力する.
	/// 
	/// ※変な場所に置いてるかもしれない
	/// </summary>
	private void StartT2MissionClear(){
		// Runs from the level-up callback. With tutorial2 progress 1 and a pending clear, the
		// Tutorial2 clear sequence starts, and its callback runs the legend check later.
		// Otherwise, in League, isReady lets the legend check run here once the tutorial is
		// complete and legend missions are enabled. Example: progress 1, not cleared, League scene
		// gives isReady true.
		bool isReady = false;
		
		UserData userData = GameStateManager.UserData.Value;
		if(userData != null){
			if(userData.tutorial2.progress == 1){
				// エラー置きタイミングでクリアしていたら出力
				if(userData.tutorial2.IsClear()){
					UnityEngine.Object objectPrefab = Resources.Load(Tutorial2Scene.PREFAB_PATH);
					UnityEngine.Object.Instantiate(objectPrefab);;
					objectPrefab = null;
					objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
					if(objectT2scene != null){
						objectT2scene.StartClearActionWithClearBits(userData.tutorial2.clear_status,CallbackTutorial2,false);
						
						// カウンタ初期化
						userData.tutorial2.InitializeClearStatus();
					}
				}else if(checkLoadName()){
					isReady = true;
				}
			}else if(checkLoadName()){
				isReady = true;
			}
		}
		// 状態取得する必要がある場合は以下実行
		if(isReady && userData.IsCompletedTutorial() && GameStateManager.IsEnableLegendMission())
		{
			// The blink is switched off before legend state is re-read; checkLegendState switches
			// it back on when the mission still needs attention.
			GameStateManager.SetBlinkLegendMission(false);
			getLegendState();
		}
	}
	
	/// <summary>
	/// レジェンド コールバック
	/// </summary>
	public void LegendCallBack()
	{

	}
	
	/// <summary>
	/// レジェンドミッション終了 確認ダイアログ.
	/// </summary>
	/// <param name='in_info'>
	/// レジェンドミッションの情報
	/// </param>
	/// <param name='in_isCheckTime'>
	/// リザルトが起動されたタイミングで入っているフラグ.
	/// いつ、前状態の終了が確認されていなくてリザルトに飛んだか分かりません
	/// なので、通常状態とリザルトに抜けて表示される場合で場合分けします。
	/// いつ、ターンが終わったか分かりまでせん。
	/// </param>
	private void checkLegendMissionEndDialog(LegendInfo in_info,bool in_isCheckTime = false)
	{
		// Without in_isCheckTime the previous schedule is examined; with it, the current schedule.
		// Either way the end message needs entry_viewed 1 and result_viewed 0 at circle result
		// index 1, and a missing PC captain ends the method without a dialog.
		if(!in_isCheckTime)
		{
			// 通常遷移時
			if(in_info.previous_legend_schedule_id != 0)
			{
				if(in_info.previous_legend_circle_result != null)
				{
					if(in_info.previous_legend_circle_result[1].entry_viewed == 1 && in_info.previous_legend_circle_result[1].result_viewed == 0)
					{
						LegendInfo legendInfo = GameStateManager.LegendInfo.Value;
						LegendScheduleData scheduleData = LegendScheduleDataManager.Get(legendInfo.previous_legend_schedule_id);
						
						//Captain Log
						string captainName = string.Empty;
						if(scheduleData.manager_flg == 0)
						{
							int captainId = scheduleData.captain_id;
							PcFootballerData captain = PcFootballerDataManager.GetPcFootBaller(captainId);
							if(captain == null)
							{
								return;
							}
							captainName = captain.name;
						}
						else
						{
							captainName = scheduleData.manager_name;
						}
						
						string message = LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_END");
						message = string.Format(message, captainName);
						
						// load prefab and instantiate it
						GameObject prefabLegendDialog = Resources.Load("LegendMission/LegendDialog") as GameObject;
						GameObject objLegendDialogObj = Instantiate(prefabLegendDialog) as GameObject;
						
						// setting to datas
						LegendDialog script = objLegendDialogObj.GetComponent<LegendDialog>();
						script.setTextLabel(message);
						script.setCallBack(LegendCallBack,null);
						script.ELegendDialogButtonType = eLegendDialogButtonType.OK;
						script.ELegendDialogCallBackType = eLegendDialogCallBackType.RESULT;
						
						prefabLegendDialog = null;
						objLegendDialogObj = null;
						script = null;
	
						Resources.UnloadUnusedAssets();
					}
				}
			}
		}
		else
		{
			//データの取得
			if(in_info.legend_schedule_id != 0)
			{
				// 現在状態を確認
				LegendCircleResult circleResult =in_info.legend_circle_result[1];
				if(circleResult.entry_viewed == 1 && circleResult.result_viewed == 0)
				{
					LegendInfo legendInfo = in_info;
					LegendScheduleData scheduleData = LegendScheduleDataManager.Get(legendInfo.legend_schedule_id);
					int captainId = scheduleData.captain_id;
					
					//Captain Log
					string captainName = string.Empty;
					if(scheduleData.manager_flg == 0)
					{
						PcFootballerData captain = PcFootballerDataManager.GetPcFootBaller(captainId);
						if(captain == null)
						{
							return;
						}
						captainName = captain.name;
					}
					else
					{
						captainName = scheduleData.manager_name;
					}
					
					string message = LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_END");
					message = string.Format(message, captainName);
					
					// load prefab and instantiate it
					GameObject prefabLegendDialog = Resources.Load("LegendMission/LegendDialog") as GameObject;
					GameObject objLegendDialogObj = Instantiate(prefabLegendDialog) as GameObject;
					
					// setting to datas
					LegendDialog script = objLegendDialogObj.GetComponent<LegendDialog>();
					script.setTextLabel(message);
					script.setCallBack(LegendCallBack,null);
					script.ELegendDialogButtonType = eLegendDialogButtonType.OK;
					script.ELegendDialogCallBackType = eLegendDialogCallBackType.RESULT;
					
					prefabLegendDialog = null;
					objLegendDialogObj = null;
					script = null;
	
					Resources.UnloadUnusedAssets();
				}
			}
		}
	}
	
	/// <summary>
	/// T2 Memo
	/// </summary>
	/// <param name="_result"></param>
	private void CallbackTutorial2(int _result)
	{
		// Runs when the Tutorial2 clear sequence ends. The scene object is destroyed, then, in
		// League and with legend missions enabled, the legend check that StartT2MissionClear
		// deferred runs.
		if(objectT2scene != null){
			Destroy(objectT2scene.gameObject);
			objectT2scene = null;
			
			Resources.UnloadUnusedAssets();
		}
		
		if(GameStateManager.IsEnableLegendMission() && checkLoadName())
		{
			GameStateManager.SetBlinkLegendMission(false);
			getLegendState();
		}
		
	}

	/// <summary>
	/// リザルト一覧のカメラ表示範囲を設定する
	/// </summary>
	public void SetInfoListCam()
	{
		// The lookup uses a full hierarchy path under the cloned "Result Screen" object, so
		// renaming any object on that path makes it find nothing. In that case nothing changes,
		// and the same holds if the controller component is missing.
		GameObject gameObject = GameObject.Find("Result Screen(Clone)/Score Frame/InformationList/AutoScrollListCamera");
		if(gameObject != null)
		{
			ScrollListCameraController script = gameObject.GetComponent<ScrollListCameraController>();
			if(script != null)
			{
				script.SetCamRect(0.05f,0.22f,0.9f,0.28f);
			}
		}
	}
}
