/*
 * Drives the gacha screen: it loads the gacha master data, builds the list of groups to show,
 * initializes the category, candidate, gachapon, result, history, mixer and item panels, and
 * switches between them through mPanelManager. A play goes from onClick_GachaStart through
 * consumePoint, which checks the cost and deducts it from cached friend points, BFB points, club
 * money or ticket items. It then reaches GachaStart, which sends the request through
 * GachaMessenger and shows the gachapon panel in the response callback. Tapping that panel leads
 * to the result panel once play histories are available. The isPushButton flag is shared by almost
 * every handler and blocks input while a transition or request is running. Balances are cached in
 * fields at Awake and written back to the user data only by updateUserData, and price rules depend
 * on the histories the messenger fetches at startup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Network;
using UnityEngine;
/// <summary>
///       ガチャシーン
/// </summary>
public class GachaScene : MonoBehaviour
{
    /// <summary>
    /// Indexes into the two-slot label arrays mPlayerNames, mPlayerPresents and mPlayerYears;
    /// ORDER_COUNT sizes those arrays, so setPlayerDisplayInfo accepts orders 0 and 1.
    /// </summary>
    public const int ORDER_ONE = 0;
    public const int ORDER_TWO = 1;
    public const int ORDER_COUNT = 2;
    /// <summary>
    /// Scenes tied to friend-point and BFB-point shortages; checkFriendPoint and checkBfbPoint
    /// assign the same GameScene values directly to mNextScene.
    /// </summary>
    private const GameScene SCENE_BY_FRIEND_POINT = GameScene.Friends;
    private const GameScene SCENE_BY_BFB_POINT = GameScene.Barcode;

    // TextID一覧
    public static string GACHA_LABEL_UNIT_FRIEND_POINT = "C_GACHA_LABEL_UNIT_FRIEND_POINT";
    /// <summary>
    /// Each value is a key passed to TextDataManager.Change to fetch the displayed string, for
    /// example the shortage messages in the check methods and the result messages in setResult.
    /// </summary>
    public static string GACHA_LABEL_UNIT_CLUB_MONEY_INIT = "C_GACHA_LABEL_UNIT_CLUB_MONEY_INIT";
    public static string GACHA_LABEL_UNIT_CLUB_MONEY = "C_GACHA_LABEL_UNIT_CLUB_MONEY";
    public static string GACHA_LABEL_1TIME_FREE = "C_GACHA_LABEL_1TIME_FREE";
    public static string GACHA_LABEL_UNIT_BFB_POINT = "C_GACHA_LABEL_UNIT_BFB_POINT";
    public static string GACHA_LABEL_UNIT_1ST_BFB_POINT = "C_GACHA_LABEL_UNIT_1ST_BFB_POINT2";
    public static string GACHA_LABEL_UNIT_2ND_BFB_POINT = "C_GACHA_LABEL_UNIT_2ND_BFB_POINT2";
    public static string GACHA_LABEL_UNIT_1ST_BFB_POINT_CAMPAIGN = "C_GACHA_LABEL_UNIT_1ST_BFB_POINT_CAMPAIGN";
    public static string GACHA_LABEL_UNIT_2ND_BFB_POINT_CAMPAIGN = "C_GACHA_LABEL_UNIT_2ND_BFB_POINT_CAMPAIGN";
    public static string GACHA_LABEL_GACHA_TICKET = "C_GACHA_LABEL_GACHA_TICKET";
    public static string GACHA_LABEL_START_FRIEND_POINT = "C_GACHA_LABEL_START_FRIEND_POINT";
    public static string GACHA_LABEL_START_FRIEND_POINT_FREE = "C_GACHA_LABEL_START_FRIEND_POINT_FREE";
    public static string GACHA_LABEL_START_BFB_POINT = "C_GACHA_LABEL_START_BFB_POINT";
    public static string GACHA_LABEL_START_GACHA_TICKET = "C_GACHA_LABEL_START_GACHA_TICKET";
    public static string GACHA_LABEL_START_CLUB_MONEY = "C_GACHA_LABEL_START_CLUB_MONEY";
    public static string GACHA_LABEL_RESULT_ELEVEN = "C_GACHA_LABEL_RESULT_ELEVEN";
    public static string GACHA_LABEL_CAND_CAPTION = "C_GACHA_LABEL_CAND_CAPTION";
    public static string GACHA_LABEL_CAND_ATTENTION = "C_GACHA_LABEL_CAND_ATTENTION";
    public static string GACHA_LABEL_REST = "C_GACHA_LABEL_REST";
    public static string GACHA_LABEL_GOLD_REST = "C_GACHA_LABEL_GOLD_REST";
    public static string GACHA_LABEL_RESULT_FRIEND_POINT = "C_GACHA_LABEL_RESULT_FRIEND_POINT";
    public static string GACHA_LABEL_RESULT_FRIEND_POINT_FREE = "C_GACHA_LABEL_RESULT_FRIEND_POINT_FREE";
    public static string GACHA_LABEL_RESULT_BFB_POINT = "C_GACHA_LABEL_RESULT_BFB_POINT";
    public static string GACHA_LABEL_RESULT_GACHA_TICKET = "C_GACHA_LABEL_RESULT_GACHA_TICKET";
    public static string GACHA_LABEL_RESULT_CLUB_MONEY = "C_GACHA_LABEL_RESULT_CLUB_MONEY";
    public static string GACHA_MESSAGE_LESS_FRIEND_POINT = "C_GACHA_MESSAGE_LESS_FRIEND_POINT";
    public static string GACHA_MESSAGE_LESS_BFB_POINT = "C_GACHA_MESSAGE_LESS_BFB_POINT";
    public static string GACHA_MESSAGE_LESS_GACHA_TICKET = "C_GACHA_MESSAGE_LESS_GACHA_TICKET";
    public static string C_GACHA_MESSAGE_LESS_CLUB_MONEY = "C_GACHA_MESSAGE_LESS_CLUB_MONEY";
    public static string GACHA_MESSAGE_JOINED_TEAM = "C_GACHA_MESSAGE_JOINED_TEAM";
    public static string GACHA_MESSAGE_SEND_TO_BOX_TOO_MANY_USER_FOOTBALLERS = "C_GACHA_MESSAGE_SEND_TO_BOX_TOO_MANY_USER_FOOTBALLERS";
    public static string GACHA_MESSAGE_SEND_TO_BOX_HAS_SAME_FOOTBALLER = "C_GACHA_MESSAGE_SEND_TO_BOX_HAS_SAME_FOOTBALLER";
    public static string GACHA_MESSAGE_START_FRIEND_POINT_FREE = "C_GACHA_MESSAGE_START_FRIEND_POINT_FREE";
    /// <summary>
    /// These four are GameConstantData keys, not text keys; checkTicket, getRest and
    /// onClick_GachaStart look them up to get the integer item id of each ticket, then count the
    /// player's stack of that item.
    /// </summary>
    public static string BRONZE_GACHA_TICKET_ITEM_ID = "BRONZE_TICKET_ITEM_ID";
    public static string SILVER_GACHA_TICKET_ITEM_ID = "SILVER_TICKET_ITEM_ID";
    public static string GOLD_GACHA_TICKET_ITEM_ID = "GOLD_TICKET_ITEM_ID";
    public static string MY_GOLD_GACHA_TICKET_ITEM_ID = "MY_GOLD_TICKET_ITEM_ID";

    //ガチャ区分
    public enum Category
    {
        /// <summary>
        /// Values are compared with GachaGroupData.category_id as plain ints and are not
        /// contiguous, so a new category needs an explicit number; consumePoint and getRest switch
        /// on them to choose the currency. ITEM's value 300 equals TUTO_DF_GACHA_GROUP_ID, which
        /// IsItemGachaDoing and checkTicket compare against category_id.
        /// </summary>
        NONE = 0,
        FRIEND = 1,                        // フレンドポイントプレミアムガチャ
        PREMIUM = 2,                       // BFBポイントプレミアムガチャ
        ELEVEN = 3,                        // イレブンガチャ
        OLYMPIC = 4,                        // オリンピック
        BRONZE = 100,                      // ブロンズガチャ
        SILVER = 104,                      // シルバーガチャ
        GOLD = 102,                        // ゴールドガチャ
        CAMPAIGN = 200,                     // キャンペーンガチャ
        MIXER_HEADER = 201,                 // コラボガチャ ヘッダー
        MIXER_CONTENT = 202,                 // コラボガチャ コンテンツ
        ITEM = 300,                         // アイテムガチャ
    }

    // パネル区分
    private enum Panel
    {
        /// <summary>
        /// Each value is the panel index passed to mPanelManager.BringIn, compared with
        /// CurrentPanel.index and used to index GetPanels(), so the order must match the panels
        /// registered with the panel manager.
        /// </summary>
        BOOT = 0,
        CATEGORY = 1,
        CANDIDATE = 2,
        GACHAPON = 3,
        FRESULT = 4,
        HISTORY = 5,
        MIXER_LIST = 6,
        ITEM_LIST = 7,
        ITEM_SLOT = 8,
    }

    // イレブンガチャの結果
    public class ElevenResultData
    {
        /// <summary>
        /// SelectedPlayerNo is shown on the gachapon panel as is or, when CheckInGachaGroupEnabled,
        /// used as an index into the eleven gacha's GachaData list; gacha_result is cast to
        /// MessagePlayGacha.Status and passed to setResult.
        /// </summary>
        public int SelectedPlayerNo;
        public int gacha_result;
    }

    /// <summary>
    /// Group 3 is the one fixed group Awake adds to the tutorial list, ahead of the first group of
    /// each tutorial category.
    /// </summary>
    public const int TUTO_GACHA_GROUP_ID = 3; // ガイダンスで遊べるグループID
    public const int HIDE_IN_TUTO_GROUP_ID = 2; // ガイダンスで隠しておくグループID

    // ボーナス券用(DF)
    public const int TUTO_DF_GACHA_GROUP_ID = 300;

    // ボーナス券用(MF)
    public const int TUTO_MF_GACHA_GROUP_ID = 301;

    // ボーナス券用(FW)
    public const int TUTO_FW_GACHA_GROUP_ID = 302;

    /// <summary>
    /// Both sounds reuse LabelButton's default click; SE_CLICK_BANNER plays when a banner opens a
    /// group and SE_SELECT_PLAYER on each arrow tap.
    /// </summary>
    public static string SE_CLICK_BANNER = LabelButton.DEFAULT_SE_CLICK;
    public static string SE_SELECT_PLAYER = LabelButton.DEFAULT_SE_CLICK;

    /// <summary>
    /// Pending eleven-gacha results, consumed from the front, one per reveal, by
    /// GachaElevelAcquisition. While the list is not empty, onClick_GachaStart reveals the next
    /// entry instead of paying and onClick_BackFromCand asks for confirmation. Being static, it
    /// outlives the scene instance; it is cleared on group entry and before each request is sent.
    /// </summary>
    public static List<ElevenResultData> ElevenResultDataList = new List<ElevenResultData>();

    //メンバー変数
    public UIPanelManager mPanelManager;                // パネルマネージャ
    /// <summary>
    /// Shown by OpenGachaAwardInfoWindow in place of the whole panel manager and hidden again by
    /// CloseGachaAwardInfoWindow.
    /// </summary>
    public GachaAwardInfoWindow awardInfoWindow;

    private GachaCategoryPanel mGachaCategoryPanel;     // 一覧画面
    private GachaCandidatePanel mGachaCandidatePanel;   // 候補画面
    private GachaGachaponPanel mGachaGachaponPanel;     // ガチャポン画面
    private GachaResultPanel mGachaResultPanel;         // 結果画面
    private GachaHistoryPanel mGachaHistoryPanel;       // 履歴画面
    private GachaMixerCandidatePanel mGachaMixerCandidatePanel; // ミキサー候補画面
    private GachaMixerPlayerListPanel mGachaMixerPlayerListPanel;// ミキサー選手一覧画面
    private GachaMixerResultPanel mGachaMixerResultPanel; // ミキサー結果画面
    /// <summary>
    /// Item list and slot panels used by item gachas (IsItemGachaDoing); OnClick_PlaySlot moves
    /// from the list to the slot and back.
    /// </summary>
    private GachaItemListPanel mGachaItemListPanel;
    private GachaItemSlotPanel mGachaItemSlotPanel;

    private GachaMessenger mGachaMessenger;             // メッセンジャー

    /// <summary>
    /// Groups listed on the category panel, fixed in Awake; mMixerGroupDatas holds the
    /// MIXER_CONTENT groups offered in the mixer rare window, which are also appended to the
    /// non-tutorial list.
    /// </summary>
    private GachaGroupData[] mGachaGroupDatas;
    private GachaGroupData[] mMixerGroupDatas;

    private GameObject[] mRarityStarList1 = null;
    private GameObject[] mRarityStarList2 = null;

    // Panel:Gachapon
    private bool mIsGachaponCompleted = false; // 終了したかどうか

    //キャンペーン用フラグ
    private bool mIsSpecialPrices = false;			//	フレンド・クラブ特殊価格フラグ
    /// <summary>
    /// Caches of the last judgeSpecialPrice and judgeSpecialPriceCampaigns results, returned by
    /// their isCurrent overloads without re-reading history.
    /// </summary>
    private bool mIsSpecialPricesCampaigns = false;	//	BFB初回無料ガチャフラグ

    //消費ポイント用
    private int mFrirndPoint = 0;
    /// <summary>
    /// Local copies of the user's friend points, BFB points and club money, filled by getUserData;
    /// consumePoint deducts from these and updateUserData writes them back to the cached UserData.
    /// </summary>
    private int mBfbPoint = 0;
    private long mClubMoney = 0;
    /// <summary>
    /// Ticket item and quantity chosen by checkTicket; the stack is reduced only later, in
    /// updateUserData, and -1 marks that nothing is pending so the same item is not deducted twice.
    /// </summary>
    private int mUseItemID = 0;
    private int mUseItemNum = 0;

    /// <summary>
    /// Outcome of the last consumePoint: the error kind, the message showErrorDialog displays, and
    /// the scene set with it.
    /// </summary>
    private ErrorCode mErrorCode;
    private string mErrorMessage;
    /// <summary>
    /// Status of the last play and its message; showResultDialog shows the message when mResultCode
    /// is not NONE, and GachaStart resets it to NONE before each request.
    /// </summary>
    private Network.MessagePlayGacha.Status mResultCode;
    private string mResultMessage;
    private GameScene mNextScene;

    /// <summary>
    /// Set when BFB points fall short, so that showErrorDialog follows its warning with a purchase
    /// prompt; the dialog clears it again.
    /// </summary>
    private bool isJumpShop = false;

    /// <summary>
    /// Input guard shared by almost every handler, true while a transition, request or coroutine is
    /// in flight. Awake sets it so that nothing is accepted before Start clears it. Each path that
    /// sets it must clear it again, error returns included, or the screen stops reacting to taps.
    /// </summary>
    public bool isPushButton = false;
    public GameObject buttonGuide;
    /// <summary>
    /// Set by the confirmation dialogs in onClick_GachaStart before they call it again, so the
    /// second pass skips the dialogs; reset once the play proceeds.
    /// </summary>
    private bool isPlayGachaPopUp = false;
    public bool isUseMyGoldGacha = false;


    // エラー区分
    private enum ErrorCode
    {
        /// <summary>
        /// consumePoint treats any value other than NONE as failure.
        /// </summary>
        NONE = 0,
        FRIEND_POINT = 1,
        BFB_POINT = 2,
        GACHA_TICKET = 3,
        CLUB_MONEY = 4,
    }

    // 今回実行するガチャデータ
    private GachaGroupData selectedGachaGroupData;

    /// <summary>
    /// Result-panel buttons whose visibility waitToResultPanel switches: next continues an eleven
    /// gacha or replays, back leaves.
    /// </summary>
    public LabelButton nextButtonGacha;
    public LabelButton backButtonGacha;

    public GameObject screenMask;
    /// <summary>
    /// Player number of the current eleven reveal; set in GachaElevelAcquisition and read by
    /// waitToResultPanel for groups with a gacha_eleven_id.
    /// </summary>
    public int ResultElevenPlayerNo = 0;

    /// <summary>
    /// Amount charged by the last successful check; the currency checks set it only when paying,
    /// checkTicket whenever the stock suffices.
    /// </summary>
    public int requestCost = 0;
    public NewsView newsView;  // 見る広場

    /// <summary>
    /// Builds the scene before Start. It loads each gacha master table only when its manager is
    /// empty (OnDestroy resets them, so re-entering the scene reloads), reads balances, picks the
    /// group list, initializes every panel with this scene and requests play histories. Screen
    /// setup waits for the history callback, because the price checks return false until histories
    /// exist.
    /// </summary>
    public void Awake()
    {
        isPushButton = true;
        CameraUtility.setupCamera();

        // ガチャデータを生成
        if (GachaDataManager.Count == 0)
        {
            GachaDataManager.Instance.Load();
        }

        // ガチャグループデータを生成
        if (GachaGroupDataManager.Count == 0)
        {
            GachaGroupDataManager.Instance.Load();
        }

        // ガチャ店情報データを生成
        if (GachaAwardDataManager.Count == 0)
        {
            GachaAwardDataManager.Instance.Load();
        }

        // ガチャ店アイテムグループデータを生成
        if (GachaAwardItemGroupDataManager.Count == 0)
        {
            GachaAwardItemGroupDataManager.Instance.Load();
        }

        // ガチャ店アイテムデータを生成
        if (GachaAwardItemDataManager.Count == 0)
        {
            GachaAwardItemDataManager.Instance.Load();
        }

        // ユーザー情報取得
        getUserData();

        int[] groupIds = null;

        // ガチャグループ表示
        if (isTutorial())
        {
            groupIds = new int[] { HIDE_IN_TUTO_GROUP_ID, TUTO_DF_GACHA_GROUP_ID, TUTO_MF_GACHA_GROUP_ID, TUTO_FW_GACHA_GROUP_ID };
        }
        else
        {
            groupIds = new int[] { TUTO_GACHA_GROUP_ID, TUTO_DF_GACHA_GROUP_ID, TUTO_MF_GACHA_GROUP_ID, TUTO_FW_GACHA_GROUP_ID };
        }

        // ミキサーガチャ対象グループのガチャグループデータを構築する
        mMixerGroupDatas = GachaGroupDataManager.MakeListByCategoryId((int)Category.MIXER_CONTENT);
        // Copying into a list lets the mixer ids be appended; for example, four base ids plus two
        // mixer groups gives six ids.
        List<int> groupIdsList = new List<int>(groupIds);
        foreach (GachaGroupData groupData in mMixerGroupDatas)
        {
            groupIdsList.Add(groupData.id);
        }
        groupIds = groupIdsList.ToArray();

		// During the tutorial the category panel shows a fixed set in this order: the tutorial
		// group, then the group found for ELEVEN, FRIEND, GOLD and SILVER. A category with no
		// group is skipped silently, while a missing tutorial group is logged as an error.
		if (isTutorial())
		{
			// チュートリアルで遊べるガチャグループ以外を非表示にする
			List<GachaGroupData> list = new List<GachaGroupData>();
			GachaGroupData data = null;

			data = GachaGroupDataManager.Get(TUTO_GACHA_GROUP_ID);
			if (data != null)
			{
				list.Add(data);
			}
			else
			{
				Debug.LogError("Not Found TotorialGacha(id:" + TUTO_GACHA_GROUP_ID + ")");
			}

			data = GachaGroupDataManager.GetDataFromCategory((int)GachaScene.Category.ELEVEN);
			if (data != null)
			{
				list.Add(data);
			}
			
			data = GachaGroupDataManager.GetDataFromCategory((int)GachaScene.Category.FRIEND);
			if (data != null)
			{
				list.Add(data);
			}

			data = GachaGroupDataManager.GetDataFromCategory((int)GachaScene.Category.GOLD);
			if (data != null)
			{
				list.Add(data);
			}
			data = GachaGroupDataManager.GetDataFromCategory((int)GachaScene.Category.SILVER);
			if (data != null)
			{
				list.Add(data);
			}
            mGachaGroupDatas = list.ToArray();
		}
		else
		{
			// Outside the tutorial, the visible list is whatever MakeList returns for the combined
			// base and mixer id array.
			mGachaGroupDatas = GachaGroupDataManager.MakeList(groupIds);
		}


        // 一覧の作成
        mGachaCategoryPanel = GetComponent(typeof(GachaCategoryPanel)) as GachaCategoryPanel;
        // The first five panels are components on this GameObject and the mixer and item panels
        // are found among its children; each initialize receives this scene so that the panel can
        // call back into it.
        mGachaCategoryPanel.initialize(this, mGachaGroupDatas);

        // 候補の作成
        mGachaCandidatePanel = GetComponent(typeof(GachaCandidatePanel)) as GachaCandidatePanel;
        mGachaCandidatePanel.initialize(this);

        // ガチャポンの作成
        mGachaGachaponPanel = GetComponent(typeof(GachaGachaponPanel)) as GachaGachaponPanel;
        mGachaGachaponPanel.initialize(this);

        // 結果の作成
        mGachaResultPanel = GetComponent(typeof(GachaResultPanel)) as GachaResultPanel;
        mGachaResultPanel.initialize(this);

        // 履歴の作成
        mGachaHistoryPanel = GetComponent(typeof(GachaHistoryPanel)) as GachaHistoryPanel;
        mGachaHistoryPanel.initialize(this);

        mGachaMixerCandidatePanel = GetComponentInChildren<GachaMixerCandidatePanel>();
        mGachaMixerCandidatePanel.initialize(this);

        mGachaMixerPlayerListPanel = GetComponentInChildren<GachaMixerPlayerListPanel>();
        mGachaMixerPlayerListPanel.initialize(this);

        mGachaMixerResultPanel = GetComponentInChildren<GachaMixerResultPanel>();
        mGachaMixerResultPanel.initialize(this);


        mGachaItemListPanel = GetComponentInChildren<GachaItemListPanel>();
        mGachaItemListPanel.initialize(this);

        mGachaItemSlotPanel = GetComponentInChildren<GachaItemSlotPanel>();
        mGachaItemSlotPanel.initialize(this);


        // メッセンジャーの作成
        mGachaMessenger = new GachaMessenger(this);

        // キャンペーン用フラグの初期化
        mIsSpecialPrices = false;								//	フレンド・クラブ特殊価格フラグ
        mIsSpecialPricesCampaigns = false;						//	BFB初回無料ガチャフラグ

        // フルスクリーンモードの設定

        GameStateManager.SetUseFullScreen(false);

        // Clears the static tutorial button name; enterCandidatePanel sets it to TUTO_BUTTON_PLAY
        // once a group is opened.
        setButtonNameForTutorial( null );

        // ボタンガイド削除
        if (buttonGuide != null && GameStateManager.IsPending)
        {
            // The button guide is removed while GameStateManager.IsPending is true.
            GameObject.Destroy(buttonGuide);
            buttonGuide = null;
        }

        // Histories must arrive before the category panel is shown, since judgeSpecialPrice and
        // judgeSpecialPriceCampaigns return false while the messenger holds none; the callback
        // ignores its histories argument and reads them through the messenger later.
        mGachaMessenger.sendGetGachaPlayCampaignsHistories(
            (Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> gachaHistories) => {

            	// 画面構成
            	SetUpGetGachaPlayHistories();
        	}
        );
    }

	/// <summary>
	/// Runs once histories are in: it shows the category panel, releases the preloaded asset bundle
	/// and unused resources, forces a collection, then starts the short tutorial and the first
	/// gachapon guidance dialog.
	/// </summary>
	private void SetUpGetGachaPlayHistories()
	{
		// 初期表示画面
        mPanelManager.BringIn((int)Panel.CATEGORY);

		// 一覧
		mGachaCategoryPanel.setup();
		
		// 事前ダウンロードアセットのアンロード
		AssetBundleLoader.UnLoadCurrentAssetBundle();
		// 未使用データのアンロード
		Resources.UnloadUnusedAssets();

        MemoryUtility.SystemGC();
		
		startTutorial();
		
		GuidanceManager.StartGuidanceStateEasy( GuidanceState.GACHAPON_FIRST_DIALOG, true, null );
	}

	/// <summary>
	/// Resets the five gacha master managers Awake loads, so that Awake's Count == 0 checks reload
	/// them the next time the scene opens.
	/// </summary>
	public void OnDestroy()
	{
		if (GachaDataManager.IsExistInstance)
		{
			GachaDataManager.Instance.Reset();
		}
		
		if (GachaGroupDataManager.IsExistInstance)
		{
			GachaGroupDataManager.Instance.Reset();
		}

        if (GachaAwardDataManager.IsExistInstance)
        {
            GachaAwardDataManager.Instance.Reset();
        }

        if (GachaAwardItemGroupDataManager.IsExistInstance)
        {
            GachaAwardItemGroupDataManager.Instance.Reset();
        }

        if (GachaAwardItemDataManager.IsExistInstance)
        {
            GachaAwardItemDataManager.Instance.Reset();
        }
    }

    /// <summary>
    /// Clears the input guard Awake raised, so taps are accepted from here on.
    /// </summary>
    public void Start()
    {
        isPushButton = false;
        GameStateManager.SetupBlinkGacha();
    }

    /// <summary>
    /// 店情報の当選キャラを表示するか
    /// </summary>
    public static bool CheckInGachaGroupEnabled
    {
        // True only when the GACHA_CHECK_IN_GACHA_GROUP_ENABLED constant exists and is not zero.
        // When true, a player number from a response is an index into the group's GachaData list
        // and is mapped to pc_footballer_id before display.
        get
        {
            GameConstantData gameConstantData = GameConstantDataManager.GetConstantData("GACHA_CHECK_IN_GACHA_GROUP_ENABLED");
            if (gameConstantData != null)
            {
                if (gameConstantData.intValue != 0)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// 現在のガチャグループデータ
    /// </summary>
    public GachaGroupData CurrGachaGroupData
    {
        get
        {
            return selectedGachaGroupData;
        }
    }

    /// <summary>
    /// ミキサーガチャを扱ってるか
    /// </summary>
    public bool IsMixerGachaDoing
    {
        // Compares with MIXER_HEADER; mixer content groups are opened through the rare window, but
        // the selected group stays the header. Dereferences selectedGachaGroupData, so it needs a
        // group to have been selected.
        get
        {
            return selectedGachaGroupData.category_id == (int)Category.MIXER_HEADER;
        }
    }

    /// <summary>
    /// ミキサーガチャの候補選手リストパネルにいるか
    /// </summary>
    public bool IsInMixerCandidatePanel
    {
        // Combines the panel index with the mixer check, since the mixer view uses the CANDIDATE
        // panel slot.
        get
        {
            return mPanelManager.CurrentPanel.index == (int)Panel.CANDIDATE && IsMixerGachaDoing;
        }
    }

    /// <summary>
    /// Checks category_id against TUTO_DF_GACHA_GROUP_ID, whose value 300 matches Category.ITEM.
    /// </summary>
    public bool IsItemGachaDoing
    {
        get
        {
            return selectedGachaGroupData.category_id == TUTO_DF_GACHA_GROUP_ID;
        }
    }

    // 一覧像をクリックされた場合
    public void onClick_Category(int gachaGroupID)
    {
        // The input guard or an open news view blocks the tap; otherwise the guard is raised here
        // and released by enterCandidatePanel a frame later.
        if (isPushButton)
        {
            return;
        }
        if (newsView.IsOpen())
        {
            return;
        }
        isPushButton = true;
        StartCoroutine(enterCandidatePanel(gachaGroupID));
    }

    // 候補選手リストパネルへの遷移
    private IEnumerator enterCandidatePanel(int gachaGroupID)
    {
        // An unknown id leaves selectedGachaGroupData null and skips all setup, but the guard is
        // still released after the yield.
        selectedGachaGroupData = GachaGroupDataManager.Get(gachaGroupID);
        if (selectedGachaGroupData != null)
        {
            // Entering any group discards pending eleven results left from a previous group.
            ElevenResultDataList.Clear();
            Sound.PlaySe(SE_CLICK_BANNER);
            // Mixer header groups open the rare window, item gachas open the item list, and all
            // others open the normal candidate panel.
            if (IsMixerGachaDoing)
            {
                ShowMixerRareWindow();
            }
            else if(IsItemGachaDoing)
            {
                mPanelManager.BringIn((int)Panel.ITEM_LIST);
                mGachaItemListPanel.setup(selectedGachaGroupData);
            }
            else
            {
                mPanelManager.BringIn((int)Panel.CANDIDATE);
                
                // 画面表示
                mGachaCandidatePanel.setup(selectedGachaGroupData);
            }
            // The tutorial's banner step ends here, and the candidate panel's tutorial text is
            // overwritten on every branch.
            setButtonNameForTutorial(TUTO_BUTTON_PLAY);

            // ガチャ：チュートリアル開始
            exitTutorial(ShortTutorialState.GACHAPON_PUSH_BUTTON_PREMIUM);
            
            mGachaCandidatePanel.OverwriteTextAtShortTutorial();
        }
        // Yielding puts off the guard release until the next frame.
        yield return false;

        // 処理中フラグオフ
        isPushButton = false;
    }

    /// <summary>
    /// Button name returned by getButtonNameForTutorial; the static field keeps it across scene
    /// instances.
    /// </summary>
    public static string TUTO_BUTTON_PLAY = "Button_Start";
    private static string sButtonNameForTutorial = null;

    /// <summary>
    /// Shows the rare window over the panel manager with the mixer content groups. A null choice
    /// returns without action; any other choice opens that group's mixer candidate view.
    /// </summary>
    private void ShowMixerRareWindow()
    {
        GachaMixerRareWindow.Show(GachaMixerRareWindowPrefab, mPanelManager.gameObject, mMixerGroupDatas, (GachaGroupData mixerGroupData) => {
            if (mixerGroupData == null)
            {
                return;
            }

            StartCoroutine(OnClick_MixerRare(mixerGroupData));
        });
    }

    /// <summary>
    /// Pays up front with consumePoint(true), which lowers the cached currency or records the
    /// ticket to deduct, then passes the selected group to the slot panel. The completion callback
    /// announces any prize, commits the deduction through updateUserData and returns to the item
    /// list. The game bar is hidden while the slot runs and restored in that callback.
    /// </summary>
    private void OnClick_PlaySlot()
    {
        if (isPushButton)
        {
            return;
        }
        isPushButton = true;

        if (!consumePoint(true))
        {
            showErrorDialog();
            isPushButton = false;
            return;
        }

        mPanelManager.BringIn((int)GachaScene.Panel.ITEM_SLOT);

        mGachaItemSlotPanel.setup(selectedGachaGroupData, (string gotName, int gotCount) => 
        {
            if (gotCount > 0)
            {
                // 0個は「ハズレ」
                string message = string.Format(TextDataManager.Change("C_GACHA_ITEM_SLOT_GOT_MESSAGE"), gotName, gotCount);
                DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null);
            }
            // updateUserData runs after a win or a miss alike, so the ticket recorded by
            // consumePoint is taken from the stack unless onClick_BackFromItemSlot has already set
            // mUseItemID to -1.
            updateUserData();
            mPanelManager.BringIn((int)GachaScene.Panel.ITEM_LIST);
            
            mGachaItemListPanel.Resetup();
            
            GameStateManager.SetGameBarVisible(true, true);
        });
        GameStateManager.SetGameBarVisible(false, false);
        
        // The guard is released right after setup; the slot completion callback does not touch it.
        isPushButton = false;
    }

    /// <summary>
    /// Leaving the item list goes through the shared back handler, which sees IsItemGachaDoing and
    /// returns to the category panel.
    /// </summary>
    public void onClick_BackFromItemList()
    {
        if (isPushButton)
        {
            return;
        }
        onClick_BackFromCand();
    }
    public void onClick_BackFromItemSlot()
    {
        if (isPushButton)
        {
            return;
        }
        // Setting -1 cancels the pending ticket deduction before the slot panel shuts down, so a
        // later updateUserData leaves the item stack as it is.
        mUseItemID = -1;
        mGachaItemSlotPanel.shutdown(false);
    }

    /// <summary>
    /// Holds the guard over a one-frame delay, brings in the panel and runs the setup action; used
    /// by the mixer and item screens, and the action must not be null.
    /// </summary>
    private IEnumerator CoBringInMixerPanel(Panel panelId, System.Action setupFunc)
    {
        isPushButton = true;
        yield return 0;
        mPanelManager.BringIn((int)panelId);
        setupFunc.Invoke();
        isPushButton = false;
    }

    /// <summary>
    /// Brings in the candidate panel, turns its GameObject off for one frame and back on, and only
    /// then sets up the mixer candidate view and registers the cost-player selection handler.
    /// </summary>
    private IEnumerator OnClick_MixerRare( GachaGroupData groupData )
    {
        isPushButton = true;
        mPanelManager.BringIn((int)Panel.CANDIDATE);
        GameObject candPanel = mPanelManager.GetPanels()[(int)Panel.CANDIDATE].gameObject;
        candPanel.SetActive(false);
        yield return false;
        candPanel.SetActive(true);
        mGachaMixerCandidatePanel.setup(groupData);
        mGachaMixerCandidatePanel.SetOnSelectCostPlayer((OwnedFootballerData selectedPlayer) => { OnClickCostPlayer(selectedPlayer); });
        isPushButton = false;
    }

    /// <summary>
    /// Asks the mixer candidate panel whether leaving is allowed; in its callback the player list
    /// is removed, the rare window reopens and the category panel is shown behind it.
    /// </summary>
    public void onClick_BackFromMixerCand()
    {
        if (isPushButton)
        {
            return;
        }
        mGachaMixerCandidatePanel.CheckExitable(() =>
        {
            mGachaMixerPlayerListPanel.RemoveList();
            ShowMixerRareWindow();
            mPanelManager.BringIn((int)Panel.CATEGORY);
            mGachaCategoryPanel.reSetup();
            AssetBundleLoader.UnLoadCurrentAssetBundle( true );
        });
    }

    /// <summary>
    /// 支払い選手選択パネルで、支払い選手、支払い選手リストが空の順に押された場合
    /// </summary>
    public void onClick_MixerEmpty()
    {
        // Passes null as the player, which OnClickCostPlayer forwards unchanged to the list
        // panel's setup.
        OnClickCostPlayer(null);
    }

    /// <summary>
    /// Clears the current list, then after a frame brings in MIXER_LIST and builds it from the
    /// candidate panel's group, selected cost players, required count and the tapped player.
    /// </summary>
    private void OnClickCostPlayer(OwnedFootballerData playerData)
    {
        if (isPushButton)
        {
            return;
        }
        mGachaMixerPlayerListPanel.RemoveList();
        StartCoroutine(CoBringInMixerPanel(Panel.MIXER_LIST, () =>
        {
            mGachaMixerPlayerListPanel.setup(mGachaMixerCandidatePanel.CurrGroupData, mGachaMixerCandidatePanel.SelectedCostPlayers,
                                                mGachaMixerCandidatePanel.CostPlayerCount, playerData);
        }));
    }


    /// <summary>
    /// Once the candidate panel confirms that the mix can be played, the guard is raised and
    /// GachaStart runs with the mixer's group instead of the selected header; the mixer branch
    /// there clears the guard when the response arrives.
    /// </summary>
    public void onClick_StartMix()
    {
        if (isPushButton)
        {
            return;
        }
        mGachaMixerCandidatePanel.CheckPlayable(() =>
        {
            mGachaMixerPlayerListPanel.RemoveList();
            isPushButton = true;
            Resources.UnloadUnusedAssets();
            GachaStart(mGachaMixerCandidatePanel.CurrGroupData);
        });
    }

    //見る広場URl開く
    public void onClick_MixerHelp()
    {
        if (isPushButton)
        {
            return;
        }
        if (newsView.IsOpen())
        {
            return;
        }

        // Works only on the candidate panel. Under IsPending the dummy news URL replaces the mixer
        // help URL, and an empty URL does nothing.
        if (mPanelManager.CurrentPanel.index != (int)Panel.CANDIDATE)
        {
            return;
        }

        string url = UrlWebViewDataManager.GetMixerGacha( Network.NetworkDefine.IS_TEST_SERVER );
        if (GameStateManager.IsPending)
        {
            url = GameStateManager.getNewsUrlDummy();
        }

        if (string.IsNullOrEmpty(url))
        {
            return;
        }

        newsView.Open(url);
    }

    #region Player List Events

    /// <summary>
    /// Closing returns to the candidate panel with Resetup(null), while onClick_MixerChoiceSelected
    /// passes the list's CheckedIds to apply the picks.
    /// </summary>
    public void onClick_MixerChoiceClose()
    {
        if (isPushButton)
        {
            return;
        }
        StartCoroutine(CoBringInMixerPanel(Panel.CANDIDATE, () => 
        {
            Resources.UnloadUnusedAssets();
            mGachaMixerCandidatePanel.Resetup(null);
        }));
    }
    //選手確定
    public void onClick_MixerChoiceSelected()
    {
        if (isPushButton)
        {
            return;
        }
        StartCoroutine(CoBringInMixerPanel(Panel.CANDIDATE, () =>
        {
            Resources.UnloadUnusedAssets();
            mGachaMixerCandidatePanel.Resetup(mGachaMixerPlayerListPanel.CheckedIds);
        }));
    }

    /// <summary>
    /// Tab and page switches keep the guard up until the list panel reports completion, whether or
    /// not the switch succeeded.
    /// </summary>
    public void onClick_MixerChoiceTabOwnPlayer()
    {
        if (isPushButton)
        {
            return;
        }
        isPushButton = true;
        mGachaMixerPlayerListPanel.SwitchTab(GachaMixerPlayerListPanel.TabKind.OwnPlayer, (isSuccess) =>
        {
            Resources.UnloadUnusedAssets();
            isPushButton = false;
        });
    }
    public void onClick_MixerChoiceTabInBoxPlayer()
    {
        if (isPushButton)
        {
            return;
        }
        isPushButton = true;
        mGachaMixerPlayerListPanel.SwitchTab(GachaMixerPlayerListPanel.TabKind.InBoxPlayer, (isSuccess) =>
        {
            Resources.UnloadUnusedAssets();
            isPushButton = false;
        });
    }
    public void onClick_MixerChoiceTabInBoxNext()
    {
        if (isPushButton)
        {
            return;
        }
        isPushButton = true;
        mGachaMixerPlayerListPanel.SwitchInBoxPage(true, (isSuccess) =>
        {
            Resources.UnloadUnusedAssets();
            isPushButton = false;
        });
    }
    public void onClick_MixerChoiceTabInBoxPrev()
    {
        if (isPushButton)
        {
            return;
        }
        isPushButton = true;
        mGachaMixerPlayerListPanel.SwitchInBoxPage(false, (isSuccess) =>
        {
            Resources.UnloadUnusedAssets();
            isPushButton = false;
        });
    }

    #endregion


    /// <summary>
    /// Returning from a mixer result rebuilds the candidate view for the same mixer group.
    /// </summary>
    public void onClick_BackFromMixerResult()
    {
        if (isPushButton)
        {
            return;
        }
        StartCoroutine(CoBringInMixerPanel(Panel.CANDIDATE, () =>
        {
            mGachaMixerCandidatePanel.setup(mGachaMixerCandidatePanel.CurrGroupData);
        }));
    }

    /// <summary>
    /// Number of cost players the current mixer group requires, read through the mixer candidate
    /// panel.
    /// </summary>
    public int CostPlayerCount
    {
        get
        {
            return mGachaMixerCandidatePanel.CostPlayerCount;
        }
    }

    public void onCLick_ArrowLeft()
    {
        selectPlayer(-1);
    }

    public void onCLick_ArrowRight()
    {
        selectPlayer(1);
    }


    /// <summary>
    /// Plays the click sound and moves the shown player by offset (-1 left, +1 right) on whichever
    /// candidate panel is active; the mixer panel is handled as a GachaCandidatePanel here.
    /// </summary>
    private void selectPlayer(int offset)
    {
        Sound.PlaySe(SE_SELECT_PLAYER);

        GachaCandidatePanel activePanel = IsMixerGachaDoing ? (GachaCandidatePanel)mGachaMixerCandidatePanel : mGachaCandidatePanel;
        activePanel.selectPlayer(offset);
    }


    /// <summary>
    /// Play entry point, also reached from onClick_GachaRestart and from its own dialogs. The first
    /// pass (isPlayGachaPopUp false) may stop to ask about the unlimited gold ticket or a player
    /// who cannot be gifted; the dialog sets the flag and calls back in, so the second pass goes
    /// on. With pending eleven results the next one is revealed for free; otherwise the cost is
    /// taken, a free-friend notice may appear, and GachaStart sends the request.
    /// </summary>
    public void onClick_GachaStart()
    {
        if (isPushButton)
        {
            return;
        }

        // ガチャチュートリアル用
        if (ShortTutorialManager.IsExec())
        {
            // In the short tutorial the selected group is swapped for a bonus ticket group; the
            // enum's integer value indexes bonusTicketIds, so any value other than NONE must be 0,
            // 1 or 2.
            var tutorialType = ShortTutorialManager.GetGachaTypeForProgressStatus();
            int[] bonusTicketIds = new int[] { TUTO_DF_GACHA_GROUP_ID, TUTO_MF_GACHA_GROUP_ID, TUTO_FW_GACHA_GROUP_ID };
            if (tutorialType != ShortTutorialManager.GachaType.NONE)
            {
                OverwriteSelectedGachaGroupData(bonusTicketIds[(int)tutorialType]);
            }
        }

        // ポップアップ表示済ではない場合はアイテム消費しない
        if (!isPlayGachaPopUp)
        {
            isUseMyGoldGacha = false;
            GachaGroupData groupData = selectedGachaGroupData;
            
            // ゴールドカップチケット
            if (groupData.category_id == (int)Category.GOLD)
            {
                // Gold groups check the unlimited gold ticket stack; holding at least one shows a
                // notice and re-enters with isUseMyGoldGacha set, and checkTicket then prefers
                // that ticket when deducting.
                var ticketId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(MY_GOLD_GACHA_TICKET_ITEM_ID).intValue;
                var num = GameStateManager.HaveItemStack(ticketId);

                if(num > 0)
                {
                    DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_GACHA_MESSAGE_MY_GOLD_GACHA_TICKET"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, 
                        delegate(Dialog dialog, int result) 
                        {
                            // ポップアップの表示済にして無期限チケットを使う
                            isPlayGachaPopUp = true;
                            isUseMyGoldGacha = true;
                            onClick_GachaStart();
                        }
                    );
                    return;
                }
            }
            
            // 他人にプレゼントできない選手の場合
            if( !groupData.IsCanGift() && 0 == ElevenResultDataList.Count && consumePoint(false) == true )
            {
                // The warning appears only for groups whose players cannot be gifted, with no
                // pending eleven results, and when consumePoint(false) reports the cost is
                // affordable. That call deducts no cached points but does record the ticket item
                // to use.
                DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_GACHA_WARNING_CAN_NOT_GIFT"), 
                    SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, 
                    delegate(Dialog dialog, int result) 
                    {
                        // ポップアップの表示済にする
                        isPlayGachaPopUp = true;
                        onClick_GachaStart();
                    }
                );
                return;
            }
        }

        // From here the play is committed: the guard is raised and the popup flag is cleared, so
        // the next play asks again.
        isPushButton = true;
        isPlayGachaPopUp = false;

        // 未使用アセットのアンロード
        Resources.UnloadUnusedAssets();

        // Pending eleven results are revealed one at a time with no charge.
        if (ElevenResultDataList.Count > 0)
        {
           	GachaElevelAcquisition();
            isPushButton = false;
            return;
        }

        // ポイント消費
        if (consumePoint(true) == false)
        {
            // 処理中フラグ解除
            showErrorDialog();
            isPushButton = false;
            return;
        }

		// For a friend gacha whose daily play is currently free, a notice is shown first and the
		// request is sent when it closes.
		GachaGroupData groupData2 = selectedGachaGroupData;
		bool specialPrice = judgeSpecialPrice(groupData2.id);

		// フレンドガチャで初回無料の場合のみ表示する
		if(specialPrice == true && groupData2.category_id == (int)Category.FRIEND)
		{
            DialogManager.Instance.CallAppliDialog(TextDataManager.Change(GACHA_MESSAGE_START_FRIEND_POINT_FREE),
                    SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
                    delegate(Dialog dialog, int result)
                    {
                    	GachaStart();
                    });
		}
		// それ以外はスキップ
		else
		{
        	GachaStart();
		}
    }

    /// <summary>
    /// Reveals the first pending eleven result: it brings in the gachapon panel, shows the player,
    /// records the status through setResult and removes the entry, so each call consumes exactly
    /// one. An empty list returns with nothing changed.
    /// </summary>
    private void GachaElevelAcquisition()
    {
        if (ElevenResultDataList.Count == 0)
        {
            return;
        }

        ElevenResultData elevenResultData = ElevenResultDataList[0];

        //ガチャ結果表示
        mPanelManager.BringIn((int)Panel.GACHAPON);

        // ガチャ店対応
        if (CheckInGachaGroupEnabled)
        {
            // With award checks on, SelectedPlayerNo indexes the GachaData list built from the
            // eleven entry's high and low group ids (3 picks the fourth entry's pc_footballer_id);
            // otherwise the number itself goes to the panel.
            GachaElevensData gachaElevensData = GachaElevensDataManager.GetGachaElevensData(selectedGachaGroupData.gacha_eleven_id);
			GachaData[] gachaDataList = GachaDataManager.MakeList2(gachaElevensData.gacha_group_id_high, gachaElevensData.gacha_group_id_low);
			GachaData gachaDate = gachaDataList[elevenResultData.SelectedPlayerNo];
			ResultElevenPlayerNo = elevenResultData.SelectedPlayerNo;		           //レスポンス時にIDが入る
            mIsGachaponCompleted = false;
            mGachaGachaponPanel.setup(gachaDate.pc_footballer_id);
        }
        else
        {
	        //ガチャのテキストを表示
            ResultElevenPlayerNo = elevenResultData.SelectedPlayerNo;		           //レスポンス時にIDが入る
            mIsGachaponCompleted = false;
            mGachaGachaponPanel.setup(ResultElevenPlayerNo);
        }

        setResult((MessagePlayGacha.Status)elevenResultData.gacha_result);
        ElevenResultDataList.RemoveAt(0);

        // 処理中フラグ解除
        isPushButton = false;
    }

    private void GachaStart()
    {
        GachaStart(null);
    }

    /// <summary>
    /// Sends the play request for groupData, or for the selected group when it is null. If the
    /// award now active differs from mCurrentGachaAwardID, a dialog announces the start or end of
    /// the award period and the Gachapon scene is reloaded instead of playing.
    /// </summary>
    private void GachaStart(GachaGroupData groupData)
    {
        int gachaAwardID = 0;

        GachaGroupData currrentGroupData = groupData;
        if( currrentGroupData == null )
        {
            currrentGroupData = selectedGachaGroupData;
        }

        // During the short tutorial GetCurrentGachaAwardData returns null, so gachaAwardID stays
        // 0.
        GachaAwardData gachaAwardData = GetCurrentGachaAwardData(currrentGroupData.id);

        if(gachaAwardData != null)
        {
            gachaAwardID = gachaAwardData.id;
        }

        // Example: with mCurrentGachaAwardID 0 and an award with id 5 now active, the start
        // message is shown; the reverse case shows the end message.
        if(mCurrentGachaAwardID != gachaAwardID)
        {
            string gachaAwardMessage = string.Empty;

            if(gachaAwardID != 0)
            {
                gachaAwardMessage = TextDataManager.Change("C_GACHA_MESSAGE_START_GACHA_AWARD");
            }
            else
            {
                gachaAwardMessage = TextDataManager.Change("C_GACHA_MESSAGE_END_GACHA_AWARD");
            }

            DialogManager.Instance.CallAppliDialog(gachaAwardMessage, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
                           delegate(Dialog dialog, int result)
                           {
                               GameStateManager.GotoScene(GameScene.Gachapon, true);
                               isPushButton = false;
                           }
            );
            return;//更新後、一回画面遷移。
        }

        // 結果
        mResultCode = MessagePlayGacha.Status.NONE;
        // Earlier results are cleared before sending, so the response handlers and
        // waitToResultPanel see only this play.
        ResultElevenPlayerNo = 0;
        ElevenResultDataList.Clear();

        // ガチャ結果
        if (currrentGroupData.category_id == (int)Category.ELEVEN)
        {
            // The eleven callback reveals the first pending result via GachaElevelAcquisition; if
            // there is no entry, that call returns without changing the panel.
            mGachaMessenger.sendPlayGachaEleven(currrentGroupData, gachaAwardID, (Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> gachaHistories) => {

                GachaElevelAcquisition();

                    // 処理中フラグ解除
                    isPushButton = false;

            });
            return;
        }
        else if (IsMixerGachaDoing)
        {
            List<MessagePlayMixerGacha.MaterialFootballer> materialFootballers = new List<MessagePlayMixerGacha.MaterialFootballer>();
            foreach (OwnedFootballerData player in mGachaMixerCandidatePanel.ValidSelectedCostPlayers)
            {
                // Each material is tagged 1 when the player has a positive user_id and 2
                // otherwise, together with its id.
                materialFootballers.Add(new MessagePlayMixerGacha.MaterialFootballer(player.user_id > 0 ? 1 : 2, (int)player.id));
            }

            mGachaMessenger.sendPlayMixerGacha(mGachaMixerCandidatePanel.CurrGroupData, materialFootballers.ToArray(), gachaAwardID, (Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> dummy) => {
                mPanelManager.BringIn((int)Panel.GACHAPON);

                int pcFootballerId;
                // ガチャ店対応
                if (CheckInGachaGroupEnabled)
                {
                    // As in the eleven path, the response's selected number is either an index
                    // into the group's GachaData list or the value shown directly, depending on
                    // CheckInGachaGroupEnabled.
                    GachaData[] gachaDataList = GachaDataManager.MakeList(currrentGroupData.id);
                    GachaData gachaDate = gachaDataList[mGachaMessenger.getSelectedPlayerNo()];
                    pcFootballerId = gachaDate.pc_footballer_id;
                }
                else
                {
                    pcFootballerId = mGachaMessenger.getSelectedPlayerNo();
                }

                mIsGachaponCompleted = false;
                mGachaGachaponPanel.setup(pcFootballerId);
                isPushButton = false;
            });
            return;
        }
        else
            mGachaMessenger.sendPlayGacha(currrentGroupData, gachaAwardID, (Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> gachaHistories)
			=> {
            // ガチャ：チュートリアル終了
            UserData user = GameStateManager.UserData.Value;
            ShortTutorialState state = user.GetShortTutorial();

            // Normal plays end the tutorial state read here, then wait in syncTutorialState until
            // the tutorial reports the state two enum values later before showing the gachapon
            // panel; outside the tutorial that wait finishes at once.
            exitTutorial(state);

            // 終了ステータスに更新されるまで処理をスリープする
            StartCoroutine(syncTutorialState(state + 2, () =>
            {
                //ガチャ結果表示
                mPanelManager.BringIn((int)Panel.GACHAPON);

                // ガチャ店対応
                if (CheckInGachaGroupEnabled)
                {
                    GachaData[] gachaDataList = GachaDataManager.MakeList(currrentGroupData.id);
                    GachaData gachaDate = gachaDataList[mGachaMessenger.getSelectedPlayerNo()];
                    
                    mIsGachaponCompleted = false;
                    mGachaGachaponPanel.setup(gachaDate.pc_footballer_id);
                }
                else
                {
                    //ガチャのテキストを表示
                    mIsGachaponCompleted = false;
                    mGachaGachaponPanel.setup(mGachaMessenger.getSelectedPlayerNo());
                }

                // チュートリアルが進行中
                pauseTutorial();

                // 処理中フラグ解除
                isPushButton = false;
            }));
        });
    }



    // 候補リストから戻る
    public void onClick_BackFromCand()
    {
        // Returns to the category panel. Pending eleven results first bring up a yes/no
        // confirmation, and No leaves the screen as it is; the pending entries are not removed
        // here but are cleared on the next group entry or play.
        if (isPushButton)
        {
            return;
        }

        // 途中終了アラート
        if (ElevenResultDataList.Count > 0)
        {
            string text = "C_GACHA_RESULT_ELEVEN_CONFIRM";
            text = string.Format(TextDataManager.Change(text));

            DialogManager.Instance.CallAppliDialog(text, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
                           delegate(Dialog dialog, int result)
                           {
                               if (result == (int)SystemDialog.YesNoButton.Yes)
                               {
                                   mPanelManager.BringIn((int)Panel.CATEGORY);
                                   mGachaCategoryPanel.reSetup();
                                   AssetBundleLoader.UnLoadCurrentAssetBundle( true );
                               }
                           }
            );
            return;
        }

        // Item gachas remove their list and return through CoBringInMixerPanel, so the guard is
        // held for a frame; other groups switch at once.
        if (IsItemGachaDoing)
        {
            mGachaItemListPanel.RemoveList();
            StartCoroutine(CoBringInMixerPanel(Panel.CATEGORY, () =>
            {
                mGachaCategoryPanel.reSetup();
                AssetBundleLoader.UnLoadCurrentAssetBundle(true);
            }));
            return;
        }

        mPanelManager.BringIn((int)Panel.CATEGORY);
        mGachaCategoryPanel.reSetup();
        AssetBundleLoader.UnLoadCurrentAssetBundle( true );
    }

    // ガチャポン画面クリックされた場合
    public void onCLick_ToResult()
    {
        // クリック押下ガード
        if (!mIsGachaponCompleted)
        {
            // The first tap after setup moves on, and further taps are ignored until the next
            // reveal resets the flag.
            mIsGachaponCompleted = true;
            enterResultPanel();
        }
    }

    // 結果を見る画面への遷移
    private void enterResultPanel()
    {
        StopCoroutine("waitToResultPanel");
        // Commits the cached balances and any pending ticket deduction before waiting for the
        // result panel.
        updateUserData();
        StartCoroutine(waitToResultPanel());
    }

    /// <summary>
    /// Polls each frame until the messenger has histories, then shows the result panel and arranges
    /// its buttons. For groups with a gacha_eleven_id, the mask and next button show while results
    /// remain, and only the back button once the list is empty; other groups hide the mask and
    /// label the next button as a fresh start.
    /// </summary>
    private IEnumerator waitToResultPanel()
    {
        // レスポンス結果を待つ
        while (mGachaMessenger.getGachaHistories() == null)
        {
            yield return 0;
        }

        // パネルを送る
        mPanelManager.BringIn((int)Panel.FRESULT);

        //UIを非表示に
        GameStateManager.DeactivateChildren(nextButtonGacha.gameObject, true);
        GameStateManager.DeactivateChildren(backButtonGacha.gameObject, true);
        nextButtonGacha.gameObject.SetActiveRecursively(true);
        backButtonGacha.gameObject.SetActiveRecursively(true);

        //ボタン移動
        int SelectedPlayerNo = 0;	//	引くプレイヤーの番号

        // 結果の作成
        if (selectedGachaGroupData.gacha_eleven_id > 0)
        {
            SelectedPlayerNo = ResultElevenPlayerNo;
	        if (ElevenResultDataList.Count > 0)
	        {   //次を引くボタンの表示
                GameStateManager.DeactivateChildren(screenMask, true);
	            screenMask.SetActiveRecursively(true);
                GameStateManager.DeactivateChildren(nextButtonGacha.gameObject, true);
                GameStateManager.DeactivateChildren(backButtonGacha.gameObject, false);
	            nextButtonGacha.gameObject.SetActiveRecursively(true);
	            backButtonGacha.gameObject.SetActiveRecursively(false);
	        }
	        else
	        {//まとめて開くを閉じる
                GameStateManager.DeactivateChildren(screenMask, false);
	            screenMask.SetActiveRecursively(false);
                GameStateManager.DeactivateChildren(nextButtonGacha.gameObject, false);
                GameStateManager.DeactivateChildren(backButtonGacha.gameObject, true);
	            nextButtonGacha.gameObject.SetActiveRecursively(false);
	            backButtonGacha.gameObject.SetActiveRecursively(true);
	        }
            nextButtonGacha.Text = TextDataManager.Change("C_GACHA_BUTTON_NEXT_CHECK");
        }
        else
        {
            GameStateManager.DeactivateChildren(screenMask, false);
            screenMask.SetActiveRecursively(false);
            nextButtonGacha.Text = TextDataManager.Change("C_GACHA_BUTTON_START");
            SelectedPlayerNo = mGachaMessenger.getSelectedPlayerNo();
        }

        // Mixer results use the mixer group; the tutorial text override is applied to the normal
        // result panel in both cases, and showResultDialog follows.
        if (IsMixerGachaDoing)
        {
            mGachaMixerResultPanel.setup(mGachaMixerCandidatePanel.CurrGroupData, SelectedPlayerNo);
        }
        else
        {
            mGachaResultPanel.setup(selectedGachaGroupData, SelectedPlayerNo);
        }
        mGachaResultPanel.OverwriteTextAtShortTutorial();

        showResultDialog();
    }

    //	回してオーダー
    public void onClick_GachaRestart()
    {
        onClick_GachaStart();
    }

    // 結果から戻る
    public void onClick_Finish()
    {
        // 一覧と候補に戻る
        onClick_BackFromCand();
    }


    /// <summary>
    /// Copies the three balances from UserData into the cached fields, or zeroes them when there is
    /// no user.
    /// </summary>
    public void getUserData()
    {
        UserData user = GameStateManager.UserData.Value;
        if (user != null)
        {
            mFrirndPoint = user.greeting_point;
            mBfbPoint = user.money;
            mClubMoney = user.game_point;
        }
        else
        {
            mFrirndPoint = mBfbPoint = 0;
            mClubMoney = 0;
		}
    }

    /// <summary>
    /// Writes the cached balances back into the cached UserData, deducts the pending ticket item
    /// once, and makes the friend point item stack match mFrirndPoint. Does nothing without a user.
    /// </summary>
    public void updateUserData()
    {
		UserData user = GameStateManager.UserData.Value;
		if( user != null )
		{
			// 更新するのはキャッシュのユーザ情報だけです。
			user.greeting_point = mFrirndPoint;
			user.money = mBfbPoint;
			user.game_point = mClubMoney;
			
			if (mUseItemID > 0 && mUseItemNum > 0)
			{	//ポイントをアイテムから消費した場合の減算
				GameStateManager.DecItemStack( mUseItemID, mUseItemNum );
				// Marking -1 makes a second call skip the deduction.
				mUseItemID = -1;
			}
			
			// フレンドポイント個数は、ここでUserDataの値をアイテムデータに反映します。
			int friendPointItemID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("FRIEND_POINT_ITEM_ID").intValue;
			// Example: a stack of 50 with mFrirndPoint 30 is decremented by 20; a stack of 10 is
			// incremented by 20; equal values change nothing.
			int itemNum = GameStateManager.HaveItemStack( friendPointItemID );
			if( itemNum != mFrirndPoint )
			{
				if( itemNum > mFrirndPoint )
				{
					GameStateManager.DecItemStack( friendPointItemID, itemNum - mFrirndPoint );
				}
				else
				{
					GameStateManager.IncItemStack( friendPointItemID, mFrirndPoint - itemNum );
				}
			}
		}
    }

    /// <summary>
    /// Checks whether the selected group can be played and, when _pay is true, deducts the cost
    /// from the cached currency; ticket groups record the item and count for updateUserData in
    /// either mode. Returns true when no error code was set. The cost starts at price and becomes
    /// price_campaign in a price campaign; a special price then makes a friend cost 0 and sets
    /// premium-type and silver costs to init_price.
    /// </summary>
    public bool consumePoint(bool _pay)
    {
        // 消費アイテムの初期化
        mUseItemID = -1;
        // Resetting here means a failed or non-ticket check leaves nothing for updateUserData to
        // deduct.
        mUseItemNum = 0;

        //選択されているガチャを取得
        GachaGroupData groupData = selectedGachaGroupData;
        bool specialPrice = judgeSpecialPrice(groupData.id);
        bool specialPriceCampaigns = judgeSpecialPriceCampaigns(groupData.id);

		
        mErrorCode = ErrorCode.NONE;
		
		int price = groupData.price;
		
		if(CampaginSchedulesDataManager.IsCampaignGachaPrice(groupData.id) == true)
		{
			price = groupData.price_campaign;
		}

		// Example: price 300 and price_campaign 200 during a campaign gives 200; if an
		// initial-price campaign is also on, the group is not on special price and it has no
		// campaign history, init_price_campaign replaces that.
		if(CampaginSchedulesDataManager.IsCampaignGachaInitPrice(groupData.id)) {
			if (specialPrice == false && specialPriceCampaigns == true)
			{
				price = groupData.init_price_campaign;
			}
		}
		else {
			specialPriceCampaigns = false;
		}
		
        switch (groupData.category_id)
        {
            case (int)Category.FRIEND:

				// フレンドガチャの初回無料は計算に入れない
				if(specialPrice == true)
				{
					// Example: price 100 with a free daily play gives cost 0, so checkFriendPoint
					// passes even with 0 points and deducts nothing.
					price = 0;
				}
				
				// フレンドガチャ
                checkFriendPoint(price, _pay);
                break;

            case (int)Category.PREMIUM:
            case (int)Category.ELEVEN:
            case (int)Category.OLYMPIC:

				// プレミアムガチャの初回価格の場合
				if (specialPrice == true)
				{
					// A special price sets init_price, overriding any campaign price chosen above.
					price = groupData.init_price;
				}
				
				// プレミアムガチャ
                checkBfbPoint(price, _pay);
                break;
            case (int)Category.SILVER:
				
				// シルバーガチャの初回価格の場合
				if (specialPrice == true)
				{
					price = groupData.init_price;
				}
				
                checkClubMoney(price, _pay);
				
                break;

            // Bronze, gold, campaign and item groups pay with tickets: price is the number of
            // items needed.
            case (int)Category.BRONZE:
            case (int)Category.GOLD:
                checkTicket(groupData, price);
                break;

            case (int)Category.CAMPAIGN:
            case (int)Category.ITEM:
				
                checkTicket(groupData, price);
                break;
        }

        bool result = (mErrorCode == ErrorCode.NONE);

        return result;
    }

    // フレンドポイントチェック
    private void checkFriendPoint(int cost, bool _pay)
    {
        // On a shortage the error and its message are set and nothing is deducted; otherwise the
        // cost is deducted only when paying.
        if (mFrirndPoint < cost)
        {
            mErrorCode = ErrorCode.FRIEND_POINT;
            mErrorMessage = TextDataManager.Change(GACHA_MESSAGE_LESS_FRIEND_POINT);
            mNextScene = GameScene.Friends;
        }
        else
        {
	        if (_pay)
	        {	//フレンドポイント利用
	            mFrirndPoint -= cost;
	            requestCost = cost;
	        }
        }
    }


    // クラブマネーチェック
    private void checkClubMoney(int cost, bool _pay)
    {
        if (mClubMoney < cost)
        {
            mErrorCode = ErrorCode.CLUB_MONEY;
            mErrorMessage = TextDataManager.Change(C_GACHA_MESSAGE_LESS_CLUB_MONEY);
            mNextScene = GameScene.Friends;
        }
        else
        {
	        if (_pay)
	        {	//クラブマネー利用
	            mClubMoney -= cost;
	            requestCost = cost;
	        }
        }
    }

    // BFBポイントチェック
    private void checkBfbPoint(int cost, bool _pay)
    {
        // Besides the error, a BFB shortage sets isJumpShop so that the error dialog offers the
        // shop.
        mErrorCode = ErrorCode.NONE;
        if (mBfbPoint < cost)
        {
            mErrorCode = ErrorCode.BFB_POINT;
            mErrorMessage = TextDataManager.Change(GACHA_MESSAGE_LESS_BFB_POINT);
            mNextScene = GameScene.Barcode;
            isJumpShop = true;
        }
        else
        {
	        if (_pay)
	        {	//BFBポイント利用
	            mBfbPoint -= cost;
	            requestCost = cost;
	        }
        }
    }

    // チケットチェック
    private void checkTicket(GachaGroupData groupData, int cost)
    {
        // Picks the ticket item: fixed GameConstantData keys for bronze, silver and gold, or the
        // group's payment_item_id for campaign and item groups, with an empty key. Any other
        // category leaves the key null, so no check happens. If no ItemData is found, no error is
        // set.
        mErrorCode = ErrorCode.NONE;

        int gachaTicketItemId = 0;

        string gachaTicketID = null;
        bool isMyGoldTicket = false;

        if (groupData.category_id == (int)Category.BRONZE)
        {
            gachaTicketID = BRONZE_GACHA_TICKET_ITEM_ID;
        }
        else if (groupData.category_id == (int)Category.SILVER)
        {
            gachaTicketID = SILVER_GACHA_TICKET_ITEM_ID;
        }
        else if (groupData.category_id == (int)Category.GOLD)
        {
            gachaTicketID = GOLD_GACHA_TICKET_ITEM_ID;
            isMyGoldTicket = true;
        }
        else if (groupData.category_id == (int)Category.CAMPAIGN)
        {
            gachaTicketID = string.Empty;
            // キャンペーンガチャは消費アイテムIDを直書きする
            gachaTicketItemId = groupData.payment_item_id;

        }
        else if (groupData.category_id == TUTO_DF_GACHA_GROUP_ID)
        {
            gachaTicketID = string.Empty;
            // アイテムガチャは消費アイテムIDを直書きする
            gachaTicketItemId = groupData.payment_item_id;

        }

        if (gachaTicketID != null)
        {
            if (gachaTicketItemId == 0)
            {
                // gachaTicketItemIdが0の場合にのみDBアクセス
                gachaTicketItemId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(gachaTicketID).intValue;
            }
            
            ItemData item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(gachaTicketItemId);
            if (item != null)
            {
                int itemNum = GameStateManager.HaveItemStack(gachaTicketItemId);
                
                // マイゴールドチケットは無期限
                if (isMyGoldTicket)
                {
                    // Gold groups count normal and unlimited gold tickets together, but if any
                    // unlimited ticket is held, that item is the one deducted. Example: 2 normal
                    // and 1 unlimited with cost 1 gives 3 held and deducts the unlimited one.
                    var myGoldTicketId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(MY_GOLD_GACHA_TICKET_ITEM_ID).intValue;
                    var myGoldTicketNum = GameStateManager.HaveItemStack(myGoldTicketId);
                    // 持ってるなら無期限のみを消費する
                    if ( myGoldTicketNum > 0 )
                    {
                        gachaTicketItemId = myGoldTicketId;
                    }
                    // 二つ合算
                    itemNum += myGoldTicketNum;
                }
                
                // Ticket checks ignore _pay and record the item, count and requestCost whenever
                // the stock suffices; the stack is reduced later, in updateUserData.
                if ( itemNum < cost )
                {
                    mErrorCode = ErrorCode.GACHA_TICKET;
                    mErrorMessage = string.Format(TextDataManager.Change(GACHA_MESSAGE_LESS_GACHA_TICKET), item.name);
                }
                else
                {
                    mUseItemID = gachaTicketItemId;
                    mUseItemNum = cost;
                    requestCost = cost;
                }
            }
        }
    }




    // リアルタイム処理：エラーダイアログ表示
    public void showErrorDialog()
    {
        // ダイアログの表示
        DialogManager dialogManager = DialogManager.Instance;
        // Shows mErrorMessage as a warning. After OK, a BFB shortage asks whether to open the
        // shop's BFB purchase view; declining, or any other error, returns to the category panel
        // through onClick_Finish.
        dialogManager.CallAppliDialog(mErrorMessage, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
                       delegate(Dialog dialog, int result)
                       {
            				// ショップへの遷移確認ダイアログ
                            if (isJumpShop)
                            {
                               isJumpShop = false;
                                dialogManager.CallAppliDialog("BFBポイントを購入しますか？", SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
                                               delegate(Dialog _dialog, int _result)
                                               {
                                                if (_result == (int)SystemDialog.YesNoButton.Yes)
                                                {
                                                    GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, ShopScene.DELIVERY_FLAG_BUY_BFB_POINTS);
                                                }
                                                else
                                                {
                                                    onClick_Finish();
                                                }
                                });
                            }
                            else
                            {
                                onClick_Finish();
                            }
                        }
        );
    }

    // リアルタイム処理：結果ダイアログ表示
    private void showResultDialog()
    {
        // 成立パターン以外はダイアログを表示
        if (mResultCode != MessagePlayGacha.Status.NONE)
        {
            // In the tutorial, a result other than NONE ends the current tutorial state instead of
            // showing a dialog.
            if ( isTutorial() )
            {
                UserData user = GameStateManager.UserData.Value;
                exitTutorial( user.GetShortTutorial() );
            }
            else
            {
                DialogManager dialogManager = DialogManager.Instance;
                int gachaAwardItemGroupID = mGachaMessenger.getGachaAwardItemGroupID();

                // When no eleven results remain and the play awarded a known award item group, the
                // message is wrapped in the award text. After OK, the award window is refreshed if
                // the list is empty, and then the mission-clear check runs.
                if(ElevenResultDataList.Count == 0 && gachaAwardItemGroupID > 0 )
                {
                    GachaAwardItemGroupData gachaAwardItemGroupData = GachaAwardItemGroupDataManager.Get(gachaAwardItemGroupID);
                    if(gachaAwardItemGroupData != null)
                    {
                        mResultMessage = string.Format(TextDataManager.Change("C_GACHA_MESSAGE_GET_GACHA_AWARD"), mResultMessage);
                    }
                }

                dialogManager.CallAppliDialog(mResultMessage,
                               SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
                               delegate(Dialog dialog, int result) {
                            if (ElevenResultDataList.Count == 0)
                            {
                                if (IsMixerGachaDoing)
                                {
                                    mGachaMixerResultPanel.ReSetupAwardWindow();
                                }
                                else
                                {
                                    mGachaResultPanel.ReSetupAwardWindow();
                                }
                            }

                            StartT2MissionClear();
                        }
                );
            }
        }
    }

    /// <summary>
    /// Tells whether the group is on its special price and stores the answer in mIsSpecialPrices. A
    /// group missing from play history is special. A friend group becomes special again after 24
    /// hours, or when the calendar day differs once both times are shifted back 4 hours. Example:
    /// played 03:00 day 2 becomes 23:00 day 1, and now 05:00 day 2 becomes 01:00 day 2, so the days
    /// differ. Before histories arrive it returns false and leaves the field alone.
    /// </summary>
    public bool judgeSpecialPrice(int gachaGroupID)
    {
        // 履歴取得前は上書きしない
        Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> gachaHistories = mGachaMessenger.getGachaHistories();
        if (gachaHistories == null)
        {
            return false;
        }

		mIsSpecialPrices = false;
		// The id must exist in GachaGroupDataManager, since the returned data is dereferenced
		// right away.
		GachaGroupData groupData = GachaGroupDataManager.Get(gachaGroupID);
		
		//履歴に該当IDがないか
		bool result = gachaHistories.ContainsKey(groupData.id);
		if (result == false)
		{
			mIsSpecialPrices = true;
		}
		// フレンドガチャの場合は24時間たってない場合
		else if(groupData.category_id == (int)Category.FRIEND)
		{
			TimeSpan ts =  new TimeSpan(4,0,0);
			
			string playedAt = gachaHistories[groupData.id].played_at;
			// played_at is parsed with DateTime.Parse under the current culture and compared
			// against GameStateManager.GetCurrentTime.
			DateTime playedDatetime = DateTime.Parse(playedAt);
			playedDatetime =  playedDatetime.Subtract(ts);
			
			DateTime currentDatetime = GameStateManager.GetCurrentTime();
			currentDatetime = currentDatetime.Subtract(ts);
			
			if((currentDatetime - playedDatetime).TotalHours >= 24)
			{
				mIsSpecialPrices = true;
			}
			else if(playedDatetime.Day != currentDatetime.Day )
			{
				mIsSpecialPrices = true;
			}
		}
		
		return mIsSpecialPrices;
    }

    /// <summary>
    /// With isCurrent true, returns the last stored result of judgeSpecialPrice without reading
    /// history; otherwise evaluates it again.
    /// </summary>
    public bool judgeSpecialPrice(int gachaGroupID, bool isCurrent)
    {
		// インスタンス化されたときの値を返す
		if(isCurrent == true)
		{
			return mIsSpecialPrices;
		}
		
		return judgeSpecialPrice(gachaGroupID);
    }

    /// <summary>
    /// Same rule as judgeSpecialPrice, but it leaves mIsSpecialPrices untouched, for callers that
    /// only need the answer.
    /// </summary>
    public bool judgeSpecialPriceNow(int gachaGroupID)
    {
        // 履歴取得前は上書きしない
        Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> gachaHistories = mGachaMessenger.getGachaHistories();
        if (gachaHistories == null)
        {
            return false;
        }

		bool isSpecialPrices = false;
		GachaGroupData groupData = GachaGroupDataManager.Get(gachaGroupID);
		
		//履歴に該当IDがないか
		bool result = gachaHistories.ContainsKey(groupData.id);
		if (result == false)
		{
			isSpecialPrices = true;
		}
		// フレンドガチャの場合は24時間たってない場合
		else if(groupData.category_id == (int)Category.FRIEND)
		{
			TimeSpan ts =  new TimeSpan(4,0,0);
			
			string playedAt = gachaHistories[groupData.id].played_at;
			DateTime playedDatetime = DateTime.Parse(playedAt);
			playedDatetime =  playedDatetime.Subtract(ts);
			
			DateTime currentDatetime = GameStateManager.GetCurrentTime();
			currentDatetime = currentDatetime.Subtract(ts);
			
			if((currentDatetime - playedDatetime).TotalHours >= 24)
			{
				isSpecialPrices = true;
			}
			else if(playedDatetime.Day != currentDatetime.Day )
			{
				isSpecialPrices = true;
			}
		}
		
		return isSpecialPrices;
    }

    /// <summary>
    /// A group counts as new to the campaign when its id is absent from the campaign play history,
    /// and the answer is stored in mIsSpecialPricesCampaigns. Before that history arrives it
    /// returns false and leaves the field alone.
    /// </summary>
    public bool judgeSpecialPriceCampaigns(int gachaGroupID)
    {
		// キャンペーンガチャの履歴を取得
        Dictionary<int, MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory> gachaHistories = mGachaMessenger.getGachaCampaignsHistories();
        if (gachaHistories == null)
        {
            return false;
        }

		mIsSpecialPricesCampaigns = false;
		GachaGroupData groupData = GachaGroupDataManager.Get(gachaGroupID);
		
		//履歴に該当IDがないか
		bool result = gachaHistories.ContainsKey(groupData.id);
		if (result == false)
		{
			mIsSpecialPricesCampaigns = true;
		}
		
		return mIsSpecialPricesCampaigns;
    }

    /// <summary>
    /// With isCurrent true, returns the stored campaign flag; otherwise evaluates it again.
    /// </summary>
    public bool judgeSpecialPriceCampaigns(int gachaGroupID, bool isCurrent)
    {
		// インスタンス化されたときの値を返す
		if(isCurrent == true)
		{
			return mIsSpecialPricesCampaigns;
		}
		
		return judgeSpecialPriceCampaigns(gachaGroupID);
    }

    /// <summary>
    /// Same check as judgeSpecialPriceCampaigns, without updating the stored flag.
    /// </summary>
    public bool judgeSpecialPriceCampaignsNow(int gachaGroupID)
    {
		// キャンペーンガチャの履歴を取得
        Dictionary<int, MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory> gachaHistories = mGachaMessenger.getGachaCampaignsHistories();
        if (gachaHistories == null)
        {
            return false;
        }

		bool isSpecialPrices = false;
		GachaGroupData groupData = GachaGroupDataManager.Get(gachaGroupID);
		
		//履歴に該当IDがないか
		bool result = gachaHistories.ContainsKey(groupData.id);
		if (result == false)
		{
			isSpecialPrices = true;
		}
		
		return isSpecialPrices;
    }

    // 選手表示用ラベル
    public Label[] mPlayerNames = new Label[ORDER_COUNT];     // 選手名
    /// <summary>
    /// Each array has ORDER_COUNT slots, indexed by order in setPlayerDisplayInfo.
    /// </summary>
    public Label[] mPlayerPresents = new Label[ORDER_COUNT];  // プレゼント可能有無
    public Label[] mPlayerYears = new Label[ORDER_COUNT];     // 在籍年度

    // 選手の表示情報をセット
    public void setPlayerDisplayInfo(int order, PcFootballerData playerData)
    {
        // order must be ORDER_ONE or ORDER_TWO. Mixer players show the cannot-send label in every
        // case; others show it only when can_gift is 0 and get an empty string otherwise.
        mPlayerNames[order].Text = playerData.name;
        mPlayerYears[order].Text = playerData.playing_year;

        // プレゼント可能有無
        if ( IsMixerGachaDoing )
        {
            mPlayerPresents[order].Text = TextDataManager.Change("C_PRESENT_LABEL_SEND_NG");
        }
        else
        {
            if (playerData.can_gift != 0)
            {
                // プレゼントはチェックマークを非表示
                mPlayerPresents[order].Text = string.Empty;
            }
            else
            {
                // プレゼントはできない
                mPlayerPresents[order].Text = TextDataManager.Change("C_PRESENT_LABEL_SEND_NG");
            }
        }
    }

    // アバターの作成
    public void createAvatar(GameObject avatarParent, PcFootballerData playerData)
    {
        // Dresses the avatar under avatarParent in the user's field or keeper uniform and the
        // matching body texture, chosen by position. Without a user it uses uniform set 1 from
        // master data and no body texture. It then generates the avatar and loops the F_StandB
        // animation.
        MemoryUtility.SystemGC();
        PlayerAvatar.AvatarController outAvatarController = (PlayerAvatar.AvatarController)avatarParent.GetComponentInChildren(typeof(PlayerAvatar.AvatarController));

        // ユーザーデータを取得
        UserData user = GameStateManager.UserData.Value;

        UniformAvatarInfomation uniform;
		Texture[] bodyTexture = null;
        if (user != null)
        {
            // ポジションによって切り替える
            if (playerData.position_id != FootballerPositionType.GK)
            {
                uniform = user.field_uniform;

				bodyTexture = GameStateManager.Instance.GetFeildPlayerBodyTexture();
            }
            else
            {
                uniform = user.keeper_uniform;

				bodyTexture = GameStateManager.Instance.GetGoalKeeperBodyTexture();
            }
        }
        else
        {
            // データが無い場合はマスタの初期値をセットする
            UniformSetData initialUniform = UniformSetDataManager.Get(1);

            if (playerData.position_id != FootballerPositionType.GK)
            {
                uniform = initialUniform.field_uniform;
            }
            else
            {
                uniform = initialUniform.keeper_uniform;
            }
        }

		outAvatarController.SetVisible(true);
		outAvatarController.Infomation.SetInfomation(playerData.person);
		outAvatarController.Infomation.SetInfomation(uniform, bodyTexture);
		outAvatarController.Infomation.footballer_id = playerData.id;
		outAvatarController.Infomation.Correct();
		outAvatarController.Generate();
		outAvatarController.PlayAnimation(PlayerAvatar.AnimationId.F_StandB, PlayMode.StopSameLayer);
		outAvatarController.GetAnimation().wrapMode = WrapMode.Loop;
    }

    public void PlayAvatarAnim(GameObject avatarParent)
    {
        PlayerAvatar.AvatarController controller = (PlayerAvatar.AvatarController)avatarParent.GetComponentInChildren(typeof(PlayerAvatar.AvatarController));
        Animation anim = controller.GetAnimation();
        // Restarts the looping stand animation only when the avatar has an Animation component.
        if (null != anim)
        {
            controller.PlayAnimation(PlayerAvatar.AnimationId.F_StandB, PlayMode.StopSameLayer);
            anim.wrapMode = WrapMode.Loop;
        }
    }
    // レスポンスの結果を受け取る
    public void setResult(Network.MessagePlayGacha.Status status)
    {
        // Stores the status; only the joined-team and the two send-to-box statuses set a new
        // message, and any other status keeps the previous mResultMessage.
        mResultCode = status;
        // 成立パターン以外はダイアログを表示
        switch (status)
        {
            case Network.MessagePlayGacha.Status.JOINED_TEAM:
                mResultMessage = TextDataManager.Change(GACHA_MESSAGE_JOINED_TEAM);
                break;

            case Network.MessagePlayGacha.Status.SEND_TO_BOX_TOO_MANY_USER_FOOTBALLERS:
                mResultMessage = TextDataManager.Change(GACHA_MESSAGE_SEND_TO_BOX_TOO_MANY_USER_FOOTBALLERS);
                break;

            case Network.MessagePlayGacha.Status.SEND_TO_BOX_HAS_SAME_FOOTBALLER:
                mResultMessage = TextDataManager.Change(GACHA_MESSAGE_SEND_TO_BOX_HAS_SAME_FOOTBALLER);
                break;
        }
    }

    // 文字列フォーマットの簡易化
    public static string getFormatedText<T>(string textId, T arg)
    {
        // Formats the localized text for textId with a single argument.
        return string.Format(TextDataManager.Change(textId), arg);
    }

    // 指定の料金で何回まわせるか計算して返却する
    public static int getRest(GachaGroupData groupData, bool isSpecialPrice, bool isSpecialPriceCampaigns)
    {
        // Counts how many plays the current holdings allow, read from UserData and item stacks
        // rather than this scene's cached balances. Integer division drops remainders, and a price
        // of 0 adds nothing. Example for a premium group without a price campaign: 1000 BFB,
        // init_price 100 on special and init_price_campaign 200 in a campaign, price 300, gives 1,
        // then 2, then 2 + 700/300 = 4.
        int result = 0;

        int friendPoint = 0;
        int bfbPoint = 0;
        long clubMoney = 0;

        int bronzeTicket = 0;
        int silverTicket = 0;
        int goldTicket = 0;
        int paymentItemNum = 0;

        // ユーザー情報取得
        UserData user = GameStateManager.UserData.Value;
        if (user != null)
        {
            // FP
            friendPoint = user.greeting_point;
            // BFB
            bfbPoint = user.money;
            // CM
            clubMoney = user.game_point;
        }

        // BRONZEチケット
        int itemId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(BRONZE_GACHA_TICKET_ITEM_ID).intValue;
        bronzeTicket = GameStateManager.HaveItemStack(itemId);

        // SILVERチケット
        itemId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(SILVER_GACHA_TICKET_ITEM_ID).intValue;
        silverTicket = GameStateManager.HaveItemStack(itemId);

        // GOLDチケット
        itemId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(GOLD_GACHA_TICKET_ITEM_ID).intValue;
        goldTicket = GameStateManager.HaveItemStack(itemId);
        
        // 無期限チケット加算
        itemId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(MY_GOLD_GACHA_TICKET_ITEM_ID).intValue;
        // Unlimited gold tickets are added to the gold count, matching what checkTicket accepts.
        goldTicket += GameStateManager.HaveItemStack(itemId);
        
        // 任意アイテム
        itemId = groupData.payment_item_id;
        paymentItemNum = GameStateManager.HaveItemStack(itemId);

		int specialPrice = groupData.init_price;
		int specialPriceCampaigns = groupData.init_price_campaign;
		int price = groupData.price;
		
		if(CampaginSchedulesDataManager.IsCampaignGachaPrice(groupData.id) == true)
		{
			price = groupData.price_campaign;
		}
		if(CampaginSchedulesDataManager.IsCampaignGachaInitPrice(groupData.id) == false) {
			isSpecialPriceCampaigns = false;
		}

        // ガチャ種別毎に計算
        switch ((Category)groupData.category_id)
        {
            case Category.FRIEND:
                if (price > 0)
                {
                    // Example: 250 friend points at price 100 gives 2, plus 1 when the daily play
                    // is free.
                    result = friendPoint / price;
                }
				// フレンドガチャの場合は初回無料を加算
				if(isSpecialPrice)
				{
					result++;
				}
                break;

            case Category.PREMIUM:
            case Category.ELEVEN:
            case Category.OLYMPIC:
				if((isSpecialPrice) == true && specialPrice > 0 && specialPrice <= bfbPoint)
				{
					result = 1;
					bfbPoint = bfbPoint - specialPrice;
				}
				if((isSpecialPriceCampaigns) == true && specialPriceCampaigns > 0 && specialPriceCampaigns <= bfbPoint)
				{
					result++;
					bfbPoint = bfbPoint - specialPriceCampaigns;
				}
				if(price > 0)
				{
					result = result + (bfbPoint / price);
				}
                break;

            case Category.SILVER:
				if((isSpecialPrice) == true && specialPrice > 0 && specialPrice <= clubMoney)
				{
					result = 1;
					clubMoney = clubMoney - specialPrice;
				}
				if((isSpecialPriceCampaigns) == true && specialPriceCampaigns > 0 && specialPriceCampaigns <= clubMoney)
				{
					result++;
					clubMoney = clubMoney - specialPriceCampaigns;
				}
				if(price > 0)
				{
					result = result + (int)(clubMoney / price);
				}
                break;

            case Category.BRONZE:
            case Category.GOLD:
            case Category.CAMPAIGN:
            case Category.ITEM:

				int ticketStack = 0;
				if(groupData.category_id == (int)Category.BRONZE)
				{
					ticketStack = bronzeTicket;
				}
				else if(groupData.category_id == (int)Category.SILVER)
				{
					ticketStack = silverTicket;
				}
				else if(groupData.category_id == (int)Category.GOLD)
				{
					ticketStack = goldTicket;
				}
				else if(groupData.category_id == (int)Category.CAMPAIGN)
				{
					ticketStack = paymentItemNum;
				}
				else if(groupData.category_id == (int)Category.ITEM)
				{
					ticketStack = paymentItemNum;
				}

                if (price > 0)
                {
                    // Example: 5 items at price 2 gives 2 plays.
                    result = ticketStack / price;
                }
                break;
        }

        return result;
    }


    // 一覧テクスチャ格納
    private Dictionary<int, Texture> texPanel = new Dictionary<int, Texture>();
    /// <summary>
    /// Caches one texture per group id; a second add for the same id is ignored, so the first
    /// texture stays.
    /// </summary>
    public void AddPanelTexture(int group_id, Texture tex)
	{
		if (texPanel != null)
		{
			if (false == texPanel.ContainsKey(group_id))
			{
		        texPanel.Add(group_id, tex);
		    }
	    }
    }
    public bool ContainsPanelTexture(int group_id)
    {
		if (texPanel != null)
		{
			return texPanel.ContainsKey(group_id);
		}
		
		return false;
    }
    /// <summary>
    /// Returns null for ids that were never added.
    /// </summary>
    public Texture GetPanelTexture(int group_id)
    {
		if (texPanel != null)
		{
	    	if (texPanel.ContainsKey(group_id))
	    	{
	    		return texPanel[group_id];
	    	}
	    }
	    
	    return null;
    }







    /// <summary>
    /// True when a user exists and has not completed the tutorial; with no user it returns false.
    /// </summary>
    public bool isTutorial()
    {
        UserData user = GameStateManager.UserData.Value;
        if (null == user)
        {
            return false;
        }
        return !user.IsCompletedTutorial();
    }


    public void setButtonNameForTutorial( string name )
    {
        sButtonNameForTutorial = name;
    }
    public static string getButtonNameForTutorial()
    {
        return sButtonNameForTutorial;
    }

    private delegate void OnSyncTutorialStateCallback();

    public void startTutorial()
    {
        ShortTutorialManager manager = ShortTutorialManager.GetInstance();
        if (null != manager)
        {
			manager.StartTutorial();
        }
    }

    /// <summary>
    /// In the tutorial, resets the tutorial manager's mask once the gachapon panel is up.
    /// </summary>
    public void pauseTutorial()
    {
        if (isTutorial())
        {
            ShortTutorialManager manager = ShortTutorialManager.GetInstance();
            if (null != manager)
            {
                manager.ResetMask();
            }
        }
    }

    /// <summary>
    /// Ends the given tutorial state when a tutorial manager exists; called on group entry, after a
    /// play response and on a non-NONE result during the tutorial.
    /// </summary>
    public void exitTutorial(ShortTutorialState state)
    {
        ShortTutorialManager manager = ShortTutorialManager.GetInstance();
        if (null != manager)
        {
            manager.EndTutorialState(state);
        }
    }


    // ステータスが更新されるまで待つ
    private IEnumerator syncTutorialState(ShortTutorialState state, OnSyncTutorialStateCallback callback)
    {
        // ガチャチュートリアルの場合
        if (isTutorial())
        {
            // 終了が成功するまで待つ
            while (!ShortTutorialManager.IsTutorialStateEasy(state))
            {
                // Checked once per frame; the callback, which clears isPushButton, runs only after
                // the tutorial reports the awaited state.
                yield return 0;
            }
        }

        // 成功したら遷移して終了(チュートリアル以外は即時成功)
        callback.Invoke();
        yield break;
    }

	/// <summary>
	/// Runs after a result dialog. When the user is at second-tutorial progress 1 and its missions
	/// are cleared, it loads and instantiates the Tutorial2Scene prefab, starts its clear action
	/// with the clear bits and resets the clear status; CallbackTutorial2 destroys the object
	/// afterward.
	/// </summary>
	private void StartT2MissionClear()
	{
		UserData user = GameStateManager.UserData.Value;
		
		if(user != null && user.tutorial2.progress == 1)
		{
			if(user.tutorial2.IsClear() == true)
			{
				UnityEngine.Object prefab = Resources.Load(Tutorial2Scene.PREFAB_PATH);
		        UnityEngine.Object.Instantiate(prefab);
		        
                objectT2scene = UnityEngine.Object.FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
		        
                if (objectT2scene != null)
                {
		            objectT2scene.StartClearActionWithClearBits(user.tutorial2.clear_status, new Tutorial2Scene.Callback(CallbackTutorial2), false);
		            
	                // Bits落ちているミッションをクリアにしているので、クリアステータス, Bitsをリセットしておく
	                user.tutorial2.InitializeClearStatus();
	            }
            }
        }
	}
	
    private Tutorial2Scene objectT2scene;

	/// <summary>
	/// Destroys the instantiated Tutorial2Scene object and frees unused assets.
	/// </summary>
	private void CallbackTutorial2(int _result)
	{
        if (objectT2scene != null)
        {
	        // プレハブを破棄
	        GameObject.Destroy(objectT2scene.gameObject);
	        objectT2scene = null;
	        
	        Resources.UnloadUnusedAssets();
	    }
	}

    // チュートリアル用にガチャグループを差し替える
    private void OverwriteSelectedGachaGroupData(int groupId)
    {
        // Replaces the selection with the group found by its group id; onClick_GachaStart uses
        // this in the tutorial for bonus ticket groups.
        selectedGachaGroupData = GachaGroupDataManager.GetGachaGroupDataWithGroupId(groupId);
    }

    /// <summary>
    /// Award id the scene expects; GachaStart compares it with the award now active for the group
    /// and reloads the scene when they differ.
    /// </summary>
    public int mCurrentGachaAwardID = 0;
    private List<GachaAwardItemData> mGachaAwardItemlist = null;
    private int mGachaAwardItemIndex = 0;

    public void onClick_Banner()
    {
        // Opens the award banner in the external browser when a URL is available.
        string url = UrlWebViewDataManager.GetGachaAwardBanner(!Network.NetworkDefine.IS_TEST_SERVER);
		if(string.IsNullOrEmpty(url) == false)
        {
			// UnityプレイヤーからWebブラウザを開く
			Application.OpenURL(url);
		}
    }
    
    // 見る広場URl開く
    public void ClickNewsButton()
    {
        // Works only on the category panel with no news view open; under IsPending the dummy news
        // URL is used.
        if (isPushButton)
        {
            return;
        }
        if (mPanelManager.CurrentPanel.index != (int)Panel.CATEGORY)
        {
            return;
        }

        if (newsView.IsOpen())
        {
            return;
        }

        string url = string.Empty;
        if (!Network.NetworkDefine.IS_TEST_SERVER)
        {
            url = UrlWebViewDataManager.GetTopNews(false);
        }
        else
        {
            url = UrlWebViewDataManager.GetTopNews(true);
        }

        if (GameStateManager.IsPending)
        {
            url = GameStateManager.getNewsUrlDummy();
        }

        newsView.Open(url);
    }

    // ガチャ店情報の説明URl開く
    public void ClickGachaAwardDescriptionButton(int award_id)
    {
        // Does nothing unless the ENABLE_GACHA_AWARD_DESCRIPTION constant is not zero, and then
        // works only from the candidate or result panel.
        if(DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_GACHA_AWARD_DESCRIPTION").intValue != 0)
        {
	        if (isPushButton)
	        {
	            return;
	        }
	        if (mPanelManager.CurrentPanel.index != (int)Panel.CANDIDATE && mPanelManager.CurrentPanel.index != (int)Panel.FRESULT)
	        {
	            return;
	        }
	
	        if (newsView.IsOpen())
	        {
	            return;
	        }
	
	        string url = UrlWebViewDataManager.GetGachaAwardDescription(!Network.NetworkDefine.IS_TEST_SERVER, award_id);
            
	        newsView.Open(url);
        }
    }

    // ミキサーレアウインドウのプレハブ
    public GameObject GachaMixerRareWindowPrefab;

    /// <summary>
    /// The first use asks for confirmation and stores the answer in
    /// GameStateManager.isLinkedKrkGuide; later uses go straight to LinkStartKrkGuide.
    /// </summary>
    public void ClickGuideButton()
    {
        if (isPushButton)
        {
            return;
        }
        if (mPanelManager.CurrentPanel.index != (int)Panel.CATEGORY)
        {
            return;
        }

        if (newsView.IsOpen())
        {
            return;
        }

		if(GameStateManager.isLinkedKrkGuide == false)
		{
		    string text = TextDataManager.Change("C_TOP_MESSAGE_CONFIRM_LINK_KRK_IOS");
		    text = TextDataManager.Change("C_TOP_MESSAGE_CONFIRM_LINK_KRK_ANDROID");
		    DialogManager.Instance.CallAppliDialog(text, 
			                          SystemDialog.AppearanceType.Confirm, 
			                          SystemDialog.ButtonType.YesNo,
		        	                  delegate(Dialog dialog, int result)
	            {
		                              if (result == (int)SystemDialog.YesNoButton.Yes)
		                              {
				GameStateManager.isLinkedKrkGuide = true;
		    	            LinkStartKrkGuide();
		                            }
		          }
		    );
		}
		else
		{
	        LinkStartKrkGuide();
		}
	}

    /// <summary>
    /// Launches the linked app when its package is installed, or opens its store page otherwise.
    /// </summary>
    private void LinkStartKrkGuide()
    {
	    LinkKrkGuide krkGuide = new LinkKrkGuide();
	    if(krkGuide.isInstalledPackage()== true)
	    {
	        krkGuide.execApplication();
	    }
	    else
	    {
	        krkGuide.openStore();
	    }
	}

    // 履歴画面へ遷移
    private void ClickHistoryButton()
    {
        // Switches to the history panel unless it is already shown or the guard or news view
        // blocks it.
        if (isPushButton)
        {
            return;
        }
        if (mPanelManager.CurrentPanel.index == (int)Panel.HISTORY)
        {
            return;
        }

        if (newsView.IsOpen())
        {
            return;
        }

        mPanelManager.BringIn((int)Panel.HISTORY);

        mGachaHistoryPanel.setup();

        Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
    }

    // ガチャ一覧画面へ遷移
    private void ClickGachaTab()
    {
        // Returns to the category list, refreshes it and unloads the current asset bundle.
        if (isPushButton)
        {
            return;
        }
        if (mPanelManager.CurrentPanel.index == (int)Panel.CATEGORY)
        {
            return;
        }

        if (newsView.IsOpen())
        {
            return;
        }

        mPanelManager.BringIn((int)Panel.CATEGORY);
        mGachaCategoryPanel.reSetup();
        AssetBundleLoader.UnLoadCurrentAssetBundle( true );

        Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
    }

    /// <summary>
    /// Returns the award active for the group at the current game time, or null during the short
    /// tutorial.
    /// </summary>
    public GachaAwardData GetCurrentGachaAwardData(int gacha_group_id)
    {
        GachaAwardData result = null;

        // ガチャチュートリアル中にガチャ店を展開してはならない
        if (!ShortTutorialManager.IsExec())
        {
            result = GachaAwardDataManager.GetGachaAwardData(gacha_group_id, GameStateManager.GetCurrentTime());
        }

        return result;
    }

    /// <summary>
    /// Same as GetCurrentGachaAwardData, but looked up by category id.
    /// </summary>
    public GachaAwardData GetCurrentGachaAwardDataFromCategory(int gacha_category_id)
    {
        GachaAwardData result = null;

        // ガチャチュートリアル中にガチャ店を展開してはならない
        if (!ShortTutorialManager.IsExec())
        {
            result = GachaAwardDataManager.GetGachaAwardDataFromCategory(gacha_category_id, GameStateManager.GetCurrentTime());
        }

        return result;
    }

    // ガチャ店履歴を取得
    public Network.MessageGetGachaPlayHistories.GachaAwardsHistory GetGachaAwardHistory(int gacha_award_id)
    {
        // Null when histories have not arrived or the award has no entry.
        Dictionary<int, Network.MessageGetGachaPlayHistories.GachaAwardsHistory> gachaAwardHistories = mGachaMessenger.getGachaAwardsHistories();
        if (gachaAwardHistories != null && gachaAwardHistories.ContainsKey(gacha_award_id))
        {
            return gachaAwardHistories[gacha_award_id];
        }

        return null;
    }

    // ガチャ店情報ウインドウを開く
    public void OpenGachaAwardInfoWindow(int award_id, int play_cnt, int loop_cnt)
    {
        // Opens only from the candidate or result panel; the panel manager is hidden while the
        // window is up, and CloseGachaAwardInfoWindow reverses this.
        if (isPushButton)
        {
            return;
        }
        if (mPanelManager.CurrentPanel.index != (int)Panel.CANDIDATE && mPanelManager.CurrentPanel.index != (int)Panel.FRESULT)
        {
            return;
        }
        if (newsView.IsOpen())
        {
            return;
        }

        mPanelManager.gameObject.SetActive(false);
        awardInfoWindow.gameObject.SetActive(true);
        awardInfoWindow.Setup(this, award_id, play_cnt, loop_cnt);
    }
    public void CloseGachaAwardInfoWindow()
    {
        awardInfoWindow.gameObject.SetActive(false);
        mPanelManager.gameObject.SetActive(true);
    }
}
