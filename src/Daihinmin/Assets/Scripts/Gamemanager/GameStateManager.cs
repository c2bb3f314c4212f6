/*
 * Holds the game's session-wide state as one persistent Unity singleton plus many static fields:
 * cached server data, scene navigation, point recovery timers and the chain of dialogs shown on
 * the top screen. StartGame resets flags and then fetches data through a callback chain in which
 * each step starts the next only on success, until StartGameGetCallbackNextFinish sets execute and
 * loads the top scene. While execute is true, Update watches the frame clock and credits training,
 * match and legend points over time. Scene changes go through GotoScene or GotoSceneFromMenuBar,
 * which pass data to the next scene through SceneDeliveryData. ExitGame clears all of this and
 * ends the network session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class GameStateManager : MonoBehaviour
{
    /// <summary>
    /// Resources path that GetInstance loads when no instance exists. The prefab must carry this
    /// component so that its Awake can assign instance.
    /// </summary>
    private static readonly string	MANAGER_PREFAB				= "Game/GameStateManager";
    private static readonly string	LOGIN_SCENE					= "Login";
    public static readonly string	DEFAULT_BGM_PLAY			= "04_tujyou";
    public static readonly string	DEFAULT_SE_SCREEN_CHANGE	= "17_gamen";
	private static readonly string  NEWS_URL_DUMMY = DomainDefine.HTTPS_s3_ap_northeast_1_amazonaws_com + "bfb-news/v3/app/index.html";

	/// <summary>
	/// Compared with the result int passed to dialog callbacks, for the Yes and No buttons.
	/// </summary>
	private const int				DIALOG_RESULT_YES			= 1;
	private const int				DIALOG_RESULT_NO			= 2;
	/// <summary>
	/// Size of both body-texture arrays. UpdateUserUniform fills only slots 1 to 5, so slots 0 and
	/// 6 stay null.
	/// </summary>
	private const int				BODY_TEXTURE_MAX			= 7;

    public enum RepresentationType
    {
        TOP = 0,
        FRIENDSELECT = 1,
        DISPATCH = 2,
        CHANGE = 3,
    };
    public enum LegendMissionTabType
    {
        TOP = 0,
        FRIENDSELECT = 1,
        DISPATCH = 2,
        CHANGE = 3,
    };
	/// <summary>
	/// Passed to HealCost, AddCost and CalcCostLastTime to label which point pool is being changed.
	/// None of those methods branch on it.
	/// </summary>
	private enum CostType
	{
		Training = 0,
		Match = 1,
		Legend = 2,
		Kind = 3,
	};
    /// <summary>
    /// These are static, so the chosen tab outlives scene loads.
    /// </summary>
    public static GameStateManager.RepresentationType   CurrentRepresentationType = GameStateManager.RepresentationType.TOP;
    public static GameStateManager.LegendMissionTabType CurrentLegendMissionTabType = GameStateManager.LegendMissionTabType.TOP;

	public GameStatusBar	prefabStatusBar;
	public GameMenuBar		prefabMenuBar;
	public GameObject		prefabBackGround;
	public ImageScreenForLevelUp	prefabImageScreenLevelUp;

	/// <summary>
	/// The status bar, menu bar and background are created in Awake and destroyed in OnDestroy.
	/// Most static helpers call GetInstance first so that these exist before they are used.
	/// </summary>
	private static GameStateManager	instance       = null;
	private static GameStatusBar	objectStatusBar = null;
	private static GameMenuBar		objectMenuBar   = null;
	private static GameObject		objectBackGround = null;

	public static LocalNotificationManager localNotificationManager = null;

    /// <summary>
    /// True only between StartGameGetCallbackNextFinish and ExitGame. Update does nothing while it
    /// is false, so time checks and point recovery pause during login and data loading.
    /// </summary>
    private static bool				execute    = false;
    /// <summary>
    /// scene is the current scene. prevScene is the scene before the last change, and nextScene is
    /// the target chosen from the menu bar. nextDeliveryData holds that target's payload until
    /// GotoNextScene moves it into SceneDeliveryData.
    /// </summary>
    private static GameScene		scene      = GameScene.Top;
	private static GameScene		prevScene  = GameScene.Top;
	private static GameScene		nextScene  = GameScene.Top;
    private static object			nextDeliveryData = null;
	/// <summary>
	/// Number of login-bonus dialogs opened since StartLoginBonusDialog reset it.
	/// OpenLoginBonusDialog uses it to pick the next entry.
	/// </summary>
	private static int				bonusDialogCnt   = 0;
	/// <summary>
	/// Guidance id that is active for the current scene. UpdateChallengeGuidance moves
	/// RequestChallengeGuidance into it on each real scene load.
	/// </summary>
	private static ChallengeGuidanceId challengeGuidance = ChallengeGuidanceId.NONE;

	/// <summary>
	/// Reading Instance creates the manager from its prefab on first use.
	/// </summary>
	public static GameStateManager	Instance { get { return GetInstance(); } }
	public static bool				IsExistInstance { get { return (instance != null); } }

    public static int				UserId	{ get; private set; }
    public static int				DomainId{ get; set; }
	public static int				BlackListType{ get; private set; }
	public static object			SceneDeliveryData { get; set; }
	private static LoginBonus		BonusData { get; set; }
	public static bool				IsEnableInvite { get; set; }

	public static bool				IsServerBasedTime{ get; set; }

	public static bool				IsPending { get; set; }
	public static PaymentTransactionType PaymentTransactionType { get; set; }
	public static bool				IsEnableFennoDorCustomValue { get; set; }

	/// <summary>
	/// True for the four Proper variants. Improper and any unlisted value give false.
	/// StartGameSendReceiptCallback resends a saved purchase receipt only while this is false.
	/// </summary>
	public static bool				EnabledProperPaymentTransaction {
		get {
			switch (PaymentTransactionType) {
			case PaymentTransactionType.Proper:
			case PaymentTransactionType.ProperDebug:
			case PaymentTransactionType.ProperAppUserName:
			case PaymentTransactionType.ProperAppUserNameDebug:
				return true;

			case PaymentTransactionType.Improper:
			default:
				break;
			}

			return false;
		}
	}
	/// <summary>
	/// True only for the two Debug variants of the proper transaction types.
	/// </summary>
	public static bool				EnabledPaymentFailureLogging {
		get {
			switch (PaymentTransactionType) {
			case PaymentTransactionType.ProperDebug:
			case PaymentTransactionType.ProperAppUserNameDebug:
				return true;

			case PaymentTransactionType.Improper:
			case PaymentTransactionType.Proper:
			default:
				break;
			}

			return false;
		}
	}
	/// <summary>
	/// True only for the two AppUserName variants, whether debug or not.
	/// </summary>
	public static bool				EnabledApplicationUsernameForPayment {
		get {
			switch (PaymentTransactionType) {
			case PaymentTransactionType.ProperAppUserName:
			case PaymentTransactionType.ProperAppUserNameDebug:
				return true;

			case PaymentTransactionType.Improper:
			case PaymentTransactionType.Proper:
			case PaymentTransactionType.ProperDebug:
			default:
				break;
			}

			return false;
		}
	}

    public static bool				IsJumpInvite { get; set; }
	public static bool				IsJumpItemEmblem { get; set; }
	public static bool				IsFirstBonus { get; set; }
	public static bool				IsCheckMemory { get; set; }
	public static bool				IsCheckCampaign { get; set; }
	public static GameScene			SceneJumpToShop { get; set; }
	public static bool				IsCheckTopWebView { get; set; }
	public static bool				IsDeckSignUp { get; set; }
	public static bool				IsNightCupDeck { get; set; }
	public static ChallengeGuidanceId	RequestChallengeGuidance { get; set; }
	public static bool				IsLegendDeck { get; set; }
	public static bool				IsLegendStampOk { get; set; }
	public static int				IsMissionOkCnt { get; set; }
	public static bool				IsGetUserBoxCheckItems { get; set; }

	public enum DownloadStatus{
		INITIAL				=0,
		DOWNLOADING			=1,
		DOWNLOADED_TO_TOP	=2,
	}
	public static DownloadStatus	UABDownloadStatusFlag	= DownloadStatus.INITIAL;

	public static List<int>			InBoxFootballerIDList	= new List<int>();

	public static int				InBoxRare5LegendNum		=0;
	public static int				InBoxRare6LegendNum		=0;
	public static int				InBoxRare7LegendNum		=0;
	public static bool				IsCupRegulationInboxCheckStrict	=false;

	public static bool				isLinkedKrkGuide = false;
	public static bool				isLinkedLobi = false;

	public static int				cupTeamRegistFlag = 0;

	//マッチ開始前の各種フラグ
	public static bool				IsCupDeckSignUp(){
		// Checks the _CupTeamData field, not the CupTeamData param. The field starts as an empty
		// TeamData. StartGameGetCallbackNextCupTeam sets it to null and refills it only when a
		// registration-enabled cup exists.
		return ( ( _CupTeamData == null ) ? false : true );
	}
	/// <summary>
	/// Returns the cup_number of the cup that GetRagistationCup returns, but only when that cup's
	/// regulation has registration_flag 1. Otherwise it returns 0, which also covers missing cup
	/// info and no cup. Callers treat a value above 0 as the signal to fetch the cup team.
	/// </summary>
	public static int				GetCupDeckCupNumber(){
		int retCupNumber = 0;
		if( CupInfo.Value != null ){
			CupScheduleData cupData = CupInfo.Value.GetRagistationCup();
			if( cupData != null ){
				CupRegulationData cupRegulationData = DataBase.ManagerBase<CupRegulationDataManager, CupRegulationData>.Get( cupData.cup_regulation_id );
				if( cupRegulationData.registration_flag == 1 ){
					retCupNumber = cupData.cup_number;
				}
			}
		}
		return retCupNumber;
	}

	/// <summary>
	/// Like IsCupDeckSignUp, this is true whenever _NightCupTeamData is non-null. Because the field
	/// starts as an empty TeamData, it stays true until something saves null.
	/// </summary>
	public static bool				IsNightCupDeckSignUp(){
		return ( ( _NightCupTeamData == null ) ? false : true );
	}
	
	public static string				RealtimeMatchRoomSessionId = null;
	public	static	TimeSpan			RealtimeMatchFixedLeftTime = TimeSpan.Zero;
	public	static	bool				RealtimeMatchIsCheatUser	= false;
	public	static	bool				IsRealtimeMatchRematch		= false;
	public static bool				IsRealtimeMatchDeck					{ get; set; }
	public static bool				IsRealtimeMatchDeckRegulationCheck	{ get; set; }
	public static bool				IsRealtimeMatchDeckShowRemainTime	{ get; set; }
	public static bool				IsRealtimeMatchTeamEdit				{ get; set; }
	public static bool				IsStartGame { get; set; }

	public static void				SetRealtimeMatchRoomSessionId( string roomSessionId ){
		RealtimeMatchRoomSessionId = roomSessionId;
	}

	/// <summary>
	/// Both regulation objects are rewritten from master data by ClearTournamentRegulation.
	/// </summary>
	public static Miladex.Bfb.Network.RegulationInfo RealtimeMatchRegulationInfo = new Miladex.Bfb.Network.RegulationInfo();
	
	public static Miladex.Bfb.Network.TournamentRegulation RealtimeMatchTournamentRegulation = new Miladex.Bfb.Network.TournamentRegulation();
	public	static	TeamData			_RealtimeMatchTeamData = new TeamData();

	public static	TeamData			GetRealtimeMatchTeamData(){
		return _RealtimeMatchTeamData;
	}
	public static	void				SaveRealtimeMatchTeamData( TeamData _data ){
		_RealtimeMatchTeamData = _data;
	}
	public static	bool				IsRealtimeMatchDeckSignUp(){
		return ( ( _RealtimeMatchTeamData == null ) ? false : true );
	}
	/// <summary>
	/// Resets both realtime-match regulation objects from regulation record 1. Level, rarity and
	/// cost limits are copied from that record. The RegulationInfo bet, barcode, legend and time
	/// options are set to zero. The TournamentRegulation instead takes its barcode, legend, friend,
	/// reserve and award values from the record.
	/// </summary>
	public static void ClearTournamentRegulation()
	{
		RealtimeMatchRegulationData realtimeMatchRegulationData		= DataBase.ManagerBase<RealtimeMatchRegulationDataManager , RealtimeMatchRegulationData >.Get(1);

		RealtimeMatchRegulationInfo.min_level				= realtimeMatchRegulationData.min_level;
		RealtimeMatchRegulationInfo.max_level				= realtimeMatchRegulationData.max_level;
		RealtimeMatchRegulationInfo.max_rarities			= realtimeMatchRegulationData.max_rarities;
		RealtimeMatchRegulationInfo.deck_cost				= realtimeMatchRegulationData.deck_cost;
		RealtimeMatchRegulationInfo.bet_item_cnt			= 0;
		RealtimeMatchRegulationInfo.barcode_enable			= 0;
		RealtimeMatchRegulationInfo.legend_enable			= 0;
		RealtimeMatchRegulationInfo.barcode_only			= 0;
		RealtimeMatchRegulationInfo.limit_time				= 0;

		RealtimeMatchTournamentRegulation.min_level			= realtimeMatchRegulationData.min_level;
		RealtimeMatchTournamentRegulation.max_level			= realtimeMatchRegulationData.max_level;
		RealtimeMatchTournamentRegulation.max_rarities		= realtimeMatchRegulationData.max_rarities;
		RealtimeMatchTournamentRegulation.min_barcode 		= realtimeMatchRegulationData.min_barcode;
		RealtimeMatchTournamentRegulation.max_legend		= realtimeMatchRegulationData.max_legend;
		RealtimeMatchTournamentRegulation.deck_cost			= realtimeMatchRegulationData.deck_cost;
		RealtimeMatchTournamentRegulation.rare7_legend_num	= realtimeMatchRegulationData.rare7_legend_num;
		RealtimeMatchTournamentRegulation.rare6_legend_num	= realtimeMatchRegulationData.rare6_legend_num;
		RealtimeMatchTournamentRegulation.rare5_legend_num	= realtimeMatchRegulationData.rare5_legend_num;
		RealtimeMatchTournamentRegulation.max_friends		= realtimeMatchRegulationData.max_friends;
		RealtimeMatchTournamentRegulation.max_reserves		= realtimeMatchRegulationData.max_reserves;
		RealtimeMatchTournamentRegulation.award_finish_exp	= realtimeMatchRegulationData.award_finish_exp;
	}

	/// <summary>
	/// Kept apart from the CupTeamData param. SaveCupTeamData replaces the reference rather than
	/// copying its contents.
	/// </summary>
	public static	TeamData			_CupTeamData = new TeamData();

	public static	TeamData			GetCupTeamData(){
		return _CupTeamData;
	}
	public static	void				SaveCupTeamData( TeamData _data ){
		_CupTeamData = _data;
	}

	public static	TeamData			_NightCupTeamData = new TeamData();

	public static TeamData				GetNightCupTeamData(){
		return _NightCupTeamData;
	}
	public static void					SaveNightCupTeamData( TeamData _data ){
		_NightCupTeamData = _data;
	}

	public static	TeamData			_LegendTeamData = new TeamData();
	
	public static	TeamData			GetLegendTeamData(){
		return _LegendTeamData;
	}
    public static	void				SaveLegendTeamData( TeamData _data ){
		_LegendTeamData = _data;
	}
    public static	bool				IsLegendDeckSignUp(){
		return ( ( _LegendTeamData == null ) ? false : true );
	}

	/// <summary>
	/// Each GameStateParam is built from a network message type and a member name. Several share
	/// one message type, for example TeamData, CupTeamData, OwnedFootballerData and FomationData
	/// all use MessageGetUserTeam. ExitGame clears most of these params, but not the Tuto ones.
	/// </summary>
	public static GameStateParam<UserData> UserData = new GameStateParam<UserData>(typeof(Network.MessageGetUser), "UserData");
	public static GameStateParam<List<int>> TotalLoginData = new GameStateParam<List<int>>(typeof(Network.MessageGetUser), "TotalLoginCount");

	public static GameStateParam<TeamData>	CupTeamData = new GameStateParam<TeamData>(typeof(Network.MessageGetUserTeam), "TeamData");

	public static GameStateParam<TeamData>	NightCupTeamData = new GameStateParam<TeamData>(typeof(Network.MessageGetNightCupUserTeam), "TeamData");

	public static GameStateParam<TeamData>	LegendTeamData = new GameStateParam<TeamData>(typeof(Network.MessageGetLegendUserTeam), "TeamData");

	public static GameStateParam<TeamData> RealtimeMatchTeamData = new GameStateParam<TeamData>(typeof(Miladex.Bfb.Network.MessageGetRealtimeMatchUserTeam), "TeamData");

	public static GameStateParam<TeamData> TeamData = new GameStateParam<TeamData>(typeof(Network.MessageGetUserTeam), "TeamData");
	public static GameStateParam<Dictionary<long, OwnedFootballerData>> OwnedFootballerData = new GameStateParam<Dictionary<long, OwnedFootballerData>>(typeof(Network.MessageGetUserTeam), "OwnedFootballers");
	public static GameStateParam<List<int>> FomationData = new GameStateParam<List<int>>(typeof(Network.MessageGetUserTeam), "Formations");
	public static GameStateParam<Dictionary<int, BarcodeFootballerData>> BarcodeFootballerData = new GameStateParam<Dictionary<int, BarcodeFootballerData>>(typeof(Network.MessageGetBarcodeFootballers), "BarcodeFootballers");

	public static GameStateParam<TutorialTeamData> TutoTeamData = new GameStateParam<TutorialTeamData>(typeof(Network.MessageGetTutorialTeam), "TeamData");
	public static GameStateParam<Dictionary<long, TutorialFootballerData>> TutoFootballerData = new GameStateParam<Dictionary<long, TutorialFootballerData>>(typeof(Network.MessageGetTutorialTeam), "OwnedFootballers");
	public static GameStateParam<List<int>> TutoFomationData = new GameStateParam<List<int>>(typeof(Network.MessageGetTutorialTeam), "Formations");

	public static GameStateParam<UniformItemSet> TutoFieldUniformItems = new GameStateParam<UniformItemSet>(typeof(Network.MessageGetTutorialTeam), "field_uniform_items");
	public static GameStateParam<UniformItemSet> TutoKeeperUniformItems = new GameStateParam<UniformItemSet>(typeof(Network.MessageGetTutorialTeam), "keeper_uniform_items");

	public static GameStateParam<Dictionary<int, TrainingTeamState>> TrainingTeamState = new GameStateParam<Dictionary<int, TrainingTeamState>>(typeof(Network.MessageGetTacticalTrainingStates), "States");
	public static GameStateParam<Dictionary<int, LeagueMatchState>> LeagueMatchState = new GameStateParam<Dictionary<int, LeagueMatchState>>(typeof(Network.MessageGetLeagueMatchStats), "States");
	public static GameStateParam<List<LeagueMatchHistory>> LeagueMatchHistory = new GameStateParam<List<LeagueMatchHistory>>(typeof(Network.MessageGetLeagueMatchStats), "Histories");
	public static GameStateParam<Dictionary<int, ItemStack>> ItemStack = new GameStateParam<Dictionary<int, ItemStack>>(typeof(Network.MessageGetUserItemStacks), "ItemStacks");
	public static GameStateParam<CupInfo> CupInfo = new GameStateParam<CupInfo>(typeof(Network.MessageGetCupInfo), "InfoData");
	public static GameStateParam<NightCupInfo> NightCupInfo = new GameStateParam<NightCupInfo>(typeof(Network.MessageGetNightCupInfo), "InfoData");
	public static GameStateParam<LegendInfo> LegendInfo = new GameStateParam<LegendInfo>(typeof(Network.MessageGetLegendInfo), "InfoData");
	public static GameStateParam<Dictionary<int, Miladex.Bfb.Network.CampaignActivity>> CampaignActivities = new GameStateParam<Dictionary<int, Miladex.Bfb.Network.CampaignActivity>>(typeof(Miladex.Bfb.Network.MessageGetCampaignActivitiesEx), "CampaignActivities");

	public static bool IsInGame { get { return execute; } }

    /// <summary>
    /// updateTimer is started and stopped with the session, but frame time is read from
    /// updateDataTimer.
    /// </summary>
    private static Stopwatch				updateTimer					= new Stopwatch();

	private	static StopWatchTimer			updateDataTimer		= new StopWatchTimer();
	/// <summary>
	/// Session time is sampled once per frame by UpdateFrameTime, and prevTime keeps the previous
	/// sample. Every recovery start time is measured on this same clock.
	/// </summary>
	private static TimeSpan					nowTime						= new TimeSpan(0);
	private static TimeSpan					prevTime					= new TimeSpan(0);
	/// <summary>
	/// Set once the clock moves backwards past the network limit. It stays set until StartGame
	/// clears it.
	/// </summary>
	private static bool						timeError					= false;
	/// <summary>
	/// Update raises secUpdateFlag on the first frame whose seconds component differs from the last
	/// check. As a result HealCost credits points about once per second at most.
	/// </summary>
	private static TimeSpan					lastSecCheckTime			= new TimeSpan(0);
	private static bool						secUpdateFlag				= false;

	/// <summary>
	/// Seconds needed to recover one point in each pool, read from game constants in UserDataSetup.
	/// HealCost divides by these values, so they must be non-zero before Update runs.
	/// </summary>
	private static int						recoveryTimeCostTraiing		= 0;
	private static int						recoveryTimeCostMatch		= 0;
	private static int						recoveryTimeCostLegend      = 0;

	/// <summary>
	/// Session-clock instant from which the next point's recovery is counted. CalcCostLastTime may
	/// place it before nowTime to account for time already spent on the server.
	/// </summary>
	private static TimeSpan					startTimeCostTraining		= new TimeSpan(0);
	private static TimeSpan					startTimeCostMatch			= new TimeSpan(0);
	private static TimeSpan					startTimeCostLegend         = new TimeSpan(0);

	/// <summary>
	/// The server time last passed to UpdateServerTime, stored together with the
	/// realtimeSinceStartup value at that moment. GetCurrentTime adds the real time elapsed since
	/// then.
	/// </summary>
	private static DateTime					baseServerTime				= new DateTime();
	private static float					serverProgressTime			= 0.0f;

	/// <summary>
	/// A scene can set this hook to refuse being left. GotoSceneFromMenuBar calls it with the
	/// target and stays on the current scene when it returns false. GotoScene and ExitGame reset it
	/// to null.
	/// </summary>
	public delegate bool CallbackChangeScene(GameScene next);
	public static CallbackChangeScene OnChangeScene { get; set; }

    /// <summary>
    /// Instantiating the prefab runs Awake synchronously, and Awake assigns instance. So the value
    /// returned right afterwards is already set.
    /// </summary>
    public static GameStateManager GetInstance()
    {
        if (instance == null)
        {
            UnityEngine.Object loadObj = Resources.Load(MANAGER_PREFAB);
            UnityEngine.Object.Instantiate(loadObj);
        }

        return instance;
    }

	/// <summary>
	/// Registers local notifications for the current user before the app quits.
	/// </summary>
	public void OnApplicationQuit()
	{
		if (instance != null) {
			GameStateManager.LocalNotificationRegist(UserData.Value);
			Destroy(instance);
		}
	}

	public void OnLevelWasLoaded(int level)
	{
	}

    /// <summary>
    /// A second copy destroys itself, so only the first copy survives. The first copy persists
    /// across level loads and creates the status bar, menu bar and background as its children. It
    /// then hides them and runs ExitGame with force, so all static state starts cleared even though
    /// no game is running.
    /// </summary>
    public void Awake()
    {
        if (instance != null) {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
		instance = this;

		objectStatusBar = (GameStatusBar)UnityEngine.Object.Instantiate(prefabStatusBar);
		DontDestroyOnLoad(objectStatusBar);

		objectMenuBar = (GameMenuBar)UnityEngine.Object.Instantiate(prefabMenuBar);
		DontDestroyOnLoad(objectMenuBar);

		objectBackGround = (GameObject)UnityEngine.Object.Instantiate(prefabBackGround);
		DontDestroyOnLoad(objectBackGround);

		objectStatusBar.gameObject.transform.parent = this.transform;
		objectMenuBar.gameObject.transform.parent = this.transform;
		objectBackGround.gameObject.transform.parent = this.transform;

		GameStateManager.SetUseFullScreen(true);

		ExitGame(true);
    }

	/// <summary>
	/// Only the live singleton destroys the shared bars. A duplicate rejected in Awake leaves them
	/// alone.
	/// </summary>
	public void OnDestroy()
	{
		if (instance == this) {
			Destroy(objectStatusBar);
			Destroy(objectMenuBar);
			Destroy(objectBackGround);
			instance = null;
		}
	}

	/// <summary>
	/// Notifications are registered when the app goes to the background and cancelled when it
	/// returns. Scheduled notifications are therefore removed once the player is back.
	/// </summary>
	public void OnApplicationPause(bool bPause)
	{
		if(bPause)
		{
			LocalNotificationRegist(UserData.Value);
		}
		else
		{
			LocalNotificationCancel(UserData.Value);
		}
	}

	public void OnApplicationFocus(bool bFocus)
	{
		if(bFocus)
		{
			LocalNotificationCancel(UserData.Value);
		}
	}

    /// <summary>
    /// The order of steps matters. The frame clock is sampled first, so the seconds check and
    /// HealCost see the same nowTime. secUpdateFlag is cleared only after HealCost has used it.
    /// </summary>
    public void Update()
    {
        if (!execute) {
            return;
        }

        UpdateFrameTime();

		if (!secUpdateFlag) {
			// Compares only the seconds component, which runs from 0 to 59. Going from 12.4s to
			// 12.9s gives no tick, while 12.9s to 13.0s gives one.
			secUpdateFlag = (lastSecCheckTime.Seconds != nowTime.Seconds);
			if (secUpdateFlag) {
				lastSecCheckTime = nowTime;
			}
		}

		// Once the clock has jumped backwards, an error dialog is shown whenever no modal dialog
		// is open. Its OK button returns to login, and ExitGame then stops Update's work.
		if (timeError) {
            DialogManager dm = DialogManager.Instance;
			if (!dm.IsModal) {
                string userIdText = "-";
                string sessionId = "-";
                if (GameStateManager.UserData.Value != null)
                {
                    userIdText = GameStateManager.UserData.Value.id.ToString();
                }
                if (string.IsNullOrEmpty(Network.NetworkManager.Instance.SessionId) == false)
                {
                    sessionId = Network.NetworkManager.Instance.SessionId;
                }

                string errorMessage = string.Format(TextDataManager.Change("C_NETWORK_MESSGE_FRAME_TIME_ERROR"));

                dm.CallSystemDialog(errorMessage, SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok,
                    delegate(Dialog dialog, int result)
                    {
                        GotoLogin();
                    });
			}
		}

		UpdateHealCost();
		secUpdateFlag = false;
    }

	/// <summary>
	/// Without server-based time this returns the device clock. Otherwise it returns the last
	/// server time plus the real seconds elapsed since it was received. For example, base 10:00:00
	/// received at realtime 100s and read at 130.5s gives 10:00:30.5.
	/// </summary>
	public static DateTime GetCurrentTime()
	{
		if( !IsServerBasedTime ) {
			return System.DateTime.Now;
		}
		else{
			float serverCheckTime = Time.realtimeSinceStartup - serverProgressTime;
			DateTime retTime = baseServerTime + TimeSpan.FromSeconds( ( double )serverCheckTime );
			return retTime;
		}
	}

	/// <summary>
	/// Null or empty input keeps the previous base. DateTime.Parse throws on text it cannot read.
	/// </summary>
	public static void UpdateServerTime(string _time)
	{
		if (!string.IsNullOrEmpty(_time)) {
			baseServerTime = DateTime.Parse(_time);
			serverProgressTime = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// gap is positive only when the timer went backwards, so a forward jump of any size is not
	/// flagged. The check stops once timeError is set, but prevTime keeps following the clock.
	/// </summary>
	private static void UpdateFrameTime()
	{
		nowTime = updateDataTimer.GetElapsed();
		if(!timeError){
			TimeSpan gap = prevTime - nowTime;
			if (gap > Network.NetworkDefine.LIMIT_PREV_FRAME_TIME_GAP) {
				timeError = true;
			}
		}
		prevTime = nowTime;
	}

	/// <summary>
	/// Runs on every executing frame and writes directly into the cached UserData. This keeps each
	/// pool's points, its seconds-to-full value and its start time in step.
	/// </summary>
	private static void UpdateHealCost()
	{
		UserData userData = GameStateManager.UserData.Value;
		HealCost(CostType.Training, recoveryTimeCostTraiing,	userData.max_training_point,	ref userData.training_point,		ref userData.seconds_to_recover_training_point, ref startTimeCostTraining);
		HealCost(CostType.Match,	recoveryTimeCostMatch,		userData.max_match_point,		ref userData.match_point,			ref userData.seconds_to_recover_match_point,    ref startTimeCostMatch);
		HealCost(CostType.Legend,   recoveryTimeCostLegend,     userData.max_legend_point,      ref userData.legend_point,          ref userData.seconds_to_recover_legend_point,   ref startTimeCostLegend);
	}

	/// <summary>
	/// Pools already at or above max are skipped. add is the number of whole intervals since
	/// startTime. On a seconds tick, startTime moves forward by exactly those intervals and keeps
	/// the remainder. Example: with pntsec 180, startTime 0 and nowTime 400s, add is 2, startTime
	/// becomes 360s, and 40s already count toward the next point.
	/// </summary>
	private static void HealCost(CostType type, int pntsec, int max, ref int now, ref int full, ref TimeSpan startTime)
	{
		int dif = max - now;
		if (dif <= 0) return;

		TimeSpan delaTime = nowTime - startTime;
		// The int cast truncates TotalSeconds. A startTime ahead of nowTime gives a negative
		// result, which Math.Max turns into 0.
		int add = (int)delaTime.TotalSeconds / pntsec;
		add = Math.Max(add, 0);

		if (secUpdateFlag) {
			startTime += new TimeSpan(0, 0, (add * pntsec));
			AddCost(type, false, add, pntsec, max, ref now, ref full, ref startTime);
		}
	}

	/// <summary>
	/// Clamps the result at max, but refuses any change that would go below zero and returns false.
	/// With test set to true, it only reports whether the change is possible. full then holds the
	/// seconds until the pool is full. Example: max 10 and now 5 becoming 7, with pntsec 180 and
	/// 40s elapsed, gives full = 3*180 - 40 = 500.
	/// </summary>
	private static bool AddCost(CostType type, bool test, int add, int pntsec, int max, ref int now, ref int full, ref TimeSpan startTime)
	{
		int newdata = now + add;
		if (newdata > max) {
			newdata = max;
		} else if (newdata < 0) {
			return false;
		}

		if (test) return true;

		now = newdata;
		if (now >= max) {
			full = 0;
		} else {
			// When a pool leaves the full state (full was 0), its recovery clock starts now. So
			// spending from 10/10 down to 7 gives full = 3*180 = 540.
			if (full == 0) {
				startTime = nowTime;
			}
			full = (max - now) * pntsec - (int)(nowTime - startTime).TotalSeconds;
		}
		return true;
	}

	/// <summary>
	/// Turns the server's seconds-to-full into a start time on the session clock. Example: max 10,
	/// now 7, pntsec 180 and full 500 give rest = 500 - 540 = -40. startTime is then 40s before
	/// nowTime, matching a point that is 40s into its recovery.
	/// </summary>
	private static void CalcCostLastTime(CostType type, int pntsec, int max, int now, int full, ref TimeSpan startTime)
	{
		int dif = max - now;
		int rest = full - dif * pntsec;
		startTime = nowTime + new TimeSpan(0, 0, rest);
	}

	/// <summary>
	/// StartGame registers this as the setup callback for UserData. The constants are read first
	/// because CalcCostLastTime and AddCost need them. The zero-point AddCost calls then recompute
	/// full from the start time. While the server value is non-zero and the pool is below max, this
	/// gives back the server value, for example 500 in the CalcCostLastTime example.
	/// </summary>
	private static void UserDataSetup(UserData userData)
	{
		recoveryTimeCostTraiing = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("RECOVERY_TIME_TRAINING_POINT").intValue;
		recoveryTimeCostMatch = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("RECOVERY_TIME_MATCH_POINT").intValue;
		recoveryTimeCostLegend = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("RECOVERY_TIME_LEGEND_POINT").intValue;

		UserId = userData.id;
		SetBackgroundImageUser();
		SetInvitedNum(userData.friend_invited_count);
		SetInboxNum(userData.user_box_cnt);

		CalcCostLastTime(CostType.Training, recoveryTimeCostTraiing, userData.max_training_point, userData.training_point, userData.seconds_to_recover_training_point, ref startTimeCostTraining);
		CalcCostLastTime(CostType.Match, recoveryTimeCostMatch, userData.max_match_point, userData.match_point, userData.seconds_to_recover_match_point, ref startTimeCostMatch);
		CalcCostLastTime(CostType.Legend, recoveryTimeCostLegend, userData.max_legend_point, userData.legend_point, userData.seconds_to_recover_legend_point, ref startTimeCostLegend);

		UserDataAddCostTraining(0);
		UserDataAddCostMatch(0);
		UserDataAddCostLegend(0);
	}

	/// <summary>
	/// Replaces the owned-footballer data only while TeamData is loaded. Otherwise the call has no
	/// effect.
	/// </summary>
	public static void OwnedFootballerDataReSetup(Dictionary<long, OwnedFootballerData> footballerData)
	{
		if (TeamData.Value != null) {
			OwnedFootballerData.UpdateData(footballerData);
		}
	}

	/// <summary>
	/// Setup callback for OwnedFootballerData. It reruns TeamData's AfterSetup when team data is
	/// present.
	/// </summary>
	private static void OwnedFootballerDataSetup(Dictionary<long, OwnedFootballerData> footballerData)
	{
		if (TeamData.Value != null) {
			TeamData.Value.AfterSetup();
		}
	}

	/// <summary>
	/// Entries from the previous barcode dictionary that the new one lacks are copied in, so
	/// earlier entries survive a partial refresh. Keys present in both keep the new value.
	/// Afterwards AfterSetup is rerun on each owned footballer.
	/// </summary>
	private static void BarcodeFootballerDataSetup(Dictionary<int, BarcodeFootballerData> footballerData)
	{
		if (BarcodeFootballerData.PrevValue != null) {
			foreach (KeyValuePair<int, BarcodeFootballerData> pair in BarcodeFootballerData.PrevValue) {
				if (!footballerData.ContainsKey(pair.Key)) {
					footballerData.Add(pair.Key, pair.Value);
				}
			}
		}
		if (OwnedFootballerData.Value != null) {
			foreach (OwnedFootballerData data in OwnedFootballerData.Value.Values) {
				data.AfterSetup();
			}
		}
	}

	/// <summary>
	/// These three return false when no manager exists. Otherwise they forward to AddCost with the
	/// pool's own fields, so passing test true checks a spend without applying it. For example,
	/// UserDataAddCostMatch(-1, true) is false when match_point is 0.
	/// </summary>
	public static bool UserDataAddCostTraining(int add, bool test=false)
	{
		if (!IsExistInstance) return false;

		UserData user = UserData.Value;
		return AddCost(CostType.Training, test, add, recoveryTimeCostTraiing, user.max_training_point, ref user.training_point, ref user.seconds_to_recover_training_point, ref startTimeCostTraining);
	}

	public static bool UserDataAddCostMatch(int add, bool test=false)
	{
		if (!IsExistInstance) return false;

		UserData user = UserData.Value;
		return AddCost(CostType.Match, test, add, recoveryTimeCostMatch, user.max_match_point, ref user.match_point, ref user.seconds_to_recover_match_point, ref startTimeCostMatch);
	}
	public static bool UserDataAddCostLegend( int add, bool test=false )
	{
		if (!IsExistInstance) return false;

		UserData user = UserData.Value;
		return AddCost(CostType.Legend, test, add, recoveryTimeCostLegend, user.max_legend_point, ref user.legend_point, ref user.seconds_to_recover_legend_point, ref startTimeCostLegend);
	}

	/// <summary>
	/// Game points are clamped at the MAX_GAME_POINT constant. A change that would go below zero is
	/// rejected and leaves the value unchanged.
	/// </summary>
	public static bool UserDataAddGamePoint(long add)
	{
		if (!IsExistInstance) return false;

		UserData user = UserData.Value;
		long max = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("MAX_GAME_POINT").longValue;
		long now = user.game_point;
		long newdata = now + add;
		if (newdata > max) {
			newdata = max;
		} else if (newdata < 0) {
			return false;
		}

		user.game_point = newdata;
		return true;
	}

	/// <summary>
	/// Adds supporters toward the next club level. After the tutorial, a non-zero
	/// SUPPORTERS_POINT_CAMPAIGN constant scales the gain by its ratio and truncates the result, so
	/// 10 at 1.5 gives 15. The total is capped at the current level's supporter_cnt. The method
	/// returns true only when that cap is reached and the level is below LevelMax. Once IsUpdate is
	/// true, this method never resets it.
	/// </summary>
	public static bool UserDataAddSuppoerter(int add)
	{
		if (!IsExistInstance) return false;

		UserData user = UserData.Value;
		int level				= user.level;

		int max					= DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>.Instance.LevelMax;
		
		int real_add = add;
		
		if( GameStateManager.UserData.Value.IsCompletedTutorial() ){
			if ( DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("SUPPORTERS_POINT_CAMPAIGN").intValue != 0 ) {
				float maxValue = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("SUPPORTERS_POINT_CAMPAIGN_RATIO").floatValue;
				real_add =(int)(add * maxValue);
			}
		}

		int now					= user.clubLevelData.supporter_cnt;
		int newdata				= user.level_supporter_cnt + real_add;

		bool flag				= false;
		if (newdata >= now) {
			newdata				= now;
			flag				= (level < max);
		}
		if (!UserData.IsUpdate) {
			UserData.IsUpdate	= (user.level_supporter_cnt != newdata);
		}
		user.level_supporter_cnt = newdata;
		return flag;
	}

	/// <summary>
	/// The base value is returned unchanged during the tutorial, outside an experience campaign, or
	/// when no schedule is found. Otherwise the base is multiplied by the schedule's target_id, so
	/// base 50 with target_id 2 gives 100.
	/// </summary>
	private static int GetExperienceAddPoint(int basePoint)
	{
		int point = basePoint;

		if (GameStateManager.UserData.Value.IsCompletedTutorial()) {
			DateTime currentTime = GameStateManager.GetCurrentTime();

			if (CampaginSchedulesDataManager.IsExpDouble(currentTime)) {
				int campaignType = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAMPAIGN_TYPE_EXP_UP").intValue;
				CampaginSchedulesData campaignData = CampaginSchedulesDataManager.GetSchduleData(currentTime, campaignType);

				if (campaignData != null) {
					point = basePoint * campaignData.target_id;
				}
			}
		}

		return point;
	}

	/// <summary>
	/// Uses the same capping rule as supporters: level_experience stops at the current level's
	/// experience threshold. A true result means the threshold was reached while the level is below
	/// levelMax. The dictionary index throws for an unknown id.
	/// </summary>
	public static bool OwnedFootballerDataAddExperience(long idnt, int addPoint)
	{
		if (!IsExistInstance) return false;

		OwnedFootballerData playerData = OwnedFootballerData.Value[idnt];

		playerData.AfterSetup();

		int level               = playerData.level;
		FootballerLevelData ld  = playerData.levelData;
		int max					= playerData.levelMax;

		int now					= ld.experience;
		int newdata				= playerData.level_experience + addPoint;
		bool flag				= false;
		if (newdata >= now) {
			newdata				= now;
			flag				= (level < max);
		}
		if (!OwnedFootballerData.IsUpdate) {
			OwnedFootballerData.IsUpdate	= (playerData.level_experience != newdata);
		}
		playerData.level_experience = newdata;
		return flag;
	}

	/// <summary>
	/// A linear scan that returns the first footballer matching both type and id, or null.
	/// </summary>
	public static OwnedFootballerData SearchOwnedFootballerData(OwnedFootballerType _type, long playerId)
	{
		if (!IsExistInstance) return null;
		if (OwnedFootballerData.Value == null) return null;

		foreach (OwnedFootballerData data in OwnedFootballerData.Value.Values) {
			if (data.footballer_type != _type) {
				continue;
			}
			if (data.footballer_id != playerId) {
				continue;
			}
			return data;
		}
		return null;
	}

	/// <summary>
	/// The campaign multiplier is applied once, and that same amount then goes to every owned
	/// footballer. The result is true when any footballer reached its level threshold.
	/// </summary>
	public static bool OwnedFootballerDataAddExperienceAll(int add)
	{
		if (!IsExistInstance) return false;
		int point = GetExperienceAddPoint(add);

		bool flag		= false;
		foreach (long key in OwnedFootballerData.Value.Keys) {
			flag		|= OwnedFootballerDataAddExperience(key, point);
		}
		return flag;
	}

	/// <summary>
	/// Returns the first owned footballer whose barcode code equals the given string. Footballers
	/// without barcode data are skipped.
	/// </summary>
	public static OwnedFootballerData OwnedFootballerDataSearchBarcode(string code)
	{
		if (!IsExistInstance) return null;

		foreach (OwnedFootballerData data in OwnedFootballerData.Value.Values) {
			if (data.barcodeData == null) {
				continue;
			}
			if (data.barcodeData.code != code) {
				continue;
			}
			return data;
		}
		return null;
	}

    /// <summary>
    /// Negative counts subtract. An absent item is added only for a positive count. A stack that
    /// drops to zero or below is removed, so holding 3 and adding -5 removes the entry instead of
    /// keeping -2.
    /// </summary>
    public static void IncItemStack(int itemId,int count=1)
	{
		if (!IsExistInstance) return;

		Dictionary<int, ItemStack> stacks = ItemStack.Value;
		if (stacks.ContainsKey(itemId) == false) {
			if (count > 0) {
                stacks.Add(itemId, new ItemStack(itemId, count));
			}
		} else {
			ItemStack itemStack = stacks[itemId];
			itemStack.cnt += count;
			if (itemStack.cnt <= 0) {
				stacks.Remove(itemId);
			}
		}
	}

    public static void DecItemStack(int itemId,int count=1)
	{
		if (!IsExistInstance) return;
		IncItemStack(itemId, -count);
	}

    /// <summary>
    /// Items that are not present count as 0.
    /// </summary>
    public static int HaveItemStack(int itemId)
    {
        if (!IsExistInstance) return 0;

        Dictionary<int, ItemStack> stacks = ItemStack.Value;
        if (stacks.ContainsKey(itemId) == false)
        {
            return 0;
        }
        
        return stacks[itemId].cnt;
    }

	/// <summary>
	/// Runs at login. It sets the session ids and the server time base and restarts the frame
	/// clocks. ResetOnSetup runs before each handler is added, so each handler is registered once
	/// per session. It then resets per-session flags and starts the loading chain with
	/// TotalLoginData and UserData. Only the UserData request carries the finish callback that
	/// continues to the team data.
	/// </summary>
	public static void StartGame(string sessionId, int domainId, int userId, DateTime serverTime, LoginBonus bonusData = null, int blackListType = 0)
	{
		GameStateManager gsm = GameStateManager.GetInstance();
		if (execute) return;

		DomainId	= domainId;
		UserId		= userId;
		Network.NetworkManager.Instance.StartSession(sessionId);		//set domain dependent url
		UpdateServerTime(serverTime.ToString());
		// With device time, this delta is the offset between the local clock and the server. With
		// server-based time, the base that was just set makes it close to zero.
		TimeSpan delta = GetCurrentTime() - serverTime;
		Network.NetworkManager.Instance.StartServerTimeCheck( delta );
		BonusData = bonusData;
		BlackListType = blackListType;
		
		// secUpdateFlag starts true so the first executing frame can credit points. prevTime and
		// timeError are reset before sampling so that a previous session cannot trip the backwards
		// check.
		secUpdateFlag			= true;
		updateTimer.Reset();
		updateTimer.Start();
		updateDataTimer.Reset();
		updateDataTimer.Start();
		prevTime				= new TimeSpan(0);
		timeError				= false;
		UpdateFrameTime();
		lastSecCheckTime		= nowTime;

		UserData.ResetOnSetup();
		UserData.OnSetup += new GameStateParam<UserData>.CallbackSetup(UserDataSetup);
		OwnedFootballerData.ResetOnSetup();
		OwnedFootballerData.OnSetup += new GameStateParam<Dictionary<long, OwnedFootballerData>>.CallbackSetup(OwnedFootballerDataSetup);
		BarcodeFootballerData.ResetOnSetup();
		BarcodeFootballerData.OnSetup += new GameStateParam<Dictionary<int, BarcodeFootballerData>>.CallbackSetup(BarcodeFootballerDataSetup);

		StartGameEtc();

		if (!SaveDataManager.Data.makeUserData) {
			SaveDataManager.Data.makeUserData = true;
			SaveDataManager.Save();
		}

		TotalLoginData.GetServer(
			new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
			null,
			false
		);
		UserData.GetServer(
			new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
			new GameStateParamManager.CallbackFinish(StartGameGetCallbackNextTeam),
			false
		);
	}
	/// <summary>
	/// Per-session flags go back to false, and the shop jump target defaults to GameScene.Kind.
	/// CUP_REGULATION_INBOX_CHECK_STRICT is applied only when that constant exists. Challenge
	/// guidance starts at LOGIN_BONUS, and the other scenes' cached state is cleaned.
	/// </summary>
	private static void StartGameEtc()
	{
		IsJumpInvite		= false;
		IsJumpItemEmblem	= false;
		IsFirstBonus		= false;
		IsCheckMemory		= false;
        IsCheckCampaign     = false;
		SceneJumpToShop		= GameScene.Kind;
		IsCheckTopWebView	= false;
		IsStartGame			= false;
		IsGetUserBoxCheckItems	= false;
		GameConstantData checkStrict = DataBase.ManagerBase<GameConstantDataManager , GameConstantData >.Get("CUP_REGULATION_INBOX_CHECK_STRICT");
		if( checkStrict != null ){
			IsCupRegulationInboxCheckStrict = ( ( checkStrict.intValue == 0 ) ? false : true );
		}

		RequestChallengeGuidance = ChallengeGuidanceId.NONE;
		InitializeChallengeGuidanceId();

		GameResult.ResetThemAll();
		MinigameMain.Clean();
		SelfTrainingScene.Clean();
		ShopScene.Clean();
		ShopScene.OnStartGame(DomainId);
	}
    /// <summary>
    /// Stops if loading failed. A user who has started the main tutorial but not finished it, and
    /// has no short-tutorial progress, goes down the restart path. That path reloads the user and
    /// rejoins the chain at TeamData. Otherwise a tutorial2 status not yet shown is marked as shown
    /// and saved before TeamData is fetched, and connection errors during that save resend it.
    /// </summary>
    private static void StartGameGetCallbackNextTeam(bool isSuccessAll){
		if (!isSuccessAll){
			return;
		}

		UserData _user = UserData.Value;
		LocalNotificationInitialize(_user);

		if (!_user.IsCompletedTutorial()){
			TutorialState tut = UserData.Value.GetTutorial();
			ShortTutorialState shortTut = UserData.Value.GetShortTutorial();

			if (tut > 0 && shortTut == 0){
				Network.MessageRestartTutorial m = new Network.MessageRestartTutorial(CallbackMessageRestartTutorial);
				m.Send();

				return;
			}
		}

		if (_user.tutorial2.effect_status != _user.tutorial2.status) {
			_user.tutorial2.effect_status = _user.tutorial2.status;
			new Network.MessageSaveUser(
				delegate (Network.Message _msg) {
					if (_msg.IsSuccess) {
						GameStateManager.TeamData.GetServer(
							new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
							new GameStateParamManager.CallbackFinish(StartGameGetCallbackNextOwnedFootballerData),
							false
						);
						return true;
					}
					return false;
				},
				_user,
				delegate (Network.Message _msg, Network.ErrorType _error, Network.StatusCode _status) {
					if (_error == Network.ErrorType.Connect) {
						_msg.Send();
						return true;
					}
					return false;
				}
				).Send();
		} else {
			GameStateManager.TeamData.GetServer(
				new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
				new GameStateParamManager.CallbackFinish(StartGameGetCallbackNextOwnedFootballerData),
				false
			);
		}
	}

	/// <summary>
	/// After a successful restart, the user is fetched again so the cached UserData reflects the
	/// restart before the team is loaded.
	/// </summary>
	private static bool CallbackMessageRestartTutorial(Network.Message message){
		if(!message.IsSuccess){
			return false;
		}
        Network.MessageGetUser message2 = new Network.MessageGetUser(CallbackUserDataReload);
        message2.Send();
		return true;
	}

	private static bool CallbackUserDataReload(Network.Message message){
		Network.MessageGetUser _message = (Network.MessageGetUser)message;
		if(!message.IsSuccess)
		{
			return false;
		}

		GameStateManager.UserData.UpdateData( _message.UserData );
		TeamData.GetServer(
			new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
			new GameStateParamManager.CallbackFinish(StartGameGetCallbackNextOwnedFootballerData),
			false
		);
		return true;
	}

    /// <summary>
    /// Owned footballers and formations are requested together. Only the formation request carries
    /// the continuation.
    /// </summary>
    private static void StartGameGetCallbackNextOwnedFootballerData(bool isSuccessAll){
		if (!isSuccessAll) {
			return;
		}
		OwnedFootballerData.GetServer(
			new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
			null,
			false
		);
		FomationData.GetServer(
			new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
			new GameStateParamManager.CallbackFinish(StartGameGetCallbackNextBarcode),
			false
		);
	}

	/// <summary>
	/// While a short tutorial is running with progress at most MAX, the tutorial team data is
	/// loaded after the barcodes. Otherwise the chain goes straight to the training state.
	/// </summary>
	private static void StartGameGetCallbackNextBarcode(bool isSuccessAll)
	{
		if (!isSuccessAll) return;

		ShortTutorialState short_progress = UserData.Value.GetShortTutorial();
		if (ShortTutorialManager.IsExec() && short_progress <= ShortTutorialState.MAX) {
			BarcodeFootballerData.GetServer(
				new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
				new GameStateParamManager.CallbackFinish(StartGameGetCallbackNextTutorialTeam),
				false
			);
		} else {
			BarcodeFootballerData.GetServer(
				new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
				new GameStateParamManager.CallbackFinish(StartGameGetCallbackNextTraining),
				false
			);
		}
	}

	private static void StartGameGetCallbackNextTutorialTeam(bool isSuccessAll)
	{
		if (!isSuccessAll) return;
		TutoTeamData.GetServer(
			new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
			new GameStateParamManager.CallbackFinish(StartGameGetCallbackNextTutorialOwnedFootballerData),
			false
		);
	}

    /// <summary>
    /// Four tutorial data sets are requested. Only the last one, the keeper uniform, carries the
    /// continuation to training.
    /// </summary>
    private static void StartGameGetCallbackNextTutorialOwnedFootballerData(bool isSuccessAll){
		if (!isSuccessAll){
			return;
		}
		TutoFootballerData.GetServer(
			new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
			null,
			false
		);
		TutoFomationData.GetServer(
			new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
			null,
			false
		);

		TutoFieldUniformItems.GetServer(
			new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
			null,
			false
		);
		TutoKeeperUniformItems.GetServer(
			new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
			new GameStateParamManager.CallbackFinish(StartGameGetCallbackNextTraining),
			false
		);
	}

    private static void StartGameGetCallbackNextTraining(bool isSuccessAll){
		if (!isSuccessAll){
			return;
		}
		TrainingTeamState.GetServer(
	        new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
			new GameStateParamManager.CallbackFinish(StartGameGetCallbackNextLeague),
			false
		);
    }

    private static void StartGameGetCallbackNextLeague(bool isSuccessAll){
		if (!isSuccessAll) {
			return;
		}
		LeagueMatchState.GetServer(
	        new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
			null,
			false
		);
		LeagueMatchHistory.GetServer(
	        new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
			new GameStateParamManager.CallbackFinish(StartGameGetCallbackNextNightCupInfo),
			false
		);
    }

    private static void StartGameGetCallbackNextNightCupInfo(bool isSuccessAll){
        if (!isSuccessAll) {
			return;
		}
		NightCupInfo.GetServer(
	        new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
			new GameStateParamManager.CallbackFinish(StartGameGetCallbackNextCupInfo),
			false
		);
	}

	private static void StartGameGetCallbackNextCupInfo(bool isSuccessAll){
		if (!isSuccessAll) {
			return;
		}
		CupInfo.GetServer(
	        new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
			new GameStateParamManager.CallbackFinish(StartGameGetCallbackNextCupTeam),
			false
		);
	}

	/// <summary>
	/// _CupTeamData is cleared first, so IsCupDeckSignUp is false unless a registration-enabled cup
	/// has a team. When there is a cup number, that cup's team is requested and the chain continues
	/// only when the reply succeeds. Without a cup number the chain moves on at once.
	/// </summary>
	private static void StartGameGetCallbackNextCupTeam(bool isSuccessAll){
		if (!isSuccessAll){
			return;
		}
		_CupTeamData = null;
		int cupNumber = GetCupDeckCupNumber();
		if( cupNumber > 0 ){
			Network.MessageGetUserTeam message6 = new Network.MessageGetUserTeam(
				delegate (Network.Message _msg){
					if(_msg.IsSuccess)
					{
						Network.MessageGetUserTeam message4 = (Network.MessageGetUserTeam)_msg;
						_CupTeamData = message4.TeamData;
						StartGameGetCallBackNextLegendInfo(true);
						return true;
					}
					else{
						return false;
					}
				},
				0,
				cupNumber,
				null
			);
			message6.Send();
		}
		else{
			StartGameGetCallBackNextLegendInfo(true);
		}
	}

	private static void StartGameGetCallBackNextLegendInfo(bool isSuccessAll){
		if (!isSuccessAll) {
			return;
		}
		LegendInfo.GetServer(
	        new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
			new GameStateParamManager.CallbackFinish(StartGameGetCallbackNextItem),
			false
		);
	}

	/// <summary>
	/// When the OPTION_ENABLE_SERIAL constant exists and is non-zero, campaign activities are
	/// loaded between the items and the trade info. Otherwise that step is skipped.
	/// </summary>
	private static void StartGameGetCallbackNextItem(bool isSuccessAll){
		if (!isSuccessAll) {
			return;
		}

		GameStateParamManager.CallbackFinish finishCallBack = StartGameGetCallbackTradeInfo;
		GameConstantData variable = DataBase.ManagerBase<GameConstantDataManager , GameConstantData>.Get("OPTION_ENABLE_SERIAL");
		if( ( variable != null ) && ( variable.intValue != 0 ) ){
			finishCallBack = StartGameGetCallbackNextCampaignActivities;
		}

		ItemStack.GetServer(
	        new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
			finishCallBack,
			false
		);
	}

	private static void StartGameGetCallbackNextCampaignActivities(bool isSuccessAll){
		if (!isSuccessAll) {
			return;
		}
		CampaignActivities.GetServer(
	        new Network.Message.CallbackErrorDialog(StartGameGetCallbackErrorDialog),
			new GameStateParamManager.CallbackFinish(StartGameGetCallbackTradeInfo),
			false
		);
	}

	/// <summary>
	/// The trade icon on the menu bar follows the server's answer, and then receipt handling
	/// starts. A failed reply stops the chain.
	/// </summary>
	private static void StartGameGetCallbackTradeInfo(bool isSuccessAll){
		if (!isSuccessAll) {
			return;
		}
		(new Network.MessageTradeNotify(
			delegate (Network.Message message) {
				if (message.IsSuccess) {
					Network.MessageTradeNotify _msg = (Network.MessageTradeNotify)message;
					if (_msg.IsTradeIcon()) {
						SetTradeIcon(true);
					} else {
						SetTradeIcon(false);
					}
					StartGameSendReceipt(true);
					return true;
				}
				return false;
			},0)).Send();
	}

	// レシート送信
	private static void StartGameSendReceipt(bool isSuccessAll)
	{
		if (!isSuccessAll) return;

		StartGameSendReceiptCallback(null);
	}

	/// <summary>
	/// Both the first call, with null, and the reply to a resent receipt arrive here. A saved
	/// receipt is resent while EnabledProperPaymentTransaction is false. Because the message's
	/// callback is this same method, it loops until the saved fields are cleared. Once no signature
	/// is saved, the chain moves on to the agreement check. On success, the money is applied only
	/// when the reply's user id matches the current user.
	/// </summary>
	private static bool StartGameSendReceiptCallback(Network.Message message)
	{
		bool	flag2 = false;
		if (message == null) {
			flag2 = true;
		} else if (!EnabledProperPaymentTransaction) {
			MessagePurchaseShopBFBPointStateAndroid messageAndroid = (MessagePurchaseShopBFBPointStateAndroid) message;
			if (message.IsSuccess) {
				flag2	= true;
				
				UserData user = UserData.Value;
				if (user.id == messageAndroid.UserID) {
					user.money = messageAndroid.Money;
					user.AfterSetup();
				}

				SaveDataManager.Data.purchase_user_id = 0;
				SaveDataManager.Data.shop_signature = null;
				SaveDataManager.Data.shop_package_name = null;
				SaveDataManager.Data.shop_order_id = null;
				SaveDataManager.Data.shop_product_id = null;
				SaveDataManager.Data.shop_developer_payload = null;
				SaveDataManager.Data.shop_purchase_time = null;
				SaveDataManager.Data.shop_purchase_state = null;
				SaveDataManager.Data.shop_purchase_token = null;
				SaveDataManager.Save();

				FoxPlugin.sendLtv(642);
			} else {
				// A failed resend asks whether to retry, and CallbackAndroidPurchase handles the
				// answer.
				DialogManager.Instance.CallAppliDialog(
					TextDataManager.Change("C_ANDROID_BFB_POINT_RETRY_CONFIRM"),
					SystemDialog.AppearanceType.Confirm,
					SystemDialog.ButtonType.YesNo,
					CallbackAndroidPurchase
				);
			}
		}

		if (flag2) {
			if (SaveDataManager.Data.shop_signature != null) {
				if (!EnabledProperPaymentTransaction) {
					MessagePurchaseShopBFBPointStateAndroid message2 = new MessagePurchaseShopBFBPointStateAndroid(
						StartGameSendReceiptCallback,
						new MessagePurchaseShopBFBPointStateAndroid.SendParameter() {
							user_id = SaveDataManager.Data.purchase_user_id,
							signature = SaveDataManager.Data.shop_signature,
							package_name = SaveDataManager.Data.shop_package_name,
							order_id = SaveDataManager.Data.shop_order_id,
							product_id = SaveDataManager.Data.shop_product_id,
							developer_payload = SaveDataManager.Data.shop_developer_payload,
							purchase_time = SaveDataManager.Data.shop_purchase_time,
							purchase_state = SaveDataManager.Data.shop_purchase_state,
							purchase_token = SaveDataManager.Data.shop_purchase_token
						}
					);
					message2.Send();
				}
			} else {
				StartGameConfirmAgreement(true);
			}
		}

		return flag2;
	}

    /// <summary>
    /// A user who has not accepted the agreement is shown the policy screen.
    /// gameStartFromUserPolicy resumes the chain later.
    /// </summary>
    private static void StartGameConfirmAgreement(bool isSuccessAll)
    {
        if (!isSuccessAll)
        {
            return;
        }

        if (UserData.Value.use_agreement == 0)
        {
            LoginScene.ShowUserPolicy();
        } else {
            StartGameGetCallbackNextFinish(true);
        }
    }

	/// <summary>
	/// Yes retries from the start of receipt handling. No asks for a final confirmation.
	/// </summary>
	public static void CallbackAndroidPurchase(Dialog _dialog, int _result)
	{
		if (_result == DIALOG_RESULT_YES) {
			StartGameSendReceiptCallback(null);

		} else if (_result == DIALOG_RESULT_NO) {
			DialogManager.Instance.CallAppliDialog(
				TextDataManager.Change("C_ANDROID_BFB_POINT_RETRY_LAST_CONFIRM"),
				SystemDialog.AppearanceType.Confirm,
				SystemDialog.ButtonType.YesNo,
				CallbackAndroidLastConfirm);
		}
	}

	/// <summary>
	/// Yes discards the saved receipt and continues without it. No goes back and tries to send it
	/// again.
	/// </summary>
	public static void CallbackAndroidLastConfirm(Dialog _dialog, int _result)
	{
		if (_result == DIALOG_RESULT_YES) {
			SaveDataManager.Data.purchase_user_id = 0;
			SaveDataManager.Data.shop_signature = null;
			SaveDataManager.Data.shop_package_name = null;
			SaveDataManager.Data.shop_order_id = null;
			SaveDataManager.Data.shop_product_id = null;
			SaveDataManager.Data.shop_developer_payload = null;
			SaveDataManager.Data.shop_purchase_time = null;
			SaveDataManager.Data.shop_purchase_state = null;
			SaveDataManager.Data.shop_purchase_token = null;
			SaveDataManager.Save();
			StartGameSendReceiptCallback(null);

		} else if (_result == DIALOG_RESULT_NO) {
			StartGameSendReceiptCallback(null);
		}
	}

	/// <summary>
	/// 利用規約でOKしたときの処理
	/// </summary>
	public static void gameStartFromUserPolicy()
	{
		StartGameGetCallbackNextFinish(true);
	}

    /// <summary>
    /// This is the last loading step. Uniforms are built and all scene fields are set to Top. For
    /// users who have not completed the tutorial, a first-login gift built from game constants
    /// replaces BonusData and menu bar scrolling is disabled. The login-bonus item manager is
    /// destroyed afterwards, so MakeItemList has to run before that. GotoScene loads Top, and
    /// setting execute lets Update start its work.
    /// </summary>
    private static void StartGameGetCallbackNextFinish(bool isSuccessAll){
		if (!isSuccessAll){
			return;
		}

		instance.UpdateUserUniform();

		nextScene = prevScene = scene = GameScene.Top;
		ResetMenuBarInitScroll();

        Sound.PlayBgm(DEFAULT_BGM_PLAY);

        objectStatusBar.SetDomainIcon();

		//初回プレゼント
        if (!UserData.Value.IsCompletedTutorial())
		{
			LoginBonus first = new LoginBonus();
			first.isBonus = true;
			first.friendPoint = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("LOGIN_BONUS_FRIEND_POINT").intValue;
            int firstId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("LOGIN_BONUS_FIRST_ID").intValue;
            LoginBonusItemData[] items = LoginBonusItemDataManager.MakeItemList(firstId);
			if (items != null) {
				for (int idx=0; idx<items.Length; idx++) {
					LoginBonusItem item = new LoginBonusItem();
					item.item_id = items[idx].item_id;
					item.footballer_id = items[idx].footballer_id;
					item.cnt = items[idx].cnt;
					first.data.Add(item);
				}
			}
			BonusData = first;
			IsFirstBonus = true;
            SetEnableScrollMenuBar(false);
		}

		//ログインボーナスデータの破棄
		if (LoginBonusItemDataManager.IsExistInstance)
		{
			LoginBonusItemDataManager.Instance.Reset();
			Destroy(LoginBonusItemDataManager.Instance.gameObject);
		}

		FennoDor.CaptureCustomValueTransition(FennoDor.CustomValueType.DIV_NUMBER, getUserDivisionNumber());

		GotoScene();
		execute = true;
	}

	/// <summary>
	/// Only connection errors are handled here, by returning to login. Other errors return false to
	/// the caller.
	/// </summary>
	private static bool StartGameGetCallbackErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status)
	{
		if (error == Network.ErrorType.Connect) {
			GotoLogin();
			return true;
		}
		return false;
	}

    /// <summary>
    /// Without force, this does nothing unless a game is running. It stops the clocks and drops the
    /// scene hook and delivered data. Setup callbacks are removed before the cached data is
    /// cleared. Game objects and other scenes are cleaned, app dialogs are closed, and the network
    /// session ends.
    /// </summary>
    public static void ExitGame(bool force=false)
    {
		GameStateManager gsm = GameStateManager.GetInstance();
        if (!execute && !force) return;

		execute = false;
		updateTimer.Stop();
		updateDataTimer.Stop();
		OnChangeScene = null;
		SceneDeliveryData = null;
		nextDeliveryData = null;
		GameStateParamManager.ClearFinish();

		UserData.ResetOnSetup();
		OwnedFootballerData.ResetOnSetup();
		BarcodeFootballerData.ResetOnSetup();

		UserData.ClearData();
		TotalLoginData.ClearData();
		CupTeamData.ClearData();

		TeamData.ClearData();
		OwnedFootballerData.ClearData();
		FomationData.ClearData();
		BarcodeFootballerData.ClearData();
		TrainingTeamState.ClearData();
		LeagueMatchState.ClearData();
		LeagueMatchHistory.ClearData();
		ItemStack.ClearData();
        CupInfo.ClearData();
        NightCupInfo.ClearData();
        NightCupTeamData.ClearData();

        LegendInfo.ClearData();
        LegendTeamData.ClearData();

		CampaignActivities.ClearData();
        
		RealtimeMatchTeamData.ClearData();

		ExitGameEtc();

		DialogManager.Instance.DestroyAppliDialog();
		Network.NetworkManager.Instance.EndServerTimeCheck();
		Network.NetworkManager.Instance.EndSession();
		UserId = 0;
	}

	/// <summary>
	/// Destroys the match object and the finish patterns found in the scene and resets every team.
	/// It then cleans the static state held by other scenes.
	/// </summary>
	private static void ExitGameEtc()
	{
		TheGame game = FindObjectOfType(typeof(TheGame)) as TheGame;
        if (game != null) {
            Destroy(game.gameObject);
		}
        Team[] teams = FindObjectsOfType(typeof(Team)) as Team[];
        foreach (Team team in teams) {
            team.ResetTeamAndPlayers();
		}
		FinishPattern[] finishs = FindObjectsOfType(typeof(FinishPattern)) as FinishPattern[];
		foreach (FinishPattern c in finishs) {
			Destroy(c.gameObject);
		}

		MinigameMain.Clean();
		SelfTrainingScene.Clean();
		ShopScene.Clean();
		ShopScene.OnExitGame();
	}

    /// <summary>
    /// The login scene is loaded only when it is not already the current level.
    /// </summary>
    public static void GotoLogin()
    {
		GameStateManager gsm = GameStateManager.GetInstance();
        ExitGame();
        if (Application.loadedLevelName != LOGIN_SCENE) {
            LoadLevelAndEffect(LOGIN_SCENE);
        }
    }

    /// <summary>
    /// true means full screen: the status bar, menu bar and background are all hidden. false shows
    /// all three.
    /// </summary>
    public static void SetUseFullScreen(bool use)
    {
		GameStateManager gsm = GameStateManager.GetInstance();
        DeactivateChildren(objectStatusBar.gameObject, !use);
        DeactivateChildren(objectMenuBar.gameObject, !use);
        objectStatusBar.gameObject.SetActiveRecursively(!use);
        objectMenuBar.gameObject.SetActiveRecursively(!use);
		SetBackgroundVisible(!use);
    }

	/// <summary>
	/// Applies SetUseFullScreen, then hides the menu bar whatever the value of use.
	/// </summary>
	public static void SetScreenForRepresentationGame(bool use)
	{
		GameStateManager gsm = GameStateManager.GetInstance();
        SetUseFullScreen(use);   
        DeactivateChildren(objectMenuBar.gameObject, false);
        objectMenuBar.gameObject.SetActiveRecursively(false);
	}

    public static void SetGameBarVisible(bool isVisibleStatusBar, bool isVisibleMenuBar)
    {
		GameStateManager gsm = GameStateManager.GetInstance();
        DeactivateChildren(objectStatusBar.gameObject, isVisibleStatusBar);
        objectStatusBar.gameObject.SetActiveRecursively(isVisibleStatusBar);
        DeactivateChildren(objectMenuBar.gameObject, isVisibleMenuBar);
        objectMenuBar.gameObject.SetActiveRecursively(isVisibleMenuBar);
    }

	public static void SetBackgroundVisible(bool visible)
	{
		GameStateManager gsm = GameStateManager.GetInstance();
        DeactivateChildren(objectBackGround.gameObject, visible);
        objectBackGround.gameObject.SetActiveRecursively(visible);
	}

	/// <summary>
	/// Replaces the background texture with the one ClubLevelData loads for this id.
	/// SetBackgroundImageGrid passes 0, and SetBackgroundImageUser passes the club level's
	/// background id.
	/// </summary>
	public static void SetBackgroundImage(int idnt)
	{
		GameStateManager gsm = GameStateManager.GetInstance();
		objectBackGround.renderer.material.mainTexture = ClubLevelData.LoadBackground(idnt);
	}

	public static void SetBackgroundImageUser()
	{
		GameStateManager gsm = GameStateManager.GetInstance();
		SetBackgroundImage(UserData.Value.clubLevelData.background_id);
	}

	public static void SetBackgroundImageGrid()
	{
		GameStateManager gsm = GameStateManager.GetInstance();
		SetBackgroundImage(0);
	}

	/// <summary>
	/// Starts the dialog chain on the top screen. When a bonus exists, the bonus dialogs come
	/// first. Otherwise campaign info or tutorial2 starts if available, and only when neither
	/// starts does the chain continue with the black-list dialog. Without BonusData nothing
	/// happens.
	/// </summary>
	public static void StartLoginBonusDialog()
	{
		bonusDialogCnt = 0;
		if (BonusData != null) {
			if (BonusData.isBonus) {
				DialogManager.Instance.ForceOffset = Vector3.zero;
				OpenLoginBonusDialog();
			} else {
				ClearLoginBonusDialog();
				if (!StartShowCampaignInfo() && !CheckTutorial2()) {
					StartBlackListDialog();
				}
			}
		}
	}

	/// <summary>
	/// Each OK press calls this method again with the next counter value. With friendPoint 5 and
	/// two items, count 0 shows the friend points, counts 1 and 2 show items 0 and 1, and count 3
	/// is past the list. At that point the bonus is cleared and the chain moves on. Without friend
	/// points, the counter indexes the items directly.
	/// </summary>
	public static void OpenLoginBonusDialog()
	{
		if (BonusData == null) return;

		if (bonusDialogCnt == 0 && BonusData.friendPoint > 0) {
			string message = string.Format(TextDataManager.Change("C_LOGINBONUS_GET_FRIEND_POINT"), BonusData.friendPoint);
			DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, CallBackDialogLoginBonus);
		} else {
			int idx = bonusDialogCnt;
			if (BonusData.friendPoint > 0) {
				idx--;
			}
			if (BonusData.data != null) {
				if (BonusData.data.Count > idx) {
					LoginBonusItem item = BonusData.data[idx];
					if (item.item_id > 0) {
						ItemData itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(item.item_id);
						if (itemData != null) {
							string message;
							// Items in the friend-point category use the friend-point text
							// together with the item count.
							if (itemData.category_id == ItemCategoryId.FRIEND_POINT) {
								message = string.Format(TextDataManager.Change("C_LOGINBONUS_GET_FRIEND_POINT"), item.cnt);
							} else {
								message = string.Format(TextDataManager.Change("C_LOGINBONUS_GET_ITEM"), itemData.name, item.cnt);
							}
							DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, CallBackDialogLoginBonus);
						}
					} else if (item.footballer_id > 0) {
						PcFootballerData footballer = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(item.footballer_id);
						if (footballer != null) {
							string message = string.Format(TextDataManager.Change("C_LOGINBONUS_GET_FOOTBALLER"), footballer.name);
							DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, CallBackDialogLoginBonus);
						}
					}
				} else {
					ClearLoginBonusDialog();
					if (!StartShowCampaignInfo() && !CheckTutorial2()) {
						StartBlackListDialog();
					}
				}
			}
		}
		bonusDialogCnt++;
	}

	public static void CallBackDialogLoginBonus(Dialog _dialog, int _result)
	{
		OpenLoginBonusDialog();
	}

	public static void ClearLoginBonusDialog()
	{
		BonusData = null;
	}

	/// <summary>
	/// Runs at most once per session, because StartGameEtc resets IsCheckMemory. The constant is
	/// multiplied by 1024 and compared with free plus inactive memory. true means memory is at or
	/// below that warning size.
	/// </summary>
	public static bool CheckMemory()
	{
		if (!IsCheckMemory) {
			IsCheckMemory = true;
			ulong warningSize = (ulong)DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("WARNING_MEMORY_SIZE").intValue * 1024ul;
			ulong freeSize = MemoryUtility.GetFreeMemory() + MemoryUtility.GetInactiveMemory();
			if (freeSize <= warningSize) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A non-zero BlackListType shows a warning first. After its OK, or at once when there is no
	/// warning, the chain goes to the legend appearance when LEGEND_ONOFF is 1 and to the night cup
	/// otherwise. in_index is not used.
	/// </summary>
	public static void StartBlackListDialog(int in_index = -1)
	{
		bool isBlackList = (BlackListType != 0);
		if (isBlackList) {
			string message = string.Format(TextDataManager.Change("C_BLACK_LIST_LIMIT_MESSAGE"));
			DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
				delegate(Dialog _dialog, int _result) {
					if (IsEnableLegendMission()) {
						getCallLegendDialog();
					} else {
						StartNightCupCommonDialog();
					}
				});
		} else if (IsEnableLegendMission()) {
			getCallLegendDialog();
		} else {
			StartNightCupCommonDialog();
		}
	}

	/// <summary>
	/// Shows the opening notice once per schedule and phase. It requires a current cup in its
	/// opening window, a group number for the player, and a schedule and phase different from those
	/// last recorded. Closing the dialog stores that pair on the user and saves it.
	/// </summary>
	public static void StartCupOpeningDialog()
	{
		CupInfo info = CupInfo.Value;
		if (info == null) return;

		int scheduleId = info.current_cup_schedule_id;
		int phaseNumber = info.current_cup_phase_number;
		if (scheduleId <= 0 || phaseNumber <= 0) return;

		UserData user = UserData.Value;
		if (user == null) return;
		if (user.notified_cup_schedule_id == scheduleId && user.notified_cup_schedule_phase_number == phaseNumber) return;

		CupScheduleData schedule = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(scheduleId);
		if (schedule == null) return;

		CupSchedulePhaseData phase = CupSchedulePhaseDataManager.GetData(schedule.cup_schedule_phase_group_id, phaseNumber);
		if (phase == null) return;
		if (!phase.IsOpening(GetCurrentTime())) return;

		CupResultInfo result = info.current_cup_result;
		if (result == null || result.GetGroupNumber(schedule.cup_number, phaseNumber) == 0) return;

		string message = string.Format(TextDataManager.Change("C_CUP_MESSAGE_CUP_OPENING_DIALOG"), schedule.GetCupName(phaseNumber, false, null));
		DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
			delegate(Dialog _dialog, int _result) {
				user.notified_cup_schedule_id = scheduleId;
				user.notified_cup_schedule_phase_number = phaseNumber;
				new Network.MessageSaveUser(null, user, null).Send();
			});
	}

	public static bool IsEnableLegendMission()
	{
		GameConstantData onOff = GameConstantDataManager.GetConstantData("LEGEND_ONOFF");
		return (onOff.intValue == 1);
	}

	/// <summary>
	/// Level gate for legend missions. When the constant is missing, the required level is 1.
	/// </summary>
	public static bool IsCanPlayLegendMission()
	{
		UserData user = UserData.Value;
		if (user == null) return false;

		int limitLevel = 1;
		GameConstantData limit = GameConstantDataManager.GetConstantData("LEGEND_LIMIT_CLUB_LEVEL");
		if (limit != null) {
			limitLevel = limit.intValue;
		}
		return (user.level >= limitLevel);
	}

	/// <summary>
	/// Requires that a TopScene exists. Its appearance callback feeds StartLegendMissionDialog.
	/// </summary>
	public static bool getCallLegendDialog()
	{
		TopScene topScene = FindObjectOfType(typeof(TopScene)) as TopScene;
		topScene.callLegendAppearance(new CLegendAppearanceScene._callBack(
			delegate(int in_index, LegendScheduleData in_scheduleData) {
				StartLegendMissionDialog(in_index, in_scheduleData);
			}));
		return true;
	}

	/// <summary>
	/// Index 0 is a mission start and requires the player to pass the level gate. Index 1 is a
	/// result. Any other index, a missing schedule or a missing captain skips to the night cup. The
	/// leader shown is the captain's name unless manager_flg is set. The blink flag is turned on
	/// for a start and off for a result. After OK, the viewed state is saved before the night cup
	/// dialog opens.
	/// </summary>
	public static void StartLegendMissionDialog(int in_index, LegendScheduleData in_scheduleData)
	{
		if ((in_index != 0 && in_index != 1) || in_scheduleData == null) {
			callNightCup();
			return;
		}
		if (in_index == 0 && !IsCanPlayLegendMission()) {
			callNightCup();
			return;
		}

		string leaderName;
		if (in_scheduleData.manager_flg == 0) {
			PcFootballerData captain = PcFootballerDataManager.GetPcFootBaller(in_scheduleData.captain_id);
			if (captain == null) {
				callNightCup();
				return;
			}
			leaderName = captain.name;
		} else {
			leaderName = in_scheduleData.manager_name;
		}

		string message;
		eLegendDialogCallBackType callBackType;
		if (in_index == 0) {
			message = string.Format(LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_START"), leaderName);
			SetBlinkLegendMission(true);
			callBackType = eLegendDialogCallBackType.ENTRY;
		} else {
			message = string.Format(LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_END"), leaderName);
			callBackType = eLegendDialogCallBackType.RESULT;
			SetBlinkLegendMission(false);
		}

		GameObject prefab = Resources.Load("LegendMission/LegendDialog") as GameObject;
		GameObject dialogObject = UnityEngine.Object.Instantiate(prefab) as GameObject;
		LegendDialog legendDialog = dialogObject.GetComponent<LegendDialog>();
		legendDialog.setTextLabel(message);
		int scheduleId = in_scheduleData.id;
		legendDialog.setCallBack(delegate {
			// 見たことをサーバに残してからナイトカップへ
			if (callBackType == eLegendDialogCallBackType.ENTRY) {
				new Network.MessageSaveLegendEntryViewed(_message => { callNightCup(); return true; }, scheduleId).Send();
			} else {
				new Network.MessageSaveLegendResultViewed(scheduleId, _message => { callNightCup(); return true; }).Send();
			}
		}, null);
		legendDialog.ELegendDialogButtonType = eLegendDialogButtonType.OK;
		legendDialog.ELegendDialogCallBackType = callBackType;

		Resources.UnloadUnusedAssets();
	}

	public static void callNightCup()
	{
		StartNightCupCommonDialog();
	}

	/// <summary>
	/// The night cup blink is switched off first. It is turned back on only after the opening
	/// dialog has been shown and closed. That dialog requires NIGHT_CUP_ENABLE to be 1, an opening
	/// schedule and a group number. In every case the chain continues to StartCupCommonDialog.
	/// </summary>
	public static void StartNightCupCommonDialog()
	{
		SetBlinkNightCupFlg(false);

		NightCupInfo info = NightCupInfo.Value;
		if (info != null && DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("NIGHT_CUP_ENABLE").intValue == 1) {
			int scheduleId = info.current_night_cup_schedule_id;
			if (scheduleId > 0) {
				NightCupScheduleData schedule = DataBase.ManagerBase<NightCupScheduleDataManager, NightCupScheduleData>.Get(scheduleId);
				if (schedule != null && schedule.isOpening(GetCurrentTime())) {
					NightCupResultInfo result = info.current_night_cup_result;
					if (result != null && result.GetGroupNumber(schedule.id, 0) != 0) {
						string message = string.Format(TextDataManager.Change("C_NIGHT_CUP_MESSAGE_CUP_OPENING_DIALOG"), schedule.GetCupName(false));
						DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
							delegate(Dialog _dialog, int _result) {
								SetBlinkNightCupFlg(true);
								StartCupCommonDialog();
							});
						return;
					}
				}
			}
		}
		StartCupCommonDialog();
	}

	/// <summary>
	/// The opening notice is shown only when StartCupDeckSignUpDialog returns false.
	/// </summary>
	public static void StartCupCommonDialog()
	{
		if (!StartCupDeckSignUpDialog()) {
			StartCupOpeningDialog();
		}
	}

	/// <summary>
	/// Offers registration only under all of these conditions: no current cup phase is opening, and
	/// the next cup is in phase 1 under a regulation that allows registration. The player must also
	/// be within max_level (0 means no cap), have no registered deck, and still have sign-up time
	/// left. Registration is also withheld when IsNextRegistCupGrouped is true and no deck is
	/// registered. Yes goes to the representation game scene. IsGetUserBoxCheckItems is reset there
	/// unless the strict inbox check is on.
	/// </summary>
	public static bool StartCupDeckSignUpDialog()
	{
		bool ret = false;

		CupInfo info = CupInfo.Value;
		if (info == null) return ret;

		UserData user = UserData.Value;
		if (user == null) return ret;

		int currentScheduleId = info.current_cup_schedule_id;
		int currentPhaseNumber = info.current_cup_phase_number;
		CupSchedulePhaseData currentPhase = null;
		if (currentScheduleId > 0 && currentPhaseNumber > 0) {
			CupScheduleData currentSchedule = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(currentScheduleId);
			if (currentSchedule != null) {
				currentPhase = CupSchedulePhaseDataManager.GetData(currentSchedule.cup_schedule_phase_group_id, currentPhaseNumber);
			}
		}
		if (currentPhase != null && currentPhase.IsOpening(GetCurrentTime())) {
			return ret;
		}

		int nextScheduleId = info.next_cup_schedule_id;
		int nextPhaseNumber = info.next_cup_phase_number;
		int registrationFlag = 0;
		int maxLevel = 0;
		CupSchedulePhaseData nextPhase = null;
		CupRegulationData regulation = null;
		if (nextScheduleId > 0 && nextPhaseNumber > 0) {
			CupScheduleData nextSchedule = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(nextScheduleId);
			if (nextSchedule != null) {
				nextPhase = CupSchedulePhaseDataManager.GetData(nextSchedule.cup_schedule_phase_group_id, nextPhaseNumber);
				regulation = DataBase.ManagerBase<CupRegulationDataManager, CupRegulationData>.Get(nextSchedule.cup_regulation_id);
			}
		}
		if (regulation != null) {
			registrationFlag = regulation.registration_flag;
			maxLevel = regulation.max_level;
			if (nextPhaseNumber != 1) {
				registrationFlag = 0;
			} else if (!IsCupDeckSignUp() && info.IsNextRegistCupGrouped()) {
				registrationFlag = 0;
			}
		}
		if (maxLevel > 0 && user.level > maxLevel) {
			registrationFlag = 0;
		}

		if (nextPhase != null && registrationFlag == 1 && !IsCupDeckSignUp()) {
			TimeSpan signupLeft = RepresentationGameScene.GetTimeSpanToTeamSignup(nextPhase, GetCurrentTime());
			if (!signupLeft.Equals(TimeSpan.Zero)) {
				string message = string.Format(TextDataManager.Change("C_CUP_DECK_SIGN_UP_INFOMATION"));
				DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
					delegate(Dialog _dialog, int _result) {
						if (_result == DIALOG_RESULT_YES) {
							if (!IsCupRegulationInboxCheckStrict) {
								IsGetUserBoxCheckItems = false;
							}
							GotoScene(GameScene.RepresentationGame);
						}
						ret = true;
					});
			}
		}
		return ret;
	}

	/// <summary>
	/// Runs at most once per session. When the campaign dialog state is non-zero and a TopScene
	/// exists, the campaign info is shown and the method returns true. Closing the info destroys
	/// its dialog and continues with tutorial2 or the black-list chain.
	/// </summary>
	public static bool StartShowCampaignInfo()
	{
		bool isShow = false;
		if (!IsCheckCampaign) {
			IsCheckCampaign = true;
			int state = CampaignInfoDialog.GetCampaignDialogState();
			if (state != 0) {
				TopScene topScene = FindObjectOfType(typeof(TopScene)) as TopScene;
				if (topScene != null) {
					topScene.StartCampaignInfo(state, new CampaignInfoDialog.Callback(
						delegate(int _result) {
							CampaignInfoDialog dialog = FindObjectOfType(typeof(CampaignInfoDialog)) as CampaignInfoDialog;
							if (dialog != null) {
								Destroy(dialog.gameObject);
							}
							if (!CheckTutorial2()) {
								StartBlackListDialog();
							}
						}));
					isShow = true;
				}
			}
		}
		return isShow;
	}

	/// <summary>
	/// Acts only after the main tutorial. Progress 0 starts tutorial2, and progress 1 with
	/// IsComplete true shows its clear screen. true means the TopScene has taken over the flow.
	/// </summary>
	private static bool CheckTutorial2()
	{
		bool isStart = false;
		UserData user = UserData.Value;
		if (user.IsCompletedTutorial()) {
			if (user.tutorial2.progress == 0) {
				TopScene topScene = FindObjectOfType(typeof(TopScene)) as TopScene;
				if (topScene != null) {
					isStart = true;
					topScene.StartT2Scene();
				}
			} else if (user.tutorial2.progress == 1 && user.tutorial2.IsComplete()) {
				TopScene topScene = FindObjectOfType(typeof(TopScene)) as TopScene;
				if (topScene != null) {
					isStart = true;
					topScene.StartT2MissionClear(true);
				}
			}
		}
		return isStart;
	}

	/// <summary>
	/// These helpers forward to the menu bar and require that Awake has already created it.
	/// </summary>
	public static void SetInvitedNum(int _num){
		objectMenuBar.SetInvitedNum(_num);
	}

	public static void SetInboxNum(int _num){
		objectMenuBar.SetInboxNum(_num);
	}

	public static void SetTradeIcon(bool _num){
		objectMenuBar.SetTradeIcon(_num);
	}

	public static void SetEnableScrollMenuBar(bool _enable){
		objectMenuBar.SetEnableTouchScroll(_enable);
	}

    public static void SetBlinkNightCupFlg(bool _enable)
    {
        objectMenuBar.SetBlinkNightCupFlg(_enable);
    }

    public static void SetBlinkLegendMission(bool _enable)
    {
        objectMenuBar.SetBlinkLegendMissionFlg(_enable);
    }


	public static void SetBlinkGacha(bool _enable)
	{
		objectMenuBar.SetBlinkGachaFlg(_enable);
	}

	public static void SetupBlinkGacha()
	{
		objectMenuBar.SetBlinkGachaFlg(CampaginSchedulesDataManager.IsGachaCampaign(GetCurrentTime()));
	}

	public static void ResetMenuBarInitScroll()
	{
		objectMenuBar.ResetInitScroll();
	}

    public static GameScene Scene { get { return scene; } }
	public static GameScene PrevScene { get { return prevScene; } }
	public static GameScene NextScene { get { return nextScene; } }

	/// <summary>
	/// Top and Shop always proceed directly. Other targets proceed only with delivery data or a
	/// pending challenge guidance; otherwise they go through PurchaseRecoveryScene. Leaving
	/// Training or Barcode always proceeds, but through PurchaseRecoveryScene. Choosing the current
	/// scene does nothing. A hook that returns false keeps the current scene and resets the menu
	/// selection.
	/// </summary>
	public static void GotoSceneFromMenuBar(GameScene next, object delivery = null){
		bool isSend = true;
		switch (next) {
			case GameScene.Top:
			case GameScene.Shop:
				isSend = true;
				break;
			default:
				if (delivery == null) {
					if (RequestChallengeGuidance != ChallengeGuidanceId.NONE) {
						isSend = true;
					} else {
						isSend = false;
					}
				} else {
					isSend = true;
				}
				break;
		}

		switch (scene) {
		case GameScene.Training:
		case GameScene.Barcode:
			isSend = true;
			break;
		}

		if (isSend) {
			GameStateManager gsm = GameStateManager.GetInstance();
			if (scene != next) {
				nextScene = next;
				nextDeliveryData = delivery;
				if( ( OnChangeScene != null ) && ( !OnChangeScene(next) ) ){
					UpdateNowScene();
				}
				else{
					switch(scene){
					case GameScene.Training:
					case GameScene.Barcode:
						PurchaseRecoveryScene.setNextScene(next);
						LoadLevelAndEffect("PurchaseRecoveryScene");
						break;
					default:
						GotoNextScene();
						break;
					}
				}
			}
		} else {
			PurchaseRecoveryScene.setNextScene(next);
			LoadLevelAndEffect("PurchaseRecoveryScene");
		}
	}

    /// <summary>
    /// Returns false without loading when next is already the current scene, unless force is set.
    /// prevScene is updated only when the scene changes.
    /// </summary>
    public static bool GotoScene(GameScene next, bool force = false)
    {
		GameStateManager gsm = GameStateManager.GetInstance();
		bool flag = (scene != next || force);
		if (flag) {
	        prevScene = scene;
	        scene = next;
	        GotoScene();
		}
        return flag;
    }

    /// <summary>
    /// Clears the hook and both delivery fields before loading. Callers that pass data must
    /// therefore set SceneDeliveryData afterwards, as GotoNextScene does. A scene with an empty
    /// label changes state without loading a level.
    /// </summary>
    private static void GotoScene()
    {
		UpdateNowScene();
		OnChangeScene = null;
		SceneDeliveryData = null;
		nextDeliveryData = null;

        string name = scene.GetLabel();
        if (!string.IsNullOrEmpty(name)) {
            LoadLevelAndEffect(name);
        }
    }

	/// <summary>
	/// Scenes whose value is below ChallengeBlank map to a menu index equal to their value.
	/// SelfTraining shares Training's entry, and every other scene leaves the selection unchanged.
	/// GetAdjustIdx supplies an offset that is added to the index.
	/// </summary>
	private static void UpdateNowScene()
	{
        int idx = -1;
        if ((int)scene < (int)GameScene.ChallengeBlank) {
            idx = (int)scene;
        } else 
        if (scene == GameScene.SelfTraining) {
            idx = (int)GameScene.Training;
        }
        if(0 <= idx) {
			int sel = objectMenuBar.GetAdjustIdx(idx);
			objectMenuBar.menuList.SetSelectedItem(idx + sel);
        }
	}

    public static void GotoPrevScene()
    {
		GameStateManager gsm = GameStateManager.GetInstance();
		GotoScene(prevScene);
    }

    /// <summary>
    /// The delivery is read before GotoScene clears it, and it is handed on only if the scene
    /// actually changed.
    /// </summary>
    public static void GotoNextScene()
    {
		GameStateManager gsm = GameStateManager.GetInstance();
		object delivery = nextDeliveryData;
		if (GotoScene(nextScene)) {
			SceneDeliveryData = delivery;
		}
    }

    public static bool IsChallengeGuidanceId(ChallengeGuidanceId id)
	{
		return (challengeGuidance == id);
	}

	public static void InitializeChallengeGuidanceId()
	{
		challengeGuidance = ChallengeGuidanceId.LOGIN_BONUS;
	}

    /// <summary>
    /// The AddNetworkAccess call here is matched by SubNetworkAccess when the coroutine finishes.
    /// The coroutine runs on the persistent manager, so it survives the level it replaces.
    /// </summary>
    public static void LoadLevelAndEffect(string name){
        DialogManager.Instance.AddNetworkAccess();
        Resources.UnloadUnusedAssets();

		Utility.ResetPushBadge();

		UpdateChallengeGuidance(name);

		GameStateManager gsm = GetInstance();
		gsm.StartCoroutine(gsm.LoadLevelAndEffectProcess(name));

		FennoDor.CaptureCustomValueTransition( FennoDor.CustomValueType.SCENE_NAME, name );
    }

	/// <summary>
	/// Waits for the async load, plays the screen-change sound, then unloads unused assets and
	/// collects garbage.
	/// </summary>
	private IEnumerator LoadLevelAndEffectProcess(string name)
	{
		AsyncOperation load = Application.LoadLevelAsync(name);
		yield return load;
		Sound.PlaySe(DEFAULT_SE_SCREEN_CHANGE);

		Resources.UnloadUnusedAssets();
		MemoryUtility.SystemGC();

        DialogManager.Instance.SubNetworkAccess();
	}

    /// <summary>
    /// Loads of PurchaseRecoveryScene or ChallengeBlank leave the guidance alone, so a request
    /// survives the intermediate scene. For any other scene, the old guidance is finalised, the
    /// pending request becomes current, and the request is cleared.
    /// </summary>
    private static void UpdateChallengeGuidance(string name)
	{
        bool skipUpdate = false;
        skipUpdate |= (name == GameScene.PurchaseRecoveryScene.GetLabel());
        skipUpdate |= (name == GameScene.ChallengeBlank.GetLabel());
		if (skipUpdate)
			return;

        ChallengeGuidanceId id = RequestChallengeGuidance;
        GuidanceManager manager = GuidanceManager.GetInstance();
        manager.FinalizeChallengeGuidance(id == ChallengeGuidanceId.NONE);

        challengeGuidance = id;
        RequestChallengeGuidance = ChallengeGuidanceId.NONE;
	}

	public static void DumpSysInfo()
	{	
		Dictionary<string, string> sysInfo = new Dictionary<string, string>()
		{
			{"operatingSystem",			SystemInfo.operatingSystem},				//ハードウェアのオペレーティングシステムの名前とバージョン。
			{"deviceUniqueIdentifier",	SystemInfo.deviceUniqueIdentifier},
			{"deviceModel",				SystemInfo.deviceModel},					//ハードウェアのモデル名を返します。
			{"deviceName",				SystemInfo.deviceName},						//ユーザーによって割当てられているハードウェアの変える可能性がある名前。
			{"graphicsDeviceName",		SystemInfo.graphicsDeviceName},				//使用している 3D グラフィック・デバイスの名前。
			{"graphicsDeviceVendor",	SystemInfo.graphicsDeviceVendor},			//使用している 3D グラフィック・デバイスのベンダーの名前。
			{"processorType",			SystemInfo.processorType},					//プロセッサ名。
			{"graphicsMemorySize",		SystemInfo.graphicsMemorySize.ToString()},	//ビデオカードのVRAMの量。
			{"systemMemorySize",		SystemInfo.systemMemorySize.ToString()},	//システムメモリ容量。
		};
	}

	public static string GetDeviceModel()
	{
		return SystemInfo.deviceModel;
	}

	/// <summary>
	/// Sets g and all its descendants to the given active state. Despite the name, passing true
	/// activates them.
	/// </summary>
	public static void DeactivateChildren(GameObject g, bool already = false)
	{
		g.SetActive(already);
		foreach (Transform t in g.transform)
		{
			DeactivateChildren(t.gameObject, already);
		}
	}

    public void ResetMasterData()
    {
        DataBase.ManagerBase<ShopItemContentDataManager, ShopItemContentData>.Instance.Reset();
        DataBase.ManagerBase<ShopItemDataManager, ShopItemData>.Instance.Reset();
        DataBase.ManagerBase<TipsDataManager, TipsData>.Instance.Reset();
        DataBase.ManagerBase<NpcFootballerDataManager, NpcFootballerData>.Instance.Reset();
        DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>.Instance.Reset();
		DataBase.ManagerBase<GachaDataManager, GachaData>.Instance.Reset();
		DataBase.ManagerBase<GachaGroupDataManager, GachaGroupData>.Instance.Reset();
		DataBase.ManagerBase<DataBase.TrainingNpcMatchDataManager, TrainingNpcMatchData>.Instance.Reset();
        DataBase.ManagerBase<TacticalTrainingRankDataManager, TacticalTrainingRankData>.Instance.Reset();
        DataBase.ManagerBase<IndividualTrainingDataManager, IndividualTrainingData>.Instance.Reset();
        DataBase.ManagerBase<LeagueNpcMatchDataManager, LeagueNpcMatchData>.Instance.Reset();
        DataBase.ManagerBase<LeagueAwardDataManager, LeagueAwardData>.Instance.Reset();
        DataBase.ManagerBase<HelpMenuDataManager, HelpMenuData>.Instance.Reset();
        DataBase.ManagerBase<HelpTextDataManager, HelpTextData>.Instance.Reset();
		DataBase.ManagerBase<CupPraiseTextsDataManager, CupPraiseTextsData>.Instance.Reset();
        DataBase.ManagerBase<CupNewsDataManager, CupNewsData>.Instance.Reset();
        DataBase.ManagerBase<CupAwardDataManager, CupAwardData>.Instance.Reset();
        DataBase.ManagerBase<BarcodePartsDataManager, BarcodePartsData>.Instance.Reset();
        DataBase.ManagerBase<NightCupNewsScheduleDataManager, NightCupNewsScheduleData>.Instance.Reset();
        DataBase.ManagerBase<NightCupAwardDataManager, NightCupAwardData>.Instance.Reset();
        DataBase.ManagerBase<NightCupPraiseTextsDataManager, NightCupPraiseTextsData>.Instance.Reset();
        DataBase.ManagerBase<UseAgreementDataManager, UseAgreementData>.Instance.Reset();

        DataBase.ManagerBase<RealtimeMatchBetItemsDataManager, RealtimeMatchBetItemsData>.Instance.Reset();


		DataBase.ManagerBase<GachaAwardDataManager           , GachaAwardData           >.Instance.Reset();
		DataBase.ManagerBase<GachaAwardItemGroupDataManager  , GachaAwardItemGroupData  >.Instance.Reset();
		DataBase.ManagerBase<GachaAwardItemDataManager       , GachaAwardItemData       >.Instance.Reset();
	}

	/// <summary>
	/// Copies the new tutorial2 values into the existing tutorial2 object and puts that object back
	/// after the update. References to it held elsewhere therefore see the new values.
	/// </summary>
	public static void UpdateUserAndTutorial2Data(UserData newData)
	{
		UserData oldData = UserData.Value;
		oldData.tutorial2.CopyFrom(newData.tutorial2);
		UserData.UpdateData(newData);
		UserData.Value.tutorial2 = oldData.tutorial2;
	}

	/// <summary>
	/// Indexed by body slot, as filled by UpdateUserUniform. The getters return the arrays
	/// themselves, so callers see later refreshes.
	/// </summary>
	Texture[] fieldBodyTextures = new Texture[BODY_TEXTURE_MAX];
	Texture[] keeperBodyTextures = new Texture[BODY_TEXTURE_MAX];

	/// <summary>
	/// Rebuilds both arrays from the user's uniform item ids. Slot 1 is the shirt, 2 the pants, 3
	/// the socks, 4 the shoes, and 5 the gloves, for keepers only. An item id with no data leaves
	/// its slot null. The current asset bundle is unloaded after all textures are loaded.
	/// </summary>
	public void UpdateUserUniform() 
	{
		UserData user = UserData.Value;
		for (int i = 0; i < BODY_TEXTURE_MAX; i++)
		{
			fieldBodyTextures[i] = null;
			keeperBodyTextures[i] = null;

			ItemData data = null;
			if (i == 1)
			{
				data = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(user.field_uniform_items.shirt_item_id);
				if (data != null) { fieldBodyTextures[i] = data.LoadTexture();}
	
				data = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(user.keeper_uniform_items.shirt_item_id);
				if (data != null) { keeperBodyTextures[i] = data.LoadTexture(); } 
			}
			else if (i == 2)
			{
				data = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(user.field_uniform_items.pants_item_id);
				if (data != null) { fieldBodyTextures[i] = data.LoadTexture(); }

				data = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(user.keeper_uniform_items.pants_item_id);
				if (data != null) { keeperBodyTextures[i] = data.LoadTexture();} 
			}
			else if (i == 3)
			{
				data = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(user.field_uniform_items.socks_item_id);
				if (data != null) { fieldBodyTextures[i] = data.LoadTexture(); }

				data = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(user.keeper_uniform_items.socks_item_id);
				if (data != null) { keeperBodyTextures[i] = data.LoadTexture();} 
			}
			else if (i == 4)
			{
				data = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(user.field_uniform_items.shoes_item_id);
				if (data != null) { fieldBodyTextures[i] = data.LoadTexture(); }
	
				data = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(user.keeper_uniform_items.shoes_item_id);
				if (data != null) { keeperBodyTextures[i] = data.LoadTexture();} 
			}
			else if (i == 5)
			{
				data = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(user.keeper_uniform_items.gloves_item_id);
				if (data != null) { keeperBodyTextures[i] = data.LoadTexture();} 
			}
		}

		AssetBundleLoader.UnLoadCurrentAssetBundle();
	}

	public Texture[] GetFeildPlayerBodyTexture()
	{
		return fieldBodyTextures;
	}

	public Texture[] GetGoalKeeperBodyTexture()
	{
		return keeperBodyTextures;
	}

    public static string getNewsUrlDummy()
	{
		return NEWS_URL_DUMMY;
		
	}

	/// <summary>
	/// Follows the user's domain to its division. Returns 0 when either record is missing.
	/// </summary>
	public static int getUserDivisionNumber()
	{
		UserData user = UserData.Value;

		DomainData domaindata = DataBase.ManagerBase<DomainDataManager, DomainData>.Get(user.domain_id);
		if(domaindata != null)
		{
			DivisionData divisiondata = DataBase.ManagerBase<DivisionDataManager, DivisionData>.Get(domaindata.division_id);
			if(divisiondata != null)
			{
				return divisiondata.division_number;
			}
		}
		return 0;
	}
#region localnotification

	/// <summary>
	/// Creates the manager only once per process and cancels pending notifications at that moment.
	/// Later calls do nothing.
	/// </summary>
	private static void LocalNotificationInitialize(UserData userData)
	{
		if(userData == null)
		{
			return;
		}

		if(localNotificationManager != null)
		{
			return;
		}

		localNotificationManager = new LocalNotificationManager();
		localNotificationManager.cancelAll(userData);
	}

	/// <summary>
	/// Both cancel and register create the manager on demand, so they work before login has
	/// finished. Null user data is ignored.
	/// </summary>
	private static void LocalNotificationCancel(UserData userData)
	{
		if(userData == null)
		{
			return;
		}

		if(localNotificationManager == null)
		{
			localNotificationManager = new LocalNotificationManager();
		}

		if(localNotificationManager != null)
		{
			localNotificationManager.cancelAll(userData);
		}
	}
	
	public static void LocalNotificationRegist(UserData userData)
	{
		if(userData == null)
		{
			return;
		}

		if(localNotificationManager == null)
		{
			localNotificationManager = new LocalNotificationManager();
		}

		if(localNotificationManager != null)
		{
			localNotificationManager.registAll(userData);
		}

    }
#endregion

	/// <summary>
	/// True only when FITNESS_ENABLE is 1 and the health store reports that it is available.
	/// </summary>
	public static bool EnabledFitness
	{
		get {
			bool ret = false;
			bool isOn = (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("FITNESS_ENABLE").intValue == 1);
			bool isAvailable = Miladex.Bfb.BFBHealthStore.Instance.IsAvailable;
			ret = isOn && isAvailable;
			return ret;
		}
	}
}
