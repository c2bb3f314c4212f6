/*
 * Runs the legend mission scene, switching among a top panel, a progress panel with stage stamps
 * and a match-entry panel according to the NowState kept in now. Awake builds the display from the
 * cached LegendInfo. Start waits for any open result screen, then requests fresh info; that reply
 * rebuilds the display and chains the helper and user-team requests, and the last reply computes
 * level and power correction and picks which dialog (skill slot, event end or legend appearance)
 * opens. Update refreshes the match point labels, the countdown and the post-match stamp effect.
 * Handlers and dialog callbacks share isPushButton and f_DialogOk as re-entry guards, and
 * stage_cnt, success_cnt and achivement_number to draw stages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LegendMissionScene : MonoBehaviour
{
    /// <summary>
    /// Screen on view; OnClickNextButton moves TOP to PROGRESS to MATCH, OnClickBackButton moves
    /// the other way and leaves the scene from TOP.
    /// </summary>
    public enum NowState
    {
        TOP = 0,        // トップ
        PROGRESS = 1,	// プログレス
		MATCH = 2, 
    }

    public enum StageInfoState
    {
        Normal = 0,
        Disabled = 1,
    }
	
	private const int NON_MISSION 	= -1;
	private const int MAX_MISSION_CNT = 3;
	/// <summary>
	/// Cap on field players counted by GetUserStrongestEleven; with the single best goalkeeper
	/// added, that makes up to 11 players.
	/// </summary>
	private const int FIELD_MAX		= 10;

    public GameObject pLegendTop;
    public GameObject pLegendProgress;
	public GameObject pLegendMatch;

    // ボタン
    private bool isPushButton;
	/// <summary>
	/// Starts as TOP, the zero value. The isPushButton field above is the input guard: handlers
	/// return at once while it is true, set it while working and clear it at the end or in a dialog
	/// callback, and Update holds it true while a stamp effect plays.
	/// </summary>
	private NowState now;
    
    //data
	public LegendScheduleData pLegendData;			//リーグ単位
	/// <summary>
	/// Taken from GameStateManager.LegendInfo and replaced on each server refresh and in
	/// LegendCallBack; several methods write fields back into it and push it with UpdateData.
	/// </summary>
	private LegendInfo InfoData;
	public LegendClubData pLegendTeamData;			//対戦チームのデータ
	private LegendCorrectionParam pLegendParam;		//補正値が格納された変数
	public LegendCirclesData pCirclesData;			//レジェンドを受け取ったときに格納された情報
	public LabelButton BackButton;
	public LabelButton NextButton;
	public LabelButton NotNextButton;
	public LabelButton TeamButton;
	public LabelButton ItemButton;
	public Label pBarEndSpan;
	public Label pBarCharengeNum;
	//FriendData
	public bool isGetHelper = false;						//ヘルパー情報が取れたか
	
	//トップ

	//Top_Avater
	public GameObject pLock_Advent;						// 南京錠ステート
	public PlayerAvatar.AvatarController legend;		// レジェンドアトラス
    public Texture[] pTexLockAdvent;					// 南京錠テクスチャステート
	    
	//Top_label
	public Label[] pSkills;								// スキル名３個
    public Label pLegendName;							// レジェンド名
	public Label pLegendLebel;							// レジェンドレベル
	public Label pLegendAdvent;							// レジェンド名称
	
	//Tab_3D
	public GuiCameraClipController pAvaCam2;			//選手用カメラ
    public GameObject pMissionTab;						//Missionタブ
    public GameObject pFriendTab;						//Friendタブ
    public GameObject pDispatchTab;						//Dispatchタブ
    public Texture[] pTabTex;							// ミッション、フレンド、派遣の３タブ
	
	//TopProgress_3D
    public GameObject p2D_Captian_top;					//トップ画面表示用の立ち絵:3D化
	public PlayerAvatar.AvatarController legend2;		// 立ち絵選手
    	
	//TopProgress_ui
	public Label pLegendTitle;							//レジェンドの説明文
	public Label pDifficulty;							//アドベントナンバー
	public Label pComplete;								//必達タイトル

	public Label pStageNum;								//ステージナンバー
    public Label[] pMissionName;						//文章
    public Label pLegendSpeech;							//文章下部
    public LabelButton pNextStage;						//矢印新
    public LabelButton pBackStage;						//矢印戻
    
	    
	//Progress_3D
	public GameObject pStampAll;						//スタンプ親
		//アイテム
	public GameObject[] pStamp;							//取得済みスタンプ
	public GameObject pItem;							//アイテム
	public GameObject pClear;							//クリアスタンプ
	/// <summary>
	/// Stamps drawn for the stage on view; when it equals achivement_number the clear stamp shows.
	/// </summary>
	private int success_cnt = 0;						//成功した数
	/// <summary>
	/// Copy of InfoData.f_stamp from Awake, written back in CallBackGetState so the refreshed data
	/// keeps it; SetUpLegendProgressDisplay draws one stamp fewer while it is set so the effect can
	/// add the last one.
	/// </summary>
	private bool stmp_flag = false;						//スタンプフラグとる用
	/// <summary>
	/// Set by SuccessStamp so the stamp effect object is instantiated at most once per scene.
	/// </summary>
	private bool create_flag = false;					//スタンプエフェクト生成判別
	/// <summary>
	/// Effect object made by SuccessStamp; Update polls its landing and end signals and destroys it
	/// at the end.
	/// </summary>
	private ProgressStampMove pStampMove;
	public GameObject p2D_Captian_prog;					//プログレス画面表示用の立ち絵
		//罫線
	public GameObject[] pStampBox;						//目標達成枠線下
	public GameObject[] pStampBoxOff;					//	枠線上
	public GameObject pGoNext;							//ステージ合計ログカバー
	public GameObject pItemCnt;							//アイテムログ
	public Texture[] pItemCntTex;
    
	//Match_ui
	public Label LabelMyCulbName;						// 自分のクラブ名
    public Label LabelMyCulbLevel;						// 自分のクラブレベル
    public GameObject ImageMyEmblem;					// 自分のエンブレム
    public Label pMyTitle;								// 自分のニックネーム
 
    public Label LabelOpponentCulbName;					// 相手のクラブ名
    public Label LabelOpponentCulbLevel;				// 相手のクラブレベル
    public GameObject ImageOpponentEmblem;				// 相手のエンブレム
	private LegendClubData legendOpponent;				// 対戦相手のデータ
    
    public Dictionary<long, OwnedFootballerData> OwnedFootballers;
    /// <summary>
    /// Running total that GetUserStrongestEleven adds the chosen field powers and the best
    /// goalkeeper power into, then returns.
    /// </summary>
    private int StrongestEleven = 0;
 
    //消費体力関係
    public Label labelCurrentGameCost;   			//現在の消費体力（数値表示）
    public Label labelAfterGameCost;     			//試合後の消費体力（数値表示）
    public Label labelAfterGameCostName; 			//試合後の消費体力（名称表示）
    public Label labelNeededGameCost;    			//必要な消費体力（数値表示）
    public Label labelNeededGameCostName;			//必要な消費体力（名称表示）
    public Label labelCantPlayMatch;     			//試合できない警告メッセージ
    public Label labelNawGameCostName;					//現在の消費体力（名称）
    /// <summary>
    /// User's legend_point as last read by the cost label methods.
    /// </summary>
    private int currentGameCost;   			//現在の消費体力
    /// <summary>
    /// currentGameCost minus needGameCost; below zero the match panel swaps the after-match labels
    /// for the can't-play warning. Example: 5 points at cost 2 gives 3, shown as 0003.
    /// </summary>
    private int afterGameCost = 0;       			//試合後の消費体力
    
    public Label labelPlayerRecord;
    public Label labelOpponentRecord;

    public GameObject theGame;
	public GameResultScreen resultPrefab;				//レジェンド出撃に結果表示
    public bool isOpenResult = false;
    
    //TickerAnnounce
    public NewsView newsView;
	
	/// <summary>
	/// Number of stages in the circle on view; stage_cnt stays within 1 to Stage_Max, and reaching
	/// it hides the next arrow.
	/// </summary>
	public int Stage_Max;
	/// <summary>
	/// True while a LegendDialog opened here awaits an answer; GetItemDialog and EndMissionDialog
	/// do nothing while it is set, and CallBackSlot or SlotMoveCheck clear it when no slot move is
	/// due.
	/// </summary>
	public bool f_DialogOk = false;
	public bool EndSlotFlg = false;
	
	public bool EndDialogFlg = false;
	public int result_ids = 0;
	
	/// <summary>
	/// True from Awake until CallBackGetLegendUserTeam runs, which keeps Update from starting the
	/// stamp effect before the chained replies arrive.
	/// </summary>
	public bool isSceneWait;
	/// <summary>
	/// Copy of InfoData.stage_old from Awake, restored on server refresh like stmp_flag.
	/// </summary>
	public int old_stage_num;
	/// <summary>
	/// Set once the user-team reply is handled; UpdateEndSpan opens the end dialog for an expired
	/// event only after that.
	/// </summary>
	public bool isUpdate;
	
	public UniformAvatarInfomation uniform = new UniformAvatarInfomation();
	
	/// <summary>
	/// Stage number on the progress panel, stepped by the arrow buttons and by CallBackSlot.
	/// </summary>
	private int		stage_cnt		= 1;
	/// <summary>
	/// Stage as it stood before the last match; the stamp effect and the prize dialog read this
	/// stage's data.
	/// </summary>
	private int		stage_old		= 1;//PowChart用 2011/05/10
	/// <summary>
	/// Circle number used to index legend_circle_result, whose entries are read from index 1 up.
	/// </summary>
	private int		circle_cnt		= 1;


	
	/// <summary>
	/// Stamp slots needed to clear the stage on view; the progress setup methods clamp it to 1..5
	/// to match the five stamp objects.
	/// </summary>
	public int achivement_number = 1;
	
	/// <summary>
	/// Filled by GetUserStrongestEleven, field players and goalkeepers apart, then sorted highest
	/// power first.
	/// </summary>
	private List<LegendUserFootBallerPower> FieldPower = new List<LegendUserFootBallerPower>();
	private List<LegendUserFootBallerPower> GkPower = new List<LegendUserFootBallerPower>();
	
	/// <summary>
	/// Legend points one match costs; the default stays until the entered-event setup copies
	/// pCirclesData.legend_point_cost.
	/// </summary>
	private int				needGameCost	= 2; // ゲーム消費体力
	
	/// <summary>
	/// Filled by CallBackGetHelper and handed to TheGame in GoToLockerRoom.
	/// </summary>
	private List<LegendHelper> helperList = new List<LegendHelper>();
	/// <summary>
	/// Copy of InfoData.previous_mission from Awake, put back after each server refresh, since the
	/// stamp and previous-progress displays read it.
	/// </summary>
	private LegendMissionResult	pre_mission = new LegendMissionResult();
	
	public CLegendAppearanceScene	m_appearanceLegendPrefab = null;	/** 出現演出用レジェンドオブジェクトPrefab	*/
	/// <summary>
	/// Appearance object made by AppearanceCheck; destroyed when the schedule data can't be found.
	/// </summary>
	private CLegendAppearanceScene	m_appearanceLegendObj = null;		/** 出現演出用レジェンドオブジェクト		*/

    #region MonoBehaviour members
	/// <summary>
	/// Clears two GameStateManager flags, then builds the display from cached data so the screen
	/// has content before the server reply requested in Start.
	/// </summary>
	void Awake()
	{
		//ゲーム終了直後フラグをOFFにする
		GameStateManager.SetScreenForRepresentationGame(false);//2011/06/02代表者戦：ゲーム画面許可中フラグOFF
		
		//ミッション終了バー経由ならフラグをOFFにする
		GameStateManager.SetBlinkLegendMission(false);//2011/10/19リーグミッション終了バー編

		//情報取得
		InfoData = GameStateManager.LegendInfo.Value;

		//インスタンス生成
		pLegendParam = new LegendCorrectionParam();
		// Must exist before LegendSceneInit, which fills it through SetUpLegendClubData.
		pLegendTeamData = new LegendClubData();
		
		// Saved here because CallBackGetState replaces InfoData with the server copy and writes
		// this back.
		pre_mission = InfoData.previous_mission;
		
		LegendSceneInit();

		//スタンプフラグ取る
		stmp_flag = InfoData.f_stamp;
		// Both values are saved so CallBackGetState can write them back onto the refreshed
		// InfoData.
		old_stage_num = InfoData.stage_old;
		
		// Keeps the stamp effect in Update off until CallBackGetLegendUserTeam clears it.
		isSceneWait = true;
		
        CameraUtility.setupCamera();
		
	}

   	/// <summary>
   	/// A coroutine so it can wait on the result screen; the server request goes out only after that
   	/// wait ends.
   	/// </summary>
   	IEnumerator Start()
	{
		//キャラ絵倍率
		pAvaCam2.camera.orthographicSize = 70;
		//カメラクリア
		pAvaCam2.camera.clearFlags = CameraClearFlags.Depth;
			
       	// Loops a frame at a time while isOpenResult holds; LegendSceneInit sets that flag when it
       	// finds a finished game and opens the result screen.
       	yield return StartCoroutine(WaitingForResultClosed()); //2011/06/15対戦終了帰還バグ対応:演出中も処理を開始するので演出を終わらせてから処理を始める

		// The reply goes to CallBackGetState, which rebuilds the scene and starts the helper and
		// team requests; a connect error leaves for the Top scene.
		new Network.MessageGetLegendInfo(
						new Network.Message.Callback(CallBackGetState),
						new Network.Message.CallbackErrorDialog(OnCallbackErrorDialog)).Send();
						
		// Checks the state set so far; of the LegendSceneInit paths only the finished-game branch
		// sets PROGRESS, and this case redraws the progress panel with arrows and clear stamp.
		switch(now)
		{
			case NowState.PROGRESS:		//プログレス
					GameStateManager.DeactivateChildren(pLegendProgress.gameObject, true);//2011/11/15リーグマネージャーFix：プログレスフラグ確認用GameObject切り離し
					//活性化非活性化
				  	pLegendTop.SetActive(false);
					pLegendProgress.SetActive(true);
				  	pStampAll.SetActive(true);
				  	pLegendMatch.SetActive(false);
					TeamButton.gameObject.SetActive(true);//2011/05/09
									
					//マネージャーかどうか
					if(pLegendData.manager_flg != 1)
					{
						// The progress portrait is kept only for manager-type legends (manager_flg
						// 1).
						p2D_Captian_prog.SetActive(false);
					}
					//矢印表示OFF
					if(stage_cnt==1)
					{
						// The first stage has no back arrow; at the last stage the next arrow and
						// its cover are hidden.
						pBackStage.gameObject.SetActive(false);	
					}
					if(stage_cnt==Stage_Max)
					{
						pNextStage.gameObject.SetActive(false);	
						pGoNext.SetActive(false);//2011/05/09
					}

					//スタンプ描画		//2011/12/02リーグマネージャーFix
					if(success_cnt==achivement_number)
					{
						// Example: achivement_number 3 and success_cnt 3 shows the clear stamp;
						// success_cnt 2 hides it.
						pClear.SetActive(true);
					}
					else
					{
						pClear.SetActive(false);
					}

					break;
		}
						
		//バー表示
		ShowBarButtons(false);
		// The bar and remaining-time label stay hidden until CallBackGetLegendUserTeam shows them.
		pBarEndSpan.SetVisible(false);
	}

    /// <summary>
    /// Per frame: refreshes match costs, the countdown and drives the stamp effect after a match.
    /// </summary>
    void Update()
    {
		// Points may change while the match panel is open, so its labels are recomputed each
		// frame.
		if( now == NowState.MATCH )
		{
			//ミッション挑戦画面
			UpdateCostTest();
		}

		// The countdown runs only while a schedule is current, the user has entered (entry_viewed
		// of circle 1) and the current circle's sloat_flag is not 2.
		if( ! CheckEndLegendMission() && InfoData.legend_circle_result[1].entry_viewed == 1 && InfoData.legend_circle_result[InfoData.GetCircleNumber()].sloat_flag != 2 )
		{
			UpdateEndSpan();
		}
		
		//結果画面表示中は次ボタン隠す
		if(isOpenResult && NextButton.gameObject.activeSelf)
		{
			// Hides Next while a result screen is up, whatever other code showed it.
			NextButton.gameObject.SetActive(false);
		}

		//ステージクリア演出
		if( !CheckEndLegendMission() && InfoData.legend_circle_result[1].entry_viewed == 1 && ( now == NowState.PROGRESS ) && InfoData.f_stamp && !isOpenResult && !isSceneWait )
		{
			//値更新
			StampAction();
			// When the stamp lands, success_cnt is set to the count after the match:
			// previous_mission plus one when a circle slot was received, else the stage_old result
			// count. Example: previous success_cnt 2 gives 3.
			if(pStampMove.CheckStompOK())
			{
				if(InfoData.legend_schedule_id != 0)
				{
					if(CheckCircleSlotFlag())
					{
						success_cnt = InfoData.previous_mission.success_cnt + 1; //2011/12/02成功回数バグ対応：クリア時の数字合わせ
					}
					else
					{
						success_cnt = InfoData.legend_mission_result[stage_old].success_cnt; //2011/12/02成功回数バグ対応：クリア時の数字合わせ
					}
				}
				// The nth stamp is pStamp[n-1], so success_cnt 3 shows pStamp[2].
				pStamp[success_cnt-1].SetActive(true);	//2011/12/02成功回数バグ対応：スタンプ座標
				// Clears the landing signal so this step runs once per landing.
				pStampMove.SetStompOK(false);
				
			}
			//スタンプエフェクト終了のお知らせ
			if(pStampMove.CheckStompEnd())
			{
				// Effect finished: input released, both copies of the stamp flag cleared so this
				// block stops, stage_cnt returned to the played stage and the effect destroyed.
				isPushButton = false;
				stmp_flag=false;
				InfoData.f_stamp = false;
				stage_cnt=stage_old;
				Destroy(pStampMove.gameObject);
				// A full stage shows the clear stamp and opens the prize dialog, which chains to
				// the slot dialog or to the next stage.
				if(success_cnt == achivement_number)
				{
					pClear.SetActive(true);
					//2011/10/13アイテム獲得ダイアログ追加
					GetItemDialog();	
				}
			}
			else
			{
				// While the effect plays on an unfinished stage, input stays blocked.
				if(success_cnt != achivement_number)		//2011/12/02リーグマネージャーFix
				{
					isPushButton = true;
				}
			}
		}
    }
	
	public void OnDestroy()
	{
	}
	
	
    #endregion MonoBehaviour members

    /// <summary>
    /// Picks the display from InfoData in four cases: no current schedule, current circle with
    /// sloat_flag 2, entered, and not entered. Called from Awake and again on each server refresh.
    /// </summary>
    public void LegendSceneInit()
    {
		//NnextButton初期化
		NotNextButton.Text = LegendTextDataManager.Change("C_LEGEND_CHARENG_WAIT");

		// No current schedule: the previous event's progress if one exists, else the closed top.
		if( CheckEndLegendMission() )
		{//レジェンド終了後の表示
			// CheckPreLegendScheduleData is true when there is no previous schedule, so the
			// negation means one exists.
			if(!CheckPreLegendScheduleData())//レジェンド受領 => プログレス導入
			{
				//非表示
				SetLegendTopClose(false);
		
				//LegendProgressデータ設定
				stage_cnt = InfoData.pre_stage_now;
				pLegendData = LegendScheduleDataManager.GetData(InfoData.previous_legend_schedule_id);
				pCirclesData = LegendCirclesDataManager.GetData(InfoData.GetPreCircleId());
				
				// Stage count, schedule and circle data all come from the previous circle here, so
				// the progress panel matches that event.
				Stage_Max = LegendMissionsDataManager.GetStageCnt(InfoData.GetPreCircleId()); //マックスチェンジャー発見:リーグ編


				
				//リーグデータセット
				pLegendData.AfterSetup();
				// AfterSetup runs before SetUpLegendClubData; the team data built here is what
				// GoToLockerRoom turns into the opponent.
				pLegendData.SetUpLegendClubData( pLegendTeamData );
				
				// Previous progress is drawn only once result_viewed of its circle 1 is 1.
				if(InfoData.previous_legend_circle_result[1].result_viewed == 1)
				{
					SetUpPreviosLegendProgressDisplay();
				}
				
			}
			else
			{
				SetLegendTopClose(true);
			}
		}
		else if(InfoData.legend_circle_result[InfoData.GetCircleNumber()].sloat_flag == 2)
		{//サークルが順位報酬まで受け取ったらレジェンド終了
			//非表示
			SetLegendTopClose(false);
		
			//レジェンドデータセット
			stage_cnt = InfoData.stage_now;
			// Circle with sloat_flag 2: the top is closed with Next shown and progress drawn for
			// the current circle.
			pLegendData = LegendScheduleDataManager.GetData(InfoData.legend_schedule_id);
			pCirclesData = LegendCirclesDataManager.GetData(InfoData.GetNowCircleId());
			
			Stage_Max = LegendMissionsDataManager.GetStageCnt(InfoData.GetNowCircleId());  //マックスチェンジャー発見:リーグ編



			//リーグデータセット
			pLegendData.AfterSetup();
			pLegendData.SetUpLegendClubData( pLegendTeamData );
			
			
			SetUpLegendProgressDisplay();
		}
		else if(InfoData.legend_circle_result[1].entry_viewed == 1)	//参加してたら
		{		
			// Texture 1 is the open padlock; SetLegendTopClose uses texture 0.
			pLock_Advent.renderer.material.mainTexture = pTexLockAdvent[1];//2011/10/31クラブミッション作業レジェンド開放ボタン編：レジェンド南京錠非表示
			GameStateManager.SetBlinkLegendMission(true);//2011/10/19リーグミッション終了バー編:ホームの足跡に終了バー合図を出す
		
			//ステージカウント
			stage_cnt	= InfoData.stage_now;
			// The same fields are set in AppearanceCheck's callback; keep the two in step.
			stage_old	= InfoData.stage_old;//PowChart用 2011/05/10
			circle_cnt	= InfoData.GetCircleNumber();
				
			Stage_Max = LegendMissionsDataManager.GetStageCnt(InfoData.GetNowCircleId()); //マックスチェンジャー発見:リーグ編


			//自分のチームデータ取得
			OwnedFootballers = GameStateManager.OwnedFootballerData.Value;
			
			//レジェンドデータセット
			pLegendData = LegendScheduleDataManager.GetData(InfoData.legend_schedule_id);
			pCirclesData = LegendCirclesDataManager.GetData(InfoData.GetNowCircleId());
			
			// Match cost for this circle, used by the cost labels and GoToLockerRoom.
			needGameCost = pCirclesData.legend_point_cost;
			
			//リーグデータセット
			pLegendData.AfterSetup();
			pLegendData.SetUpLegendClubData( pLegendTeamData );
			// Correction data must be loaded before the top display and before the level step in
			// the team callback.
			pLegendTeamData.GetLegendCorrection();
								
			SetUpLegendTopDisplay();
			
			//サークルのサークルスロットが受け取ったか-> PreLegendスロットのへんこうとおなじ//2011/10/31クラブミッション作業レジェンド開放ボタン編
			if( CheckCircleSlotFlag())
			{//サークルのサークルスロットが受け取られていたら => 前ミッション反映
				// A received circle slot shows the mission just played from previous_mission;
				// otherwise the current stage.
				SetUpPreviousProgressDisplay();
			}
			else
			{//サークルのサークルスロットが受け取られていなかったら => 今のミッション反映
				SetUpLegendProgressDisplay();
			}
			
			//2011/12/05代表者戦終了バグ対応
			if(GameResult.isGameFinished) 
			{
				// Back from a finished match: skip the top panel, hide the bar and open the result
				// screen; isOpenResult then holds Start's server request and hides Next in Update.
				now = NowState.PROGRESS;
				pLegendTop.SetActive(false);

				ShowBarButtons(false);
				pBarEndSpan.SetVisible(false);
                
                NotNextButton.gameObject.SetActive(false);
				
				isOpenResult = true;
				SetupMacthResult();
			}
			
		}
		else//参加してなくて終了していたら
		{
			//非表示
			SetLegendTopClose(true);
			
			//未入会でたイベント・・・ステージ1に存在しないIDを指定するのでイベント登録
			//終了してるのに未入会でたイベントが無い == 参加しなかったイベントへの登録 なので単純に前レジェンドがあれば終了前レジェンドの表示を出す
			if(!CheckPreLegendScheduleData())//レジェンド受領 => プログレス導入
			{
				//非表示
				SetLegendTopClose(false);
		
				//LegendProgressデータ設定
				stage_cnt = InfoData.pre_stage_now;
				// Not entered but a previous event exists: same previous-progress setup as the
				// no-schedule case, after SetLegendTopClose(false) switches the closed top to show
				// Next.
				pLegendData = LegendScheduleDataManager.GetData(InfoData.previous_legend_schedule_id);
				pCirclesData = LegendCirclesDataManager.GetData(InfoData.GetPreCircleId());
				
				Stage_Max = LegendMissionsDataManager.GetStageCnt(InfoData.GetPreCircleId()); //マックスチェンジャー発見:リーグ編

				//リーグデータセット
				pLegendData.AfterSetup();
				pLegendData.SetUpLegendClubData( pLegendTeamData );
				
				SetUpPreviosLegendProgressDisplay();//2011/12/13イベント登録漏れ修正
			}
		}
        
		//2011/10/04力量チャートの取得違いを修正
		ShowBarButtons(false);
		// The bar is hidden after every case; CallBackGetLegendUserTeam shows it.
		pBarEndSpan.SetVisible(false);
    }
	
	/// <summary>
	/// True when InfoData has no current schedule id (0); callers use it to take the previous-event
	/// paths.
	/// </summary>
	public bool CheckEndLegendMission()
	{
		if(InfoData.legend_schedule_id == 0)
		{
			return true;
		}
		return false;
	}
	
	
	/// <summary>
	/// True when there is no previous schedule id, so callers negate it to test for one.
	/// </summary>
	public bool CheckPreLegendScheduleData()
	{
		if(InfoData.previous_legend_schedule_id == 0)
		{
			return true;
		}
		return false;
	}
	
	public bool CallBackGetState(Network.Message _message)
	{
		// A failed reply returns false and leaves the scene as Awake built it.
		if(!_message.IsSuccess)
		{
			return false;
		}

		Network.MessageGetLegendInfo message = (Network.MessageGetLegendInfo)_message;

		//リーグ進行情報の更新
		GameStateManager.LegendInfo.UpdateData(message.InfoData);
		// Re-read after UpdateData so InfoData is the object GameStateManager holds.
		InfoData = GameStateManager.LegendInfo.Value;
		
		// These three fields are kept locally across the refresh and written back before the
		// rebuild reads them.
		InfoData.f_stamp = stmp_flag;
		InfoData.stage_old = old_stage_num;
		InfoData.previous_mission = pre_mission;
		
		LegendSceneInit();
			  	
		//フレンド情報を取得する
		GetLegendHelper();
		
		return true;
	}
	
    //===========================
    // コールバック
    //===========================
    /// <summary>
    /// エラーダイアログが表示される前に呼ばれる
    /// </summary>
    /// <param name="message"></param>
    /// <param name="error"></param>
    /// <param name="status"></param>
    private bool OnCallbackErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status)
    {
        // Connect errors leave for the Top scene and return true as handled; any other error
        // returns false.
        if (error == Network.ErrorType.Connect)
        {
            GameStateManager.GotoScene(GameScene.Top);
            return true;
        }

        return false;
    }
	
    public void OnClickBackButton()
    {
        // Each click handler returns at once while isPushButton is set or the news view is open.
        // Back: TOP leaves the scene, PROGRESS returns to the top panel, MATCH returns to the
        // progress panel.
        if (isPushButton)
        {
            return;
        }
		if(newsView.IsOpen())//2011/08/24回線数を減らすための対応
		{
			return;
		}

        isPushButton = true;
		switch(now)
		{
			case NowState.TOP:
                GameStateManager.GotoScene(GameScene.Top);
				break;
		
			case NowState.PROGRESS:		//トップ
					GameStateManager.DeactivateChildren(pLegendTop.gameObject, true);//2011/11/15リーグマネージャーFix：トップフラグ確認用GameObject切り離し
					pLegendTop.SetActive(true);
					// Manager legends swap the progress portrait for the top one; others hide the
					// top portrait.
					if(pLegendData.manager_flg == 1)
					{
						p2D_Captian_prog.SetActive(false);
						p2D_Captian_top.SetActive(true);
					}
					else
					{
						p2D_Captian_top.SetActive(false);
					}
					//非表示活性化
				  	pLegendProgress.SetActive(false);
				  	pStampAll.SetActive(false);
					now=NowState.TOP;
					TeamButton.gameObject.SetActive(true);//2011/05/09
					
					// Re-applies the top state: SetLegendTopClose(false) hides the legend labels
					// and shows Next when the event ended with a previous one, when the current
					// circle's sloat_flag is 2, or when the user hasn't entered but a previous
					// event exists.
					if(CheckEndLegendMission())
					{
						if(InfoData.previous_legend_schedule_id != 0)
						{
							SetLegendTopClose(false);	//レジェンドと会えた表示	
						}
					}
					else //2011/06/22 未入会バグ修正
					{
						if(InfoData.legend_circle_result[InfoData.GetCircleNumber()].sloat_flag == 2)
						{
							SetLegendTopClose(false);	//レジェンドと会えた表示	
						}
						if(InfoData.legend_circle_result[1].entry_viewed != 1 && InfoData.previous_legend_schedule_id != 0)
						{
							SetLegendTopClose(false);	//レジェンドと会えた表示	
						}
					}

					
					break;
					
			case NowState.MATCH:		//ミッション挑戦画面
					// Back from the match panel: progress restored with arrows, clear stamp and
					// stamp boxes for the stage still in stage_cnt.
					GameStateManager.DeactivateChildren(pLegendProgress.gameObject, true);//2011/11/15リーグマネージャーFix：プログレスフラグ確認用GameObject切り離し
					//活性化非活性化
				  	pLegendProgress.SetActive(true);
					if(pLegendData.manager_flg == 1)
					{
						p2D_Captian_prog.SetActive(true);
					}
					else
					{
						p2D_Captian_prog.SetActive(false);
					}
				  	pStampAll.SetActive(true);
				  	pLegendMatch.SetActive(false);
					NextButton.gameObject.SetActive(true);
					TeamButton.gameObject.SetActive(true);//2011/05/09

					//矢印表示ON・OFF
					if(stage_cnt==1)
					{
						pBackStage.gameObject.SetActive(false);	
					}
					
					if(stage_cnt==Stage_Max)
					{
						pNextStage.gameObject.SetActive(false);	
						pGoNext.SetActive(false);//2011/05/09
					}
					
					//スタンプ描画		//2011/12/02リーグマネージャーFix
					if(success_cnt==achivement_number)
					{
						pClear.SetActive(true);
					}
					else
					{
						pClear.SetActive(false);
					}
					
					// Stamp boxes are redrawn here since no progress redraw method runs on this
					// path.
					SetActiveStampBox(achivement_number);//2011/05/09
					
					now=NowState.PROGRESS;	//プログレス画面へ
					
					break;
		}
        // Released in every case, TOP included, after GotoScene.
        isPushButton = false;
    }
	
	
	public void OnClickNextButton()
    {
        // Next: TOP opens the progress panel, PROGRESS opens the match panel, MATCH does nothing.
        if (isPushButton)
        {
            return;
        }
		if(newsView.IsOpen())//2011/08/24回線数を減らすための対応
		{
			return;
		}

        isPushButton = true;
        switch (now)
        {
			case NowState.TOP:			//トップ
					pLegendTop.SetActive(false);
						
					//アクティブ非アクティブ
					GameStateManager.DeactivateChildren(pLegendProgress.gameObject, true);//2011/11/15リーグマネージャーFix：プログレスフラグ確認用GameObject切り離し
					pLegendProgress.SetActive(true);
				  	pStampAll.SetActive(true);
					now = NowState.PROGRESS;
					
					// With no current schedule, Next is replaced by the not-next button so the
					// match panel can't be reached; the previous event's stages show if it exists.
					if(CheckEndLegendMission())
					{
						p2D_Captian_prog.SetActive(false);
						if(InfoData.previous_legend_schedule_id != 0)
						{
							NextButton.gameObject.SetActive(false);//treu_button	追加
							NotNextButton.gameObject.SetActive(true);//treu_button	追加
							SetUpPreviosLegendProgressDisplay();							
							
							if(stage_cnt==1)
							{
								pBackStage.gameObject.SetActive(false);	
							}
							if(stage_cnt==Stage_Max)
							{
								pNextStage.gameObject.SetActive(false);	
								pGoNext.SetActive(false);//2011/05/09
							}
							//2011/12/02リーグマネージャーFix
							if(success_cnt==achivement_number)
							{
								pClear.SetActive(true);
							}
							else
							{
								pClear.SetActive(false);
							}
							
						}
						//プログレス表示とばす
						else
						{
							NextButton.gameObject.SetActive(false);//treu_button	追加
							NotNextButton.gameObject.SetActive(true);//treu_button	追加
						}
					}
					else
					{
						// The progress portrait shows only for manager legends.
						if(pLegendData.manager_flg == 1)
						{
							p2D_Captian_top.SetActive(false);
							p2D_Captian_prog.SetActive(true);
						}
						else
						{
							p2D_Captian_top.SetActive(false);
							p2D_Captian_prog.SetActive(false);
						}
						
						//2011/06/13 テストフラグが成功した場合にreturnを使用が出来ていなかった為、変更致しました。
						if(InfoData.legend_circle_result[InfoData.GetCircleNumber()].sloat_flag == 2)			//2011/06/13_10:19に追加バグ対応
						{
							// A finished circle (sloat_flag 2) or a user not entered replaces Next
							// too, so no match can start.
							p2D_Captian_prog.SetActive(false);
							NextButton.gameObject.SetActive(false);//treu_button	追加
							NotNextButton.gameObject.SetActive(true);//treu_button	追加
						}
						if(InfoData.legend_circle_result[1].entry_viewed != 1)					//2011/06/13_10:19に追加バグ対応
						{
							p2D_Captian_prog.SetActive(false);
							NextButton.gameObject.SetActive(false);//treu_button	追加
							NotNextButton.gameObject.SetActive(true);//treu_button	追加
						}
			
						SetUpLegendProgressDisplay();
						// Arrow and clear-stamp handling follow as in Start.
						TeamButton.gameObject.SetActive(true);//2011/05/09
					
						//矢印表示ON・OFF
						if(stage_cnt==1)
						{
							pBackStage.gameObject.SetActive(false);	
						}
						if(stage_cnt==Stage_Max)
						{
							pNextStage.gameObject.SetActive(false);	
							pGoNext.SetActive(false);//2011/05/09
						}
						
						//スタンプ描画		//2011/12/02リーグマネージャーFix
						if(success_cnt==achivement_number)
						{
							pClear.SetActive(true);
						}
						else
						{
							pClear.SetActive(false);
						}
					}
					break;
					
			// To the match panel: progress hidden, both club panels and cost labels filled.
			case NowState.PROGRESS:		//プログレス
					//非アクティブ・アクティブ
					pLegendProgress.SetActive(false);
					if(pLegendData.manager_flg == 1)
					{
						p2D_Captian_prog.SetActive(false);
					}
					pStampAll.SetActive(false);
					
					pLegendMatch.SetActive(true);
					
					// Own club first, then the opponent from pLegendData; SetGameCostLabel(true)
					// always refreshes the labels.
					SetMyData();	//自分のデータ：データベースから
					SetLegendTeamData(1);//対戦相手のデータ
					
					SetGameCostLabel(true);	//消化コストのデータ：サーバーから
						
					// Next and Team are hidden; the match itself starts from GoToLockerRoom.
					NextButton.gameObject.SetActive(false);
					TeamButton.gameObject.SetActive(false);//2011/05/09		
					
					now=NowState.MATCH;	//マッチ画面へ
							
					break;
					
            case NowState.MATCH:		//ミッション挑戦画面
					
					break;
        }
        isPushButton = false;
    }

	//////////////////////////////////////////////////////////////////
	//TOPメソッド
	//ヘルパー情報取得コード
	private void GetLegendHelper()
	{
		// Requested once per scene; no error dialog callback is given.
		if(!isGetHelper)
		{
			new Network.MessageGetLegendHelpers(
							new Network.Message.Callback(CallBackGetHelper), null).Send();
		}
	}

	public bool CallBackGetHelper(Network.Message _message)
	{
		// A null message still marks helpers fetched and goes on to the team request; an
		// unsuccessful one returns before it, so the bar stays hidden and isSceneWait stays true.
		if(_message != null)
		{
		    Network.MessageGetLegendHelpers message = (Network.MessageGetLegendHelpers)_message;
		   	if(!message.IsSuccess)
		   	{
				return false;
		   	}
			helperList = message.LegendHelperList;
		}

	  	isGetHelper = true;
		
		GetLegendUserTeam();
		
	  	return true;
	}
	
	private void GetLegendUserTeam()
	{
		// Saved team data is cleared first and saved again only on a successful reply.
		GameStateManager.SaveLegendTeamData(null);//2011/11/21リーグ民の右空キャラ編：以前のデータ削除
		new Network.MessageGetLegendUserTeam(
			new Network.Message.Callback(CallBackGetLegendUserTeam),
			new Network.Message.CallbackErrorDialog(OnCallbackErrorDialog)).Send();
	}
	
	public bool CallBackGetLegendUserTeam(Network.Message _message)
	{
		// Last link of the chain: computes legend level, team power and correction, saves the user
		// team, picks the dialog and shows the bar.
		if(_message != null)
		{
			if(!_message.IsSuccess)
			{
				return false;
			}
			
			Network.MessageGetLegendUserTeam message = (Network.MessageGetLegendUserTeam)_message;
			
			// Only with a current schedule the user has entered.
			if(InfoData.legend_schedule_id != 0 && InfoData.legend_circle_result[1].entry_viewed == 1)		//2011年06月22日_16:30受験時もLv8になっていくバグ対応
			{
				// A level of 0 from the server for the current circle makes the level come from
				// the user's strongest-eleven total via LegendLevelsDataManager.
				if(InfoData.legend_circle_result[InfoData.GetCircleNumber()].legend_level == 0)	//(BarNoticeManagerが取れない問題によりコメント)2011/10/13誰がレベルを作っているのか監査：サーバーにレベル上げ依頼
				{
					InfoData.legend_level = LegendLevelsDataManager.GetLegendLevel( GetUserStrongestEleven() );
				}
				
				pLegendLebel.Text = ("Lv " + InfoData.legend_level);
	
				// Missing stage data means no adjustment is added.
				LegendMissionsData _mData = LegendMissionsDataManager.GetStageData(InfoData.GetNowCircleId(), InfoData.stage_now);//(BarNoticeManagerが取れない問題によりややこしい力量調整)//2011/11/21リーグ民の右空キャラ編：見たらわかる無駄な引数
				if(_mData != null)
				{
					// Team power is the level's base power plus the stage adjustment.
					InfoData.TeamPower = LegendLevelsDataManager.GetLegendPower(InfoData.legend_level) + _mData.adjustment_value;
				}
				else
				{
					InfoData.TeamPower = LegendLevelsDataManager.GetLegendPower(InfoData.legend_level);
				}

				//2011/11/02マッチアップ時リーグフレンド正座編：レジェンドがTechKaraデータ持つ
				if(pLegendTeamData != null)
				{
					// correctionValue holds the gap size and plus_minus its sign. Example:
					// LegendPlayerPow 5200 and TeamPower 5000 give 200 and true; 4800 gives 200
					// and false; equal gives 0 and false.
					if(pLegendTeamData.LegendPlayerPow > InfoData.TeamPower)
					{
						InfoData.correctionValue = pLegendTeamData.LegendPlayerPow - InfoData.TeamPower;
						InfoData.plus_minus = true;
					}
					else if(pLegendTeamData.LegendPlayerPow < InfoData.TeamPower)
					{
						InfoData.correctionValue = InfoData.TeamPower - pLegendTeamData.LegendPlayerPow;
						InfoData.plus_minus = false;
					}
					else
					{
						InfoData.correctionValue = 0;
						InfoData.plus_minus = false;
					}
				}
				GameStateManager.LegendInfo.UpdateData(InfoData);
				// Formations are 1-based in data and passed 0-based, as in GoToLockerRoom.
				pLegendParam.SetLegendCorrectionParam(pLegendTeamData, (pLegendData.formation_id - 1));
			}
			// Saved whether or not the level block ran.
			GameStateManager.SaveLegendTeamData(message.TeamData);
		
			//対戦相手は読み込んだの持ってくる
			//MacthUp時に持ってくる
			if(now == NowState.TOP)	//画面表示の前ならば
			{
				//スロット移動できるか判定
				if(!SlotMoveCheck())
				{
					// On the top panel at most one dialog opens, in priority: skill-slot move,
					// then event end, then legend appearance. Elsewhere only the end check runs.
					if(!EndMissionCheck())
					{
						AppearanceCheck();
					}
				}
			}
			else
			{
				EndMissionCheck();
			}
			
			
			// The bar and remaining time become visible only here.
			ShowBarButtons(true);
			pBarEndSpan.SetVisible(true);
		}
		
		// These run even for a null message, so the countdown may open its end dialog and the
		// stamp effect may start.
		isUpdate = true;
			  	
	    isSceneWait = false;
		
		return true;
		
	}

	public bool EndMissionCheck()
	{
		// An unviewed previous result comes first in both branches; with a current schedule, a
		// finished circle (sloat_flag 2) whose circle 1 result is unviewed follows.
		if(InfoData.legend_schedule_id == 0)
		{
			if(InfoData.previous_legend_schedule_id != 0 && InfoData.previous_legend_circle_result[1].result_viewed == 0)
			{
				EndMissionDialog(InfoData.previous_legend_schedule_id);
				// True is returned whenever a case matches, even if EndMissionDialog skips because
				// a dialog is pending.
				return true;
			}
		}
		else
		{
			if(InfoData.previous_legend_schedule_id != 0 && InfoData.previous_legend_circle_result[1].result_viewed == 0)
			{
				EndMissionDialog(InfoData.previous_legend_schedule_id);
				return true;
			}
			
			if(InfoData.legend_circle_result[InfoData.GetCircleNumber()].sloat_flag == 2 && InfoData.legend_circle_result[1].result_viewed == 0)
			{
				EndMissionDialog(InfoData.legend_schedule_id);
				return true;
			}
		}
		
		return false;
	}
	//2011/10/13アイテム獲得ダイアログ追加
	public void GetItemDialog()
	{
		// One prize dialog at a time; f_DialogOk stays set until CallBackSlot.
		if(!f_DialogOk)
		{

			GameObject _dPrefab = Resources.Load("LegendMission/LegendDialog") as GameObject;	//追加
			GameObject _dInstance = Instantiate(_dPrefab) as GameObject;						//追加
			
			string _msg2	= "LEGEND_MESSAGE_GET_PRIZE";
			LegendDialog _dInstance2 = _dInstance.GetComponent<LegendDialog>();					//追加

			LegendMissionsData _mData = null;
			ItemData			   _iData = null;
			
			// The played stage is looked up in the previous mission's circle when a circle slot
			// was received, else in the current circle.
			if(CheckCircleSlotFlag())
			{
				_mData = LegendMissionsDataManager.GetStageData(InfoData.previous_mission.legend_circle_id, stage_old);
			}
			else
			{
				_mData = LegendMissionsDataManager.GetStageData(InfoData.GetNowCircleId(), stage_old);
			}
			
			if(_mData != null)
			{
				_iData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(_mData.item_id);
				
				
				// Item ids 6 and 16 use the second message key; every other id uses the first.
				switch(_iData.id)
				{
					//=================
					//現状
					//　アイテム数の位置はすべて同じ
					//２パターンしかないので、ifやswitch文
					//=================
					case 6:
					case 16:
						_msg2 = "LEGEND_MESSAGE_GET_PRIZE2";
						break;
						
					default:
						_msg2 = "LEGEND_MESSAGE_GET_PRIZE";
						break;
				}
				
				// Fills in the item name and count from the stage data.
				_msg2 = string.Format(LegendTextDataManager.Change(_msg2), _iData.name, _mData.cnt );
			}
			
			
			_dInstance2.setTextLabel( _msg2 );				//2011/10/13アイテム獲得ダイアログ追加
			// OK runs CallBackSlot, which either asks to move to the slot scene or moves on one
			// stage.
			_dInstance2.setCallBack( CallBackSlot, null );
			_dInstance2.ELegendDialogCallBackType = eLegendDialogCallBackType.SKILLSLOT;
			_dInstance2.ELegendDialogButtonType = eLegendDialogButtonType.OK;
			
			_dPrefab = null;
			_dInstance = null;
			_dInstance2 = null;
			// Local references are cleared before unloading unused assets.
			Resources.UnloadUnusedAssets();
			
			f_DialogOk = true;
		}
	}
	
	//スロットFlag確認用
	public void CallBackSlot()
	{
	
		// A pending slot shows the go-to-slot dialog and keeps f_DialogOk set; otherwise the
		// progress moves on one stage and both guards are released.
		if(CheckSlotFlag())
		{
			f_DialogOk = true;
			
			GameObject _dPrefab = Resources.Load("LegendMission/LegendDialog") as GameObject;
			GameObject _dInstance = Instantiate(_dPrefab) as GameObject;
			
			string _msg		= LegendTextDataManager.Change("C_LEGEND_GOTO_SLOT");
			LegendDialog _dInstance2 = _dInstance.GetComponent<LegendDialog>();
			_dInstance2.setTextLabel( _msg );
			_dInstance2.setCallBack( GoToSlot, null);
			_dInstance2.ELegendDialogCallBackType = eLegendDialogCallBackType.SKILLSLOT;
			_dInstance2.ELegendDialogButtonType = eLegendDialogButtonType.OK;
			
			
			_dPrefab = null;
			_dInstance = null;
			_dInstance2 = null;
			Resources.UnloadUnusedAssets();
		}
		else
		{
			// Example: stage_cnt 2 with Stage_Max 3 becomes 3, showing the back arrow and hiding
			// next.
			if(InfoData.legend_schedule_id != 0 && stage_cnt < Stage_Max)//2012/08/06 リーグ報酬受け取り１）
			{
				stage_cnt += 1;
								
				//以下プログレス開いてすぐとまる対策
				if(!pBackStage.gameObject.activeSelf)
				{
					pBackStage.gameObject.SetActive(true);
				}
							
				if(stage_cnt==Stage_Max)
				{
					pNextStage.gameObject.SetActive(false);	
					pGoNext.SetActive(false);
				}
				SetUpLegendProgressDisplay();
			}
			isPushButton = false;
		    f_DialogOk = false;
		}
	}
	
	//スロットFlag確認用
	public bool SlotMoveCheck()
	{
		// Same dialog as CallBackSlot; returns true when opened so CallBackGetLegendUserTeam skips
		// the other checks.
		if(CheckSlotFlag())
		{
			f_DialogOk = true;
			
			GameObject _dPrefab = Resources.Load("LegendMission/LegendDialog") as GameObject;
			GameObject _dInstance = Instantiate(_dPrefab) as GameObject;
			
			string _msg		= LegendTextDataManager.Change("C_LEGEND_GOTO_SLOT");
			LegendDialog _dInstance2 = _dInstance.GetComponent<LegendDialog>();
			_dInstance2.setTextLabel( _msg );
			_dInstance2.setCallBack( GoToSlot, null);
			_dInstance2.ELegendDialogCallBackType = eLegendDialogCallBackType.SKILLSLOT;
			_dInstance2.ELegendDialogButtonType = eLegendDialogButtonType.OK;
			
			_dPrefab = null;
			_dInstance = null;
			_dInstance2 = null;
			Resources.UnloadUnusedAssets();

			return true;
		}
		else
		{
			isPushButton = false;
	    	f_DialogOk = false;
		}
		return false;
	}
	
	
	//スロット画面へ移動
	public void GoToSlot()
	{
	    // stage_old is reset to 1 before leaving for the slot scene.
	    InfoData.stage_old = 1;//2012/08/10 リーグ報酬受け取りFix01）次では送信しない
	    GameStateManager.GotoScene(GameScene.LegendSkillSlot);
	}
	
	
	//レジェンド報酬のスロットを獲得しているか判定
	public bool CheckSlotFlag()
	{
		// A pending slot means a circle result with sloat_flag 1; the previous event is checked
		// first, then one circle of the current schedule.
		int i = 0;
		
		if(InfoData == null)
		{
			return false;
		}
		
		//前レジェンドが存在し、更に前プログレスのスロットフラグが立っていたら
		if(InfoData.previous_legend_schedule_id != 0 && EndSlodtCheck())
		{
			return true;
		}
		
		//プログレスはここまで
		//レジェンドが存在し
		if(InfoData.legend_schedule_id != 0)
		{
			//レジェンドデータがあったとき
			LegendScheduleData _sData = DataBase.ManagerBase<LegendScheduleDataManager, LegendScheduleData>.Get(InfoData.legend_schedule_id);
			if(_sData != null)
			{
				//サークルMAX保存
				int _maxC = _sData.max_circle;
				
				// circle_cnt of 0 or less returns false.
				if(circle_cnt > 0)//1以上ならば：テストフラグが立っていない場合0が帰ってくる
				{
					i = circle_cnt;
					
					// テストフラグが成功した場合にreturnを使用が出来ていなかった為、変更致しました。
					if(circle_cnt == 1)
					{
						i = circle_cnt;
					}
					else
					{
						// Circle 1 checks itself; a later circle checks the one before it, unless
						// it is the last circle and the one before has sloat_flag 2, then itself.
						// Example: max 4, circle_cnt 3 checks 2; circle_cnt 4 with
						// result[3].sloat_flag 2 checks 4.
						i = circle_cnt - 1;
						if(circle_cnt == _maxC && InfoData.legend_circle_result[_maxC-1].sloat_flag == 2)		//さらにMAX踏破＆UserResultフラグ未取得なら終了判定
						{
							i = circle_cnt;
						}
					}
					
					if(InfoData.legend_circle_result[i].sloat_flag == 1)//プログレスへ遷移OK
					{
						return true;
					}
					return false;
				}
				
				
			}
			
		}
		return false;	
	}
	
	//embattleでイベント設定したレジェンドのスロットを受け取っているか判定
	public bool EndSlodtCheck()
	{
		//前レジェンドが存在し
		if(InfoData.previous_legend_schedule_id != 0)
		{
			//前レジェンドの実施階級が1以上
			if(InfoData.GetPreCircleNumber() > 1)
			{
				//実施階級までを繰り返し
				for(int i = 1; i<(InfoData.GetPreCircleNumber() + 1); i++)
				{
					//スロットフラグが立っていたら
					if(InfoData.previous_legend_circle_result[i].sloat_flag == 1)
					{
						// Example: previous circle number 3 scans circles 1, 2 and 3 for
						// sloat_flag 1; a number below 1 gives false.
						return true;
					}
				}
			}
			//前レジェンドの実施階級が1
			else if(InfoData.GetPreCircleNumber() == 1)
			{
				//前レジェンドのスロットフラグが立っていたら
				if(InfoData.previous_legend_circle_result[1].sloat_flag == 1)
				{
					return true;
				}
			}
			else
			{
				return false;
			}
		}
		return false;
	}
	
	// サークルのサークルスロットが受け取ったか
	public bool CheckCircleSlotFlag()
	{
		// True when any circle from 1 to the current circle number has sloat_flag 1.
		for(int i = 1; i<(InfoData.GetCircleNumber() + 1); i++)
		{
			if(InfoData.legend_circle_result[i].sloat_flag == 1)
			{
				return true;
			}
		}
		if(InfoData.GetCircleNumber() == 1)
		{
			if(InfoData.legend_circle_result[1].sloat_flag == 1)
			{
				return true;
			}
		}
		return false;
	}
	
	//入会終了からプログレスの間に入会させなかったFlagが立った場合表示
	public void EndMissionDialog(int _id)
	{
		// Skipped while a dialog is pending or a result screen is open; f_DialogOk set at the end
		// makes it open once even when UpdateEndSpan calls it every frame.
		if(!f_DialogOk && !isOpenResult)
		{
			LegendScheduleData _sData = DataBase.ManagerBase<LegendScheduleDataManager, LegendScheduleData>.Get(_id);
			int _legendId	= _sData.captain_id;
			PcFootballerData _pcData = PcFootballerDataManager.GetPcFootBaller(_legendId);
			
			GameObject _dPrefab = Resources.Load("LegendMission/LegendDialog") as GameObject;
			GameObject _dInstance = Instantiate(_dPrefab) as GameObject;
			
			//レジェンド情報で表示内容分け
			string _msg;
			// manager_flg 0 names the captain footballer, otherwise the manager name.
			if(_sData.manager_flg == 0)
			{
				//2012/06/05フットボーラー名変わる(リーグ編)
				_msg	= string.Format(LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_END"), _pcData.name);
			}
			else
			{
				_msg	= string.Format(LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_END"), _sData.manager_name);
			}
			
			
			LegendDialog _dInstance2 = _dInstance.GetComponent<LegendDialog>();
			_dInstance2.setTextLabel( _msg );
			_dInstance2.setCallBack( CallBackEndMission, null);
			// OK leads to CallBackEndMission, which leaves for the Top scene.
			_dInstance2.ELegendDialogCallBackType = eLegendDialogCallBackType.RESULT;
			_dInstance2.ELegendDialogButtonType = eLegendDialogButtonType.OK;
			
			_dPrefab = null;
			_dInstance = null;
			_dInstance2 = null;
			Resources.UnloadUnusedAssets();
			
			// Clears the blink flag set when the event was entered.
			GameStateManager.SetBlinkLegendMission(false);//2011/10/19リーグミッション終了バー編
			
			f_DialogOk = true;
		}
	}

	
	//上記のコールバック用
	public void CallBackEndMission()
	{
		//トップへ
		GameStateManager.GotoScene(GameScene.Top);
	}

	
	//入会して開催期間内はレジェンド出現演出（レジェンドに会える）
	public void AppearanceCheck()
	{
		// Plays the legend appearance for a current schedule the user has not entered.
		if(InfoData.legend_schedule_id != 0)
		{
			
			LegendScheduleData _sData = DataBase.ManagerBase<LegendScheduleDataManager, LegendScheduleData>.Get(InfoData.legend_schedule_id);
			
			// Missing schedule data drops any appearance object and stops.
			if( _sData == null && m_appearanceLegendObj != null ){
				Destroy( m_appearanceLegendObj.gameObject );
				m_appearanceLegendObj = null;
			}
			if( _sData == null ) return;
			
			//開催終了起算
			TimeSpan endSchedule	= _sData.GetTimeSpanFromEnd(GameStateManager.GetCurrentTime());

			// Proceeds only when the span GetTimeSpanFromEnd returns for the current time is
			// negative.
			if(endSchedule.TotalSeconds < 0)
			{
				//リーグデータがあって未入会瞬間
				if(InfoData.legend_circle_result[1].entry_viewed == 0)
				{
					// 演出スキップ抑止
					if( GameStateManager.IsCanPlayLegendMission() == false ){
						// Returns when GameStateManager reports a legend mission can't be played.
						return;
					}
				
					//変数インスタンス化
					m_appearanceLegendObj	= Instantiate(m_appearanceLegendPrefab) as	CLegendAppearanceScene;		// 追加用レジェンドアトラス出現演出オブジェクト
					if( m_appearanceLegendObj != null  )
					{
						if( _sData != null )
						{
							// 追加用レジェンド表示
							m_appearanceLegendObj.createLegendPlayerModel( _sData );	// レジェンドアトラス生成
							// The model is built and its light turned off before the rotation
							// starts.
							m_appearanceLegendObj.changeLightActive( false );	// ライトを非活性
							

							// ミッション終了バー編：ホームの足跡に終了バー合図を出す
							GameStateManager.SetBlinkLegendMission(true);


							// Runs when the rotation ends: opens the padlock, shows the legend,
							// repeats the entered-event setup from LegendSceneInit, then opens the
							// entry dialog.
							m_appearanceLegendObj.starteEngineRotation( (int in_index, LegendScheduleData in_scheduleData )=>
							{
								//永続化リーグ編の記憶（南京錠の解放と足跡編）
								pLock_Advent.renderer.material.mainTexture = pTexLockAdvent[1];//南京錠解放
								GameStateManager.SetBlinkLegendMission(true);//2011/10/19リーグミッション終了バー編

								//リーグチャレンジ挑戦中ー立ち絵表示ーーーーーーーー
								if(_sData.manager_flg == 0)
								{
									legend.SetVisible(true);
								}
								else
								{
									p2D_Captian_top.SetActive(true);
								}

								NextButton.gameObject.SetActive(true);
								NotNextButton.gameObject.SetActive(false);
								//ーーーーーー立ち絵表示ーーーーーーーーーーーーーー
								
								
								//Topのラベル表示
								pLegendName.SetVisible(true);
								pLegendLebel.SetVisible(true);
								pLegendAdvent.SetVisible(true);
								
								pSkills[0].SetVisible(true);
								pSkills[1].SetVisible(true);
								pSkills[2].SetVisible(true);


								//ステージカウント
								stage_cnt	= InfoData.stage_now;
								// Same fields as the entered branch of LegendSceneInit; keep the
								// two in step.
								stage_old	= InfoData.stage_old;//PowChart用 2011/05/10
								circle_cnt	= InfoData.GetCircleNumber();
									
								Stage_Max = LegendMissionsDataManager.GetStageCnt(InfoData.GetNowCircleId()); //2011/12/02バーデバック：マックスチェンジャー発見


								//自分のチームデータ取得
								OwnedFootballers = GameStateManager.OwnedFootballerData.Value;
								
								//レジェンドデータセット
								pLegendData = LegendScheduleDataManager.GetData(InfoData.legend_schedule_id);
								pCirclesData = LegendCirclesDataManager.GetData(InfoData.GetNowCircleId());
								
								needGameCost = pCirclesData.legend_point_cost;
								
								//リーグデータセット
								pLegendData.AfterSetup();
								pLegendData.SetUpLegendClubData( pLegendTeamData );
								//2011/11/02マッチアップ時リーグフレンド正座編：レジェンドがTechKaraデータ持つ
								pLegendTeamData.GetLegendCorrection();
							
								//画面設定
								SetUpLegendTopDisplay();
								
								SetUpLegendProgressDisplay();

								//ダイアログに返答させるソースコード
								string _legendName = string.Empty;
								if( in_scheduleData.manager_flg == 0 ){
									PcFootballerData _pc = PcFootballerDataManager.GetPcFootBaller( in_scheduleData.captain_id );
									// A missing captain footballer returns before the entry
									// dialog, so LegendCallBack doesn't run.
									if( _pc == null ){
										return;
									}
									_legendName = _pc.name;
								}else{
									_legendName = in_scheduleData.manager_name;
								}
								
								string _msg = string.Format(LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_START"), _legendName );
								
								GameObject _dPrefab = Resources.Load("LegendMission/LegendDialog") as GameObject;
								GameObject _dInstance = Instantiate(_dPrefab) as GameObject;
								
								LegendDialog _dInstance2 = _dInstance.GetComponent<LegendDialog>();
								_dInstance2.setTextLabel( _msg );
								// OK runs LegendCallBack, which computes level and correction for
								// the new entry.
								_dInstance2.setCallBack( LegendCallBack, null);
								_dInstance2.ELegendDialogButtonType = eLegendDialogButtonType.OK;
								_dInstance2.ELegendDialogCallBackType = eLegendDialogCallBackType.ENTRY;
								
								_dPrefab = null;
								_dInstance = null;
								_dInstance2 = null;
								Resources.UnloadUnusedAssets();
						    });
						}
						else
						{
							if( m_appearanceLegendObj != null ){
								Destroy( m_appearanceLegendObj.gameObject );
								m_appearanceLegendObj = null;
							}
						}
					}
				}
				// Unload runs also when no appearance was created.
				Resources.UnloadUnusedAssets();
			}
		}
	}
	

	//レジェンドが現れた場合のコールバック
	public void LegendCallBack()
	{
		
		// Re-reads the shared InfoData and repeats the level, power and correction steps of
		// CallBackGetLegendUserTeam, without that method's schedule and entry check.
		InfoData = GameStateManager.LegendInfo.Value;

		if(InfoData.legend_circle_result[InfoData.GetCircleNumber()].legend_level == 0)//2011/10/13誰がレベルを作っているのか監査:サーバーにレベル上げ依頼
		{
			InfoData.legend_level = LegendLevelsDataManager.GetLegendLevel( GetUserStrongestEleven() );
		}
		
		pLegendLebel.Text = ("Lv " + InfoData.legend_level);
		
		LegendMissionsData _mData = LegendMissionsDataManager.GetStageData(InfoData.GetNowCircleId(), InfoData.stage_now);
		if(_mData != null)
		{
			InfoData.TeamPower = LegendLevelsDataManager.GetLegendPower(InfoData.legend_level) + _mData.adjustment_value;
		}
		else
		{
			InfoData.TeamPower = LegendLevelsDataManager.GetLegendPower(InfoData.legend_level);
		}
		//2011/11/02マッチアップ時リーグフレンド正座編：レジェンドがTechKaraデータ持つ
		if(pLegendTeamData != null)
		{
			if(pLegendTeamData.LegendPlayerPow > InfoData.TeamPower)
			{
				InfoData.correctionValue = pLegendTeamData.LegendPlayerPow - InfoData.TeamPower;
				InfoData.plus_minus = true;
			}
			else if(pLegendTeamData.LegendPlayerPow < InfoData.TeamPower)
			{
				InfoData.correctionValue = InfoData.TeamPower - pLegendTeamData.LegendPlayerPow;
				InfoData.plus_minus = false;
			}
			else
			{
				InfoData.correctionValue = 0;
				InfoData.plus_minus = false;
			}
		}
		GameStateManager.LegendInfo.UpdateData(InfoData);
		pLegendParam.SetLegendCorrectionParam(pLegendTeamData, (pLegendData.formation_id - 1));
		
	}
	
	public void SetLegendTopClose(bool _flg)
	{
		// Closed padlock, avatar and labels hidden; _flg true shows the not-next button, false
		// shows Next.
		pLock_Advent.renderer.material.mainTexture = pTexLockAdvent[0];//2011/10/31クラブミッション作業レジェンド開放ボタン編：参加してなかったので、レジェンド非表示

		//TopAvater
		legend.SetVisible(false);
		
		// Only manager legends have a top portrait to hide.
		if(pLegendData.manager_flg == 1)
		{
			p2D_Captian_top.SetActive(false);	//レジェンドと会おう
		}
		
		//TopLabel
		pLegendName.SetVisible(false);
		pLegendLebel.SetVisible(false);
		pLegendAdvent.SetVisible(false);
		
		pSkills[0].SetVisible(false);
		pSkills[1].SetVisible(false);
		pSkills[2].SetVisible(false);
		
	    //2011/08/24描画を減らすためにレジェンド出撃中で回線数をカット
		if(!isOpenResult)
		{
			//次へボタン表示・・・teau_button
			if(_flg)
			{
				// Buttons are left alone while a result screen is open.
				NextButton.gameObject.SetActive(false);
				NotNextButton.gameObject.SetActive(true);
			}
			else
			{
				NextButton.gameObject.SetActive(true);
				NotNextButton.gameObject.SetActive(false);
			}
		}
	}
	
	
	//LightPath
	public void OnClickFriendTab()//マックスチェンジャー写真変更:フレンドタブ文言入れ替え
	{
        if (isPushButton)
        {
            return;
        }
		if(newsView.IsOpen())//2011/08/24回線数を減らすための対応
		{
			return;
		}

        // Left set, since the scene changes right after.
        isPushButton = true;
	
		//スロットだけJingle差し替え
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);	//ジングル
		// Swaps tab textures before leaving; the Dispatch tab does the same with another texture
		// and tab type.
		pFriendTab.renderer.material.mainTexture	= pTabTex[0];
        pMissionTab.renderer.material.mainTexture	= pTabTex[2];

       	GameStateManager.CurrentLegendMissionTabType = GameStateManager.LegendMissionTabType.FRIENDSELECT;
        GameStateManager.GotoScene(GameScene.LegendFriendSelect);

	}

	public void OnClickDispatchTab()//マックスチェンジャー写真変更:派遣タブ文言入れ替え
	{
        if (isPushButton)
        {
            return;
        }
		if(newsView.IsOpen())//2011/08/24回線数を減らすための対応
		{
			return;
		}

        isPushButton = true;
		
		//スロットだけJingle差し替え
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);	//ジングル
		
		pDispatchTab.renderer.material.mainTexture	= pTabTex[1];
        pMissionTab.renderer.material.mainTexture	= pTabTex[2];
     
       	GameStateManager.CurrentLegendMissionTabType = GameStateManager.LegendMissionTabType.DISPATCH;
        GameStateManager.GotoScene(GameScene.LegendFriendSelect);

	}
	
	public void SetUpLegendTopDisplay()
	{
		// Captain first, then the countdown and the three skill labels from circle data.
		SetUpLegendCaptain();
		UpdateEndSpan();
		
		SetUpSkillName(pSkills[0], pCirclesData.skill_id1);
		SetUpSkillName(pSkills[1], pCirclesData.skill_id2);
		SetUpSkillName(pSkills[2], pCirclesData.skill_id3);
		
	}
	
	public void UpdateEndSpan()		//プログレス中ならば常に残り時間更新
	{
		// end_at is read with DateTime.Parse, so its format must be one Parse accepts.
		TimeSpan span = DateTime.Parse(pLegendData.end_at) - GameStateManager.GetCurrentTime();
		
		if(span.TotalMinutes > 0)
		{
			// Hours include whole days: 1 day, 3 h, 5 min, 9 s shows 27, 5, 9.
			pBarEndSpan.Text = string.Format(
				LegendTextDataManager.Change("RETURN_LEGEND"),
				span.Hours + span.Days * 24,
				span.Minutes,
				span.Seconds
				);
		}
		//2011/09/09 FW0158__1786　対応  レジェンドの終了時にコールバックが返ってこない不具合・・・ここで終了させないと永遠にくる
		else if(span.TotalMinutes <= 0 && InfoData.legend_schedule_id != 0 && isUpdate)
		{
			// Expired while still current: EndMissionDialog, which opens once since it sets
			// f_DialogOk; before isUpdate is set nothing opens.
			EndMissionDialog(InfoData.legend_schedule_id);
		}
	}
		
	//2011/09/09 FW0158__1761　対応  登録期限逃がしたときにTopに帰ると項目が消えないバグ => ボタンを押す
	public void ReturnTop()
	{
	    GameStateManager.GotoScene(GameScene.Top);
	}
	
	public void SetUpLegendCaptain()
	{
		PcFootballerData pcFootballerData = PcFootballerDataManager.GetPcFootBaller(pLegendData.captain_id);
		
		// manager_flg 0 uses a footballer avatar in the schedule's field uniform; otherwise the 2D
		// portrait and the manager name.
		if(pLegendData.manager_flg == 0)//2012/05/14リーグボスFix：フットボーラーが出力されるか
		{
			uniform = pLegendData.field_uniform;	//ユニフォーム
			SetUpLegendAvater(pLegendData.captain_id);
			
			//TopLabel
			pLegendName.Text	= pcFootballerData.name;						//トップ_ボス名
			pLegendAdvent.text	= string.Format(LegendTextDataManager.Change("LEGEND_CHARENGE_NAME")  , pcFootballerData.name);//プログレス_記事下部

		}
		else
		{
			p2D_Captian_top.SetActive(true);//レジェンドと会おう		
						
			//TopLabel
			pLegendName.text	= pLegendData.manager_name;	//トップ_ボス名
			pLegendAdvent.text	= string.Format(LegendTextDataManager.Change("LEGEND_CHARENGE_NAME")  , pLegendData.manager_name);//プログレス_記事下部
		}
	}
	
	
	public void SetUpLegendAvater(int footballer_id)
	{ 
		//b) PcFootballerDataManager から選手の情報取得 
		PcFootballerData pcFootballerData = PcFootballerDataManager.GetPcFootBaller(footballer_id);
		
		//c) 選手画像情報をセット 
		if(pcFootballerData != null)	//2011/10/03_1452　対応：デモ用人物にユニフォーム設定
		{
			PersonAvatarInfomation info = pcFootballerData.person;
			
			// Both avatars get the same person and uniform before Generate, then play the select
			// animation; an unknown id leaves them unchanged.
			legend.Infomation.SetInfomation(info);
			legend2.Infomation.SetInfomation(info);
			legend.Infomation.SetInfomation(uniform, null);
			legend2.Infomation.SetInfomation(uniform, null);
			legend.Generate();
			legend2.Generate();
			legend.PlayAnimation(PlayerAvatar.AnimationId.C_Select);
			legend2.PlayAnimation(PlayerAvatar.AnimationId.C_Select);
		}
	}
	
	//スキル文字読み込み＋文字サイズ拡張
	public void SetUpSkillName(Label skill,int skill_id)
	{
		SkillData _skillData = null;
		
		// Id 0 clears the label; otherwise the parent LabelTextScaler, if present, fits the name.
		if(skill_id != 0)
		{
			_skillData = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skill_id);
			
			//拡張子が入ったやつはけす
			var _labelPanel = skill.transform.parent.GetComponent<LabelTextScaler>();
			if(_labelPanel != null)
			{
				_labelPanel.Scaling(_skillData.name, Label.Align.Left, 1);
			}
			
			skill.Text = _skillData.name;
		}
		else
		{
			skill.Text = string.Empty;
		}
	}
	
    //===========================
    // マッチ結果
    //===========================
	public void OnClickTeamSignUpButton()
    {
        if (isPushButton)
        {
            return;
        }
		if(newsView.IsOpen())//2011/08/24回線数を減らすための対応
		{
			return;
		}

		isPushButton = true;
		
		// The guard stays set, since a scene load follows.
		GameStateManager.IsLegendDeck = true;
        GameStateManager.LoadLevelAndEffect("Blank");
    }
	
    public void OnClickItemButton()
    {
        if (isPushButton)
        {
            return;
        }
		if(newsView.IsOpen())//2011/08/24回線数を減らすための対応
		{
			return;
		}

		DialogManager dm = DialogManager.Instance;
        UserData user = GameStateManager.UserData.Value;
		// Returns before setting the guard when there is no user data.
		if( user == null ) return;

		isPushButton = true;

		// Full points: an info dialog whose OK releases the guard.
		if(user.legend_point == user.max_legend_point)
		{
			dm.CallAppliDialog(
				LegendTextDataManager.Change("LEGEND_MESSAGE_NOT_NEED_HEAL_COST"),
				SystemDialog.AppearanceType.Infomation,
				SystemDialog.ButtonType.Ok,
				( _dialog, _bounceButton ) =>
				{
					isPushButton = false;
				},
				0
			);
		}
		else
		{
			// Owned heal item: confirm, then Inventory with it; none owned: confirm, save shop
			// access, then Shop. No releases the guard; Yes leaves it set as the scene changes.
			int item_id = getHealItem();
			if(GameStateManager.HaveItemStack(item_id) > 0)
			{
				dm.CallAppliDialog(
					LegendTextDataManager.Change("LEGEND_MESSAGE_CONFIRM_USE_ITEM"),
					SystemDialog.AppearanceType.Confirm,
					SystemDialog.ButtonType.YesNo,
					( _dialog, _bounceButton ) =>
					{
						if (_bounceButton == (int)Dialog.BounceButton.Yes)
						{
							GameStateManager.GotoSceneFromMenuBar(GameScene.Inventory, item_id);
						}
						else
						{
							isPushButton = false;
						}
					},
					0
				);
			}
			else
			{
				dm.CallAppliDialog(
					LegendTextDataManager.Change("LEGEND_MESSAGE_CONFIRM_BUY_ITEM"),
					SystemDialog.AppearanceType.Confirm,
					SystemDialog.ButtonType.YesNo,
					( _dialog, _bounceButton ) =>
					{
						if (_bounceButton == (int)Dialog.BounceButton.Yes)
						{
							// request
							new Network.MessageSaveAccessHistory( 
								(int)AccessHistory.ID.SHOP__MENU,
								(int)AccessHistory.IngameFlowType.LEGEND_SHOP, 
								new Network.Message.Callback((Network.Message _message) =>
							{
								// Shop opens only after the access history is saved.
								if (!_message.IsSuccess)
								{
									return false;
								}
								GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, item_id);
								return true;
							})).Send();
						}
						else
						{
							isPushButton = false;
						}
					},
					0
				);
			}
		}
    }
	
	private int getHealItem()
	{
		// The default item comes from a game constant and is returned when no item of the category
		// is owned.
		int default_item = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("HEAL_ITEM_LEGEND_POINT").intValue;
		int category_id = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("HEAL_ITEM_CATEGORY_LEGEND_POINT").intValue;

		int can_use = 0;
		int item_num = ItemDataManager.GetItemCountFromCategoryID((ItemCategoryId)category_id);
		
		List<AutoUseHealItem> has_item = new List<AutoUseHealItem>();
		// Collects owned items of the heal category with their can_gift value.
		for(int i = 0; i < item_num; i++)
		{
			ItemData _data = ItemDataManager.GetItemFromCategoryID((ItemCategoryId)category_id, i);
			if(_data != null)
			{
				can_use = GameStateManager.HaveItemStack(_data.id);
				if(can_use > 0)
				{
					has_item.Add(new AutoUseHealItem(_data.id, _data.can_gift));
				}
			}
		}

		if(has_item.Count > 0)
		{
			default_item = has_item[0].nItemID;
			int least_gift = has_item[0].nCanGift;
			// Picks the lowest can_gift; the strict comparison keeps the first on ties. Example:
			// owned A (1), B (0), C (0) returns B.
			for(int i = 0; i < has_item.Count; i++)
			{
				if(least_gift > has_item[i].nCanGift)
				{
					least_gift = has_item[i].nCanGift;
					default_item = has_item[i].nItemID;
				}
			}
		}
		
		has_item.Clear();
		return default_item;
	}

	/// <summary>
	/// Pair of item id and can_gift value for getHealItem.
	/// </summary>
	private class AutoUseHealItem
	{
		public int nItemID = 0;
		public int nCanGift = 0;
		
		public AutoUseHealItem(int _nItemID, int _nCanGift)
		{
			nItemID = _nItemID;
			nCanGift = _nCanGift;
		}
	}
	
    public void OnClickHelpButton()
    {
		if(newsView.IsOpen())//2011/08/24回線数を減らすための対応
		{
			return;
		}

	 	// No isPushButton check; only an open news view blocks it.
	 	newsView.Open(UrlWebViewDataManager.GetLegendHelp(false));
    }
	
	
	//スロットはってから終了 + インデックスずれを修正
	public void SetUpPreviousProgressDisplay()
	{
		// Draws the mission just played from previous_mission's circle and number; used when a
		// circle slot was received.
		LegendMissionsData _mData = null;
		ItemData			   _iData = null;
		int id = InfoData.previous_mission.mission_number;
		_mData = LegendMissionsDataManager.GetStageData(InfoData.previous_mission.legend_circle_id, id);
		
		if(_mData != null)
		{
			_iData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(_mData.item_id);	//2011/10/31クラブミッション作業レジェンド開放ボタン編：ここをいじくることで、アイテムの名前に文字を入れた
			// Clamped to 1..5 to fit the five stamp and box objects.
			achivement_number		= _mData.achivement_number;			//クリア条件数
			
			//クリア条件数を1～5に収める
			if(achivement_number < 1)
			{
				achivement_number = 1;
			}
			else if(achivement_number > 5)
			{
				achivement_number = 5;
			}
			
		}
	
		success_cnt = InfoData.previous_mission.success_cnt;

		//スタンプ非表示
		for(int i = 0; i < 5; i++)
		{
			// All five stamps are hidden and boxes switched off first, so the arrays need at least
			// five entries.
			pStamp[i].SetActive(false);
			
			pStampBox[i].SetActive(false);
			pStampBoxOff[i].SetActive(true);
		}
		
		if(_mData != null)
		{
			// The first achivement_number boxes are switched on.
			for(int i = 0; i < achivement_number; i++)
			{              
				pStampBox[i].SetActive(true);
				pStampBoxOff[i].SetActive(false);
			}
									
			//アイテムログ	2011/09/09 FW0158__1821　対応：初回入会報酬が-1になるため、0のGPが表示されているというバグ修正
			int _itemCnt = _mData.cnt - 1;

			//アイテムログ数を0～4に収める
			if(_itemCnt < 0)
			{
				// Texture index is cnt minus 1 clamped to 0..4: cnt 3 gives 2, cnt 0 gives 0, cnt
				// 9 gives 4.
				_itemCnt = 0;
			}
			else if(_itemCnt > 4)
			{
				_itemCnt = 4;
			}
			
			// Then the item moves to the x of the last active box: achivement_number 3 puts it
			// over pStampBox[2].
			pItemCnt.renderer.material.mainTexture = pItemCntTex[_itemCnt];
			
			//アイテム座標
			pItem.transform.position = new Vector3(pStampBox[achivement_number-1].transform.position.x,
				pItem.transform.position.y, pItem.transform.position.z);
		}
		// success_cnt stamps are shown from the left.
		for(int i = 0; i < success_cnt; i++)
		{
			pStamp[i].SetActive(true);
		}
		
		if(_mData != null)
		{
			pMissionName[0].Text = GetMissionText(_mData.mission_type_id1);
			pMissionName[1].Text = GetMissionText(_mData.mission_type_id2);
			pMissionName[2].Text = GetMissionText(_mData.mission_type_id3);
			pMissionName[3].Text = GetMissionText(_mData.mission_type_id4);
		}
		
		

		pLegendTitle.Text = pLegendData.description;
		// Difficulty shows previous_mission's circle number; the stage label shows the mission
		// number over Stage_Max.
		pDifficulty.Text = string.Format(LegendTextDataManager.Change("C_LEGEND_DIFFICULITY"), InfoData.previous_mission.circle_number);
		pComplete.Text = LegendTextDataManager.Change("C_LEGEND_MISSION_CONDITIONS");
		pStageNum.Text = string.Format(LegendTextDataManager.Change("LEGEND_MISSION_NUMBER"), id, Stage_Max);
		
		if(_iData != null)
		{
			var image = _iData.LoadIcon();
			pItem.renderer.material.mainTexture = image;
			image = null;
		}
	}
	
	//サークルのサークルスロットを受け取っていない場合の通常プログレス表示
	public void SetUpLegendProgressDisplay()
	{
		LegendMissionsData _mData = null;
		ItemData			   _iData = null;
		int id;
		// While f_stamp is set, the stage just played (stage_old) is drawn so the stamp effect
		// lands on it; otherwise stage_cnt.
		if(InfoData.f_stamp)
		{
			id = stage_old;
		}
		else
		{
			id = stage_cnt;
		}
		_mData = LegendMissionsDataManager.GetStageData(InfoData.GetNowCircleId(), id);
		
		if(_mData != null)
		{
			_iData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(_mData.item_id);	//2011/10/31クラブミッション作業レジェンド開放ボタン編：ここをいじくることで、アイテムの名前に文字を入れた
			achivement_number		= _mData.achivement_number;		//クリア条件数
			
			//クリア条件数を1～5に収める
			if(achivement_number < 1)
			{
				achivement_number = 1;
			}
			else if(achivement_number > 5)
			{
				achivement_number = 5;
			}
			
		}
		// Stages beyond stage_now have no result yet and draw zero stamps.
		if(id > InfoData.stage_now)//今のステージより大きいIDが来たらボツ
		{
			success_cnt = 0;
		}
		else
		{
			success_cnt = InfoData.legend_mission_result[id].success_cnt; //2011/12/07成功回数バグ対応：トップ画面で本来取ってくるはずの対象を未来まで取ってしまっているため失敗となる編
		}
		
		//StompFlag
		if(stmp_flag)
		{
			// One stamp fewer while stmp_flag is set; the effect adds it. Example: result 3 draws
			// 2, then Update shows pStamp[2].
			success_cnt--;		//2011/05/10 Skip不具合対応
		}

		//スタンプ非表示
		for(int i = 0; i < 5; i++)
		{
			pStamp[i].SetActive(false);
			
			pStampBox[i].SetActive(false);
			pStampBoxOff[i].SetActive(true);
		}
		
		if(_mData != null)
		{
			for(int i = 0; i < achivement_number; i++)
			{              
				pStampBox[i].SetActive(true);
				pStampBoxOff[i].SetActive(false);
			}
									
			//アイテムログ	2011/09/09 FW0158__1821　対応：初回入会報酬が-1になるため、0のGPが表示されているというバグ修正
			int _itemCnt = _mData.cnt - 1;

			//アイテムログ数を0～4に収める
			if(_itemCnt < 0)
			{
				_itemCnt = 0;
			}
			else if(_itemCnt > 4)
			{
				_itemCnt = 4;
			}
			
			pItemCnt.renderer.material.mainTexture = pItemCntTex[_itemCnt];
			
			//アイテム座標
			pItem.transform.position = new Vector3(pStampBox[achivement_number-1].transform.position.x,
				pItem.transform.position.y, pItem.transform.position.z);
		}
		for(int i = 0; i < success_cnt; i++)
		{
			pStamp[i].SetActive(true);
		}
		
		
		if(_mData != null)
		{
			pMissionName[0].Text = GetMissionText(_mData.mission_type_id1);
			pMissionName[1].Text = GetMissionText(_mData.mission_type_id2);
			pMissionName[2].Text = GetMissionText(_mData.mission_type_id3);
			pMissionName[3].Text = GetMissionText(_mData.mission_type_id4);
		}
		
		//クリアスタンプ表示ON・OFF
		if(success_cnt == achivement_number)
		{
			pClear.SetActive(true);
		}
		else
		{
			pClear.SetActive(false);
		}
		
		pLegendSpeech.Text = LegendTextDataManager.Change("LEGEND_SPEECH_1");
		pLegendTitle.Text = pLegendData.description;
		pDifficulty.Text = string.Format(LegendTextDataManager.Change("C_LEGEND_DIFFICULITY"), InfoData.GetCircleNumber());
		pComplete.Text = LegendTextDataManager.Change("C_LEGEND_MISSION_CONDITIONS");
		pStageNum.Text = string.Format(LegendTextDataManager.Change("LEGEND_MISSION_NUMBER"), id, Stage_Max);

		//プログレス画面開いた時に戻る矢印が無いバグ対策 2011/10/13
		if(id == 1)
		{
			// The back arrow is hidden on stage 1; the arrow handlers show it again.
			pBackStage.gameObject.SetActive(false);	
		}
		
		if(_iData != null)
		{
			var image = _iData.LoadIcon();
			pItem.renderer.material.mainTexture = image;
			image = null;
		}
		
		// Releases the guard set by the arrow handlers.
		isPushButton = false;
		
	}
	
	//１個前のプログレス表示
	public void SetUpPreviosLegendProgressDisplay()
	{
		LegendMissionsData _mData = null;
		ItemData			   _iData = null;
		
		//前スタンプ引き継ぎ問題解決しながら矢印ON・OFF対応
		int id = stage_cnt;
		// Draws stage stage_cnt of the previous circle with the previous event's results; no stamp
		// is held back here.
		_mData = LegendMissionsDataManager.GetStageData(InfoData.GetPreCircleId(), id);
		
		
		
		
		if(_mData != null)
		{
			_iData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(_mData.item_id);	//2011/10/31クラブミッション作業レジェンド開放ボタン編：ここをいじくることで、アイテムの名前に文字を入れた	
			achivement_number		= _mData.achivement_number;		//クリア条件数
		
			//クリア条件数を1～5に収める
			if(achivement_number < 1)
			{
				achivement_number = 1;
			}
			else if(achivement_number > 5)
			{
				achivement_number = 5;
			}
			
		}
		// Stages beyond pre_stage_now draw zero stamps.
		if(id > InfoData.pre_stage_now)//今のステージより大きいIDが来たらボツ
		{
			success_cnt = 0;
		}
		else
		{
			success_cnt = InfoData.previous_legend_mission_result[id].success_cnt; //2011/12/07成功回数バグ対応：トップ画面で本来取ってくるはずの対象を未来まで取ってしまっているため失敗となる編
		}
			
		//スタンプ非表示
		for(int i = 0; i < 5; i++)
		{
			pStamp[i].SetActive(false);
			
			pStampBox[i].SetActive(false);
			pStampBoxOff[i].SetActive(true);
		}
		
		if(_mData != null)
		{
			for(int i = 0; i < achivement_number; i++)
			{              
				pStampBox[i].SetActive(true);
				pStampBoxOff[i].SetActive(false);
			}
									
			//アイテムログ	2011/09/09 FW0158__1821　対応：初回入会報酬が-1になるため、0のGPが表示されているというバグ修正
			int _itemCnt = _mData.cnt - 1;

			//アイテムログ数を0～4に収める
			if(_itemCnt < 0)
			{
				_itemCnt = 0;
			}
			else if(_itemCnt > 4)
			{
				_itemCnt = 4;
			}
			
			pItemCnt.renderer.material.mainTexture = pItemCntTex[_itemCnt];
			
			//アイテム座標
			pItem.transform.position = new Vector3(pStampBox[achivement_number-1].transform.position.x,
				pItem.transform.position.y, pItem.transform.position.z);
		}
		for(int i = 0; i < success_cnt; i++)
		{
			pStamp[i].SetActive(true);
		}
		
		if(_mData != null)
		{
			pMissionName[0].Text = GetMissionText(_mData.mission_type_id1);
			pMissionName[1].Text = GetMissionText(_mData.mission_type_id2);
			pMissionName[2].Text = GetMissionText(_mData.mission_type_id3);
			pMissionName[3].Text = GetMissionText(_mData.mission_type_id4);
		}
		
		//クリアスタンプ表示ON・OFF
		if(success_cnt == achivement_number)	//2011/12/02リーグマネージャーFix
		{						
			pClear.SetActive(true);
		}
		else
		{			
			pClear.SetActive(false);
		}

		
		pLegendTitle.Text = pLegendData.description;
		pDifficulty.Text = string.Format(LegendTextDataManager.Change("C_LEGEND_DIFFICULITY"), InfoData.GetPreCircleNumber());
		pComplete.Text = LegendTextDataManager.Change("C_LEGEND_MISSION_CONDITIONS");
		pStageNum.Text = string.Format(LegendTextDataManager.Change("LEGEND_MISSION_NUMBER"), id, Stage_Max);
		
		//プログレス画面開いた時に戻る矢印が無いバグ対策 2011/10/13
		if(id == 1)
		{
			pBackStage.gameObject.SetActive(false);	
		}
		
		if(_iData != null)
		{
			var image = _iData.LoadIcon();
			pItem.renderer.material.mainTexture = image;
			image = null;
		}
		
		// Releases the guard as SetUpLegendProgressDisplay does.
		isPushButton = false;
			
	}
	
	public void SetActiveStampBox(int _num)
	{
		// Example: _num 3 switches boxes 0 to 2 on and 3 to 4 off.
		for(int i = 0; i < 5; i++)
		{
			pStampBox[i].SetActive(false);
			pStampBoxOff[i].SetActive(true);
		}
		
		for(int i = 0; i < _num; i++)
		{
			pStampBox[i].SetActive(true);
			pStampBoxOff[i].SetActive(false);
		}
	
	}
	
	public string GetMissionText(int type_id)
	{
		// Text for one mission type id; each stage shows four.
		LegendMissionTypesData _data = LegendMissionTypesDataManager.GetData(type_id);
		return _data.text;
	}
	
	//スタンプ動作文
	public void OnClickNextMissionButton()
	{
	    if (isPushButton)
        {
            return;
        }
		
		// Steps forward only below Stage_Max; the redraw method called next releases the guard set
		// here.
		if(stage_cnt < Stage_Max)
		{
			isPushButton = true;
			
			stage_cnt += 1;
			
			//イベント前プログレス表示
			if(CheckEndLegendMission())
			{
				if(InfoData.previous_legend_schedule_id != 0)
				{
					SetUpPreviosLegendProgressDisplay();
				}
			}
			//通常プログレス
			else
			{
				SetUpLegendProgressDisplay();
			}
	
			//以下プログレス開いてすぐとまる対策
			if(!pBackStage.gameObject.activeSelf)
			{
				pBackStage.gameObject.SetActive(true);
			}
						
			if(stage_cnt==Stage_Max)
			{
				pNextStage.gameObject.SetActive(false);	
				pGoNext.SetActive(false);
			}
		}
	}
	
	public void OnClickBackMissionButton()
	{
	    if (isPushButton)
        {
            return;
        }
			
		// Mirror of the next arrow: steps back only above 1, shows the next arrow and cover, hides
		// back at stage 1.
		if(stage_cnt > 1)
		{
			isPushButton = true;
			
			stage_cnt -= 1;
			
			//イベント前プログレス表示
			if(CheckEndLegendMission())
			{
				if(InfoData.previous_legend_schedule_id != 0)
				{
					SetUpPreviosLegendProgressDisplay();
				}
			}
			//通常プログレス
			else
			{
				SetUpLegendProgressDisplay();
			}
			
			//以下プログレス開いてすぐとまる対策
			if(!pNextStage.gameObject.activeSelf)
			{
				pNextStage.gameObject.SetActive(true);	
				pGoNext.SetActive(true);//2011/05/09		
			}
			if(stage_cnt==1)
			{
				pBackStage.gameObject.SetActive(false);	
			}
		}
	}
	
	//プログレスへ成功表示に戻る
	//追加でプログレスへ遷移した場合と同じことをする
	public void StampAction()
	{
		//2011/09/09 FW0158__1820 対応
		if(!InfoData.f_stamp)	return;
		
		//スタンプが描かれているか判定
		SuccessStamp();
	}
	
	public void SuccessStamp()
	{
		// Runs once per scene, though Update calls it every frame while the stamp flag is set.
		if(create_flag)	return;
		
		GameObject _resource = Resources.Load("LegendMission/StampMove") as GameObject;
		GameObject _instance = Instantiate(_resource) as GameObject;
		int stampId = 0;
		
		// stampId as in Update's landing step: previous_mission plus one with a received circle
		// slot, else the stage_old result; stays 0 with no current schedule.
		if(InfoData.legend_schedule_id != 0)
		{
			if(CheckCircleSlotFlag())
			{
				stampId = InfoData.previous_mission.success_cnt + 1; //2011/12/02成功回数バグ対応：クリア時の数字合わせ
			}
			else
			{
				stampId = InfoData.legend_mission_result[stage_old].success_cnt; //2011/12/02成功回数バグ対応：クリア時の数字合わせ
			}
		}
		
		pStampMove = _instance.GetComponent<ProgressStampMove>();
		// The effect places itself by stamp number.
		pStampMove.SetStampPosition(stampId);
		
		_resource = null;
		_instance = null;
		Resources.UnloadUnusedAssets();
		create_flag = true;
	}
	///////////////////////////////////////////////
	//マッチ情報用メソッド郡
	public void SetMyData()
	{
		UserData _ud	= GameStateManager.UserData.Value;
		if(_ud != null)
		{
			//チーム名
			LabelMyCulbName.Text	= _ud.club_name;
			// An empty nickname uses the default text.
			if(string.IsNullOrEmpty(_ud.nickname))			//トレーナー名
			{
				pMyTitle.Text = LegendTextDataManager.Change("DEFAULT_NICKNAME");
			}
			else
			{
				pMyTitle.Text = _ud.nickname;
			}
			
			//	チームレベル
			LabelMyCulbLevel.Text	= "Lv." + _ud.level;
			
			//	エンブレム
			EmblemData temp	= DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(_ud.emblem_id);
			ImageMyEmblem.renderer.material.mainTexture = temp.LoadIcon();
			
			//	自分の成績
			if(InfoData.legend_schedule_id != 0)
			{
				// The opponent's record is the mirror: win 4, lose 1, draw 2 gives the player 4,
				// 1, 2 and the opponent 1, 4, 2.
				labelPlayerRecord.Text =string.Format(
					TextDataManager.Change( "C_LEAGUE_VALUE_RECORD2" ),
					InfoData.legend_circle_result[circle_cnt].win,
					InfoData.legend_circle_result[circle_cnt].lose,
					InfoData.legend_circle_result[circle_cnt].draw
					);
	
				labelOpponentRecord.Text =string.Format(
					TextDataManager.Change( "C_LEAGUE_VALUE_RECORD2" ),
					InfoData.legend_circle_result[circle_cnt].lose,
					InfoData.legend_circle_result[circle_cnt].win,
					InfoData.legend_circle_result[circle_cnt].draw
					);
			}
		}
	}
	
	public void UpdateCostTest()
	{
		// Called every frame on the match panel from Update.
		UserData _ud	= GameStateManager.UserData.Value;
		if(_ud != null)
		{
			//更新がかかったら
			currentGameCost = _ud.legend_point;					//現在消費コスト
			// d4 pads to four digits, so 12 shows as 0012.
			labelCurrentGameCost.Text	= string.Format("{0:d4}",currentGameCost);
			
			// Negative means not enough points: the warning shows and the after-match labels hide.
			// Example: 1 point at cost 2 gives -1.
			afterGameCost = currentGameCost - needGameCost;		//必要消費コスト

			//足りないとき
			if(afterGameCost < 0)
			{
				GameStateManager.DeactivateChildren(labelCantPlayMatch.gameObject, true);		//子オブジェクト含め非活性 => 端数撃ち遷移防止
				//２階層一気把握
				GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject, false);	//子オブジェクト含め非活性 => 端数撃ち遷移防止
				//２階層一気把握
				GameStateManager.DeactivateChildren(labelAfterGameCostName.gameObject, false);//子オブジェクト含め非活性 => 端数撃ち遷移防止
				
				
				labelCantPlayMatch.gameObject.SetActiveRecursively(true);
				labelAfterGameCost.gameObject.SetActiveRecursively(false);
				labelAfterGameCostName.gameObject.SetActiveRecursively(false);
			}
			else
			{
				labelAfterGameCost.Text		= string.Format("{0:d4}",afterGameCost);
				GameStateManager.DeactivateChildren(labelCantPlayMatch.gameObject, false);		//子オブジェクト含め非活性
				//２階層一気把握
				GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject, true);	//子オブジェクト含め非活性 => 端数撃ち遷移防止
				//２階層一気把握
				GameStateManager.DeactivateChildren(labelAfterGameCostName.gameObject, true);//子オブジェクト含め非活性 => 端数撃ち遷移防止
	
				labelCantPlayMatch.gameObject.SetActiveRecursively(false);
				labelAfterGameCost.gameObject.SetActiveRecursively(true);
				labelAfterGameCostName.gameObject.SetActiveRecursively(true);
			}
		}
	}
	
	private void SetGameCostLabel(bool _force)
	{
		UserData _ud	= GameStateManager.UserData.Value;
		if(_ud != null)
		{
			// _force true always runs it, as OnClickNextButton passes; it also sets the fixed name
			// labels and the "- cost" text.
			if(_force || currentGameCost != _ud.match_point)
			{
				labelNawGameCostName.Text = LegendTextDataManager.Change("C_LEGEND_LABEL_NOW_COST");
				labelNeededGameCostName.Text = LegendTextDataManager.Change("C_LEGEND_LABEL_NEEDED_COST");
				labelAfterGameCostName.Text = LegendTextDataManager.Change("C_LEGEND_LABEL_AFTER_COST");
				
				currentGameCost = _ud.legend_point;					//現在消費コスト
				labelCurrentGameCost.Text	= string.Format("{0:d4}",currentGameCost);
				labelNeededGameCost.Text	= "- " + needGameCost;		//必要消費コスト
				afterGameCost = currentGameCost - needGameCost;		//試合後の消費コスト

				if(afterGameCost < 0)
				{
					GameStateManager.DeactivateChildren(labelCantPlayMatch.gameObject, true);		//子オブジェクト含め非活性 => 端数撃ち遷移防止
					//２階層一気把握
					GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject, false);	//子オブジェクト含め非活性 => 端数撃ち遷移防止
					//２階層一気把握
					GameStateManager.DeactivateChildren(labelAfterGameCostName.gameObject, false);//子オブジェクト含め非活性 => 端数撃ち遷移防止
					
					labelCantPlayMatch.gameObject.SetActiveRecursively(true);
					labelAfterGameCost.gameObject.SetActiveRecursively(false);
					labelAfterGameCostName.gameObject.SetActiveRecursively(false);
				}
				else
				{
					labelAfterGameCost.Text		= string.Format("{0:d4}",afterGameCost);
					
					GameStateManager.DeactivateChildren(labelCantPlayMatch.gameObject, false);		//子オブジェクト含め非活性
					//２階層一気把握
					GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject, true);	//子オブジェクト含め非活性 => 端数撃ち遷移防止
					//２階層一気把握
					GameStateManager.DeactivateChildren(labelAfterGameCostName.gameObject, true);//子オブジェクト含め非活性 => 端数撃ち遷移防止

					labelCantPlayMatch.gameObject.SetActiveRecursively(false);
					labelAfterGameCost.gameObject.SetActiveRecursively(true);
					labelAfterGameCostName.gameObject.SetActiveRecursively(true);
				}
			}
		}
	}
	
	//_idは本当はMissionCircle(0～3変更)
	public void SetLegendTeamData(int _id)
	{
		// Opponent name, level text with legend_level and emblem come from the schedule; skipped
		// when pLegendData is null.
		if(pLegendData != null)
		{
			//	クラブ名
			LabelOpponentCulbName.Text		= pLegendData.name;
			
			//	クラブレベル
			LabelOpponentCulbLevel.Text		= LegendTextDataManager.Change( "C_LEGEND_LABEL_LEVEL" ) + InfoData.legend_level;
			
			//	エンブレム
			EmblemData temp	= DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(pLegendData.emblem_id);
			ImageOpponentEmblem.renderer.material.mainTexture = temp.LoadIcon();
		}
	}
	
	//対戦開始ボタン
    public void GoToLockerRoom()
    {
        // Starts the match: points are taken through CostProcess first, then the game object and
        // opponent team are built.
        if (isPushButton)
        {
            return;
        }

        isPushButton = true;
		
		Team opponentTeam	= null;
		
		UserData _ud	= GameStateManager.UserData.Value;
		// A false result releases the guard and stops before anything is created.
		if(!CostProcess.StartProcess( CostProcess.CostType.Legend, needGameCost, true, null ))
		{
			isPushButton = false;
			return;
		}
		
		//試合オブジェクト生成
		GameObject tempObject = (GameObject)Instantiate(theGame,Vector3.zero,Quaternion.identity);
        TheGame game = tempObject.GetComponent<TheGame>();
		
		//2011/04/13ゲーム消費コスト追加
		game.gameCost	= needGameCost;
		
		//試合タイプ
		game.matchType = TheGame.MatchType.LegendMission;
		
		//ゲーム場所
		game.isHomeGame = true;
        // The stadium follows the user's club level.
        game.stadiumID = DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>.Get(_ud.level).stadium_id;
        game.isYaocho = false;
		
		//インスタンス提供
		game.legend_helpers = helperList;
		//2011/12/14リーグ終了報酬表示編：以下、サーバーから受け取った報酬データ数を渡した
		//===================================================================
		game.award_win_exp	= pCirclesData.award_win_exp;
		// Win, lose and draw rewards are copied from circle data into the game.
		game.award_win_supporter_cnt= pCirclesData.award_win_supporter_cnt;
		
		game.award_lose_exp	= pCirclesData.award_lose_exp;
		game.award_lose_supporter_cnt= pCirclesData.award_lose_supporter_cnt;
		
		game.award_draw_exp	= pCirclesData.award_draw_exp;
		game.award_draw_supporter_cnt= pCirclesData.award_draw_supporter_cnt;

		//===================================================================

		
		//相手チーム生成
		opponentTeam = OpposingTeamManager.InstantiateLegendTeam(pLegendTeamData, pLegendData.formation_id - 1).GetComponent<Team>();
		
		//2011/11/02結果画面にエンブレム表示下りないのを修正

		GameResult.opponentEmblemID = pLegendTeamData.emblem_id;
		// The opponent emblem id is kept for the result screen; domain set to 0.
		GameResult.opponentDomainID = 0;
		
		//相手チームが生成されていたらバトル画面遷移
		if( opponentTeam )
		{
			//勝敗の瞬間にすぐミッションが進んじゃうので、ミッション挑戦直前のミッション情報保持させる
			InfoData.stage_old = InfoData.stage_now;
			// stage_old and previous_mission are stored before loading, since the stage may move
			// on once the match ends; the stamp and previous-progress displays read them on
			// return.
			SetPreviousMissionData();
			
			//ゲームロード画面にバトンタッチ
			GameStateManager.LoadLevelAndEffect("Blank");
		}
		else
		{
			// No team built: the guard is released.
			isPushButton = false;//2011/06/13 引き分けバグ対応
		}
    }
	//勝ち負け引き分け情報保持 -> レジェンドプログレス表示とそろえるためにやや大げさな処理になってます
	public void SetPreviousMissionData()
	{
		if(!CheckEndLegendMission())
		{
			// Copies six fields of the current stage's result; nothing happens with no current
			// schedule.
			InfoData.previous_mission.legend_circle_id = InfoData.legend_mission_result[InfoData.stage_now].legend_circle_id;
			InfoData.previous_mission.legend_mission_id = InfoData.legend_mission_result[InfoData.stage_now].legend_mission_id;
			InfoData.previous_mission.mission_number = InfoData.legend_mission_result[InfoData.stage_now].mission_number;
			InfoData.previous_mission.success_cnt = InfoData.legend_mission_result[InfoData.stage_now].success_cnt;
			InfoData.previous_mission.circle_number	= InfoData.legend_mission_result[InfoData.stage_now].circle_number;		//ここから階級に適したミッション取らないといけない
			InfoData.previous_mission.challenge_cnt = InfoData.legend_mission_result[InfoData.stage_now].challenge_cnt;
		}
	}

    //===========================
    // 結果画面
    //===========================
	//マッチング終了
	private IEnumerator WaitingForResultClosed()
	{
        while(isOpenResult)
        {
            yield return null;
        }
		yield return true;
	}
	
	//こもりバグ対策、あかり判定をmatchUpへ
	public void SetupMacthResult()
	{
	    // Spawns the result screen prefab.
	    Instantiate(resultPrefab);
	}

    //===========================
    // 
    //===========================
	private void ShowBarButtons(bool _flag)
	{
		//NotNextButton表示中はNextButtonを出さない
		if(!NotNextButton.gameObject.activeSelf)
		{
			// Next shows only while the not-next button is hidden, so the two never show together.
			NextButton.gameObject.SetActive(_flag);
		}
        BackButton.gameObject.SetActive(_flag);
		TeamButton.gameObject.SetActive(_flag);
	}

	//2011/10/13誰がレベルを作っているのか監査
	public int GetUserStrongestEleven()
	{
		//ここからユーザの力量チャートを作り始める
		OwnedFootballers = GameStateManager.OwnedFootballerData.Value;
		// No owned footballers returns 2000 without building the lists.
		if(OwnedFootballers == null) return 2000;

		foreach(long key in OwnedFootballers.Keys)
		{
			LegendUserFootBallerPower fp = new LegendUserFootBallerPower();
			
			// Each power is owned stats plus bonus plus the base stats of the barcode or pc data;
			// type 1 marks barcode, 0 pc.
			fp.id = OwnedFootballers[key].footballer_id;
            if (OwnedFootballers[key].footballer_type == OwnedFootballerType.Barcode)
            {
                BarcodeFootballerData data = OwnedFootballers[key].barcodeData;
                if (data.position_id == FootballerPositionType.GK)
                {
                    // Goalkeepers sum jump, toughness, saving, stamina and defense; field players
                    // sum nine stats.
                    fp.power = OwnedFootballers[key].jump +
                               OwnedFootballers[key].toughness +
                               OwnedFootballers[key].saving +
                               OwnedFootballers[key].stamina + 
                               OwnedFootballers[key].defense +
                               OwnedFootballers[key].bonus_point;
                	int temp = data.jump + data.toughness + data.saving + data.stamina + data.defense;
                	fp.power += temp;
                    fp.type = 1;
                    GkPower.Add(fp);
                }
                else
                {
                    fp.power = OwnedFootballers[key].kick +
                               OwnedFootballers[key].heading +
                               OwnedFootballers[key].finish +
                               OwnedFootballers[key].assist +
                               OwnedFootballers[key].control +
                               OwnedFootballers[key].defense +
                               OwnedFootballers[key].speed +
                               OwnedFootballers[key].toughness +
                               OwnedFootballers[key].stamina +
                               OwnedFootballers[key].bonus_point;
                	int temp = data.kick + data.heading + data.finish + data.assist + data.control + data.defense + data.speed + data.toughness + data.stamina;
                	fp.power += temp;
                    fp.type = 1;
                    FieldPower.Add(fp);
                }
            }
            else
            {
                PcFootballerData data = OwnedFootballers[key].pcData;
                if (data.position_id == FootballerPositionType.GK)
                {
                    fp.power = OwnedFootballers[key].jump +
                               OwnedFootballers[key].toughness +
                               OwnedFootballers[key].saving +
                               OwnedFootballers[key].stamina + 
                               OwnedFootballers[key].defense +
                               OwnedFootballers[key].bonus_point;
                	int temp = data.jump + data.toughness + data.saving + data.stamina + data.defense;
                	fp.power += temp;
                    fp.type = 0;
                    GkPower.Add(fp);
                }
                else
                {
                    fp.power = OwnedFootballers[key].kick +
                               OwnedFootballers[key].heading +
                               OwnedFootballers[key].finish +
                               OwnedFootballers[key].assist +
                               OwnedFootballers[key].control +
                               OwnedFootballers[key].defense +
                               OwnedFootballers[key].speed +
                               OwnedFootballers[key].toughness +
                               OwnedFootballers[key].stamina +
                               OwnedFootballers[key].bonus_point;
                	int temp = data.kick + data.heading + data.finish + data.assist + data.control + data.defense + data.speed + data.toughness + data.stamina;
                	fp.power += temp;
                    fp.type = 0;
                    FieldPower.Add(fp);
                }
            }
            
            fp = null;

		}

		// Sorted highest first with PowerSort.
		FieldPower.Sort( PowerSort );
		GkPower.Sort( PowerSort );
		
		int lgcnt = 0;
		int fieldCnt = 0;

		int i = 0;
		
		for(i =0; i < FieldPower.Count; i++)
		{
			// Up to FIELD_MAX field players are counted, highest first.
			if( fieldCnt >= FIELD_MAX) break;
            if (FieldPower[i].type == 0)
            {
                PcFootballerData pcdata = PcFootballerDataManager.GetPcFootBaller(FieldPower[i].id);
                if (pcdata.legend == 1)
                {
                    lgcnt += 1;
                    // Pc players flagged legend beyond MAX_LEGEND_FOOTBALLER are skipped without
                    // taking a slot. Example: max 2 and three legends on top: the third is skipped
                    // and the next player counted.
                    if (lgcnt > GameConstantDataManager.GetConstantData("MAX_LEGEND_FOOTBALLER").intValue)
                    {
                        continue;
                    }
                }
            }
			StrongestEleven += FieldPower[i].power;
			fieldCnt++;
		}
		
		// The best goalkeeper is added when there is one.
		if(GkPower.Count > 0) StrongestEleven += GkPower[0].power;

		return StrongestEleven;
	}
	private static int PowerSort(LegendUserFootBallerPower a, LegendUserFootBallerPower b)
	{
		// b minus a sorts descending: a 300, b 500 gives 200, so b comes first.
		return b.power - a.power;
	}
}
