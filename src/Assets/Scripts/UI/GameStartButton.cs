/*
 * Drives the match start button. Start finds the TeamManager and TheGame, destroying the button if
 * either is missing, labels it for the first or second half and builds a DeckLimit for the match
 * type. Update keeps the deck limits current and removes the screen mask once a modal dialog is up
 * without network access. StartTheGame guards against repeated presses with
 * GameStateManager.IsStartGame and checks the deck limits. In an official league first half with
 * unsaved team edits it first asks whether to save, before GameStart masks the screen and calls
 * game.StartingGame.
 */
using System;

using UnityEngine;
using Network;
using DataBase;
using PrefabTables;

public class GameStartButton : MonoBehaviour
{
	public TheGame game;
	public SystemFontRenderer label;
	public TeamManager teamManager;

	public int deck_cost = 0; //総レアリティ値(ゲストの総レア値と同じくらいになる。最大3000？)
	
	public int nowCost = 0;					//現在登録済みの総レアリティ値
	public int nowMaxRarity = 0;			//現在登録中の最大レアリティ
	public int nowBarcodeNum = 0;			//現在バーコードを登録している人数
	public int nowLegendNum = 0;			//現在登録中の伝説選手の枚数
	public int nowNationalityNum = 0;		//現在登録中の国籍の数
	public int nowFriendPlayerNum = 0;	//現在登録中のフレンズ選手の枚数

	public int max_rarities = 0;			//登録できる選手の最大レア値（MSで使用）
	public int min_barcode = 0;				//登録できるバーコードの最大数（MSで使用）
	public int max_legend = 0;				//登録できる伝説の最大値（MSで使用）
	public int nationality = 0;				//登録できる国籍の数（プレイヤー）（MSで使用）
	public int nationality_foreigner = 0;	//登録できる国籍の数（監督）（MSで使用）
	public int max_friends = 0;			//登録できるフレンズ選手の最大値（MSで使用）

	public int limit_friendsPlayer = TeamManager.SUB_PLAYER_NUM;	// フレンズで登録できる選手の人数（固定）
	public DeckLimit deckLimit = null;	//デッキ制限の管理クラス

	/// <summary>
	/// Mask created by GameStart while the match starts; Update destroys it once a modal dialog is
	/// shown and no network access is running.
	/// </summary>
	private UIButton objectScreenMask = null;

	/// <summary>
	/// Tutorial2Scene created when a pending Tutorial2 clear is found after the team save;
	/// CallbackTutorial2 destroys it.
	/// </summary>
	private Tutorial2Scene objectT2scene = null;

	/// <summary>
	///  開始処理　描画よりも前に実行される。
	/// </summary>
	void Start()
	{
		teamManager = FindObjectOfType(typeof(TeamManager)) as TeamManager;
		if (!teamManager)
		{
			Destroy(gameObject);  // Doesn't make sense to have a game start button waiting to start a game without a manager!
			return;
		}
		game = FindObjectOfType(typeof(TheGame)) as TheGame;
		if (!game)
		{
			Destroy(gameObject);  // Doesn't make sense to have a game start button waiting to start a game without a game!
			return;
		}
		game.isStarting = false;
		
		if (game.is2ndHalf)
		{
			label.text = TextDataManager.Change("C_GAME_LABEL_SECOND");
		}
		else
		{
			label.text = TextDataManager.Change("C_GAME_LABEL_START");
		}
		
		// デッキ制限のクラスを代入した上で初期化
		deckLimit = new DeckLimit();
		deckLimit.matchType = game.matchType;
		deckLimit.cup_schedule_id = game.cup_schedule_id;
		// matchType and cup_schedule_id are assigned before Init, while award_check and match_mode
		// are set after it.
		deckLimit.Init(teamManager);
		deckLimit.award_check = true;		// 表彰：MSで設定したデッキ報酬用のチェックフラグ：初期値はON
		deckLimit.match_mode = true;			//試合設定：強制着せ替え対応のフラグ：初期値はON
	}

	public void Update(){
        // deckLimit is built in Start only after game is found, so this check keeps
        // deckLimit.Update from running without it.
        if(game)
        {
            deckLimit.Update();
        }
        
        if(objectScreenMask != null && !DialogManager.Instance.IsNetworkAccess && DialogManager.Instance.IsModal)
        {
            Destroy(objectScreenMask.gameObject);
            objectScreenMask = null;
        }
	}
	/// <summary>
	/// Start the game
	/// </summary>
	private void StartTheGame()
	{
        // Presses are ignored while a modal dialog without network access is shown and
        // MatchStartUiLimiter is limiting.
        if(!DialogManager.Instance.IsNetworkAccess && DialogManager.Instance.IsModal && MatchStartUiLimiter.IsLimited)
        {
            Debug.LogWarning("ダイアログ表示中は何もしない (通信（接続）エラー試合開始ボタン制限 .. 対応の影響かも)");
            return;
        }
        
        //2014.06.18 レジェンド戦二度押しですエラー出るての対応
        if(game != null && game.matchType == TheGame.MatchType.LegendMission && GameStateManager.IsStartGame){
            return;
        }
        
		Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);
		// IsStartGame is set before the checks; the deck-limit failures below clear it again so
		// the button can be pressed once more.
		GameStateManager.IsStartGame = true;
		if(game){
			if (game.matchType == TheGame.MatchType.RepresentationGame 
                || game.matchType == TheGame.MatchType.NightRepresentationGame
                || game.matchType == TheGame.MatchType.LegendMission
                || game.matchType == TheGame.MatchType.RealtimeMatch)
			{
				// 代表戦の場合はデッキ制限に合わせてリミットチェックを行う
				// フォーメーションIDにはポインター分の１を足す。
            	deckLimit.formation_id = teamManager.playerTeam.SelectedFormationID + 1;
				if(deckLimit.IsLimitCheck() == false){
					GameStateManager.IsStartGame = false;
					// 制限付き設定では遷移してはいけませんので早期リターン
					return;
				}
				
				if(game.matchType == TheGame.MatchType.LegendMission)
				{
					// A failed SaveLegendFormationId ends the press without starting the match.
					if (!deckLimit.SaveLegendFormationId())
					{
						return;
					}

					// 暫定でインゲームに渡したり、決定ボタンを押した後にformationidとかレアリティを戻す
					LegendInfo legendInfo = GameStateManager.LegendInfo.Value;
					// The formation id and cost left in deckLimit by the limit check are copied
					// into the cached LegendInfo.
					legendInfo.formation_id = deckLimit.formation_id;	// チェック終了時の値が入ってる？
					legendInfo.rarity_sum = deckLimit.nowCost;			// チェック終了時の値が入ってる？
				}
			}
			else
			{
                // 伝説制限は必ずチェック
                if(deckLimit.IsLegendMaxCheck() == false) {
                    GameStateManager.IsStartGame = false;
                    return;
                }
                
				// Only an official league first half with unsaved team edits asks to save. The
				// dialog callbacks call GameStart themselves, so this path returns without
				// reaching the GameStart call below.
				if(game.matchType == TheGame.MatchType.OfficialLeague && !game.is2ndHalf && teamManager != null && teamManager.isUpdated)
				{
					DialogManager dialogManager = DialogManager.Instance;
					dialogManager.CallAppliDialog(TextDataManager.Change("C_TEAM_MESSAGE_CONFIRM_SAVE_TEAM"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, (dialog, result)=>{
						if(result == 1) {
							// 保存実行
							// Server通信失敗時に戻す為にバックアップを作成する
							TeamData backupData = new TeamData();
							backupData.CopyFrom(GameStateManager.TeamData.Value);
							teamManager.playerTeam.UpdateTeamData();
							TeamData teamData = GameStateManager.TeamData.Value;
							// On success the returned user data is stored and a saved notice is
							// shown. Closing that notice clears isUpdated and starts the match,
							// unless a Tutorial2 clear is shown; in that case IsStartGame is
							// released and the button has to be pressed again. On failure the team
							// data is restored from the backup and IsStartGame is released.
							new MessageSaveUserTeam(message => {
								if(message.IsSuccess) {
									var teamSaveMessage = message as MessageSaveUserTeam;
									GameStateManager.UpdateUserAndTutorial2Data(teamSaveMessage.UserData);
									dialogManager.CallAppliDialog(TextDataManager.Change("C_TEAM_MESSAGE_CONFIRM_SAVED"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, (_dialog, _result)=>{
										// T2ミッションクリアがあるか判定
										// これがないと、Team画面をチュートリアルで通っていなくてクリアしてたらダメだった
										teamManager.isUpdated = false;
										if(!StartT2MissionClear()){
											// 保存後スタート
											GameStart();
										}else{
											// 状態をロック解除 T2クリアがあった場合、後ほど実行必要あり。
											GameStateManager.IsStartGame = false;
										}
									});
									return true;
								}else{
									// 失敗したらバックアップした状態に戻す
									GameStateManager.TeamData.Value.CopyFrom(backupData);
									GameStateManager.IsStartGame = false;
									return false;
								}
							}, teamData).Send();
						} else {
							// Declining the save still clears isUpdated and starts the match with
							// the unsaved edits.
							teamManager.isUpdated = false;
							GameStart();
						}
					});
					return;
				}
			}
			GameStart();
		}
	}
	
	
	/// <summary>
	/// 試合スタート処理を実行する（入れ子の対策で切り出したので呼ばない方が良い）
	/// </summary>
	private void GameStart(){
		// 初心者モードの場合はチェックを最終ステップを終了して戻る
		// 他の試合と違い遷移先がテレビ画面になるので注意
		if (ShortTutorialManager.IsExec())
		{
			ShortTutorialManager.EndTutorialStateEasy(ShortTutorialState.MATCH_PUSH_BUTTON_START);
			return;
		}
		
		// The mask cloned from TeamManager's prefab is placed at (0, 0, 400) and kept in
		// objectScreenMask so Update can destroy it later.
		objectScreenMask = Instantiate(teamManager.prefabScreenMask) as UIButton;
		objectScreenMask.transform.position = new Vector3(0, 0, 400);
		
		// 試合実行処理
		game.StartingGame();
	}
	
	/// <summary>
	///  Tutorial2の報酬があるか確認して出力する.
	///  
	///  ※変な場所に置いてるかもしれない
	/// </summary>
	private bool StartT2MissionClear(){
		// Returns true only when a Tutorial2 clear was pending and its scene object was found and
		// started; the caller then holds off GameStart.
		bool isReady = false;
		
		// T2確認
		UserData userData = GameStateManager.UserData.Value;
		if(userData != null && userData.tutorial2.progress == 1){
			// エラー置きタイミングでクリアしていたら出力
			if(userData.tutorial2.IsClear()){
				UnityEngine.Object objectPrefab = Resources.Load(Tutorial2Scene.PREFAB_PATH);
				UnityEngine.Object.Instantiate(objectPrefab);
				objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
				if(objectT2scene != null){
					objectT2scene.StartClearActionWithClearBits(userData.tutorial2.clear_status,CallbackTutorial2,false);
					
					// カウンタ初期化
					userData.tutorial2.InitializeClearStatus();
					
					isReady = true;
				}
			}
		}
		return isReady;
	}
	
	/// <summary>
	/// T2 Memo
	/// </summary>
	/// <param name="_result"></param>
	private void CallbackTutorial2(int _result)
	{
		// Destroys the Tutorial2 scene once its clear sequence finishes; no match start follows
		// from here.
		if(objectT2scene != null){
			Destroy(objectT2scene.gameObject);
			objectT2scene = null;
			
			Resources.UnloadUnusedAssets();
		}
	}
}
