/*
 * A Unity button behaviour on the team-editing screen that picks its label and deck-limit setup in
 * Start from whichever mode flag on teamManager is set, then performs that mode's action when
 * ScoutOpponent is clicked. Modes are tested in a fixed order: cup sign-up, night cup, legend,
 * realtime match, then a running TheGame, then the menu fallback. The registration modes validate
 * the deck through deckLimit and send a save message. On success the callback stores the team in
 * GameStateManager and opens a completion dialog. Inside a stage the button toggles between the
 * player's team and the opponent's; otherwise it saves edits or leaves for the player list.
 */
using UnityEngine;

public class ScoutButton : MonoBehaviour {

//	 Fields 

	public TeamManager teamManager;

	/// <summary>
	/// Found by type in Start; it is null when the scene has no TheGame, which routes both Start
	/// and ScoutOpponent to the menu branches.
	/// </summary>
	TheGame	game;

	/// <summary>
	/// Holds the Tutorial2Scene created in StartT2MissionClear until CallbackTutorial2 destroys it
	/// and clears this reference.
	/// </summary>
	Tutorial2Scene objectT2scene;
	
	/// <summary>
	/// 本戦チームラベル
	/// </summary>
	public Label ScountButtonLabel;
    /// <summary>
    /// 高度制限管理
    /// </summary>
    public DeckLimit deckLimit;

    /// <summary>
    /// ボタンが画面に表示されたとき1回呼ばれる
    /// </summary>
	void Start () {
		game = FindObjectOfType(typeof(TheGame)) as TheGame;
        // A fresh DeckLimit replaces whatever was assigned in the inspector, so every branch below
        // configures this new instance.
        deckLimit = new DeckLimit();
        // カップ
        if(teamManager.teamSignUp)
        {
            ScountButtonLabel.Text = TextDataManager.Change("C_CUP_DECK_SIGN_UP");
            CupInfo cupInfo = GameStateManager.CupInfo.Value;
            // Stays 0 when there is no open current phase and no next schedule, and that 0 is then
            // written into deckLimit.cup_schedule_id.
            int scheduleId = 0;

            if(cupInfo != null)
            {
                CupScheduleData currentScheduleData = null;
                CupScheduleData nextScheduleData = null;
                CupSchedulePhaseData phaseData = null;

                // A schedule id of 0 or less means no current schedule, so the schedule and phase
                // lookups are skipped.
                if (cupInfo.current_cup_schedule_id > 0)
                {
                    currentScheduleData = CupScheduleDataManager.Get(cupInfo.current_cup_schedule_id);
                    if (currentScheduleData != null)
                    {
                        phaseData = CupSchedulePhaseDataManager.GetData(currentScheduleData.cup_schedule_phase_group_id, cupInfo.current_cup_phase_number);
                    }
                }

                if (cupInfo.next_cup_schedule_id > 0)
                {
                    nextScheduleData = CupScheduleDataManager.Get(cupInfo.next_cup_schedule_id);
                }

                // The current schedule wins only if its phase is open at the current game time.
                // For example, current 5 with an open phase gives 5. Current 5 with a closed phase
                // and next 6 found gives 6.
                if (phaseData != null && phaseData.IsOpening(GameStateManager.GetCurrentTime()))
                {
                    scheduleId = cupInfo.current_cup_schedule_id;
                }
                else if (nextScheduleData != null)
                {
                    scheduleId = cupInfo.next_cup_schedule_id;
                }

                deckLimit.cup_schedule_id = scheduleId;
                // In this branch Init only runs when CupInfo has a value.
                deckLimit.Init(teamManager);
            }
        }
        // ナイトカップ
        else if (teamManager.teamNightCup)
        {
            ScountButtonLabel.Text = TextDataManager.Change("C_CUP_DECK_SIGN_UP");
            deckLimit.Init(teamManager);
        }
        // Legend
        else if (teamManager.teamLegend)
        {
            ScountButtonLabel.Text = TextDataManager.Change("C_CUP_DECK_SIGN_UP");
            deckLimit.Init(teamManager);
        }
        // リアドロ
        else if (teamManager.teamRealtimeMatch)
        {
            // A first registration shows the sign-up text, and editing an already registered team
            // shows the save text.
            if (!GameStateManager.IsRealtimeMatchTeamEdit)
            {
                ScountButtonLabel.Text = TextDataManager.Change("C_CUP_DECK_SIGN_UP");
            }
            else
            {
                ScountButtonLabel.Text = TextDataManager.Change("C_REALTIME_MATCH_DECK_EDIT_SAVE_BUTTON");
            }

            // The regulation is cleared only when the regulation check is off; ScoutOpponent
            // likewise skips IsLimitCheck in that case.
            if (!GameStateManager.IsRealtimeMatchDeckRegulationCheck)
            {
                GameStateManager.ClearTournamentRegulation();
            }

            // matchType is set before Init so that Init runs with realtime-match settings.
            deckLimit.matchType = TheGame.MatchType.RealtimeMatch;
            deckLimit.Init(teamManager);
        }
        // リアドロ以外
        else 
        {
            // Unity's bool conversion is false for a missing or destroyed TheGame. Without a stage
            // the button becomes the sell-players button, and the early return keeps the scout
            // label below from overwriting it.
            if (!game)
            {
                ScountButtonLabel.Text = TextDataManager.Change("C_TEAM_SELL_PLAYERS");
                deckLimit.Init(teamManager);
                return;
            }

            ScountButtonLabel.Text = TextDataManager.Change("C_GAME_UI_SCOUT");
        }
	}

    /// <summary>
    /// ボタンが表示されたとき
    /// </summary>
    void OnEnable()
    {
    }

    /// <summary>
    /// 毎フレーム呼ばれる
    /// </summary>
    void Update()
    {
        // Forwards the per-frame tick to deckLimit, which Start has already created because Unity
        // runs Start before the first Update.
        deckLimit.Update();
    }

    /// <summary>
    /// チーム編成終了
    /// </summary>
	public void ScoutOpponent () {
		// The click sound plays before any validation, so rejected presses still sound.
		Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);
        // チーム登録
        if(teamManager.teamSignUp)
        {
            // A failed limit check aborts silently here; no request is sent.
            if(!deckLimit.IsLimitCheck())
            {
                return;
            }
            
            // The isUpdated flag is read and then reset before any request is sent.
            bool isUpdate = teamManager.isUpdated;
            teamManager.isUpdated = false;
            // 登録後デッキ編集時はアップデート
            CupInfo cupInfo = GameStateManager.CupInfo.Value;
            if (cupInfo != null)
            {
                if(!GameStateManager.IsCupDeckSignUp())
                {
                    isUpdate = true;
                }
            }

            // The save request goes out only when Init produced cup data; otherwise the click does
            // nothing beyond the sound.
            if (deckLimit._cupData != null)
            {
                TeamData tData = teamManager.cupSaveTeamData;
                int cupNumber = deckLimit._cupData.cup_number;
                // The cup number is written into the team data and also passed as a separate
                // message argument.
                tData.SetCupNumber(cupNumber);
                new Network.MessageSaveUserTeam((Network.Message message) =>
                {
                    Network.MessageSaveUserTeam msg = (Network.MessageSaveUserTeam)message;
                    // The two registration-refusal codes are checked before IsSuccess and each
                    // gets its own dialog. The callback returns true for them and for success, and
                    // false for any other failure.
                    if (msg.status_Code == Network.StatusCode.CANNOT_JOIN_REGISTRATION_CUP_MATCH)
                    {
                        ShowTheDialogueSignUpError("C_CUP_DECK_SIGN_UP_ERROR");
                        return true;
                    }
                    // レベル制限
                    if (msg.status_Code == Network.StatusCode.CANNOT_JOIN_REGISTRATION_CUP_MATCH_LEVEL)
                    {
                        ShowTheDialogueSignUpError("C_CUP_DECK_SIGN_UP_LEVEL_ERROR");
                        return true;
                    }
                    if (message.IsSuccess)
                    {
                        //--- データ保存
                        GameStateManager.SaveCupTeamData(tData);
                        // 登録済みか判定できるように値を設定
                        CupInfo info = GameStateManager.CupInfo.Value;
                        // Reset to 0, then set to the current schedule id if both the current id
                        // and phase number are positive, else to the next schedule's. For example,
                        // current 0 with next 7 and phase 1 gives 7. It stays 0 if neither pair
                        // qualifies.
                        GameStateManager.cupTeamRegistFlag = 0;
                        if (info.current_cup_schedule_id > 0 && info.current_cup_phase_number > 0)
                        {
                            GameStateManager.cupTeamRegistFlag = info.current_cup_schedule_id;
                        }
                        else if (info.next_cup_schedule_id > 0 && info.next_cup_phase_number > 0)
                        {
                            GameStateManager.cupTeamRegistFlag = info.next_cup_schedule_id;
                        }
                        //---

                        ShowTheDialogueSignUp();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }, tData, cupNumber).Send();
            }
        }
        // ナイトカップ登録
        else if (teamManager.teamNightCup)
        {
            // レジェンド制限チェック状態確認
            TeamManager mng = FindObjectOfType(typeof(TeamManager)) as TeamManager;
            // The legend check runs only if a TeamManager is found in the scene. That instance
            // replaces deckLimit.teamManager before IsLegendMaxCheck reads it.
            if (mng!=null)
            {
                deckLimit.teamManager = mng;
                // 不正なチームデータか、レベル制限外になっている場合は保存エラーにする
                if (!deckLimit.IsLegendMaxCheck())
                {
                    return;
                }
            }
            
            // 登録後デッキ変更時はアップデート
            bool isUpdate = teamManager.isUpdated;
            teamManager.isUpdated = false;
            // The sign-up state is read before sending, so it reflects registration status prior
            // to this save.
            if (!GameStateManager.IsNightCupDeckSignUp())
            {
                isUpdate = true;
            }

            // tData is captured by the callback, so the same object that is sent is what gets
            // saved locally on success.
            TeamData tData = teamManager.NightCupSaveTeamData;

            new Network.MessageSaveNightCupUserTeam((Network.Message message) =>
            {
                Network.MessageSaveNightCupUserTeam msg = (Network.MessageSaveNightCupUserTeam)message;
                if (msg.status_Code == Network.StatusCode.CANNOT_JOIN_REGISTRATION_CUP_MATCH)
                {
                    ShowTheDialogueNightCupSignUpError();
                    return true;
                }
                if (message.IsSuccess)
                {
                    //--- データ保存
                    GameStateManager.SaveNightCupTeamData(tData);
                    //---

                    ShowTheDialogueNightCupSignUp();
                    return true;
                }
                else
                {
                    return false;
                }
            }, tData).Send();
        }
        // Legend
        else if (teamManager.teamLegend)
        {
            // Legend制限チェック状態確認
            TeamManager mng = FindObjectOfType(typeof(TeamManager)) as TeamManager;
            // Same pattern as the night cup branch: the scene's TeamManager is assigned to
            // deckLimit before the legend cap check, and a failure stops the save.
            if (mng != null)
            {
                deckLimit.teamManager = mng;
                // 不正なチームデータか、制限外になっている場合は保存エラーにする
                if (!deckLimit.IsLegendMaxCheck())
                {
                    return;
                }
            }

            // 登録後デッキ編集時はアップデート
            bool isUpdate = teamManager.isUpdated;
            teamManager.isUpdated = false;
            if (!GameStateManager.IsLegendDeckSignUp())
            {
                isUpdate = true;
            }

            TeamData tData = teamManager.LegendSaveTeamData;

            new Network.MessageSaveLegendUserTeam((Network.Message message) =>
            {
                Network.MessageSaveLegendUserTeam msg = (Network.MessageSaveLegendUserTeam)message;
                // Only the general refusal code is handled specially here; the level-restriction
                // code is not checked in this mode.
                if (msg.status_Code == Network.StatusCode.CANNOT_JOIN_REGISTRATION_CUP_MATCH)
                {
                    ShowTheDialogueLegendSignUpError();
                    return true;
                }
                if (message.IsSuccess)
                {
                    GameStateManager.SaveLegendTeamData(tData);
                    ShowTheDialogueLegendSignUp();
                    return true;
                }
                else
                {
                    return false;
                }
            }, tData).Send();
        }
        //-- リアドロ
        else if (teamManager.teamRealtimeMatch)
        {
            // The realtime limit check runs only when the regulation check is on, consistent with
            // Start clearing the regulation otherwise.
            if (GameStateManager.IsRealtimeMatchDeckRegulationCheck)
            {
                deckLimit.matchType = TheGame.MatchType.RealtimeMatch;
                if (!deckLimit.IsLimitCheck())
                {
                    return;
                }
            }

            bool isUpdate = teamManager.isUpdated;
            teamManager.isUpdated = false;
            // 登録後デッキ編集時はアップデート
            if (!GameStateManager.IsRealtimeMatchDeckSignUp())
            {
                isUpdate = true;
            }

            // The request carries the room session id from GameStateManager together with the team
            // data.
            new Miladex.Bfb.Network.MessageSaveRealtimeMatchUserTeam((Network.Message message) =>
            {
                var msg = (Miladex.Bfb.Network.MessageSaveRealtimeMatchUserTeam)message;
                // On success the team data is read from teamManager again when the callback runs,
                // rather than captured at send time.
                if (message.IsSuccess)
                {
                    //--- データ保存
                    GameStateManager.SaveRealtimeMatchTeamData(teamManager.RealtimeMatchSaveTeamData);
                    //---

                    ShowTheDialogueRealtimeMatchSignUp();
                    return true;
                }
                else
                {
                    return false;
                }
            },
            GameStateManager.RealtimeMatchRoomSessionId,
            teamManager.RealtimeMatchSaveTeamData).Send();
        }
        // 対戦相手
        else if (game != null) {
			// Clicks are ignored while the game is starting, so the label does not toggle.
			if (game.isStarting) {
				return;
			}
			// Toggles the displayed team, and the label switches to the action that the next press
			// will perform.
			if (teamManager.nowShowing == teamManager.playerTeam) {   // 今は自分を表示している時
				teamManager.ScoutingOpposingTeam();
				ScountButtonLabel.Text = TextDataManager.Change("C_GAME_UI_SCOUT_BACK");
			}
			else {                                  // 今は対戦相手を表示している時
				teamManager.QuitScouting();
				ScountButtonLabel.Text = TextDataManager.Change("C_GAME_UI_SCOUT");				
			}
		}
		// ステージ以外
		else {
			TeamManager mng = FindObjectOfType(typeof(TeamManager)) as TeamManager;
			TeamData data = null;

            // Menu fallback: the legend cap check still applies before saving or leaving.
            if (mng != null)
            {
                deckLimit.teamManager = mng;
                // レジェンド制限チェック状態確認
                if (!deckLimit.IsLegendMaxCheck())
                {
                    return;
                }
            }

            // 編集されている場合はサーバーに送信
            if (mng != null && mng.isUpdated) {
				//--- データ保存
				data = GameStateManager.TeamData.Value;
				// The save sends GameStateManager.TeamData rather than data taken from mng. On
				// success the server's user data refreshes user and tutorial state, and the
				// dialog's close handler performs the scene change.
				new Network.MessageSaveUserTeam((Network.Message message) => {
					if (message.IsSuccess) {
						Network.MessageSaveUserTeam msg = (Network.MessageSaveUserTeam)message;
						GameStateManager.UpdateUserAndTutorial2Data(msg.UserData);
						ShowTheDialogue();
						return true;
					}
					else {
						return false;
					}
				}, data).Send();
			}
			else {
				// メニューシーンへ
				EndTeam();
				// EndTeam runs first so the team objects and TheGame are torn down before
				// switching to the player list.
				GameStateManager.GotoSceneFromMenuBar(GameScene.PlayerList);
			}
		}
	}
	
	/// <summary>
	/// Tears down the team scene: the named team roots, every Player object, and the TheGame
	/// component, then restores full-screen use.
	/// </summary>
	void EndTeam() {
		GameObject obj = null;
		Player[] array = null;
		
		// 自軍メンバー破棄
		obj = GameObject.Find("Player Team");
		// Lookups by name return null when no object has that name, so each destroy is guarded.
		if (obj != null) {
			Destroy(obj);
		}
		// 自軍プレーヤー破棄
		array = FindObjectsOfType(typeof(Player)) as Player[];
		// Destroys each Player's whole GameObject, including players not parented under the team
		// roots.
		if (array != null) {
			foreach (Player player in array) {
				Destroy(player.gameObject);
			}
		}
		// 敵チームメンバー破棄
		obj = GameObject.Find("Opposing Team");
		if (obj != null) {
			Destroy(obj);
		}
		// ゲーム管理スクリプト破棄
		if (game != null) {
			// Destroy receives the component, so only the TheGame script is removed, not its
			// GameObject.
			Destroy(game);
		}
		
		GameStateManager.SetUseFullScreen(true);
	}

    /// <summary>
    /// チーム編成終了ダイアログ
    /// </summary>
    void ShowTheDialogue()
    {
        DialogManager instance = DialogManager.Instance;
        instance.CallAppliDialog(TextDataManager.Change("C_TEAM_MESSAGE_CONFIRM_SAVED"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, new Dialog.Callback((Dialog dialog, int result) =>
        {
            // When the tutorial clear sequence starts, the scene change is skipped and that
            // sequence takes over.
            if (StartT2MissionClear() == false)
            {
                // メニューシーンへ
                EndTeam();
                GameStateManager.GotoSceneFromMenuBar(GameScene.PlayerList);
            }
        }));
    }

    /// <summary>
    /// チーム登録終了ダイアログ
    /// </summary>
    void ShowTheDialogueSignUp()
    {
        DialogManager instance = DialogManager.Instance;
        // [デッキ編集が完了しました。]
        instance.CallAppliDialog(TextDataManager.Change("C_CUP_DECK_SIGN_UP_COMPLETE"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, new Dialog.Callback((Dialog dialog, int result) =>
        {
        }));
    }

    /// <summary>
    /// [ｶｯﾌﾟ]ﾁｰﾑ登録errorﾀﾞｲｱﾛｸﾞ
    /// </summary>
    void ShowTheDialogueSignUpError(string textKey)
    {
        DialogManager instance = DialogManager.Instance;
        instance.CallAppliDialog(TextDataManager.Change(textKey), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, new Dialog.Callback((Dialog dialog, int result) =>
        {
            // 戻れるか確認
            ReturnButton returnButton = FindObjectOfType(typeof(ReturnButton)) as ReturnButton;
            // The return button is looked up when the dialog closes, and RetunCheck is called only
            // if one exists.
            if (returnButton)
            {
                returnButton.RetunCheck(GameScene.Kind);
            }
        }));
    }

    /// <summary>
    /// Tutorial2 story mission check
    /// </summary>
    /// <returns></returns>
    bool StartT2MissionClear()
    {
        bool retv = false;
        UserData userData = GameStateManager.UserData.Value;

        // Requires tutorial progress exactly 1 and a cleared state; any other progress value
        // returns false.
        if (userData != null && userData.tutorial2.progress == 1 && userData.tutorial2.IsClear())
        {
            Object prefab = Resources.Load(Tutorial2Scene.PREFAB_PATH);
            Instantiate(prefab);
            // The prefab is instantiated and then found by type. If no Tutorial2Scene turns up,
            // the result stays false and the caller goes to the player list.
            objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;

            if (objectT2scene != null)
            {
                objectT2scene.StartClearActionWithClearBits(userData.tutorial2.clear_status, CallbackTutorial2);
                // Clear status is reset after its bits are handed to the clear sequence, so the
                // same clears are not replayed.
                userData.tutorial2.InitializeClearStatus();
                retv = true;
            }
        }
        return retv;
    }

    /// <summary>
    /// Tutorial2 callback
    /// </summary>
    /// <param name="_result"></param>
    void CallbackTutorial2(int _result)
    {
        if (objectT2scene != null)
        {
            // Destroys the tutorial object and drops the reference, then unloads assets that are
            // no longer used; the result value is not read.
            Object.Destroy(objectT2scene.gameObject);
            objectT2scene = null;
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// [ﾅｲﾄｶｯﾌﾟ]ﾁｰﾑ登録終了ﾀﾞｲｱﾛｸﾞ
    /// </summary>
    void ShowTheDialogueNightCupSignUp()
    {
        DialogManager instance = DialogManager.Instance;
        instance.CallAppliDialog(TextDataManager.Change("C_NIGHT_CUP_DECK_SIGN_UP_COMPLETE"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, new Dialog.Callback((Dialog dialog, int result) =>
        {
        }));
    }
    /// <summary>
    /// [ﾅｲﾄｶｯﾌﾟ]ﾁｰﾑ登録errorﾀﾞｲｱﾛｸﾞ
    /// </summary>
    void ShowTheDialogueNightCupSignUpError()
    {
        DialogManager instance = DialogManager.Instance;
        instance.CallAppliDialog(TextDataManager.Change("C_NIGHT_CUP_DECK_SIGN_UP_ERROR"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, new Dialog.Callback((Dialog dialog, int result) =>
        {
            // 戻れるか確認
            ReturnButton returnButton = FindObjectOfType(typeof(ReturnButton)) as ReturnButton;
            if (returnButton)
            {
                returnButton.RetunCheck(GameScene.Kind);
            }
        }));
    }
    /// <summary>
    /// [Legend]ﾁｰﾑ登録終了ﾀﾞｲｱﾛｸﾞ
    /// </summary>
    void ShowTheDialogueLegendSignUp()
    {
        DialogManager instance = DialogManager.Instance;
        instance.CallAppliDialog(LegendTextDataManager.Change("C_LEGEND_DECK_SIGN_UP_COMPLETE"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, new Dialog.Callback((Dialog dialog, int result) =>
        {
        }));
    }

    /// <summary>
    /// [Legend]ﾁｰﾑ登録errorﾀﾞｲｱﾛｸﾞ
    /// </summary>
    void ShowTheDialogueLegendSignUpError()
    {
        DialogManager instance = DialogManager.Instance;
        instance.CallAppliDialog(LegendTextDataManager.Change("LEGEND DECK_SIGN_UP_ERROR"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, new Dialog.Callback((Dialog dialog, int result) =>
        {
            // 戻れるか確認
            ReturnButton returnButton = FindObjectOfType(typeof(ReturnButton)) as ReturnButton;
            if (returnButton)
            {
                returnButton.RetunCheck(GameScene.Kind);
            }
        }));
    }

    /// <summary>
    /// [リアドロ]ﾁｰﾑ登録終了ﾀﾞｲｱﾛｸﾞ
    /// </summary>
    void ShowTheDialogueRealtimeMatchSignUp()
    {
        string message = string.Empty;
        // Chooses the completion text with the same IsRealtimeMatchTeamEdit test that Start uses
        // for the button label.
        if (!GameStateManager.IsRealtimeMatchTeamEdit)
        {
            message = TextDataManager.Change("C_REALTIME_MATCH_DECK_SIGN_UP_COMPLETE");
        }
        else
        {
            message = TextDataManager.Change("C_REALTIME_MATCH_DECK_EDIT_COMPLETE");
        }

        DialogManager instance = DialogManager.Instance;
        instance.CallAppliDialog(message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, new Dialog.Callback((Dialog dialog, int result) =>
        {
        }));
    }
    
    /// <summary>
    /// [リアドロ]ﾁｰﾑ登録error時ﾀﾞｲｱﾛｸﾞ
    /// </summary>
    void ShowTheDialogueRealtimeMatchSignUpError()
    {
        DialogManager instance = DialogManager.Instance;
        // Uses the same dialog-then-return-check pattern as the other sign-up error dialogs.
        instance.CallAppliDialog(TextDataManager.Change("REALTIME_MATCH_DECK_SIGN_UP_ERROR"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, new Dialog.Callback((Dialog dialog, int result) =>
        {
            // 戻れるか確認
            ReturnButton returnButton = FindObjectOfType(typeof(ReturnButton)) as ReturnButton;
            if (returnButton)
            {
                returnButton.RetunCheck(GameScene.Kind);
            }
        }));
    }
}
