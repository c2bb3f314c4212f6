/*
 * Runs a Unity scene in which the current user trades owned footballers, inbox players and items
 * with one other user. Start checks login-day and club-level limits, then SetUp starts a chain of
 * network callbacks in a fixed order: trade notifications, the live trade, the partner's team,
 * barcode footballers, the user's own team, the friend list, and then pending notifications one at
 * a time. The live trade's server state becomes currentConfirmType, which decides the panel flow:
 * friend list, player selection, optional inbox selector, item entry, then a confirm panel whose
 * buttons send propose, accept or cancel messages. tradeData holds the user's side and tradeData2
 * the partner's; leftTradeRateArray and rightTradeRateArray count players per trade rank so a
 * reply can match the offer rank by rank. isPushButton blocks further input while a dialog, info
 * window or request is pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;
using PlayerAvatar;

public class TradeScene : MonoBehaviour
{
	/// <summary>
	/// Read in Awake from MAX_TRADE_FOOTBALLER. It caps how many owned players can be checked, and
	/// CreateInboxPlayerSelector gives the inbox selector only the slots left over, so owned and
	/// inbox players together stay within it.
	/// </summary>
	private int PLAYER_SELECT_MAX;

	/// <summary>
	/// BringIn receives a PANEL_TYPE cast to int, so the panel order inside the manager must match
	/// the enum order below.
	/// </summary>
	public UIPanelManager panelManager;
	/// <summary>
	/// Each list is rebuilt by fetching its generator component with GetComponent on every refresh,
	/// so each ScrollList object needs the matching generator type attached.
	/// </summary>
	public ScrollList friendList;
	public ScrollList playerList;
	public ScrollList itemList;
	public ScrollList tradeList1;
	public ScrollList tradeList2;
	public GameObject objectNoFriendMessage;
	// パネルステータス
	private PANEL_TYPE currentPanelType = PANEL_TYPE.PANEL_FRIEND;

	
	/// <summary>
	/// The values are passed to panelManager.BringIn as ints, so reordering them would bring in the
	/// wrong panel.
	/// </summary>
	public enum PANEL_TYPE
	{
		// フレンド一覧
		PANEL_FRIEND = 0,
		// 選手選択
		PANEL_PLAYER,
		// アイテム選択
		PANEL_ITEM,
		// 選手確認
		PANEL_CONFIRM
	}
	
	/// <summary>
	/// CallGetTradeInfo derives most of these from the live trade. REQUEST_CHECK means the user
	/// proposed and waits, REPLY means the partner proposed, DECI means the user proposed and the
	/// partner accepted, and REPLY_CHECK means the user accepted and waits. REQUEST and
	/// REPLY_STANBY are only set locally by OnClickItemDecide before the confirm panel. NON means
	/// there is no live trade.
	/// </summary>
	public enum CONFIRM_TYPE
	{
		NON = -1,
		REQUEST = 0,
		REQUEST_CHECK,
		REPLY,
		REPLY_STANBY,
		REPLY_CHECK,
		DECI,
	}

	/// <summary>
	/// gotoConfirm picks LEFT_MINE_RIGHT_OTHER for request and DECI states and
	/// LEFT_OTHER_RIGHT_MINE for reply states; the choice also decides which branch computes the
	/// club money shown on each side.
	/// </summary>
	public enum PLAYER_WINDOW_TYPE
	{
		LEFT_MINE_RIGHT_OTHER = 0,
		LEFT_OTHER_RIGHT_MINE,
	}

	/// <summary>
	/// Holds a trade side as the server sends it: owned footballer ids as longs, plus inbox players
	/// and items. SetTradeData and CallGetTargetTeam later resolve the ids into
	/// OwnedFootballerData.
	/// </summary>
	public class TradeBasicData
	{
		/// <summary>
		/// Each argument is copied element by element into a new list, and a null argument gives an
		/// empty list. CallGetTradeInfo depends on the copy: it clears and refills one temporary id
		/// list for both sides, and without the copy both sides would end up sharing the second
		/// side's ids.
		/// </summary>
		public TradeBasicData(List<long> footballers, List<TradeInboxPlayerData> inboxPlayers ,List<TradeItemData> items)
		{
			this.userFootBallerList = new List<long>();
			if(footballers != null)
			{
				foreach(long footballer in footballers)
				{
					this.userFootBallerList.Add(footballer);
				}
			}
			this.userTradeInboxPlayerList = new List<TradeInboxPlayerData>();
			if(inboxPlayers != null)
			{
				foreach(TradeInboxPlayerData inboxPlayer in inboxPlayers)
				{
					this.userTradeInboxPlayerList.Add(inboxPlayer);
				}
			}
			this.userTradeItemList = new List<TradeItemData>();
			if(items != null)
			{
				foreach(TradeItemData item in items)
				{
					this.userTradeItemList.Add(item);
				}
			}
		}

		public List<long> UserFootBallerList{ get{ return this.userFootBallerList; } }
		public List<TradeInboxPlayerData> UserTradeInboxPlayerList{ get{ return this.userTradeInboxPlayerList; } }
		public List<TradeItemData> UserTradeItemList{ get{ return this.userTradeItemList; } }

		private List<long> userFootBallerList;
		private List<TradeInboxPlayerData> userTradeInboxPlayerList;
		private List<TradeItemData> userTradeItemList;

	}

	/// <summary>
	/// Resolved form of one trade side, used for the confirm lists, cost totals and rank counts.
	/// The constructor copies like TradeBasicData, so a later Clear on selectFootBallerDataList or
	/// selectInboxPlayerDataList does not change a TradeData already built from them.
	/// </summary>
	public class TradeData
	{
		public TradeData(List<OwnedFootballerData> footBallers, List<TradeInboxPlayerData> inboxPlayers, List<TradeItemData> items)
		{
			this.footBallerDatas = new List<OwnedFootballerData>();
			if(footBallers != null)
			{
				foreach(OwnedFootballerData footBaller in footBallers)
				{
					this.footBallerDatas.Add(footBaller);
				}
			}
			this.inboxPlayerDatas = new List<TradeInboxPlayerData>();
			if(inboxPlayers != null)
			{
				foreach(TradeInboxPlayerData inboxPlayer in inboxPlayers)
				{
					this.inboxPlayerDatas.Add(inboxPlayer);
				}
			}
			this.itemDatas = new List<TradeItemData>();
			if(items != null)
			{
				foreach(TradeItemData item in items)
				{
					this.itemDatas.Add(item);
				}
			}
		}

		public List<OwnedFootballerData> FootBallerDatas{ get{ return this.footBallerDatas; } }
		public List<TradeInboxPlayerData> InboxPlayerDatas{ get{ return this.inboxPlayerDatas; } }
		public List<TradeItemData> ItemDatas{ get{ return this.itemDatas; } }

		/**
		 * 選手・インボックス選手・アイテムの合計数.
		 */
		public int TotalCount()
		{
			// Each item entry counts once, whatever its item_count. For example, two footballers,
			// one inbox player and three item entries give 6.
			int count = 0;
			if(this.footBallerDatas != null)
			{
				count += this.footBallerDatas.Count;
			}
			if(this.inboxPlayerDatas != null)
			{
				count += this.inboxPlayerDatas.Count;
			}
			if(this.itemDatas != null)
			{
				count += this.itemDatas.Count;
			}
			return count;
		}

		/**
		 * トレードランクごとの人数.
		 */
		public int[] GetTradeRateArray()
		{
			// The array has MAX_TRADE_RATE + 1 slots so a rank can be used directly as an index.
			// Items are not counted, and Pc entries without a master record are skipped. With
			// MAX_TRADE_RATE 3, two Pc players of rank 3 and one barcode player give [0, 1, 0, 2].
			int[] rateArray = new int[GameConstantDataManager.Get("MAX_TRADE_RATE").intValue + 1];
			if(this.footBallerDatas != null)
			{
				for(int i = 0; i < this.footBallerDatas.Count; i++)
				{
					OwnedFootballerData footBaller = this.footBallerDatas[i];
					if(footBaller == null) continue;
					if(footBaller.footballer_type == OwnedFootballerType.Pc)
					{
						PcFootballerData pcData = PcFootballerDataManager.Get(footBaller.footballer_id);
						if(pcData != null)
						{
							rateArray[pcData.trade_rate]++;
						}
					}
					else
					{
						// Non-Pc players have no master trade_rate and are always counted at
						// DEFAULT_TRADE_RATE.
						rateArray[TradeScene.DEFAULT_TRADE_RATE] += 1;
					}
				}
			}
			if(this.inboxPlayerDatas != null)
			{
				for(int i = 0; i < this.inboxPlayerDatas.Count; i++)
				{
					TradeInboxPlayerData inboxPlayer = this.inboxPlayerDatas[i];
					if(inboxPlayer == null) continue;
					if(inboxPlayer.footballer_type == OwnedFootballerType.Pc)
					{
						PcFootballerData pcData = PcFootballerDataManager.Get(inboxPlayer.footballer_id);
						if(pcData != null)
						{
							rateArray[pcData.trade_rate]++;
						}
					}
					else
					{
						rateArray[TradeScene.DEFAULT_TRADE_RATE] += 1;
					}
				}
			}
			return rateArray;
		}

		private List<OwnedFootballerData> footBallerDatas;
		private List<TradeInboxPlayerData> inboxPlayerDatas;
		private List<TradeItemData> itemDatas;

	}
	
	// 送受する選手情報
	private List<OwnedFootballerData> footBallerList = new List<OwnedFootballerData>();

	// 選択された選手
	private List<OwnedFootballerData> selectFootBallerDataList = new List<OwnedFootballerData>();
	// 選択されたインボックス選手
	private List<TradeInboxPlayerData> selectInboxPlayerDataList = new List<TradeInboxPlayerData>();
	
	// トレード確認状況
	public CONFIRM_TYPE currentConfirmType = CONFIRM_TYPE.NON;
	/// <summary>
	/// Copy of currentConfirmType taken when CallGetTradeInfo finishes. ChangePanel restores it on
	/// returning to the friend panel, so local REQUEST or REPLY_STANBY steps are dropped and the
	/// server-derived state comes back.
	/// </summary>
	public CONFIRM_TYPE ConfirmTypeBuf = CONFIRM_TYPE.NON;
	
	// 表示するダイアログ文字列
	private string ShowDialogStr = string.Empty;
	
	// クラブ名
	private string clubName;

#region PlayerList
	public GameObject checkMarkPrefab;
	public LabelButton searchLevelButton;
	
	/// <summary>
	/// Only Update writes it in this class, adding each frame's delta time without resetting it.
	/// </summary>
	public float flashTimer = 0.0f;
#endregion
	
	// ボタン有効フラグ
	private bool isPushButton = false;
	
	// 送ったトレードデータ
	private TradeData tradeData;
	// もらったトレードデータ
	private TradeData tradeData2;
	
#region Network
	/// <summary>
	/// Used by GotoPlayerSelectList to fetch the list of footballers that can be offered to a given
	/// user.
	/// </summary>
	private PresentMessenger mPresentMessenger;
	/// <summary>
	/// Last result of that fetch; collectItems turns it into footBallerList.
	/// </summary>
	private Dictionary<int,MessageGetGifts.ItemGift>.ValueCollection mItemGift;
#endregion
	
	/// <summary>
	/// Avatar currently shown in the info window. CallbackCloseWindow and
	/// CallbackCloseInboxPlayerInformation destroy it and set it back to null.
	/// </summary>
	private PlayerAvatar.AvatarController avaterObjct;

#region InboxPlayerSelector
	public InboxPlayerSelector inboxPlayerSelectorPrefab;
	/// <summary>
	/// A confirmed choice only hides the selector, so ReturnInboxPlayerSelect can show it again
	/// with its state kept. A cancel, a fresh onClickInboxSelect or OnDestroy destroys it.
	/// </summary>
	private InboxPlayerSelector inboxPlayerSelector;
#endregion
	
#region InformationWindow
	public PlayerInformationWindow infoViewPrefab;
	/// <summary>
	/// Created on first use and then kept and reused for later info windows.
	/// </summary>
	private PlayerInformationWindow infoView;
#endregion
	
	// トレード相手のユーザID
	private int target_user_id = 0;
	// トレード相手のユーザ情報
	private UserData target_UserData;
	
#region NewsView
	public NewsView newsView;
#endregion

	// トレード説明のアドレス
	private static string TRADE_URL = DomainDefine.HTTPS_s3_ap_northeast_1_amazonaws_com + "bfb-information/news/trade/index.htm";
	private static string TRADE_URL_STA = DomainDefine.HTTPS_s3_ap_northeast_1_amazonaws_com + "sta-bfb-information/news/trade/index.htm";
	private static string TRADE_URL_DEV = DomainDefine.HTTPS_s3_ap_northeast_1_amazonaws_com + "sta-bfb-information/news/trade/index.htm";

	// スクロールリストのポジション保存用
	private float friendScrollPos = 0;
	/// <summary>
	/// Clamped to the 0..1 range before being passed to ScrollListTo.
	/// </summary>
	private float playerScrollPos = 0;
	
	/// <summary>
	/// The trade money labels show each side's summed send cost from GetPlayerTotalCost. The club
	/// money labels show the difference computed in gotoConfirm.
	/// </summary>
	public Label tradeMoneyLabel1;
	public Label tradeMoneyLabel2;
	public Label clubMoneyLabel1;
	public Label clubMoneyLabel2;
	public Label descriptionLabel1;
	
	/// <summary>
	/// gotoConfirm sets these so that the cost difference lands on the side with the larger total
	/// and the other side shows 0, except when the right side has no players.
	/// </summary>
	private int clubMoneyCost1 = 0;
	private int clubMoneyCost2 = 0;

	/// <summary>
	/// Each pair is toggled so that only one button of the pair is visible: decide or none, and
	/// inbox selection enabled or disabled.
	/// </summary>
	public LabelButton playerDeciButton;
	public LabelButton playerNoneButton;
	public LabelButton inboxPlayerEnableButton;
	public LabelButton inboxPlayerDisableButton;
	
	public Label GetLabel;
	public Label ReleaseLabel;
	public Label BottomLabel;
	public Label FriendTitleLabel;
	public LabelButton confirmOkButton;
	public LabelButton confirmCancelButton;

	/**
	 * 各トレード相手の保存情報.
	 */
	public TradeBasicData tradeBasicData;
	/// <summary>
	/// After CallGetTradeInfo swaps the two when needed, tradeBasicData is always the current
	/// user's side and tradeBasicData2 the partner's, whoever proposed.
	/// </summary>
	public TradeBasicData tradeBasicData2;

	/**
	 * プレーヤーウィンドウのタイプ.
	 */
	private PLAYER_WINDOW_TYPE currentPlayerWindowType = PLAYER_WINDOW_TYPE.LEFT_MINE_RIGHT_OTHER;

	/**
	 * 終了ボタン.
	 */
	public LabelButton ExitButton;

	/**
	 * トレード通知リスト.
	 */
	private List<MessageTradeNotify.NotifyData> NotifyList;
	
	/**
	 * トレード ID.
	 */
	private int trade_id;
	
	/**
	 * トレード生存フラグ.
	 */
	private int trade_alive;

	/// <summary>
	/// Cleared in Start and filled only when the user is below the login-day or club-level limits.
	/// </summary>
	public Label labelNotTrade = null;
	
	
	// トレード獲得ランクごとの人数.
	public int[] leftTradeRateArray;
	/// <summary>
	/// Awake sizes both arrays to MAX_TRADE_RATE + 1. gotoConfirm replaces them with
	/// GetTradeRateArray results, or null, for the sides shown left and right. SetupTradeRate then
	/// zeroes and recounts the user's own side from the checked rows, which lets a reply be
	/// compared rank by rank with the offer.
	/// </summary>
	public int[] rightTradeRateArray;


	/// <summary>
	/// Set by gotoConfirm in reply states when the partner's offer holds any player above
	/// DEFAULT_TRADE_RATE. SetUpPlayerSelect then shows the rank and missing count on the disabled
	/// decide button.
	/// </summary>
	private bool STradeFlag = false;

	/// <summary>
	/// Rank given to every non-Pc player. Rank checks loop only above it, so players at this rank
	/// or below are never balanced against the offer.
	/// </summary>
	public static int DEFAULT_TRADE_RATE = 1;

	// ========================================================================
	#region Unity MonoBehaviour
	
	// Awake is always called before any Start functions
	void Awake()
	{
		// 各シーン開始前に実行する処理
		MemoryUtility.SystemGC();
		GameStateManager.SetUseFullScreen (false);
		
		CameraUtility.setupCamera();

        // 課金の情報をとっておく
        if (FriendMatchDataManager.Count == 0)
        {
            // Master data is loaded only when it is still empty. OnDestroy resets both managers so
            // they don't stay in memory after the scene.
            FriendMatchDataManager.Instance.Load();
        }
        if (DataBase.TradeItemContentDataManager.Count == 0)
        {
            DataBase.TradeItemContentDataManager.Instance.Load();
        }

        // Has to run before any trade help page is opened, since OnClickCalcTrade reads the static
        // URL fields it overwrites.
        SetUpUrl();

		mPresentMessenger = new PresentMessenger();
		PLAYER_SELECT_MAX = GameConstantDataManager.Get("MAX_TRADE_FOOTBALLER").intValue;
		// トレードで獲得できるランク
		int maxLank = GameConstantDataManager.Get("MAX_TRADE_RATE").intValue;
		// Sized MAX_TRADE_RATE + 1 so that rank r maps to index r. Until gotoConfirm replaces them
		// they hold all zeros.
		leftTradeRateArray = new int[maxLank + 1];
		rightTradeRateArray = new int[maxLank + 1];
	}

	/// <summary>
	/// Undoes Awake's loads, only when an instance exists, and destroys any inbox selector still
	/// alive.
	/// </summary>
	public void OnDestroy()
	{
		// ここにアンロード処理を書く
		if (FriendMatchDataManager.IsExistInstance)
        {
            FriendMatchDataManager.Instance.Reset();
        }
        if (DataBase.TradeItemContentDataManager.IsExistInstance)
        {
            DataBase.TradeItemContentDataManager.Instance.Reset();
        }
		DestroyInboxPlayerSelector();
	}

	// Use this for initialization
	void Start () 
	{
		// Text data has to be set up before any player info window is built.
		PlayerInformationText.SetTextData();

		UserData userData = GameStateManager.UserData.Value;
		int dayNum = GameStateManager.TotalLoginData.Value[0];
		int limitDay = GameConstantDataManager.Get ("PRESENT_LIMIT_LOGIN_DAY").intValue;
		int limitLevel = GameConstantDataManager.Get ("PRESENT_LIMIT_CLUB_LEVEL").intValue;
		int nowLevel = userData.level;

		labelNotTrade.Text = "";

		// Both limits must be met: the first TotalLoginData value must be at least
		// PRESENT_LIMIT_LOGIN_DAY and the club level at least PRESENT_LIMIT_CLUB_LEVEL. Otherwise
		// no network request is sent, the lists stay empty and the formatted limit message is
		// shown instead.
		if (dayNum >= limitDay && nowLevel >= limitLevel) {
			SetUp ();
		} else {
			string text = string.Format(TextDataManager.Change("C_TRADE_LABEL_REQUEST_LIMIT_MESSAGE"),
			                            limitDay,
			                            limitLevel);
			labelNotTrade.Text = text;
			GameStateManager.DeactivateChildren (objectNoFriendMessage, false);
			objectNoFriendMessage.SetActiveRecursively (false);

			FriendTitleLabel.Text = "";
		}

		// スタンドに行くとプレイヤーの情報が復活するので再構築
		GameStateManager.SetupBlinkGacha ();
	}
	
	// Update is called once per frame
	void Update()
	{
		flashTimer += Time.deltaTime;
	}
	
	#endregion
	// ========================================================================

	public void SetUpUrl()
	{
		// Staging and development both take the GetTrade(true) value, so the two fields always
		// hold the same URL after this runs.
		TRADE_URL = UrlWebViewDataManager.GetTrade ();
		TRADE_URL_STA = UrlWebViewDataManager.GetTrade (true);
		TRADE_URL_DEV = UrlWebViewDataManager.GetTrade (true);
	}
	
	/**
	 * 初期化処理.
	 */
	private void SetUp()
	{
		// Unlocks input before the fetch chain starts again, since gotoTradeFriend can reach this
		// while a confirm button left isPushButton set.
		isPushButton = false;
		
		GetTradeInfo();
	}

	/**
	 * パネルを変更する.
	 */
	private bool ChangePanel(PANEL_TYPE _type)
	{
		// 前と異なるパネルの場合は処理する
		if(currentPanelType != _type )
		{
			// Only a real change of panel does anything, and the return value tells callers
			// whether it happened, for example so ClickFriendTab plays its sound only then.
			currentPanelType = _type;
			panelManager.BringIn((int)currentPanelType);

			if(currentPanelType == PANEL_TYPE.PANEL_FRIEND)
			{
				// Returning to the friend list brings back the server-derived state and drops
				// local REQUEST or REPLY_STANBY steps.
				currentConfirmType = ConfirmTypeBuf;

				GameStateManager.DeactivateChildren(objectNoFriendMessage, friendList.Count == 0);
				objectNoFriendMessage.SetActiveRecursively(friendList.Count == 0);
			}
			else if(currentPanelType == PANEL_TYPE.PANEL_PLAYER)
			{
				// Starts in the state where only the none button shows; SetUpPlayerSelect then
				// switches to the decide button if the checked rows allow it.
				GameStateManager.DeactivateChildren(playerDeciButton.gameObject, false);
				GameStateManager.DeactivateChildren(playerNoneButton.gameObject, true);
				
				playerDeciButton.gameObject.SetActiveRecursively(false);
				playerNoneButton.gameObject.SetActiveRecursively(true);

				SetUpPlayerSelect();
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Replaced wholesale by CallbackFriendList, or by CallGetTradeUserData when a trade is live,
	/// so it never mixes the two sources.
	/// </summary>
	public List<TradeFriendData> friendDataList = new List<TradeFriendData>();
	private void SetupFriendList()
	{
		if (friendDataList != null)
		{
			// An empty list shows the no-friend message, but only while the friend panel is the
			// current one.
			bool isNoFriend = friendDataList.ToArray().Length == 0;

			if(currentPanelType == PANEL_TYPE.PANEL_FRIEND)
			{
				GameStateManager.DeactivateChildren(objectNoFriendMessage, isNoFriend);
				objectNoFriendMessage.SetActiveRecursively(isNoFriend);
			}

			// フレンドリスト生成
			TradeListGenerator generator = friendList.GetComponent<TradeListGenerator>();
			// Every friend row reports clicks to CallBackClickShortCutButton with its index, which
			// is used to index friendDataList.
			generator.SetFriendList(friendDataList.ToArray(), CallBackClickShortCutButton);

			// スクロールリスト復帰
			if(friendScrollPos < 0f) friendScrollPos = 0.0f;
			if(friendScrollPos > 1f) friendScrollPos = 1.0f;
			friendList.ScrollListTo(friendScrollPos);
		}
	}

	/// <summary>
	/// Each entry wraps exactly one source with the other two null, in the order footballers, inbox
	/// players, items. A null TradeData gives an empty list.
	/// </summary>
	private List<TradeFixListData> CreateTradeFixListDatas(TradeData _tradeData)
	{
		List<TradeFixListData> dataList = new List<TradeFixListData>();

		if(_tradeData == null) return dataList;

		if(_tradeData.FootBallerDatas != null)
		{
			foreach(OwnedFootballerData footBaller in _tradeData.FootBallerDatas)
			{
				TradeFixListData tfData = new TradeFixListData(footBaller, null, null);
				dataList.Add(tfData);
			}
		}
		if(_tradeData.InboxPlayerDatas != null)
		{
			foreach(TradeInboxPlayerData inboxPlayer in _tradeData.InboxPlayerDatas)
			{
				TradeFixListData tfData = new TradeFixListData(null, inboxPlayer, null);
				dataList.Add(tfData);
			}
		}
		if(_tradeData.ItemDatas != null)
		{
			foreach(TradeItemData item in _tradeData.ItemDatas)
			{
				TradeFixListData tfData = new TradeFixListData(null, null, item);
				dataList.Add(tfData);
			}
		}
		return dataList;
		
	}

	public void SetupTradeFixList(ScrollList tradeList,TradeData _tradeData)
	{
		// The list is built before the null check, but a null or empty TradeData returns before
		// the generator is touched; gotoConfirm clears both confirm lists before calling here.
		List<TradeFixListData> tradeDataList = CreateTradeFixListDatas(_tradeData);

		// トレード選択選手作成
		if(_tradeData == null) return;

		if(_tradeData.TotalCount() > 0)
		{
			TradePlayerFixListGenerator generator = tradeList.GetComponent<TradePlayerFixListGenerator>();
			// Footballer rows report to CallbackPlayerFixListShortCut and inbox rows to the
			// information-button callback, which knows only a footballer id.
			generator.SetList(tradeDataList.ToArray(), CallbackPlayerFixListShortCut, CallbackPressedInboxPlayerInformationButton);
		}
	}

    private void CallbackPressedInboxPlayerInformationButton(int footballerId)
    {
        // An unknown master id leaves ungiftable false; otherwise can_gift 0 marks the player as
        // ungiftable in the info window.
        bool ungiftable = false;
        PcFootballerData data = PcFootballerDataManager.Get(footballerId);
        if (data != null)
        {
            ungiftable = (data.can_gift == 0);
        }
        ShowInboxPlayerInformation(footballerId, ungiftable);
    }
	
	/// <summary>
	/// Sorts in place by rarity_id from highest to lowest, swapping neighbours from the end. It
	/// swaps only on strictly less, so equal rarities keep their order. For example [1,3,2] becomes
	/// [3,1,2] after the first pass and [3,2,1] after the second.
	/// </summary>
	private void BubSort(List<OwnedFootballerData> _list)
	{
		int cnt = _list.Count;
		for( int i =0 ; i < cnt- 1 ; i++ )
		{
			for(int j = cnt -1; j > i; j--)
			{
				if (_list[j - 1].commonData.rarity_id < _list[j].commonData.rarity_id) {
					OwnedFootballerData temp = _list[j];
					_list[j] = _list[j - 1];
					_list[j - 1] = temp;
				}
			}
		}	
	}
	
	/// <summary>
	/// Rebuilds footBallerList as FW, then MF, then DF, then GK, each group sorted by rarity. A
	/// player whose position_id is none of the four is not re-added after the Clear, so it drops
	/// out of the list.
	/// </summary>
	public void SetupPlayerList()
	{
		if (footBallerList != null)
		{
			int i = 0;
			List<OwnedFootballerData> orderFW = new List<OwnedFootballerData>();
			List<OwnedFootballerData> orderMF = new List<OwnedFootballerData>();
			List<OwnedFootballerData> orderDF = new List<OwnedFootballerData>();
			List<OwnedFootballerData> orderGK = new List<OwnedFootballerData>();

			OwnedFootballerData data = null;
			for(i=0; i < footBallerList.Count; i++)
			{
				data = footBallerList[i];
				if(data.commonData.position_id == FootballerPositionType.FW)
				{
					orderFW.Add(data);
				}
				else if(data.commonData.position_id == FootballerPositionType.MF)
				{
					orderMF.Add(data);
				}
				else if(data.commonData.position_id == FootballerPositionType.DF)
				{
					orderDF.Add(data);
				}
				else if(data.commonData.position_id == FootballerPositionType.GK)
				{
					orderGK.Add(data);
				}
			}
			
			// Cleared only after the players are copied into the four groups, so the same list can
			// be refilled in the new order.
			footBallerList.Clear();
			
			if(orderFW.Count > 0)
			{
				BubSort(orderFW);
				for(i=0;i<orderFW.Count;i++)
				{
					footBallerList.Add(orderFW[i]);
				}
			}
			if(orderMF.Count > 0)
			{
				BubSort(orderMF);
				for(i=0;i<orderMF.Count;i++)
				{
					footBallerList.Add(orderMF[i]);
				}
			}
			if(orderDF.Count > 0)
			{
				BubSort(orderDF);
				for(i=0;i<orderDF.Count;i++)
				{
					footBallerList.Add(orderDF[i]);
				}
			}
			if(orderGK.Count > 0)
			{
				BubSort(orderGK);
				for(i=0;i<orderGK.Count;i++)
				{
					footBallerList.Add(orderGK[i]);
				}
			}
		
			TradePlayerListGenerator generator = playerList.GetComponent<TradePlayerListGenerator>();
			// Row clicks go to CallbackPlayerListShortCut, which handles both opening the info
			// window and recounting after a checkbox change.
			generator.SetList(footBallerList.ToArray(), CallbackPlayerListShortCut);
			
			// スクロールリスト復帰
			if(playerScrollPos < 0f) playerScrollPos = 0.0f;
			if(playerScrollPos > 1f) playerScrollPos = 1.0f;
			playerList.ScrollListTo(playerScrollPos);
		}
	}

	/**
	 * リストを消去する.
	 */
	public void ResetList(PANEL_TYPE _type)
	{
		// Passing null arrays and callbacks empties the list; a missing generator is skipped
		// quietly.
		if(_type == PANEL_TYPE.PANEL_FRIEND)
		{
			TradeListGenerator generator = friendList.GetComponent<TradeListGenerator>();
			if(generator != null)
			{
				generator.SetFriendList(null, null);
			}
		}
		else if(_type == PANEL_TYPE.PANEL_PLAYER)
		{
			TradePlayerListGenerator generator = playerList.GetComponent<TradePlayerListGenerator>();
			if(generator != null)
			{
				generator.SetList(null, null);
			}
		}
	}
	
	#region Callback
	/**
	 * フレンド一覧のタブをクリックしたとき.
	 */
	private void ClickFriendTab()
	{
		// Ignored while a button action is pending or the help view is open. The tab sound plays
		// only when the panel really changes.
		if(isPushButton) return;
		if(newsView.IsOpen()) return;

		if(ChangePanel(PANEL_TYPE.PANEL_FRIEND))
		{
			Sound.PlaySe (ItemConstants.SE_ITEM_TAB_CHANGE);
		}
	}
	
	/**
	 * リスト画面をクリックしたとき.
	 */
	private void ClickListPanel()
	{
		// Only the player panel reacts. A click on a row toggles that row's checkbox as if the
		// checkbox itself had been pressed.
		if(isPushButton) return;
		if(newsView.IsOpen()) return;
		
		IUIListObject selectedItem = null;
		int index = -1;

		switch(currentPanelType)
		{
		case PANEL_TYPE.PANEL_PLAYER:
			selectedItem = playerList.SelectedItem;
			// The cast to object makes this a plain reference check on the interface value.
			if( ((object)selectedItem) != null)
			{
				index = selectedItem.Index;
				TradePlayerListPanel target = playerList.GetItem(index).gameObject.GetComponent<TradePlayerListPanel>();
				if(target != null)
				{
					target.onClickCheckBox();
				}
			}
			else
			{
				return;
			}
			break;
		}
	}
	#endregion

	// ========================================================================
	// 直接ボタンを押したときに表示される選促メニューボタンクリック時処理
	// ========================================================================
	public void CallBackClickShortCutButton(int _index, TradeFriendData _data, ActivityData _adata, TradePanel.BUTTON_TYPE _stype)
	{
		// Both flags block the shortcut while set. The partner comes from the clicked row's data,
		// and the row index is looked up in friendDataList only on the friend panel; other panels
		// return without doing anything.
		if(isShortCut || isOpenDetailed) return;
		if(friendDataList == null) return;
		if(_data == null && _adata == null) return;
		
		TradeFriendData friend_data = null;
		ActivityData activity_data = null;

		target_UserData = _data.UserData;

		switch(currentPanelType)
		{
		case PANEL_TYPE.PANEL_FRIEND:
			friend_data = friendDataList[_index];
			break;
		}

		if(friend_data == null && activity_data == null) return;

		// ===============================================================
		// 選手選択
		// ===============================================================
		if(_stype == TradePanel.BUTTON_TYPE.DETAIL)
		{
			GotoPlayerSelectList(target_UserData.id);
		}
		// ===============================================================
		// トレード確認
		// ===============================================================
		else if(_stype == TradePanel.BUTTON_TYPE.CONFIRM)
		{
			gotoConfirm();
		}
	}

	private void GotoPlayerSelectList(int toUserId)
	{

		// PRESENT_LIMIT_COUNT caps how many entries the request returns.
		int limitCnt = GameConstantDataManager.Get("PRESENT_LIMIT_COUNT").intValue;

		mPresentMessenger.sendGetTrades(toUserId , limitCnt,
		 delegate(Dictionary<int,MessageGetGifts.ItemGift> itemGifts) {
			// A null result leaves the panel unchanged. isPushButton is cleared here on every
			// reply and in CallBackGetGiftsFailed on failure, so input is unlocked either way.
			if (itemGifts != null) {
				mItemGift = itemGifts.Values;
				// footBallerList must be refilled before SetupPlayerList sorts it and before
				// ChangePanel runs SetUpPlayerSelect on the new rows.
				collectItems(mItemGift);

                SetupPlayerList();
				ChangePanel(PANEL_TYPE.PANEL_PLAYER);

			}

			isPushButton = false;
		}, CallBackGetGiftsFailed);
	}

	private void CallBackGetGiftsFailed()
	{
		isPushButton = false;
		return;
	}

	/// <summary>
	/// Entries whose type equals the ITEM label are skipped. The PC_FOOTBALLER label is looked up
	/// as a Pc player and every other type as Barcode. Only footballers the user owns are kept,
	/// each tagged with the entry's sale state.
	/// </summary>
	private void collectItems(Dictionary<int,MessageGetGifts.ItemGift>.ValueCollection itemGifts) { // 未操作を問わない
		footBallerList.Clear();
		foreach (MessageGetGifts.ItemGift entity in itemGifts) {
			if (entity.type.Equals (MessageSellItem.ItemType.ITEM.GetLabel ())) {
				continue;
			} else {
				OwnedFootballerData data = null;
				if (entity.type.Equals (MessageSellItem.ItemType.PC_FOOTBALLER.GetLabel ())) {
					data = GameStateManager.SearchOwnedFootballerData(OwnedFootballerType.Pc, entity.id);
				} else {
					data = GameStateManager.SearchOwnedFootballerData(OwnedFootballerType.Barcode, entity.id);
				}
				if(data != null)
                {
                    data.commonData.Present_sale_state = entity.state;
                    footBallerList.Add(data);
				}

			}
		}
	}

	private int GetCheckBoxDoneNum()
	{
		// Counts rows in the DONE state, and gives 0 when there is no list.
		if(playerList == null) return 0;
		int i = 0;
		int num = 0;

		for(i = 0;i < playerList.Count;i++)
		{
			TradePlayerListPanel target = playerList.GetItem(i).gameObject.GetComponent<TradePlayerListPanel>();
			if(target != null && TradePlayerListPanel.CHECK_TYPE.DONE == target.currentCheckType)
			{
				num++;
			}
		}
		return num;
	}

	private void ResetCheckBox()
	{
		// Sets every row that isn't NON back to CHECK, including DONE and DISABLE rows. The
		// buttons aren't recomputed here.
		if(playerList != null)
		{
			for(int i = 0;i < playerList.Count;i++)
			{
				TradePlayerListPanel target = playerList.GetItem(i).gameObject.GetComponent<TradePlayerListPanel>();
				if(target != null && TradePlayerListPanel.CHECK_TYPE.NON != target.currentCheckType)
				{
					target.currentCheckType = TradePlayerListPanel.CHECK_TYPE.CHECK;
				}
			}
		}
	}

	private void DisableCheckBox()
	{
		// Only CHECK rows become DISABLE, so rows already DONE keep their state when the limit is
		// reached.
		if(playerList != null)
		{
			for(int i = 0;i < playerList.Count;i++)
			{
				TradePlayerListPanel target = playerList.GetItem(i).gameObject.GetComponent<TradePlayerListPanel>();
				if(target != null && TradePlayerListPanel.CHECK_TYPE.CHECK == target.currentCheckType)
				{
					target.currentCheckType = TradePlayerListPanel.CHECK_TYPE.DISABLE;
				}
			}
		}
	}

	/// <summary>
	/// First re-enables all DISABLE rows. In REPLY state it then disables each CHECK row above
	/// DEFAULT_TRADE_RATE whose rank is already matched. For example, if the offer has left[3]=2
	/// and the user has checked two rank-3 rows so right[3]=2, the remaining rank-3 rows become
	/// DISABLE.
	/// </summary>
	private void EnableCheckBox()
	{
		if (playerList == null)
			return;

		for (int i = 0; i < playerList.Count; i++)
		{
			TradePlayerListPanel target = playerList.GetItem(i).gameObject.GetComponent<TradePlayerListPanel>();
			if (target != null)
			{
				if (target.currentCheckType == TradePlayerListPanel.CHECK_TYPE.DISABLE)
				{
					target.currentCheckType = TradePlayerListPanel.CHECK_TYPE.CHECK;
				}
				
				if (currentConfirmType == CONFIRM_TYPE.REPLY && target.currentCheckType == TradePlayerListPanel.CHECK_TYPE.CHECK)
				{
					int tradeRate = target.trade_rate;
					if (tradeRate > DEFAULT_TRADE_RATE && leftTradeRateArray[tradeRate] == rightTradeRateArray[tradeRate])
					{
						target.currentCheckType = TradePlayerListPanel.CHECK_TYPE.DISABLE;
					}
				}
			}
		}
	}	

	// 送受する選手リストに登録
	private void CallbackPlayerListShortCut(int _index, OwnedFootballerData _data, int _result)
	{
		// _result 1 opens the info window for the row's player. Any other result, including the
		// (0, null, 0) call from ReturnPlayerSelect, re-evaluates counts and buttons.
		if(isPushButton) return;
		if(newsView.IsOpen()) return;

		if(_result == 1)
		{
			// Set before the window opens; CallbackCloseWindow clears it when the window closes.
			isPushButton = true;
			
			if(infoView == null)
			{
				infoView = Instantiate(infoViewPrefab) as PlayerInformationWindow;
				avaterObjct = CreatePlayerData(_data);

				Player _player = avaterObjct.gameObject.GetComponent<Player>();
				if (_player != null)
				{
					_player.footballer_type = _data.footballer_type;
					_player.id = _data.footballer_id;
				}

				// The panel manager is hidden while the window shows and is brought back by
				// CallbackCloseWindow.
				infoView.UpdateTheInformation(avaterObjct.gameObject, false, CallbackCloseWindow, false);
				GameStateManager.DeactivateChildren(panelManager.gameObject, false);
				panelManager.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			SetUpPlayerSelect();
		}
	}

	public void UpdateInboxPlayerSelectButtonStatus()
	{
		// 最大送信人数を超えないようにしていることが前提で数を算出
		bool isEnable = GetCheckBoxDoneNum() < PLAYER_SELECT_MAX;
		GameStateManager.DeactivateChildren(inboxPlayerEnableButton.gameObject, isEnable);
		inboxPlayerEnableButton.gameObject.SetActiveRecursively(isEnable);
		GameStateManager.DeactivateChildren(inboxPlayerDisableButton.gameObject, !isEnable);
		inboxPlayerDisableButton.gameObject.SetActiveRecursively(!isEnable);
	}
	
	/// <summary>
	/// Recounts the user's own side only: the right array in reply states and the left array in NON
	/// and request states. DECI matches neither case, so nothing is counted. Only DONE owned rows
	/// are counted by trade_rate, not inbox players.
	/// </summary>
	private void SetupTradeRate()
	{
		int[] arr = null;
		switch(currentConfirmType)
		{
		case CONFIRM_TYPE.REPLY:
		case CONFIRM_TYPE.REPLY_STANBY:
		case CONFIRM_TYPE.REPLY_CHECK:
			arr = rightTradeRateArray;
			break;
		case CONFIRM_TYPE.NON:
		case CONFIRM_TYPE.REQUEST:
		case CONFIRM_TYPE.REQUEST_CHECK:
			arr = leftTradeRateArray;
			break;
		}
		if (arr != null)
		{
			for (int i = 0; i < arr.Length; i++)
			{
				arr[i] = 0;
			}
		}
		if(playerList != null && arr != null)
		{
			for(int i = 0;i < playerList.Count;i++)
			{
				TradePlayerListPanel target = playerList.GetItem(i).gameObject.GetComponent<TradePlayerListPanel>();
				if(target != null && TradePlayerListPanel.CHECK_TYPE.DONE == target.currentCheckType)
				{
					arr[target.trade_rate]++;
				}
			}
		}
	}


	/// <summary>
	/// The order matters: counts are refreshed first, then rows are re-enabled, then the limit is
	/// applied, so the limit wins over EnableCheckBox.
	/// </summary>
	private void SetUpPlayerSelect()
	{
		SetupTradeRate();
		EnableCheckBox();

		int tradeRank = 0;
		int tradeDiff = 0;
		if (currentConfirmType == CONFIRM_TYPE.REPLY)
		{
			// Finds the highest rank above the default where the offer has players and the counts
			// differ. For example, left[3]=2 and right[3]=1 give tradeRank 3 and tradeDiff 1.
			int nLastTradeRank = leftTradeRateArray.Length - 1;
			for (int i = nLastTradeRank; i > DEFAULT_TRADE_RATE; i--)
			{
				if (leftTradeRateArray[i] > 0 && leftTradeRateArray[i] != rightTradeRateArray[i])
				{
					tradeRank = i;
					tradeDiff = leftTradeRateArray[i] - rightTradeRateArray[i];
					break;
				}
			}
		}

		int num = GetCheckBoxDoneNum();
		if(num >= PLAYER_SELECT_MAX)
		{
			DisableCheckBox();
		}

		// 0人でも確定ボタンが押せる
		if (num == 0 || tradeRank > 0)
		{
			// The none button shows when nothing is checked or when a rank is still unmatched. The
			// decide button needs at least one checked row and all ranks matched.
			GameStateManager.DeactivateChildren(playerDeciButton.gameObject, false);
			GameStateManager.DeactivateChildren(playerNoneButton.gameObject, true);
			
			playerDeciButton.gameObject.SetActiveRecursively(false);
			playerNoneButton.gameObject.SetActiveRecursively(true);

			bool used = false;
			// The rank-specific text is used only for a reply whose offer includes a player above
			// the default rank that is still unmatched, and it names that rank and how many are
			// missing.
			if (currentConfirmType == CONFIRM_TYPE.REPLY && STradeFlag && tradeRank > 0)
			{
				playerNoneButton.Text = string.Format(
					                                    TextDataManager.Change("C_INBOX_PLAYER_SELECTOR_DISABLE_BUTTON2"), 
					                                    TextDataManager.Change("C_TRADE_LABEL_FOOTBALLER_TYPE_" + tradeRank),
					                                    tradeDiff);
				used = true;
			}
			if (!used)
			{
				playerNoneButton.Text = TextDataManager.Change("C_INBOX_PLAYER_SELECTOR_DISABLE_BUTTON");
			}
		}
		else
		{
			GameStateManager.DeactivateChildren(playerDeciButton.gameObject, true);
			GameStateManager.DeactivateChildren(playerNoneButton.gameObject, false);
			
			playerDeciButton.gameObject.SetActiveRecursively(true);
			playerNoneButton.gameObject.SetActiveRecursively(false);
		}
		// Runs after every recount so the inbox button follows the current checked total.
		UpdateInboxPlayerSelectButtonStatus();
	
	}

	private bool isOpenDetailed = false;
	// ======================================================================
	
#region Scene

	private bool isShortCut = false;

	/**
	 * トレードフレンド一覧に戻る
	 */
	private void gotoTradeFriend()
	{
		// If the panel really changes, the confirm state is reset and the whole fetch chain runs
		// again through SetUp, so the friend list and trade state are reloaded from the server.
		friendList.ClearList(true);
		if(ChangePanel(PANEL_TYPE.PANEL_FRIEND))
		{
			// 確認画面からトレード申請を行った後に戻ってきた場合のみステータス再取得
			currentConfirmType = CONFIRM_TYPE.NON;
			
			SetUp();
		}
	}

	/// <summary>
	/// Maps the saved ids to the user's owned footballers and skips ids that aren't found. It must
	/// run after CallGetUserTeam has refreshed GameStateManager.OwnedFootballerData, which the
	/// fetch chain ensures.
	/// </summary>
	private void SetTradeData(TradeBasicData basic)
	{
		List<OwnedFootballerData> ofds = new List<OwnedFootballerData>();
		
		for(int i = 0;i < basic.UserFootBallerList.Count;i++)
		{
			OwnedFootballerData ofd = GetUserFootBaller(basic.UserFootBallerList[i]);
			if(ofd == null) continue;
			ofds.Add(ofd);
		}
		tradeData = new TradeData(ofds,basic.UserTradeInboxPlayerList,basic.UserTradeItemList);
	}

	public OwnedFootballerData GetUserFootBaller(long userFootBaller_id)
	{
		// Linear search by record id over the user's owned footballers; returns null when there is
		// nothing to search or no match.
		if (GameStateManager.OwnedFootballerData.Value != null) {
			foreach (OwnedFootballerData ofd in GameStateManager.OwnedFootballerData.Value.Values) {
				if (ofd.id == userFootBaller_id) {
					return ofd;
				}
			}
		}
		
		return null;
	}
	
	/**
	 * トレード確認へ.
	 */
	private void gotoConfirm()
	{
		// Shows the confirm panel, picks the TradeData for each side from the confirm state,
		// rebuilds the rank arrays, computes costs and fills lists, labels and buttons.
		// CallbackCloseWindow calls it again to redraw after an info window.
		ChangePanel (PANEL_TYPE.PANEL_CONFIRM);
		isPushButton = false;
		
		// Cleared so that only the reply branch below can set it.
		STradeFlag = false;
		
		// The defaults are kept only in the NON case; the other cases set both sides explicitly.
		TradeData tempTradeData  = tradeData;
		TradeData tempTradeData2 = tradeData2;

		UserData user = GameStateManager.UserData.Value;

		switch(currentConfirmType)
		{
		// In request and DECI states the user's own side is on the left and the partner's on the
		// right.
		case CONFIRM_TYPE.REQUEST:
		case CONFIRM_TYPE.REQUEST_CHECK:
		case CONFIRM_TYPE.DECI:
			GetLabel.Text     = target_UserData.club_name;
			ReleaseLabel.Text = user.club_name;
			tempTradeData  = this.tradeData;
			tempTradeData2 = this.tradeData2;
			currentPlayerWindowType = PLAYER_WINDOW_TYPE.LEFT_MINE_RIGHT_OTHER;
			leftTradeRateArray = null;
			if (tempTradeData != null)
			{
				leftTradeRateArray = tempTradeData.GetTradeRateArray();
			}
			rightTradeRateArray = null;
			if (tempTradeData2 != null)
			{
				rightTradeRateArray = tempTradeData2.GetTradeRateArray();
			}
			break;
		// In reply states the partner's offer is on the left. STradeFlag is set when the offer has
		// any player above DEFAULT_TRADE_RATE, for example a rank-3 player with MAX_TRADE_RATE 3.
		case CONFIRM_TYPE.REPLY:
		case CONFIRM_TYPE.REPLY_STANBY:
		case CONFIRM_TYPE.REPLY_CHECK:
			GetLabel.Text     = user.club_name;
			ReleaseLabel.Text = target_UserData.club_name;
			tempTradeData  = this.tradeData2;
			tempTradeData2 = this.tradeData;
			currentPlayerWindowType = PLAYER_WINDOW_TYPE.LEFT_OTHER_RIGHT_MINE;
			leftTradeRateArray = null;
			if (tempTradeData != null)
			{
				leftTradeRateArray = tempTradeData.GetTradeRateArray();
				
				// もしランクの少ないトレードのとき返信の表示を変える
				int maxTradeRank = GameConstantDataManager.Get("MAX_TRADE_RATE").intValue;
				for (int i = maxTradeRank; i > DEFAULT_TRADE_RATE; i--)
				{
					if (leftTradeRateArray[i] > 0)
					{
						STradeFlag = true;
						break;
					}
				}
				
			}
			rightTradeRateArray = null;
			if (tempTradeData2 != null)
			{
				rightTradeRateArray = tempTradeData2.GetTradeRateArray();
			}

			break;
		// Reached only for NON. The labels and window type keep their previous values, and only
		// the rank arrays are rebuilt.
		default:
			leftTradeRateArray = null;
			if (tempTradeData != null)
			{
				leftTradeRateArray = tempTradeData.GetTradeRateArray();
			}
			rightTradeRateArray = null;
			if (tempTradeData2 != null)
			{
				rightTradeRateArray = tempTradeData2.GetTradeRateArray();
			}
			break;
		}

		// トレードで支払うクラブマネーの計算
		int tradeCost1 = GetPlayerTotalCost(tempTradeData);
		int tradeCost2 = GetPlayerTotalCost(tempTradeData2);
		// Only players on the right side are counted, items excluded. The count picks the
		// description text and, on the mine-left layout, whether the full left cost is shown.
		int footballerNum = tempTradeData2.FootBallerDatas.Count;
		int inboxPlayerNum = tempTradeData2.InboxPlayerDatas.Count;
		int playerNum = footballerNum + inboxPlayerNum;
		
		if (playerNum == 0)
		{
			descriptionLabel1.Text = TextDataManager.Change("C_TRADE_ASSUMPTION_CLUBMONEY");
		}
		else
		{
			descriptionLabel1.Text = TextDataManager.Change("C_TRADE_NECESSARY_CLUBMONEY");
		}

		
		// Both branches give the same result: the absolute difference goes to the side with the
		// larger total and the other side gets 0. For example, left 300 and right 100 give
		// clubMoneyCost1 200 and clubMoneyCost2 0, while left 100 and right 300 give 0 and 200.
		if (currentPlayerWindowType == PLAYER_WINDOW_TYPE.LEFT_MINE_RIGHT_OTHER)
		{
			clubMoneyCost1 = tradeCost2 - tradeCost1;
			clubMoneyCost2 = tradeCost1 - tradeCost2;
			if (clubMoneyCost2 < 0)
			{
				clubMoneyCost2 *= -1;
			}
			if (clubMoneyCost1 < 0)
			{
				clubMoneyCost2 = 0;
				clubMoneyCost1 *= -1;
			}
			else
			{
				clubMoneyCost1 = 0;
			}
			// When the right side has no players, the left side's whole cost is shown instead of a
			// difference.
			if (playerNum == 0)
			{
				clubMoneyCost1 = tradeCost1;
				clubMoneyCost2 = 0;
			}
		}
		else
		{
			clubMoneyCost1 = tradeCost2 - tradeCost1;
			clubMoneyCost2 = tradeCost1 - tradeCost2;
			if (clubMoneyCost1 < 0)
			{
				clubMoneyCost1 *= -1;
			}
			if (clubMoneyCost2 < 0)
			{
				clubMoneyCost1 = 0;
				clubMoneyCost2 *= -1;
			}
			else
			{
				clubMoneyCost2 = 0;
			}
		}

		// Both lists are cleared first because SetupTradeFixList leaves a list untouched for an
		// empty side.
		tradeList1.ClearList(true);
		tradeList2.ClearList(true);

		// The format only turns each number into its plain string.
		var word = "{0}";
		tradeMoneyLabel1.Text = string.Format(word, tradeCost1);
		tradeMoneyLabel2.Text = string.Format(word, tradeCost2);
		clubMoneyLabel1.text = string.Format(word, clubMoneyCost1);
		clubMoneyLabel2.text = string.Format(word, clubMoneyCost2);
		
		
		if ((tempTradeData.TotalCount() > 0))
		{
			SetupTradeFixList(tradeList1, tempTradeData);
		}
		if ((tempTradeData2.TotalCount() > 0))
		{
			SetupTradeFixList(tradeList2, tempTradeData2);
		}

		// Set to the default cancel text first, then overridden by the states that need a
		// different one.
		confirmCancelButton.Text = TextDataManager.Change("C_TRADE_CANCEL");
		switch(currentConfirmType)
		{
		case CONFIRM_TYPE.REQUEST:
			BottomLabel.Text = TextDataManager.Change("C_TRADE_REQUEST_MESSAGE");
			confirmOkButton.Text = TextDataManager.Change("C_TRADE_OK");
			break;
		case CONFIRM_TYPE.REQUEST_CHECK:
			BottomLabel.Text = TextDataManager.Change("C_TRADE_CANCEL_MESSAGE");
			confirmOkButton.Text = TextDataManager.Change("C_TRADE_CANCEL");
			confirmCancelButton.Text = TextDataManager.Change("C_TRADE_CANCEL_BUTTON");
			break;
		case CONFIRM_TYPE.REPLY:
		{
			int tradeRank = 0;

			// Finds the highest rank above the default in the partner's offer, so the prompt can
			// name the rank the reply has to match.
			for (int i = GameConstantDataManager.Get("MAX_TRADE_RATE").intValue; i > DEFAULT_TRADE_RATE; i--)
			{
				if (leftTradeRateArray[i] > 0){ tradeRank = i; break; }
			}

			var message = "";
			if (tradeRank > 0)
			{
				message = string.Format(TextDataManager.Change("C_TRADE_REPLY_MESSAGE2"), TextDataManager.Change("C_TRADE_LABEL_FOOTBALLER_TYPE_" + tradeRank));
			}
			else
			{
				message = TextDataManager.Change("C_TRADE_REPLY_MESSAGE");
			}

			BottomLabel.Text = message;
			confirmOkButton.Text = TextDataManager.Change("C_TRADE_OK_BUTTON");
		}
			break;
		case CONFIRM_TYPE.REPLY_STANBY:
			BottomLabel.Text = TextDataManager.Change("C_TRADE_REPLY_CHECK_MESSAGE");
			confirmOkButton.Text = TextDataManager.Change("C_TRADE_OK_BUTTON");
			confirmCancelButton.Text = TextDataManager.Change("C_TRADE_CANCEL");
			break;
		case CONFIRM_TYPE.REPLY_CHECK:
			BottomLabel.Text = TextDataManager.Change("C_TRADE_CANCEL_MESSAGE");
			confirmOkButton.Text = TextDataManager.Change("C_TRADE_CANCEL");
			confirmCancelButton.Text = TextDataManager.Change("C_TRADE_CANCEL_BUTTON");
			break;
		case CONFIRM_TYPE.DECI:
			BottomLabel.Text = TextDataManager.Change("C_TRADE_RECEPTION_MESSAGE");
			confirmOkButton.Text = TextDataManager.Change("C_TRADE_OK_BUTTON");
			confirmCancelButton.Text = TextDataManager.Change("C_TRADE_CANCEL");
			break;
		}

		// 終了ボタン表示処理
		switch(currentConfirmType)
		{
			// 終了ボタンを表示.
			case CONFIRM_TYPE.REQUEST:
			// The exit button shows in states where going back has a target, and is hidden for
			// REQUEST_CHECK, REPLY_CHECK and NON.
			case CONFIRM_TYPE.REPLY:
			case CONFIRM_TYPE.REPLY_STANBY:
			case CONFIRM_TYPE.DECI:
				GameStateManager.DeactivateChildren(ExitButton.gameObject, true);
				ExitButton.gameObject.SetActiveRecursively(true);
				break;
				
				// 通常表示.
			default:
				GameStateManager.DeactivateChildren(ExitButton.gameObject, false);
				ExitButton.gameObject.SetActiveRecursively(false);
				break;
		}
	}
	
	// 選手情報ウインドウ
	// 送受する選手リストに登録
	private void CallbackPlayerFixListShortCut(int _index, OwnedFootballerData _data, int _result)
	{
		// Opens the info window for a footballer row of a confirm list. Players whose user_id
		// isn't the current user's are marked ungiftable, and _result 0 is passed on as the
		// window's last flag.
		if(isPushButton) return;
		if(newsView.IsOpen()) return;

		isPushButton = true;

		
		if(infoView == null)
		{
			infoView = Instantiate(infoViewPrefab) as PlayerInformationWindow;
			avaterObjct = CreatePlayerData(_data);
			
			Player _player = avaterObjct.gameObject.GetComponent<Player>();
			if (_player != null)
			{
				_player.footballer_type = _data.footballer_type;
				_player.id = _data.footballer_id;
			}
			UserData user = GameStateManager.UserData.Value;
			bool ungiftable = false;
			if (_data.user_id != user.id)
			{
				ungiftable = true;
			}
			infoView.UpdateTheInformation(avaterObjct.gameObject, ungiftable, CallbackCloseWindow, _result==0);
			GameStateManager.DeactivateChildren(panelManager.gameObject, false);
			panelManager.gameObject.SetActiveRecursively(false);
		}
	}

	private void CallbackCloseWindow ( int _result )
	{
		// Destroys the avatar before input is unlocked, so a new window never finds an old avatar
		// still in place.
		Destroy(avaterObjct.gameObject);
		avaterObjct = null;
		
		isPushButton = false;
		// Activating the manager recursively turns every child on, including buttons that should
		// be hidden, so the panel is redrawn below to restore the right button states.
		panelManager.gameObject.SetActiveRecursively(true);
		panelManager.BringIn((int)currentPanelType);
		
		// 確認パネルの場合はやり直し
		if(currentPanelType == PANEL_TYPE.PANEL_CONFIRM)
		{
			gotoConfirm();
		}
		else
		{
			SetUpPlayerSelect();
		}

	}
	
	#endregion

	/// <summary>
	/// Uniform and body textures follow the position: goalkeepers use the keeper set and all others
	/// the field set. Returns null when the data or the user is missing. The scale, rotation and
	/// position place the avatar for the info window.
	/// </summary>
	private PlayerAvatar.AvatarController CreatePlayerData(OwnedFootballerData _data)
	{
		PlayerAvatar.AvatarController avatar = null;
		if(_data != null)
		{
			UserData pUserData = GameStateManager.UserData.Value;
			if(pUserData != null)
			{
				UniformAvatarInfomation uniform = null;
				Texture[] bodys = null;

				if(_data.commonData.position_id != FootballerPositionType.GK) {
					uniform = pUserData.field_uniform;
					bodys = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				} else {
					uniform = pUserData.keeper_uniform;
					bodys = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}				
				avatar = CreatePlayerAvatar(1, _data, uniform,bodys);
				avatar.name = _data.commonData.name;
				avatar.gameObject.transform.localScale = new Vector3(75f, 75f, 75f);
				avatar.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0,200,0));
				avatar.PlayAnimation(PlayerAvatar.AnimationId.C_Select, PlayMode.StopSameLayer);
				avatar.gameObject.transform.localPosition = new Vector3(0,-45,600);
			}
		}
		return avatar;
	}

	/// <summary>
	/// Recurses into every child, so the whole avatar hierarchy ends up on the named layer.
	/// </summary>
	private void ChangeTargetLayer(Transform target, string layerName)
	{
		target.gameObject.layer = LayerMask.NameToLayer(layerName);
		
		foreach (Transform children in target)
		{
			children.gameObject.layer = LayerMask.NameToLayer(layerName);
			ChangeTargetLayer( children , layerName);
		}
	}
	
	/// <summary>
	/// Appearance comes from the Pc master's person or the barcode appearance. The shirt number is
	/// set only for _no below 12, and callers pass 1. Tag, layer and component follow the position,
	/// so goalkeepers get GoalKeeper and all others FieldPlayer.
	/// </summary>
	private PlayerAvatar.AvatarController CreatePlayerAvatar(int _no, OwnedFootballerData pData, UniformAvatarInfomation playerUniform, Texture[] _bodyTextures)
	{
		PlayerAvatarInfomation avatarInfo = new PlayerAvatarInfomation();
		PlayerAvatar.AvatarInfomation info = new PlayerAvatar.AvatarInfomation();
		PlayerAvatar.AvatarController avatar = null;

		if(pData.footballer_type == OwnedFootballerType.Pc)
		{
			PcFootballerData pcData = pData.pcData;
			avatarInfo.person = pcData.person;
		}
		else
		{
			BarcodeFootballerData barcodeData = pData.barcodeData;
			avatarInfo.person = barcodeData.appearance;
		}
		avatarInfo.uniform = playerUniform;
		if(_no < 12) avatarInfo.number = _no;

		info.SetInfomation(avatarInfo, _bodyTextures);

		avatar = PlayerAvatar.AvatarController.Create(info);
		
		if(avatar == null)
			return null;

		if(pData.commonData.position_id == FootballerPositionType.GK) {

			avatar.gameObject.tag = "Goal Keeper";
			ChangeTargetLayer(avatar.gameObject.transform, "Goal Keeper");
			GoalKeeper goalKeeper = avatar.gameObject.AddComponent<GoalKeeper>();

			// StartCoroutine runs the coroutine body up to its first yield at once, and the
			// parameter coroutines yield only at the end, so all stats are set before
			// StartCoroutine returns.
			StartCoroutine(GetGoalKeeperPrameter(goalKeeper,pData));
			goalKeeper.positionID = _no;
			goalKeeper.NumberInTheClub = pData.id;
		}
		else
		{
			avatar.gameObject.tag = "Field Player";
			ChangeTargetLayer(avatar.gameObject.transform, "Field Player");
			FieldPlayer player = avatar.gameObject.AddComponent<FieldPlayer>();
			StartCoroutine(GetFieldPlayerPrameter(player, pData));

            player.NumberInTheClub = pData.id;
            player.formationID = GameStateManager.TeamData.Value.formation_id - 1;
            player.isNoGame = true;
            // Stays 12 unless the player's id is found in the team's fieldPlayers, in which case
            // it becomes that index.
            player.positionID = 12;

            if (GameStateManager.TeamData.Value != null)
            {
                long[] infields = GameStateManager.TeamData.Value.fieldPlayers;
                if (infields != null)
                {
                    for (int i = 0; i < infields.Length; i++)
                    {
                        if(pData.id == infields[i])
                        {
                            player.positionID = i;
                            break;
                        }
                    }
                }
            }
		}
		return avatar;
	}
	
	/**
	 * フィールドプレイヤーパラメータ取得
	 * player:コールバック元のインスタンス
	 * playerDate:プレイヤー情報
	 */
	private IEnumerator GetFieldPlayerPrameter(FieldPlayer player,OwnedFootballerData playerData)
    {
        player.Name = playerData.commonData.name;
		player.PlayingYear = playerData.commonData.playing_year;
        player.NumberInTheClub = playerData.id;
		player.positionCategory = (int)playerData.commonData.position_id;
		player.MaxLevel = playerData.levelMax;

		UserData user = GameStateManager.UserData.Value;

		if (user.id == playerData.user_id) {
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
			
			player.AllocatablePt = playerData.bonus_point;
			player.CurrentLevel = playerData.level;
			player.NeededEXP = playerData.levelData.experience;
			player.CurrentEXP = playerData.level_experience;
		}
		else
		{
			player.ShotPower = playerData.commonData.kick;
			player.Header = playerData.commonData.heading;
			player.Agility = playerData.commonData.finish;
			player.Assist = playerData.commonData.assist;
			player.Control = playerData.commonData.control;
			player.Defense = playerData.commonData.defense;
			player.Tactics = playerData.commonData.strategy;
			player.Speed = playerData.commonData.speed;
			player.Toughness = playerData.commonData.toughness;
			player.Stamina = playerData.commonData.stamina;
			
			player.CurrentLevel = 1;
			player.NeededEXP = 10;
			player.CurrentEXP = 0;
			player.AllocatablePt = 0;
		}
		
		CopySkillData(0, player, playerData.skill_id1);
		CopySkillData(1, player, playerData.skill_id2);
		CopySkillData(2, player, playerData.skill_id3);
		
		RarityData rarity = RarityDataManager.Get(playerData.commonData.rarity_id);
		player.rarityCount = rarity.id;
		
		player.nationalityID = playerData.commonData.nationality_id;
		
		yield return true;
	}

	/**
	 * ゴールキーパーパラメータ取得
	 * player:コールバック元のインスタンス
	 * playerDate:プレイヤー情報
	 */
	private IEnumerator GetGoalKeeperPrameter(GoalKeeper goalKeeper,OwnedFootballerData keeperData)
    {
        goalKeeper.Name = keeperData.commonData.name;
		goalKeeper.PlayingYear = keeperData.commonData.playing_year;
        goalKeeper.NumberInTheClub = keeperData.id;
		goalKeeper.positionCategory = 4;
		goalKeeper.MaxLevel = keeperData.levelMax;

		UserData user = GameStateManager.UserData.Value;

		if (user.id == keeperData.user_id) {
			goalKeeper.Jump = keeperData.dynamicData.jump;
			goalKeeper.Defense = keeperData.dynamicData.defense;
			goalKeeper.Saving = keeperData.dynamicData.saving;
			goalKeeper.Toughness = keeperData.dynamicData.toughness;
			goalKeeper.Stamina = keeperData.dynamicData.stamina;
			
			goalKeeper.AllocatablePt = keeperData.bonus_point;
			goalKeeper.CurrentLevel = keeperData.level;
			goalKeeper.NeededEXP = keeperData.levelData.experience;
			goalKeeper.CurrentEXP = keeperData.level_experience;
		}
		else
		{
			goalKeeper.Jump = keeperData.commonData.jump;
			goalKeeper.Defense = keeperData.commonData.defense;
			goalKeeper.Saving = keeperData.commonData.saving;
			goalKeeper.Toughness = keeperData.commonData.toughness;
			goalKeeper.Stamina = keeperData.commonData.stamina;
			
			goalKeeper.AllocatablePt = 0;
			goalKeeper.CurrentLevel = 1;
			goalKeeper.NeededEXP = 10;
			goalKeeper.CurrentEXP = 0;
		}
		
		CopySkillData(0, goalKeeper, keeperData.skill_id1);
		CopySkillData(1, goalKeeper, keeperData.skill_id2);
		CopySkillData(2, goalKeeper, keeperData.skill_id3);
		
		RarityData rarity = RarityDataManager.Get(keeperData.commonData.rarity_id);
		goalKeeper.rarityCount = rarity.id;
		
		goalKeeper.nationalityID = keeperData.commonData.nationality_id;
		
		yield return true;
	}

	/**
	 * スキルパラメータ設定
	 */
	private void CopySkillData(int i, Player player, int skillID)
	{
		// A skill id of 0 or less means an empty slot and leaves that row unchanged. Otherwise
		// column 0 gets the skill id and column 1 the skill level.
		if(skillID <= 0) return;

		SkillData skillData = SkillDataManager.Get(skillID);
		player.ownedSkill[i, 0] = skillData.skill_id;
		player.ownedSkill[i, 1] = skillData.level;
	}

	/**
	 * トレード説明ボタンクリック.
	 */
	public void OnClickCalcTrade()
	{
		if(isPushButton) return;
		if(newsView.IsOpen()) return;

		// The production URL is used unless the test-server flag is set; then the stage flag
		// chooses between staging and development.
		string URL = TRADE_URL;
		// 開発用のURLレコードを見る
		if (NetworkDefine.IS_TEST_SERVER)
		{
			if (NetworkDefine.IS_STAGE_SERVER)
			{
				URL = TRADE_URL_STA;
			}
			else
			{
				URL = TRADE_URL_DEV;
			}
		}
		newsView.Open(URL);
	}

	/**
	 * 選手の合計金額.
	 */
	public int GetPlayerTotalCost(TradeData data)
	{
		// Adds send_cost for each owned and inbox player, looked up by footballer type and rarity.
		// Rows with no cost data are skipped and items cost nothing. For example, players costing
		// 100 and 50 plus an inbox player costing 30 give 180.
		int cost = 0;
		
		List<OwnedFootballerData> footBallerList = data.FootBallerDatas;
		if((footBallerList != null) && (footBallerList.Count > 0))
		{
			foreach (OwnedFootballerData footBaller in footBallerList)
			{
				// 移籍金データ取得
				FootballersPresentCostData fpcData = FootballersPresentCostDataManager.Get((int)footBaller.footballer_type, footBaller.commonData.rarity_id);
				// この読み出しに失敗するケースがあったので回避
				if (fpcData == null)
				{
					continue;
				}
				// 選手の値段を読み込み
				cost += fpcData.send_cost;
			}
		}
		
		List<TradeInboxPlayerData> inboxPlayerList = data.InboxPlayerDatas;
		if((inboxPlayerList != null) && (inboxPlayerList.Count > 0))
		{
			foreach (TradeInboxPlayerData inboxPlayer in inboxPlayerList)
			{
				int rarityId = 1;  // インボックスにいるのがマスコットの時はレアリティはゴールドでOKなのだ
				if (inboxPlayer.footballer_type == OwnedFootballerType.Pc)
				{
					// Pc inbox players take their rarity from master data, while other types keep
					// the rarity of 1 set above.
					PcFootballerData pcdata = PcFootballerDataManager.Get(inboxPlayer.footballer_id);
					rarityId = pcdata.rarity_id;
				}
				// 移籍金データ取得
				FootballersPresentCostData fpcData = FootballersPresentCostDataManager.Get((int)inboxPlayer.footballer_type, rarityId);
				// この読み出しに失敗するケースがあったので回避
				if (fpcData == null)
				{
					continue;
				}
				// インボックス選手の値段を読み込み
				cost += fpcData.send_cost;
			}
		}
		return cost;
	}
	
	/**
	 * ダイアログ表示.
	 */
	public void ShowDialogMessage(string str)
	{
		// ダイアログを表示.
		DialogManager.Instance.CallAppliDialog(str, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate (Dialog dialog, int result) {
			gotoTradeFriend();
		});
	}
	
	/**
	 * OKボタン押下.
	 */
	public void OnClickConfirmOk()
    {
        if (isPushButton)
            return;
        if (newsView.IsOpen())
            return;
		// Set before any dialog opens. Each No answer clears it; a Yes keeps it set until the
		// network callback clears it.
		isPushButton = true;

        string target_club_name = string.Empty;
        if (target_UserData != null)
        {
            target_club_name = target_UserData.club_name;
        }
        switch (currentConfirmType)
		{
		case CONFIRM_TYPE.REQUEST:
            {
                string str = "C_TRADE_REQUEST_CONFIRM_MESSAGE";
                string show = "C_TRADE_REQUEST_SUCCESS_MESSAGE";
                str = string.Format(TextDataManager.Change(str));
                show = string.Format(TextDataManager.Change(show), target_club_name);
                // ダイアログを表示.
                DialogManager.Instance.CallAppliDialog(str, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog dialog, int result)
                {
                    if (result == (int)Dialog.Result.YES)
                    {
                        // The success text is stored now because it is shown only in the network
                        // callback, after the request completes.
                        ShowDialogStr = show;
                        SendRequestTrade();
                    }
                    else
                    {
                        isPushButton = false;
                    }
                });
            }
			break;
		case CONFIRM_TYPE.REQUEST_CHECK:
            {
                string str = "C_TRADE_CANCEL_CONFIRM_MESSAGE";
                string show = "C_TRADE_REQUEST_CANCEL_MESSAGE";
                str = string.Format(TextDataManager.Change(str));
                show = string.Format(TextDataManager.Change(show), target_club_name);
                // ダイアログを表示.
                DialogManager.Instance.CallAppliDialog(str, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog dialog, int result)
                {
                    if (result == (int)Dialog.Result.YES)
                    {
                        ShowDialogStr = show;
                        SendCancelTrade();
                    }
                    else
                    {
                        isPushButton = false;
                    }
                });
            }
			break;
		case CONFIRM_TYPE.REPLY:
			// A reply starts by fetching the user's own tradeable players toward the partner;
			// GotoPlayerSelectList's callback clears isPushButton.
			GotoPlayerSelectList(target_user_id);
			break;
		case CONFIRM_TYPE.REPLY_STANBY:
            {
                string str = "C_TRADE_REPLY_CONFIRM_MESSAGE";
                string show = "C_TRADE_REPLY_POPUP_MESSAGE";
                str = string.Format(TextDataManager.Change(str));
                show = string.Format(TextDataManager.Change(show), target_club_name);
                // ダイアログを表示.
                DialogManager.Instance.CallAppliDialog(str, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog dialog, int result)
                {
                    if (result == (int)Dialog.Result.YES)
                    {
                        ShowDialogStr = show;
                        // Both REPLY_STANBY and DECI send an accept, while REQUEST_CHECK and
                        // REPLY_CHECK send a cancel.
                        SendAcceptTrade();
                    }
                    else
                    {
                        isPushButton = false;
                    }
                });
            }
			break;
		case CONFIRM_TYPE.REPLY_CHECK:
            {
                string str = "C_TRADE_CANCEL_CONFIRM_MESSAGE";
                string show = "C_TRADE_TO_STOP_POPUP_MESSAGE";
                str = string.Format(TextDataManager.Change(str));
                show = string.Format(TextDataManager.Change(show), target_club_name);
                // ダイアログを表示.
                DialogManager.Instance.CallAppliDialog(str, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog dialog, int result)
                {
                    if (result == (int)Dialog.Result.YES)
                    {
                        ShowDialogStr = show;
                        SendCancelTrade();
                    }
                    else
                    {
                        isPushButton = false;
                    }
                });
            }
			break;
		case CONFIRM_TYPE.DECI:
            {
                string str = "C_TRADE_CONFIRM_MESSAGE";
                string show = "C_TRADE_COMPLETE_MESSAGE";
                str = string.Format(TextDataManager.Change(str));
                show = string.Format(TextDataManager.Change(show), target_club_name);
                // ダイアログを表示.
                DialogManager.Instance.CallAppliDialog(str, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog dialog, int result)
                {
                    if (result == (int)Dialog.Result.YES)
                    {
                        ShowDialogStr = show;
                        SendAcceptTrade();
                    }
                    else
                    {
                        isPushButton = false;
                    }
                });
            }
			break;
		}
	}
	
	/**
	 * キャンセルボタン押下.
	 */
	public void OnClickConfirmCancel()
	{
		if(isPushButton) return;
		if(newsView.IsOpen()) return;

		isPushButton = true;

		string target_club_name = "";
		if(target_UserData != null)
		{
			target_club_name = target_UserData.club_name;
		}

		switch(currentConfirmType)
		{
		// Only reply and DECI states cancel on the server. All other states just clear the item
		// rows and go back to the friend list without a request.
		case CONFIRM_TYPE.REPLY:
		case CONFIRM_TYPE.REPLY_STANBY:
		case CONFIRM_TYPE.DECI:
            {
                string str = "C_TRADE_CANCEL_CONFIRM_MESSAGE";
                string show = "C_TRADE_TO_STOP_POPUP_MESSAGE";
                str = string.Format(TextDataManager.Change(str));
                show = string.Format(TextDataManager.Change(show), target_club_name);
                // ダイアログを表示.
                DialogManager.Instance.CallAppliDialog(str, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog dialog, int result)
                {
                    if (result == (int)Dialog.Result.YES)
                    {
                        // 送信項目を消しておく
                        List<TradeItemListData> newDatas = new List<TradeItemListData>();
                        newDatas.Clear();
                        var scrollItem = itemList.GetComponent<TradeItemListGenerator>();
                        // An empty array clears the item rows, so counts typed earlier aren't sent
                        // by a later trade.
                        scrollItem.SetList(newDatas.ToArray());
                        ShowDialogStr = show;
                        SendCancelTrade();
                    }
                    else
                    {
                        isPushButton = false;
                    }
                });
            }
			break;
		default:
			{
				// 送信項目を消しておく
				List<TradeItemListData> newDatas = new List<TradeItemListData>();
				newDatas.Clear();
				var scrollItem = itemList.GetComponent<TradeItemListGenerator>();
				scrollItem.SetList(newDatas.ToArray());
				gotoTradeFriend();
			}
			break;
		}
	}
	
	private void ReturnPlayerSelect()
	{
		// The (0, null, 0) call takes the recount path of CallbackPlayerListShortCut, so buttons
		// are refreshed even when the panel was already shown.
		ChangePanel(PANEL_TYPE.PANEL_PLAYER);
		CallbackPlayerListShortCut(0, null, 0);
	}

	/**
	 * インボックス選手選択に戻る.
	 */
	private void ReturnInboxPlayerSelect()
	{
		// Ranks are recounted before the selector shows, so its state follows the current
		// owned-player checks. An existing selector is reshown; otherwise a new one is built.
		SetupTradeRate();
		if(inboxPlayerSelector != null)
		{
			inboxPlayerSelector.gameObject.SetActiveRecursively(true);
			inboxPlayerSelector.UpdateDecideButtonStatus();
		}
		else
		{
			CreateInboxPlayerSelector();
		}
		GameStateManager.DeactivateChildren(panelManager.gameObject, false);
		panelManager.gameObject.SetActiveRecursively(false);
	}

	/**
	 * 戻るボタン押下.
	 */
	private void onClickExit()
	{
		if(isPushButton) return;
		if(newsView.IsOpen()) return;
		
		// Back navigation depends on state and panel. NON from items goes back to the inbox
		// selector if one exists, otherwise to player selection, and from any other panel to the
		// friend list. REQUEST and REPLY_STANBY undo OnClickItemDecide and return to the item
		// panel. REPLY goes from confirm to friends, from items to the selector or players, and
		// from players back to confirm.
		switch(currentConfirmType)
		{
		case CONFIRM_TYPE.NON:
			if (currentPanelType == PANEL_TYPE.PANEL_ITEM) {
				if (IsActiveInboxPlayerSelectorInstance()) {
					ReturnInboxPlayerSelect();
				} else {
					ReturnPlayerSelect();
				}
			} else {
				gotoTradeFriend();
			}
			break;
		case CONFIRM_TYPE.REQUEST:
		case CONFIRM_TYPE.REPLY_STANBY:
			// Restores the state that OnClickItemDecide left: REQUEST goes back to NON and
			// REPLY_STANBY back to REPLY.
			currentConfirmType = (currentConfirmType == CONFIRM_TYPE.REQUEST ? CONFIRM_TYPE.NON : CONFIRM_TYPE.REPLY);
			ChangePanel(PANEL_TYPE.PANEL_ITEM);
			break;
		case CONFIRM_TYPE.REPLY:
			if (currentPanelType == PANEL_TYPE.PANEL_CONFIRM)
			{
				gotoTradeFriend();
			}
			else if (currentPanelType == PANEL_TYPE.PANEL_ITEM)
			{
				if (IsActiveInboxPlayerSelectorInstance()) {
					ReturnInboxPlayerSelect();
				} else {
					ReturnPlayerSelect();
				}
			}
			else
			{
				gotoConfirm();
			}
			break;
		default:
			gotoTradeFriend();
			break;
		}
	}
	
	/**
	 * チェック状態表示初期化
	 */
	private void onClickCheckReset()
	{
		// Checkbox states are reset, but counts and buttons are left until the next
		// SetUpPlayerSelect.
		if(isPushButton) return;
		if(newsView.IsOpen()) return;
		
		ResetCheckBox();
	}
	
	private void CreateInboxPlayerSelector()
	{
		// 選手もアイテムも0だったらそれは無理だよねっていう
		int minNum = ((selectFootBallerDataList.Count > 0) ? 0 : 1);
		int maxNum = PLAYER_SELECT_MAX - selectFootBallerDataList.Count;

		inboxPlayerSelector = Instantiate(inboxPlayerSelectorPrefab) as InboxPlayerSelector;
		// The selector is built with the current limits fixed, so it has to be recreated whenever
		// the owned-player selection changes.
		inboxPlayerSelector.SetPlayerSelectMinMax(minNum, maxNum);
		inboxPlayerSelector.SetCloseCallback(CallbackInboxPlayerSelector);
		inboxPlayerSelector.SetEnableInformationButton(true);
		inboxPlayerSelector.SetSelectTradePlayer(true);
		inboxPlayerSelector.SetTradeScene(this);
		inboxPlayerSelector.SetInformationButtonCallback(ShowInboxPlayerInformation);
	}
	
	private void DestroyInboxPlayerSelector()
	{
		if(inboxPlayerSelector == null)
		{
			return;
		}
		Destroy(inboxPlayerSelector.gameObject);
		inboxPlayerSelector = null;
	}

	/**
	 * インボックス選手選択.
	 */
	private void onClickInboxSelect()
	{
		if(isPushButton) return;
		if(newsView.IsOpen()) return;
		
		// Fails only when more rows are checked than PLAYER_SELECT_MAX; in that case no selector
		// is shown.
		bool result = CreateSelectedFootBallerList();
		if (!result)
		{
			return;
		}

		// セレクタは一旦破壊して作り起す。1人枠が空いたかもしれないし。
		DestroyInboxPlayerSelector();
		CreateInboxPlayerSelector();

		GameStateManager.DeactivateChildren(panelManager.gameObject, false);
		panelManager.gameObject.SetActiveRecursively(false);
	}
	
	private void CallbackInboxPlayerSelector(List<MessageGetUserBoxItems.InBoxItemData> players)
	{
		// ボタンがなにか押されたのでとりあえずセレクタは消す
		if (players != null)
		{
			// A confirmed choice only hides the selector so going back can reshow it; a null list
			// means cancel and destroys it.
			inboxPlayerSelector.gameObject.SetActiveRecursively(false);
		}
		else
		{
			DestroyInboxPlayerSelector();
		}

		// The panel manager is shown again before the result is handled, because both branches
		// below move to a panel.
		panelManager.gameObject.SetActiveRecursively(true);

		if (players != null)
		{
			// Replaced, not merged, so reopening the selector never doubles the list.
			selectInboxPlayerDataList.Clear();

			// 選んだ選手を登録
			TradeInboxPlayerData newData;
			foreach (MessageGetUserBoxItems.InBoxItemData player in players)
			{
				newData = new TradeInboxPlayerData();
				newData.user_box_id = player.id;
				newData.name = player.name;
				// The server's target_type is one higher than the enum value, so target_type 2
				// becomes (OwnedFootballerType)1.
				newData.footballer_type = (OwnedFootballerType)(player.target_type - 1);
				newData.footballer_id = player.target_id;

				selectInboxPlayerDataList.Add(newData);
			}

			// id順にソートしておく(ModelSendendingによってはソーシャルの順番と変わってるから)
			selectInboxPlayerDataList.Sort(InboxIdSort);

			// 確定してアイテムリストを作る.
			SetupItemList();
			ChangePanel(TradeScene.PANEL_TYPE.PANEL_ITEM);
		}
		else
		{
			ReturnPlayerSelect();
		}
	}

	private PlayerAvatar.AvatarController CreateInboxPlayerData(int footballerId)
	{
		// Works only for Pc players from master data. It returns null for id 0, a missing master
		// record or a missing user.
		if (footballerId == 0) return null;

		PcFootballerData pcData = PcFootballerDataManager.Get(footballerId);
		if (pcData == null) return null;

		UserData pUserData = GameStateManager.UserData.Value;
		if(pUserData == null) return null;

		UniformAvatarInfomation uniform = null;
		Texture[] bodys = null;

		if(pcData.position_id != FootballerPositionType.GK) {
			uniform = pUserData.field_uniform;
			bodys = GameStateManager.Instance.GetFeildPlayerBodyTexture();
		} else {
			uniform = pUserData.keeper_uniform;
			bodys = GameStateManager.Instance.GetGoalKeeperBodyTexture();
		}
		PlayerAvatar.AvatarController avatar = CreateInboxPlayerAvatar(pcData, uniform, bodys);
		avatar.name = pcData.name;
		avatar.gameObject.transform.localScale = new Vector3(75f, 75f, 75f);
		avatar.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0,200,0));
		avatar.gameObject.transform.localPosition = new Vector3(0,-45,600);
		avatar.PlayAnimation(PlayerAvatar.AnimationId.C_Select, PlayMode.StopSameLayer);
		
		return avatar;
	}
	
	/// <summary>
	/// Like CreatePlayerAvatar but built from master data alone, so no shirt number is set and no
	/// team position is looked up.
	/// </summary>
	private PlayerAvatar.AvatarController CreateInboxPlayerAvatar(PcFootballerData pcData, UniformAvatarInfomation playerUniform, Texture[] _bodyTextures)
	{
		PlayerAvatarInfomation avatarInfo = new PlayerAvatarInfomation();
		
		avatarInfo.person = pcData.person;
		avatarInfo.uniform = playerUniform;
		
		PlayerAvatar.AvatarInfomation info = new PlayerAvatar.AvatarInfomation();
		info.SetInfomation(avatarInfo, _bodyTextures);
		
		PlayerAvatar.AvatarController avatar = PlayerAvatar.AvatarController.Create(info);
		
		if(avatar == null)
			return null;
		
		if(pcData.position_id == FootballerPositionType.GK)
		{
			avatar.gameObject.tag = "Goal Keeper";
			ChangeTargetLayer(avatar.gameObject.transform, "Goal Keeper");
			GoalKeeper goalKeeper = avatar.gameObject.AddComponent<GoalKeeper>();
			
			StartCoroutine(GetInboxGoalKeeperPrameter(goalKeeper,pcData));
		}
		else
		{
			avatar.gameObject.tag = "Field Player";
			ChangeTargetLayer(avatar.gameObject.transform, "Field Player");
			FieldPlayer player = avatar.gameObject.AddComponent<FieldPlayer>();
			StartCoroutine(GetFieldPlayerPrameter(player, pcData));

            player.isNoGame = true;
            player.positionID = 12;
		}
		return avatar;
	}
	
	/// <summary>
	/// Inbox keepers aren't owned yet, so they always show base stats at level 1, with the level
	/// cap taken from LevelMax indexed by rarity.
	/// </summary>
	private IEnumerator GetInboxGoalKeeperPrameter(GoalKeeper goalKeeper,PcFootballerData pcData)
    {
        goalKeeper.id = pcData.id;
        goalKeeper.Name = pcData.name;
		goalKeeper.PlayingYear = pcData.playing_year;
		goalKeeper.positionCategory = 4;
		goalKeeper.MaxLevel =  FootballerLevelDataManager.Instance.LevelMax[pcData.rarity_id];
		goalKeeper.Jump = pcData.jump;
		goalKeeper.Defense = pcData.defense;
		goalKeeper.Saving = pcData.saving;
		goalKeeper.Toughness = pcData.toughness;
		goalKeeper.Stamina = pcData.stamina;
		
		goalKeeper.AllocatablePt = 0;
		goalKeeper.CurrentLevel = 1;
		goalKeeper.NeededEXP = 10;
		goalKeeper.CurrentEXP = 0;

		CopySkillData(0, goalKeeper, pcData.skill_id1);
		CopySkillData(1, goalKeeper, pcData.skill_id2);
		CopySkillData(2, goalKeeper, pcData.skill_id3);
		
		RarityData rarity = RarityDataManager.Get(pcData.rarity_id);
		goalKeeper.rarityCount = rarity.id;
		
		goalKeeper.nationalityID = pcData.nationality_id;
		
		yield return true;
	}
	
	/// <summary>
	/// Overload for master data, chosen when the second argument is a PcFootballerData. It always
	/// shows base stats at level 1.
	/// </summary>
	private IEnumerator GetFieldPlayerPrameter(FieldPlayer player,PcFootballerData pcData)
    {
        player.id = pcData.id;
        player.Name = pcData.name;
		player.PlayingYear = pcData.playing_year;
		player.positionCategory = (int)pcData.position_id;
		player.MaxLevel =  FootballerLevelDataManager.Instance.LevelMax[pcData.rarity_id];
		
		player.ShotPower = pcData.kick;
		player.Header = pcData.heading;
		player.Agility = pcData.finish;
		player.Assist = pcData.assist;
		player.Control = pcData.control;
		player.Defense = pcData.defense;
		player.Tactics = pcData.strategy;
		player.Speed = pcData.speed;
		player.Toughness = pcData.toughness;
		player.Stamina = pcData.stamina;
		
		player.CurrentLevel = 1;
		player.NeededEXP = 10;
		player.CurrentEXP = 0;
		player.AllocatablePt = 0;

		CopySkillData(0, player, pcData.skill_id1);
		CopySkillData(1, player, pcData.skill_id2);
		CopySkillData(2, player, pcData.skill_id3);
		
		RarityData rarity = RarityDataManager.Get(pcData.rarity_id);
		player.rarityCount = rarity.id;
		
		player.nationalityID = pcData.nationality_id;
		
		yield return true;
	}
	
	/// <summary>
	/// The window object is reused, but a new avatar is built for every call. The panel manager and
	/// any selector are hidden while it shows.
	/// </summary>
	private void ShowInboxPlayerInformation(int footballerId, bool isUngiftable)
	{
		if(infoView == null)
		{
			infoView = Instantiate(infoViewPrefab) as PlayerInformationWindow;
		}
		avaterObjct = CreateInboxPlayerData(footballerId);
		infoView.UpdateTheInformation(avaterObjct.gameObject, true, CallbackCloseInboxPlayerInformation, isUngiftable);
		GameStateManager.DeactivateChildren(panelManager.gameObject, false);
		panelManager.gameObject.SetActiveRecursively(false);
		if(inboxPlayerSelector != null)
		{
			GameStateManager.DeactivateChildren(inboxPlayerSelector.gameObject, false);
			inboxPlayerSelector.gameObject.SetActiveRecursively(false);
		}
	}
	
	private void CallbackCloseInboxPlayerInformation ( int _result )
	{
		Destroy(avaterObjct.gameObject);
		avaterObjct = null;

		// On the confirm panel only the panel is restored. Elsewhere the inbox selector comes
		// back, and is recreated if it was destroyed.
		if(currentPanelType == PANEL_TYPE.PANEL_CONFIRM)
		{
			panelManager.gameObject.SetActiveRecursively(true);
			panelManager.BringIn((int)currentPanelType);
		}
		else
		{
			ReturnInboxPlayerSelect();
		}
	}

	/// <summary>
	/// Sorts by user_box_id from highest to lowest: for ids 5 and 9 it returns 4, so 9 comes first.
	/// </summary>
	private int InboxIdSort(TradeInboxPlayerData a, TradeInboxPlayerData b)
	{
		return b.user_box_id - a.user_box_id;
	}

	/**
	 * 選択された選手リストを作る.
	 */
	private bool CreateSelectedFootBallerList()
	{
		// 送信人数は0でも良いが、その人選に意味があるのでOKとする
		int footBallerNum = GetCheckBoxDoneNum();
		
		// 送信人数超過のチェック
		if(footBallerNum > PLAYER_SELECT_MAX)
		{
			return false;
		}
		
		// Cleared before refilling so repeated calls never duplicate players; every DONE row's
		// data is added in row order.
		selectFootBallerDataList.Clear();
		
		for(int i = 0;i < playerList.Count;i++)
		{
			TradePlayerListPanel target = playerList.GetItem(i).gameObject.GetComponent<TradePlayerListPanel>();
			if(target == null)
			{
				continue;
			}
			if(target.currentCheckType == TradePlayerListPanel.CHECK_TYPE.DONE)
			{
				selectFootBallerDataList.Add(target.data);
			}
		}
		return true;
	}
	
	/**
	 * 確定ボタンを押した時.
	 */
	private void onClickPlayerDeci()
	{
		if(isPushButton) return;
		if(newsView.IsOpen()) return;

		isPushButton = true;

		bool result = CreateSelectedFootBallerList();
		// NGだったときはエラーが出ているので処理を抜ける
		if (!result)
		{
			return;
		}

		// The direct decide path sends no inbox players, so any earlier inbox choice is dropped
		// here.
		selectInboxPlayerDataList.Clear();
		
		// 確定してアイテムリストを作る.
		SetupItemList();
		ChangePanel(TradeScene.PANEL_TYPE.PANEL_ITEM);

		isPushButton = false;
	}

	private bool IsActiveInboxPlayerSelectorInstance()
	{
		// True whether the selector is hidden or shown; only a destroyed selector gives false.
		return inboxPlayerSelector != null;
	}

	/**
	 * アイテム[トレードアイテムリストを作る.
	 */
	private void SetupItemList()
	{
		// One row per trade item content, showing the held count from HaveItemStack and a send
		// count that starts at 0.
		List<TradeItemListData> itemDataList = new List<TradeItemListData>();
		foreach (TradeItemContentData DataTradeItem in  DataBase.TradeItemContentDataManager.AllData) {
			int rateNum = GameStateManager.HaveItemStack(DataTradeItem.item_id);
			int sendingNum = 0;
			TradeItemListData tilData = new TradeItemListData(DataTradeItem, rateNum , sendingNum);
			itemDataList.Add(tilData);
	    }
		
		TradeItemListGenerator generator = itemList.GetComponent<TradeItemListGenerator>();
		generator.SetList(itemDataList.ToArray());
	}	
	
	/**
	 * アイテム決定ボタン押下.
	 */
	private void OnClickItemDecide()
	{
		if(isPushButton) return;
		if(newsView.IsOpen()) return;

		isPushButton = true;
		
		// On invalid input the warning dialog clears isPushButton when it is closed.
		bool rv = CheckItemListText();
		if (!rv) {
			return;
		}
		
		// 送受するアイテムを付加.
		List<TradeItemData> itemDatas = new List<TradeItemData>();
		GetTradeItemDatas(itemDatas);
		// Replaces the server-derived tradeData with the current selection, so the confirm panel
		// shows what is about to be sent.
		tradeData = new TradeData(selectFootBallerDataList,selectInboxPlayerDataList ,itemDatas);
		
		// 確定画面へ移動
		currentConfirmType = (currentConfirmType == CONFIRM_TYPE.REPLY ? CONFIRM_TYPE.REPLY_STANBY : CONFIRM_TYPE.REQUEST);
		gotoConfirm();
	}
	
	
	/** 
	 * エラー時ダイアログ表示処理
	 */
	public void ShowWarningDialog(StatusCode status, bool approval = false)
	{
		string message = "";
		string clubName = target_UserData.club_name;
		// Maps each known trade status to a text key formatted with the partner's club name. A
		// cancel seen while confirming a DECI uses the approval-failed text. Closing the dialog
		// goes back to the friend list.
		switch(status)
		{
		case StatusCode.TRADE_IS_ANOTHER_PROPOSE:
			message =  "C_TRADE_REQUEST_INTTRVENTION_POPUP_MASSAGE";
			break;
		case StatusCode.TRADE_IS_ALREADY_OPEN:
			message =  "C_TRADE_REQUEST_FAILED_POPUP_MASSAGE";
			break;
		case StatusCode.NOT_ENOUGH_GAME_POINT:
			message =  "C_TRADE_NOT_CLUBMONEY_POPUP_MESSAGE";
			break;
		case StatusCode.TRADE_IS_CANCELED_FROM_USER:
			message =  "C_TRADE_FROM_STOP_POPUP_MESSAGE";
			if (approval)
			{
				message =  "C_TRADE_FROM_APPROVAL_FAILED_POPUP_MESSAGE";
			}
			break;
		case StatusCode.TRADE_IS_ALREADY_COMPLETED:
			message =  "C_TRADE_FROM_REPLY_SUCCESS_POPUP_MESSAGE";
			break;
		case StatusCode.TRADE_IS_CANCELED_DEAD:
			message =  "C_TRADE_FROM_REPLY_FAILED_POPUP_MESSAGE";
			break;
		case StatusCode.TRADE_BETWEEN_SEGREGATED_DOMAINS:
			message =  "C_TRADE_REQUEST_BETWEEN_SEGREGATED_DOMAINS_POPUP_MESSAGE";
			break;
		case StatusCode.TRADE_BLACKLIST_USER_FROM:
			message =  "C_BLACK_LIST_TRADE_USER_FROM";
			break;
		case StatusCode.TRADE_BLACKLIST_USER_TO:
			message =  "C_BLACK_LIST_TRADE_USER_TO";
			break;
		}
		
		message = string.Format (TextDataManager.Change(message), clubName);
		
		// ダイアログを表示.
		DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result) {
			gotoTradeFriend();
		});
	}
	
	/** 
	 * トレード通知ダイアログ表示処理
	 */
	public void ShowInfoDialog(int state)
	{
		string message = "";
		string clubName = "";
		if(target_UserData != null)
		{
			clubName = target_UserData.club_name;
		}

		// The notification type is cast to MessageTradeNotify.TYPE. Closing the dialog calls
		// TradeNotifyComplete, which moves on to the next pending notification.
		switch((MessageTradeNotify.TYPE)state)
		{
		case MessageTradeNotify.TYPE.NOTIFY_TYPE_COMPLETE:
			message =  "C_TRADE_NOTIFY_SUCCESS_POPUP_MASSAGE";
			break;
		case MessageTradeNotify.TYPE.NOTIFY_TYPE_BACK_GAME_POINT:
			message =  "C_TRADE_NOTIFY_RETURN_POPUP_MASSAGE";
			break;
		case MessageTradeNotify.TYPE.NOTIFY_TYPE_REQUEST:
			message =  "C_TRADE_REQUEST_RECEPTION_MESSAGE";
			break;
		case MessageTradeNotify.TYPE.NOTIFY_TYPE_RESPONSE:
			message =  "C_TRADE_RECEPTION_POPUP_MESSAGE";
			break;
		case MessageTradeNotify.TYPE.NOTIFY_TYPE_CANCELED_DEAD:
		case MessageTradeNotify.TYPE.NOTIFY_TYPE_NOT_BACK_GAME_POINT:
			message =  "C_TRADE_FROM_STOP_POPUP_MESSAGE";
			break;
		}

		message = string.Format (TextDataManager.Change(message), clubName);
		
		// ダイアログを表示.
		DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate (Dialog dialog, int result) {
			TradeNotifyComplete();
		});
	}
	
	/**
	 * フレンド情報を取得.
	 */
	public void GetFriendList()
	{
		// With a live trade, the friend list is replaced by the trade partner alone, fetched by
		// id. Without one, friends are listed with their trade status.
		if(currentConfirmType != CONFIRM_TYPE.NON)
		{
			new MessageGetUser(CallGetTradeUserData, target_user_id).Send();
		}
		else
		{
			new MessageGetTradeStatusOfFriend(CallbackFriendList).Send();
		}
	}
	
	/**
	 * フレンドリストAPIのコールバック.
	 */
	private bool CallbackFriendList(Message message)
	{
		if (message.IsSuccess)
		{
			MessageGetTradeStatusOfFriend castMessage = (MessageGetTradeStatusOfFriend)message;
			// The list from the message replaces the old one outright.
			friendDataList = castMessage.Friends;
			SetUpFriendList();
		}
		else
		{
			return false;
		}
		
		return true;
	}

	private bool CallGetTradeUserData(Message message)
	{
		if(!message.IsSuccess) return false;

		MessageGetUser api = (MessageGetUser)message;
		target_UserData = api.UserData;

		List<TradeFriendData> newData = new List<TradeFriendData>();
		TradeFriendData.TradeStatus tradeStatus = new TradeFriendData.TradeStatus();
		// A one-entry status marked alive is built so the partner appears as a live trade row.
		tradeStatus.alive = 1;

		TradeFriendData newFriend = new TradeFriendData(target_UserData, tradeStatus, "");
		newData.Add(newFriend);
		
		friendDataList = newData;

		SetUpFriendList();
		return true;
	}
	
	/**
	 * フレンド取得完了.
	 */
	private void SetUpFriendList()
	{
		// Rows are built first, then the user's side is resolved into tradeData. The title is set
		// only for NON, REQUEST, REQUEST_CHECK and DECI; other states get an empty title.
		SetupFriendList();
		SetTradeData(tradeBasicData);


		string friendTitle = "";
        switch (currentConfirmType)
        {
            case CONFIRM_TYPE.NON:
            case CONFIRM_TYPE.REQUEST:
                friendTitle = TextDataManager.Change("C_TRADE_TEAM_SELECT");
                break;
            case CONFIRM_TYPE.REQUEST_CHECK:
            case CONFIRM_TYPE.DECI:
                friendTitle = TextDataManager.Change("C_TRADE_REQUEST_NOW_TEAM");
                break;
		}
		FriendTitleLabel.Text = friendTitle;

		// Notifications are handled only after the friend list is ready, so their dialogs show
		// over a filled list.
		TradeNotifyComplete();
	}
	
	/**
	 * トレード通知完了.
	 */
	public void TradeNotifyComplete ()
	{
		// Notifications are handled one at a time from the front of the list. The partner id is
		// whichever of the from and to ids isn't the current user's, parsed from its string. An
		// empty or missing list ends the loop through CallTradeNotifyComplete(null).
		if (NotifyList != null)
		{
			if (NotifyList.Count > 0)
			{ 
				int user_id = 0;
				UserData userData = GameStateManager.UserData.Value;
				if (userData.id == int.Parse(NotifyList[0].from_user_id ) ){
					user_id = int.Parse(NotifyList[0].to_user_id);
				}else{
					user_id = int.Parse(NotifyList[0].from_user_id );
				}
				
				new MessageGetUser(CallGetUser, user_id).Send();
			}
			else
			{
				CallTradeNotifyComplete(null);
			}
		}
		else
		{
			CallTradeNotifyComplete(null);
		}
	}
	
	/**
	 * ユーザー情報APIのコールバック.
	 */
	private bool CallGetUser(Message message)
	{
		if (!message.IsSuccess)
		{
			return false;
		}
		MessageGetUser castMessage = (MessageGetUser)message;
		// The partner's data is stored so ShowInfoDialog can name their club, and then the
		// notification is sent back by its id.
		target_UserData = castMessage.UserData;
		
		new MessageTradeNotify(CallTradeNotifyComplete,int.Parse(NotifyList[0].id)).Send();
		
		return true;
	}
	
	/**
	 * トレード通知APIのコールバック.
	 */
	private bool CallTradeNotifyComplete(Message message)
	{
		// A null message means no notification is left and nothing happens. Otherwise the front
		// notification is shown and removed, and once the list is empty the trade icon follows
		// trade_alive.
		if(message != null)
		{
			if (!message.IsSuccess)
			{
				return false;
			}
			
			ShowInfoDialog(NotifyList[0].type);
			NotifyList.RemoveAt(0);
			
			if(NotifyList.Count == 0)
			{
				if (trade_alive == NetworkDefine.BOOL_TRUE)
				{
					GameStateManager.SetTradeIcon(true);
				}
				else
				{
					GameStateManager.SetTradeIcon(false);
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Passed by ref so the field itself is replaced with an empty instance.
	/// </summary>
	private void InitializeTradeBasicData(ref TradeBasicData data)
	{
		data = new TradeBasicData(null, null, null);
	}

	private void InitializeTradeData(ref TradeData data)
	{
		data = new TradeData(null, null, null);
	}

	/**
	 * 初期化処理
	 */
	public void GetTradeInfo()
	{
		// All four sides are emptied first so a trade that ended no longer shows its players if
		// the server reports none.
		InitializeTradeBasicData(ref tradeBasicData);
		InitializeTradeBasicData(ref tradeBasicData2);
		InitializeTradeData(ref tradeData);
		InitializeTradeData(ref tradeData2);
		
		// トレード情報を取得
		new MessageTradeNotify(CallTradeNotify).Send();
	}
	
	/**
	 * トレード通知のコールバック.
	 */
	private bool CallTradeNotify(Message message)
	{
		if (!message.IsSuccess)
		{
			return false;
		}
		MessageTradeNotify castMessage = (MessageTradeNotify)message;
		// Stored for TradeNotifyComplete, which works through it from the front.
		NotifyList = castMessage.NotifyDataList;
		if (castMessage.IsTradeIcon())
		{
			GameStateManager.SetTradeIcon(true);
		}
		else
		{
			GameStateManager.SetTradeIcon(false);
		}
		// Any live trade sets the flag that CallTradeNotifyComplete later uses for the icon.
		if (castMessage.alive_cnt > 0)
		{
			trade_alive = NetworkDefine.BOOL_TRUE;
		}
		else
		{
			trade_alive = NetworkDefine.BOOL_FALSE;
		}
		// Reset so SendCancelTrade never uses an id from an earlier trade when the server reports
		// none.
		trade_id = 0;
		
		// トレード情報取得
		new MessageGetTrade(CallGetTradeInfo).Send();
		return true;
	}
	
	/**
	 * トレード情報取得APIのコールバック.
	 */
	private bool CallGetTradeInfo(Message message)
	{
		if (!message.IsSuccess)
		{
			return false;
		}
		MessageGetTrade castMessage = (MessageGetTrade)message;

		UserData user = GameStateManager.UserData.Value;
		if(user != null)
		{
			// The user's money and inbox count are refreshed from the same reply.
			if(castMessage.MyData != null)
			{
				user.game_point = castMessage.MyData.game_point;
				user.user_box_cnt = castMessage.MyData.user_box_cnt;

				// もっともデータは最新状態なので直接ここで取得値をセット.
				GameStateManager.SetInboxNum(user.user_box_cnt);
			}
		}

		MessageGetTrade.TradesData tradesData = castMessage.GetTradesDataAlive();
		if (tradesData != null)
		{
			trade_id = tradesData.id;
			UserData	userData = GameStateManager.UserData.Value;
			// One temporary list is reused for both sides; this works only because TradeBasicData
			// copies the ids.
			List<long> tempList = new List<long> () ;
			tempList.Clear();
			if (tradesData.from_user_footballer_id1 != null)
			{
				tempList.Add((long)tradesData.from_user_footballer_id1);
			}
			if (tradesData.from_user_footballer_id2 != null)
			{
				tempList.Add((long)tradesData.from_user_footballer_id2);
			}
			if (tradesData.from_user_footballer_id3 != null)
			{
				tempList.Add((long)tradesData.from_user_footballer_id3);
			}
			tradeBasicData = new TradeBasicData(tempList, castMessage.GetTradeInboxPlayerDataList(trade_id,true), castMessage.GetTradeItemDataList(trade_id,true));
			tempList.Clear();
			if (tradesData.to_user_footballer_id1 != null)
			{
				tempList.Add((long)tradesData.to_user_footballer_id1);
			}
			if (tradesData.to_user_footballer_id2 != null)
			{
				tempList.Add((long)tradesData.to_user_footballer_id2);
			}
			if (tradesData.to_user_footballer_id3 != null)
			{
				tempList.Add((long)tradesData.to_user_footballer_id3);
			}
			tradeBasicData2 = new TradeBasicData(tempList, castMessage.GetTradeInboxPlayerDataList(trade_id,false), castMessage.GetTradeItemDataList(trade_id,false));
			// When the partner proposed, the two sides are swapped so tradeBasicData always holds
			// the current user's side.
			bool userIsMe = false;

			// 自分がサーバに申請したかどうか
			if (userData.id == tradesData.from_user_id)
			{
				target_user_id = tradesData.to_user_id;
				userIsMe = true;
			}
			else
			{
				target_user_id = tradesData.from_user_id;
				TradeBasicData temp  = tradeBasicData;
				TradeBasicData temp2 = tradeBasicData2;
				tradeBasicData  = temp2;
				tradeBasicData2 = temp;
			}
			
			// DECI and CONFIRM server states leave currentConfirmType as it was.
			switch((MessageGetTrade.STATE)tradesData.advance)
			{
				// トレード前
				case MessageGetTrade.STATE.NOT_TRADE:
					currentConfirmType = CONFIRM_TYPE.NON;
					break;
				// リクエスト送信済み
				case MessageGetTrade.STATE.REQUEST:
					if (userIsMe)
					{
						currentConfirmType = CONFIRM_TYPE.REQUEST_CHECK;
					}
					else
					{
						currentConfirmType = CONFIRM_TYPE.REPLY;
					}
					break;
				
				// リクエスト応答済み
				case MessageGetTrade.STATE.ACCEPT: 
					if (userIsMe)
					{
						currentConfirmType = CONFIRM_TYPE.DECI;
					}
					else
					{
						currentConfirmType = CONFIRM_TYPE.REPLY_CHECK;
					}
					break;
				
				// トレード申請を確定
				case MessageGetTrade.STATE.DECI: 
				// トレード確定
				case MessageGetTrade.STATE.CONFIRM: 
					break;
			}
		}
		
		else
		{
			// トレードしていない
			currentConfirmType = CONFIRM_TYPE.NON;
		}
		
		// Saved so ChangePanel can restore it when the friend panel is shown again.
		ConfirmTypeBuf = currentConfirmType;
		
		GetTradePlayerData();
		
		
		return true;
	}
	
	/**
	 * 相手の選手情報を取得.
	 */
	private void GetTradePlayerData()
	{
		// With no partner id the team request is skipped and the chain goes on with a null
		// message.
		if(target_user_id == 0)
		{
			CallGetTargetTeam(null);
		}
		else
		{
			new MessageGetUserTeam(CallGetTargetTeam, target_user_id).Send();
		}
	}
	
	/// <summary>
	/// Resolves the partner's saved ids against the partner's team. Pc players take master skills
	/// and the slot count is reset to 0, while other types get no skills. Barcode ids are collected
	/// for a follow-up request. A null message leaves tradeData2 as the empty instance from
	/// GetTradeInfo.
	/// </summary>
	private bool CallGetTargetTeam(Message message)
	{
		int[] barcodeIds = null;
		if(message != null)
		{
			if (!message.IsSuccess)
			{
				return false;
			}
			
			MessageGetUserTeam castMessage = (MessageGetUserTeam)message;
			
			Dictionary<long, OwnedFootballerData> owneds = castMessage.OwnedFootballers;
			
			List<OwnedFootballerData> tempListFootBaller = new List<OwnedFootballerData>();
			List<int> tempListBarcodeIds = new List<int>();

			// ユーザ持ち駒
			for (int i = 0; i < tradeBasicData2.UserFootBallerList.Count; i++)
			{
				OwnedFootballerData ofd = GetUserFootBallerData(owneds, tradeBasicData2.UserFootBallerList[i]);
				if (ofd == null) continue;

				// Only master skills are shown for the partner's players, so their own slot setup
				// is cleared.
				ofd.skill_slot_number = 0;
				if (ofd.footballer_type == OwnedFootballerType.Pc)
				{
					ofd.skill_id1 = ofd.pcData.skill_id1;
					ofd.skill_id2 = ofd.pcData.skill_id2;
					ofd.skill_id3 = ofd.pcData.skill_id3;
				}
				else
				{
					ofd.skill_id1 = 0;
					ofd.skill_id2 = 0;
					ofd.skill_id3 = 0;
				}
				tempListFootBaller.Add(ofd);
				
				if(ofd.footballer_type == OwnedFootballerType.Barcode)
				{
					tempListBarcodeIds.Add(ofd.footballer_id);
				}
			}

			tradeData2 = new TradeData(tempListFootBaller,tradeBasicData2.UserTradeInboxPlayerList,tradeBasicData2.UserTradeItemList);

			if(tempListBarcodeIds.Count > 0)
			{
				barcodeIds = new int[tempListBarcodeIds.Count];
				
				int i = 0;
				foreach(var id in tempListBarcodeIds)
				{
					barcodeIds[i++] = id;
				}
			}
		}

		if(barcodeIds != null)
		{
			new MessageGetBarcodeFootballers(CallGetBarcodeFootBaller, barcodeIds).Send();
		}
		else
		{
			CallGetBarcodeFootBaller(null);
		}
		return true;
	}
	
	/// <summary>
	/// The barcode records are copied into an array, and each partner footballer is passed the
	/// whole array through SetupOtherTeam. The user's own team is then always requested, with or
	/// without barcodes.
	/// </summary>
	private bool CallGetBarcodeFootBaller(Message message)
	{
		if(message != null){
			if (!message.IsSuccess)
			{
				return false;
			}
			
			MessageGetBarcodeFootballers castMessage = (MessageGetBarcodeFootballers)message;
			
			int barcodeCount = 0;
			Dictionary<int, BarcodeFootballerData> barcodes = castMessage.BarcodeFootballers;
			BarcodeFootballerData[] barcodeFootballers = new BarcodeFootballerData[barcodes.Count];
			foreach (BarcodeFootballerData barcode in barcodes.Values)
			{
				barcodeFootballers[barcodeCount++] = barcode;
			}

			for (int i = 0; i < tradeData2.FootBallerDatas.Count; i++)
			{
				tradeData2.FootBallerDatas[i].SetupOtherTeam(barcodeFootballers);
			}
		}
		
		new MessageGetUserTeam(CallGetUserTeam).Send();
		
		return true;
	}
	
	/// <summary>
	/// Refreshes the user's owned footballers and team before GetFriendList, because SetTradeData
	/// looks up the user's side in that data.
	/// </summary>
	private bool CallGetUserTeam(Message message)
	{
		if (!message.IsSuccess)
		{
			return false;
		}
		
		MessageGetUserTeam castMessage = (MessageGetUserTeam)message;

		GameStateManager.OwnedFootballerDataReSetup(castMessage.OwnedFootballers);
		GameStateManager.TeamData.UpdateData(castMessage.TeamData);

		TeamData teamData = GameStateManager.TeamData.Value;
		teamData.AfterSetup(); 

		GetFriendList();
		return true;
	}
	
	private OwnedFootballerData GetUserFootBallerData(Dictionary<long, OwnedFootballerData> owneds, long target_id)
	{
		// Linear search by record id in the given team; returns null when there is no match.
		foreach (OwnedFootballerData ofd in owneds.Values)
		{
			if (ofd.id == target_id)
			{
				return ofd;
			}
		}
		return null;
	}
	
	/**
	 * トレード申請送信.
	 */
	public void SendRequestTrade()
	{
		// 選択選手ベース送信
		List<long> userFootBallerList = new List<long>();
		// The ids of the checked rows are read again from the player list rows, so the rows must
		// still reflect the confirmed choice when this runs.
		GetSelectUserFootBallerId(userFootBallerList);
		List<TradeItemData> itemDatas = new List<TradeItemData>();
		GetTradeItemDatas(itemDatas);
		
		new MessageProposeTrade(CallSendRequestTrade, target_UserData.id, userFootBallerList, selectInboxPlayerDataList, itemDatas).Send();
	}

	// 送信金のアイテムを減らす
	private void DecreaseTradeItems()
	{
		// Subtracts locally the counts read from the item rows, only after the server has
		// accepted.
		List<TradeItemData> itemDatas = new List<TradeItemData>();
		GetTradeItemDatas(itemDatas);
		foreach (TradeItemData item in itemDatas)
		{
			GameStateManager.DecItemStack(item.item_id, item.item_count);
		}
	}
	
	
	/**
	 * トレード申請APIのコールバック.
	 */
	private bool CallSendRequestTrade(Message message)
	{
		isPushButton = false;
		MessageProposeTrade castMessage = (MessageProposeTrade)message;
		
		// Known trade errors are shown as warnings and count as handled before IsSuccess is
		// checked; any other failure returns false.
		if (StatusCodeCheck(castMessage.status_Code))
		{
			// エラー処理実行
			ShowWarningDialog(castMessage.status_Code);
			return true;
		}
		if (!message.IsSuccess)
		{
			return false;
		}

		DecreaseTradeItems();
		
		ShowDialogMessage(ShowDialogStr);
		
		return true;
	}
	
	/**
	 * トレードキャンセル送信.
	 */
	public void SendCancelTrade()
	{
		// Uses the trade id recorded by CallGetTradeInfo, which is 0 when no live trade was found.
		new MessageCancelTrade(CallSendCancelTrade, trade_id).Send();
	}
	
	/**
	 * トレードキャンセルAPIのコールバック.
	 */
	private bool CallSendCancelTrade(Message message)
	{
		isPushButton = false;
		MessageCancelTrade castMessage = (MessageCancelTrade)message;
		
		if (StatusCodeCheck(castMessage.status_Code))
		{
			ShowWarningDialog(castMessage.status_Code);
			return true;
		}
		if (!message.IsSuccess)
		{
			return false;
		}
		// ダイアログ表示
		ShowDialogMessage(ShowDialogStr);
		
		return true;
	}
	
	/**
	 * リクエスト承諾送信.
	 */
	public void SendAcceptTrade()
	{
		List<long> userFootBallerList = new List<long>();
		GetSelectUserFootBallerId(userFootBallerList);
		
		List<TradeItemData> itemDatas = new List<TradeItemData>();
		GetTradeItemDatas(itemDatas);
		
		new MessageAcceptTrade(CallSendAcceptTrade,trade_id, userFootBallerList, selectInboxPlayerDataList, itemDatas).Send();
	}

	/**
	 * リクエスト承託APIのコールバック.
	 */
	private bool CallSendAcceptTrade(Message message)
	{
		isPushButton = false;
		MessageAcceptTrade castMessage = (MessageAcceptTrade)message;

		// A cancel seen while confirming a DECI means the partner withdrew just before approval,
		// and the warning uses its approval text.
		bool UpApproval = false;
		if (currentConfirmType == CONFIRM_TYPE.DECI && castMessage.status_Code == StatusCode.TRADE_IS_CANCELED_FROM_USER)
		{
			UpApproval = true;
		}
		if (StatusCodeCheck(castMessage.status_Code))
		{
			ShowWarningDialog(castMessage.status_Code, UpApproval);
			return true;
		}
		if (!message.IsSuccess)
		{
			return false;
		}

		DecreaseTradeItems();
		
		// The accept reply carries the user's new money and inbox count, so both are written back
		// right away.
		UserData user = GameStateManager.UserData.Value;
		if(user != null)
		{
			if(castMessage.MyData != null)
			{
				user.game_point = castMessage.MyData.game_point;
				user.user_box_cnt = castMessage.MyData.user_box_cnt;

				// もっともデータは最新状態なので直接ここで取得値をセット.
				GameStateManager.SetInboxNum(user.user_box_cnt);
			}
		}
		
		// ダイアログ表示
		ShowDialogMessage(ShowDialogStr);
		return true;
	}
	
	/**
	 *  選手IDリストを取得.
	 */
	private void GetSelectUserFootBallerId(List<long> _userFootBallerList)
	{
		// Collects the record ids of DONE rows, not footballer_id, in row order.
		if(_userFootBallerList == null) return;
		int i = 0;
		
		for(i = 0;i < playerList.Count;i++)
		{
			TradePlayerListPanel target = playerList.GetItem(i).gameObject.GetComponent<TradePlayerListPanel>();
			if(target == null)
			{
				continue;
			}
			if(target.currentCheckType == TradePlayerListPanel.CHECK_TYPE.DONE)
			{
				_userFootBallerList.Add(target.data.id);
			}
		}
	}
	
	/**
	 * アイテムの入力チェック警告
	 */
	private void ShowWarningDialogItemSelect( string msg )
	{
		 // ダイアログを表示.
		DialogManager.Instance.CallAppliDialog(msg, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
		{
			// Input is unlocked only when the user closes the warning.
			isPushButton = false;
		});
	}
	
	/**
	 * アイテムを選択する
	 */
	private bool CheckItemListText()
	{
		// Each row's text must parse as an int no greater than the row's send limit. The first row
		// that fails shows a warning and stops the check. Empty or non-numeric text fails the
		// parse and gets the invalid-format warning.
		int i = 0;
		
		for(i = 0;i < itemList.Count;i++)
		{
			TradeItemListPanel target = itemList.GetItem(i).gameObject.GetComponent<TradeItemListPanel>();
			if(target == null)
			{
				continue;
			}
			
			string str = target.GetInputText();
			try
			{				
				int num = int.Parse(str);
				int limit = target.GetSendCountLimit();
				if(num > limit)
				{
					string message = string.Format(TextDataManager.Change("C_TRADE_MESSAGE_SEND_LIMIT_OVER"), target.GetItemName(), limit);
					ShowWarningDialogItemSelect(message);
					return false;
				}
			}catch(System.Exception){
				ShowWarningDialogItemSelect(TextDataManager.Change("C_TRADE_MESSAGE_INVALID_FORMAT"));
				return false;
			}
		}
		return true;
	}
	
	/*
	 *  アイテム取得
	 */
	private void GetTradeItemDatas(List<TradeItemData> itemDatas)
	{
		if (itemDatas == null) return;
		
		// One TradeItemData per row with a nonzero send count; rows with a count of 0 are left
		// out.
		for (int i = 0; i < itemList.Count; i++)
		{
			TradeItemListPanel target = itemList.GetItem(i).gameObject.GetComponent<TradeItemListPanel>();
			if (target == null)
			{
				continue;
			}
			int sendCount = target.GetSendCount();
			if (sendCount == 0)
			{
				continue;
			}
			TradeItemData data = new TradeItemData();
			data.item_id = target.GetItemId();
			data.item_count = sendCount;
			itemDatas.Add(data);
		}
	}
	
	/**
	 * APIのエラーコードをチェック.
	 */
	private bool  StatusCodeCheck(StatusCode status)
	{
		// The nine codes here are exactly those that ShowWarningDialog has a text for, so the two
		// switches have to be changed together.
		switch(status)
		{
		case StatusCode.TRADE_IS_ALREADY_OPEN:  //「選択した相手はすでにトレードの申し込みをしています」とポップアップ表示
		case StatusCode.TRADE_IS_ANOTHER_PROPOSE: //「選択した相手はすでにトレードの申し込みをしています」とポップアップ表示
		case StatusCode.TRADE_IS_CANCELED_FROM_USER: //「選択した相手はトレードの申し込みを中止しました」とポップアップ表示
		case StatusCode.TRADE_IS_ALREADY_COMPLETED: //「トレードは成立済みではありませんでした」とポップアップ表示
		case StatusCode.TRADE_IS_CANCELED_DEAD: //「トレードは成立してませんでした」とポップアップ表示
		case StatusCode.TRADE_BETWEEN_SEGREGATED_DOMAINS: //「個人情報管理設定が異なるクラブとはトレードが出来ません」とポップアップ表示
		case StatusCode.TRADE_BLACKLIST_USER_FROM: //「ブラックリストのユーザーとはトレードが出来ません」とポップアップ表示
		case StatusCode.TRADE_BLACKLIST_USER_TO: //「ブラックリストのユーザーとはトレードが出来ません」とポップアップ表示
			
		// クラブマネー減りました
		case StatusCode.NOT_ENOUGH_GAME_POINT: //「トレードに参加するクラブマネーがありません」とポップアップ表示
			return true;
		default:
			return false;
		}
	}
}
