/*
 * Runs the cup scene. Start first waits for any match result screen to close. It then runs a chain
 * of server calls: cup info, the saved cup team, calculated flags for the current cup and then the
 * previous cup. If a phase result is still unviewed, that result is shown; otherwise the top panel
 * opens. Each callback starts the next request, and later steps read fields that earlier ones
 * filled, such as nowPhase, nowCupResult and the flag arrays. The Next button walks TOP, MYPAGE
 * and MATCH through a second chain of inbox scan, ranking, helpers and opponent, and StartCupMatch
 * then builds a TheGame and loads a blank level. Update rebuilds the bar text, button states and
 * signup countdown every frame, and isPushButton serves as a shared input lock.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DataBase;
using System.Globalization;
using PlayerAvatar;

public class RepresentationGameScene : MonoBehaviour
{
	// アイテムを取得できる上限アイテム数
	// このアイテム数を変更した際は、サーバーサイドを見てるので、必ずプランナーさんにレビューをもらってください
	private const int GET_USER_BOX_ITEMS_COUNT = 30;		// ユーザーBOXからアイテムリストを取得できる上限のアイテム数

	// 代表選手権歴史ニュースのURL
	private static readonly string URL_UPDATE_HISTORY = DomainDefine.HTTP_news_barcodefootballer_com + "idx/i";

	// 代表選手権歴史ニュースのURL (ステージサーバー)
	private static readonly string URL_UPDATE_HISTORY_STA = DomainDefine.HTTPS_s3_ap_northeast_1_amazonaws_com + "sta-bfb-information/news/cup/cup_awards/index.html";

	// 代表選手権歴史ニュースのURL (開発サーバー)
	private static readonly string URL_UPDATE_HISTORY_DEV = DomainDefine.HTTPS_s3_ap_northeast_1_amazonaws_com + "sta-bfb-information/news/cup/cup_awards/index.html";

	// 取得できる過去のカップ成績の年数の上限値
	private static readonly int OLD_RECORD_YEAR_NUM = 3;

	public static readonly float END_MESSAGE_TIME = 24;

	// 試合開始確認を表示する、フェイズ終了までの残り分数
	private static readonly int WARNING_GO_MATCH = 10;

	// プレイヤータグ
	private static readonly string FIELD_PLAYER_TAG = "Field Player";
	// ゴールキーパータグ
	private static readonly string GOALKEEPER_TAG = "Goal Keeper";
	/// <summary>
	/// Number of field players LoadPlayerTeam builds. CreateFieldPlayerAvatar gives index i the
	/// shirt number i + 2, so indices 0 to 9 become numbers 2 to 11 and number 1 stays with the
	/// goalkeeper.
	/// </summary>
	private static readonly int FIELD_PLAYER_NUM = 10;			// フィールドプレイヤーの人数

	/// <summary>
	/// These values double as panel indices: the code casts panelManager.CurrentPanel.index to
	/// State and passes (int)State values to BringIn, so their order must match the panels in the
	/// manager. SetupBarText also relies on NONE and TOP being the two lowest values when it picks
	/// the Next button label.
	/// </summary>
	public enum State
	{
		NONE,
		TOP,
		RECORD,
		MYPAGE,
		FRIEND,
		MATCH,
		RESULT,
		WINDOW,
		FRIEND_STATUS,
		MAX,
	}

	/// <summary>
	/// Derived in SetupMyPage from games played in the current phase against the phase's max_games.
	/// Example: max_games 5 with 4 games played gives NEXT_OVER, 5 played gives MATCH_OVER, and
	/// max_games 0 gives INFINITY whatever the count.
	/// </summary>
	enum MATCH_STATE
	{
		NONE,
		INFINITY,
		NORMAL,
		NEXT_OVER,
		MATCH_OVER,
	}

	/// <summary>
	/// Result hook for FriendInviting. CallBackFriendInviting calls it with 1 on success and when
	/// the two users are already inviting, invited or friends, and does not call it for the other
	/// results.
	/// </summary>
	public delegate void CallbackInviting(int _result);

	/// <summary>
	/// Pairs an owned heal item with its can_gift value so getHealItem can compare the items the
	/// player holds.
	/// </summary>
	private class AutoUseHealItem
	{
		public int nItemID;
		public int nCanGift;

		public AutoUseHealItem(int _nItemID, int _nCanGift){
			nItemID = _nItemID;
			nCanGift = _nCanGift;
		}
	}

	/// <summary>
	/// Set by FriendInviting only after the request is sent, read by CallBackFriendInviting, and
	/// kept until the next invitation replaces it.
	/// </summary>
	private RepresentationGameScene.CallbackInviting callback = null;

	public UIPanelManager panelManager = null;

	/// <summary>
	/// Shared input lock. Handlers return at once while it is true, and each request chain clears
	/// it on success, on failure or when its dialog closes. Awake sets it, so no button responds
	/// until SetupTop or the result path has released it after the start-up requests.
	/// </summary>
	private bool isPushButton = false;

	public LabelButton NextButton = null;
	public LabelButton BlankNextButton = null;
	public LabelButton BackButton = null;
	public LabelButton MatchButton = null;

	/// <summary>
	/// Last text written to each bar label. SetupBarText runs every frame and reassigns a Label
	/// only when the newly built string differs from the cached one.
	/// </summary>
	private string barText = string.Empty;
	private string barText2 = string.Empty;
	private string barTextDuring = string.Empty;
	private string barTextLeftTime = string.Empty;
	public Label LabelBar = null;
	public Label LabelBar2 = null;
	public Label LabelBarDuring = null;
	public Label LabelBarLeftTime = null;

	/// <summary>
	/// Gate for SetupBarText. It stays false until CallBackGetPreviousCupFlags takes the path
	/// without a cup result, so the bar and the Next button are left alone while start-up requests
	/// or a result dialog are in progress.
	/// </summary>
	private bool showBarText = false;

	public NewsView newsView = null;

	/// <summary>
	/// Zero means no cup is running. GetCurrentCupRanking and GetHelper then skip their server
	/// requests and call their callbacks directly.
	/// </summary>
	private int currentScheduleID = 0;			// 現在開催中のスケジュールのID
	private int currentPhaseNumber = 0;			// 現在開催中のフェーズ番号
	
	private int nextScheduleID = 0;				// もうすぐ開催されるスケジュールのID
	private int nextPhaseNumber = 0;			// もうすぐ開催されるスケジュールのフェーズ番号

	/// <summary>
	/// Resolved from master data in CallBackGetState. The phase and regulation are looked up only
	/// when the schedule is found, so either can be null even when its ID is positive. The methods
	/// that read these fields treat a non-null nowPhase as meaning the schedule, regulation and
	/// current result are also set.
	/// </summary>
	private CupScheduleData nowSchedule = null;
	private CupSchedulePhaseData nowPhase = null;
	private CupRegulationData nowRegulation = null;
	private CupScheduleData nextSchedule = null;
	private CupSchedulePhaseData nextPhase = null;
	private CupRegulationData nextRegulation = null;

	/// <summary>
	/// One flag per cup phase: index i stands for phase i + 1, and the array size is the integer
	/// value of CupPhase.FINAL. The flag callbacks replace the whole array with the server's, and
	/// the result searches skip any phase whose flag is false.
	/// </summary>
	private bool[] nowCupFlags = new bool[(int)CupPhase.FINAL];
	private bool[] previousCupFlags = new bool[(int)CupPhase.FINAL];

	/// <summary>
	/// The per-phase arrays in these results (group_number, ranking, passed, win_cnt, lose_cnt,
	/// draw_cnt, score_diff, result_viewed) are indexed by phase_number - 1. A group_number of 0
	/// marks a phase in which the user was not placed.
	/// </summary>
	private CupResultInfo nowCupResult = null;
	private CupResultInfo previousCupResult = null;

	public CupResultRankImage RankingNumber;		// 自分のチーム順位を表示するCupResultRankImage (アタッチされていたインスタンス)

	private CupNewsData cupNews = null;				// ニュース・大会情報

	public CupAwardsWindow awardsWindow = null;		// 大賞表示

	/// /////////////////////////////////////////////////////////////////////
	/// 記録

	public LabelButton[] TabButtons = null;			// タブボタン

	public ScrollList ListGame = null;				// ゲーム一覧のスクロールリスト

	public ScrollList ListGameStatus = null;		// ゲーム対戦結果のスクロールリスト

	public ScrollList ListRank = null;				// ゲーム順位のスクロールリスト

	public Label LabelListName = null;				// スクロールリストのタイトルラベル

	public Label labelNoGameData;					// 表示できるゲーム一覧データがないラベル

	public Label labelNoRankData;					// 表示できるランキングデータがない時のラベル

	/// <summary>
	/// Record tab currently selected, 0 to 2. SetupHistory disables the tab button at this index to
	/// mark it as the current one.
	/// </summary>
	private int yearIndex = 0;						// 選択している年数のインデックス

	private bool isLoadedOldRecord = false;			// カップ成績は取得したか

	private CupResultInfo selectedCupResultInfo = null;	// 選択した大会結果内容

	/// <summary>
	/// Year shown on each record tab. All slots are zero until the first load. After
	/// CallBackGetUserCupResults each slot holds the start year of its list's first result, or -1
	/// when the slot is empty, and SetupHistory shows only tabs with a positive year.
	/// </summary>
	private int[] resultsYearList = new int[RepresentationGameScene.OLD_RECORD_YEAR_NUM];		// 大会を開催した年数一覧

	/// <summary>
	/// Cup results per tab slot, filled by CallBackGetUserCupResults. The entries stay null until
	/// that callback runs, which is why SetupHistory checks each list for null.
	/// </summary>
	private List<CupResultInfo>[] listCupResults = new List<CupResultInfo>[RepresentationGameScene.OLD_RECORD_YEAR_NUM];	// カップ成績情報一覧

	private string strCheckRecordCupName = string.Empty;	// カップ成績ゲーム一覧からカップ名の選択状態を保持

	public Label LabelRecStartTime = null;

	public Label LabelRecDate = null;

	/// <summary>
	/// Count of distinct years found while grouping, capped at OLD_RECORD_YEAR_NUM; it is also the
	/// number of passes made when the slots are reordered.
	/// </summary>
	private int yearNum = 0;						// 取得したカップ成績情報である、大会を開催した年数

	/// /////////////////////////////////////////////////////////////////////
	/// マイページ

	public ScrollList ListMyPage = null;			// マイページのスクロールリスト

	public Label labelNoNowRanking = null;			// 表示できるランキングデータがない時のラベル

	/// <summary>
	/// Server ranking for the running phase. When the user is missing from it, the user's own row
	/// is added, and a row whose user is null marks the promotion line.
	/// </summary>
	List<CupRankingInfo> MyPageRankingInfo = new List<CupRankingInfo>();		// マイページのランキング情報

	public GameObject imgBorderLinePrefab = null;	// 境界線画像PREFAB

	public Label LabelMyPageNowCupRecord = null;	// 通算成績

	public Label LabelMyPageNowCupWinPoint = null;	// 勝利ポイント

	public Label LabelMyPageNowCupDefPoint = null;	// 得失点差

	/// <summary>
	/// Set when new ranking data arrives, so SetupMyPage rebuilds the list once per fetch;
	/// SetupMyPage clears it again.
	/// </summary>
	private bool isUpdateMyPageRanking = false;		// マイページのランキングリストを更新するか

	/// <summary>
	/// Together with isGetRanking, this makes later Next presses from TOP skip the ranking and
	/// helper requests and open MYPAGE with the cached data. Neither flag is set back to false in
	/// this class.
	/// </summary>
	private bool isGetHelper = false;				// ヘルパー情報を取得済みか

	private bool isGetRanking = false;				// ランキングを取得済みか

	/// <summary>
	/// Filled by SetupMyPage from the running phase. The maximum is the phase's max_games, where 0
	/// means unlimited, and the current count is wins plus losses plus draws.
	/// </summary>
	private int MatchMaxGameNum = 1;				// 最大試合数

	private int MatchNowGameNum = 1;				// 現在試合数

	public Label LabelCountGame = null;				// 試合カウント回数

	/// <summary>
	/// Lets OnClickMatchStart show the last-game notice only once. The notice's close handler sets
	/// this flag and calls OnClickMatchStart again, and that second pass resets it to false before
	/// starting the match.
	/// </summary>
	private bool emptyDialogInfoDisp = false;

	/// /////////////////////////////////////////////////////////////////////
	/// フレンド

	public ScrollList ListFriend = null;			// フレンドのスクロールリスト

	public Label labelNoHelper = null;				// ヘルパーデータがない時に表示ラベル

	/// <summary>
	/// Replaced by CallBackGetHelper and handed to TheGame.cup_helpers when a match starts.
	/// </summary>
	private List<CupHelper> helperList = new List<CupHelper>();			// ヘルパー一覧

	public FD_GreetingView greetingViewPrefab = null;		// あいさつウィンドウPrefab

	private FD_GreetingView greetingViewObject = null;		// あいさつウィンドウPrefabをインスタンス化したもの

	/// <summary>
	/// Marks new helper data for SetupFriend, which rebuilds the friend list only while this is set
	/// and then clears it.
	/// </summary>
	private bool isUpdateHelper = false;			// ヘルパーリストを更新するか

	/// /////////////////////////////////////////////////////////////////////
	/// 試合

	private string invitingClubName = string.Empty;

	public GameObject theGame = null;

	/// <summary>
	/// needGameCost is the regulation's match_point_cost, set in SetupMatch. currentGameCost
	/// mirrors the user's match_point, and afterGameCost is their difference, which is negative
	/// when the user cannot afford a match.
	/// </summary>
	private int needGameCost = 0;					// 必要試合ポイント
	private int currentGameCost = 0;				// 現在の保有試合ポイント
	private int afterGameCost = 0;					// 消費後の保有試合ポイント
	/// <summary>
	/// Starts as Npc. A successful opponent reply switches it to UserTeam, and StartCupMatch uses
	/// it to choose which team builder to call.
	/// </summary>
	private OpponentType opponentType = OpponentType.Npc;
	private OpponentData opponent = null;			// 対戦相手
	private UserData opposingUser = null;			// 対戦相手チーム情報
	private NpcClubData npcOpponent = null;			// 対戦相手NPCクラブ情報
	/// <summary>
	/// Zero-based formation index: GetRandomNPC stores the master formation_id minus one.
	/// </summary>
	private int npc_formation_id = 0;				// 対戦相手自動出場フォーメーションID

	public Label LabelCupName = null;				// カップ大会名
	public Label LabelMyCulbName = null;			// 保有チームクラブ名
	public Label m_LabelMyNickName;					// 保有チームのニックネーム。
	public Label LabelMyCulbLevel = null;			// 保有チームクラブレベル
	public GameObject ImageMyEmblem = null;			// 保有チームエンブレムIMAGE
	public Label labelPlayerRecord = null;			// 通算成績ラベル
	public Label ValueMyRank = null;				// 順位
	public Label ValueMyWinPoint = null;			// 勝ち点
	public Label ValueMyDefPoint = null;			// 得失点
	public DomainIcon domainIconMyClub = null;		// ドメイン
	/// <summary>
	/// Read by SetMyData from nowCupResult for the running phase; these values feed the record,
	/// point and rank labels on the match panel.
	/// </summary>
	private int myWinCnt = 0;						// フェーズ開始時の全国大会 勝ち数
	private int myLoseCnt = 0;						// フェーズ開始時の全国大会 負け数
	private int myDrawCnt = 0;						// フェーズ開始時の全国大会 引き分け数
	private int myRanking = 0;						// フェーズ開始時の全国大会 順位
	private int myScoreDiff = 0;					// フェーズ開始時の全国大会 得失点差

	public Label LabelOpponentCulbName = null;		// 対戦相手クラブ名
	public Label m_LabelOpponentNickName;			// 対戦相手のニックネーム。
	public Label LabelOpponentCulbLevel = null;		// 対戦相手クラブレベル
	public GameObject ImageOpponentEmblem = null;	// 対戦相手エンブレムIMAGE
	public Label labelOpponentRecord = null;		// 通算成績ラベル
	public Label ValueOpponentRank = null;			// 順位
	public Label ValueOpponentWinPoint = null;		// 勝ち点
	public Label ValueOpponentDefPoint = null;		// 得失点
	public DomainIcon domainIconOpponentClub = null;		// ドメイン
	/// <summary>
	/// Copied from the opponent reply in CallbackMessageGetOpponent and formatted by
	/// SetOpponentData, where points are wins times 3 plus draws.
	/// </summary>
	private int opponentWinCnt = 0;					// フェーズ開始時の全国大会 勝ち数
	private int opponentLoseCnt = 0;				// フェーズ開始時の全国大会 負け数
	private int opponentDrawCnt = 0;				// フェーズ開始時の全国大会 引き分け数
	private int opponentRanking = 0;				// フェーズ開始時の全国大会 順位
	private int opponentScoreDiff = 0;				// フェーズ開始時の全国大会 得失点差

	/// /////////////////////////////////////////////////////////////////////
	/// リザルト

	public GameResultScreen resultPrefab = null;
	/// <summary>
	/// Awake sets this when a match has just finished, and Start's WaitingForResultClosed loops
	/// while it is true. Apart from Awake's own reset, nothing in this class clears it, so the
	/// start-up chain waits until it is set false from outside.
	/// </summary>
	public bool isOpenResult = false;

	/// /////////////////////////////////////////////////////////////////////
	/// カップ結果

	public static int showCupResultScheduleID = 0;
	/// <summary>
	/// Together with showCupResultScheduleID and showCupResultRank, these statics keep a pending
	/// result across a scene load. StartVictoryAction sets GameResult.isVictory and loads another
	/// level; when Start later sees isVictory, it passes these values to ShowCupResult.
	/// CallbackEndCupResult resets all three to zero.
	/// </summary>
	public static int showCupResultPhaseNumber = 0;
	public static int showCupResultRank = 0;

	public CupResultDialog resultDialogPrefab = null;
	private bool isCupRsult = false;
	/// <summary>
	/// Set by SetupCupResult. While it is true, the first-visit guidance is not started when the
	/// top panel opens.
	/// </summary>
	private bool showedCupResult = false;	// 一度でもカップ結果を表示したらtrue

	private CupResultDialog resultDialogObject = null;

	public Label labelNeededGameCost = null;		//必要試合消費ポイントテキストオブジェクト

	public Label labelCantPlayMatch = null;			//現在保有ポイント試合不可能テキストオブジェクト

	public GameObject matchCount = null;

	/// /////////////////////////////////////////////////////////////////////
	/// 次戦登録
	public LabelButton TeamSignUpButton = null;		//次戦登録ボタン
	public Label LabelTeamSignUpLeftTime = null;	//次戦登録残り時間
	public Label LabelTeamSignUpDone = null;		//次戦登録結果

	/// <summary>
	/// Set in SetUpDeckSignUp when a user who has already signed up is above the next regulation's
	/// max_level and the next phase is phase 1. OnClickTeamSignUpButton then shows a level warning
	/// before the deck screen.
	/// </summary>
	public bool RegulationWarning = false;		// TRUE:次戦不可警告を表示　FALSE:次戦不可警告を表示しない
	public GameObject MainInfoWindow = null;	// 主な情報出力表示
	public GameObject ProgButton = null;
	public GameObject[] HideAtPlayerInfo = null;// 選手個別画面で非表示にするオブジェクト
	public GameObject[] CountDownAnchors = null;// カウント数値表示の親
	// 次戦登録メッセージ表示用番号
	private int NotTeamSignUpMessageNo = 0;
	public RepGameGimmick Gimmick = null;		// 演出用クラス
	/// <summary>
	/// Text ID for the blank Next button's dialog. SetupBarText resets it to the closed reason
	/// every frame and then narrows it down. OnClickBlankNextButton formats it with
	/// cantGoNextReasonCupName, which is filled only when the phase has ended and the panel is not
	/// TOP.
	/// </summary>
	private string cantGoNextReasonTextId = string.Empty;	// 次パネルに移動不可能な理由のテキストID
	private string cantGoNextReasonCupName = string.Empty;	// 次パネルに移動不可能な時のカップ名
	/// <summary>
	/// Set once the signup deadline passes without a registration, and not cleared in this class.
	/// It makes OnClickBlankNextButton show the missed-entry reason instead of the reason built
	/// that frame.
	/// </summary>
	private bool mIsTeamSignupTimeOut = false;				// チーム登録表示タイムアウトフラグ
	/// <summary>
	/// Set when the running phase has ended and has no next phase ID. From then on every call to
	/// HideTeamSignupObjs hides the signup button and its labels.
	/// </summary>
	private bool mIsHideTeamSignupButton = false;
	public Camera pFrendListCam = null;

	/// <summary>
	/// Drives the last-game notice in OnClickMatchStart and the max-count reason in SetupBarText.
	/// </summary>
	private MATCH_STATE matchState = MATCH_STATE.NONE;

	private PlayerAvatar.AvatarController avaterObjct = null;

	public UnityEngine.Object infoViewPrefab = null;			// 選手情報ウィンドウのPrefabデータ
	private PlayerInformationWindow infoView = null;			// 選手情報ウィンドウ
	public GameObject GUIModelLight = null;						// GUIライト
	public RepGamePanel8 repGamePanel8 = null;					// 友達情報パネル制御

	/// <summary>
	/// Read once in Awake; it decides whether the nickname labels show a nickname or stay empty.
	/// </summary>
	private bool isLegendOn = false;

	/// <summary>
	/// Scratch objects handed to LoadPlayerTeam. Each avatar built there overwrites the person,
	/// uniform and number fields of src before passing both objects to SetInfomation.
	/// </summary>
	private AvatarInfomation avatarInfo = new AvatarInfomation();
	private PlayerAvatarInfomation src = new PlayerAvatarInfomation();

	/// <summary>
	/// Locks input, resets per-scene flags and loads the four cup master tables only when they are
	/// empty, which pairs with the resets in OnDestroy. When a match has just ended, it opens the
	/// result screen here, so Start's wait has something to wait for.
	/// </summary>
	public void Awake()
	{
		isLegendOn = GameStateManager.IsEnableLegendMission();
        GameStateManager.SetScreenForRepresentationGame(false);
		GameStateManager.SetBackgroundVisible(false);

		// カメラ再設定
		CameraUtility.setupCamera ();

		GameStateManager.CurrentRepresentationType = GameStateManager.RepresentationType.TOP;
		isPushButton = true;
		isOpenResult = false;
		showBarText = false;

		// 各シーン残り物削除
		var destroyObjects = FindObjectsOfType(typeof(FinishPattern)) as FinishPattern[];
		// Destroys any FinishPattern objects still present from the previous scene before this
		// scene sets itself up.
		foreach (FinishPattern co in destroyObjects)
		{
			Destroy(co.gameObject);
		}
		destroyObjects = null;

		if (CupPraiseTextsDataManager.Count == 0)
		{
			CupPraiseTextsDataManager.Instance.Load();
		}

		if (CupNewsDataManager.Count == 0)
		{
			CupNewsDataManager.Instance.Load();
		}

		if (CupAwardDataManager.Count == 0)
		{
			CupAwardDataManager.Instance.Load();
		}

		if (CupBaseAwardDataManager.Count == 0)
		{
			CupBaseAwardDataManager.Instance.Load();
		}

		// A finished match means this scene was entered from a game. The bar buttons are hidden,
		// the result prefab is created, and isOpenResult holds Start back until the result screen
		// closes.
		if (GameResult.isGameFinished) {
			isOpenResult = true;
			ShowBarButtons(false);
			SetupMacthResult();
		}

		// メモリ関係
		// メモリ不足で落ちるのを防ぐためここでも開放
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// Restores the background and resets whichever cup data managers exist, undoing what Awake
	/// loaded.
	/// </summary>
	public void OnDestroy()
	{
		if (GameStateManager.IsExistInstance) {
			GameStateManager.SetBackgroundVisible(true);
		}

		if (CupPraiseTextsDataManager.IsExistInstance)
		{
			CupPraiseTextsDataManager.Instance.Reset();
		}

		if (CupNewsDataManager.IsExistInstance)
		{
			CupNewsDataManager.Instance.Reset();
		}

		if (CupAwardDataManager.IsExistInstance)
		{
			CupAwardDataManager.Instance.Reset();
		}
		if (CupBaseAwardDataManager.IsExistInstance)
		{
			CupBaseAwardDataManager.Instance.Reset();
		}
	}

	// Use this for initialization
	private IEnumerator Start()
	{
		// リザルト演出終了まで待つ
		yield return StartCoroutine(WaitingForResultClosed());

		// Runs after the result wait. The news record is chosen by the user's domain and the
		// current time; when none matches, cupNews stays null and the news, award and new-schedule
		// buttons ignore taps.
		System.DateTime currentTime = GameStateManager.GetCurrentTime();
		if (CupNewsDataManager.Count > 0)
		{
			UserData user = GameStateManager.UserData.Value;
			cupNews = CupNewsDataManager.GetData(user.domain_id, currentTime);
		}

		// When returning from the victory level, the result stored in the static fields is shown
		// directly. Otherwise the chain starts with the cup info request. Either way the top panel
		// opens only after further callbacks, the victory path reaching it through
		// CallbackEndCupResult.
		if (GameResult.isVictory == true) {
			ShowCupResult(showCupResultScheduleID, showCupResultPhaseNumber, showCupResultRank);
		}
		else {
			GetCupState();
		}

		// 選手個別画面用
		PlayerInformationText.SetTextData();
	}	

	/// <summary>
	/// Called every frame. It refreshes the bar and button states; while the match panel is open it
	/// also rechecks affordability, which does work only when match_point has changed.
	/// </summary>
	public void Update()
	{
		SetupBarText();

		if(panelManager.CurrentPanel.index == (int)State.MATCH)
		{
			SetGameCostLabel(false);
		}
	}

	/// ボタン入力。
	public void OnClickNextButton()
	{
		// Next moves one panel forward. TOP or RECORD lead to MYPAGE through the inbox, ranking
		// and helper requests, and MYPAGE or FRIEND lead to MATCH through the opponent request.
		// The lock is taken here and released by the last callback of each chain.
		if (isPushButton){
			return;
		}

		if(newsView.IsOpen())
			return;

		isPushButton = true;

		State state = (State)panelManager.CurrentPanel.index;
		switch (state)
		{
		case State.NONE:
			break;

		// A game constant decides whether the inbox must be scanned for prize footballers first.
		// With the check disabled, the inbox counters are reset and the ranking is fetched at
		// once. With it enabled and no scan done yet, the counters are reset and the scan runs,
		// then sets IsGetUserBoxCheckItems and goes on to the ranking. Once a scan has been done,
		// the ranking is fetched directly.
		case State.TOP:
		case State.RECORD:
			UnityEngine.Resources.UnloadUnusedAssets();
			System.GC.Collect();
			if (GameConstantDataManager.Get("CUP_REGULATION_INBOX_CHECK").intValue == (int)Network.MessageGetUserInfo.UserBoxCheck.DISABLE) {
				// インボックス確認無効
				initializeUserBoxCheckItems();
				GetCurrentCupRanking();
			} else if (!GameStateManager.IsGetUserBoxCheckItems) {
				// インボックス確認有効
				initializeUserBoxCheckItems();
				getUserBoxCheckItems();
			} else {
				GetCurrentCupRanking();
			}
			break;

		case State.MYPAGE:
		case State.FRIEND:
			// 次戦の相手選手情報
			GetOpponentData();
			break;

		case State.MATCH:
			break;

		case State.RESULT:
			break;
		}
	}

	/// <summary>
	/// Picks the match point heal item to offer. It starts from the constant HEAL_ITEM_MATCH_POINT,
	/// collects each item of the configured category whose stack is above zero, and returns the one
	/// with the smallest can_gift, keeping the first on ties. Example: owned items with can_gift 1
	/// and 0 give the second. When none are owned, the constant's ID is returned, and
	/// OnClickItemButton then finds a zero stack and offers the shop.
	/// </summary>
	private int getHealItem()
	{
		int nRet = GameConstantDataManager.Get("HEAL_ITEM_MATCH_POINT").intValue;
		int nCategoryID = GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_MATCH_POINT").intValue;
		int nHaveCount = 0;	//所持数
		int nLoopCount = ItemDataManager.GetItemCountFromCategoryID((ItemCategoryId)nCategoryID);

		List<AutoUseHealItem> aHealItemList = new List<AutoUseHealItem>();	//所持している回復アイテムリスト{ID,譲渡可否}

		//回復アイテムのリストを作成
		for(int i = 0; i < nLoopCount; i++){
			ItemData itemData = ItemDataManager.GetItemFromCategoryID((ItemCategoryId)nCategoryID, i);
			if(itemData != null){
				nHaveCount = GameStateManager.HaveItemStack(itemData.id);
				if(nHaveCount > 0){
					aHealItemList.Add(new AutoUseHealItem(itemData.id, itemData.can_gift));
				}
			}
		}
		if(aHealItemList.Count > 0){
			//固定回復アイテム初期値セット
			nRet = aHealItemList[0].nItemID;
			//can_giftが最小のアイテムを選ぶ
			int nShortage = aHealItemList[0].nCanGift;
			for(int i = 0; i < aHealItemList.Count; i++){
				if(nShortage > aHealItemList[i].nCanGift){
					nShortage = aHealItemList[i].nCanGift;
					nRet = aHealItemList[i].nItemID;
				}
			}
		}

		aHealItemList.Clear();
		return nRet;
	}

	/// 試合ポイント回復ボタン入力。
	public void OnClickItemButton()
	{
		if (isPushButton){
			return;
		}
		if(newsView.IsOpen())
			return;

		DialogManager dlgMgr = DialogManager.Instance;
		UserData userData = GameStateManager.UserData.Value;
		if (userData == null){
			return;
		}
		isPushButton = true;

		// At full match points no item is needed, and this info dialog only releases the lock.
		if (userData.match_point == userData.max_match_point) {
			dlgMgr.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_NOT_NEED_HEAL_COST"),SystemDialog.AppearanceType.Infomation,SystemDialog.ButtonType.Ok,delegate(Dialog dlg, int result)	
			{
				isPushButton = false;
				return;
			},0f);
		}else{
			// An owned heal item leads to the inventory scene with that item ID; without one, a
			// purchase confirmation leads to the shop. Choosing No in either dialog releases the
			// lock, while Yes leaves it set because the scene changes.
			int item_id = getHealItem();
			// 試合ポイントの回復アイテムを持っていたら、専用アイテム使用ダイアログを表示
			if (GameStateManager.HaveItemStack(item_id) > 0) {
                dlgMgr.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_CONFIRM_USE_ITEM"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate (Dialog dlg, int result)
                {
                    if (result == (int)Dialog.ResultState.YES)
                    {
                        GameStateManager.GotoSceneFromMenuBar(GameScene.Inventory, item_id);
                    }
                    else
                    {
                        isPushButton = false;
                    }
                    return;
                }, 0f);
            }else{
                // 購入ダイアログを表示
                dlgMgr.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_CONFIRM_BUY_ITEM"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate (Dialog dlg, int result)
                {
                    if (result == (int)Dialog.ResultState.YES)
                    {
						// ログ送信
						new Network.MessageSaveAccessHistory(1, (int)AccessHistoryDefine.AccessType.CupReserveShop, delegate (Network.Message _message)
						{
							// The shop opens only from the success callback of the access history
							// request sent just before.
							if (_message.IsSuccess == false)
							{
								return false;
							}
							// 購入パネルに移動
                        	GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, item_id);
							return true;
						}).Send();
                    }
                    else
                    {
                        isPushButton = false;
                    }
                    return;
                }, 0f);
            }
		}
	}

	/// 戻るボタン入力。
	public void OnClickBackButton()
	{
		// Back moves one panel back. It checks the lock but does not take it, so each case has to
		// leave the panels consistent on its own.
		if (isPushButton){
			return;
		}
		if(newsView.IsOpen())
			return;
		
		State state = (State)panelManager.CurrentPanel.index;
		// On the match panel a disabled Match button is treated as MYPAGE, so Back goes straight
		// to TOP instead of returning to my page.
		if ((state == State.MATCH) && (MatchButton.controlState == UIButton.CONTROL_STATE.DISABLED)){
			state = State.MYPAGE;
		}

		switch (state)
		{
		case State.NONE:
			break;

		case State.TOP:
			// TOP画面に戻す
			GameStateManager.GotoScene(GameScene.Top);
			break;

		// The record panel has nested lists. IsReturnFromRecord first steps from the rank list to
		// the status list and from the status list to the game list; only from the game list does
		// Back return to TOP.
		case State.RECORD:
			if (IsReturnFromRecord() == true)
			{
				panelManager.BringIn((int)State.TOP);
			
				// 次戦登録
				SetUpDeckSignUp();
			}
			break;

		// Returning to TOP hides the match count, shows Next again, and refreshes the signup state
		// that depends on the TOP panel.
		case State.MYPAGE:
		case State.FRIEND:
			panelManager.BringIn((int)State.TOP);
            GameStateManager.DeactivateChildren(matchCount, false);
            GameStateManager.DeactivateChildren(NextButton.gameObject, true);
            matchCount.SetActiveRecursively(false);
            NextButton.gameObject.SetActiveRecursively(true);

            // 次戦登録
			SetUpDeckSignUp();
			break;

		// SetupMatch hid the Next button, so it is restored here before going back to MYPAGE, and
		// the main info window and match counter are shown again.
		case State.MATCH:
		case State.FRIEND_STATUS:
			GameStateManager.DeactivateChildren(NextButton.gameObject, true);
			NextButton.gameObject.SetActiveRecursively(true);
			panelManager.BringIn((int)State.MYPAGE);
			
			DispMainInfoWindow();
            matchCount.SetActive(true);
			
			break;

		case State.RESULT:
			// PreviousStateに戻る
			panelManager.MoveBack();
			break;
		}
	}

	/// 次へ移動、戻るオブジェクトのアクティブ制御
	private void ShowBarButtons(bool _flag)
	{
		// Shows or hides the Next and Back buttons together, including their child objects.
		GameStateManager.DeactivateChildren(NextButton.gameObject, _flag);
		GameStateManager.DeactivateChildren(BackButton.gameObject, _flag);
		NextButton.gameObject.SetActiveRecursively(_flag);
		BackButton.gameObject.SetActiveRecursively(_flag);
	}

	/// 期間の文字列を整形して返す
	private string FormatedDuringTime(CupSchedulePhaseData phaseData, string fmtText)
	{
		// 文字列変換
		DateTime startTime = System.DateTime.Parse(phaseData.start_at);
		// Builds the phase period text. start_at and end_at are read with DateTime.Parse, which
		// uses the current culture's format rules.
		DateTime endTime = System.DateTime.Parse(phaseData.end_at);
		// Showing the end one second early keeps a phase that ends exactly on the hour inside the
		// previous hour: an end of 00:00:00 is shown as 23:59 of the day before.
		endTime = endTime.AddSeconds(-1);							// 終了日時を1秒前にして表示する
		TimeSpan span = (endTime.Date - startTime.Date);
		// The end hour is counted from the start day's midnight, so a period crossing midnight
		// reads past 24. Example: start at 20:00 and end at 02:00 the next day; the end becomes
		// 01:59:59, the span is one day, so 24 + 1 = 25 and the text shows 25:59.
		int duringHours = (span.Days * 24) + endTime.Hour;			// ２４時超えて期間が続く場合を計算

		// 曜日文字列取得
		String startWeek = startTime.ToString("ddd", new CultureInfo("ja-JP"));

		// Arguments in order: start month, start day, Japanese short weekday name, start hour,
		// start minute, extended end hour, end minute. The text from TextDataManager decides which
		// of them are shown.
		return String.Format(fmtText, startTime.Month, startTime.Day, startWeek, startTime.Hour, startTime.Minute, duringHours, endTime.Minute);
	}

	/// <summary>
	/// Shows the box around the left-time label only when there is a left-time string, and calls
	/// SetActive only when that state actually changes.
	/// </summary>
	private void SetPhaseLeftTime(string strLeftTime)
	{
		bool usePhaseLeftTime = false;
		if (string.IsNullOrEmpty(strLeftTime) == false)
		{
			usePhaseLeftTime = true;
		}
		
		GameObject dialogLeftTime = LabelBarLeftTime.transform.parent.gameObject;
		if (dialogLeftTime.activeSelf != usePhaseLeftTime)
		{
			dialogLeftTime.SetActive(usePhaseLeftTime);
		}
	}

	/// 次戦登録の締め切りまでの残り時間を返す
	public static TimeSpan GetTimeSpanToTeamSignup(CupSchedulePhaseData phaseData, DateTime currentTime)
	{
		// 締め切りがフェイズ開始の何秒前かを取得
		int second_limit = 3600;
		// The signup deadline is the phase start minus CUP_TEAM_SIGNUP_TIME_LIMIT seconds, or
		// minus 3600 when that constant is missing. Example: start at 12:00, limit 3600 and now
		// 10:30 leave 30 minutes.
		GameConstantData gameconstData = GameConstantDataManager.Get("CUP_TEAM_SIGNUP_TIME_LIMIT");
		if (gameconstData != null) {
			second_limit = gameconstData.intValue;
		}

		// 締め切りまでの残り時刻
		var span = DateTime.Parse(phaseData.start_at).AddSeconds(-second_limit) - currentTime;
		// Whole seconds decide the clamp, so under one second left, or any time past the deadline,
		// returns TimeSpan.Zero, which the callers treat as the timeout.
		if ((int)span.TotalSeconds <= 0)
		{
			span = TimeSpan.Zero;
		}

		return span;
	}

	/// <summary>
	/// Writes the signup countdown and, while the label is visible in the hierarchy, switches to a
	/// done or timeout message. The label text is assigned on every call and is null when the label
	/// is hidden or there is no next phase.
	/// </summary>
	private void SetTeamSignUpState(DateTime currentTime)
	{
		string teamSignupStateText = null;
		
		if (LabelTeamSignUpLeftTime.gameObject.activeInHierarchy)
		{
			bool isTimeOver = false;
			if (nextPhase != null)
			{
				// 締め切りまでの残り時刻
				var span = GetTimeSpanToTeamSignup(nextPhase, currentTime);
				teamSignupStateText = 
					String.Format(TextDataManager.Change("C_CUP_TEAM_SIGNUP_LEFT_TIME"), (int)span.Days * 24 + (int)span.Hours, (int)span.Minutes, (int)span.Seconds);
				
				if (span.Equals(TimeSpan.Zero))
				{
					isTimeOver = true;
				}
			}

			// A registration takes priority over the timeout: a user who has signed up sees the
			// green done text even after the deadline.
			if (GameStateManager.IsCupDeckSignUp())
			{
				// 表示出し分け
				LabelTeamSignUpLeftTime.transform.parent.gameObject.SetActive(false);
				LabelTeamSignUpDone.transform.parent.gameObject.SetActive(true);
				LabelTeamSignUpDone.Text = TextDataManager.Change("C_CUP_TEAM_SIGNUP_DONE");
				LabelTeamSignUpDone.textColor = Color.green;
			}
			else if (isTimeOver)
			{
				// 登録済ではなく、タイムオーバーの場合
				mIsTeamSignupTimeOut = true;
				// 表示出し分け
				LabelTeamSignUpLeftTime.transform.parent.gameObject.SetActive(false);
				LabelTeamSignUpDone.transform.parent.gameObject.SetActive(true);
				LabelTeamSignUpDone.Text = TextDataManager.Change("C_CUP_TEAM_SIGNUP_TIME_OUT");
				LabelTeamSignUpDone.textColor = Color.red;

				// After the deadline the button is disabled and relabelled with the
				// not-registrable text, then recentred because the new text may have a different
				// line count.
				TeamSignUpButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				TeamSignUpButton.Text = TextDataManager.Change("C_CUP_NOT_DECK_SIGN_UP_BUTTON_TYPE2");
				VCenteringLabel(TeamSignUpButton);
			}
		}

		LabelTeamSignUpLeftTime.Text = teamSignupStateText;
	}

	/// トップページ上部真ん中のテキストを更新する。
	private void SetupBarText()
	{
		// Rebuilds the top bar every frame from the cached schedule, phase and result data. It
		// decides whether the user may move on (isNextCup) and sets the Next, Match and blank
		// buttons to match, collecting the reason for the blank button's dialog along the way.
		if (showBarText == false){
			return;
		}

		bool isCupNow = false;			//現在の大会
		string strBar = string.Empty;	//大会情報がない場合の表示文字列
		string strBar2 = string.Empty;	//現在の大会を表示する場合の文字列
		string strBarDuring = string.Empty;	//大会期間を表示する文字列
		string strLeftTime = string.Empty;	//フェイズ終了までの残り時間
		string strPhaseName = string.Empty;	//大会フェイズ名
		bool isNextCup = false; // 次へ進めない状態か判別するフラグ

		cantGoNextReasonTextId = "C_CUP_DIALOG_NEXT_REASON_CLOSE";
		cantGoNextReasonCupName = string.Empty;

		// 現在時刻を取得
		DateTime currentTime = GameStateManager.GetCurrentTime();

		if (nowPhase != null) {
			strPhaseName = nowSchedule.GetCupName(nowPhase.phase_number, false);
			// A negative span from the phase end means the phase has not ended yet.
			if (nowPhase.GetTimeSpanFromEnd(currentTime).TotalSeconds < 0d) {
				// 大会フェイズ開催中の場合
				bool isLose = false;
				// The user takes part in the running phase when its group number is set. Otherwise
				// earlier phases are scanned, and a group number in any of them means the user
				// played before and did not advance. Example: in phase 3 with group numbers 5, 7,
				// 0, index 2 is zero, the scan finds index 1 set, and the loss reason is used.
				if (nowCupResult != null
					&& nowCupResult.cup_number == nowSchedule.cup_number) {
					if (nowCupResult.group_number[nowPhase.phase_number - 1] != 0) {
						isCupNow = true;
					} else {
						for (int noPass = (nowPhase.phase_number - 2); noPass >= 0; noPass--) {
							if (nowCupResult.group_number[noPass] != 0) {
								isLose = true;
								break;
							}
						}
					}
				}
				if (isCupNow) {
					// 今大会に参加している場合
					strPhaseName = nowSchedule.GetCupName(nowPhase.phase_number, true);
					// Remaining time to the phase end is shown as total hours including whole
					// days, so 1 day and 2 hours left reads as 26 hours.
					TimeSpan spanLeft = (DateTime.Parse(nowPhase.end_at) - currentTime);
					strBar = strPhaseName;
					strBar2 = string.Empty;
					strLeftTime = String.Format(TextDataManager.Change("C_CUP_PHASE_END_LEFT_TIME"), (int)spanLeft.Days * 24 + (int)spanLeft.Hours, (int)spanLeft.Minutes, (int)spanLeft.Seconds);
					strBarDuring = FormatedDuringTime(nowPhase, TextDataManager.Change("C_CUP_PHASE_DURING_CURRENT"));

					// Reaching the phase's maximum games blocks Next only on the my page panel,
					// where Next would lead to a match.
					if (matchState == MATCH_STATE.MATCH_OVER && panelManager.CurrentPanel.index == (int)State.MYPAGE) {
						isNextCup = true;
						// 上限回数を超えて対戦できない場合
						cantGoNextReasonTextId = "C_CUP_DIALOG_NEXT_REASON_MAX_COUNT";
					}
				} else {
                    // Not taking part in the running phase: the bar announces the phase as
                    // opening, and Next is blocked with the closed reason or, after an earlier
                    // elimination, the loss reason.
                    strBar = string.Empty;
                    strBar2 = String.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_OPENING"), strPhaseName);
					strBarDuring = string.Empty;
					strLeftTime = string.Empty;
					isNextCup = true;

					if (isLose) {
						// 前のフェイズで敗退した場合
						cantGoNextReasonTextId = "C_CUP_DIALOG_NEXT_REASON_LOSE";
					}
				}
			} else {
				// The phase is over. Outside TOP the blank dialog names the finished phase.
				// Without a next phase ID the signup controls are hidden from now on. The bar then
				// announces the next scheduled phase, or shows the end text when none is known.
				if(panelManager.CurrentPanel.index != (int)State.TOP){
					// TOP以外では大会終了を理由として表示
					cantGoNextReasonTextId = "C_CUP_BARTEXT_CUP_END";
					cantGoNextReasonCupName = strPhaseName;
				}

				if (nowPhase.next_cup_schedule_phase_id == 0)
				{
					mIsHideTeamSignupButton = true;
				}
				if (nextPhase != null)
				{
					strPhaseName = nextSchedule.GetCupName(nextPhase.phase_number, false);
					strBar = string.Empty;
					strBar2 = String.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT"), strPhaseName, string.Empty);
					strBarDuring = FormatedDuringTime(nextPhase, TextDataManager.Change("C_CUP_PHASE_DURING_NEXT"));
				}
				else
				{
					// 次の大会が決まってない場合
					strBar = string.Empty;
					strBar2 = String.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_END"), strPhaseName);
				}
				isNextCup = true;
			}
		} else {
			// No running phase: Next is blocked in this branch whatever else holds, and the bar
			// shows the next phase or the undecided text.
			isNextCup = true;

			if (nextPhase != null)
			{
				strPhaseName = nextSchedule.GetCupName(nextPhase.phase_number, false);
                strBar = string.Empty;
                strBar2 = String.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT"), strPhaseName, string.Empty);
				strBarDuring = FormatedDuringTime(nextPhase, TextDataManager.Change("C_CUP_PHASE_DURING_NEXT"));
			}
			else
			{
				// 次の大会が決まってない場合
				strBar = string.Empty;
				strBar2 = TextDataManager.Change("C_CUP_BARTEXT_CUP_NEXT_UNDECIDED");
			}
		}

		// The bar labels are written only while the top panel is open, but the left-time label is
		// refreshed on every panel.
		if (panelManager.CurrentPanel.index == (int)State.TOP) {
			// 次へ進めない場合はRankingNumberを隠す
			if(RankingNumber.gameObject.activeInHierarchy == true){
				RankingNumber.gameObject.SetActive(isNextCup == false);
			}
			if (barText.Equals(strBar) == false) {
				LabelBar.Text = strBar;
				barText = strBar;
			}
			if (barText2.Equals(strBar2) == false) {
				LabelBar2.Text = strBar2;
				barText2 = strBar2;
			}
			if (barTextDuring.Equals(strBarDuring) == false) {
				LabelBarDuring.Text = strBarDuring;
				barTextDuring = strBarDuring;
			}
		}
		if (barTextLeftTime.Equals(strLeftTime) == false) {
			LabelBarLeftTime.Text = strLeftTime;
			barTextLeftTime = strLeftTime;
		}

		SetPhaseLeftTime(strLeftTime);

		SetTeamSignUpState(currentTime);

		// TOP and NONE show the to-cup label, and every later panel shows the to-match label.
		string nextButtonText = ((int)State.TOP >= panelManager.CurrentPanel.index) ? "C_CUP_NEXT_BUTTON_TO_CUP" : "C_CUP_NEXT_BUTTON_TO_MATCH";
		// Blocked: both buttons are disabled. Allowed: they are enabled, and the blinking overlay
		// is created once the gimmick has finished.
		if (isNextCup) {
			if (NextButton.controlState != UIButton.CONTROL_STATE.DISABLED)
				NextButton.SetControlState (UIButton.CONTROL_STATE.DISABLED);
			if (MatchButton.controlState != UIButton.CONTROL_STATE.DISABLED)
				MatchButton.SetControlState (UIButton.CONTROL_STATE.DISABLED);
		} else {
			if (NextButton.controlState == UIButton.CONTROL_STATE.DISABLED)
				NextButton.SetControlState (UIButton.CONTROL_STATE.NORMAL);
			if (MatchButton.controlState == UIButton.CONTROL_STATE.DISABLED)
				MatchButton.SetControlState (UIButton.CONTROL_STATE.NORMAL);
			
			CreateBlinkNextButton ();
		}
		NextButton.Text = TextDataManager.Change (nextButtonText);

		// The blank button covers Next while moving on is blocked, and tapping it opens the reason
		// dialog.
		if(BlankNextButton.gameObject.activeSelf != isNextCup)
			BlankNextButton.gameObject.SetActive (isNextCup);
		SetActiveBlinkNextButton(!isNextCup);

		HideTeamSignupObjs();
	}

	/// <summary>
	/// Overlay that blinks over Next. It is created once, after Gimmick reports done, and is shown
	/// only while Next is usable.
	/// </summary>
	private GameObject BlinkNextButton;
	private void CreateBlinkNextButton(){
		if(Gimmick.IsDone && BlinkNextButton == null)
			BlinkNextButton = CreateButtonEffect(NextButton.gameObject);
	}
	private void SetActiveBlinkNextButton(bool isActive){
		if(BlinkNextButton != null)
			BlinkNextButton.SetActive(isActive);
	}

	/// <summary>
	/// Called at the end of SetupBarText and SetUpDeckSignUp, so once mIsHideTeamSignupButton is
	/// set it overrides any activation made earlier in those methods.
	/// </summary>
	private void HideTeamSignupObjs()
	{
		// 次戦予約用のオブジェクト非表示制御
		if (mIsHideTeamSignupButton)
		{
			TeamSignUpButton.gameObject.SetActive(false);
			LabelTeamSignUpLeftTime.transform.parent.gameObject.SetActive(false);
			LabelTeamSignUpDone.transform.parent.gameObject.SetActive(false);
		}
	}

	/// カップ参加登録があるかどうか判定
	private bool isEntry(int _cup_number, int _phase_id)
	{
		return false;
	}

	/// デッキ編成サーバーと通信
	private void GetCupTeam()
	{
		// The saved cup team is cleared first. A cup number above zero fetches the team from the
		// server; otherwise the callback runs with null, and the chain continues without a team.
		int cup_number = GameStateManager.GetCupDeckCupNumber();
		GameStateManager.SaveCupTeamData(null);

		if (cup_number > 0) {
			new Network.MessageGetUserTeam(CallBackGetCupTeam, 0, cup_number, OnCallbackErrorDialog).Send();
		}
		else {
			CallBackGetCupTeam(null);
		}
	}

	/// デッキ編成サーバーと通信後のコールバック
	public bool CallBackGetCupTeam(Network.Message _message)
	{
		// A null message means no request was made and is handled like a success. A failed reply
		// returns false and ends the chain here.
		if (_message != null) {
			if (_message.IsSuccess == false) {
				return false;
			}

			Network.MessageGetUserTeam msg = (Network.MessageGetUserTeam)_message;
			GameStateManager.SaveCupTeamData(msg.TeamData);
		}

		GetCurrentCupFlags();
		return true;
	}
	
	private void GetCupState()
	{
		new Network.MessageGetCupInfo(CallBackGetState, OnCallbackErrorDialog).Send();
	}

	/// <summary>
	/// Second step of the start-up chain. It stores the cup info, refreshes user data and counters
	/// when the reply has them, resolves the current and next schedule, phase and regulation,
	/// copies the current and previous results, starts the awards window and moves on to the cup
	/// team.
	/// </summary>
	public bool CallBackGetState(Network.Message _message)
	{
		// 成功
		if (_message.IsSuccess == false) {
			return false;
		}

		Network.MessageGetCupInfo msg = (Network.MessageGetCupInfo)_message;
		
		// カップスケジュールIDと、フェイズIDの記憶
		GameStateManager.CupInfo.UpdateData (msg.InfoData);
		CupInfo cupInfo = GameStateManager.CupInfo.Value;
		
		GameStateManager.cupTeamRegistFlag = 0;
		
		// ベースユーザーデータ取得
		if (msg.MyData != null) {
			GameStateManager.UserData.UpdateData (msg.MyData);
			GameStateManager.SetInvitedNum (msg.MyData.friend_invited_count);
			GameStateManager.SetInboxNum (msg.MyData.user_box_cnt);
		}
		
		// 現在のスケジュールID、フェイズID取得
		currentScheduleID = cupInfo.current_cup_schedule_id;
		currentPhaseNumber = cupInfo.current_cup_phase_number;
		nowSchedule = null;
		nowPhase = null;
		nowRegulation = null;
		if (currentScheduleID > 0) {
			nowSchedule = CupScheduleDataManager.Get(currentScheduleID);
			if (nowSchedule != null) {
				nowPhase = CupSchedulePhaseDataManager.GetData(nowSchedule.cup_schedule_phase_group_id,currentPhaseNumber);
				nowRegulation = CupRegulationDataManager.Get(nowSchedule.cup_regulation_id);
			}
		}
		
		// 次回スケジュールID、フェイズID取得
		nextScheduleID = cupInfo.next_cup_schedule_id;
		nextPhaseNumber = cupInfo.next_cup_phase_number;
		nextSchedule = null;
		nextPhase = null;
		nextRegulation = null;
		if (nextScheduleID > 0) {
			nextSchedule = CupScheduleDataManager.Get(nextScheduleID);
			if (nextSchedule != null) {
				nextPhase = CupSchedulePhaseDataManager.GetData(nextSchedule.cup_schedule_phase_group_id,nextPhaseNumber);
				nextRegulation = CupRegulationDataManager.Get(nextSchedule.cup_regulation_id);
			}
		}

		nowCupResult = cupInfo.current_cup_result;
		previousCupResult = cupInfo.previous_cup_result;

		// The awards window gets the running cup's number, the next cup's number when nothing is
		// running, or 0 when neither is known.
		int cupNumber = 0;
		if (nowSchedule != null) {
			cupNumber = nowSchedule.cup_number;
		}
		if ((cupNumber == 0) && (nextSchedule != null)) {
			cupNumber = nextSchedule.cup_number;
		}
		awardsWindow.StartChange(cupNumber, 3.0f);

		// デッキ編成を取得
		GetCupTeam();

		return true;
	}
	
	private void GetCurrentCupFlags()
	{
		for (int i = 0; i < nowCupFlags.Length; i++) {
			nowCupFlags[i] = false;
		}
		
		// Clears the current flags and requests them for the current cup number. With no current
		// result, or a cup number of 0, the callback runs with null and the flags stay all false.
		if ((nowCupResult != null)
			&& (nowCupResult.cup_number != 0)) {
			new Network.MessageGetCupCalculatedFlags(nowCupResult.cup_number,CallBackGetCurrentCupFlags, OnCallbackErrorDialog).Send();	
		}
		else {
			CallBackGetCurrentCupFlags(null);
		}
	}
	
	public bool CallBackGetCurrentCupFlags(Network.Message _message)
	{
		if (_message != null) {
			Network.MessageGetCupCalculatedFlags msg = (Network.MessageGetCupCalculatedFlags)_message;
			if (msg.IsSuccess == false) {
				return false;
			}

			nowCupFlags = msg.Flags;
		}
		
		// The flags are fetched in a fixed order, current then previous, because the result search
		// that follows reads both arrays.
		GetPreviousCupFlags();
		return true;
	}
	
	private void GetPreviousCupFlags()
	{
		for (int i = 0; i < previousCupFlags.Length; i++) {
			previousCupFlags [i] = false;
		}
		
		if ((previousCupResult != null)
			&& (previousCupResult.cup_number != 0)){
			new Network.MessageGetCupCalculatedFlags(previousCupResult.cup_number,CallBackGetPreviousCupFlags, OnCallbackErrorDialog).Send();
		}
		else {
			CallBackGetPreviousCupFlags(null);
		}
	}
	
	public bool CallBackGetPreviousCupFlags(Network.Message _message)
	{
		if (_message != null) {
			Network.MessageGetCupCalculatedFlags msg = (Network.MessageGetCupCalculatedFlags)_message;
			if (msg.IsSuccess == false) {
				return false;
			}

			previousCupFlags = msg.Flags;
		}

		// 結果表示の必要性を確かめ
		int scheduleID = -1;
		// An unviewed result from the previous cup is shown before one from the current cup. When
		// neither search finds a phase, the bar is enabled and the top panel opens.
		int phaseNumber = 0;
		int rank = 0;
		if (GetShowRsultPreviousCupScheduleID (out scheduleID, out phaseNumber, out rank)) {
			isCupRsult = true;
		} else if (GetShowRsultCurrentCupScheduleID (out scheduleID, out phaseNumber, out rank)) {
			isCupRsult = true;
		} else {
			isCupRsult = false;
		}

		if (isCupRsult) {
			ShowCupResult(scheduleID, phaseNumber, rank);
		} else {
			showBarText = true;
			ShowBarButtons (true);
			GameStateManager.DeactivateChildren (LabelBar.gameObject, true);
			GameStateManager.DeactivateChildren (LabelBar2.gameObject, true);
			LabelBar.gameObject.SetActiveRecursively (true);
			LabelBar2.gameObject.SetActiveRecursively (true);
			SetupBarText ();
			panelManager.BringIn ((int)State.TOP);
			SetupTop ();
			SetUpDeckSignUp ();	// 次戦登録
			// The first-visit guidance starts only when no cup result has been shown in this scene
			// instance.
			if (!showedCupResult) {
				GuidanceManager.StartGuidanceStateEasy (GuidanceState.REPRESENTATION_GAME_FIRST_DIALOG, true);
			}
		}

		return true;
	}

	/// 次戦登録表示・非表示、次戦登録状況表示の更新
	private void SetUpDeckSignUp()
	{
		// Works out whether the team signup button is enabled. registration_flag comes from the
		// running phase's regulation while a phase is open, otherwise from the next phase's
		// regulation, and the cases below can force it to 0. NotTeamSignUpMessageNo records which
		// text the disabled button and its popup use: 1 when the regulation allows registration, 2
		// otherwise.
		TeamSignUpButton.Text = TextDataManager.Change("C_CUP_DECK_SIGN_UP_BUTTON");

		int registration_flag = 0;	// 登録可能フラグ 0:待機 1:次戦登録可能	

		bool isCupDeckSignUp = GameStateManager.IsCupDeckSignUp();

		int userLevel = 0;
		CupInfo cupInfo = GameStateManager.CupInfo.Value;
		UserData user = GameStateManager.UserData.Value;
		if (user != null) {
			userLevel = user.level;
		}

		if (isCupDeckSignUp == true)
		{
			TeamSignUpButton.Text = TextDataManager.Change("C_CUP_DECK_CHANGE_UP_BUTTON");
		}

		NotTeamSignUpMessageNo = 0;
		// During an open phase only users who have already registered a deck can change it; the
		// others get the disabled button.
		if ((nowPhase != null) && nowPhase.IsOpening(GameStateManager.GetCurrentTime()))
		{
			registration_flag = nowRegulation.registration_flag;
			if (registration_flag == 1) {
				NotTeamSignUpMessageNo = 1;
			}
			else {
				NotTeamSignUpMessageNo = 2;
			}
			if (cupInfo != null && isCupDeckSignUp == false){
				registration_flag = 0;
			}
		}
		else if (nextPhase != null)
		{
			// フェーズ中ではない場合、次回のレギュレーションで判定
			registration_flag = nextRegulation.registration_flag;
			if (registration_flag == 1) {
				NotTeamSignUpMessageNo = 1;
			}
			else {
				NotTeamSignUpMessageNo = 2;
			}
			// For the next phase, new registrations are accepted only for phase 1; later phases
			// require an existing registration.
			if (nextPhase.phase_number != 1 && isCupDeckSignUp == false){
				registration_flag = 0;
			}
			// Level cap check, where a max_level of 0 means no cap. Example: with max_level 30 and
			// user level 35, an unregistered user gets the disabled button, and a registered one
			// gets the warning flag only when the next phase is phase 1.
			if (nextRegulation.max_level > 0) {
				if (userLevel > nextRegulation.max_level) {
					if (isCupDeckSignUp == true) {
						RegulationWarning = true;
						if (nextPhase.phase_number != 1) {
							RegulationWarning = false;
						}
					} else {
						registration_flag = 0;
					}
				}
			}
			// Once the next cup's groups are drawn, a user who has not registered can no longer
			// join.
			if (nextPhase.phase_number == 1 && isCupDeckSignUp == false && cupInfo.IsNextRegistCupGrouped())
			{
				// 次回大会でグループ分け済みの場合は登録不可
				registration_flag = 0;
			}
			// No level warning once the registration is already grouped.
			if (cupInfo.IsNextRegistCupRegisteredAndGrouped())
			{
				RegulationWarning = false;
			}
		}

		UIButton.CONTROL_STATE teamControleState;
		bool isShowDialog;
		// 登録可能か調べ、不可能な場合は「次戦登録不可能」と表示する
		if (registration_flag == 0) {
			// The disabled button's text depends on NotTeamSignUpMessageNo, and the signup dialogs
			// are shown only for an enabled button.
			teamControleState = UIButton.CONTROL_STATE.DISABLED;
			isShowDialog = false;

			string messageTextId = (NotTeamSignUpMessageNo == 1) ? "C_CUP_NOT_DECK_SIGN_UP_BUTTON_TYPE2" : "C_CUP_NOT_DECK_SIGN_UP_BUTTON_TYPE3";
			TeamSignUpButton.Text = TextDataManager.Change(messageTextId);
		}
		else {
			teamControleState = UIButton.CONTROL_STATE.NORMAL;
			isShowDialog = true;
		}

		// ボタンの状態を設定
		TeamSignUpButton.SetControlState(teamControleState);
		
		// ボタンの状態に応じて、次戦登録日時ダイアログの表示を切り替える
		LabelTeamSignUpLeftTime.transform.parent.gameObject.SetActive (isShowDialog);
		LabelTeamSignUpDone.transform.parent.gameObject.SetActive (isShowDialog);
		
		VCenteringLabel(TeamSignUpButton);

		// 情報の再表示
		DispMainInfoWindow();

		bool isShowRank = false;
		// The rank badge shows only while the running phase is still open and the user has a group
		// in it. A rank-out value with a by-default pass is shown with the by-default image. The
		// scale is one while the image is applied and is then reduced to a quarter.
		if (nowPhase != null) {
			System.DateTime currentTime = GameStateManager.GetCurrentTime ();
			if (nowPhase.GetTimeSpanFromEnd (currentTime).TotalSeconds < 0d
			    && nowCupResult != null
			    && nowCupResult.cup_number == nowSchedule.cup_number
			    && nowCupResult.group_number [nowPhase.phase_number - 1] != 0) {
				int rankIndex = nowPhase.phase_number - 1;
				int ranking = nowCupResult.ranking [rankIndex];
				if (ranking == CupResultRankImage.RANK_OUT
				    && nowCupResult.passed [rankIndex] == CupResultInfo.PASSED.WIN_BY_DEFAULT) {
					ranking = CupResultRankImage.RANK_WIN_BY_DEFAULT;
				}
				RankingNumber.transform.localScale = Vector3.one;
				RankingNumber.SetImage (ranking, 1.0f);
				RankingNumber.transform.localScale = Vector3.one * 0.25f;
				isShowRank = true;
			}
			RankingNumber.gameObject.SetActive (isShowRank);
		}
		// 順位表示が無いなら、期間も非表示にする
		if (isShowRank == false) {
			// Without a rank badge the left-time box is hidden as well.
			SetPhaseLeftTime (null);
		}

		SetTeamSignUpState(GameStateManager.GetCurrentTime());

		// The button is activated here, and HideTeamSignupObjs may hide it again straight away.
		TeamSignUpButton.gameObject.SetActive(true);
		HideTeamSignupObjs();
	}

	/// ラベルボタンの上下センタリング
	private void VCenteringLabel(LabelButton labelButton, float orgVertical = 0f)
	{
		// Moves a button label vertically. A single-line text is shifted down by a quarter of its
		// text height; the shift is added to the current y and skipped when y already equals the
		// offset, so from y 0 with text height 20 the label moves to -5 and stays there on later
		// calls. A text with a line break is reset to orgVertical, 0 by default, but only while
		// the label is active.
		if (string.IsNullOrEmpty(labelButton.Text)) {
			return;
		}

		Transform labelTransform = labelButton.view.transform;
		if (labelButton.Text.IndexOf(Environment.NewLine) < 0)
		{
			//改行が含まれていないので、1行で表示する
			float vertical = -labelButton.view.textHeight * 0.25f;
			if (labelTransform.localPosition.y != vertical)
			{
				Vector3 pos = labelTransform.localPosition;
				pos.y += vertical;
				labelTransform.localPosition = pos;
			}
		}
		else
		{
			//改行が含まれているので2行で表示するので、座標を元に戻す
			if (labelTransform.gameObject.activeInHierarchy)
			{
				if (labelTransform.localPosition.y != orgVertical)
				{
					Vector3 pos = labelTransform.localPosition;
					pos.y = orgVertical;
					labelTransform.localPosition = pos;
				}
			}
		}
	}
	
	/// 情報ウィンドウを表示する
	private void DispMainInfoWindow()
	{
		// TOPとマイページでのみ情報ウィンドウを表示
		bool isOpen = false;
		// The main info window is shown only on TOP and MYPAGE. The countdown sprite moves between
		// two anchors: to CountDownAnchors[1] on the match panel and back to CountDownAnchors[0]
		// on TOP and MYPAGE, then its x and y are reset. On other panels it stays where it is.
		bool isCheck = false;
		
		State activePanel = (State)panelManager.CurrentPanel.index;
		
		if ((activePanel == State.TOP) || (activePanel == State.MYPAGE)) {
			isOpen = true;
		}
		
		MainInfoWindow.SetActive(isOpen);
		
		// 次戦登録ボタンをチェック
		isCheck = TeamSignUpButton.gameObject.activeSelf;
		
		PackedSprite[] packSprites;
		PackedSprite countDownSprite = null;
		if ( activePanel == State.MATCH ) {
			packSprites = CountDownAnchors[0].GetComponentsInChildren<PackedSprite>(true);
			if (packSprites != null && packSprites.Length > 0) {
				countDownSprite = packSprites[0];
			}
			if (countDownSprite != null) {
				Utility.SetParent(CountDownAnchors[1], countDownSprite.gameObject);
			}
			isCheck = false;
		}
		else if ((activePanel == State.TOP) || (activePanel == State.MYPAGE)) {
			packSprites = CountDownAnchors[1].GetComponentsInChildren<PackedSprite>(true);
			if (packSprites != null && packSprites.Length > 0) {
				countDownSprite = packSprites[0];
			}
			if (countDownSprite != null) {
				Utility.SetParent(CountDownAnchors[0], countDownSprite.gameObject);
			}
			isCheck = true;
		}

		if (countDownSprite != null) {
			countDownSprite.transform.localPosition = new Vector3 (0f, 0f, countDownSprite.transform.localPosition.z);
			GameStateManager.DeactivateChildren(countDownSprite.gameObject, true);
			countDownSprite.gameObject.SetActiveRecursively(true);
		}

		// The signup button is hidden on MATCH, shown on TOP and MYPAGE, and left as it is on
		// other panels. Its done label follows only while the button is enabled.
		TeamSignUpButton.gameObject.SetActive(isCheck);

		if (TeamSignUpButton.controlState != UIButton.CONTROL_STATE.DISABLED) {
			// ボタンが有効な場合のみ登録状況を表示
			LabelTeamSignUpDone.transform.parent.gameObject.SetActive(isCheck);
		}
		
		// 記録画面では戻るボタンを隠す
		bool homeIsCheck = true;
		// The record panel hides the parent of the Back button.
		if (activePanel == State.RECORD) {
			homeIsCheck = false;
		}
		BackButton.transform.parent.gameObject.SetActive(homeIsCheck);
	}

	/// 現在開催中のフェイズのランキングを取得
	private void GetCurrentCupRanking()
	{
		// すでに取得済みの場合は、処理読み飛ばし
		if (isGetRanking == false) {
			// マイページ情報
			if (currentScheduleID > 0 && currentPhaseNumber > 0) {
				// Fetches the ranking for the running phase only when both IDs are positive;
				// otherwise the callback runs with null, and the ranking from before is kept.
				new Network.MessageGetCupRankUsers(currentScheduleID,currentPhaseNumber,CallBackGetCurrentCupRanking).Send();
			}
			else {
				CallBackGetCurrentCupRanking(null);
			}
		}
		else {
			// 次の「表示する情報一覧」を呼び出し
			GetHelper();
		}
	}
	
	/// <summary>
	/// On success this replaces MyPageRankingInfo, writes the user's phase ranking into
	/// nowCupResult, adds the user's own row when the list lacks it and inserts a border row at the
	/// promotion line, then continues to GetHelper. A failed reply releases the lock and stops the
	/// chain.
	/// </summary>
	public bool CallBackGetCurrentCupRanking(Network.Message _message)
	{
		if (_message != null) {
			Network.MessageGetCupRankUsers msg = (Network.MessageGetCupRankUsers)_message;
			if (msg.IsSuccess == false) {
				isPushButton = false;
				return false;
			}
			MyPageRankingInfo.Clear();
			MyPageRankingInfo = msg.RankingList;

			if (nowPhase != null) {
				UserData mydata = GameStateManager.UserData.Value;
				int leagueRank = 0;
				if (MyPageRankingInfo.Count > 0) {
					bool isFoundMyData = false;
					for (int index = 0; index < MyPageRankingInfo.Count; index++) {
						// Matching by user ID copies the server's phase ranking into the shared
						// result, so SetMyData and SetupMyPage later show the fresh rank.
						if (mydata.id == MyPageRankingInfo[index].user.id) {
							int noChosing = nowPhase.phase_number - 1;
							nowCupResult.ranking[noChosing] = MyPageRankingInfo[index].phase_ranking;
							isFoundMyData = true;
							break;
						}
					}
					// 自分が見つからなかったら、新しく作成して末尾に追加
					if (isFoundMyData == false) {				
						// When the user is not in the list, a row built from the current result
						// and CupInfo's league ranking is appended at the end.
						CupInfo cupInfo = GameStateManager.CupInfo.Value;
						if (cupInfo != null) {
							leagueRank = cupInfo.league_ranking;
						}
						CupRankingInfo myCupRankInfo = new CupRankingInfo(mydata, nowCupResult, 0, leagueRank, 0);
						MyPageRankingInfo.Add(myCupRankInfo);
					}

					// 最終フェイズ以外は進出ラインに境界線を挿入
					if (nowPhase.phase_number != (int)CupPhase.FINAL && nowRegulation.JapanCupFlag == 0) {
 						// The border row is placed only outside the final phase and when
 						// JapanCupFlag is 0. It goes before the first entry ranked beyond
 						// next_phase_ranking or unranked (0), and never at index 0. Example:
 						// next_phase_ranking 4 with ranks 1, 2, 3, 4, 5 puts the border before
 						// rank 5.
 						int promotionCount = nowPhase.next_phase_ranking;
						for (int preIndex = 0; preIndex < MyPageRankingInfo.Count; preIndex++) {
							if (MyPageRankingInfo[preIndex].phase_ranking > promotionCount ||
								MyPageRankingInfo[preIndex].phase_ranking == 0) {
								if (preIndex > 0) {
									// 境界線入力
									CupRankingInfo borderInfo = new CupRankingInfo(null, null, 0, 0, 0);
									MyPageRankingInfo.Insert (preIndex, borderInfo);
								}
								break;
							}
						}
					}
				} else if (nowCupResult.passed[nowPhase.phase_number - 1] == CupResultInfo.PASSED.WIN_BY_DEFAULT) {
					CupInfo cupInfo = GameStateManager.CupInfo.Value;
					if (cupInfo != null) {
						leagueRank = cupInfo.league_ranking;
					}
					CupRankingInfo myCupRankInfo = new CupRankingInfo(mydata, nowCupResult, 0, leagueRank, 0);
					MyPageRankingInfo.Add(myCupRankInfo);
				}
			}

			isUpdateMyPageRanking = true;	// マイページリストを更新
		}
		
		// 次の「表示する情報一覧」を呼び出し
		GetHelper();

		// Marked as fetched after GetHelper has been called, so the next Next press reuses this
		// ranking.
		isGetRanking = true;
		
		return true;
	}

	public void GetUserCupResults()
	{
		new Network.MessageGetUserCupResults(CallBackGetUserCupResults).Send();
	}
	
	public bool CallBackGetUserCupResults(Network.Message _message)
	{	
		// Groups the user's past cup results into at most three year buckets, by the start year of
		// each cup's phase 1, and then fills the tab slots. Results are visited from the end of
		// the list. A cup whose schedule or phase 1 is missing is skipped, and results from a
		// fourth distinct year are ignored.
		Network.MessageGetUserCupResults msg = (Network.MessageGetUserCupResults)_message;
		
		if (msg.IsSuccess == false) {
			isPushButton = false;
			return false;
		}
		
		// 取得した成績をクリアし、更新
		{
			// Every slot is emptied first, so a reload does not mix with data from before.
			int i, k;
			yearNum = 0;
			for (i = 0; i < RepresentationGameScene.OLD_RECORD_YEAR_NUM; i++) {
				resultsYearList[i] = 0;
				if (listCupResults[i] == null) {
					listCupResults[i] = new List<CupResultInfo>();
				}
				listCupResults[i].Clear();
			}

			List<CupResultInfo> year1List = new List<CupResultInfo>();
			List<CupResultInfo> year2List = new List<CupResultInfo>();
			List<CupResultInfo> year3List = new List<CupResultInfo>();

			List<CupResultInfo> results = msg.UserCupResultList;
			if (results != null) {
				for (i = results.Count - 1; i >= 0; i--) {
					CupScheduleData schedule = CupScheduleDataManager.GetDataFromCupNumber(results[i].cup_number);
					if (schedule != null)  {
						CupSchedulePhaseData phase = CupSchedulePhaseDataManager.GetData(schedule.cup_schedule_phase_group_id, 1);
						if (phase != null) {
							DateTime startTime = DateTime.Parse(phase.start_at);
							int cupYear = startTime.Year;
							int yearIndex = -1;
							for (k = 0; k < resultsYearList.Length; k++) {
								if ((resultsYearList[k] != 0)
									&& (cupYear == resultsYearList[k])) {
									yearIndex = k;
									break;
								}
							}
							// A year seen for the first time takes the next free slot. The
							// yearIndex here is a local variable and leaves the field of the same
							// name untouched.
							if (yearIndex == -1) {
								if (yearNum >= RepresentationGameScene.OLD_RECORD_YEAR_NUM) {
									continue; // 上限年数を超えた分は無視
								}
								resultsYearList[yearNum] = cupYear;
								yearIndex = yearNum;
								yearNum += 1;
							}
							switch (yearIndex) {
							case 0:
								year1List.Add (results[i]);
								break;
							case 1:
								year2List.Add (results[i]);
								break;
							case 2:
								year3List.Add (results[i]);
								break;
							default:
								break;
							}
						}
					}
				}
				// 新しい順に並び替え
				for (i = 0; i < yearNum; i++) {
					// Each pass takes the slot with the largest year still left, puts the bucket
					// numbered by the pass into it, and zeroes that year so the next pass finds
					// the next one.
					int smallYear = 0;
					int smallIndex = -1;
					for (k = 0; k < resultsYearList.Length; k++) {
						if ((resultsYearList[k] != 0) && (resultsYearList[k] > smallYear)) {
							smallIndex = k;
							smallYear = resultsYearList[k];
						}
					}
					if (smallIndex != -1) {
						switch (i) {
						case 0:
							listCupResults[smallIndex] = year1List;
							break;
						case 1:
							listCupResults[smallIndex] = year2List;
							break;
						case 2:
							listCupResults[smallIndex] = year3List;
							break;
						default:
							break;
						}
						resultsYearList[smallIndex] = 0;
					}
				}
				// 年数一覧を再設定する
				for (i = 0; i < RepresentationGameScene.OLD_RECORD_YEAR_NUM; i++) {
					// Tab years are read back from the first result in each slot, so a tab's label
					// matches the list in its slot. Empty slots become -1, and their tabs are
					// hidden.
					if (listCupResults[i].Count > 0) {
						CupScheduleData schedule = CupScheduleDataManager.GetDataFromCupNumber(listCupResults[i][0].cup_number);
						CupSchedulePhaseData phase = CupSchedulePhaseDataManager.GetData(schedule.cup_schedule_phase_group_id, 1);
						DateTime startTime = DateTime.Parse(phase.start_at);
						resultsYearList[i] = startTime.Year;
					} else {
						resultsYearList[i] = -1;
					}
				}
			}
		}
		
		// Results are loaded once per scene instance; later, OnClickRecord opens the panel from
		// this cache.
		isLoadedOldRecord = true;
		
		// The record panel opens on the first tab.
		if (panelManager.CurrentPanel.index != (int)RepresentationGameScene.State.RECORD) {
			isPushButton = true;
			// 画面遷移
			panelManager.BringIn((int)RepresentationGameScene.State.RECORD);
			
			yearIndex = 0;
			SetupHistory(0);
			
			// 情報の再表示
			DispMainInfoWindow();
		}
		
		return true;
	}
	
	/// ヘルパーリストを取得
	private void GetHelper()
	{
		// すでに取得済みの場合は、処理読み飛ばし
		if (isGetHelper == false) {
			// The helper request needs the running phase and its regulation's max_friends. With no
			// running schedule the callback gets null instead.
			if (currentScheduleID != 0) {
				new Network.MessageGetHelpers(currentScheduleID, nowPhase.id, nowRegulation.max_friends,CallBackGetHelper).Send();
			}
			else {
				CallBackGetHelper(null);
			}
		}
		else {
			// Cached path: goes straight to MYPAGE with the helper list from the earlier fetch.
			isGetHelper = true;
			// 画面遷移
			panelManager.BringIn((int)State.MYPAGE);

			SetupMyPage();
		}
	}
	
	public bool CallBackGetHelper(Network.Message _message)
	{
		if (_message != null) {
			Network.MessageGetHelpers msg = (Network.MessageGetHelpers)_message;
			if (msg.IsSuccess == false) {
				// A closed cup restarts from GetCupState. Passed-by-default, not-joined and
				// not-reached errors are accepted and still open MYPAGE with the previous helper
				// list. Any other error releases the lock and stops the chain.
				if (msg.IsCupNotOpen) {
					GetCupState();
					return true;
				} else if (msg.IsPassedByDefault == false && msg.IsNotJoinedCup == false && msg.IsNotReachedPhase == false) {
					isPushButton = false;
					return false;
				}
			} else {
				helperList = msg.CupHelperList;
				
				isUpdateHelper = true;	// ヘルパーリストを更新
			}
		}
		
		isGetHelper = true;
		// 画面遷移
		panelManager.BringIn((int)State.MYPAGE);

		SetupMyPage();
		return true;
	}

	/// 結果を表示済みとしてサーバーに保存する
	private void SaveCupResultViewed(int _schedule_id, int _phase_number)
	{
		// Resolves the phase ID from the schedule's phase group and the phase number, and saves
		// the result as viewed first; the dialog opens only in the callback.
		CupScheduleData schedule = CupScheduleDataManager.Get(_schedule_id);
		CupSchedulePhaseData phase = CupSchedulePhaseDataManager.GetData(schedule.cup_schedule_phase_group_id, _phase_number);
		new Network.MessageSaveCupResultViewed(_schedule_id, phase.id, CallBackSaveResultViewed, OnCallbackErrorDialog).Send();
	}

	/// 結果を表示済みとしてサーバーに保存する、のコールバック
	public bool CallBackSaveResultViewed(Network.Message _message)
	{
		// On success, the user and tutorial data from the reply are applied, and then the result
		// presentation starts.
		if (_message.IsSuccess == false) {
				return false;
		}

		Network.MessageSaveCupResultViewed msg = (Network.MessageSaveCupResultViewed)_message;
		UserData user = msg.UserData;
		
		GameStateManager.UpdateUserAndTutorial2Data(user);

		SetupCupResult();

		return true;
	}
	
	/// 対戦相手のデータを取得
	private void GetOpponentData()
	{
		// スケジュールIDとフェイズIDが登録されていて初めて次戦の相手を聞く事ができる
		if (nowSchedule != null) {
			// The opponent request needs the running schedule and phase; without a schedule the
			// lock is simply released.
			new Network.MessageGetCupMatchOpponent(nowSchedule.id, nowPhase.id, CallbackMessageGetOpponent).Send();
		}
		else
		{
			isPushButton = false;
		}
	}
	
	/// 対戦相手を受け取った時の処理
	private bool CallbackMessageGetOpponent(Network.Message _message)
	{
		if (_message != null) {
			Network.MessageGetCupMatchOpponent msg = (Network.MessageGetCupMatchOpponent)_message;
			
			if (msg.IsSuccess == false) {
				string errortext = null;
				bool reload = false;
				// Errors map to dialogs. A closed cup, or not entered or not reached, shows an
				// error dialog and reloads the cup state after it closes. Passed by default shows
				// an info dialog and only releases the lock. User data from the reply, when
				// present, is applied after the dialog closes. Other errors release the lock
				// without a dialog.
				if (msg.IsCupNotOpen) {
					errortext = TextDataManager.Change("C_CUP_MESSAGE_ERROR_CUP_END");
					reload = true;
				} else if (msg.IsPassedByDefault) {
					errortext = TextDataManager.Change("C_CUP_MESSAGE_ERROR_NO_OPPONENT");
				} else if (msg.IsNotJoinedCup || msg.IsNotReachedPhase) {
					errortext = TextDataManager.Change("C_CUP_MESSAGE_NOT_ENTRY");
					reload = true;
				}
				if (string.IsNullOrEmpty(errortext) == false) {
					DialogManager dialogManager = DialogManager.Instance;
					dialogManager.CallAppliDialog(errortext,(reload ? SystemDialog.AppearanceType.Error : SystemDialog.AppearanceType.Infomation),SystemDialog.ButtonType.Ok,delegate(Dialog dialog, int result)	
					{
						if (reload) {
							GetCupState();
						}
						else {
							isPushButton = false;
						}

						UserData user = msg.UserData;
						if(user != null)
						{
							GameStateManager.UpdateUserAndTutorial2Data(user);
							StartT2MissionClear();
						}

						return;
					},0f);
					return true;
				}
				else
				{
					isPushButton = false;
					return false;
				}
			}
			
			// A successful reply sets the opponent type to user team. Its record fields feed
			// SetOpponentData, which SetupMatch calls after the panel changes.
			opponent = msg.Opponent;
			opposingUser = opponent.user;

            opponentType = OpponentType.UserTeam;

			opponentWinCnt = msg.WinCount;
			opponentLoseCnt = msg.LoseCount;
			opponentDrawCnt = msg.DrawCount;
			opponentRanking = msg.Rank;
			opponentScoreDiff = msg.ScoreDiff;
			
			
			// 画面遷移
			panelManager.BringIn((int)State.MATCH);
			
			// 試合開始パネルを表示する
			SetupMatch();

			// 情報の再表示
			DispMainInfoWindow();
		}
		else
			isPushButton = false;

		
		return true;
	}
	
	/// 各フェーズのランキング取得
	private void GetCupRanking(int _schedule_id, int _phase_number)
	{
		// Only positive IDs send a request; otherwise the rank list is shown empty.
		if (_schedule_id > 0 && _phase_number > 0) {
			new Network.MessageGetCupRankUsers(_schedule_id,_phase_number,CallBackGetCupRanking).Send();
		}
		else {
			// 表示対象ユーザーリストを更新
			CallBackGetCupRanking(null);
		}
	}

	public bool CallBackGetCupRanking(Network.Message _message)
	{
		if (_message != null) {
			Network.MessageGetCupRankUsers msg = (Network.MessageGetCupRankUsers)_message;
			if (msg.IsSuccess == false) {
				isPushButton = false;
				return false;
			}
			// 表示対象ユーザーリストを更新
			SetupGameRankList(msg.RankingList, msg.ScheduleID, msg.SchedulePhaseNumber);
		}
		else {
			SetupGameRankList(null, 0, 0);
		}

		return true;
	}
	
	/// フレンド申請を送る
	public void FriendInviting(UserData _user, RepresentationGameScene.CallbackInviting _callback)
	{
		// Takes the lock while the friend request is in progress. With no user or no friend
		// manager the lock is released at once.
		if (isPushButton) return;

		if(newsView.IsOpen())
			return;

     	isPushButton = true;

		if (_user != null)
		{
			FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
			if (manager != null)
			{
				// The club name is kept for the result messages.
				invitingClubName = _user.club_name;
				// リクエスト送信
				manager.ProposeFriendships(_user.id, new FD_FriendDataManager.Callback(CallBackFriendInviting));
				callback = _callback;
				return;
			}
		}
		isPushButton = false;
	}

	private void CallBackFriendInviting(FD_FriendDataManager.RESULT _result)
	{
		string errortext = null;
		SystemDialog.AppearanceType apeariance_type = SystemDialog.AppearanceType.Infomation;

		// Maps each result to a message and a dialog style. The caller's callback gets 1 on
		// success and when a relationship already exists, so the caller can treat those cases
		// alike. Results not listed here show no dialog, and the lock is released in every case.
		if (_result == FD_FriendDataManager.RESULT.SUCCESS)
		{
			errortext = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_COMPLETE_INVITING"), invitingClubName);
			apeariance_type = SystemDialog.AppearanceType.Infomation;

			if (callback != null) {
				callback(1);
			}
		}
		else if (_result == FD_FriendDataManager.RESULT.INVITER_OVER)
		{
			// 招待側人数限界
			UserData user = GameStateManager.UserData.Value;
			// The inviter-limit message shows the user's total of friends, outgoing invitations
			// and incoming invitations.
			int sum = user.friend_count + user.friend_inviting_count + user.friend_invited_count;
			errortext = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITER_OVER"), sum);
			apeariance_type = SystemDialog.AppearanceType.Warning;
		}
		else if (_result == FD_FriendDataManager.RESULT.TARGET_OVER)
		{
			// 招待相手人数限界
			errortext = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_TARGET_OVER"), invitingClubName);
			apeariance_type = SystemDialog.AppearanceType.Warning;
		}
		else if (_result == FD_FriendDataManager.RESULT.ALREADY_INVITING)
		{
			// 既に招待済み
			errortext = TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY");
			apeariance_type = SystemDialog.AppearanceType.Warning;
			if (callback != null) {
				callback(1);
			}
		}
		else if (_result == FD_FriendDataManager.RESULT.ALREADY_INVITED)
		{
			// 既に相手から招待されている
			errortext = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY"), invitingClubName);
			apeariance_type = SystemDialog.AppearanceType.Warning;
			if (callback != null) {
				callback(1);
			}
		}
		else if (_result == FD_FriendDataManager.RESULT.ALREADY_FRIEND)
		{
			// 既に相手はフレンド
			errortext = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY"), invitingClubName);
			apeariance_type = SystemDialog.AppearanceType.Warning;
			if (callback != null) {
				callback(1);
			}
		}
		else if (_result == FD_FriendDataManager.RESULT.NOT_FRIEND)
		{
			errortext = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_NOT_FRIEND"), invitingClubName);
			apeariance_type = SystemDialog.AppearanceType.Warning;
		}
		else if (_result == FD_FriendDataManager.RESULT.INVALID_STATE)
		{
			errortext = TextDataManager.Change("C_FRIEND_MESSAGE_FAILED_INVITING");
			apeariance_type = SystemDialog.AppearanceType.Warning;
		}
		else if (_result == FD_FriendDataManager.RESULT.MY_SELF)
		{
			// 自分自身の場合
			errortext = TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_MY_SELF");
			apeariance_type = SystemDialog.AppearanceType.Warning;
		}

		if (string.IsNullOrEmpty(errortext) == false)
		{
			DialogManager dialogManager = DialogManager.Instance;
			dialogManager.CallAppliDialog(errortext,apeariance_type,SystemDialog.ButtonType.Ok,delegate(Dialog dialog, int result)	
			{
				StartT2MissionClear();
			},0f);
		}

		isPushButton = false;
	}

	/// 通信エラー時のハンドラ
	private bool OnCallbackErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status)
	{
		// Connection errors send the user back to the top scene and report the error as handled;
		// other errors return false.
		if( error == Network.ErrorType.Connect ){
			GameStateManager.GotoScene(GameScene.Top);
			return true;
		}
		return false;
	}

	/// 代表選手権TOPのセットアップ
	public void SetupTop()
	{
		// Last step of the top-panel path: releases the lock and restarts the top panel's gimmick
		// presentation.
		isPushButton = false;

		Gimmick.GimmickInit ();
		Gimmick.GimmickStart ();
	}

	/// 代表選手権歴史ニュースを開く。
	public void OnClickHistory()
	{
		if (isPushButton){
			return;
		}
		if(newsView.IsOpen())
			return;

		// The production news URL is the default. On a test server the stage or development URL
		// replaces it, and when GameStateManager reports pending, a dummy news URL replaces all of
		// them.
		string url = URL_UPDATE_HISTORY;
		if (Network.NetworkDefine.IS_TEST_SERVER) {
			if (Network.NetworkDefine.IS_STAGE_SERVER) {
				url = URL_UPDATE_HISTORY_STA;
			} else {
				url = URL_UPDATE_HISTORY_DEV;
			}
		}
		if (GameStateManager.IsPending) {
			url = GameStateManager.getNewsUrlDummy();
		}
		
		newsView.Open(url);
	}

	/// ニュースを開く。
	public void OnClickHistory2()
	{
		if (isPushButton){
			return;
		}
		// This button and the two below need the news record chosen in Start; without it they do
		// nothing.
		if (cupNews == null){
			return;
		}
		if(newsView.IsOpen())
			return;

		newsView.Open(cupNews.url_news);
	}
	
	/// 日程を開く。
	public void OnClickSchedule()
	{
		if (isPushButton){
			return;
		}
		if(newsView.IsOpen())
			return;
		
		// The rule URL comes from UrlWebViewDataManager, chosen by whether this is a test server.
		string url = UrlWebViewDataManager.GetCupRule(Network.NetworkDefine.IS_TEST_SERVER);
		newsView.Open(url);
	}
	
	/// 大賞を開く。
	public void OnClickAward()
	{
		if (isPushButton){
			return;
		}
		if (cupNews == null){
			return;
		}
		if(newsView.IsOpen())
			return;

		newsView.Open(cupNews.url_awards);
	}
	
	/// 新日程を開く。
	public void OnClickNewSchedule()
	{
		if (isPushButton){
			return;
		}
		if (cupNews == null){
			return;
		}
		if(newsView.IsOpen())
			return;

		newsView.Open(cupNews.url_schedules);
	}

	/// 遊び方を開く。
	public void OnClickHowTo()
	{
		if (isPushButton){
			return;
		}
		if(newsView.IsOpen())
			return;

		string url = UrlWebViewDataManager.GetCupHowTo(Network.NetworkDefine.IS_TEST_SERVER);
		newsView.Open(url);
	}

	/// 大会ページを閉じる
	public void OnClickCloseWeb()
	{
	}

	/// 記録ボタンクリック
	public void OnClickRecord()
	{
		if (isPushButton){
			return;
		}

		if(newsView.IsOpen())
			return;
		
		// The first press loads past results from the server and opens the record panel from the
		// callback. Later presses reuse the cache and open the panel directly, again on the first
		// tab.
		if (isLoadedOldRecord == false) {
			isPushButton = true;
			GetUserCupResults();
		}
		else {
			if (panelManager.CurrentPanel.index != (int)RepresentationGameScene.State.RECORD) {
				isPushButton = true;
				// 画面遷移
				panelManager.BringIn((int)RepresentationGameScene.State.RECORD);
				
				yearIndex = 0;
				SetupHistory(0);
				
				// 情報の再表示
				DispMainInfoWindow();
			}
		}
	}

	/// <summary>
	///  記録のページをセットアップ
	/// </summary>
	/// <param name='_index'>
	/// Index.
	/// </param>
	public void SetupHistory(int _index)
	{
		// Resets the record panel to the year game list for slot _index. The status and rank lists
		// are hidden, tabs appear only for slots with a positive year, and the tab matching
		// yearIndex is disabled.
		GameStateManager.DeactivateChildren(ListGame.gameObject, true);
		GameStateManager.DeactivateChildren(ListGameStatus.gameObject, false);
		GameStateManager.DeactivateChildren(ListRank.gameObject, false);

		ListGame.gameObject.SetActiveRecursively(true);
		ListGameStatus.gameObject.SetActiveRecursively(false);
		ListRank.gameObject.SetActiveRecursively(false);
		Resources.UnloadUnusedAssets();

		for (int i = 0; i < RepresentationGameScene.OLD_RECORD_YEAR_NUM; i++) {
			GameStateManager.DeactivateChildren(TabButtons[i].gameObject, (resultsYearList[i] > 0) ? true : false);
			TabButtons[i].gameObject.SetActiveRecursively((resultsYearList[i] > 0) ? true : false);
			if (resultsYearList[i] > 0) {
				TabButtons[i].Text = resultsYearList[i].ToString();
			}
			TabButtons[i].SetControlState(i == yearIndex ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
		}

		// A slot without a positive year shows the no-data message. The list itself is filled only
		// when the slot's list exists.
		if (resultsYearList[_index] > 0) {
			labelNoGameData.Text = string.Empty;
		}
		else {
			labelNoGameData.Text = TextDataManager.Change("C_CUP_MESSAGE_NO_DATA");
		}
		LabelListName.Text = null;
		strCheckRecordCupName = string.Empty;

		if (ListGame != null) {
			if (listCupResults[_index] != null) {
				CupMatchListGenerator generator = ListGame.GetComponent<CupMatchListGenerator>();
				if (generator != null) {
					generator.SetupList(listCupResults[_index].ToArray());
					Resources.UnloadUnusedAssets();
					ListGame.SetSelectedItem(-1);
				}
			}
		}
		isPushButton = false;
	}

	/// 記録画面から戻れるかを判定し、戻れない場合は一つ前のリストに戻す
	private bool IsReturnFromRecord()
	{
		// Steps back one level inside the record panel: from the rank list to the status list,
		// restoring the cup name title, and from the status list to the game list, redrawing the
		// tabs and clearing the selection. It returns true only when the game list was already
		// showing, so the caller may leave the panel.
		if (ListRank.gameObject.active == true) {
			GameStateManager.DeactivateChildren(ListGame.gameObject, false);
			GameStateManager.DeactivateChildren(ListGameStatus.gameObject, true);
			GameStateManager.DeactivateChildren(ListRank.gameObject, false);

			ListGame.gameObject.SetActiveRecursively(false);
			ListGameStatus.gameObject.SetActiveRecursively(true);
			ListRank.gameObject.SetActiveRecursively(false);
			LabelListName.Text = strCheckRecordCupName;
			return false;
		}
		if (ListGameStatus.gameObject.active == true) {
			GameStateManager.DeactivateChildren(ListGame.gameObject, true);
			GameStateManager.DeactivateChildren(ListGameStatus.gameObject, false);
			GameStateManager.DeactivateChildren(ListRank.gameObject, false);

			ListGame.gameObject.SetActiveRecursively(true);
			ListGameStatus.gameObject.SetActiveRecursively(false);
			ListRank.gameObject.SetActiveRecursively(false);
			for (int i = 0; i < RepresentationGameScene.OLD_RECORD_YEAR_NUM; i++) {
				GameStateManager.DeactivateChildren(TabButtons[i].gameObject, (resultsYearList[i] > 0) ? true : false);
				TabButtons[i].gameObject.SetActiveRecursively((resultsYearList[i] > 0) ? true : false);
				if (resultsYearList[i] > 0) {
					TabButtons[i].Text = resultsYearList[i].ToString();
				}
			}
			ListGame.SetSelectedItem(-1);
			LabelListName.Text = null;
			return false;
		}
		return true;
	}

	public void OnClickTab1()
	{
		// A tab reloads the list only when the selection changes.
		if (yearIndex != 0) {
			yearIndex = 0;
			SetupHistory(yearIndex);
		}
	}

	public void OnClickTab2()
	{
		if (yearIndex != 1) {
			yearIndex = 1;
			SetupHistory(yearIndex);
		}
	}

	public void OnClickTab3()
	{
		if (yearIndex != 2) {
			yearIndex = 2;
			SetupHistory(yearIndex);
		}
	}

	public void OnClickRecordCloseButton()
	{
		// The close button behaves like Back on the record panel.
		if (IsReturnFromRecord() == true)
		{
			panelManager.BringIn((int)State.TOP);
			
			// 次戦登録
			SetUpDeckSignUp();
		}
	}

    /// 表示したフェイズのランキング表示
    public void ShowGameRankList(int _id, int _phase_number)
	{
		// Opens the rank list for a phase chosen in the status list; SetupGameRankList releases
		// the lock.
		if (isPushButton){
			return;
		}
		if(newsView.IsOpen())
			return;

		isPushButton = true;

		GetCupRanking(_id, _phase_number);
	}

	/// 表示したフェイズのランキング反映
	private void SetupGameRankList(List<CupRankingInfo> _list, int _schedule_id, int _phase_number)
	{
		// Fills the rank list for the chosen phase. The title is the cup name for that phase and
		// the selected cup result, and the date is the phase start. A null or empty list shows the
		// no-prizewinner message, and the rank list then replaces the other two.
		bool isEmpty = true;
		if (_list != null) {
			LabelListName.Text = string.Empty;

			CupRecordListGenerator generator = ListRank.GetComponent<CupRecordListGenerator>();
			if (generator != null) {
				CupScheduleData schedule = CupScheduleDataManager.Get(_schedule_id);
				if (schedule != null) {
					if (selectedCupResultInfo != null) {
						LabelListName.Text = schedule.GetCupName(_phase_number, false, selectedCupResultInfo);
					}
					generator.SetupList(_list.ToArray(), _phase_number);

					CupSchedulePhaseData phase = CupSchedulePhaseDataManager.GetData(schedule.cup_schedule_phase_group_id, _phase_number);
					LabelRecDate.Text = null;
					if (phase != null) {
						DateTime startTime = DateTime.Parse(phase.start_at);
						LabelRecDate.Text = String.Format(TextDataManager.Change("C_CUP_RECORD_DATE"), startTime.Year, startTime.Month, startTime.Day);
					}
				}
			}
			isEmpty = (_list.Count == 0);
		}
		if (isEmpty == true){
			labelNoRankData.Text = TextDataManager.Change("C_CUP_MESSAGE_NO_PRIZEWINNER");
		}
		else {
			labelNoRankData.Text = string.Empty;
		}

		// SETUPが終わった時点でスクロールリストの表示
		GameStateManager.DeactivateChildren(ListGame.gameObject, false);
		GameStateManager.DeactivateChildren(ListGameStatus.gameObject, false);
		GameStateManager.DeactivateChildren(ListRank.gameObject, true);

		ListGame.gameObject.SetActiveRecursively(false);
		ListGameStatus.gameObject.SetActiveRecursively(false);
		ListRank.gameObject.SetActiveRecursively(true);

		isPushButton = false;
	}

	public void OnClickMatchPanel()
	{
		// Builds the status rows for the cup chosen in the game list, one per phase, until
		// GetCupName returns an empty name. A row's rank is -2 when the user had no group, -1 for
		// a by-default pass, 0 when unranked, and the ranking otherwise. Points are wins times 3
		// plus draws: 4 wins, 2 losses and 1 draw give 13.
		IUIListObject item = ListGame.SelectedItem;
		if (item != null) {
			Resources.UnloadUnusedAssets();

			CupResultInfo resultInfo = null;
			selectedCupResultInfo = null;
			strCheckRecordCupName = string.Empty;

			CupMatchPanel cupMatchPanel = item.gameObject.GetComponent<CupMatchPanel>();
			if (cupMatchPanel != null) {
				resultInfo = cupMatchPanel.GetCupResultInfo();
				selectedCupResultInfo = resultInfo;
			}

			if (resultInfo != null) {
				CupGameStatusListGenerator generator = ListGameStatus.GetComponent<CupGameStatusListGenerator>();
				if (generator != null) {
					List<CupState> stateList = new List<CupState>();
					CupScheduleData schedule = CupScheduleDataManager.GetDataFromCupNumber(resultInfo.cup_number);
					if (schedule != null) {
						for (int i = 0; i < (int)CupPhase.FINAL; i++) {
							int phaseNumber = i + 1;
							string name = schedule.GetCupName(phaseNumber, true, resultInfo);
							if (string.IsNullOrEmpty(name)) {
								break;
							}
							CupState state = new CupState();
							state.name = name;
							// Overwritten on every row, so the title ends up with the last phase's
							// short name; IsReturnFromRecord restores it when leaving the rank
							// list.
							strCheckRecordCupName = schedule.GetCupName(phaseNumber, false);
							if (resultInfo.group_number[i] == 0) {
								state.rank = -2;
							} else if (resultInfo.passed[i] == CupResultInfo.PASSED.WIN_BY_DEFAULT) {
								state.rank = -1;
							} else if (resultInfo.ranking[i] == 0) {
								state.rank = 0;
							} else {
								state.rank = resultInfo.ranking[i];
							}

							int winCount = resultInfo.win_cnt[i];
							int loseCount = resultInfo.lose_cnt[i];
							int drawCount = resultInfo.draw_cnt[i];
							int score = resultInfo.score_diff[i];
							int point = (winCount * 3) + drawCount;
							state.state = string.Format(TextDataManager.Change("C_CUP_VALUE_RECORD5"), winCount, loseCount, drawCount);
							state.state2 = string.Format(TextDataManager.Change("C_CUP_VALUE_RECORD6"), point, score);
							state.schedule_id = schedule.id;
							state.phase_number = phaseNumber;
							stateList.Add(state);
						}
						generator.SetupList(stateList.ToArray());
						LabelListName.Text = strCheckRecordCupName;
						CupSchedulePhaseData phase = CupSchedulePhaseDataManager.GetData(schedule.cup_schedule_phase_group_id, 1);
						LabelRecStartTime.Text = null;
						if (phase != null) {
							DateTime startTime = DateTime.Parse(phase.start_at);
							LabelRecStartTime.Text = String.Format(TextDataManager.Change("C_CUP_RECORD_START_TIME"), startTime.Year, startTime.Month, startTime.Day);
						}
					}
				}
			}

			// The status list replaces the game list even when no row could be built.
			GameStateManager.DeactivateChildren(ListGame.gameObject, false);
			GameStateManager.DeactivateChildren(ListGameStatus.gameObject, true);
			GameStateManager.DeactivateChildren(ListRank.gameObject, false);

			ListGame.gameObject.SetActiveRecursively(false);
			ListGameStatus.gameObject.SetActiveRecursively(true);
			ListRank.gameObject.SetActiveRecursively(false);
		}
	}
	
	/// マイページセットアップ
	public void SetupMyPage()
	{
		// ランキング表示
		if (isUpdateMyPageRanking && (currentScheduleID != 0)) {
			// The ranking list is rebuilt only after a fresh fetch and while a cup is running; the
			// empty message depends on whether any rows exist.
			CupRecordListGenerator generator = ListMyPage.GetComponent<CupRecordListGenerator>();
			if (generator != null) {
				generator.SetupList(MyPageRankingInfo.ToArray(), currentPhaseNumber);
			}
		}
		isUpdateMyPageRanking = false;

		// ランキング情報があるか
		if(MyPageRankingInfo != null && MyPageRankingInfo.Count > 0)
		{
			labelNoNowRanking.Text = string.Empty;
		}
		else
		{
			labelNoNowRanking.Text = TextDataManager.Change("C_CUP_MESSAGE_MESSAGE_UNDER_A_TOTAL_RANKING");
		}

		// マイページ成績情報
		if (nowPhase != null) {
			string cupName = string.Empty;

			UserData user = GameStateManager.UserData.Value;
			HometownData town = HometownDataManager.Get(user.hometown_id);
			AreaData area = AreaDataManager.Get(town.area_id);
			BlockData block = BlockDataManager.Get(area.block_id);
			switch ((CupPhase)nowPhase.phase_number) {
			case CupPhase.HOMETOWN:
					cupName = town.name;
					break;
				case CupPhase.AREA:
					cupName = area.name;
					break;
				case CupPhase.BLOCK:
					cupName = block.name;
					break;
				case CupPhase.FINAL:
					cupName = TextDataManager.Change("C_CUP_NAME_PHASE_FINAL");
					break;
			}

			int noActiveCup = nowPhase.phase_number - 1;
			if (nowCupResult.passed[noActiveCup] == CupResultInfo.PASSED.WIN_BY_DEFAULT) {
				cupName = TextDataManager.Change("C_CUP_WIN_BY_DEFAULT");
			} else if (nowCupResult.ranking[noActiveCup] > 0) {
				cupName = String.Format(TextDataManager.Change("C_CUP_VALUE_RANK"), nowCupResult.ranking[noActiveCup]);
			} else {
				cupName = TextDataManager.Change("C_CUP_VALUE_RANK_OUT");
			}

			// The record and point labels use the running phase's counts from the shared result,
			// which CallBackGetCurrentCupRanking may have updated.
			int winCount = nowCupResult.win_cnt[noActiveCup];
			int loseCount = nowCupResult.lose_cnt[noActiveCup];
			int drawCount = nowCupResult.draw_cnt[noActiveCup];
			int score = nowCupResult.score_diff[noActiveCup];
			int point = (winCount * 3) + drawCount;
			LabelMyPageNowCupRecord.Text = String.Format(TextDataManager.Change("C_LEAGUE_VALUE_RECORD2"), winCount, loseCount, drawCount);
			LabelMyPageNowCupWinPoint.Text = String.Format("{0} {1}",TextDataManager.Change("C_LEAGUE_LABEL_POINTS"),point);
			LabelMyPageNowCupDefPoint.Text = String.Format("{0} {1}",TextDataManager.Change("C_LEAGUE_LABEL_GOAL_DIFF"),score);

			// 残り試合回数
			int curr_game_num = winCount + loseCount + drawCount;
			// Games played decide the match state. Example: 3 played of a maximum of 10 is NORMAL
			// and shows 003/010, 9 of 10 is NEXT_OVER, 10 of 10 is MATCH_OVER, and a maximum of 0
			// is INFINITY and shows the unlimited text.
			MatchNowGameNum = curr_game_num;
			MatchMaxGameNum = nowPhase.max_games;

			// 試合モード
			if (MatchMaxGameNum == 0) {
				matchState = MATCH_STATE.INFINITY;
			}
			else if (MatchNowGameNum == MatchMaxGameNum - 1) {
				matchState = MATCH_STATE.NEXT_OVER;
			}
			else if (MatchNowGameNum == MatchMaxGameNum) {
				matchState = MATCH_STATE.MATCH_OVER;
			}
			else {
				matchState = MATCH_STATE.NORMAL;
			}
			if (matchState == MATCH_STATE.INFINITY) {
				LabelCountGame.Text = TextDataManager.Change("C_CUP_LABEL_MACHE_COUNTER_INFO");
			}
			else {
				LabelCountGame.Text = String.Format( "{0:000}/{1:000}", MatchNowGameNum, MatchMaxGameNum );
			}

			GameStateManager.DeactivateChildren(matchCount, true);
            matchCount.SetActiveRecursively(true);
		}

		isPushButton = false;
	}
	
	public void OnClickFriendPlayer()
	{
	}
	
	/// フレンド
	private void SetupFriend()
	{
		// 表示対象ユーザーリストを更新
		if (isUpdateHelper && (currentScheduleID != 0)) {
			// ヘルパーリストを更新
			CupFriendPlayerListGenerator generator = ListFriend.GetComponent<CupFriendPlayerListGenerator>();
			// Rebuilds the helper list only after new helper data has arrived; the generator gets
			// CallbackPlayerListShortCut for taps on a player.
			if (generator != null) {
				generator.SetupList(helperList.ToArray(), currentScheduleID, new CupFriendPlayerListGenerator.Callback(CallbackPlayerListShortCut));
			}
		}
		isUpdateHelper = false;	// ヘルパーリストを更新
		
		if(helperList != null && helperList.Count > 0)
		{
			labelNoHelper.Text = string.Empty;
		}
		else
		{
			labelNoHelper.Text = TextDataManager.Change("C_CUP_MESSAGE_NO_HELPER");
		}
	}
	
	/// 挨拶ウィンドウ
	public void OpenGreetingView(int _user_id)
	{
		// Only one greeting window at a time. The friend list is hidden while the window is open
		// and restored by GreetingCallback, which also releases the lock.
		if (isPushButton){
			return;
		}
		if(newsView.IsOpen())
			return;

		isPushButton = true;

		if (greetingViewObject == null) {
			GameStateManager.DeactivateChildren(ListFriend.gameObject, false);
			ListFriend.gameObject.SetActiveRecursively(false);
			greetingViewObject = UnityEngine.Object.Instantiate(greetingViewPrefab) as FD_GreetingView;
			greetingViewObject.OpendWindow(_user_id, new FD_GreetingView.Callback(GreetingCallback));
		}
		else {
			isPushButton = false;
		}
	}
	
	public void GreetingCallback(int _result)
	{
		if (greetingViewObject != null) {
			Destroy(greetingViewObject.gameObject);
			greetingViewObject = null;
			
			GameStateManager.DeactivateChildren(ListFriend.gameObject, true);
			ListFriend.gameObject.SetActiveRecursively(true);
		}
		isPushButton = false;
	}

	/// フレンドリストの挨拶ボタン表示・非表示処理。
	public void SetupGreeingButton()
	{
		// Asks every friend panel currently in the list to refresh its greeting button.
		for (int i = 0; i < ListFriend.Count; i++) {
			UIListItem item = (UIListItem)ListFriend.GetItem(i);
			if (item != null) {
				CupFriendPlayerPanel panel = item.gameObject.GetComponent<CupFriendPlayerPanel>();
				if (panel != null) {
					panel.SetupGreetingButton();
				}
			}
		}
	}
		/** 以下試合パネルのイベントハンドラ */

	/// ゲーム開始ボタン表示用情報をセットアップ
	public void SetupMatch()
	{
		// Prepares the match panel once the opponent has arrived. It hides Next (Back restores
		// it), writes the cup name and both teams, and shows the cost, which falls back to 999
		// when no regulation is known.
		GameStateManager.DeactivateChildren(NextButton.gameObject, false);
		NextButton.gameObject.SetActiveRecursively(false);

		// カップ名を変更
		LabelCupName.Text = nowSchedule.GetCupName(nowPhase.phase_number, false);

		SetMyData();
		SetOpponentData();
		Resources.UnloadUnusedAssets();

		isPushButton = false;
		
		// 必要試合ポイントの消費ポイント表示更新
		needGameCost = 999;
		if (nowRegulation != null) {
			needGameCost = nowRegulation.match_point_cost;
		}
		// Shown as a negative amount, for example "- 10" for a cost of 10.
		labelNeededGameCost.Text = "- " + needGameCost;
		
		// 試合ポイント不足の警告表示を更新
		SetGameCostLabel(true);
	}

	/// 現在試合ポイントが必要なポイント足りているかを確認
	private void SetGameCostLabel(bool _force)
	{
		// Shows the cannot-play warning when the user's points minus the cost drop below zero. It
		// recalculates only when forced or when match_point has changed, so Update can call it
		// every frame. Example: 8 points with a cost of 10 give -2, and the warning appears.
		UserData user = GameStateManager.UserData.Value;
		if (user != null) {
			if (_force || (currentGameCost != user.match_point)) {
				currentGameCost = user.match_point;
				afterGameCost = currentGameCost - needGameCost;
				if (afterGameCost < 0) {
                    GameStateManager.DeactivateChildren(labelCantPlayMatch.gameObject, true);
                    labelCantPlayMatch.gameObject.SetActiveRecursively(true);
				} else {
                    GameStateManager.DeactivateChildren(labelCantPlayMatch.gameObject, false);
                    labelCantPlayMatch.gameObject.SetActiveRecursively(false);
				}
			}
		}
	}

	/// 自チーム情報を表示
	public void SetMyData()
	{
		// Writes the user's side of the match panel. The stats come from the running phase's entry
		// in nowCupResult, so nowPhase and nowCupResult must be set.
		UserData user = GameStateManager.UserData.Value;
		if (user != null) {
			LabelMyCulbName.Text = user.club_name;
			
			// A nickname shows only when the legend feature is on, and an empty nickname falls
			// back to the default text.
			m_LabelMyNickName.text = isLegendOn ? (string.IsNullOrEmpty(user.nickname) ? LegendTextDataManager.Change("DEFAULT_NICKNAME") : user.nickname) : string.Empty;
			
			LabelMyCulbLevel.Text = "Lv. " + user.level;
			EmblemData emblem = EmblemDataManager.Get(user.emblem_id);
			ImageMyEmblem.renderer.material.mainTexture = emblem.LoadIcon();
			domainIconMyClub.SetIcon(user.domain_id);
			
			// 自分の現在の結果
			int noActiveCup = nowPhase.phase_number - 1;
			myWinCnt = nowCupResult.win_cnt[noActiveCup];
			myLoseCnt = nowCupResult.lose_cnt[noActiveCup];
			myDrawCnt = nowCupResult.draw_cnt[noActiveCup];
			myRanking = nowCupResult.ranking[noActiveCup];
			myScoreDiff = nowCupResult.score_diff[noActiveCup];
			int point = (myWinCnt * 3) + myDrawCnt;
			int total = myWinCnt + myLoseCnt + myDrawCnt;
			labelPlayerRecord.Text = String.Format(TextDataManager.Change("C_LEAGUE_VALUE_RECORD2"), myWinCnt, myLoseCnt, myDrawCnt);
			// A ranking of 0 selects the rank-out text.
			ValueMyRank.Text = String.Format(TextDataManager.Change((myRanking != 0) ? "C_CUP_VALUE_RANK" : "C_CUP_VALUE_RANK_OUT"), myRanking);
			ValueMyWinPoint.Text = String.Format("{0} {1}",TextDataManager.Change("C_LEAGUE_LABEL_POINTS"),point);
			ValueMyDefPoint.Text = String.Format("{0} {1}",TextDataManager.Change("C_LEAGUE_LABEL_GOAL_DIFF"),myScoreDiff);
		}
	}
	
	/// 相手チーム情報を表示
	public void SetOpponentData()
	{
		// A user opponent fills every label from the reply. An NPC opponent fills only the name,
		// nickname, level and emblem, and leaves the record labels as they were.
		if (opposingUser != null) {
			LabelOpponentCulbName.Text = opposingUser.club_name;
			if (isLegendOn) {
				m_LabelOpponentNickName.text = string.IsNullOrEmpty(opposingUser.nickname) ? LegendTextDataManager.Change("DEFAULT_NICKNAME") : opposingUser.nickname;
			} else {
				m_LabelOpponentNickName.text = string.Empty;
			}
			LabelOpponentCulbLevel.Text = "Lv. " + opposingUser.level;
			EmblemData emblem = EmblemDataManager.Get(opposingUser.emblem_id);
			ImageOpponentEmblem.renderer.material.mainTexture = emblem.LoadIcon();
			domainIconOpponentClub.SetIcon(opposingUser.domain_id);
			int point = (opponentWinCnt * 3) + opponentDrawCnt;
			int total = opponentWinCnt + opponentLoseCnt + opponentDrawCnt;
			labelOpponentRecord.Text = String.Format(TextDataManager.Change("C_LEAGUE_VALUE_RECORD"), total, opponentWinCnt, opponentLoseCnt, opponentDrawCnt);
			ValueOpponentRank.Text = String.Format(TextDataManager.Change("C_CUP_VALUE_RECORD3"), ((opponentRanking != 0) ? String.Format(TextDataManager.Change("C_CUP_VALUE_RANK"), opponentRanking) : TextDataManager.Change("C_CUP_VALUE_RANK_OUT")), point, total);
			labelOpponentRecord.Text = String.Format(TextDataManager.Change("C_LEAGUE_VALUE_RECORD2"), opponentWinCnt, opponentLoseCnt, opponentDrawCnt);
			ValueOpponentRank.Text = String.Format(TextDataManager.Change((opponentRanking != 0) ? "C_CUP_VALUE_RANK" : "C_CUP_VALUE_RANK_OUT"), opponentRanking);
			ValueOpponentWinPoint.Text = String.Format("{0} {1}",TextDataManager.Change("C_LEAGUE_LABEL_POINTS"),point);
			ValueOpponentDefPoint.Text = String.Format("{0} {1}",TextDataManager.Change("C_LEAGUE_LABEL_GOAL_DIFF"),opponentScoreDiff);
		} else if (npcOpponent != null) {
			LabelOpponentCulbName.Text = npcOpponent.name;
			if (isLegendOn) {
				m_LabelOpponentNickName.text = LegendTextDataManager.Change("DEFAULT_NICKNAME");
			} else {
				m_LabelOpponentNickName.text = string.Empty;
			}
			LabelOpponentCulbLevel.Text = TextDataManager.Change("C_LEAGUE_LABEL_CLUB_LEBEL") + npcOpponent.level;
			EmblemData emblem = EmblemDataManager.Get(npcOpponent.emblem_id);
			ImageOpponentEmblem.renderer.material.mainTexture = emblem.LoadIcon();
		}
	}

	/// 試合を始める
	public void OnClickMatchStart()
	{
		// Starts a match after the checks below. On the last allowed game a one-time notice comes
		// first, and its close handler calls this method again to continue.
		if (isPushButton) {
			return;
		}
		if (newsView.IsOpen())
			return;

		// 最後の1回であった場合は1回限りのメッセージ ダイアログ
		if( !emptyDialogInfoDisp && matchState == MATCH_STATE.NEXT_OVER )
		{
			DialogManager dialogManager = DialogManager.Instance;
			dialogManager.CallAppliDialog(TextDataManager.Change("C_CUP_NEXT_OVER_MATCH_INFOMATION"),SystemDialog.AppearanceType.Infomation,SystemDialog.ButtonType.Ok,delegate(Dialog dialog, int result)	
			{
				emptyDialogInfoDisp = true;
				OnClickMatchStart();
				return;
			},0f);

			return;
		}else{
			emptyDialogInfoDisp = false;
		}

		isPushButton = true;

		CheckStartMatch(true);
	}

	/// ユーザーBOX内賞品フラグリセット
	private void initializeUserBoxCheckItems()
	{
		// Clears the inbox prize counters that the inbox scan fills.
		GameStateManager.InBoxFootballerIDList.Clear();
		GameStateManager.InBoxRare5LegendNum = 0;
		GameStateManager.InBoxRare6LegendNum = 0;
		GameStateManager.InBoxRare7LegendNum = 0;
	}

	/// ユーザーBOX内賞品確認が必要かどうかを取得
	private bool IsNeedUserBoxCheckItems()
	{
		// Decides whether the inbox must be scanned. Outside strict mode the answer is yes. In
		// strict mode it needs the current schedule, phase, regulation and result; any game in the
		// current or an earlier phase gives no. Otherwise the answer is yes only when the schedule
		// has award footballers or the regulation has rare 5 to 7 legend counts.
		if (!GameStateManager.IsCupRegulationInboxCheckStrict) {
			return true;	// 下位互換のため
		}

		if (nowSchedule == null || nowPhase == null || nowRegulation == null || nowCupResult == null) {
			return false;
		}

		for (int i = (nowPhase.phase_number - 1); i >= 0; i--) {
			// 成績があった場合は、いったん抜ける
			if ((nowCupResult.win_cnt[i] > 0) || (nowCupResult.lose_cnt[i] > 0) || (nowCupResult.draw_cnt[i] > 0)) {
				return false;
			}
		}
		// 成績がなく、賞品があった場合
		if (nowSchedule.award_footballer1 > 0 || nowSchedule.award_footballer2 > 0) {
			return true;
		}
		// 成績がなく、レギュレーションにレア賞品があった場合
		if (nowRegulation.rare5_legend_num > 0 || nowRegulation.rare6_legend_num > 0 || nowRegulation.rare7_legend_num > 0) {
			return true;
		}
		// 成績がなく、賞品もレア賞品もなかった場合
		return false;
	}

	/// ユーザーBOXからアイテムリストを取得し、選手のリストを作る
	private int getUserBoxItemsOffset = 0;
	private void getUserBoxCheckItems()
	{
		// An empty inbox, or no need to check, marks the scan as done and continues to the
		// ranking; otherwise the first page is requested from offset 0.
		if ((GameStateManager.UserData.Value.user_box_cnt <= 0) || (IsNeedUserBoxCheckItems() == false)) {
			// インボックスが空か、確認が不要なら次へ。
			GameStateManager.IsGetUserBoxCheckItems = true;	// 取得完了
			GetCurrentCupRanking();
		} else {
			// ユーザーBOX内の選手リストを取得
			getUserBoxItemsOffset = 0;
			new Network.MessageGetUserBoxItems(callbackGetUserBoxCheckItems, GET_USER_BOX_ITEMS_COUNT, getUserBoxItemsOffset, Network.MessageGetUserBoxItems.Filter.PC_FOOTBALLER).Send();
		}
	}

	/// ユーザーBOXからアイテムリストを取得し、選手のリストを作る際のコールバック
	private bool callbackGetUserBoxCheckItems(Network.Message message)
	{
		// Counts footballer prizes on each inbox page. Every footballer ID is recorded, and
		// legends of rarity 5, 6 or 7 are counted by rarity.
		if (message.Command == Network.Command.GetUserBoxItems) {
			if (message.IsSuccess == true) {
				Network.MessageGetUserBoxItems msg = (Network.MessageGetUserBoxItems)message;
				foreach (KeyValuePair<int, Network.MessageGetUserBoxItems.InBoxItemData> pair in msg.InBoxItemList) {
					if (pair.Value.target_type == Network.MessageSellItem.ItemType.PC_FOOTBALLER) {
						PcFootballerData footballerData = PcFootballerDataManager.GetPcFootBaller(pair.Value.target_id);
						GameStateManager.InBoxFootballerIDList.Add(footballerData.id);
						if (footballerData.legend == 1) {
							// レア５～７のレジェンド賞品カウント
							if (footballerData.rarity_id == 5) {
								GameStateManager.InBoxRare5LegendNum++;
							}
							if (footballerData.rarity_id == 6) {
								GameStateManager.InBoxRare6LegendNum++;
							}
							if (footballerData.rarity_id == 7) {
								GameStateManager.InBoxRare7LegendNum++;
							}
						}
					}
				}
				// 全件取得済みでなかったら継続して取得
				if (msg.TotalCount <= getUserBoxItemsOffset + msg.InBoxItemList.Count || msg.InBoxItemList.Count == 0) {
					// The scan stops when the items seen reach the total or a page comes back
					// empty. Example: a total of 70 with pages of 30; offsets 0 and 30 return 30
					// each, the page at 60 returns 10, and 60 + 10 reaches 70.
					GameStateManager.IsGetUserBoxCheckItems = true;	// 取得完了
					GetCurrentCupRanking();
				} else {
					getUserBoxItemsOffset += msg.InBoxItemList.Count;
					new Network.MessageGetUserBoxItems(callbackGetUserBoxCheckItems, GET_USER_BOX_ITEMS_COUNT, getUserBoxItemsOffset, Network.MessageGetUserBoxItems.Filter.PC_FOOTBALLER).Send();
				}
				return true;
			}
			// A failed page releases the lock and stops the chain.
			isPushButton = false;
		}
		return false;
	}

	// 試合開始前にフェイズ終了時刻を確認する。
	private void CheckStartMatch(bool _confirm)
	{
		// フェイズ終了までの残り時間
		System.TimeSpan span = DateTime.Parse(nowPhase.end_at) - GameStateManager.GetCurrentTime();
		// Checks the time left in the phase before starting. If the phase has ended, a warning
		// reloads the cup state. With WARNING_GO_MATCH minutes or fewer left the user must
		// confirm, and result 1 rechecks with _confirm false so that only the end test repeats.
		// Otherwise the match starts.
		if (span.TotalMinutes <= 0d) {
			DialogManager dialogManager = DialogManager.Instance;
			dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_END"),nowSchedule.GetCupName(nowPhase.phase_number, true)),SystemDialog.AppearanceType.Warning,SystemDialog.ButtonType.Ok,delegate(Dialog dialog, int result)	
			{
				GetCupState();
				return;
			},0f);
		}
		else if (_confirm && span.TotalMinutes <= WARNING_GO_MATCH) {
			DialogManager dialogManager = DialogManager.Instance;
			dialogManager.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_CONFIRM_MATCH_START"),SystemDialog.AppearanceType.Confirm,SystemDialog.ButtonType.YesNo,delegate(Dialog dialog, int result)	
			{
				if (result == 1) {
					CheckStartMatch(false);
				} else {
					isPushButton = false;
				}
				return;
			},0f);
		}
		else {
			StartCupMatch();
		}
	}

	/// 代表選手権の対戦開始
	private void StartCupMatch()
	{
		Team opposingTeam = null;

		// Cost processing comes first; when it fails, the lock is released and nothing is created.
		if (CostProcess.StartProcess(CostProcess.CostType.Cup, needGameCost, true, null) == false) {
			isPushButton = false;
			return;
		}
		GameObject newGame = Instantiate(theGame, Vector3.zero, Quaternion.identity) as GameObject;
		TheGame game = newGame.GetComponent<TheGame>();
		game.gameCost = needGameCost;
		game.matchType = TheGame.MatchType.RepresentationGame;
		game.isHomeGame = true;
		// The stadium is the phase number plus one. The final phase and a Japan cup instead pick a
		// random stadium from 5 to 9 inclusive, because Random.Range excludes its integer maximum.
		game.stadiumID = nowPhase.phase_number + 1;
		if (nowPhase.phase_number == (int)CupPhase.FINAL || nowRegulation.JapanCupFlag == 1) {
			game.stadiumID = UnityEngine.Random.Range(5, 9 + 1);
		}
		game.isYaocho = false;
		game.cup_schedule_id = currentScheduleID;
		game.cup_schedule_phase_id = nowPhase.id;
		game.cup_helpers = helperList;
		
		// The match rewards come from the current regulation.
		game.award_win_exp           = nowRegulation.award_win_exp;
		game.award_lose_exp          = nowRegulation.award_lose_exp;
		game.award_draw_exp          = nowRegulation.award_draw_exp;
		game.award_win_supporter_cnt = nowRegulation.award_win_supporter_cnt;
		game.award_lose_supporter_cnt= nowRegulation.award_lose_supporter_cnt;
		game.award_draw_supporter_cnt= nowRegulation.award_draw_supporter_cnt;
		game.award_finish_exp        = nowRegulation.award_finish_exp;

		// 対戦相手を作成
		if (opponentType == OpponentType.UserTeam)
		{
			opposingTeam = OpposingTeamManager.InstantiateOpposingTeam(opponent).GetComponent<Team>();
		}
		else
		{
			opposingTeam = OpposingTeamManager.InstantiateNPCTeam(npcOpponent, npc_formation_id).GetComponent<Team>();
		}

		// The opponent's emblem and domain are stored in GameResult for the result screen; an NPC
		// gets domain 0.
		if (opposingUser != null) {
			GameResult.opponentEmblemID = opposingUser.emblem_id;
			GameResult.opponentDomainID = opposingUser.domain_id;
		} else {
			GameResult.opponentEmblemID = npcOpponent.emblem_id;
			GameResult.opponentDomainID = 0;
		}

		// 対戦チームが出来ていたら、ゲームステージをロード
		if (opposingTeam != null)
		{
			// The level loads only when the opposing team object was built; otherwise the lock is
			// released.
			GameStateManager.LoadLevelAndEffect("Blank");
		}
		else
		{
			isPushButton = false;
		}
	}

	/// NPCチームをランダムに決める
	private void GetRandomNPC(int _league_id)
	{
		// Picks one NPC match entry for the league at random and stores its club and zero-based
		// formation.
		LeagueNpcMatchData[] npcMatches = LeagueNpcMatchDataManager.MakeList(_league_id);
		int max = npcMatches.Length;
		int randomInt = UnityEngine.Random.Range(0, max);
		
		int npc_club_id = npcMatches[randomInt].npc_club_id;
		npc_formation_id = npcMatches[randomInt].formation_id - 1;
		npcOpponent = NpcClubDataManager.Get(npc_club_id);
	}
	
	/// リザルト画面を表示させる。
	public void SetupMacthResult()
	{
		// Creates the result screen and clears the inbox footballer list.
		Instantiate(resultPrefab);

		GameStateManager.InBoxFootballerIDList.Clear();
	}


	/// <summary>
	/// リザルト演出が閉じられるまで待つコルーチン
	/// </summary>
	private IEnumerator WaitingForResultClosed ()
	{
		// Yields one frame at a time until isOpenResult is false.
		while (isOpenResult == true) {
			yield return null;
		}
		yield return true;
	}

	/// 優勝時の演出
	private IEnumerator StartVictoryAction()
	{
		// Victory path for first place. Under a network access indicator it creates a TheGame with
		// stadium 1, sets GameResult.isVictory, builds the player's team into the game and loads
		// the promotion level. Start later sees isVictory and shows the stored result.
		DialogManager.Instance.AddNetworkAccess();

		GameObject newGame = Instantiate(theGame, Vector3.zero, Quaternion.identity) as GameObject;
		if (newGame != null) {
			TheGame game = newGame.GetComponent<TheGame>();
			game.stadiumID = 1;

			GameResult.isVictory = true;

			yield return StartCoroutine(LoadPlayerTeam(this, avatarInfo, src));
			
			Application.LoadLevel ("LeaguePromotion");
		}
		DialogManager.Instance.SubNetworkAccess();
	}

	/// プレイヤーチームのロード
	public static IEnumerator LoadPlayerTeam(MonoBehaviour script, AvatarInfomation avatarInfo, PlayerAvatarInfomation src) {

		// シーン内のTheGameインスタンスを検索
		TheGame game = FindObjectOfType(typeof(TheGame)) as TheGame;
		// Builds the user's team for the TheGame found in the scene. A new Player Team object gets
		// the formation, name and emblem; the keeper and then the field players are loaded one
		// after another, and the team is assigned to the game. Without a TheGame in the scene
		// nothing is built.
		if (game != null) {
			Team playerTeam = null;
			if (playerTeam == null) {
				// 新たにチームオブジェクトを作って、Teamコンポーネントを追加
				GameObject playerTeamObj = new GameObject("Player Team");
				playerTeam = playerTeamObj.AddComponent<Team>();
			}

			// 値を取る
			TeamData tData = GameStateManager.TeamData.Value;
			UserData uData = GameStateManager.UserData.Value;

			// チーム情報をTeamクラスに設定
			playerTeam.originalFormationID = tData.formation_id - 1;
			playerTeam.teamName = uData.club_name;
			playerTeam.emblermID = uData.emblem_id;

			// ゴールキーパーの読み込みプロセスを実施
			yield return script.StartCoroutine(LoadGoalKeeper(playerTeam, tData, uData, script, avatarInfo, src));

			// フィールドプレイヤーの数だけ繰り返し
			for (int i = 0; i < FIELD_PLAYER_NUM; i++)
			{
				// フィールドプレイヤーの読み込みプロセスを実施
				yield return script.StartCoroutine(LoadFieldPlayer(playerTeam, i, tData, uData, script, avatarInfo, src));
			}

			// 選手読み込み終了後、作成したチームをTheGameクラスに登録
			game.playerTeam = playerTeam;
		}
		yield return true;
	}

	/// ゴールキーパーのロード
	private static IEnumerator LoadGoalKeeper(Team _team, TeamData tData, UserData uData, MonoBehaviour script, AvatarInfomation avatarInfo, PlayerAvatarInfomation src) {

		// ゴールキーパーの情報を取る
		long keeperID = tData.goalKeeper;
		// The keeper is looked up by the team's goalKeeper ID and gets shirt number 1. It is
		// tagged and layered as a goal keeper and given a GoalKeeper component linked to the team,
		// then a trigger collider, and is finally made ready for cut scenes and shown.
		OwnedFootballerData keeperData = GameStateManager.OwnedFootballerData.Value[keeperID];

		// ゴールキーパーのプレイヤーアバターを取得
		AvatarController player = CreateKeeperAvatar(keeperData, uData.keeper_uniform, GameStateManager.Instance.GetGoalKeeperBodyTexture(), avatarInfo, src);
		player.name = keeperData.commonData.name;
		player.gameObject.tag = GOALKEEPER_TAG;

		// ゴールキーパー自身と子のレイヤーを変更
		Transform t = player.gameObject.transform;
		if (t != null) {
			// The tag and the layer share one name, so a layer with that name must exist for
			// NameToLayer to find it.
			ChangeTargetLayer(t, GOALKEEPER_TAG);
		}

		// 選手の関係コンポーネントを付ける
		GoalKeeper goalKeeper = player.gameObject.AddComponent<GoalKeeper>();
		goalKeeper.hisTeam = _team;
		_team.goalKeeper = player.gameObject;

		// TriggerのColliderを追加
		yield return script.StartCoroutine(AddCollider(player.gameObject));

		// ゴールキーパーをイベントに備えるように待機させる。
		goalKeeper.ReadyForCutScene();

		// ゴールキーパーを表示
		goalKeeper.ShowOrHide(true);	
		yield return true;
	}

	/// フィールドプレイヤーのロード
	private static IEnumerator LoadFieldPlayer(Team _team, int index, TeamData tData, UserData uData, MonoBehaviour script, AvatarInfomation avatarInfo, PlayerAvatarInfomation src) {

		// フィールドプレイヤーの情報を取る
		long playerID = tData.fieldPlayers[index];
		// Same steps as for the keeper, for the field position at index; the avatar is stored in
		// the team's fieldPlayers slot with that index.
		OwnedFootballerData pData = GameStateManager.OwnedFootballerData.Value[playerID];
		
		// フィールドプレイヤーのプレイヤーアバターを取得
		AvatarController player = CreateFieldPlayerAvatar(index, pData, uData.field_uniform, GameStateManager.Instance.GetFeildPlayerBodyTexture(), avatarInfo, src);
		player.name = pData.commonData.name;
		player.gameObject.tag = FIELD_PLAYER_TAG;

		// フィールドプレイヤー自身と子のレイヤーを変更
		Transform t = player.gameObject.transform;
		if (t != null) {
			ChangeTargetLayer(t, FIELD_PLAYER_TAG);
		}

		// プレイヤーの関係コンポーネントを付ける
		FieldPlayer fieldPlayer = player.gameObject.AddComponent<FieldPlayer>();
		fieldPlayer.positionID = index;
		fieldPlayer.hisTeam = _team;

		// TriggerのColliderを追加
		yield return script.StartCoroutine(AddCollider(player.gameObject));

		// 選手をイベントに備えるように待機させる。
		fieldPlayer.ReadyForCutScene();

		// 選手を表示
		fieldPlayer.ShowOrHide(true);	

		// teamに登録
		_team.fieldPlayers[index] = player.gameObject;
		yield return true;
	}

	/// ゴールキーパーのPlayerAvatar作成
	private static AvatarController CreateKeeperAvatar(OwnedFootballerData pData, UniformAvatarInfomation uData, Texture[] _bodyTextures, AvatarInfomation avatarInfo, PlayerAvatarInfomation src) {

		// Appearance comes from the PC footballer's person data or the barcode footballer's
		// appearance, depending on footballer_type.
		if (pData.footballer_type == OwnedFootballerType.Pc) {
			PcFootballerData pcData = pData.pcData;
			src.person = pcData.person;
		} else {
			BarcodeFootballerData bData = pData.barcodeData;
			src.person = bData.appearance;
		}

		src.uniform = uData;
		// ゴールキーパーの背番号は1
		src.number = 1;

		avatarInfo.SetInfomation(src, _bodyTextures);

		return AvatarController.Create(avatarInfo);
	}

	/// フィールドプレイヤーのPlayerAvatar作成
	private static AvatarController CreateFieldPlayerAvatar(int index, OwnedFootballerData pData, UniformAvatarInfomation uData, Texture[] _bodyTextures, AvatarInfomation avatarInfo, PlayerAvatarInfomation src) {

		if (pData.footballer_type == OwnedFootballerType.Pc) {
			PcFootballerData pcData = pData.pcData;
			src.person = pcData.person;
		} else {
			BarcodeFootballerData bData = pData.barcodeData;
			src.person = bData.appearance;
		}

		src.uniform = uData;
		// Field indices 0 to 9 map to shirt numbers 2 to 11. An index at or above FIELD_PLAYER_NUM
		// keeps whatever number src still holds from the previous avatar.
		if (index < FIELD_PLAYER_NUM) {
			src.number = index + 2;
		}

		avatarInfo.SetInfomation(src, _bodyTextures);

		return AvatarController.Create(avatarInfo);
	}

	/// <summary>
	/// Sets the layer on the target and, through the recursive call, on every descendant.
	/// </summary>
	private static void ChangeTargetLayer(Transform _target, string _layerName) {

		if (_target != null) {
			_target.gameObject.layer = LayerMask.NameToLayer(_layerName);

			foreach (Transform child in _target) {
				child.gameObject.layer = LayerMask.NameToLayer( _layerName );
				ChangeTargetLayer( child, _layerName );
			}
		}
	}

	private static IEnumerator AddCollider(GameObject _player) {

		if (_player != null) {
			// The trigger box is centred one unit above the pivot and measures 1 by 2 by 2 units.
			BoxCollider	collider = _player.AddComponent<BoxCollider>();
			collider.isTrigger = true;
			collider.center = new Vector3(0f, 1f, 0f);
			collider.size = new Vector3(1f, 2f, 2f);
		}
		yield return true;
	}

	private bool GetShowRsultPreviousCupScheduleID(out int _schedule_id, out int _phase_number, out int _rank)
	{
		// Finds the previous cup's result to show, checking phases from the final one back. Phases
		// without a calculated flag or without phase data are skipped. The first remaining phase
		// that was already viewed ends the search with false. An unviewed phase with a group
		// returns its rank when games were played, or the by-default image after a by-default
		// pass; otherwise the search moves to the earlier phase.
		_schedule_id = -1;
		_phase_number = 0;
		_rank = 0;

		if (previousCupResult != null) {	
			CupScheduleData schedule = CupScheduleDataManager.GetDataFromCupNumber(previousCupResult.cup_number);
			if (schedule != null) {
				for (int i = ((int)CupPhase.FINAL) - 1; i >= 0; i--) {
					if (previousCupFlags[i] == false) {
						continue; // 算出フラグが必要
					}
					CupSchedulePhaseData phase = CupSchedulePhaseDataManager.GetData(schedule.cup_schedule_phase_group_id, i + 1);
					if (phase != null) {
						if (previousCupResult.result_viewed[i] == true) {
							return false; // 表示済みならいったんぬける
						}
						if (previousCupResult.group_number[i] != 0) { // 不参加の場合は除外
							int totalCount = previousCupResult.win_cnt[i] + previousCupResult.lose_cnt[i] + previousCupResult.draw_cnt[i];
							if (totalCount > 0) {
								_schedule_id = schedule.id;
								_phase_number = phase.phase_number;
								_rank = previousCupResult.ranking[i];
								return true;
							}
							if (previousCupResult.passed[i] == CupResultInfo.PASSED.WIN_BY_DEFAULT) {
								_schedule_id = schedule.id;
								_phase_number = phase.phase_number;
								_rank = CupResultRankImage.RANK_WIN_BY_DEFAULT;
								return true;
							}
						}
					}
				}
			}
		}

		return false;
	}

	private bool GetShowRsultCurrentCupScheduleID(out int _schedule_id, out int _phase_number, out int _rank)
	{

		// Finds the current cup's result to show, checking from phase 1 forward. Phases without a
		// flag or phase data are skipped, and reaching the running schedule and phase ends the
		// search with false. Unviewed phases with a group that have not ended are skipped; an
		// ended one returns its rank when games were played, or the by-default image after a
		// by-default pass.
		_schedule_id = -1;
		_phase_number = 0;
		_rank = 0;

		if (nowCupResult != null) {
			CupScheduleData schedule = CupScheduleDataManager.GetDataFromCupNumber(nowCupResult.cup_number);
			if (schedule != null) {
				for (int i = 0; i < (int)CupPhase.FINAL; i++) {
					if (nowCupFlags[i] == false) {
						continue; // 算出フラグが必要
					}
					CupSchedulePhaseData phase = CupSchedulePhaseDataManager.GetData(schedule.cup_schedule_phase_group_id, i + 1);
					if (phase != null) {
						if ((schedule.id == currentScheduleID)
							&& (phase.phase_number == currentPhaseNumber)) {
							return false; // 対戦中は表示しない
						}
						if ((nowCupResult.result_viewed[i] == false)
							&& (nowCupResult.group_number[i] != 0)) {
							if (phase.GetTimeSpanFromEnd(GameStateManager.GetCurrentTime()).TotalSeconds < 0d) {
								continue; // 終了前は表示しない
							}
							int totalCount = nowCupResult.win_cnt[i] + nowCupResult.lose_cnt[i] + nowCupResult.draw_cnt[i];
							if (totalCount > 0) {
								_schedule_id = schedule.id;
								_phase_number = phase.phase_number;
								_rank = nowCupResult.ranking[i];
								return true;
							}
							if (nowCupResult.passed[i] == CupResultInfo.PASSED.WIN_BY_DEFAULT) {
								_schedule_id = schedule.id;
								_phase_number = phase.phase_number;
								_rank = CupResultRankImage.RANK_WIN_BY_DEFAULT;
								return true;
							}
						}
					}
				}
			}
		}
		
		return false;
	}

	private void ShowCupResult(int _schedule_id, int _phase_number, int _rank) {
		// Stores the result in the statics so it outlasts a trip to the victory level. When
		// returning from victory the result is shown directly; otherwise it is first saved as
		// viewed and shown from the save callback.
		showCupResultScheduleID = _schedule_id;
		showCupResultPhaseNumber = _phase_number;
		showCupResultRank = _rank;

		if (GameResult.isVictory == true) {
			SetupCupResult();
		}
		else {
			SaveCupResultViewed(_schedule_id, _phase_number);
		}
	}

	/// カップ結果を演出する
	private void SetupCupResult()
	{
		// 優勝だった時の特別処理
		if ((showCupResultRank == 1) && (GameResult.isVictory == false)) {
			// A first place not yet celebrated goes to the victory level first. On the way back
			// isVictory is set, so the else branch resets it and opens the result dialog.
			StartCoroutine(StartVictoryAction());
		}
		else {
			GameResult.isVictory = false;
			CupScheduleData schedule = CupScheduleDataManager.Get(showCupResultScheduleID);
			int cupNumber = schedule.cup_number;
			int phaseNumber = showCupResultPhaseNumber;
			int ranking = showCupResultRank;
			resultDialogObject = Instantiate(resultDialogPrefab) as CupResultDialog;
			if (resultDialogObject != null) {
				// The next cup number passed to the dialog is the current cup's, or 0 when there
				// is none.
				int nextCupNumber = 0;	// 次回の大会番号
				if ((nowCupResult != null) && (nowCupResult.cup_number != 0)) {
					nextCupNumber = nowCupResult.cup_number;
				}
				resultDialogObject.StartCupResult(cupNumber, phaseNumber, ranking, nextCupNumber, new CupResultDialog.Callback(CallbackEndCupResult));
			}
		}
		showedCupResult = true;
	}
	
	private void CallbackEndCupResult(int _result)
	{
		// Closes the dialog, clears the stored result so a later load does not show it again,
		// checks tutorial progress and restarts the chain from GetCupState.
		if (resultDialogObject != null) {
			Destroy(resultDialogObject.gameObject);
			resultDialogObject = null;
			Resources.UnloadUnusedAssets();
		}

		showCupResultScheduleID = 0;
		showCupResultPhaseNumber = 0;
		showCupResultRank = 0;

		StartT2MissionClear();

		GetCupState();
	}

	/// 次戦登録不可のボタンが押された場合。
	public void OnClickTeamNotSignUpButton()
	{
		if (isPushButton){
			return;
		}
		if(newsView.IsOpen())
			return;
		
		isPushButton = true;
		string messageTextId = string.Empty;

		// 現在登録できない理由を表示する
		if (NotTeamSignUpMessageNo == 1) {
			// The popup text follows NotTeamSignUpMessageNo as set in SetUpDeckSignUp.
			messageTextId = "C_CUP_RAGISTRATION_UP_POP_UP_MESSAGE";
		}
		else {
			messageTextId = "C_CUP_NOT_RAGISTRATION_UP_POP_UP_MESSAGE";
		}
		DialogManager dialogManager = DialogManager.Instance;
		dialogManager.CallAppliDialog(TextDataManager.Change(messageTextId),SystemDialog.AppearanceType.Infomation,SystemDialog.ButtonType.Ok,delegate(Dialog dialog, int result)	
		{
			isPushButton = false;
			return;
		},0f);
	}

	/// 次戦登録ボタンが押された場合。
	public void OnClickTeamSignUpButton()
	{
		if (isPushButton){
			return;
		}
		if(newsView.IsOpen())
			return;
		
		isPushButton = true;

		// レギュレーションのレベル上限を超える場合は警告を出す
		if (RegulationWarning == true)
		{
			// When RegulationWarning is set, a level warning comes first, and the deck screen
			// opens after it closes.
			DialogManager dialogManager = DialogManager.Instance;
			dialogManager.CallAppliDialog(TextDataManager.Change("C_CUP_LEVEL_WARNING"),SystemDialog.AppearanceType.Warning,SystemDialog.ButtonType.Ok,delegate(Dialog dialog, int result)	
			{
				NextDeckSignUp();
				return;
			},0f);
		}
		else
		{
			NextDeckSignUp();
		}
	}
	
	/// デッキ編成画面を表示する。
	private void NextDeckSignUp()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		isPushButton = false;
		// Sets the deck signup mode before loading the blank level; the lock is released before
		// the load.
		GameStateManager.IsDeckSignUp = true;
		GameStateManager.LoadLevelAndEffect("Blank");
	}

	/// フレンド選択タブボタン
	private void ClickFriendSelectTab()
	{
		if (isPushButton){
			return;
		}
		if(newsView.IsOpen())
			return;
		
		isPushButton = true;
		Sound.PlaySe (ItemConstants.SE_ITEM_TAB_CHANGE);
		
		// シーン再表示処理はフレンドセレクト画面で行う
		GameStateManager.CurrentRepresentationType = GameStateManager.RepresentationType.FRIENDSELECT;
		// This tab and the dispatch tab below switch to the friend select scene, and
		// CurrentRepresentationType tells that scene which view to show.
		GameStateManager.GotoScene(GameScene.RepresentationFriendSelect);
	}
	
	/// 全国大会行き決定者タブボタンをタップした際
	private void ClickDispatchTab()
	{
		if (isPushButton){
			return;
		}
		if(newsView.IsOpen())
			return;
		
		isPushButton = true;
		Sound.PlaySe (ItemConstants.SE_ITEM_TAB_CHANGE);
		
		// シーン再表示処理はフレンドセレクト画面で行う
		GameStateManager.CurrentRepresentationType = GameStateManager.RepresentationType.DISPATCH;
		GameStateManager.GotoScene(GameScene.RepresentationFriendSelect);
	}
	
	/// 選手一覧から選手をタップした際
	private void CallbackPlayerListShortCut(int _index, OwnedFootballerData _data, int _result)
	{
		// Handles taps in the helper list; only result 1, the detail button, does anything. It
		// hides the model light, loads and creates the player information window, builds a 3D
		// avatar of the footballer and passes it in, marking whether the footballer belongs to
		// another user, then disables the panel manager until the window closes.
		if(isPushButton)
			return;
		if(newsView.IsOpen())
			return;


		// 詳細ボタンから飛んできた時
		if( _result == 1 )
		{
			isPushButton = true;

			// 選手情報ウィンドウの表示、カードモデルライト表示をOFF
			if (infoView == null) {
				GameStateManager.DeactivateChildren(GUIModelLight, false);
				GUIModelLight.SetActiveRecursively(false);
				
				// 選手情報ウィンドウ読込・表示
				infoViewPrefab = Resources.Load("GUI/Player Information Window");
				UnityEngine.Object.Instantiate(infoViewPrefab);
				infoView = UnityEngine.Object.FindObjectOfType(typeof(PlayerInformationWindow)) as PlayerInformationWindow;
				
				// 選手情報ウィンドウの表示
				bool isNotMyFriend = false;
				UserData userData = GameStateManager.UserData.Value;
				if (userData != null) {
					isNotMyFriend = !(_data.user_id == userData.id);
				}
				avaterObjct = CreatePlayerData(_data);
				infoView.UpdateTheInformation(avaterObjct.gameObject, isNotMyFriend, new PlayerInformationWindow.Callback(CallbackCloseWindow), false);

				// 選手情報表示中はパネルを操作不可にする
				GameStateManager.DeactivateChildren(panelManager.gameObject, false);
				panelManager.gameObject.SetActiveRecursively(false);
			}
		}
	}

	/// 選手情報ウィンドウが閉じられた際のハンドラ
	private void CallbackCloseWindow(int _result)
	{
		// Destroys the avatar and the window, frees memory, restores the light and the panels,
		// refreshes the signup state and shows the match counter only on the friend panel.
		Destroy(avaterObjct.gameObject);
		avaterObjct = null;
		Destroy(infoView.gameObject);
		infoView = null;
		infoViewPrefab = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		// 選手情報が消えたら、ライト表示をONにする
		GameStateManager.DeactivateChildren(GUIModelLight, true);
		GUIModelLight.SetActiveRecursively(true);

		isPushButton = false;

		panelManager.gameObject.SetActiveRecursively(true);
		// Bringing in the current panel again redisplays it after the panel manager is
		// reactivated.
		panelManager.BringIn(panelManager.CurrentPanel.index);

		// 次戦登録
		SetUpDeckSignUp();

        // 代表戦数表示再反映
        GameStateManager.DeactivateChildren(matchCount.gameObject, false);
        matchCount.gameObject.SetActiveRecursively(false);
        if (panelManager.CurrentPanel.index == (int)State.FRIEND) {
            GameStateManager.DeactivateChildren(matchCount, true);
            matchCount.SetActiveRecursively(true);
        }
    }
	
	/// タップされた選手のアバターを作成する
	private PlayerAvatar.AvatarController CreatePlayerData(OwnedFootballerData _data)
	{
		// Uniform and body textures follow the position: goalkeeper gear for a GK, field gear
		// otherwise. The avatar is scaled, turned and placed for the information window, and plays
		// its select animation.
		PlayerAvatar.AvatarController avatar = null;

		if (_data != null) {
			UserData user = GameStateManager.UserData.Value;
			if (user != null) {
				UniformAvatarInfomation uniform = null;
				Texture[] textures = null;

				if (_data.commonData.position_id != FootballerPositionType.GK) {
					uniform = user.field_uniform;
					textures = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				} else {
					uniform = user.keeper_uniform;
					textures = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}

				// アバターデータ作成
				avatar = CreatePlayerAvatar(1, _data, uniform, textures);
				
				// プレイヤーアバター側にオブジェクト名を設定
				avatar.name = _data.commonData.name;
				avatar.gameObject.transform.localScale = new Vector3(75f, 75f, 75f);
				avatar.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 200f, 0f));
				avatar.PlayAnimation(PlayerAvatar.AnimationId.C_Select, PlayMode.StopSameLayer);
				avatar.gameObject.transform.localPosition = new Vector3(0f, -45f, 600f);
			}
		}
		return avatar;
	}

	/// プレイヤーアバター生成
	private PlayerAvatar.AvatarController CreatePlayerAvatar(int _no, OwnedFootballerData pData, UniformAvatarInfomation playerUniform, Texture[] _bodyTextures) {
		
		// Uses fresh info objects instead of the shared fields. The number is applied only below
		// 12, and this class calls the method only with 1. A keeper gets the goal keeper tag,
		// layer and component; anyone else gets the field player ones.
		PlayerAvatarInfomation src = new PlayerAvatarInfomation();
		AvatarInfomation avatarInfo = new AvatarInfomation();
		AvatarController playerAvatar = null;
		
		if (pData.footballer_type == OwnedFootballerType.Pc) {
			PcFootballerData pcData = pData.pcData;
			src.person = pcData.person;
		} else {
			BarcodeFootballerData bData = pData.barcodeData;
			src.person = bData.appearance;
		}
		
		src.uniform = playerUniform;
        
		if (_no < 12) {
			src.number = _no;
		}
		
		avatarInfo.SetInfomation(src, _bodyTextures);
		
		// AvatarControllerを生成してアバターをロード
		playerAvatar = AvatarController.Create(avatarInfo);
		if (playerAvatar == null) {
			return null;
		}
		
		// ゴールキーパーだった場合
		if (pData.commonData.position_id == FootballerPositionType.GK) {
			playerAvatar.gameObject.tag = "Goal Keeper";

			// ゴールキーパー自身と子のレイヤーを変更
			Transform t = playerAvatar.gameObject.transform;
			if (t != null) {
				ChangeTargetLayer(t, "Goal Keeper");
			}

			GoalKeeper keeper = playerAvatar.gameObject.AddComponent<GoalKeeper>();
			// StartCoroutine runs the parameter copy up to its first yield at once, and the copy
			// reaches no yield before its end, so the values are filled before this method
			// returns.
			StartCoroutine(GetGoalKeeperPrameter(keeper, pData));
			keeper.positionID = _no;
			
			keeper.NumberInTheClub = pData.id;
		}
		// フィールドプレイヤーだった場合
		else {
			playerAvatar.gameObject.tag = "Field Player";
			// フィールドプレイヤー自身と子のレイヤーを変更
			Transform t = playerAvatar.gameObject.transform;
			if (t != null) {
				ChangeTargetLayer(t, "Field Player");
			}
			FieldPlayer player = playerAvatar.gameObject.AddComponent<FieldPlayer>();
			StartCoroutine(GetFieldPlayerPrameter(player, pData));
			player.NumberInTheClub = pData.id;
			player.formationID = GameStateManager.TeamData.Value.formation_id - 1;
			player.isNoGame = true;
			// positionID defaults to 12 and becomes the footballer's index when the footballer is
			// found among the team's field players.
			player.positionID = 12;
			if (GameStateManager.TeamData.Value != null)
			{
				long[] fieldplayer = GameStateManager.TeamData.Value.fieldPlayers;
				if (fieldplayer != null)
				{
					for(int teamnum = 0; teamnum < fieldplayer.Length; teamnum++)
					{
						if (pData.id == fieldplayer[teamnum])
						{
							player.positionID = teamnum;
							break;
						}
					}
				}
			}
		}
		return playerAvatar;
	}

	/// フィールドプレイヤーのパラメータを取得
	private IEnumerator GetFieldPlayerPrameter(FieldPlayer player, OwnedFootballerData playerData) 
	{
		// Copies stats and level data. Some field names differ from the source: ShotPower takes
		// kick, Agility takes finish, and Tactics takes strategy. A skill ID of 0 or less leaves
		// that skill row unset.
		player.Name = playerData.commonData.name;
		player.PlayingYear = playerData.commonData.playing_year;
		player.NumberInTheClub  = playerData.id;
		
		player.positionCategory = (int)playerData.commonData.position_id;
		
		player.ShotPower = playerData.dynamicData.kick;
		player.Header = playerData.dynamicData.heading;
		player.Agility = playerData.dynamicData.finish;
		player.Assist = playerData.dynamicData.assist;
		player.Control = playerData.dynamicData.control;
		player.Defense = playerData.dynamicData.defense;
		player.Tactics = playerData.dynamicData.strategy;
		player.Speed = playerData.dynamicData.speed;
		player.Toughness = playerData.dynamicData.toughness;
		player.Stamina = playerData.dynamicData.stamina;
		
		player.CurrentLevel = playerData.level;
		player.MaxLevel = playerData.levelMax;
		player.CurrentEXP = playerData.level_experience;
		player.NeededEXP  = playerData.levelData.experience;
		player.AllocatablePt = playerData.bonus_point;
		
		//---　フィールドプレイヤー必殺技情報取得　---
		int skillID = 0;
		
		//1つ目
		skillID = playerData.skill_id1;
		if (skillID > 0)
		{
			CopySkillData(0, player, skillID);
		}
		//2つ目
		skillID = playerData.skill_id2;
		if (skillID > 0)
		{
			CopySkillData(1, player, skillID);
		}
		//3つ目
		skillID = playerData.skill_id3;
		if (skillID > 0)
		{
			CopySkillData(2, player, skillID);
		}
		
		// レアリティをセット
		RarityData rarity = RarityDataManager.Get(playerData.commonData.rarity_id);
		player.rarityCount = rarity.id;
		
		player.nationalityID = playerData.commonData.nationality_id;
		
		yield return true;
	}

	// ゴールキーパーのパラメータを取得
	private IEnumerator GetGoalKeeperPrameter(GoalKeeper goalKeeper, OwnedFootballerData keeperData)
	{
		goalKeeper.Name = keeperData.commonData.name;
		goalKeeper.PlayingYear = keeperData.commonData.playing_year;
		goalKeeper.NumberInTheClub = keeperData.id;
		
		// The keeper's category is fixed at 4 here, whatever the position data says.
		goalKeeper.positionCategory = 4;
		
		goalKeeper.Jump = keeperData.dynamicData.jump;
		goalKeeper.Defense = keeperData.dynamicData.defense;
		goalKeeper.Saving = keeperData.dynamicData.saving;
		goalKeeper.Toughness = keeperData.dynamicData.toughness;
		goalKeeper.Stamina = keeperData.dynamicData.stamina;
		
		goalKeeper.CurrentLevel = keeperData.level;
		goalKeeper.MaxLevel = keeperData.levelMax;
		
		goalKeeper.NeededEXP = keeperData.levelData.experience;
		goalKeeper.CurrentEXP = keeperData.level_experience;
		goalKeeper.AllocatablePt = keeperData.bonus_point;
		
		//---　ゴールキーパー必殺技情報取得　---
		int skillID = 0;
		
		//1つ目
		skillID = keeperData.skill_id1;
		if (skillID > 0)
		{
			CopySkillData(0, goalKeeper, skillID);
		}
		//2つ目
		skillID = keeperData.skill_id2;
		if (skillID > 0)
		{
			CopySkillData(1, goalKeeper, skillID);
		}
		//3つ目
		skillID = keeperData.skill_id3;
		if (skillID > 0)
		{
			CopySkillData(2, goalKeeper, skillID);
		}
		
		// レアリティをセット
		RarityData rarity = RarityDataManager.Get(keeperData.commonData.rarity_id);
		goalKeeper.rarityCount = rarity.id;
		
		goalKeeper.nationalityID = keeperData.commonData.nationality_id;
		
		yield return true;
	}

	void CopySkillData(int i, Player player, int skillID)
	{
		// Fills skill row i: column 0 is the skill ID, column 1 the level, column 2 the logic
		// skill ID.
		SkillData skillData = SkillDataManager.Get(skillID);
		player.ownedSkill[i, 0] = skillData.skill_id;
		player.ownedSkill[i, 1] = skillData.level;
		player.ownedSkill[i, 2] = skillData.logic_skill_id;
	}

	/// 友達情報パネル　オープンボタンが押された
	public void OnClickFriendStatus()
	{
		// 情報ウィンドウを消去
		MainInfoWindow.SetActive(false);

        // Hides the main window, match counter and progress button before opening the friend
        // status panel; Back from that panel returns to MYPAGE and shows the main window and match
        // counter again.
        matchCount.SetActive(false);
		ProgButton.SetActive(false);
		// 友達情報パネルの初期化
		repGamePanel8.Initialize();
		// 友達情報表示
		panelManager.BringIn((int)State.FRIEND_STATUS);
	}

	private Tutorial2Scene objectT2scene = null;

	private void StartT2MissionClear()
	{
		// Plays the tutorial clear presentation when tutorial 2 is at progress 1 and reports
		// clear, then resets its clear status in the local user data.
		UserData user = GameStateManager.UserData.Value;
		if (user != null) {
			if (user.tutorial2.progress == 1) {
				if (user.tutorial2.IsClear()) {
					UnityEngine.Object objectPrefab = UnityEngine.Resources.Load(Tutorial2Scene.PREFAB_PATH);
					UnityEngine.Object.Instantiate(objectPrefab);
					objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
					if (objectT2scene != null) {
						objectT2scene.StartClearActionWithClearBits(user.tutorial2.clear_status, CallbackTutorial2, false);
						user.tutorial2.InitializeClearStatus();
					}
				}
			}
		}
	}

	private void CallbackTutorial2(int _result)
	{
		// Destroys the tutorial object once its presentation ends.
		if (objectT2scene != null) {
			Destroy(objectT2scene.gameObject);
			objectT2scene = null;
			Resources.UnloadUnusedAssets();
		}
	}

	public void TestCupResult(int _schedule_id, int _phase_number, int _rank)
	{
		// Shows a result dialog directly without saving it as viewed, and passes the schedule's
		// cup number as the next cup too; closing it follows the same path as a normal result.
		CupScheduleData schedule = CupScheduleDataManager.Get(_schedule_id);
		if (schedule != null) {
			resultDialogObject = Instantiate(resultDialogPrefab) as CupResultDialog;
			if (resultDialogObject != null) {
				panelManager.BringIn((int)State.RESULT);
				int cupNumber = schedule.cup_number;
				int phaseNumber = _phase_number;
				int ranking = _rank;
				resultDialogObject.StartCupResult(cupNumber, phaseNumber, ranking, cupNumber, new CupResultDialog.Callback(CallbackEndCupResult));
			}
		}
	}

	/// 次へ移動できない理由をダイアログで表示。
	public void OnClickBlankNextButton()
	{
		// チーム登録が間に合わず次へ移動できない場合がある。
		if (mIsTeamSignupTimeOut) {
			cantGoNextReasonTextId = "C_CUP_DIALOG_NEXT_REASON_NOT_ENTRY";
		}
		if (string.IsNullOrEmpty(cantGoNextReasonTextId) == false) {
			DialogManager.Instance.CallAppliDialog(string.Format(TextDataManager.Change(cantGoNextReasonTextId),cantGoNextReasonCupName),SystemDialog.AppearanceType.Infomation,SystemDialog.ButtonType.Ok,null,0f);
		}
	}

	private GameObject CreateButtonEffect(GameObject buttonObj){
		// Builds the blinking overlay, only for a button that has a BoxCollider. The overlay is
		// yellow at 40 percent alpha, with its own collider disabled so taps still reach the
		// button, and it fades from transparent over 0.3 seconds in a ping-pong loop.
		if(buttonObj.GetComponent<BoxCollider>() == null)
			return null;
		
		GameObject gimmickObj = Gimmick.CreateColorOverlay(buttonObj, -20f, false, 0.3f);
		gimmickObj.renderer.material.color = new Color(1f, 1f, 0f, 0.4f);
		gimmickObj.GetComponent<BoxCollider>().enabled = false;

		if (gimmickObj.GetComponent<iTween>() == null) {
			Hashtable tweenHash = new Hashtable();
			tweenHash = iTween.Hash("alpha",0f,
			                        "time",0.3f,
			                        "loopType", iTween.LoopType.pingPong);
			iTween.FadeFrom(gimmickObj,tweenHash);
		}
		
		return gimmickObj;
	}
}
