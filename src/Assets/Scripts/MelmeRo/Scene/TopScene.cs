/*
 * Drives the game's top (title) screen. Awake clears leftover data managers, reloads master data
 * and fills the page URLs. Start fills the club, ranking, cup and night-cup views, then
 * SetupNigntCupInfo calls StartShowInfo, which starts the state machine. Update moves procState
 * from optional purchase recovery through the web view, notification consent and login bonus to
 * END, where it only keeps the banner camera on; the news and confirm buttons send the machine
 * back into its web-view states. Separate callback chains handle the legend title panel, the
 * tutorial 2 overlay, league match start and the legend appearance effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;

//=============================================================================
/**
 *  タイトル.
 */
//=============================================================================
public class TopScene : MonoBehaviour {

	/// <summary>
	/// Starting URLs only: SetUpUrl reassigns all ten of these in Awake. Each page has a
	/// production, stage and dev variant, and Update picks one from the NetworkDefine flags.
	/// </summary>
	private static string INDEX_URL = DomainDefine.HTTPS_s3_ap_northeast_1_amazonaws_com + "bfb-information/login/index.htm";
	private static string INDEX_URL_STA = DomainDefine.HTTPS_s3_ap_northeast_1_amazonaws_com + "sta-bfb-information/login/index.htm";
	private static string INDEX_URL_DEV = DomainDefine.HTTPS_s3_ap_northeast_1_amazonaws_com + "sta-bfb-information/login/index.htm";
	private static string LOGIN_URL = DomainDefine.HTTPS_s3_ap_northeast_1_amazonaws_com + "bfb-information/news/loginbonus/index.htm";
	private static string LOGIN_URL_STA = DomainDefine.HTTPS_s3_ap_northeast_1_amazonaws_com + "sta-bfb-information/news/loginbonus/index.htm";
	private static string LOGIN_URL_DEV = DomainDefine.HTTPS_s3_ap_northeast_1_amazonaws_com + "sta-bfb-information/news/loginbonus/index.htm";
	private static string NEWS_URL = DomainDefine.HTTP_news_barcodefootballer_com + "idx/i";
	private static string NEWS_URL_STA = DomainDefine.HTTP_t_news_am_barcodefootballer_com + "idx/i";
	private static string NEWS_URL_DEV = DomainDefine.HTTP_t_news_am_barcodefootballer_com + "idx/i";
	private static string STRATEGY_URL = DomainDefine.HTTP_www_barcodefootballer_com + "sp/strategy_sp.html";

	public static readonly float END_MESSAGE_TIME = 24.0f;

	public Label clubNameView;
	public Label clubLevelView;
	public Label clubLevelView_NextLv;
	public ProgressMeter clubExpMeterProgress;

	public Label teamPowerValue;

	public GameObject m_LegendSelectTitle;
	public CLegendTitleHistory m_legendHistory;
	public ScrollList m_nickNameList;

	public Label m_nickNameLabel;

	// リーグ順位ラベル
	public Label labelLeagueRankingArea;
	public Label labelLeagueRankingCountry;
	public Label valueLeagueRankingArea;
	public Label valueLeagueRankingCountry;
	public GameObject imageLeagueRankingEmblem;

	// カップ順位画像
	public GameObject texPrefab;
	public GameObject rankPos;
	/// <summary>
	/// Indexed by rank % 10 in SetCupRank, so it needs one texture per digit 0–9.
	/// </summary>
	public Texture2D[] TexNumberList;
	/// <summary>
	/// Index 0 is drawn for an out-of-ranking result and indices 1–3 for the top three places, so
	/// SetCupRank reads up to index 3.
	/// </summary>
	public Texture2D[] TexTop3List;
	public Texture2D TexWinByDefault;
	public Texture2D TexRank;
	// カップ順位ラベル
	public GameObject m_CompensationWindowObj;
	public AwardWindow m_awardWindow;
	public Label m_labelCupInfo;
	public Label m_labelCupSchedule;
	public GameObject objlabelCupInfo;
	/// <summary>
	/// Index 0 is the anchor when a second schedule line is shown (next cup or end text), and index
	/// 1 is the anchor for single-line layouts such as a result or an undecided cup.
	/// </summary>
	public GameObject[] posLabelCupInfo;
	private CupResultInfo nowCupResult = null;
	public bool m_isReverse = false;
	/// <summary>
	/// Holds every rank image SetCupRank instantiates, so CupRankImageClear can destroy the
	/// previous set before a new rank is drawn.
	/// </summary>
	private List<GameObject> cupRankImageList = new List<GameObject>();

	// ナイトカップ
	public Label[] nightLabelCupInfo;
	public LabelButton buttonGotoCup;
	public GameObject m_nightCupWindow;
	/// <summary>
	/// The night cup schedule fields are filled by SetupNigntCupInfo and read by
	/// SetupNightDateText; a schedule ID of 0 means none, and the matching data then stays null.
	/// </summary>
	private NightCupScheduleData nowSchedule_night = null;
	private NightCupScheduleData nextSchedule_night = null;
	private NightCupResultInfo nowCupResult_night = null;
	private int currentNightScheduleID;
	private int nextNightScheduleID;

	// レジェンドイベント
	public CLegendAppearanceScene m_appearanceLegendPrefab;
	/// <summary>
	/// The live legend appearance effect; callLegendAppearance creates it and destroys it when no
	/// effect is started, and OnDestroy releases it.
	/// </summary>
	private CLegendAppearanceScene m_appearanceLegendObj;

	// キャンペーン情報
	public CampaignInfoDialog prefabCampaign;
	private CampaignInfoDialog objCampaign;

	// ニュースビュー
	public NewsView newsView;
	/// <summary>
	/// Used as a 0/1 flag: INIT sets it to 1 only when a campaign web view is scheduled, and
	/// several later checks can reset it to 0.
	/// </summary>
	private int isWebViewEnable;

	// バナー
	public Camera m_bannerCamera;
	public GameObject m_BannerAll;

	// KRkGuideリンクボタン
	public GameObject buttonLinkKrkGuide = null;

	public GameObject buttonLinkCommunity = null;

	private Tutorial2Scene objectT2scene;



	//-------------------------------------------------------------------------
	/** 
	 *  @brief  TopScene A状態定数.
	 */
	//-------------------------------------------------------------------------
	private enum STATE {
	    /// <summary>
	    /// Default value of procState, so until StartShowInfo runs, Update only takes the default
	    /// banner-camera branch.
	    /// </summary>
	    NULL = 0,      
		/// <summary>
		/// Entered instead of INIT when GameStateManager.EnabledProperPaymentTransaction is false.
		/// </summary>
		RECOVERY_START, //!< @brief 課金リカバリ開始
		RECOVERY_WAIT,  //!< @brief 課金リカバリ待ち
		INIT,           //!< @brief 初期化	
		CONFIRM_INIT,	//!< @brief 確認設定
		NEWS_INIT,		//!< @brief ニュースログイン
		WEBVIEW,		//!< @brief WebView表示中
		NOTIFICATION_AGREEMENT,	//!< @brief 通知許可確認ダイアログ表示中
		LOGIN_BONUS,	//!< @brief ログインボーナスを動かす途中
		FADE_IN,
		FADE_OUT,
		/// <summary>
		/// END, NULL, FADE_IN and FADE_OUT all fall into Update's default case.
		/// </summary>
		END,
	};

	// @memo: 状態変数。
    private STATE procState;

	/// <summary>
	/// Guards the scene-changing handlers against repeat taps: it is true from Awake until one
	/// frame after Start, and the inventory and friends handlers leave it true because they leave
	/// the scene.
	/// </summary>
	private bool isPushButton;

	/// <summary>
	/// Set once the notification consent dialog is requested. Only Start clears it, so within this
	/// scene the dialog is requested at most once.
	/// </summary>
	private bool isWaitingForUserReaction;

	/// <summary>
	/// Once true, it is never cleared in this class, so callLegendAppearance instantiates the
	/// effect prefab at most once per scene instance.
	/// </summary>
	private bool m_isCallLegendAppearance = false;


	//-------------------------------------------------------------------------
	/** 
	 *  @brief  初期化。.
	 *  
	 *  @param  None.
	 *  @return None.
	 */
	//-------------------------------------------------------------------------
	public void Awake()
	{
		// Locks the buttons until Start has waited one frame.
		isPushButton = true;

		GameStateManager.SetUseFullScreen(false);

		// Any existing club name or uniform set manager is reset and its GameObject destroyed, so
		// the next user of these managers starts from scratch.
		if (ClubNameDataManager.IsExistInstance)
		{
			ClubNameDataManager.Instance.Reset();
			GameObject.Destroy(ClubNameDataManager.Instance.gameObject);
		}
		if (UniformSetDataManager.IsExistInstance)
		{
			UniformSetDataManager.Instance.Reset();
			GameObject.Destroy(UniformSetDataManager.Instance.gameObject);
		}

		// チュートリアル2をクリアしている場合、
		// 前回のチュートリアルのインスタンスが残っているとエラーが起きるので、ここで削除しておく
		UserData userData = GameStateManager.UserData.Value;
	    // The six tutorial and challenge managers below are torn down only when tutorial2.progress
	    // is 2; a null UserData skips the whole block.
	    if ((null != userData) && (userData.tutorial2.progress == 2))
	    {
			if (Tutorial2AwardsDataManager.IsExistInstance)
			{
				Tutorial2AwardsDataManager.Instance.Reset();
				GameObject.Destroy(Tutorial2AwardsDataManager.Instance.gameObject);
			}
			if (Tutorial2DataManager.IsExistInstance)
			{
				Tutorial2DataManager.Instance.Reset();
				GameObject.Destroy(Tutorial2DataManager.Instance.gameObject);
			}
			if (ChallengeDataManager.IsExistInstance)
			{
				ChallengeDataManager.Instance.Reset();
				GameObject.Destroy(ChallengeDataManager.Instance.gameObject);
			}
			if (ChallengeEventDataManager.IsExistInstance)
			{
				ChallengeEventDataManager.Instance.Reset();
				GameObject.Destroy(ChallengeEventDataManager.Instance.gameObject);
			}
			if (ChallengeAwardDataManager.IsExistInstance)
			{
				ChallengeAwardDataManager.Instance.Reset();
				GameObject.Destroy(ChallengeAwardDataManager.Instance.gameObject);
			}
			if (ChallengeEventAwardDataManager.IsExistInstance)
			{
				ChallengeEventAwardDataManager.Instance.Reset();
				GameObject.Destroy(ChallengeEventAwardDataManager.Instance.gameObject);
			}
	    }

		// タイトル画面は、必ずマスターデータを再読み込みする。
		GameStateManager.Instance.ResetMasterData();

		// Runs after ResetMasterData, so the URL lookups happen once the master data has been
		// reset.
		SetUpUrl();

		// スプラッシュのカメラが設定されていない場合
		CameraUtility.setupCamera();
	}


	//-------------------------------------------------------------------------
	/** 
	 *  @brief  初期化。.
	 *  
	 *  @param  None.
	 *  @return None.
	 */
	//-------------------------------------------------------------------------
	private IEnumerator Start()
	{
		// Allows the notification consent dialog to be requested once in this scene.
		isWaitingForUserReaction = false;

		// The views are filled before SetupNigntCupInfo, because that call ends in StartShowInfo,
		// which hands control to Update's state machine.
		UpdateView();
		SetupCupInfo();
		SetupNigntCupInfo();

		MemoryUtility.SetDeviceSleep(true);

		// 機能抑制の場合、KRkGuideに飛んだりコミュニティに飛ぶことはできないのでボタンを削除しておく
		if (GameStateManager.IsPending)
		{
			// While functions are suppressed, both link buttons are destroyed and their fields
			// nulled, so later code sees null rather than a destroyed object.
			if (null != buttonLinkKrkGuide)
			{
				GameObject.Destroy(buttonLinkKrkGuide);
			}
			buttonLinkKrkGuide = null;

			if (null != buttonLinkCommunity)
			{
				GameObject.Destroy(buttonLinkCommunity);
			}
			buttonLinkCommunity = null;
		}
		else if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("COMMUNITY_ENABLE_LOBI").intValue != 0)
		{
            // 新ボタンを表示
			if (null != buttonLinkKrkGuide)
			{
                GameObject.Destroy(buttonLinkKrkGuide);
			}
            buttonLinkKrkGuide = null;

			// When the community-enable constant is non-zero, only the community button remains
			// and it is switched on here.
			buttonLinkCommunity.SetActive(true);
		}
		else
		{
			if (null != buttonLinkCommunity)
			{
				GameObject.Destroy(buttonLinkCommunity);
			}
			buttonLinkCommunity = null;
		}

		// Yielding suspends the coroutine until the next frame; the buttons are released only
		// after that frame.
		yield return false;
		
		GameStateManager.SetupBlinkGacha();

		// From here on, button handlers that check isPushButton can act.
		isPushButton = false;
	}

	//-------------------------------------------------------------------------
	/** 
	 *  @brief  後始末
	 *  
	 *  @param  None.
	 *  @return None.
	 */
	//-------------------------------------------------------------------------
	private void OnDestroy()
	{
		// The effect object is created at runtime by callLegendAppearance, so this scene cleans it
		// up.
		if (m_appearanceLegendObj != null)
		{
			GameObject.Destroy(m_appearanceLegendObj);
			m_appearanceLegendObj = null;
		}
		// The two cup award managers are reset but not destroyed, unlike the managers in Awake.
		if (CupAwardDataManager.IsExistInstance)
		{
			CupAwardDataManager.Instance.Reset();
		}
		if (CupBaseAwardDataManager.IsExistInstance)
		{
			CupBaseAwardDataManager.Instance.Reset();
		}
	}

	//-------------------------------------------------------------------------
	/** 
	 *  @brief  Update関数.
	 *  
	 *  @param  None.
	 *  @return None.
	 */
	//-------------------------------------------------------------------------
	public void Update()
	{
		string url = null;
		// Runs once per frame. Each case does its step and sets the next state, so a flow such as
		// INIT → WEBVIEW → NOTIFICATION_AGREEMENT → LOGIN_BONUS → END takes several frames.
		switch (procState) {
		// Asks the billing listener to query inventory once, then polls in RECOVERY_WAIT until
		// isRecovery reports false.
		case STATE.RECOVERY_START:
			BFBGoogleIABEventListener.queryInventory();
			procState = STATE.RECOVERY_WAIT;
			break;
		case STATE.RECOVERY_WAIT:
			if (!BFBGoogleIABEventListener.isRecovery()) {
				procState = STATE.INIT;
			}
			break;
		case STATE.INIT:
			// Decides whether to open the campaign web view: it starts at 1 only if a campaign web
			// view is scheduled at the current server time, then is forced back to 0 for an
			// unfinished first tutorial, an already-checked top view or suppressed functions.
			isWebViewEnable = 0;
			System.DateTime systemDateTime = GameStateManager.GetCurrentTime();
			if (CampaginSchedulesDataManager.IsWebView(systemDateTime))
			{
				isWebViewEnable = 1;
			}

			UserData userData = GameStateManager.UserData.Value;
			// With the tutorial done but tutorial 2 neither at progress 2 nor with state 1 set,
			// the tutorial 2 overlay opens and the machine parks in END. CallbackTutorial2 later
			// calls StartShowInfo to run INIT again.
			if (userData.IsCompletedTutorial())
			{
				Tutorial2State t2state = userData.tutorial2;
				if ((2 != t2state.progress) && (false == t2state.GetState(1)))
				{
					StartT2Scene();
					procState = STATE.END;
					break;
				}
			}
			else
			{	// 1ゲーム目は、WebViewを見えないようにしておく
				isWebViewEnable = 0;
			}

			// 既に確認済みの場合、 WebViewを見えないようにしておく
			if (GameStateManager.IsCheckTopWebView)
			{
				isWebViewEnable = 0;
			}
			// 機能抑制中場合、 WebViewを見えないようにしておく
			else if (GameStateManager.IsPending)
			{
				isWebViewEnable = 0;
			}

			// Set after the checks above, so while it stays true every later INIT run in this
			// session skips the campaign web view.
			GameStateManager.IsCheckTopWebView = true;
			if (0 != isWebViewEnable)
			{
				procState = STATE.WEBVIEW;
				url = string.Empty;
				url = CampaginSchedulesDataManager.GetWebViewURL(systemDateTime);
				// A scheduled campaign URL takes priority. Otherwise the URL follows the server
				// flags: not a test server gives the production page, a test stage server gives
				// the STA page, and any other test server gives the DEV page.
				if (string.IsNullOrEmpty(url))
				{
					if (!NetworkDefine.IS_TEST_SERVER)
						url = INDEX_URL;
					else if (NetworkDefine.IS_STAGE_SERVER)
						url = INDEX_URL_STA;
					else
						url = INDEX_URL_DEV;
				}
				// WEBVIEW then polls newsView.IsOpen and moves on once the view is closed.
				newsView.Open(url);
				procState = STATE.WEBVIEW;
			}
			else
			{
				procState = STATE.NOTIFICATION_AGREEMENT;
			}
			break;
		case STATE.CONFIRM_INIT:
			{
				// Reached only through OnClickConfirm; it uses the same production/STA/DEV choice
				// as INIT, with the login bonus page.
				if (!NetworkDefine.IS_TEST_SERVER)
					url = LOGIN_URL;
				else if (NetworkDefine.IS_STAGE_SERVER)
					url = LOGIN_URL_STA;
				else
					url = LOGIN_URL_DEV;
				newsView.Open(url);
				procState = STATE.WEBVIEW;
			}
			break;
		case STATE.NEWS_INIT:
			{
				if (!NetworkDefine.IS_TEST_SERVER)
					url = NEWS_URL;
				else if (NetworkDefine.IS_STAGE_SERVER)
					url = NEWS_URL_STA;
				else
					url = NEWS_URL_DEV;
				// While functions are suppressed, the news URL from getNewsUrlDummy replaces the
				// server-specific one.
				if (GameStateManager.IsPending)
				{
					url = GameStateManager.getNewsUrlDummy();
				}
				newsView.Open(url);
				procState = STATE.WEBVIEW;
			}
			break;
		case STATE.WEBVIEW:
			// Closing the view always leads to NOTIFICATION_AGREEMENT and then LOGIN_BONUS, so
			// after each news or confirm view LoginShowInfo runs again.
			if (!newsView.IsOpen())
			{
				procState = STATE.NOTIFICATION_AGREEMENT;
			}
			break;

		case STATE.NOTIFICATION_AGREEMENT:
		{
			UserData userData2 = GameStateManager.UserData.Value;

			// 通知許可の確認
			if (userData2.IsCompletedTutorial() && NotificationManager.IsInitial)
			{
				// The state stays here frame after frame until the dialog callback sets
				// LOGIN_BONUS; the flag stops the dialog from being requested on every frame.
				if (!isWaitingForUserReaction)
				{
					isWaitingForUserReaction = true;
					NotificationManager.ShowUserAgreementDialog(
						(Dialog dialog, int result) =>
						{
							procState = STATE.LOGIN_BONUS;
						}
					);
				}
			}
			else
			{
				// An unfinished tutorial, or NotificationManager.IsInitial being false, skips the
				// dialog and goes straight on.
				procState = STATE.LOGIN_BONUS;
			}
			break;
		}

		case STATE.LOGIN_BONUS:
		{
			// One pass only: the login bonus dialog is started (for a finished tutorial) and the
			// machine parks in END.
			LoginShowInfo();

			procState = STATE.END;
			break;
		}

		default:
			// Runs every frame in the parked states, but does work only on the first frame the
			// banner camera is inactive.
			if (!m_bannerCamera.gameObject.activeSelf)
			{
				m_bannerCamera.gameObject.SetActive(true);
				// The & 0x1f keeps the shift count in 0–31 for the 32-bit mask; after the XOR and
				// the OR, the GUI-Standard layer bit is set whatever its prior value.
				m_bannerCamera.cullingMask ^= 1 << (LayerMask.NameToLayer("GUI-Standard") & 0x1f);
				m_bannerCamera.cullingMask |= 1 << (LayerMask.NameToLayer("GUI-Standard") & 0x1f);
			}
			break;
		}
	}

	private bool GetTransactionCallback(Message message)
	{
		// First link of the league match start chain: the transaction ID from the
		// begin-transaction reply is sent in MessageStartLeagueMatch, whose reply goes to
		// StartTheGameCallback. A failed reply stops the chain and returns false.
		if (!message.IsSuccess)
		{
			return false;
		}

		MessageBeginLeagueMatchTransaction msg = message as MessageBeginLeagueMatchTransaction;
		string transactionID = msg.TransactionId;

		MessageStartLeagueMatch.SendParameter sendParam = new MessageStartLeagueMatch.SendParameter();
		sendParam.transaction_id = transactionID;
		new MessageStartLeagueMatch(new Message.Callback(this.StartTheGameCallback), sendParam).Send();

		return true;
	}


	//-------------------------------------------------------------------------
	/** 
	 *  @brief  開始コールバック関数.
	 *  
	 *  @param  None.
	 *  @return None.
	 */
	//-------------------------------------------------------------------------
	private bool StartTheGameCallback(Message message)
	{
		if (!message.IsSuccess)
		{
			return false;
		}

		// Runs only after the start reply succeeds, handing over to CostProcess with the match
		// cost type.
		CostProcess.StartProcess(
			CostProcess.CostType.Match,
			2,
			false,
			null
		);

		return true;
	}

	//-------------------------------------------------------------------------
	/**
	*  @brief  レジェンド演出表示
	@param  in_callBack  終わった後のパラメーター
	*  @return None.
	*/
	//-------------------------------------------------------------------------
	public void callLegendAppearance(CLegendAppearanceScene._callBack in_callBack)
	{
		// The blink is cleared first and set again only in the branch where the current entry has
		// been viewed but its result has not.
		GameStateManager.SetBlinkLegendMission(false); //点滅を消す。

		bool isInvokeCall = false;

		LegendInfo defaultInfo = GameStateManager.LegendInfo.Value;
		LegendScheduleData scheduleData = LegendScheduleDataManager.GetData(defaultInfo.legend_schedule_id);

		// Every branch below ends with in_callBack(1, schedule), in_callBack(2, null), a started
		// effect that receives in_callBack, or a return with no callback. The caller must handle
		// all four outcomes, including the silent return when a replay is not allowed. Indexing
		// legend_circle_result[1] requires at least two elements.
		if (defaultInfo.legend_schedule_id != 0 && scheduleData != null)
		{
			// A negative span from the end is treated as the schedule still running.
			if (scheduleData.GetTimeSpanFromEnd(GameStateManager.GetCurrentTime()).TotalSeconds < 0)
			{ 
				//現在開催中

				LegendCircleResult circleResult = defaultInfo.legend_circle_result[1];

				// An unseen result from the previous schedule (entry viewed, result not) takes
				// priority over the current one and is reported with code 1.
				if (defaultInfo.previous_legend_schedule_id != 0 && defaultInfo.previous_legend_circle_result != null && defaultInfo.previous_legend_circle_result[1].entry_viewed == 1 && defaultInfo.previous_legend_circle_result[1].result_viewed == 0)
				{
					LegendScheduleData preLegendSc = LegendScheduleDataManager.GetData(defaultInfo.previous_legend_schedule_id);
					in_callBack(1, preLegendSc);
					return;
				}

				// An unwatched entry starts the appearance effect if replay is allowed. If the
				// effect object already exists or the flag is set, nothing starts, and the end of
				// the method destroys any object and reports code 2.
				if (circleResult.entry_viewed == 0)
				{
					//出場を見てなければ出場を見る。

					if (GameStateManager.IsCanPlayLegendMission() == false)
					{
						//再戦は出来ない
						return;
					}

					if (m_appearanceLegendObj == null && m_isCallLegendAppearance==false)
					{
						//演出プレハブ生成
						m_appearanceLegendObj = Instantiate(m_appearanceLegendPrefab) as CLegendAppearanceScene;

						if (m_appearanceLegendObj != null)
						{
							m_isCallLegendAppearance = true;
							// The schedule is looked up again from GameStateManager. If it is not
							// found, isInvokeCall stays false and the new object is destroyed at
							// the end of the method.
							LegendScheduleData schedule = LegendScheduleDataManager.GetData(GameStateManager.LegendInfo.Value.legend_schedule_id);
							
							if(schedule !=null)
							{
								m_appearanceLegendObj.createLegendPlayerModel(schedule); //選手モデル初期生成
								m_appearanceLegendObj.changeLightActive(false); //ライト切る。
								m_appearanceLegendObj.starteEngineRotation(in_callBack); //演出開始
								isInvokeCall = true;
							}
						}
					}
				}
				else if (circleResult.result_viewed != 1)
				{	//トップシーンで再戦表示を入れる。
					// No callback is made here; the method falls through to the end and reports
					// code 2.
					GameStateManager.SetBlinkLegendMission(true); //点滅させる。
				}
			}
			else if (defaultInfo.previous_legend_schedule_id > 0)
			{	
				//開催中のスケジュールが無い場合は↓
				if (defaultInfo.previous_legend_circle_result != null)
				{
					// With the current schedule ended, code 1 is reported only when the previous
					// entry was viewed and its result was not. Every other case with a previous ID
					// returns code 2 right away. A previous ID of 0 or less falls through to the
					// end of the method.
					if (defaultInfo.previous_legend_circle_result[1].entry_viewed == 1)
					{
						if (defaultInfo.previous_legend_circle_result[1].result_viewed == 0)
						{
							isInvokeCall = true;

							LegendScheduleData legendScheduleId = LegendScheduleDataManager.GetData(defaultInfo.previous_legend_schedule_id);
							in_callBack(1, legendScheduleId);
							return;
						}
						in_callBack(2, null);
						return;
					}
					in_callBack(2, null);
					return;
				}
				in_callBack(2, null);
				return;
			}
		}
		else if (defaultInfo.previous_legend_schedule_id != 0)
		{
			//開催中のスケジュールが無い場合は↓
			if (defaultInfo.previous_legend_circle_result != null)
			{
				// Without a valid current schedule, only result_viewed is checked (not
				// entry_viewed) before code 1 is reported with the previous schedule.
				if (defaultInfo.previous_legend_circle_result[1].result_viewed == 0)
				{
					isInvokeCall = true;

					LegendScheduleData legendScheduleId = LegendScheduleDataManager.GetData(defaultInfo.previous_legend_schedule_id);
					in_callBack(1, legendScheduleId);
					return;
				}
				in_callBack(2, null);
				return;
			}
			in_callBack(2, null);
			return;
		}


		// Catch-all for paths that started no effect and made no callback: any effect object is
		// destroyed and the caller gets code 2.
		if (isInvokeCall == false)
		{
			if (m_appearanceLegendObj != null)
			{
				GameObject.Destroy(m_appearanceLegendObj.gameObject);
				m_appearanceLegendObj = null;
			}
			in_callBack(2, null);
		}
	}
	
	//-------------------------------------------------------------------------
	/** 
	 *  @brief  Url設定.
	 *  
	 *  @param  なし.
	 *  @return なし.
	 */
	//-------------------------------------------------------------------------
	public void SetUpUrl()
	{
		// Each page gets a production URL (false) and a test URL (true); the STA and DEV fields
		// receive the same test URL.
		INDEX_URL = UrlWebViewDataManager.GetLoginAfter(false);
		INDEX_URL_STA = UrlWebViewDataManager.GetLoginAfter(true);
		INDEX_URL_DEV = UrlWebViewDataManager.GetLoginAfter(true);
		LOGIN_URL = UrlWebViewDataManager.GetLoginBonus(false);
		LOGIN_URL_STA = UrlWebViewDataManager.GetLoginBonus(true);
		LOGIN_URL_DEV = UrlWebViewDataManager.GetLoginBonus(true);
		NEWS_URL = UrlWebViewDataManager.GetTopNews(false);
		NEWS_URL_STA = UrlWebViewDataManager.GetTopNews(true);
		NEWS_URL_DEV = UrlWebViewDataManager.GetTopNews(true);
		STRATEGY_URL = UrlWebViewDataManager.GetStrategy(false);
	}

	//-------------------------------------------------------------------------
	/** 
	 *  @brief  表示更新処理
	 *  
	 *  @param  なし.
	 *  @return なし.
	 */
	//-------------------------------------------------------------------------
	public void UpdateView()
	{
		UserData userData = GameStateManager.UserData.Value;
		if (null == userData)
		{
			return;
		}

		// クラブのレベル表示を行う
		clubNameView.Text = userData.club_name;

		string clubLevel;
		string clubLevelNext;
		string clubLevelText = TextDataManager.Change("C_SELFTRAINING_LABEL_LV")
													+ userData.level;

		// supporter_cnt of the current level data is the goal for the next level, and
		// level_supporter_cnt is the player's progress toward it.
		int levelSupCnt = userData.clubLevelData.supporter_cnt;

		if (userData.level < ClubLevelDataManager.Instance.LevelMax)
		{
			clubLevelNext     = string.Format(TextDataManager.Change("C_TOP_LABEL_LEVEL_VALUE_NEXT_LV"),
														//次レベルサポーター数－自身のサポーター数
														levelSupCnt - userData.level_supporter_cnt );

		}
		else
		{
			clubLevelNext = string.Format(TextDataManager.Change("C_TOP_LABEL_LEVEL_VALUE_NEXT_MAX"));
		}
		clubLevelView.Text        = clubLevelText;
		clubLevelView_NextLv.Text = clubLevelNext;

		// gaugeの表示を更新
		float progress = (float)(userData.level_supporter_cnt) / (float)levelSupCnt;
		// For example, a goal of 500 with 320 collected shows 180 remaining in the label and gives
		// a gauge value of 0.64.
		clubExpMeterProgress.Progress = progress;

		// リーグ順位ランキング表示を更新
		labelLeagueRankingArea.Text = HometownDataManager.Get(userData.hometown_id).name;
		labelLeagueRankingCountry.Text = TextDataManager.Change("C_TOP_LABEL_RANKING_COUNTRY");

		CupInfo cupInfo = GameStateManager.CupInfo.Value;
		// Both ranking labels start as the rank-out text and are replaced only by a positive
		// ranking, so 0 or negative values read as out of ranking.
		string	strTemp = TextDataManager.Change("C_CUP_VALUE_RANK_OUT");
		valueLeagueRankingArea.Text = strTemp;
		valueLeagueRankingCountry.Text = strTemp;

		if (cupInfo != null)
		{
			// 各値が０以下ならば圏外扱い
			if ( 0 < cupInfo.league_ranking_in_hometown)
			{
				strTemp = string.Format(TextDataManager.Change("C_TOP_VALUE_RANK"), (cupInfo.league_ranking_in_hometown));
				valueLeagueRankingArea.Text = strTemp;
			}

			if (0 < cupInfo.league_ranking)
			{
				strTemp = string.Format(TextDataManager.Change("C_TOP_VALUE_RANK"), (cupInfo.league_ranking));
				valueLeagueRankingCountry.Text = strTemp;
			}
		}

		EmblemData emblemData = EmblemDataManager.Get(userData.emblem_id);
		// The emblem's icon texture is set directly on the object's renderer material.
		imageLeagueRankingEmblem.renderer.material.mainTexture = emblemData.LoadIcon();

		// 試合のチーム総合力数値表示を更新
		int	totalTeamPower = GetTeamTotal();
		// GetTeamTotal returns 0 when there is no owned footballer data.
		teamPowerValue.Text = "" + totalTeamPower;

		if (string.IsNullOrEmpty(userData.nickname))
		{
			m_nickNameLabel.Text = LegendTextDataManager.Change("DEFAULT_NICKNAME");
		}
		else
		{
			m_nickNameLabel.Text = userData.nickname;
		}
	}

	//-------------------------------------------------------------------------
	/**
	 *  @brief  始めの案内表示
	 *  
	 *  @param  なし.
	 *  @return なし.
	 */
	//-------------------------------------------------------------------------
	private void StartShowInfo()
	{
		// On low memory, a warning dialog is shown and its OK callback calls this method again, so
		// procState stays unchanged (NULL on first entry) until the check passes.
		if (GameStateManager.CheckMemory())
		{
			DialogManager.Instance.CallAppliDialog(
										TextDataManager.Change("C_TITLE_WARNING_MEMORY"),
										SystemDialog.AppearanceType.Infomation,
										SystemDialog.ButtonType.Ok,
										(Dialog dialog, int result) =>
										{
											StartShowInfo();
										});
			return;
		}

		// The short tutorial is started if a manager instance exists, before the state machine is
		// armed.
		ShortTutorialManager shortTutorialManager = ShortTutorialManager.GetInstance();
		if (shortTutorialManager != null)
		{
			shortTutorialManager.StartTutorial();
		}
		// This assignment is what starts Update's flow. Every path into the state machine (Start,
		// the memory retry and the tutorial 2 callback) comes through here.
		if (GameStateManager.EnabledProperPaymentTransaction)
		{
			procState = STATE.INIT;
		}
		else
		{
			procState = STATE.RECOVERY_START;
		}
	}

	//-------------------------------------------------------------------------
	/**
	 *  @brief  ログイン情報表示
	 *  
	 *  @param  なし.
	 *  @return なし.
	 */
	//-------------------------------------------------------------------------
	private void LoginShowInfo()
	{
		// Assumes UserData is set; the login bonus dialog is started only for a finished tutorial.
		UserData userData = GameStateManager.UserData.Value;

		// チュートリアル終了したら
		if (userData.IsCompletedTutorial())
		{
			GameStateManager.StartLoginBonusDialog();
		}
	}
	
	//-------------------------------------------------------------------------
	/**
	 *  @brief  エンブレム変更ボタンを押した
	 *  
	 *  @param  なし.
	 *  @return なし.
	 */
	//-------------------------------------------------------------------------
	public void OnButtonClickEmblemChange()
	{
		// Leaves isPushButton true after starting the scene change, so further taps are ignored.
		if(!isPushButton)
		{
			isPushButton = true;

			// The jump flag is set before GotoScene so the inventory scene can read it.
			GameStateManager.IsJumpItemEmblem = true;
			GameStateManager.GotoScene(GameScene.Inventory, false);
		}
	}

	//-------------------------------------------------------------------------
	/** 
	 *  @brief  ソーシャルボタンをクリックしたときのコールバック.
	 *  
	 *  @param  なし.
	 *  @return なし.
	 */
	//-------------------------------------------------------------------------
	private void OnButtonClickSocial()
	{
		// The click sound plays even when the tap is ignored.
		Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);

		if(!isPushButton)
		{
			isPushButton = true;

			GameStateManager.IsJumpInvite = true;
			GameStateManager.GotoSceneFromMenuBar(GameScene.Friends, null);
		}
	}


	//-------------------------------------------------------------------------
	/**
	 *  @brief  お知らせを表示するボタンを押した時
	 *  
	 *  @param  なし.
	 *  @return なし.
	 */
	//-------------------------------------------------------------------------
	public void OnClickConfirm()
	{
		// Ignored while a web view is open; from any other state, including END, it restarts the
		// flow at CONFIRM_INIT.
		if (STATE.WEBVIEW == procState)
		{
			return;
		}
		procState = STATE.CONFIRM_INIT;
	}

	//-------------------------------------------------------------------------
	/**
	 *  @brief  ニュースを表示するボタンを押した時
	 *  
	 *  @param  なし.
	 *  @return なし.
	 */
	//-------------------------------------------------------------------------
	public void OnClickNews()
	{
		if (STATE.WEBVIEW == procState)
		{
			return;
		}
		// Like OnClickConfirm, but the next Update opens the news page.
		procState = STATE.NEWS_INIT;
	}

	//-------------------------------------------------------------------------
	/**
	 *  @brief  ニュースの戻るボタンを押した時
	 *  
	 *  @param  なし.
	 *  @return なし.
	 */
	//-------------------------------------------------------------------------
	public void OnButtonClickNewsBack()
	{
		// Moves on at once, without waiting for newsView.IsOpen to report closed.
		if (STATE.WEBVIEW != procState)
		{
			return;
		}
		procState = STATE.NOTIFICATION_AGREEMENT;
	}

	//-------------------------------------------------------------------------
	/**
	 *  @brief  リンクボタンを押した時
	 *  
	 *  @param  なし.
	 *  @return なし.
	 */
	//-------------------------------------------------------------------------
	public void OnClickLinkKrkGuide()
	{
		// The confirmation dialog appears only until the player first agrees; a Yes (result 1)
		// sets isLinkedKrkGuide, so later taps launch directly.
		if(!GameStateManager.isLinkedKrkGuide)
		{
			string dialogText = TextDataManager.Change("C_TOP_MESSAGE_CONFIRM_LINK_KRK_IOS");
			dialogText = TextDataManager.Change("C_TOP_MESSAGE_CONFIRM_LINK_KRK_ANDROID");
			DialogManager.Instance.CallAppliDialog(
				dialogText,
				SystemDialog.AppearanceType.Confirm,
				SystemDialog.ButtonType.YesNo,
				(Dialog dialog, int result) =>
				{
					if(result == 1)
					{
						GameStateManager.isLinkedKrkGuide = true;
						LinkStartKrkGuide();
					}
				});
		}
		else
		{
			LinkStartKrkGuide();
		}
	}

	//-------------------------------------------------------------------------
	/**
	 *  @brief  KRkGuideのパッケージをチェックして起動
	 *  
	 *  @param  なし.
	 *  @return なし.
	 */
	//-------------------------------------------------------------------------
	private void LinkStartKrkGuide()
	{
		// Opens the installed app if the package is present, otherwise opens its store page.
		LinkKrkGuide krkGuide = new LinkKrkGuide();
		
		// KRkGuideのパッケージを確認してから起動
		if(krkGuide.isInstalledPackage())
		{
			krkGuide.execApplication();
		}
		else
		{
			krkGuide.openStore();
		}

	}
	//-------------------------------------------------------------------------
	/**
	 *  @brief  キャンペーン情報表示
	 *  
	 *  @param  _state 表示状態
	 *  @param  _callback コールバック
	 *  @return なし.
	 */
	//-------------------------------------------------------------------------
	public bool StartCampaignInfo(int _state, CampaignInfoDialog.Callback _callback)
	{
		bool nResult = false;

		// A state of 0 shows nothing and returns false. Otherwise the dialog prefab is
		// instantiated, and true is returned only if the instance was created and started.
		if (0 != _state)
		{
			objCampaign = Instantiate(prefabCampaign) as CampaignInfoDialog;
			if (null != objCampaign)
			{
				objCampaign.StartScene(_state, _callback);
				nResult = true;
			}
		}
		return nResult;
	}

	//-------------------------------------------------------------------------
	/** 
	 *  @brief  バナーをクリックしたときのコールバック.
	 *  
	 *  @param  なし.
	 *  @return なし.
	 */
	//-------------------------------------------------------------------------
	public void OnClickBanner()
	{
		// The lock is held only during the OpenURL call and is released right after.
		if (isPushButton)
		{
			return;
		}

		isPushButton = true;

		string strategyUrl = string.Empty;
		if (!NetworkDefine.IS_TEST_SERVER)
		{// 本鯖
			strategyUrl = STRATEGY_URL;
		}
		else
		{// テスト
			strategyUrl = STRATEGY_URL;
		}

		Application.OpenURL(strategyUrl);

		isPushButton = false;
	}

	/// @brief  チーム総合力取得.
	/// @param  なし.
	/// @return なし.
	public int GetTeamTotal()
	{
		int		result = 0;
		// Formation data is loaded first, because the bonus step below depends on whether
		// FomationData has any entries.
		Formation.GetFormationData();

		if (GameStateManager.OwnedFootballerData.Value != null)
		{
			//値初期化

			TeamData teamData = GameStateManager.TeamData.Value;
			// The keeper is found by matching user_footballer_id_keeper. Its total is added once,
			// and its defense is later used for field player bonuses (0 if no keeper is found).
			OwnedFootballerData KeeperData = null;

			//キーパー設定
			foreach (OwnedFootballerData ownerData in GameStateManager.OwnedFootballerData.Value.Values)
			{
				if(ownerData.id == teamData.user_footballer_id_keeper)
				{
					KeeperData = ownerData;
					result = result + KeeperData.GetTotal();
					break;
				}
			}

		int		BonusCheck = 0;
		// Bonuses are added only when at least one formation entry exists.
		bool	BonusFlg = GameStateManager.FomationData.Value.Count > 0;

			//キーパー以外
			foreach (OwnedFootballerData ownerData in GameStateManager.OwnedFootballerData.Value.Values)
			{
				// Only footballers listed in the team's fieldPlayers array count. Their slot index
				// is passed to the bonus calculation, and footballers outside the array (index -1)
				// are skipped.
				int		playerIndex = GetTeamFieldPlayerIndex(ownerData);
				if(0 <= playerIndex)
				{
					result = result + ownerData.GetTotal();

					//ボーナス取得
					if( BonusFlg )
					{
						result = result + FieldPlayer.GetBonusTotalPoint( ownerData, teamData, playerIndex, KeeperData != null ? KeeperData.dynamicData.defense : 0 );
					}
					BonusCheck = BonusCheck + 1;
				}
			}
		}

		return result;
	}

	/// @brief  フィールドプレーヤーが何番目のインデックスか調べる
	/// @param  なし.
	/// @return なし.
	public int GetTeamFieldPlayerIndex(OwnedFootballerData _data)
	{
		// Linear search of TeamData.fieldPlayers for the footballer's ID. For example, with {101,
		// 205, 330}, ID 205 gives 1. The first match wins, and a null argument, null team or
		// missing ID gives -1.
		int result = -1;

		if ((null != _data) && (null != GameStateManager.TeamData.Value))
		{
			long[] fieldDatas = GameStateManager.TeamData.Value.fieldPlayers;
			if (null != fieldDatas)
			{
				for (int ii=0; ii<fieldDatas.Length; ii++)
				{
					if (_data.id == fieldDatas[ii])
					{
						result = ii;
						break;
					}
				}
			}
		}
		return result;
	}

	/// @brief  カップ情報を更新
	/// @return なし
	private void SetupCupInfo()
	{
		// The early returns below leave the cup labels unchanged and also skip the award window
		// update at the end.
		CupInfo  cupInfo = GameStateManager.CupInfo.Value;
		if (cupInfo == null) { return; }

		// 開催中及び次回のカップスケジュール
		// 開始時間を過ぎたら今回表示しない
		System.DateTime	systemDateTime = GameStateManager.GetCurrentTime();
		CupScheduleData cupSchedule    = null;
		CupSchedulePhaseData cupSchedulePhase = null;
		string			awardName      = null;
		int				cupNumber      = 0;
		// A positive current ID means a cup is running or has just ended. If the current ID is not
		// positive but a next ID exists, the next cup is announced. With neither, the undecided
		// text is shown.
		if (0 < cupInfo.current_cup_schedule_id)
		{
			cupSchedule = CupScheduleDataManager.Get(cupInfo.current_cup_schedule_id);
			if (cupSchedule == null)
			{
				return;
			}
			cupSchedulePhase = CupSchedulePhaseDataManager.GetData(cupSchedule.cup_schedule_phase_group_id, cupInfo.current_cup_phase_number);
			if (cupSchedulePhase == null)
			{
				return;
			}
			awardName = cupSchedule.GetCupName(cupSchedulePhase.phase_number, true, null);
			// A negative span from the end is treated as the current phase being open.
			if (0 > cupSchedulePhase.GetTimeSpanFromEnd(systemDateTime).TotalSeconds)
			{
				// カップ結果があるならフェイズがあるか判定
				bool result = false;
				// Phase numbers count from 1 while the result arrays count from 0, so phase 2
				// reads index 1.
				int  phase  = cupInfo.current_cup_phase_number-1;
				if (cupInfo.current_cup_result != null) {
					if (cupInfo.current_cup_result.cup_number == cupSchedule.cup_number) {
						// A result is shown only when it belongs to the same cup_number and has a
						// non-zero group for this phase.
						if (cupInfo.current_cup_result.group_number[phase] != 0) {
							result = true;
						}
					}
				}

				// カップ結果があるならそちらを表示
				if (result){
					objlabelCupInfo.transform.localPosition = posLabelCupInfo[1].transform.localPosition;
					m_labelCupInfo.drawAlign = Label.Align.Left;
					m_labelCupInfo.Text = awardName;
					m_labelCupSchedule.Text = "";
					int ranking = cupInfo.current_cup_result.ranking[phase];
					// An out-of-ranking result marked as won by default is drawn with the
					// default-win image instead.
					if (ranking == CupResultRankImage.RANK_OUT && cupInfo.current_cup_result.passed[phase] == CupResultInfo.PASSED.WIN_BY_DEFAULT) {
						ranking = CupResultRankImage.RANK_WIN_BY_DEFAULT;
					}
					SetCupRank(ranking);
				}
				else {
					// ターゲットカップはリーグがない場合がある
					objlabelCupInfo.transform.localPosition = posLabelCupInfo[1].transform.localPosition;
					m_labelCupInfo.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_OPENING"),awardName);
					m_labelCupSchedule.Text = "";
				}

				if (cupSchedule != null)
				{
					cupNumber = cupSchedule.cup_number;
				}
			}
			else
			{
				// With the phase ended, the next cup is shown if one is set. Otherwise the end
				// texts use the name of the current cupSchedule, which is still assigned here.
				if (0 < cupInfo.next_cup_schedule_id)
				{
					cupSchedule = CupScheduleDataManager.Get(cupInfo.next_cup_schedule_id);
					if (cupSchedule == null)
					{
						return;
					}
					cupSchedulePhase = CupSchedulePhaseDataManager.GetData(cupSchedule.cup_schedule_phase_group_id, cupInfo.next_cup_phase_number);
					if (cupSchedulePhase == null)
					{
						return;
					}
					awardName = cupSchedule.GetCupName(cupSchedulePhase.phase_number, false, null);
					objlabelCupInfo.transform.localPosition = posLabelCupInfo[0].transform.localPosition;
					m_labelCupInfo.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT"),awardName);
					m_labelCupSchedule.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT_TIME"),cupSchedulePhase.GetString_StartAt(false, true));
				}
				else
				{
					awardName = cupSchedule.GetCupName(cupSchedulePhase.phase_number, false, null);
					objlabelCupInfo.transform.localPosition = posLabelCupInfo[0].transform.localPosition;
					m_labelCupInfo.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_END1"),awardName);
					m_labelCupSchedule.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_END2"));
				}

				if (cupSchedule != null)
				{
					cupNumber = cupSchedule.cup_number;
				}
			}
		}
		else if (0 != cupInfo.next_cup_schedule_id)
		{
			// Same next-cup display as the branch above, reached when there is no positive current
			// ID.
			cupSchedule = CupScheduleDataManager.Get(cupInfo.next_cup_schedule_id);
			if (cupSchedule == null)
			{
				return;
			}
			cupSchedulePhase = CupSchedulePhaseDataManager.GetData(cupSchedule.cup_schedule_phase_group_id, cupInfo.next_cup_phase_number);
			if (cupSchedulePhase == null)
			{
				return;
			}
			awardName = cupSchedule.GetCupName(cupSchedulePhase.phase_number, false, null);
			objlabelCupInfo.transform.localPosition = posLabelCupInfo[0].transform.localPosition;
			m_labelCupInfo.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT"),awardName);
			m_labelCupSchedule.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT_TIME"),cupSchedulePhase.GetString_StartAt(false, true));

			if (cupSchedule != null)
			{
				cupNumber = cupSchedule.cup_number;
			}
		}
		else
		{
			// Returns before the award window update, because there is no cup number to show
			// awards for.
			objlabelCupInfo.transform.localPosition = posLabelCupInfo[1].transform.localPosition;
			m_labelCupInfo.Text = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_NEXT_UNDECIDED"));
			m_labelCupSchedule.Text = "";
			return;
		}

		// 報酬情報更新
		m_awardWindow.StartChange(cupNumber);
	}

	//-------------------------------------------------------------------------
	/** 
	 *  @brief  カップ順位画像設定
	 *  
	 *  @param  _rank 順位.
	 *  @return なし.
	 */
	//-------------------------------------------------------------------------
	public void SetCupRank(int _rank)
	{
		// 古い画像破棄
		CupRankImageClear();

		// Each image is placed left of rankPos by posX plus half its width, and posX then grows by
		// the width, so every later image lands further to the left.
		float posX = 0.0f;
		// 画像の幅を見てから押し出さなけばならないので、変数を分ける
		Texture2D work = null;
		float workWidth = 0.0f;
		float workHeight = 0.0f;

		// H is the fixed downward offset for every image except the rank label. Rate scales
		// texture pixels to local scale; a 64-pixel-wide texture gets an x scale of 64 / 10 × 0.8
		// = 5.12.
		float H = 6.0f;
		float Rate = 0.8f;

		// 不戦勝
		if (_rank == CupResultRankImage.RANK_WIN_BY_DEFAULT) {
			// A default win draws one image only.
			GameObject texPrefabTemp = Instantiate(texPrefab) as GameObject;
			work = TexWinByDefault;
			workWidth = TexWinByDefault.width;
			workHeight = TexWinByDefault.height;
			texPrefabTemp.renderer.material.mainTexture = work;
			texPrefabTemp.transform.localScale = new Vector3(
				workWidth / 10 * Rate,
				1,
				workHeight / 10 * Rate);
			texPrefabTemp.transform.parent = rankPos.transform.parent;
			texPrefabTemp.transform.position = rankPos.transform.position
				- new Vector3(posX + workWidth / 2, H, 0);

			// リストに登録
			cupRankImageList.Add(texPrefabTemp);
			posX += workWidth;
		}
		// 圏外
		else if (_rank == CupResultRankImage.RANK_OUT)
		{
			GameObject texPrefabTemp = Instantiate(texPrefab) as GameObject;
			// Out of ranking also draws one image, using TexTop3List index 0.
			work = TexTop3List[0];
			workWidth = TexTop3List[0].width;
			workHeight = TexTop3List[0].height;
			texPrefabTemp.renderer.material.mainTexture = work;
			texPrefabTemp.transform.localScale = new Vector3(
				workWidth / 10 * Rate,
				1,
				workHeight / 10 * Rate);
			texPrefabTemp.transform.parent = rankPos.transform.parent;
			texPrefabTemp.transform.position = rankPos.transform.position
				- new Vector3(posX + workWidth / 2, H, 0);

			// リストに登録
			cupRankImageList.Add(texPrefabTemp);
			posX += workWidth;
		}
		// それ以外
		else {
			// rank
			{
				GameObject texPrefabTemp = Instantiate(texPrefab) as GameObject;
				work = TexRank;
				workWidth = TexRank.width;
				workHeight = TexRank.height;
				// The rank label always starts at posX 20 and so is the rightmost image; the place
				// images go to its left.
				posX = 20.0f;
				texPrefabTemp.renderer.material.mainTexture = work;
				texPrefabTemp.transform.localScale = new Vector3(
					workWidth / 10 * Rate,
					1,
					workHeight / 10 * Rate);
				texPrefabTemp.transform.parent = rankPos.transform.parent;
				// The label is centred vertically against the height of the first-place image, and
				// subtracting z -0.1 adds 0.1 to its z.
				texPrefabTemp.transform.position = rankPos.transform.position
					- new Vector3(posX + workWidth / 2, (TexTop3List[1].height - workHeight) / 2, -0.1f);

				// リストに登録
				cupRankImageList.Add(texPrefabTemp);
				posX += workWidth;
			}

			// 3位以上なら場所が違うやつ適応
			if (_rank < 4) {
				// Ranks below 4 use a single dedicated image from TexTop3List.
				GameObject texPrefabTemp = Instantiate(texPrefab) as GameObject;
				work = TexTop3List[_rank];
				workWidth = TexTop3List[_rank].width;
				workHeight = TexTop3List[_rank].height;
				texPrefabTemp.renderer.material.mainTexture = work; 
				texPrefabTemp.transform.localScale = new Vector3(
					workWidth / 10 * Rate,
					1,
					workHeight / 10 * Rate);
				texPrefabTemp.transform.parent = rankPos.transform.parent;
				texPrefabTemp.transform.position = rankPos.transform.position
					- new Vector3(posX + workWidth / 2, H, 0);

				// リストに登録
				cupRankImageList.Add(texPrefabTemp);
				posX += workWidth;
			}
			// それ以下は
			else {
				int rank = _rank;

				// Digits are drawn from the least significant upward, each further left, so rank
				// 125 draws 5, then 2, then 1 and reads left to right as 125. The I == 0 term
				// makes the loop run at least once.
				for (int I = 0; I == 0 || rank != 0; ++I, rank /= 10) {
					GameObject texPrefabTemp = Instantiate(texPrefab) as GameObject;
					work = TexNumberList[rank % 10];
					workWidth = TexNumberList[rank % 10].width;
					workHeight = TexNumberList[rank % 10].height;
					texPrefabTemp.renderer.material.mainTexture = work;
					texPrefabTemp.transform.localScale = new Vector3(
						workWidth / 10 * Rate,
						1,
						workHeight / 10 * Rate);
					texPrefabTemp.transform.parent = rankPos.transform.parent;
					texPrefabTemp.transform.position = rankPos.transform.position
						- new Vector3(posX + workWidth / 2, H, 0);

					// リストに登録
					cupRankImageList.Add(texPrefabTemp);
					// Digits advance by width × Rate rather than the full width, so they sit
					// closer together than the other images.
					posX += workWidth * Rate;
				}
			}
		}
	}
	
	//-------------------------------------------------------------------------
	/** 
	 *  @brief  画像リストクリア
	 *  
	 *  @param  なし.
	 *  @return なし.
	 */
	//-------------------------------------------------------------------------
	public void CupRankImageClear()
	{
		// The list itself is reused; only the instantiated objects are destroyed.
		if (cupRankImageList != null) {
			for(int i = 0 ; i <cupRankImageList.Count; i++)
			{
				if (cupRankImageList[i] != null) {
					UnityEngine.Object.Destroy (cupRankImageList [i]);
					cupRankImageList [i] = null;
				}
			}
			cupRankImageList.Clear();
		}
	}

	/// @brief  カップ情報を更新
	/// @return なし
	private void SetupNigntCupInfo()
	{
		// ナイトカップのウィンドウが無効なら、案内表示だけ行います
		if(!m_nightCupWindow.activeSelf)
		{
			// Both paths call StartShowInfo exactly once. Skipping it here would leave procState
			// at NULL and stop the whole top-screen flow.
			StartShowInfo();
			return;
		}

		NightCupInfo cupInfo = GameStateManager.NightCupInfo.Value;
		if(cupInfo != null)
		{
			// 開催中及び次回のナイトカップスケジュールをセットします
			{
				// IDs of 0 leave the matching schedule null, and SetupNightDateText reads those
				// nulls to choose its text.
				currentNightScheduleID = cupInfo.current_night_cup_schedule_id;
				nowSchedule_night = null;

				// 値がセットされていれば
				if( currentNightScheduleID != 0 )
				{
					nowSchedule_night = NightCupScheduleDataManager.Get(currentNightScheduleID);
				}

				nextNightScheduleID = cupInfo.next_night_cup_schedule_id;
				nextSchedule_night = null;

				// 値がセットされていれば
				if( nextNightScheduleID != 0 )
				{
					nextSchedule_night = NightCupScheduleDataManager.Get(nextNightScheduleID);
				}
			}

			// The night cup number comes from the current result if one exists, and otherwise
			// falls back to the next schedule's ID.
			nowCupResult_night = cupInfo.current_night_cup_result;
			int cupNumber = 0;

			if( nowCupResult_night != null )
			{
				cupNumber = nowCupResult_night.cup_number;
			}

			// 結果が無ければ次回のものを使う
			if( cupNumber == 0 && nextSchedule_night != null )
			{
				cupNumber = nextSchedule_night.id;
			}

			// Updates the labels only when NightCupInfo exists; with no info the labels keep their
			// current text.
			SetupNightDateText();
		}

		StartShowInfo();
	}

	/// @brief  ナイトカップの日付関係のテキストを更新
	/// @return なし
	private void SetupNightDateText()
	{
		// Also called from SetupNigntCupInfo, which already checked the window, so this check
		// repeats it for any other caller.
		if(!m_nightCupWindow.activeSelf)
		{
			return;
		}
		
		System.DateTime	systemDateTime = GameStateManager.GetCurrentTime();
		NightCupInfo cupInfo = GameStateManager.NightCupInfo.Value;

		NightCupScheduleData cupSchedule = null;

		if(nowSchedule_night != null)
		{
			// The current schedule is fetched again by the ID stored in NightCupInfo, which is the
			// same ID used for nowSchedule_night.
			cupSchedule = NightCupScheduleDataManager.Get(cupInfo.current_night_cup_schedule_id);
			if (cupSchedule == null)
			{
				return;
			}

			// A negative span from the end is treated as the night cup being open, which shows the
			// opening text.
			if (0 > cupSchedule.GetTimeSpanFromEnd(systemDateTime).TotalSeconds)
			{
				if(nowSchedule_night.GetTimeSpanFromEnd(systemDateTime).TotalSeconds < 0)
				{
					nightLabelCupInfo[0].Text = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_OPENING"),"");
					nightLabelCupInfo[1].Text = "";
				}
			}
			else
			{
				// After the current night cup ends, the next start and end times are shown if a
				// next schedule exists; otherwise the end text is shown.
				if(nextSchedule_night != null)
				{
					cupSchedule = NightCupScheduleDataManager.Get(cupInfo.next_night_cup_schedule_id);

					nightLabelCupInfo[0].Text = "";
					nightLabelCupInfo[1].Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT_TIME"),cupSchedule.GetString_StartAt(false, true)) + cupSchedule.GetString_EndAt3();
				}
				else
				{
					nightLabelCupInfo[0].Text = TextDataManager.Change("C_TOP_LABEL_CUP_END2");
					nightLabelCupInfo[1].Text = "";
				}
			}
		}
		else if(nextSchedule_night != null)
		{
			// With no current schedule but a next one, the start and end text is built the same
			// way.
			cupSchedule = nextSchedule_night;

			nightLabelCupInfo[0].Text = "";
			nightLabelCupInfo[1].Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT_TIME"),cupSchedule.GetString_StartAt(false, true)) + cupSchedule.GetString_EndAt3();
		}
		else
		{
			// With neither schedule, the undecided text is shown.
			nightLabelCupInfo[0].Text = TextDataManager.Change("C_CUP_BARTEXT_CUP_NEXT_UNDECIDED");
			nightLabelCupInfo[1].Text = "";
			return;
		}
	}


	/// <summary>
	/// タイトル変更シーンの表示
	/// </summary>
	public void OnClickLegendTitle()
	{
		// Opens the title panel and hides the avatar and banners. callBackNickNames either fills
		// the list or restores the hidden elements on failure.
		m_LegendSelectTitle.SetActive(true);

		//必要なボタンを消します
		m_awardWindow.SetVisibleAvatar(false);
		m_BannerAll.SetActive(false);

		//データ更新
		new MessageGetNickNames(callBackNickNames).Send();
	}

	public bool callBackNickNames(Message in_message)
	{
		// On failure, the avatar and banners are restored but the title panel stays active.
		if (!in_message.IsSuccess)
		{
			m_awardWindow.SetVisibleAvatar(true);
			m_BannerAll.SetActive(true);
			return false;
		}

		MessageGetNickNames nickNames = in_message as MessageGetNickNames;

		//デフォルトを作る
		CNickNameData defaultNicknameData = new CNickNameData();

		// The default entry uses ID 0 and is always first, so a reply with 3 nicknames gives a
		// list of 4.
		defaultNicknameData.id = 0;
		defaultNicknameData.nickname = LegendTextDataManager.Change("DEFAULT_NICKNAME");
		defaultNicknameData.updated_at = string.Empty;

		//ニックネーム一覧リストを作る
		List<CNickNameData> nicknameList = new List<CNickNameData>();
		{
			for (int I = 0; I < nickNames.m_nickNameList.Count+1; I++)
			{
				if (I == 0)
				{
					nicknameList.Add(defaultNicknameData);
				}
				else
				{
					nicknameList.Add(nickNames.m_nickNameList[I - 1]);
				}
			}
		}

		m_legendHistory.setupView(nicknameList.ToArray());
		return true;
	}



	/// <summary>
	/// Oｋを押した時
	/// </summary>
	public void OnClickLegendButtonOK()
	{
		//ニックネームを変える
		CNickNameData nickNameData = m_legendHistory.getCNickName();

		UserData user_data = GameStateManager.UserData.Value;
		
		// A save is sent only when the chosen ID differs from the current user_nickname_id.
		// Choosing the current title just closes the panel.
		if (nickNameData.id != user_data.user_nickname_id)
		{
			new MessageSaveNickName(callbackTest, nickNameData.id).Send();
		}
		else
		{
			m_LegendSelectTitle.SetActive(false);
			m_awardWindow.SetVisibleAvatar(true);
			m_BannerAll.SetActive(true);
		}
	}


	public bool callbackTest(Message in_message)
	{
		// Requests fresh user data whatever the save result, so the displayed nickname comes from
		// the server's reply.
		new MessageGetUser(callbackGetUser).Send();
		return true;
	}

	public bool callbackGetUser(Message in_message)
	{
		// The reply is loaded into UserData before the label is read below.
		GameStateManager.UserData.SetupData(in_message);

		m_LegendSelectTitle.SetActive(false);
		m_awardWindow.SetVisibleAvatar(true);
		m_BannerAll.SetActive(true);

		UserData userData = GameStateManager.UserData.Value;

		// The same default-nickname rule as in UpdateView.
		if (string.IsNullOrEmpty(userData.nickname))
		{
			m_nickNameLabel.Text = LegendTextDataManager.Change("DEFAULT_NICKNAME");
		}
		else
		{
			m_nickNameLabel.Text = userData.nickname;
		}
		return true;
	}


	/// <summary>
	/// Cキャンセルボタンを押した時
	/// </summary>
	public void OnClickLegendButtonCancel()
	{
		// Closes the panel and restores what OnClickLegendTitle hid, with no server call.
		m_LegendSelectTitle.SetActive(false);
		//必要なボタンを戻します
		m_awardWindow.SetVisibleAvatar(true);
		m_BannerAll.SetActive(true);
	}

	/// @brief  ボタンを押された時
	/// @param  なし.
	/// @return なし.
	private void OnButtonClickTutorial2()
	{
		// Starts the tutorial 2 overlay; StartT2Scene does nothing if it is already open.
		Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);

		StartT2Scene();
	}

	//---------------------------------------------------------
	/** @brief	ショートチュートリアル2開始.
	 */
	//---------------------------------------------------------
	public void StartT2Scene()
	{
		// Only one overlay at a time; the field is cleared again in CallbackTutorial2.
		if (null == objectT2scene)
		{
			UnityEngine.Object   target = Resources.Load(Tutorial2Scene.PREFAB_PATH);
			GameObject.Instantiate(target);

			// The instantiated prefab is found by type, so exactly one Tutorial2Scene should exist
			// in the scene for this lookup to hit the new one.
			objectT2scene = GameObject.FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
			if (null != objectT2scene)
			{
				objectT2scene.StartScene(CallbackTutorial2);
			}
		}
	}

	//---------------------------------------------------------
	/** @brief	ショートチュートリアル2終了コールバック.
	 */
	//---------------------------------------------------------
	private void CallbackTutorial2(int _result)
	{
		// The overlay is destroyed and unused assets are unloaded before the flow resumes.
		if (null != objectT2scene)
		{
			GameObject.Destroy(objectT2scene.gameObject);
			objectT2scene = null;

			// 不要なリソースを破棄するように依頼を掛ける
			Resources.UnloadUnusedAssets();
		}

		// Re-enters the startup path, so the state machine runs again from INIT or RECOVERY_START.
		StartShowInfo();
	}
	//---------------------------------------------------------
	/** @brief	ショートチュートリアル2ミッション開始.
	 */
	//---------------------------------------------------------
	public bool StartT2MissionClear(bool _complete)
	{
		bool bResult = false;

		return bResult;
	}
	//---------------------------------------------------------
	/** @brief	コミュニティボタンを押した時.
	 */
	//---------------------------------------------------------
	public void OnClickButtonCommunity()
	{
		// Opens the config scene through the menu bar, passing 2 as the scene argument.
		GameStateManager.GotoSceneFromMenuBar(GameScene.Config , 2);
	}
}
