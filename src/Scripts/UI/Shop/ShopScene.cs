/*
 * Runs the shop screen as a per-frame mode machine: Update calls one handler per mode, and
 * ChangeMode requests take effect only at frame end, resetting m_nCount so each handler does its
 * one-time setup when it reads zero. Start fills five cover-flow lists from the shop tables and
 * the store product list. Tabs pick the current list, a selection fills the labels, and
 * OnClickBuyOk either sends an in-game purchase to the server or starts a store purchase. Static
 * IapManager handlers reach the live screen via s_Instance and show RESULT only while
 * m_bRequestIapBuy is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Miladex.Bfb.InAppPurchase;
/// <summary>
/// Shop screen component; one instance is expected alive at a time, published in s_Instance by
/// Awake and cleared in OnDestroy so the static purchase handlers can reach it.
/// </summary>
public class ShopScene : MonoBehaviour
{
	/// <summary>
	/// Values passed in GameStateManager.SceneDeliveryData to open a particular tab; they are
	/// negative, and InitMode treats any other value as an item id to look up.
	/// </summary>
	public static readonly int DELIVERY_FLAG_BUY_BFB_POINTS = -1;
	public static readonly int DELIVERY_FLAG_BUY_UNIFORM = -2;
	public static readonly int DELIVERY_FLAG_BUY_ITEMS = -3;
	public static readonly int DELIVERY_FLAG_BUY_EMBLEMS = -4;
	/// <summary>
	/// The TRAINING, MATCH and LEGEND flags open the item tab and preselect the first shop entry
	/// containing an item of the category named by a game constant.
	/// </summary>
	public static readonly int DELIVERY_FLAG_BUY_TRAINING = -5;
	public static readonly int DELIVERY_FLAG_BUY_MATCH = -6;
	public static readonly int DELIVERY_FLAG_BUY_LEGEND = -7;

	/// <summary>
	/// Switches the main panels (ItemPanel, AvaterPanel, EmblemPanel, BFBPointPanel, ConfPanel,
	/// ResultPanel, WaitPanel) by name through BringIn.
	/// </summary>
	public UIPanelManager m_uiPanelManager;
	/// <summary>
	/// Switches the text panels Select, Conf and Result in step with the main panels.
	/// </summary>
	public UIPanelManager m_uiTextPanelManager;
	
	public CoverFlowList m_ItemCoverFlowList;
	public CoverFlowList m_AvaterCoverFlowList;
	public CoverFlowList m_EmblemCoverFlowList;
	public CoverFlowList m_BFBItemCoverFlowList;
	public CoverFlowList m_BFBPointCoverFlowList;
	
	/// <summary>
	/// List the current tab reads from; null until a tab is chosen, and SelectMode opens the item
	/// tab when it is still null.
	/// </summary>
	CoverFlowList m_CurCoverFlowList;

	//アバター関連
	public SimpleButton m_ShirtButton;
	public SimpleButton m_TrousersButton;
	public SimpleButton m_SocksButton;
	public SimpleButton m_ShoesButton;
	public SimpleButton m_GrobeButton;
	public GameObject m_objTabWindowPrefub;

	/// <summary>
	/// Root object for the avatar preview, created in SelectItem for the avatar tab and rotated
	/// every frame by ConfMode.
	/// </summary>
	GameObject m_PreviewParent;
	public GameObject m_PreviewItemObj;

	public GameObject m_posDetail;
	public GameObject m_posPreview;
	public GameObject m_posResultInfo;
	public GameObject m_posResultMessage;

	public GameObject m_WindowTtileItem;
	public GameObject m_WindowTtileAvater;
	public GameObject m_WindowTtileEmblem;

	/// <summary>
	/// Quantity selector; its Index is zero-based, so SelectItem buys Index + 1 units.
	/// </summary>
	public NumSelector m_NumSelect;
	/// <summary>
	/// Pay type selector; its Index is the ItemPurchaseType value minus one, so Money is stored as
	/// (int)Money - 1 and read back with + 1.
	/// </summary>
	public NumSelector m_PayTypeSelect;

	public GameObject m_objBuyButton;
	public GameObject m_objBuyButtonConf;
	public GameObject m_objDetailButton;
	
	public Label m_labelName;
	public Label m_labelDescription1;
	public Label m_labelConfTitle;
	public Label m_labelConfInfo;
	public Label m_labelConfInfo2;
	/// <summary>
	/// Shown on the confirmation instead of the buy button when an avatar set or emblem is already
	/// owned.
	/// </summary>
	public Label m_labelConfAlreadyHave;
	public Label m_labelResTitle;
	public Label m_labelResInfo;
	public Label m_labelResInfo2;
	
	public Label m_labelResult;
	
	public Label m_BackButtonText;
	public Label m_OtherItemButtonText;
	public Label m_UseItemButtonText;

	public Camera m_AavaterCamera;

	/// <summary>
	/// Resource path prefixes joined with each entry's icon or image id to make its list image
	/// path.
	/// </summary>
	public string m_strIconPath = "Item/";
	public string m_strEmblemPath = "GUI/Emblem/";
	
	/// <summary>
	/// Screen states stepped through by Update; values start at 1, so the initial m_nMode of 0
	/// matches no case until Start requests INIT or RECOVERY.
	/// </summary>
	private enum MODE {
		INIT = 1,
		SELECT = 2,
		CONF = 3,
		RESULT = 4,
		IAP_WAIT = 5,
		RECOVERY = 6,
	};
	
	/// <summary>
	/// Which tab is active; decides how list ids are read (shop item id, or product index for
	/// BFBPOINT) and which texts and checks apply.
	/// </summary>
	private enum SUBMODE {
		ITEM = 0,
		AVATER,
		EMBELM,
		BFBITEM,
		BFBPOINT
	};

	private enum AVATER_TYPE {
		SHIRTS = 1,
		TROUSERS = 2,
		SHOES = 3,
		SOCKS = 4,
		GROBE = 5
	};
	
	/// <summary>
	/// Avatar preview models, one slot per PlayerAvatarType used in SelectItem; OnDestroy and
	/// DestroyPreviewObj destroy them.
	/// </summary>
	GameObject[] m_PreviewPlayer = new GameObject[2];

	/// <summary>
	/// m_nMode is the running state, m_nNextMode the requested one, and m_nCount the number of
	/// frames spent in the current state (0 on the first frame).
	/// </summary>
	int m_nMode = 0;
	int m_nNextMode = 0;
	int m_nCount = 0;
	int m_nSubMode = (int)SUBMODE.ITEM;
	int m_nAvaterType = (int)AVATER_TYPE.SHIRTS;
	/// <summary>
	/// m_nSelect is the list index now selected and m_nLastSelect the one the labels were last
	/// filled for; both go to -1 on a tab change so the next selection refreshes the labels.
	/// </summary>
	int m_nSelect = -1;
	int m_nLastSelect = -1;
	/// <summary>
	/// Extra yaw in degrees added to the 180 degree base of the avatar preview; kept in the range 0
	/// to 360.
	/// </summary>
	float m_fRotY = 0.0f;
	/// <summary>
	/// True while a request is pending; Update compares it with m_bLastWait so each false-to-true
	/// change adds one network access indicator and each true-to-false change removes one.
	/// </summary>
	bool m_bWait = false;
	bool m_bLastWait = false;
	
	/// <summary>
	/// Holds the shop item id for in-game purchases, but for the BFBPOINT tab the index into
	/// m_ProductDataArray that IapWaitMode and OnClickBuyOk read.
	/// </summary>
	int m_nItemId = -1;
	int m_nPayType = (int)ItemPurchaseType.Money;

	/// <summary>
	/// Outcome shown by ResultMode; Success, Cancelled and Deferred have their own texts and every
	/// other value shows the failure text.
	/// </summary>
	IapManager.IapError m_Result = IapManager.IapError.Success;
	/// <summary>
	/// Set by the purchase reply: the first item id added and the shop item bought, used by
	/// OnClickUseItem; -1 means nothing was recorded.
	/// </summary>
	int m_nLastBuyItemId = -1;
	int m_nLastBuyShopItemId = -1;
	/// <summary>
	/// Units chosen for the pending purchase; SelectItem resets it to 1 and only ITEM and BFBITEM
	/// read the quantity selector.
	/// </summary>
	int m_nItemNum = 1;

	MessagePurchaseShopItemState.SendParameter sendParameterPurchaseShopItem;
	MessagePurchaseShopBFBPointStateAndroid.SendParameter sendParameterPurchaseShopBFBPoint;

	/// <summary>
	/// One-shot request read by IapWaitMode: set by OnClickBuyOk for point purchases and cleared
	/// after the store request has been started.
	/// </summary>
	bool m_bRequestIap = false;
	/// <summary>
	/// Store products for the BFBPOINT tab, in list order; that tab's list entries store their
	/// index here as "Id".
	/// </summary>
	IapShopItemData[] m_ProductDataArray = null;
	/// <summary>
	/// Queue for API messages sent during purchases; created in Start, kept across scene loads, and
	/// stopped and destroyed in OnDestroy.
	/// </summary>
	Network.MessageQueue m_ApiMessageQueue = null;

	Tutorial2Scene objectT2scene;

	/// <summary>
	/// Store target for product lookups; the returned value is always GooglePlay because the first
	/// assignment is overwritten.
	/// </summary>
	public static IapShopItemData.Target Target
	{
		get
		{
			IapShopItemData.Target target = IapShopItemData.Target.Any;

			target = IapShopItemData.Target.GooglePlay;

			return target;
		}
	}

	/// <summary>
	/// Set when a store purchase is started from this screen; the success, failure and result
	/// handlers switch to RESULT only while it is set and clear it when they do, so a purchase
	/// finished later (for example by recovery) only logs.
	/// </summary>
	bool m_bRequestIapBuy = false;
	/// <summary>
	/// Set when the screen was opened to buy one given item; back buttons then return to the
	/// previous scene instead of the list.
	/// </summary>
	bool m_bForceBuyItem = false;

	/// <summary>
	/// Loads the two shop tables only if they are empty; OnDestroy resets them again when the
	/// screen closes.
	/// </summary>
	void Awake()
	{
		s_Instance = this;

		if(DataBase.ManagerBase<ShopItemContentDataManager, ShopItemContentData>.Count == 0)
		{
			DataBase.ManagerBase<ShopItemContentDataManager, ShopItemContentData>.Instance.Load();
		}

		if(DataBase.ManagerBase<ShopItemDataManager, ShopItemData>.Count == 0)
		{
			DataBase.ManagerBase<ShopItemDataManager, ShopItemData>.Instance.Load();
		}

		CameraUtility.setupCamera();
	}

	/// <summary>
	/// Runs as a coroutine so it can wait for the store setup started by OnStartGame before picking
	/// the first mode.
	/// </summary>
	IEnumerator Start()
	{
		SimpleButton.Enable = true;
		CoverFlowList.Enable = true;


		// The product id prefix comes from a fixed string chosen by server type on the listener
		// path, and from IapManager on the IapManager path; IapWaitMode prepends it to each
		// product_id.
		if (!GameStateManager.EnabledProperPaymentTransaction)
		{
			if ( Network.NetworkDefine.IS_TEST_SERVER )
			{
				m_strBundleId = "jp.co.miladex.barcodefootballersta.";
			}
			else
			{
				m_strBundleId = "jp.co.miladex.barcodefootballer.";
			}
		}else{
			m_strBundleId = IapManager.Instance.ProductPrefix;
		}
		
		GameStateManager.SetUseFullScreen( false );

		// All lists are built here before any mode runs, so InitMode can index into them right
		// away.
		SetupItemTab();

		SetupAvaterTab((int)AVATER_TYPE.SHIRTS);
		SetupEmblemTab();
		SetupBFBItemTab();
		SetupBFBPointTab();
		
		m_bRequestIap = false;

		// Waits for the InitIap coroutine; if OnStartGame found no products the field is null and
		// this only yields one frame.
		yield return IapInitializer;

		// The listener path first runs RECOVERY to check the billing inventory; the IapManager
		// path goes straight to INIT.
		if (!GameStateManager.EnabledProperPaymentTransaction)
		{
			ChangeMode(MODE.RECOVERY);
		}else{
			ChangeMode(MODE.INIT);	
		}


		m_bForceBuyItem = false;


// messageQueue
		m_ApiMessageQueue = new GameObject("MessageQueue").AddComponent<Network.MessageQueue>();
		DontDestroyOnLoad(m_ApiMessageQueue.gameObject);

		m_ApiMessageQueue.Run();



		// Shows an error dialog and goes back to login when no product list can be made for the
		// user's domain.
		CheckInAppPurchaseProducts();	
		
		// Handlers are attached before transaction events are turned on so that no pending
		// transaction is delivered without a listener.
		if (GameStateManager.EnabledProperPaymentTransaction)
		{
			IapManager.Instance.Purchased += OnPurchased;
			IapManager.Instance.PurchaseFailed += OnPurchaseFailed;
			IapManager.Instance.PurchaseDeferred += OnPurchaseDeferred;
			
			IapManager.Instance.EnableTransactionEvents();
		
			// アイテムを要求する前にOnPurchasedが呼ばれると
			// 購入していないアイテムが呼ばれてマズイので
			yield return StartCoroutine( IapManager.Instance.WaitForProducts() );
		}
		
		// Runs once after the store products are ready, or straight away on the listener path.
		GameStateManager.SetupBlinkGacha();
	}
	
	void Update()
	{
		// The indicator is changed only when the flag flips, which keeps each AddNetworkAccess
		// paired with one SubNetworkAccess.
		if(m_bWait)
		{
			if (m_bLastWait != m_bWait)
			{
				DialogManager.Instance.AddNetworkAccess();
			}
		}else{
			if (m_bLastWait != m_bWait)
			{
				DialogManager.Instance.SubNetworkAccess();
			}
		}
		m_bLastWait = m_bWait;
		
		switch(m_nMode)
		{
		case (int)MODE.RECOVERY:
			RecoveryMode();
			break;
		case (int)MODE.INIT:
			InitMode();
			break;
		case (int)MODE.SELECT:
			SelectMode();
			break;
		case (int)MODE.CONF:
			ConfMode();
			break;
		case (int)MODE.RESULT:
			ResultMode();
			break;
		case (int)MODE.IAP_WAIT:
			IapWaitMode();
			break;
		}

		// Must run after the handler so a mode requested in this frame takes effect for the next
		// frame with m_nCount at 0.
		ChangeModeProc();
	}

	void OnDestroy()
	{
		// Tears down what Start created, in reverse: message queue, IapManager handlers, loaded
		// tables and preview models.
		m_ApiMessageQueue.Stop();

		Destroy(m_ApiMessageQueue.gameObject);
		m_ApiMessageQueue = null;

		if (GameStateManager.EnabledProperPaymentTransaction)
		{
			IapManager.Instance.DisableTransactionEvents();
			IapManager.Instance.Purchased -= OnPurchased;
			IapManager.Instance.PurchaseFailed -= OnPurchaseFailed;
			IapManager.Instance.PurchaseDeferred -= OnPurchaseDeferred;
		}
		
		if (DataBase.ManagerBase<ShopItemContentDataManager, ShopItemContentData>.IsExistInstance)
		{
			DataBase.ManagerBase<ShopItemContentDataManager, ShopItemContentData>.Instance.Reset();
		}
		if (DataBase.ManagerBase<ShopItemDataManager, ShopItemData>.IsExistInstance)
		{
			DataBase.ManagerBase<ShopItemDataManager, ShopItemData>.Instance.Reset();
		}

		foreach(GameObject player in m_PreviewPlayer)
		{
			if (player != null)
			{
				DestroyObject(player);
			}
		}

		// If the screen closes while still waiting, the indicator added by Update is removed here,
		// since Update will not see the flag drop.
		if(m_bWait && m_bLastWait == m_bWait)
		{
			if (DialogManager.IsExistInstance)
			{
				DialogManager.Instance.SubNetworkAccess();
			}
		}

		s_Instance = null;
	}

	/// <summary>
	/// Only records the request; ChangeModeProc applies it at the end of Update.
	/// </summary>
	void ChangeMode(MODE nMode)
	{
		m_nNextMode = (int)nMode;
	}
	/// <summary>
	/// Counts frames in the current mode; on a change it switches modes and sets the count to 0.
	/// Example: a handler calls ChangeMode(RESULT) in frame n; ChangeModeProc sets m_nMode = RESULT
	/// and m_nCount = 0, so ResultMode sees 0 in frame n+1 and 1 in frame n+2.
	/// </summary>
	void ChangeModeProc()
	{
		m_nCount++;
		
		if(m_nNextMode != m_nMode)
		{
			m_nMode = m_nNextMode;
			
			m_nCount = 0;
		}
	}
	/// <summary>
	/// On the first frame it starts an inventory query on the billing listener; on later frames it
	/// waits until the listener reports that recovery is over, then moves to INIT.
	/// </summary>
	void RecoveryMode()
	{
		if(m_nCount == 0)
		{
			BFBGoogleIABEventListener.queryInventory();
		}else{
			// リカバリーが終わった
			if( ! BFBGoogleIABEventListener.isRecovery() ){
				ChangeMode( MODE.INIT );	
			}
		}
	}

	/// <summary>
	/// Switches to SELECT and, if another scene sent delivery data, opens the matching tab; only
	/// the flag values are cleared here, so a plain item id stays for SelectMode to use.
	/// </summary>
	void InitMode()
	{
		bool bRetStatus = true;

		// 処理待ち
		m_bWait = true;

		// bRetStatus is always true here, so the body always runs.
		if(bRetStatus) {
			ChangeMode(MODE.SELECT);

//依頼モード
			object object_deliveryData = GameStateManager.SceneDeliveryData;
			
			if(object_deliveryData != null) {
				// Delivery data is taken to be a boxed int; each flag branch clears it before
				// opening its tab so it is handled only once.
				int nUserItemId = (int)object_deliveryData;
				if(nUserItemId == DELIVERY_FLAG_BUY_BFB_POINTS) {
					GameStateManager.SceneDeliveryData = null;
					OnClickBFBPointButton();
				} else if(nUserItemId == DELIVERY_FLAG_BUY_UNIFORM) {
					GameStateManager.SceneDeliveryData = null;
					OnClickAvaterTab();
				} else if (nUserItemId == DELIVERY_FLAG_BUY_ITEMS) {
					GameStateManager.SceneDeliveryData = null;
					OnClickItemTab();
				} else if (nUserItemId == DELIVERY_FLAG_BUY_EMBLEMS) {
					GameStateManager.SceneDeliveryData = null;
					OnClickEmblemTab();
				} else if (nUserItemId == DELIVERY_FLAG_BUY_TRAINING) {
					GameStateManager.SceneDeliveryData = null;
					// OnClickItemTab has already requested SELECT, so the early returns below
					// still leave the mode change in place.
					OnClickItemTab();
					
					int nTablettId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get ("HEAL_ITEM_CATEGORY_TRAINING_POINT").intValue;
					int nCount = 0;
					// Walks the same list, in the same order, that SetupItemTab used, so nCount is
					// the cover-flow index of the first shop entry with any content item in the
					// wanted category. Example: if only the third entry has such an item, nCount
					// is 2 when it matches. If nothing matches, no index is selected.
					ShopItemData[] dataArray = ShopItemDataManager.MakeList( ShopItemCategoryId.ITEM );
					foreach (ShopItemData data in dataArray)
					{
						ShopItemContentData[] shopItemContentDataArray = ShopItemContentDataManager.MakeList (data.id);
						
						foreach (ShopItemContentData shopItemContentData in shopItemContentDataArray)
						{
							if (nTablettId == (int)shopItemContentData.itemData.category_id)
							{
								m_nSelect = nCount;
								m_ItemCoverFlowList.SelectIndex = m_nSelect;
								m_CurCoverFlowList = m_ItemCoverFlowList;
								return;
							}
						}

						++nCount ;
					}


				} else if (nUserItemId == DELIVERY_FLAG_BUY_MATCH) {
					GameStateManager.SceneDeliveryData = null;
					OnClickItemTab();
					
					int nTablettId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get ("HEAL_ITEM_CATEGORY_MATCH_POINT").intValue;
					int nCount = 0;
					ShopItemData[] dataArray = ShopItemDataManager.MakeList( ShopItemCategoryId.ITEM );
					foreach (ShopItemData data in dataArray)
					{
						ShopItemContentData[] shopItemContentDataArray = ShopItemContentDataManager.MakeList (data.id);
						
						foreach (ShopItemContentData shopItemContentData in shopItemContentDataArray)
						{
							if (nTablettId == (int)shopItemContentData.itemData.category_id)
							{
								m_nSelect = nCount;
								m_ItemCoverFlowList.SelectIndex = m_nSelect;
								m_CurCoverFlowList = m_ItemCoverFlowList;
								return;
							}
						}
						
						++nCount ;
					}
				} else if (nUserItemId == DELIVERY_FLAG_BUY_LEGEND) {
					GameStateManager.SceneDeliveryData = null;
					OnClickItemTab();
					
					int nTablettId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get ("HEAL_ITEM_CATEGORY_LEGEND_POINT").intValue;
					int nCount = 0;
					ShopItemData[] dataArray = ShopItemDataManager.MakeList( ShopItemCategoryId.ITEM );
					foreach (ShopItemData data in dataArray)
					{
						ShopItemContentData[] shopItemContentDataArray = ShopItemContentDataManager.MakeList (data.id);
						
						foreach (ShopItemContentData shopItemContentData in shopItemContentDataArray)
						{
							if (nTablettId == (int)shopItemContentData.itemData.category_id)
							{
								m_nSelect = nCount;
								m_ItemCoverFlowList.SelectIndex = m_nSelect;
								m_CurCoverFlowList = m_ItemCoverFlowList;
								return;
							}
						}
						
						++nCount ;
					}
				} else {
					// Any other value is an item id; the tab follows its category (avatar, emblem,
					// or otherwise items), and the id stays in the delivery data for SelectMode.
					int nItemId = nUserItemId;
					ItemData itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(nItemId);
					if( itemData.category_id == ItemCategoryId.AVATAR ) {
						OnClickAvaterTab();
					} else if( itemData.category_id == ItemCategoryId.EMBLEM ) {
						OnClickEmblemTab();
					} else {
						OnClickItemTab();
					}
				}
			}
			
		}
	}

	/// <summary>
	/// On its first frame it hides the buy controls and the preview; every frame it keeps the
	/// detail labels in line with the current selection.
	/// </summary>
	void SelectMode()
	{
		if(m_nCount == 0)
		{
			m_bWait = false;
			m_WindowTtileItem.active = m_WindowTtileAvater.active = m_WindowTtileEmblem.active = false;
			
			GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
			GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
			GameStateManager.DeactivateChildren( m_objBuyButton, false );
			GameStateManager.DeactivateChildren( m_objDetailButton, false );
			m_NumSelect.gameObject.SetActiveRecursively(false);
			m_PayTypeSelect.gameObject.SetActiveRecursively(false);
			m_objBuyButton.SetActiveRecursively( false );
			m_objDetailButton.SetActiveRecursively( false );

			DestroyPreviewObj();
		}

		// No tab was opened by delivery data, so the item tab is shown by default.
		if (m_CurCoverFlowList == null)
		{
			OnClickBFBItemTab();
		}

		if(m_CurCoverFlowList != null)
		{

//完全特殊対応
			if( GameStateManager.NextScene == GameScene.Shop) {
				object object_deliveryData = GameStateManager.SceneDeliveryData;
				if(object_deliveryData != null) {
					int nItemId = (int)object_deliveryData;
					for(int i = 0, nMax = m_CurCoverFlowList.Length ; i < nMax ; i++) {
						Hashtable hash = (Hashtable)m_CurCoverFlowList.GetItem(i);
						if(hash == null)
							continue;
						
						int nId = (int)hash["Id"];
						
						ShopItemData itemData = DataBase.ManagerBase<ShopItemDataManager, ShopItemData>.Get(nId);

						// Entries with more than one content item are skipped, so a set that
						// contains the item does not match.
						if( itemData.content.Length == 1 && nItemId == itemData.content[0].item_id ) {
							m_CurCoverFlowList.SelectIndex = i;
							SelectItem(); //確認画面へ遷移
							m_bForceBuyItem = true;
							break;
						}

					}
					
					// Cleared whether or not a match was found, so the search runs only once.
					GameStateManager.SceneDeliveryData = null;
				}
			}

			m_nSelect = m_CurCoverFlowList.SelectIndex;

			// The buy button is shown only when the list has entries, even if none is selected.
			if(m_CurCoverFlowList.Length > 0)
			{
				GameStateManager.DeactivateChildren( m_objBuyButton, true );
				m_objBuyButton.SetActiveRecursively( true );
			}

			// Labels are rebuilt only when the selection changes, not every frame.
			if(m_nSelect >= 0 && m_nSelect != m_nLastSelect)
			{
				Hashtable hash = (Hashtable)m_CurCoverFlowList.SelectItemData;
				if(hash != null)
				{
					int nId = (int)hash["Id"];

					ShopItemData item = null;
					IapShopItemData itemBFbPoint = null;

					m_nLastSelect = m_nSelect;

					// For every tab except BFBPOINT, "Id" is a shop item id; for BFBPOINT it is an
					// index into m_ProductDataArray.
					if(m_nSubMode != (int)SUBMODE.BFBPOINT){
						item = DataBase.ManagerBase<ShopItemDataManager, ShopItemData>.Get(nId);

						ShopItemCategoryId type = (ShopItemCategoryId)((int)hash["Type"]);
						// The quantity selector is shown only for ITEM-category shop entries and
						// hidden for all others.
						if(item.category_id == ShopItemCategoryId.ITEM){
							if(!m_NumSelect.gameObject.active)
							{
								GameStateManager.DeactivateChildren(m_NumSelect.gameObject, true);
								m_NumSelect.gameObject.SetActiveRecursively(true);
							}
						}else if(m_NumSelect.gameObject.active){
							GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
							m_NumSelect.gameObject.SetActiveRecursively(false);
						}

						// The first non-zero sale flag picks the payment type, in the order money,
						// game point, invitation point; the selector is locked to it with
						// EnableList = false.
						if(item.sale_money != 0)
						{
							GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, true);
							m_PayTypeSelect.gameObject.SetActiveRecursively(true);
							m_PayTypeSelect.EnableList = false;
							m_PayTypeSelect.Index = (int)ItemPurchaseType.Money - 1;
						}else if(item.sale_game_point != 0)
						{
							GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, true);
							m_PayTypeSelect.gameObject.SetActiveRecursively(true);
							m_PayTypeSelect.EnableList = false;
							m_PayTypeSelect.Index = (int)ItemPurchaseType.GamePoint - 1;
						}else if(item.sale_invitation_point != 0)
						{
							GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, true);
							m_PayTypeSelect.gameObject.SetActiveRecursively(true);
							m_PayTypeSelect.EnableList = false;
							m_PayTypeSelect.Index = (int)ItemPurchaseType.Invitaion - 1;
						}
						
						// If no sale flag is set, the selector keeps its previous index and
						// m_nPayType follows it.
						m_nPayType = m_PayTypeSelect.Index + 1;
						
					}else{
						//ProductId
						itemBFbPoint = m_ProductDataArray[nId];
						
						if(m_NumSelect.gameObject.active)
						{
							GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
							m_NumSelect.gameObject.SetActiveRecursively(false);
						}
					}

					if(item != null){
						
						// The campaign price is used only while a sale runs and this item is in
						// it; otherwise the regular price is used.
						int nMoney = item.money_price;
						if (CampaginSchedulesDataManager.IsSale())
						{
							if(CampaginSchedulesDataManager.IsSaleItemId(item.id))
							{
								nMoney = item.money_price_campaign;
							}
						}
						else
						{
							nMoney = item.money_price;
						}
						
						// ITEM, AVATER and EMBELM show the price in the currency matching the sale
						// flag; BFBITEM always shows the point price.
						switch(m_nSubMode)
						{
						case (int)SUBMODE.ITEM:
						case (int)SUBMODE.AVATER:
						case (int)SUBMODE.EMBELM:
						{
							m_labelName.Text = item.name;
							string strWk = TextDataManager.Change("C_SHOP_LABEL_INFO") + item.description + "\n";
							if(item.sale_money != 0)
							{
								strWk += TextDataManager.Change("C_SHOP_TEXT_BFBPOINT") + TextDataManager.Change("C_SHOP_LABEL_PRICE") + nMoney + "\n";
							}else if(item.sale_game_point != 0)
							{
								strWk += TextDataManager.Change("C_SHOP_TEXT_MONEY") + TextDataManager.Change("C_SHOP_LABEL_PRICE") + item.game_point_price + "\n";
								
							}else if(item.sale_invitation_point != 0)
							{
								strWk += TextDataManager.Change("C_SHOP_TEXT_INVITATIONPOINT") + TextDataManager.Change("C_SHOP_LABEL_PRICE") + item.invitation_point_price + "\n";	
							}
							m_labelDescription1.Text = strWk;
						}
							break;
						case (int)SUBMODE.BFBITEM:
						{
							m_labelName.Text = item.name;
							m_labelDescription1.Text = TextDataManager.Change("C_SHOP_LABEL_INFO") + item.description + "\n"
							+ TextDataManager.Change("C_SHOP_TEXT_BFBPOINT") + TextDataManager.Change("C_SHOP_LABEL_PRICE") + nMoney;
						}
							break;
						}
					}else if(itemBFbPoint != null){
						m_labelName.Text = itemBFbPoint.name;
						m_labelDescription1.Text = itemBFbPoint.description + "\n"
							+ TextDataManager.Change("C_SHOP_LABEL_PRICE") + itemBFbPoint.price + TextDataManager.Change("C_COMMON_CURRENCY_NAME");
					}
				}
			}
			else if(m_nSelect < 0)
			{
				m_labelName.Text = string.Empty;
				m_labelDescription1.Text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Its first frame hides the list controls and, for avatar sets and emblems already owned,
	/// swaps the buy button for the already-have label. Every frame it picks the title for the tab
	/// and turns the avatar preview.
	/// </summary>
	void ConfMode()
	{
		if(m_nCount == 0)
		{
			m_WindowTtileItem.active = m_WindowTtileAvater.active = m_WindowTtileEmblem.active = false;
			
			GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
			GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
			GameStateManager.DeactivateChildren( m_objBuyButton, false );
			GameStateManager.DeactivateChildren( m_objDetailButton, false );
			GameStateManager.DeactivateChildren(m_labelConfAlreadyHave.gameObject, false);

			m_NumSelect.gameObject.SetActiveRecursively(false);
			m_PayTypeSelect.gameObject.SetActiveRecursively(false);
			m_objBuyButton.SetActiveRecursively( false );
			m_objDetailButton.SetActiveRecursively( false );
			m_labelConfAlreadyHave.gameObject.SetActiveRecursively( false );

			m_bWait = false;

			// The same ownership rules used by OnClickBuyOk decide here, so an owned item cannot
			// be confirmed.
			if( m_nSubMode == (int)SUBMODE.AVATER || m_nSubMode == (int)SUBMODE.EMBELM ) {
				Hashtable hash = (Hashtable)m_CurCoverFlowList.SelectItemData;
				if(hash != null) {
					int nId = (int)hash["Id"];
					
					ShopItemData itemData = DataBase.ManagerBase<ShopItemDataManager, ShopItemData>.Get(nId);
				
					bool bAlreadyHave = false;

					if( m_nSubMode == (int)SUBMODE.AVATER ) {
						bAlreadyHave = checkAlreadyHaveAvater( itemData );
					} else if( m_nSubMode == (int)SUBMODE.EMBELM ) {
						bAlreadyHave = checkAlreadyHaveEmblem( itemData );
					}

					GameStateManager.DeactivateChildren( m_objBuyButtonConf, ! bAlreadyHave );
					GameStateManager.DeactivateChildren( m_labelConfAlreadyHave.gameObject, bAlreadyHave );
					
					m_objBuyButtonConf.SetActiveRecursively( ! bAlreadyHave );
					m_labelConfAlreadyHave.gameObject.SetActiveRecursively( bAlreadyHave );
				}
			}
		}

		switch(m_nSubMode)
		{
		case (int)SUBMODE.ITEM:
			m_WindowTtileItem.active = true;
			m_WindowTtileAvater.active = false;
			m_WindowTtileEmblem.active = false;
			break;
		case (int)SUBMODE.AVATER:
			m_WindowTtileItem.active = false;
			m_WindowTtileAvater.active = true;
			m_WindowTtileEmblem.active = false;
			if( m_PreviewParent != null ) {
				// Turns at 15 degrees per second, so a full turn takes 24 seconds whatever the
				// frame rate; the 360 wrap keeps the angle small.
				m_fRotY += 15.0f * Time.deltaTime;
				
				if(m_fRotY >= 360.0f) {
					m_fRotY -= 360.0f;
				}
				
				m_PreviewParent.transform.localRotation = 
					Quaternion.Euler(new Vector3(0.0f, 180.0f + m_fRotY, 0.0f));
			}
			break;
		case (int)SUBMODE.EMBELM:
			m_WindowTtileItem.active = false;
			m_WindowTtileAvater.active = false;
			m_WindowTtileEmblem.active = true;
			break;
		case (int)SUBMODE.BFBITEM:
			m_WindowTtileItem.active = true;
			m_WindowTtileAvater.active = false;
			m_WindowTtileEmblem.active = false;
			break;
		case (int)SUBMODE.BFBPOINT:
			m_WindowTtileItem.active = true;
			m_WindowTtileAvater.active = false;
			m_WindowTtileEmblem.active = false;
			break;
		}

		// During a forced purchase the back button reads as a plain back, because OnClickBuyCancel
		// then leaves the scene.
		if(! m_bForceBuyItem ) {
			m_BackButtonText.Text = TextDataManager.Change("C_SHOP_BUTTON_SELECT_OTHER");
		} else {
			m_BackButtonText.Text = TextDataManager.Change("C_GACHA_BUTTON_BACK");
		}
	}
	/// <summary>
	/// Builds the result texts once on its first frame from m_Result and the selected entry, using
	/// the same price rules as SelectItem.
	/// </summary>
	void ResultMode()
	{
		if(m_nCount == 0)
		{
			m_bWait = false;
			m_uiPanelManager.BringIn("ResultPanel");
			m_uiTextPanelManager.BringIn("Result");
			// The selection is read again, so the result describes the entry still selected in the
			// current list.
			Hashtable hash = (Hashtable)m_CurCoverFlowList.SelectItemData;
			string strResult = string.Empty;
			string strResTitle = string.Empty;
			string strResInfo2 = string.Empty;
			string strResInfo = string.Empty;
			
			string strOtherItemButton = TextDataManager.Change("C_SHOP_BUTTON_BUY_OTHER_ITEM");
			string strUseItem = TextDataManager.Change("C_SHOP_BUTTON_USE_ITEM");
			
			switch( m_Result ) {
			case IapManager.IapError.Success:
				strResult = "C_SHOP_TEXT_BUY_SUCCESS";
				break;
			case IapManager.IapError.Cancelled:
				strResult = "C_SHOP_TEXT_BUY_CANCELLED";
				break;
			case IapManager.IapError.Deferred:
				strResult = "C_SHOP_TEXT_BUY_DEFERRED";
				break;
			default:
				strResult = "C_SHOP_TEXT_BUY_FAILURE";
				break;
			}

			strResult = TextDataManager.Change(strResult);

			if(hash != null) {
				int nSelectItemId = (int)hash["Id"];

				ShopItemData itemData = null;
				IapShopItemData itemBFbPoint = null;
				
				if(m_nSubMode != (int)SUBMODE.BFBPOINT) {
					itemData = DataBase.ManagerBase<ShopItemDataManager, ShopItemData>.Get(nSelectItemId);
					
					if(itemData != null) {
						// Count owned after the purchase, as the server reply has already added
						// the bought stack.
						int nAlreadyHaveItemCount = GameStateManager.HaveItemStack(itemData.content[0].item_id);
						
						strResTitle += itemData.name;
						strResInfo += TextDataManager.Change("C_SHOP_LABEL_INFO") + itemData.description + "\n";
						
		
						int nMoney = itemData.money_price;
						string strPayTitle = TextDataManager.Change("C_SHOP_TEXT_BFBPOINT");
						
						if(m_nPayType == (int)ItemPurchaseType.Money){	
							if (CampaginSchedulesDataManager.IsSale())
							{
								if(CampaginSchedulesDataManager.IsSaleItemId(nSelectItemId))
								{
									nMoney = itemData.money_price_campaign;
								}
							}
							else
							{
								nMoney = itemData.money_price;
							}
							strPayTitle = TextDataManager.Change("C_SHOP_TEXT_BFBPOINT");
						}else if(m_nPayType == (int)ItemPurchaseType.GamePoint){
							nMoney = itemData.game_point_price;
							strPayTitle = TextDataManager.Change("C_SHOP_TEXT_MONEY");
						}else if(m_nPayType == (int)ItemPurchaseType.Invitaion){
							nMoney = itemData.invitation_point_price;
							strPayTitle = TextDataManager.Change("C_SHOP_TEXT_INVITATIONPOINT");
						}
						
						switch(m_nSubMode)
						{
						case (int)SUBMODE.ITEM:
							strResInfo += TextDataManager.Change("C_SHOP_LABEL_ITEM_COUNT") 
								+ nAlreadyHaveItemCount + "\n";
							
							strResInfo2 += strPayTitle +
								TextDataManager.Change("C_SHOP_LABEL_UNIT_PRICE") + nMoney + "\n";
							// Units shown are the per-entry quantity times the chosen count.
							// Example: 3 per entry and 2 bought shows 6, and a unit price of 50
							// gives a total of 100.
							strResInfo2 += TextDataManager.Change("C_SHOP_LABEL_BUY_COUNT")
								+ itemData.content[0].quantity * m_nItemNum + "\n";
							strResInfo2 += TextDataManager.Change("C_SHOP_LABEL_TOTAL_PRICE")
								+ m_nItemNum * nMoney + "\n";
							
							break;
						case (int)SUBMODE.AVATER:
							strResInfo2 += strPayTitle +
								TextDataManager.Change("C_SHOP_LABEL_PRICE") + nMoney + "\n";
							strOtherItemButton = TextDataManager.Change("C_SHOP_BUTTON_BUY_OTHER_ITEM");
							strUseItem = TextDataManager.Change("C_SHOP_BUTTON_USE_AVATER");
							break;
						case (int)SUBMODE.EMBELM:
							strResInfo2 += strPayTitle + TextDataManager.Change("C_SHOP_LABEL_PRICE") + nMoney + "\n";
							strOtherItemButton = TextDataManager.Change("C_SHOP_BUTTON_BUY_OTHER_EMBLEM");
							strUseItem = TextDataManager.Change("C_SHOP_BUTTON_USE_EMBLEM");
							break;
						case (int)SUBMODE.BFBITEM:
							strResInfo2 += TextDataManager.Change("C_SHOP_TEXT_BFBPOINT") +
								TextDataManager.Change("C_SHOP_LABEL_PRICE") + nMoney + "\n";
							strResInfo2 += TextDataManager.Change("C_SHOP_LABEL_BUY_COUNT")
								+ itemData.content[0].quantity * m_nItemNum + "\n";
							strResInfo2 += TextDataManager.Change("C_SHOP_LABEL_TOTAL_BFBPOINT")
								+ m_nItemNum * nMoney + "\n";
							break;
						}
					}
				}else{
					//ProductId
					itemBFbPoint = m_ProductDataArray[nSelectItemId];
					
					if(itemBFbPoint != null){
						strResTitle += itemBFbPoint.name;
						strResInfo += TextDataManager.Change("C_SHOP_LABEL_INFO") + itemBFbPoint.description + "\n";

						switch(m_nSubMode)
						{
						case (int)SUBMODE.BFBPOINT:
							strResInfo2 += TextDataManager.Change("C_SHOP_LABEL_PRICE") + itemBFbPoint.price + TextDataManager.Change("C_COMMON_CURRENCY_NAME");
							strOtherItemButton = TextDataManager.Change("C_SHOP_BUTTON_BUY_OTHER_ITEM");
							strUseItem = TextDataManager.Change("C_SHOP_BUTTON_USE_BFBPOINT");
							break;
						}
					}
				}	
			}
			
			m_labelResult.Text = strResult;
			m_labelResTitle.Text = strResTitle;
			m_labelResInfo.Text = strResInfo;
			m_labelResInfo2.Text = strResInfo2;
			
			if(! m_bForceBuyItem ) {
				m_OtherItemButtonText.Text = strOtherItemButton;
			} else {
				m_OtherItemButtonText.Text = TextDataManager.Change("C_GACHA_BUTTON_BACK");
			}
			m_UseItemButtonText.Text = strUseItem;
		}
	}
	/// <summary>
	/// Starts the store purchase requested by OnClickBuyOk once, then waits; the store result comes
	/// back through callbacks that switch to RESULT.
	/// </summary>
	void IapWaitMode()
	{
		bool bError = false;

		if (m_bRequestIap)
		{
			// m_nItemId holds the product index set by SelectItem for the BFBPOINT tab.
			IapShopItemData product = m_ProductDataArray[m_nItemId];
			
			if (product != null)
			{
				// Full store product id is the bundle prefix chosen in Start followed by the
				// product's own id.
				string strProductId = m_strBundleId;
				strProductId += product.product_id;

				// Marks this screen as waiting, so the result callbacks will show RESULT.
				m_bRequestIapBuy = true;

				// Listener path: fetches a payload from the API server, then
				// callbackMessageCreatePayload starts the purchase with it.
				if (! GameStateManager.EnabledProperPaymentTransaction) {
					m_strProductID = strProductId;
					
					Network.MessageCreatePayload message = new Network.MessageCreatePayload(
						new Network.Message.Callback(callbackMessageCreatePayload) );
					
					message.Send ();
					
					
				} else {

					
					int quantity = 1;

					// IapManager有利時

					byte[] requestData = null;
					
					string appUsername = null;
					// An application username is sent only when enabled and not empty; an empty
					// value is passed as null.
					if (GameStateManager.EnabledApplicationUsernameForPayment) {
						appUsername = GameStateManager.UserData.Value.application_username;
						appUsername = string.IsNullOrEmpty(appUsername) ? null : appUsername;
					}
					
					// Every error, including the ones named, shows the same purchase-disabled
					// dialog and then the result screen with that error.
					IapManager.IapErrorCallback onError = (error) =>
					{
						string errorName;
						switch( error ) {
						case IapManager.IapError.Cheat:
						case IapManager.IapError.BadArguments:
						case IapManager.IapError.BadConversion:
						default:
							// 課金処理に失敗
							errorName = "C_SHOP_TEXT_DISABLE_PURCHASE";
							break;
						}
						
						DialogManager.Instance.CallAppliDialog(TextDataManager.Change(errorName),
							SystemDialog.AppearanceType.Warning,
							SystemDialog.ButtonType.Ok);
						
						ChangeMode(MODE.RESULT);
						m_Result = error;
					};
					
					// The payload from the API server is turned into bytes and sent with the
					// payment request, so the later purchase event carries it back as RequestData.
					Network.Message.Callback callback = (message) =>
					{
						Network.MessageCreatePayload payload = (Network.MessageCreatePayload)message;
						requestData = IapManager.BytesFromString( payload.getPayload() );
						
						StartCoroutine(IapManager.Instance.WaitForProductsAndRequestPayment(
							strProductId,
							quantity,
							appUsername,
							requestData,
							onError));
						
						return true;
					};

					// APIサーバーにリクエストを作って購入リクエスト
					Network.Message messageCreatePayload = new Network.MessageCreatePayload(
						new Network.Message.Callback(callback)  );
					
					// Sent through the queue rather than directly, which orders it with the
					// purchase messages queued by the static handlers.
					m_ApiMessageQueue.Enqueue(messageCreatePayload);
				}
			}else{
				// A missing product shows the purchase-disabled dialog and a Failure result.
				bError = true;
			}
			
			// Cleared whether or not a request was made, so nothing is requested twice.
			m_bRequestIap = false;
		}
		if(bError)
		{
			DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_SHOP_TEXT_DISABLE_PURCHASE"),
				SystemDialog.AppearanceType.Warning,
				SystemDialog.ButtonType.Ok);
			
			ChangeMode( MODE.RESULT );
			m_Result = IapManager.IapError.Failure;
		}
	}

	//codeQueue用
	public void purchaseSucceededCallback(GooglePurchase purchase) {

		// Copies the store purchase into the parameters for the server check.
		sendParameterPurchaseShopBFBPoint.signature  = purchase.signature;
		sendParameterPurchaseShopBFBPoint.package_name  = purchase.packageName;
		sendParameterPurchaseShopBFBPoint.order_id  = purchase.orderId;
		sendParameterPurchaseShopBFBPoint.product_id  = purchase.productId;
		sendParameterPurchaseShopBFBPoint.developer_payload  = purchase.developerPayload;
		sendParameterPurchaseShopBFBPoint.purchase_time = purchase.purchaseTime.ToString();
		sendParameterPurchaseShopBFBPoint.purchase_state  = ((int)purchase.purchaseState).ToString();
		sendParameterPurchaseShopBFBPoint.purchase_token = purchase.purchaseToken;
		sendParameterPurchaseShopBFBPoint.user_id = GameStateManager.UserData.Value.id;

		// Only one pending receipt is stored; an older one still there is logged and then
		// overwritten below.
		if( SaveDataManager.Data.shop_signature != null ) {
			Debug.LogError("Shop lost old receipt=[" + SaveDataManager.Data.shop_signature + "]");
		}
		

		
		// The receipt is saved before the server call, so an unfinished report is still on disk
		// for recovery after a crash or failure.
		SaveDataManager.Data.purchase_user_id = sendParameterPurchaseShopBFBPoint.user_id;
		SaveDataManager.Data.shop_signature = sendParameterPurchaseShopBFBPoint.signature;
		SaveDataManager.Data.shop_package_name    = sendParameterPurchaseShopBFBPoint.package_name   ;
		SaveDataManager.Data.shop_order_id    = sendParameterPurchaseShopBFBPoint.order_id   ;
		SaveDataManager.Data.shop_product_id  = sendParameterPurchaseShopBFBPoint.product_id  ;
		SaveDataManager.Data.shop_developer_payload     = sendParameterPurchaseShopBFBPoint.developer_payload    ;
		SaveDataManager.Data.shop_purchase_time    = sendParameterPurchaseShopBFBPoint.purchase_time   ;
		SaveDataManager.Data.shop_purchase_state     = sendParameterPurchaseShopBFBPoint.purchase_state   ;
		SaveDataManager.Data.shop_purchase_token     = sendParameterPurchaseShopBFBPoint.purchase_token   ;
		
		SaveDataManager.Save();

		// さらに上書きされないようにセットした瞬間保存
		new MessagePurchaseShopBFBPointStateAndroid (
			new Network.Message.Callback((Network.Message message) =>
          	{
				bool bIsSuccess = false;
				MessagePurchaseShopBFBPointStateAndroid msg =	(MessagePurchaseShopBFBPointStateAndroid)message;

				// On server success the product is consumed, the balance is updated only if the
				// reply is for the current user, and the saved receipt is cleared. On failure the
				// receipt stays saved and the screen mode is left as it is.
				if( message.IsSuccess ) {
					GoogleIAB.consumeProduct( SaveDataManager.Data.shop_product_id );
					UserData userData = GameStateManager.UserData.Value;
					
					if(userData.id == msg.UserID) {
						userData.money = msg.Money;
						userData.AfterSetup();
					}

					SaveDataManager.Data.shop_signature = null;
					SaveDataManager.Data.shop_package_name    = null;
					SaveDataManager.Data.shop_order_id    = null;
					SaveDataManager.Data.shop_product_id  = null;
					SaveDataManager.Data.shop_developer_payload     = null;
					SaveDataManager.Data.shop_purchase_time    = null;
					SaveDataManager.Data.shop_purchase_state     = null;
					SaveDataManager.Data.shop_purchase_token     = null;
					
					SaveDataManager.Save();

					bIsSuccess = true;

					SendAnalysisData();

				}
				
				if(! bIsSuccess) {
					return bIsSuccess;
				}

				// The purchase was completed but not started from this screen, so the balance is
				// updated without showing a result.
				if(! m_bRequestIapBuy) {
					Debug.LogError("SKIP VIEW: purchaseSuccessful receipt=" + sendParameterPurchaseShopBFBPoint.signature);
					return true;
				}
				
				m_bRequestIapBuy = false;
				ChangeMode(MODE.RESULT);
				// bIsSuccess is always true here, since failures returned above; m_Result is set
				// in the same frame as ChangeMode, so it is ready when ResultMode runs next frame.
				m_Result = bIsSuccess == true ? IapManager.IapError.Success : IapManager.IapError.Failure;


				return bIsSuccess;
	        } ),
			sendParameterPurchaseShopBFBPoint).Send();	
	}

	/// <summary>
	/// Billing listener failure: shows a Failure result if this screen started the purchase,
	/// otherwise only logs.
	/// </summary>
	public void purchaseFailedCallback(string strError) {

		if(! m_bRequestIapBuy) {
			Debug.LogError("SKIP VIEW: purchaseFailed error=" + strError);
			
			return;
		}
		
		m_bRequestIapBuy = false;
		ChangeMode(MODE.RESULT);
		m_Result = IapManager.IapError.Failure;

	}

	/// <summary>
	/// Listener path callback for the payload message: on success it keeps the payload and starts
	/// the purchase of the product id saved by IapWaitMode. It returns false for a null or failed
	/// message, and then no purchase starts.
	/// </summary>
	public bool callbackMessageCreatePayload(Network.Message pMessage) {

		if( pMessage != null ) {
			Network.MessageCreatePayload messageCreatePayload = (Network.MessageCreatePayload)pMessage;
			
			if( messageCreatePayload != null && messageCreatePayload.IsSuccess) {
				m_strDeveloperPayload = messageCreatePayload.getPayload();

				BFBGoogleIABEventListener.purchaseProduct(
					                                          m_strProductID,
					                                          m_strDeveloperPayload,
					                                          purchaseSucceededCallback, 
					                                          purchaseFailedCallback);

				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Builds the ITEM list; each entry's "Id" is the shop item id, which SelectMode and SelectItem
	/// look up later.
	/// </summary>
	void SetupItemTab()
	{
		m_WindowTtileItem.active = m_WindowTtileAvater.active = m_WindowTtileEmblem.active = false;

		GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
		GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);

		GameStateManager.DeactivateChildren( m_objBuyButton, false );
		GameStateManager.DeactivateChildren( m_objDetailButton, false );

		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);

		m_objBuyButton.SetActiveRecursively( false );
		m_objDetailButton.SetActiveRecursively( false );

		m_ItemCoverFlowList.Clear();

		// リストを作成
		ShopItemData[] dataArray = ShopItemDataManager.MakeList( ShopItemCategoryId.ITEM );
		
		// The array is sized to the list, so every slot is filled in the loop.
		Hashtable[] hashArray = new Hashtable[dataArray.Length];
		
		int nCount = 0;
		
		foreach (ShopItemData data in dataArray)
		{
			hashArray[nCount] = new Hashtable();
			hashArray[nCount].Add("Name", data.name);
			hashArray[nCount].Add("Id", data.id);
			hashArray[nCount].Add("Type", CoverFlowListItem.LIST_TYPE_SHOP);
			hashArray[nCount].Add("SetItemID", data.id);
			hashArray[nCount].Add("Image", m_strIconPath + data.icon_id);
			
			++nCount;
		}
		
		Type type = typeof(CoverFlowListItem);
		m_ItemCoverFlowList.SetItem (type, hashArray);
	}

	/// <summary>
	/// Builds the avatar set list, resetting the selection and labels; the parameter is not read.
	/// </summary>
	void SetupAvaterTab(int nAvaterType)
	{
		m_WindowTtileItem.active = m_WindowTtileAvater.active = m_WindowTtileEmblem.active = false;
		GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
		GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
		GameStateManager.DeactivateChildren( m_objBuyButton, false );
		GameStateManager.DeactivateChildren( m_objDetailButton, false );
		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);
		m_objBuyButton.SetActiveRecursively( false );
		m_objDetailButton.SetActiveRecursively( false );

		m_AvaterCoverFlowList.Clear();
		m_AvaterCoverFlowList.SelectIndex = -1;
		m_nSelect = -1;
		m_nLastSelect = -1;
		m_labelName.Text = string.Empty;
		m_labelDescription1.Text = string.Empty;
		
		// リストを作成
		ShopItemData[] dataArray = ShopItemDataManager.MakeList( ShopItemCategoryId.AVATAR_SET );
		Hashtable[] hashArray = new Hashtable[dataArray.Length];
		
		int nCount = 0;
		
		foreach (ShopItemData data in dataArray)
		{
			hashArray[nCount] = new Hashtable();
			hashArray[nCount].Add("Name", data.name);
			hashArray[nCount].Add("Id", data.id);
			hashArray[nCount].Add("Type", CoverFlowListItem.LIST_TYPE_SHOP);
			hashArray[nCount].Add("SetItemID", data.id);
			hashArray[nCount].Add("Image", m_strIconPath + data.icon_id);
			
			++nCount;
		}
		
		Type type = typeof(CoverFlowListItem);
		m_AvaterCoverFlowList.SetItem (type, hashArray);
	}
	/// <summary>
	/// Builds the emblem list; images come from the emblem path instead of the item icon path.
	/// </summary>
	void SetupEmblemTab()
	{
		m_WindowTtileItem.active = m_WindowTtileAvater.active = m_WindowTtileEmblem.active = false;
		
		GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
		GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
		
		GameStateManager.DeactivateChildren( m_objBuyButton, false );
		GameStateManager.DeactivateChildren( m_objDetailButton, false );

		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);

		m_objBuyButton.SetActiveRecursively( false );
		m_objDetailButton.SetActiveRecursively( false );

		m_EmblemCoverFlowList.Clear();
		
		// リストを作成
		ShopItemData[] dataArray = ShopItemDataManager.MakeList( ShopItemCategoryId.EMBLEM );
		
		Hashtable[] hashArray = new Hashtable[dataArray.Length];
		
		int nCount = 0;
		
		foreach (ShopItemData data in dataArray)
		{
			hashArray[nCount] = new Hashtable();
			hashArray[nCount].Add("Name", data.name);
			hashArray[nCount].Add("Id", data.id);
			hashArray[nCount].Add("Type", CoverFlowListItem.LIST_TYPE_SHOP);
			hashArray[nCount].Add("SetItemID", data.id);
			hashArray[nCount].Add("Image", m_strEmblemPath + data.icon_id);
			++nCount;
		}
		
		Type type = typeof(CoverFlowListItem);
		m_EmblemCoverFlowList.SetItem (type, hashArray);
	}

	/// <summary>
	/// Lists every shop entry with a non-zero sale_money flag from all categories, in two passes:
	/// the first counts matches to size the array, the second fills it. Example: if 3 of 10 entries
	/// have the flag, the array has 3 slots filled in table order.
	/// </summary>
	void SetupBFBItemTab()
	{
		m_WindowTtileItem.active = m_WindowTtileAvater.active = m_WindowTtileEmblem.active = false;
		GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
		GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
		GameStateManager.DeactivateChildren( m_objBuyButton, false );
		GameStateManager.DeactivateChildren( m_objDetailButton, false );

		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);
		m_objBuyButton.SetActiveRecursively( false );
		m_objDetailButton.SetActiveRecursively( false );

		m_BFBItemCoverFlowList.Clear();

		// リストを作成
		int nCount = (int)DataBase.ManagerBase<ShopItemDataManager, ShopItemData>.Count;
		
		int nListItemCount = 0;
		ShopItemData[] dataArray = DataBase.ManagerBase<ShopItemDataManager, ShopItemData>.AllDataToArray;
		for (int i = 0 ; i < nCount ; i++ )
		{
			ShopItemData data = dataArray[i];
			
			if(data.sale_money != 0)
			{
				++nListItemCount;
			}
		}
		
		Hashtable[] hashArray = new Hashtable[nListItemCount];
		
		int nActiveListItemCount = 0;
		for (int i = 0 ; i < nCount ; i++ )
		{
			ShopItemData data = dataArray[i];
			
			if(data.sale_money != 0)
			{
				hashArray[nActiveListItemCount] = new Hashtable();
				hashArray[nActiveListItemCount].Add("Name", data.name);
				hashArray[nActiveListItemCount].Add("Id", data.id);
				hashArray[nActiveListItemCount].Add("Type", CoverFlowListItem.LIST_TYPE_SHOP);
				hashArray[nActiveListItemCount].Add("SetItemID", data.id);
				hashArray[nActiveListItemCount].Add("Image", m_strIconPath + data.icon_id);
				++nActiveListItemCount;
			}
		}
		
		Type type = typeof(CoverFlowListItem);
		m_BFBItemCoverFlowList.SetItem (type, hashArray);
	}

	/// <summary>
	/// Builds the point product list for the user's domain division and keeps the products in
	/// m_ProductDataArray with the same index stored as "Id".
	/// </summary>
	void SetupBFBPointTab()
	{
		m_WindowTtileItem.active = m_WindowTtileAvater.active = m_WindowTtileEmblem.active = false;
		GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
		GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
		GameStateManager.DeactivateChildren( m_objBuyButton, false );
		GameStateManager.DeactivateChildren( m_objDetailButton, false );

		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);
		m_objBuyButton.SetActiveRecursively( false );
		m_objDetailButton.SetActiveRecursively( false );

		m_BFBPointCoverFlowList.Clear();

		// IapShopItem作成
		DomainData domain = DataBase.ManagerBase<DomainDataManager, DomainData>.Get(
					GameStateManager.UserData.Value.domain_id);
		
		IapShopItemData[] items = IapShopItemDataManager.MakeList(
				Target, domain.division_id);
		
		int itemCount = items.Length;

		// リストを作成		
		Hashtable[] hashArray = new Hashtable[itemCount];
		m_ProductDataArray = new IapShopItemData[itemCount];

		m_BFBPointCoverFlowList.Clear();
		
		for (int i = 0 ; i < itemCount ; i++ )
		{
			IapShopItemData itemData = items[i];
			
			m_ProductDataArray[i] = itemData;
			
			hashArray[i] = new Hashtable();
			hashArray[i].Add("Name", itemData.name);
			// Product index, not the product's own id; the product id goes in "SetItemID".
			hashArray[i].Add("Id", i);
			hashArray[i].Add("Type", CoverFlowListItem.LIST_TYPE_IAP);
			hashArray[i].Add("SetItemID", itemData.id);
			hashArray[i].Add("Image", m_strIconPath + itemData.image_id);
		}
		
		Type type = typeof(CoverFlowListItem);
		m_BFBPointCoverFlowList.SetItem (type, hashArray);
	}


	/// <summary>
	/// Makes the same product list as SetupBFBPointTab, only to check it is not null; on null, the
	/// dialog's callback sends the player back to login.
	/// </summary>
	void CheckInAppPurchaseProducts()
	{
		DomainData domain = DataBase.ManagerBase<DomainDataManager, DomainData>.Get(
			GameStateManager.UserData.Value.domain_id);
		
		IapShopItemData[] items = IapShopItemDataManager.MakeList(Target, domain.division_id);
		
		if (items == null) {

			DialogManager.Instance.CallAppliDialog(
			TextDataManager.Change("C_SHOP_ERROR_IAP_MAKE_LIST"),
			SystemDialog.AppearanceType.Warning,
			SystemDialog.ButtonType.Ok,
			delegate(Dialog dialog, int result) {
				GameStateManager.GotoLogin();
			});

			return;
		}
	}






	/// <summary>
	/// Removes the avatar preview and hides the flat item preview.
	/// </summary>
	public void DestroyPreviewObj() {
		Destroy(m_PreviewParent);
		foreach(GameObject player in m_PreviewPlayer) {
			Destroy(player);
		}
		
		m_PreviewItemObj.active = false;
	}
	
	/// <summary>
	/// Keeps m_nPayType in step with the selector; Index is the pay type minus one.
	/// </summary>
	public void OnSelPayType() {
		m_nPayType = m_PayTypeSelect.Index + 1;
	}
	
	//カテゴリータブ
	public void OnClickItemTab()
	{
		ClickItemTab(true);
	}

	/// <summary>
	/// Opens the item list and requests SELECT. With clearSelect false the list keeps its selected
	/// index, which the return paths from confirmation and result use to keep the user's place.
	/// </summary>
	public void ClickItemTab(bool clearSelect)
	{
		DestroyPreviewObj();

		m_WindowTtileItem.active = m_WindowTtileAvater.active = m_WindowTtileEmblem.active = false;
		GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
		GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
		GameStateManager.DeactivateChildren( m_objBuyButton, false );
		GameStateManager.DeactivateChildren( m_objDetailButton, false );
		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);
		m_objBuyButton.SetActiveRecursively( false );
		m_objDetailButton.SetActiveRecursively( false );

		m_labelName.Text = string.Empty;
		m_labelDescription1.Text = string.Empty;
		m_uiPanelManager.BringIn("ItemPanel");
		m_uiTextPanelManager.BringIn("Select");
		m_nSelect = -1;
		m_nLastSelect = -1;
		
		ChangeMode(MODE.SELECT);
		// m_nLastSelect is -1 from above, so SelectMode refills the labels for any kept selection.
		m_nSubMode = (int)SUBMODE.ITEM;
		m_CurCoverFlowList = m_ItemCoverFlowList;
		if (clearSelect)
		{
			m_CurCoverFlowList.SelectIndex = -1;
		}
	}

	public void OnClickAvaterTab()
	{
		ClickAvaterTab(true);
	}

	/// <summary>
	/// Same as ClickItemTab but for the avatar list and panel.
	/// </summary>
	public void ClickAvaterTab(bool clearSelect)
	{
		DestroyPreviewObj();
		
		m_WindowTtileItem.active = m_WindowTtileAvater.active =m_WindowTtileEmblem.active = false;
		GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
		GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
		GameStateManager.DeactivateChildren( m_objBuyButton, false );
		GameStateManager.DeactivateChildren( m_objDetailButton, false );

		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);
		m_objBuyButton.SetActiveRecursively( false );
		m_objDetailButton.SetActiveRecursively( false );
		m_labelName.Text = string.Empty;
		m_labelDescription1.Text = string.Empty;
		m_uiPanelManager.BringIn("AvaterPanel");
		m_uiTextPanelManager.BringIn("Select");
		m_nSelect = -1;
		m_nLastSelect = -1;
		
		ChangeMode(MODE.SELECT);
		m_nSubMode = (int)SUBMODE.AVATER;
		m_CurCoverFlowList = m_AvaterCoverFlowList;
		if (clearSelect)
		{
			m_CurCoverFlowList.SelectIndex = -1;
		}
		
		OnClickShirt();
	}

	public void OnClickEmblemTab()
	{
		ClickEmblemTab(true);
	}

	/// <summary>
	/// Same as ClickItemTab but for the emblem list and panel.
	/// </summary>
	public void ClickEmblemTab(bool clearSelect)
	{
		DestroyPreviewObj();
		
		m_WindowTtileItem.active = m_WindowTtileAvater.active =m_WindowTtileEmblem.active = false;
		GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
		GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
		
		GameStateManager.DeactivateChildren( m_objBuyButton, false );
		GameStateManager.DeactivateChildren( m_objDetailButton, false );

		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);

		m_objBuyButton.SetActiveRecursively( false );
		m_objDetailButton.SetActiveRecursively( false );

		m_labelName.Text = string.Empty;
		m_labelDescription1.Text = string.Empty;
		m_uiPanelManager.BringIn("EmblemPanel");
		m_uiTextPanelManager.BringIn("Select");
		m_nSelect = -1;
		m_nLastSelect = -1;
		
		ChangeMode(MODE.SELECT);
		m_nSubMode = (int)SUBMODE.EMBELM;
		m_CurCoverFlowList = m_EmblemCoverFlowList;
		if (clearSelect)
		{
			m_CurCoverFlowList.SelectIndex = -1;
		}
	}

	public void OnClickBFBItemTab()
	{
		ClickBFBItemTab(true);
	}

	/// <summary>
	/// Shows the same ITEM tab; no code path sets SUBMODE.BFBITEM.
	/// </summary>
	public void ClickBFBItemTab(bool clearSelect)
	{
		ClickItemTab(clearSelect);
	}

	public void OnClickBFBPointButton()
	{
		ClickBFBPointButton(true);
	}

	/// <summary>
	/// Same as ClickItemTab but for the point product list and panel, setting SUBMODE.BFBPOINT.
	/// </summary>
	public void ClickBFBPointButton(bool clearSelect)
	{
		DestroyPreviewObj();
		m_WindowTtileItem.active = m_WindowTtileAvater.active = m_WindowTtileEmblem.active = false;
		GameStateManager.DeactivateChildren(m_NumSelect.gameObject, false);
		GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, false);
		GameStateManager.DeactivateChildren( m_objBuyButton, false );
		GameStateManager.DeactivateChildren( m_objDetailButton, false );

		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);
		m_objBuyButton.SetActiveRecursively( false );
		m_objDetailButton.SetActiveRecursively( false );

		m_labelName.Text = string.Empty;
		m_labelDescription1.Text = string.Empty;
		m_uiPanelManager.BringIn("BFBPointPanel");
		m_uiTextPanelManager.BringIn("Select");
		m_nSelect = -1;
		m_nLastSelect = -1;
		
		ChangeMode(MODE.SELECT);
		m_nSubMode = (int)SUBMODE.BFBPOINT;
		m_CurCoverFlowList = m_BFBPointCoverFlowList;
		if (clearSelect)
		{
			m_CurCoverFlowList.SelectIndex = -1;
		}
	}

	/// <summary>
	/// Sets the layer on the object and, recursively, on all its descendants.
	/// </summary>
	void ChangeTargetLayer(Transform target, string layerName)
	{
		target.gameObject.layer = LayerMask.NameToLayer(layerName);
		foreach (Transform child in target)
		{
			child.gameObject.layer = LayerMask.NameToLayer(layerName);
			ChangeTargetLayer(child, layerName);
		}
	}

	/// <summary>
	/// Hides the list controls and opens the confirmation, unless a request is still pending.
	/// </summary>
	public void OnClickBuy()
	{
		m_WindowTtileItem.active = m_WindowTtileAvater.active =m_WindowTtileEmblem.active = false;
		
		GameStateManager.DeactivateChildren( m_NumSelect.gameObject, false );
		GameStateManager.DeactivateChildren( m_PayTypeSelect.gameObject, false );

		GameStateManager.DeactivateChildren( m_objBuyButton, false );
		GameStateManager.DeactivateChildren( m_objDetailButton, false );
		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);

		m_objBuyButton.SetActiveRecursively( false );
		m_objDetailButton.SetActiveRecursively( false );

		// The controls are hidden before this check, so they stay hidden even when the click is
		// ignored.
		if (m_bWait)
		{
			return;
		}
		
		OnSelectItem();
		CameraUtility.setupCamera();
	}
	
	/// <summary>
	/// Same as OnClickBuy but without resetting the camera.
	/// </summary>
	public void OnClickDetail()
	{
		
		m_WindowTtileItem.active = m_WindowTtileAvater.active =m_WindowTtileEmblem.active = false;

			GameStateManager.DeactivateChildren( m_NumSelect.gameObject, false );
		GameStateManager.DeactivateChildren( m_PayTypeSelect.gameObject, false );

		GameStateManager.DeactivateChildren( m_objBuyButton, false );
		GameStateManager.DeactivateChildren( m_objDetailButton, false );
		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);

		m_objBuyButton.SetActiveRecursively( false );
		m_objDetailButton.SetActiveRecursively( false );

		if (m_bWait)
		{
			return;
		}
		
		OnSelectItem();
	}
	
	public void OnSelectItem()
	{
		SelectItem();
	}
	
	/// <summary>
	/// Builds the confirmation for the selected entry and switches to CONF. Nothing happens while
	/// waiting, with no list, or with no selection. For avatar sets it also builds the two-model
	/// preview.
	/// </summary>
	public void SelectItem()
	{
		if (m_bWait)
		{
			return;
		}
		
		if (m_CurCoverFlowList == null)
		{
			return;
		}
		
		if (m_CurCoverFlowList.SelectIndex < 0)
		{
			return;
		}

		m_nItemNum = 1;
		
		switch(m_nSubMode)
		{
		case (int)SUBMODE.ITEM:
		case (int)SUBMODE.BFBITEM:
			// Only item tabs read the quantity selector; others always buy 1.
			m_nItemNum = m_NumSelect.Index + 1;
			break;
		}


		m_nSelect = m_CurCoverFlowList.SelectIndex;
		Hashtable hash = (Hashtable)m_CurCoverFlowList.SelectItemData;
		Transform objCoverFlowSelectedItem = (Transform)m_CurCoverFlowList.SelectItem;


		// Needs both the list item object, for its texture, and its data; if either is missing,
		// the mode stays unchanged.
		if(objCoverFlowSelectedItem != null && hash != null && m_nSelect >= 0)
		{

			CoverFlowListItem coverFlowItem = objCoverFlowSelectedItem.GetComponent<CoverFlowListItem>();
			
			ChangeMode( MODE.CONF );
			m_uiPanelManager.BringIn("ConfPanel");
			m_uiTextPanelManager.BringIn("Conf");
			int nItemId = (int)hash["Id"];

			string strShopConfTitle = string.Empty;
			string strShopConfInfo2 = string.Empty;
			string strShopConfInfo = string.Empty;
			
			ShopItemData itemData = null;
			IapShopItemData itemBFbPoint = null;
			
			// Reset so a failed lookup leaves no stale id; the branches below set it again.
			m_nItemId = -1;
			
			switch(m_nSubMode)
			{
			case (int)SUBMODE.ITEM:
			case (int)SUBMODE.EMBELM:
			case (int)SUBMODE.BFBITEM:
				itemData = DataBase.ManagerBase<ShopItemDataManager, ShopItemData>.Get(nItemId);
				m_PreviewItemObj.renderer.material.mainTexture = coverFlowItem.GetItemTexture();

				m_PreviewItemObj.active = true;
				break;
			case (int)SUBMODE.BFBPOINT:
				m_nItemId = nItemId;
				itemBFbPoint = m_ProductDataArray[nItemId];

				m_PreviewItemObj.renderer.material.mainTexture = coverFlowItem.ItemTexture;
				m_PreviewItemObj.active = true;
				break;
			case (int)SUBMODE.AVATER:
				itemData = DataBase.ManagerBase<ShopItemDataManager, ShopItemData>.Get(nItemId);
				
				if(itemData != null) {
					UserData userData = GameStateManager.UserData.Value;
					
					if(userData != null) {
						// Starts from the user's current uniforms and lays the set's items over
						// them, so the preview shows the set combined with the user's other items.
						UniformAvatarInfomation[] StuffItems = userData.GetUniforms();
						
						foreach(ShopItemContentData content in itemData.content) {
							ItemData item = content.itemData;
							item.SetupUniform(ref StuffItems);
						}
						
						m_PreviewItemObj.active = false;
						DestroyPreviewObj();
						m_fRotY = -45.0f;
						
						m_PreviewParent = new GameObject("Preview parent");
						// z is fixed at 550 while x and y come from the preview anchor.
						m_PreviewParent.transform.position = new Vector3(m_posPreview.transform.position.x, m_posPreview.transform.position.y, 550.0f);
						
						PlayerAvatar.AvatarInfomation playerAvatarInfo = new PlayerAvatar.AvatarInfomation();
						PlayerAvatarInfomation avatarInfomation = new PlayerAvatarInfomation();
						
						// One model per player type, with type values used as indexes into
						// StuffItems and m_PreviewPlayer. The keeper wears 1 at x -75 facing
						// forward; others wear 10 at x +75 turned -45 degrees.
						for(PlayerAvatarType type = PlayerAvatarType.FieldPlayer ; type <= PlayerAvatarType.GoalKeeper ; type++) {
							int number = type== PlayerAvatarType.GoalKeeper ? 1 : 10;
							float rotY = type == PlayerAvatarType.GoalKeeper ? 0.0f : -45.0f;
							float posX = type == PlayerAvatarType.GoalKeeper ? -75.0f : 75.0f;
							
							avatarInfomation.uniform = StuffItems[(int)type];
							
							Texture[] emblemTexture = null;
							
							avatarInfomation.number = number;
							
							playerAvatarInfo.SetInfomation(avatarInfomation, emblemTexture);
							
							PlayerAvatar.AvatarController avatar = 
								PlayerAvatar.AvatarController.Create(playerAvatarInfo);
							
							avatar.name = "Preview " + type.ToString();
							avatar.gameObject.transform.localScale = new Vector3(140.0f, 140.0f, 140.0f);
							avatar.gameObject.transform.localRotation = 
								Quaternion.Euler(new Vector3(0.0f, rotY, 0.0f));
							
							// Placed in world terms before it is parented below, so the offset is
							// added to the parent's position.
							avatar.gameObject.transform.localPosition = m_PreviewParent.transform.position + new Vector3(posX, -145.0f, 0.0f);
							ChangeTargetLayer(avatar.gameObject.transform, "Default");

							avatar.PlayAnimation(PlayerAvatar.AnimationId.C_Select, PlayMode.StopSameLayer);
							
							m_PreviewPlayer[(int)type] = avatar.gameObject;
							
							avatar.gameObject.transform.parent = m_PreviewParent.transform;
						}

						// iPad
						setAvaterCameraLayerForIPad (m_PreviewParent);

					}
				}
				break;
			}
			
			// Shared by ITEM, EMBELM, BFBITEM and AVATER: fixes m_nItemId to the shop item id,
			// reads the pay type from the selector and prices it as SelectMode does.
			if(itemData != null)
			{
				int nSelectItemId = itemData.id;
				int nAlreadyHaveItemCount = GameStateManager.HaveItemStack(itemData.content[0].item_id);
				
				m_nItemId = nSelectItemId;
				strShopConfTitle += itemData.name;
				
				strShopConfInfo += TextDataManager.Change("C_SHOP_LABEL_INFO") + itemData.description + "\n";
				
				m_nPayType = m_PayTypeSelect.Index + 1;
				
				int nMoney = itemData.money_price;
				string strPayTitle = TextDataManager.Change("C_SHOP_TEXT_BFBPOINT");
				
				if(m_nPayType == (int)ItemPurchaseType.Money){
					if (CampaginSchedulesDataManager.IsSale())
					{
						if(CampaginSchedulesDataManager.IsSaleItemId(nSelectItemId))
						{
							nMoney = itemData.money_price_campaign;
						}
					}
					else
					{
						nMoney = itemData.money_price;
					}
					strPayTitle = TextDataManager.Change("C_SHOP_TEXT_BFBPOINT");
				}else if(m_nPayType == (int)ItemPurchaseType.GamePoint){
					nMoney = itemData.game_point_price;
					strPayTitle = TextDataManager.Change("C_SHOP_TEXT_MONEY");
				}else if(m_nPayType == (int)ItemPurchaseType.Invitaion){
					nMoney = itemData.invitation_point_price;				
					strPayTitle = TextDataManager.Change("C_SHOP_TEXT_INVITATIONPOINT");
				}

				
				switch(m_nSubMode)
				{
				case (int)SUBMODE.ITEM:
					strShopConfInfo2 += TextDataManager.Change("C_SHOP_LABEL_ITEM_COUNT")
							+ nAlreadyHaveItemCount + "\n";
					
					strShopConfInfo2 += strPayTitle +
							TextDataManager.Change("C_SHOP_LABEL_UNIT_PRICE") + nMoney + "\n";
					// Units are quantity times count. Example: 5 per entry times 3 chosen shows
					// 15; a unit price of 20 gives a total of 60.
					strShopConfInfo2 += TextDataManager.Change("C_SHOP_LABEL_BUY_COUNT")
							+ itemData.content[0].quantity * m_nItemNum + "\n";
					strShopConfInfo2 += TextDataManager.Change("C_SHOP_LABEL_TOTAL_PRICE")
							+ m_nItemNum * nMoney + "\n";
					
					break;
				case (int)SUBMODE.AVATER:
					strShopConfInfo2 += strPayTitle +
							TextDataManager.Change("C_SHOP_LABEL_PRICE") + nMoney + "\n";
					break;
				case (int)SUBMODE.EMBELM:
					strShopConfInfo2 += strPayTitle +
						TextDataManager.Change("C_SHOP_LABEL_PRICE") + nMoney + "\n";
					break;
				case (int)SUBMODE.BFBITEM:
					strShopConfInfo2 += TextDataManager.Change("C_SHOP_TEXT_BFBPOINT") +
							TextDataManager.Change("C_SHOP_LABEL_PRICE") + nMoney + "\n";
					strShopConfInfo2 += TextDataManager.Change("C_SHOP_LABEL_BUY_COUNT")
							+ itemData.content[0].quantity * m_nItemNum + "\n";
					strShopConfInfo2 += TextDataManager.Change("C_SHOP_LABEL_TOTAL_BFBPOINT")
							+ m_nItemNum * nMoney + "\n";
					break;
				}
			}
			else if(itemBFbPoint != null)
			{
				// For point products m_nItemId stays the product index.
				m_nItemId = nItemId;
				strShopConfTitle += itemBFbPoint.name;
				
				strShopConfInfo += TextDataManager.Change("C_SHOP_LABEL_INFO") + itemBFbPoint.description + "\n";
				
				strShopConfInfo2 += TextDataManager.Change("C_SHOP_LABEL_PRICE") 
					+ itemBFbPoint.price + TextDataManager.Change("C_COMMON_CURRENCY_NAME") + "\n";
			}
			
			m_labelConfTitle.Text = strShopConfTitle;
			m_labelConfInfo.Text = strShopConfInfo;
			m_labelConfInfo2.Text = strShopConfInfo2;
		}
	}

	//iPadに向けてLayerを変更する。
	private void setAvaterCameraLayerForIPad(GameObject pGameObject) {
		if (pGameObject == null)
		{
			return;
		}
		if(CameraUtility.CheckGameScreen()) {
			for(int i = 0; i < pGameObject.transform.GetChildCount(); ++i) {
				this.setAvaterCameraLayerForIPad(pGameObject.transform.GetChild(i).gameObject);
			}
			pGameObject.layer = LayerMask.NameToLayer("GUI-Standard");
		}
	}

	/// <summary>
	/// Runs the checks and starts the purchase. In-game items go to the server at once; point
	/// products set m_bRequestIap and wait for IapWaitMode. Each refusal shows a dialog and returns
	/// before the wait panel.
	/// </summary>
	public void OnClickBuyOk()
	{
		if (m_bWait)
		{
			return;
		}
		
		if (m_CurCoverFlowList.SelectIndex < 0)
		{
			return;
		}
		
		UserData userData = GameStateManager.UserData.Value;
		
		if (userData == null)
		{
			return;
		}

		if (m_nSubMode != (int)SUBMODE.BFBPOINT)
		{
			bool bMoney = true;
			int nItemCount = 0;
			
			Hashtable hash = (Hashtable)m_CurCoverFlowList.SelectItemData;
			if(hash != null)
			{
				int nItemId = (int)hash["Id"];

				ShopItemData itemData = DataBase.ManagerBase<ShopItemDataManager, ShopItemData>.Get(nItemId);
				
				if(itemData != null)
				{
					int nMoney = 0;
					long nHaveMoney = 0;

					// Payment type is fixed by the entry's first non-zero sale flag, in the order
					// money, game point, invitation point, overriding the selector.
					if(itemData.sale_money != 0)
					{
						m_nPayType = (int)ItemPurchaseType.Money;
					}else if(itemData.sale_game_point != 0)
					{
						m_nPayType = (int)ItemPurchaseType.GamePoint;
					}else if(itemData.sale_invitation_point != 0)
					{
						m_nPayType = (int)ItemPurchaseType.Invitaion;
					}

					switch(m_nSubMode)
					{
					case (int)SUBMODE.ITEM:
						// Stackチェック
					case (int)SUBMODE.BFBITEM:
						nItemCount = m_nItemNum;
						break;
					case (int)SUBMODE.AVATER:
					case (int)SUBMODE.EMBELM:
						nItemCount = 1;
						break;
					default:
						return;
					}

					switch(m_nSubMode)
					{
					case (int)SUBMODE.ITEM:
						// Stackチェック
					case (int)SUBMODE.BFBITEM:
			            // Refuses a purchase that would go over the stack limit. Example: with
			            // MAX_ITEM_STACK 99, 95 owned and 5 per entry, buying 1 gives 100 and is
			            // refused, while 4 owned gives 99 and is allowed.
			            int nStackMax = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get ("MAX_ITEM_STACK").intValue;
			            int nStackHave = GameStateManager.HaveItemStack(itemData.content[0].item_id);
			            int nStackBuy = itemData.content[0].quantity * nItemCount;
			            
			            if (nStackHave + nStackBuy > nStackMax)
			            {
							DialogManager.Instance.CallAppliDialog(
								string.Format(TextDataManager.Change("C_SHOP_TEXT_OVER_LIMIT"), nStackMax),
								SystemDialog.AppearanceType.Warning,
								SystemDialog.ButtonType.Ok);
							
							return;
			            }
						break;
					case (int)SUBMODE.AVATER:
						// 所持チェック
						bMoney = ! checkAlreadyHaveAvater(itemData);
						break;
					case (int)SUBMODE.EMBELM:
						// 所持チェック
						bMoney = ! checkAlreadyHaveEmblem(itemData);
						break;
					}

					if( ! bMoney ) {
						DialogManager.Instance.CallAppliDialog(
						TextDataManager.Change("C_SHOP_TEXT_ALREADY_HAVE"),
						SystemDialog.AppearanceType.Warning,
						SystemDialog.ButtonType.Ok);
						return;
					}

					int nMoney2 = itemData.money_price;
					
					if (CampaginSchedulesDataManager.IsSale())
					{
						if(CampaginSchedulesDataManager.IsSaleItemId(itemData.id))
						{
							nMoney2 = itemData.money_price_campaign;
						}
					}
					else
					{
						nMoney2 = itemData.money_price;
					}

					// Fieldチェック
					switch(m_nSubMode)
					{
					case (int)SUBMODE.ITEM:
						// ITEM multiplies the unit price by the count; AVATER and EMBELM charge
						// one unit. Example: 3 items at 40 need 120, so 100 on hand fails.
						switch(m_nPayType)
						{
						case (int)ItemPurchaseType.Money:
							nHaveMoney = userData.money;
							nMoney = nItemCount * nMoney2;
							break;
						case (int)ItemPurchaseType.GamePoint:
							nHaveMoney = userData.game_point;
							nMoney = nItemCount * itemData.game_point_price;
							break;
						case (int)ItemPurchaseType.Invitaion:
							nHaveMoney = userData.invitation_point;
							nMoney = nItemCount * itemData.invitation_point_price;
							break;
						}
						
						if(nHaveMoney < nMoney)
						{
							bMoney = false;
						}
						
						break;
					case (int)SUBMODE.AVATER:
					case (int)SUBMODE.EMBELM:
						switch(m_nPayType)
						{
						case (int)ItemPurchaseType.Money:
							nHaveMoney = userData.money;
							nMoney = nMoney2;
							break;
						case (int)ItemPurchaseType.GamePoint:
							nHaveMoney = userData.game_point;
							nMoney = itemData.game_point_price;
							break;
						case (int)ItemPurchaseType.Invitaion:
							nHaveMoney = userData.invitation_point;
							nMoney = itemData.invitation_point_price;
							break;
						}
						
						if(nHaveMoney < nMoney)
						{
							bMoney = false;
						}
					
						break;
					case (int)SUBMODE.BFBITEM:
						// BFBITEM compares the user's points with one unit's price; when short, it
						// offers the point tab right away.
						nMoney = nMoney2;
						
						if(userData.money < nMoney)
						{
							bMoney = false;
							
							DialogManager.Instance.CallAppliDialog(
									TextDataManager.Change("C_SHOP_TEXT_NOT_ENOUGH_BFBPOINT"),
										SystemDialog.AppearanceType.Confirm,
										SystemDialog.ButtonType.YesNo,
										CallbackDialogBeginPurchaseBFBPoint);
							return;
						}
						
						break;
					default:
						return;
					}
					if(! bMoney)
					{
						switch(m_nPayType)
						{
						// Shortage of points offers a Yes/No to go buy points; shortage of game
						// points or invitation points only warns.
						case (int)ItemPurchaseType.Money:
							{
								DialogManager.Instance.CallAppliDialog(
										TextDataManager.Change("C_SHOP_TEXT_NOT_ENOUGH_BFBPOINT"),
										SystemDialog.AppearanceType.Confirm,
										SystemDialog.ButtonType.YesNo,
										CallbackDialogBeginPurchaseBFBPoint);
							}
							break;
						case (int)ItemPurchaseType.GamePoint:
							{
								DialogManager.Instance.CallAppliDialog(
										TextDataManager.Change("C_SHOP_TEXT_NOT_ENOUGH_MONEY"),
										SystemDialog.AppearanceType.Warning,
										SystemDialog.ButtonType.Ok);
							}
							break;
						case (int)ItemPurchaseType.Invitaion:
							{
								DialogManager.Instance.CallAppliDialog(
										TextDataManager.Change("C_SHOP_TEXT_NOT_ENOUGH_INVITATIONPOINT"),
										SystemDialog.AppearanceType.Warning,
										SystemDialog.ButtonType.Ok);
							}
							break;
						}
						
						return;
					}
				}else{
					return;
				}
			}else{
				return;
			}

			// m_nItemId holds the shop item id set by SelectItem.
			int payment_method = m_nPayType;
			int shop_item_id = m_nItemId;

			sendParameterPurchaseShopItem.payment_method = payment_method;
			sendParameterPurchaseShopItem.shop_item_id = shop_item_id;
			sendParameterPurchaseShopItem.count = nItemCount;
			
			// Cleared first so that on a failed reply OnClickUseItem finds -1 and does nothing.
			m_nLastBuyItemId = -1;
			m_nLastBuyShopItemId = -1;
			new MessagePurchaseShopItemState (
				new Network.Message.Callback((Network.Message message) =>
				{
					bool bIsSuccess = false;
					
					MessagePurchaseShopItemState msg =	(MessagePurchaseShopItemState)message;
					
					// On success the balances are replaced with the server's values and each
					// content item is added locally as quantity times count. Example: a 2-item
					// entry bought twice adds 2 × quantity of each, and the first item becomes
					// m_nLastBuyItemId.
					if( message.IsSuccess ) {
						UserData userData2 = GameStateManager.UserData.Value;
						
						userData2.money = msg.Money;
						userData2.game_point = msg.GamePoint;
						userData2.invitation_point = msg.InvitePoint;
						userData2.AfterSetup();
						
						int nShopItemId = msg.Parameter.shop_item_id;
						int nCount = msg.Parameter.count;
						
						ShopItemData itemData = DataBase.ManagerBase<ShopItemDataManager, ShopItemData>.Get(nShopItemId);
						if (itemData != null)
						{
							m_nLastBuyShopItemId = nShopItemId;
							
							foreach (ShopItemContentData shopItemContentData in itemData.content)
							{
								int nItemId = shopItemContentData.item_id;
								int nAddCount = shopItemContentData.quantity * nCount;
								
								GameStateManager.IncItemStack(nItemId, nAddCount);
								
								if (m_nLastBuyItemId == -1)
								{
									m_nLastBuyItemId = nItemId;
								}
							}
						}
						
						bIsSuccess = true;

					}

					// RESULT is requested on success and failure; m_Result is set in the same
					// frame, so ResultMode reads the right value next frame.
					ChangeMode(MODE.RESULT);
					m_Result = bIsSuccess == true ? IapManager.IapError.Success : IapManager.IapError.Failure;
					
					return bIsSuccess;
		        } ),
				sendParameterPurchaseShopItem).Send();
		}
		else
		{
			// Refuses a point purchase that would pass the cap. Example: with MAX_BFB_POINT 1000,
			// 900 held and a 200-point product, 1100 is refused.
			int nMaxBFBPoint = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get ("MAX_BFB_POINT").intValue;
			int nHaveBFBPoint = GameStateManager.UserData.Value.money;
			int nBuyBFBPoint = m_ProductDataArray[m_nItemId].quantity;

            // Price is kept for SendAnalysisData after the purchase succeeds.
            m_nBFBPointBuyPrice = m_ProductDataArray[m_nItemId].price;
			
            if (nHaveBFBPoint + nBuyBFBPoint > nMaxBFBPoint)
            {
				DialogManager.Instance.CallAppliDialog(
					string.Format(TextDataManager.Change("C_SHOP_TEXT_OVER_LIMIT"), nMaxBFBPoint),
					SystemDialog.AppearanceType.Warning,
					SystemDialog.ButtonType.Ok);
				
				return;
            }

			m_bRequestIap = true;
			ChangeMode(MODE.IAP_WAIT);
		}
		
		// Reached only when a request was sent or queued; every refusal has returned earlier.
		m_uiPanelManager.BringIn("WaitPanel");
		m_bWait = true;
	}
	
	/// <summary>
	/// True only when every content item is owned; a set with no content counts as owned.
	/// </summary>
	bool checkAlreadyHaveAvater(ShopItemData itemData) {
		bool bAlreadyHave = true;
		
		foreach(ShopItemContentData content in itemData.content) {
			bAlreadyHave &= GameStateManager.HaveItemStack(content.item_id) > 0;
		}
		
		return bAlreadyHave;
	}
	
	/// <summary>
	/// Looks only at the first content item.
	/// </summary>
	bool checkAlreadyHaveEmblem(ShopItemData itemData) {
		bool bAlreadyHave = false;
		
		if (GameStateManager.HaveItemStack(itemData.content[0].item_id) > 0) {
			bAlreadyHave = true;
		}
		
		return bAlreadyHave;
	}
	
	/// <summary>
	/// Yes opens the point tab when payments are possible. That is always the case on the listener
	/// path; on the IapManager path IapManager.CanMakePayments decides.
	/// </summary>
	public void CallbackDialogBeginPurchaseBFBPoint(Dialog dialog, int result)
	{
		if (result == (int)SystemDialog.ReturnType.Yes)
		{
			bool canMakePayments = ! GameStateManager.EnabledProperPaymentTransaction || IapManager.Instance.CanMakePayments();
			if (canMakePayments)
			{
				OnClickBFBPointButton();
			}
			else
			{
				DialogManager.Instance.CallAppliDialog(
					TextDataManager.Change("C_SHOP_TEXT_DISABLE_PURCHASE"),
					SystemDialog.AppearanceType.Warning,
					SystemDialog.ButtonType.Ok);
			}
		}
	}

	/// <summary>
	/// Back from confirmation: a forced purchase returns to the previous scene; otherwise the same
	/// tab is reopened with its selection kept.
	/// </summary>
	public void OnClickBuyCancel()
	{
		if( m_bForceBuyItem ) {
			m_bForceBuyItem = false;
			GameStateManager.GotoPrevScene();
			return;
		}
		
		switch(m_nSubMode)
		{
		case (int)SUBMODE.ITEM:
			ClickItemTab(false);
			break;
		case (int)SUBMODE.AVATER:
			ClickAvaterTab(false);
			break;
		case (int)SUBMODE.EMBELM:
			ClickEmblemTab(false);
			break;
		case (int)SUBMODE.BFBITEM:
			ClickBFBItemTab(false);
			break;
		case (int)SUBMODE.BFBPOINT:
			ClickBFBPointButton(false);
			break;
		}
	}
	
	/// <summary>
	/// Same behaviour as OnClickBuyCancel, used from the result screen.
	/// </summary>
	public void OnClickBuyContinue()
	{
		if( m_bForceBuyItem ) {
			m_bForceBuyItem = false;
			GameStateManager.GotoPrevScene();
			return;
		}
		
		switch(m_nSubMode)
		{
		case (int)SUBMODE.ITEM:
			ClickItemTab(false);
			break;
		case (int)SUBMODE.AVATER:
			ClickAvaterTab(false);
			break;
		case (int)SUBMODE.EMBELM:
			ClickEmblemTab(false);
			break;
		case (int)SUBMODE.BFBITEM:
			ClickBFBItemTab(false);
			break;
		case (int)SUBMODE.BFBPOINT:
			ClickBFBPointButton(false);
			break;
		}
	}
	
	/// <summary>
	/// Goes on from the result screen: item, emblem and BFBITEM tabs open the inventory at the item
	/// bought, remembering this scene's predecessor for the way back. Avatar sets are put on the
	/// user, and points return to the item tab.
	/// </summary>
	public void OnClickUseItem()
	{
		switch(m_nSubMode)
		{
		case (int)SUBMODE.ITEM:
			// -1 means the last purchase recorded no item, and the button does nothing.
			if (m_nLastBuyItemId >= 0) {

				GameStateManager.SceneJumpToShop = GameStateManager.PrevScene;
				GameStateManager.GotoSceneFromMenuBar(GameScene.Inventory, m_nLastBuyItemId);
			}
			break;
		case (int)SUBMODE.AVATER:
			if (m_nLastBuyShopItemId >= 0)
			{
				// ユニフォーム部分をアイテムから更新
				ShopItemData itemData = DataBase.ManagerBase<ShopItemDataManager, ShopItemData>.Get(m_nLastBuyShopItemId);

				// Works on a copy so local user data only changes after the server accepts the
				// uniform.
				UserData changeUniformUserData = (UserData)GameStateManager.UserData.Value.Clone();
				
				foreach (ShopItemContentData shopItemContentData in itemData.content)
				{
					ItemData uniformItemData = shopItemContentData.itemData;

					changeUniformUserData.SetUniformItem(uniformItemData.id);
				}

				new Network.MessageSaveUserUniform(new Network.Message.Callback((Network.Message message) =>
				{
					if (message.IsSuccess)
					{
						Network.MessageSaveUserUniform messageSaveUserUniform = (Network.MessageSaveUserUniform)message;

						// After the server saves the uniform, the local user, uniform sets and
						// avatar are refreshed, then the tutorial clear check runs and the tab is
						// reopened.
						GameStateManager.UpdateUserAndTutorial2Data(messageSaveUserUniform.UserData);

						var userUniformItemSets = messageSaveUserUniform.UserData.GetUniformItemSets();

						GameStateManager.UserData.Value.SetUniformItemSets(userUniformItemSets);

						GameStateManager.Instance.UpdateUserUniform();

                        StartT2MissionClear();

						OnClickBuyContinue();

						return true;
					}
					return false;
				}),
				                            0,
				                            changeUniformUserData.field_uniform_items,
				                            changeUniformUserData.keeper_uniform_items
				                          ).Send();
			}
			break;
		case (int)SUBMODE.EMBELM:
			if (m_nLastBuyItemId >= 0) {

				GameStateManager.SceneJumpToShop = GameStateManager.PrevScene;
				GameStateManager.GotoSceneFromMenuBar(GameScene.Inventory, m_nLastBuyItemId);
			}
			break;
		case (int)SUBMODE.BFBITEM:
			if (m_nLastBuyItemId >= 0) {
				GameStateManager.SceneJumpToShop = GameStateManager.PrevScene;
				GameStateManager.GotoSceneFromMenuBar(GameScene.Inventory, m_nLastBuyItemId);
			}
			break;
		case (int)SUBMODE.BFBPOINT:
			OnClickBFBItemTab();
			break;
		}
	}


	public void OnClickShirt()
	{
	}
	public void OnClickTrousers()
	{
	}
	public void OnClickSocks()
	{
	}
	public void OnClickShoes()
	{
	}
	public void OnClickGrobe()
	{
	}

	/// <summary>
	/// 課金処理完了時の処理
	/// </summary>
	public static void OnPurchased(object sender, IapManager.PurchasedEventArgs e)
	{
		bool isInRecovery = e.FinalErrorCallback != IapManager.DoNothing;

		Network.Message.Callback callback = (message) =>
		{
			MessagePurchaseShopBFBPointStateAndroid msg =	(MessagePurchaseShopBFBPointStateAndroid)message;
			string errInfo = string.Format("txnId = {0}, result = {1}", e.TransactionID, msg.ResultCode);
			
			bool bSuccess = false;
			
			// An already-purchased error is treated like success, so the transaction is still
			// finished and not left pending.
			if(msg.IsSuccess || msg.ErrorAlreadyPurchased) {
				// customer中はリカバリーが終わっているはずなので、
				// API結果をそのまま使って良い
				IapManager.TransactionFinishedCallback finished =
					(transactionId, error) =>
				{
					if (error == IapManager.IapError.Success)
					{
						// API結果をUserDataに設定
						UserData userData = GameStateManager.UserData.Value;
						
						if(userData.id == msg.UserID) {
							userData.money = msg.Money;
							userData.AfterSetup();
						}
						if (s_Instance != null)
						{
							s_Instance.SendAnalysisData();   
						}
					}
					
					string debugMsg = (error == IapManager.IapError.Success ? "purchased. " : "failed. ") + errInfo;
					bool isSkipShowingError = isInRecovery ? false : s_Instance.ShowPurchaseMoneyResult(error, debugMsg);

					e.FinalErrorCallback(error);
				};
				
				// completeTranscationしてからのほうがサーバに負荷が行かないかな
				// ユーザ情報を更新する前に処理するのが大切
				IapManager.IapError result = IapManager.Instance.FinishTransaction(e.TransactionID, finished);
				// A transaction that cannot be finished reports a result. The message then counts
				// as handled (true) when nothing was shown: in recovery, or with no purchase
				// waiting. It counts as false when a result was shown here.
				if (result != IapManager.IapError.Success)
				{
					string debugMsg = "transaction not found. " + errInfo;
					bool isSkipShowingError = isInRecovery ? false : s_Instance.ShowPurchaseMoneyResult(result, debugMsg);
					
					bSuccess = !isSkipShowingError;
				}
				else
				{
					bSuccess = true;
				}
			}else{
				string debugMsg = "OnPurchased: purchased but failed. " + errInfo;
				bool isSkipShowingError = isInRecovery ? false : s_Instance.ShowPurchaseMoneyResult(IapManager.IapError.Failure, debugMsg);
				bSuccess = false;
			}
			return bSuccess;
        };

		// Uses the app receipt when the store says so, otherwise the transaction receipt; a
		// missing receipt, transaction id or product id finishes the transaction as broken without
		// calling the server.
		IapManager.ReceiptRefreshedCallback receiptRefreshed = (transactionID, shouldUseAppRecipt, appReceipt, error) =>
		{
			byte[] receipt = shouldUseAppRecipt ? appReceipt : e.TransactionReceipt;

			bool doesReceiptBroken = receipt == null ||
                string.IsNullOrEmpty(transactionID) ||
                string.IsNullOrEmpty(e.ProductID);

			if (doesReceiptBroken)
			{
				FinishBrokenTransaction(e);
			}
			else
			{
				int userId = GameStateManager.UserData.Value.id;
				Network.Message message = null;
				// The signature always comes from the transaction's own receipt, and the developer
				// payload is the RequestData sent with the payment request.
				string securedSignature = IapManager.StringFromBytes(e.TransactionReceipt);
				string developerPayload = IapManager.StringFromBytes(e.RequestData);
				
				// Milliseconds since the Unix epoch. Example: 1970-01-01 00:00:01 UTC gives
				// "1000".
				TimeSpan purchaseTime = e.PurchasedDate - new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc);
				long purchaseTime_mills = (long)purchaseTime.TotalMilliseconds;

				MessagePurchaseShopBFBPointStateAndroid.SendParameter sendParam = 
					new MessagePurchaseShopBFBPointStateAndroid.SendParameter()
				{
					user_id = userId,
					signature = securedSignature,
					package_name = e.BundleID,
					order_id = e.TransactionID,
					product_id = e.ProductID,
					developer_payload = developerPayload,
					purchase_time = purchaseTime_mills.ToString(),
					purchase_state = ((int)GooglePurchase.GooglePurchaseState.PURCHASED).ToString(),
					purchase_token = e.PurchaseToken
				};

				message = new MessagePurchaseShopBFBPointStateAndroid(callback, sendParam);

				// Queued on the live screen's queue if the shop is open; otherwise sent at once.
				if (s_Instance)
				{
					s_Instance.m_ApiMessageQueue.Enqueue(message);
				}
				else
				{
	            	message.Send();
				}
			}
		};

		IapManager.Instance.RequestReceipt(e.TransactionID, receiptRefreshed);
	}

	/// <summary>
	/// Ends a transaction whose receipt data is incomplete. It returns BadArguments when there is
	/// no transaction id, and any failure to finish is shown as a result unless in recovery.
	/// </summary>
	protected static void FinishBrokenTransaction(IapManager.PurchasedEventArgs e)
	{
		bool isInRecovery = e.FinalErrorCallback != IapManager.DoNothing;

		IapManager.TransactionFinishedCallback finished = (transactionId, error) =>
		{
			string debugMsg = "failed";
			bool isSkipShowingError = isInRecovery ? false : s_Instance.ShowPurchaseMoneyResult(error, debugMsg);
		};

		IapManager.IapError result;
		if (!string.IsNullOrEmpty(e.TransactionID))
		{
			result = IapManager.Instance.FinishTransaction(e.TransactionID, finished);
		}
		else
		{
			result = IapManager.IapError.BadArguments;
		}

		if (result != IapManager.IapError.Success)
		{
			string debugMsg = "broken transaction. txnId = " + e.TransactionID;
			bool isSkipShowingError = false;
			isSkipShowingError = isInRecovery ? false : s_Instance.ShowPurchaseMoneyResult(result, debugMsg);
		}
	}
    
	/// <summary>
	/// IapManager failure handler: logs the failure to the server when enabled, shows a Failure
	/// result unless in recovery, and always passes Failure to the final callback.
	/// </summary>
	public static void OnPurchaseFailed(object sender, IapManager.PurchaseFailedEventArgs e)
	{
		bool isInRecovery = e.FinalErrorCallback != IapManager.DoNothing;

		if (GameStateManager.EnabledPaymentFailureLogging)
		{
			Network.Message message = new Network.MessageIapSaveFailureTransaction(
				(msg) => true,
				Network.CLIENT_EDITION.ANDROID_JAPANESE_GOOGLE_PLAY,
				e.TransactionID,
				e.ProductID,
				e.Quantity,
				e.ApplicationUsername,
				e.Error);
			if (s_Instance)
			{
				s_Instance.m_ApiMessageQueue.Enqueue(message);
			}
			else
			{
            	message.Send();
			}
		}

		IapManager.IapError error = IapManager.IapError.Failure;
		string debugMsg = "failed";
		bool isSkipShowingError = isInRecovery ? false : s_Instance.ShowPurchaseMoneyResult(error, debugMsg);

		e.FinalErrorCallback(error);
	}

	/// <summary>
	/// IapManager deferred handler: shows the deferred result unless in recovery and passes
	/// Deferred to the final callback.
	/// </summary>
	public static void OnPurchaseDeferred(object sender, IapManager.PurchaseDeferredEventArgs e)
	{
		bool isInRecovery = e.FinalErrorCallback != IapManager.DoNothing;

		IapManager.IapError error = IapManager.IapError.Deferred;
		bool isSkipShowingError = isInRecovery ? false : s_Instance.ShowPurchaseMoneyResult(error, string.Empty);

		e.FinalErrorCallback(error);
	}

	/// <summary>
	/// Returns true and switches to RESULT with the given error when this screen started the
	/// purchase, clearing the flag so only the first outcome is shown. Otherwise it only logs and
	/// returns false.
	/// </summary>
	bool ShowPurchaseMoneyResult(IapManager.IapError error, string debugMsg)
	{
		bool isSkipShowingError = true;
		if(! m_bRequestIapBuy) {
			Debug.LogError("SKIP VIEW: PurchaseMoney " + debugMsg);
			return isSkipShowingError = false;
		}
		
		m_bRequestIapBuy = false;
		ChangeMode(MODE.RESULT);
		m_Result = error;

		return isSkipShowingError;
	}
	
	/// <summary>
	/// Reports the stored point purchase price to the analytics plugin.
	/// </summary>
	private void SendAnalysisData()
	{
		FoxPlugin.addParameter("_price", m_nBFBPointBuyPrice.ToString());
		FoxPlugin.sendLtv(642);
	}

    // ゲーム内課金処理によるミッションクリアをチェックする
    bool StartT2MissionClear()
    {
        var status = false;

		UserData userData = GameStateManager.UserData.Value;
		if( userData != null &&
			userData.tutorial2.progress == 1 &&
			userData.tutorial2.IsClear()) {

			// カメラを止める
			m_AavaterCamera.gameObject.SetActiveRecursively(false);
			
			var modal = Resources.Load(Tutorial2Scene.PREFAB_PATH);
			Instantiate(modal);
			
			objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;

			if( objectT2scene != null) {
				objectT2scene.StartClearActionWithClearBits(userData.tutorial2.clear_status,
				                                            new Tutorial2Scene.Callback(CallbackTutorial2),
				                                            false);
				
				userData.tutorial2.InitializeClearStatus();

				status = true;
			}
		}

        return status;
    }
    
    /// <summary>
    /// Called by the tutorial scene when it ends: turns the avatar camera back on, destroys the
    /// scene object and unloads unused assets.
    /// </summary>
    void CallbackTutorial2(int _result)
    {
        m_AavaterCamera.gameObject.SetActiveRecursively(true);
        if (objectT2scene != null) {
            Destroy(objectT2scene.gameObject);
            objectT2scene = null;
            Resources.UnloadUnusedAssets();
        }
    }

	/// <summary>
	/// m_strBundleId is the product id prefix set in Start; m_strProductID and
	/// m_strDeveloperPayload carry the listener-path purchase from IapWaitMode to
	/// callbackMessageCreatePayload.
	/// </summary>
	string m_strBundleId = string.Empty;
	string m_strDeveloperPayload = string.Empty;
	string m_strProductID = string.Empty;

	/// <summary>
	/// Live screen for the static handlers, set in Awake and cleared in OnDestroy.
	/// </summary>
	static ShopScene s_Instance = null;

	int m_nBFBPointBuyPrice;


	/// <summary>
	/// 課金ソフトウェアの初期化タスク
	/// </summary>
	public static Coroutine IapInitializer = null;

	/// <summary>
	/// ゲームスタート時の画面に依存しない課金周りの初期化（Storeから商品を事前入手など）
	/// </summary>
	public static void OnStartGame(int domainID)
	{
		if (DataBase.ManagerBase<IapShopItemDataManager, IapShopItemData>.Count == 0)     
		{
			DataBase.ManagerBase<IapShopItemDataManager, IapShopItemData>.Instance.Load();
		}
		
		var products = IapShopItems(domainID);
		if (products != null)
		{
			IapInitializer = GameStateManager.Instance.StartCoroutine(InitIap(domainID));
		}
	}

	/// <summary>
	/// On the IapManager path it waits for billing setup with the key for the current server type.
	/// It then turns on product events and asks the store for every product id, prefix included.
	/// </summary>
	static IEnumerator InitIap(int domainID)
	{
		if (GameStateManager.EnabledProperPaymentTransaction)
		{
            var publicKeyForProd = IABKeysJapanese.publicKeyForProductionEnvironment;
            var publicKeyForTest = IABKeysJapanese.publicKeyForTestingEnvironment;
            var publicKey = Network.NetworkDefine.IS_TEST_SERVER ? publicKeyForTest : publicKeyForProd;
			
			yield return GameStateManager.Instance.StartCoroutine(AndroidGooglePlayIapManager.InitInAppBillingAndWaitForDone(publicKey));
		}
		
		string productPrefix = IapManager.Instance.ProductPrefix;
		var productIDs = IapProductIDs(domainID, productPrefix);
		IapManager.Instance.EnableProductEvents();
		IapManager.Instance.PrepareProducts(productIDs);
	}

	/// <summary>
	/// Turns off the product events turned on by InitIap.
	/// </summary>
	public static void OnExitGame()
	{
		IapManager.Instance.DisableProductEvents();
	}

	/// <summary>
	/// Turns button and list input back on, as Start does.
	/// </summary>
	public static void Clean()
	{
		SimpleButton.Enable = true;
		CoverFlowList.Enable = true;
	}

	/// <summary>
	/// Products for the store target and the division of the given domain.
	/// </summary>
	public static IapShopItemData[] IapShopItems(int domainID)
	{
		DomainData d = DataBase.ManagerBase<DomainDataManager, DomainData>.Get(domainID);
		var data = IapShopItemDataManager.MakeList(Target, d.division_id);
		return data;
	}

	/// <summary>
	/// The list is fetched at call time, but the prefixed ids are built lazily each time the
	/// sequence is enumerated.
	/// </summary>
	public static IEnumerable<string> IapProductIDs(int domainID, string productPrefix)
	{
		var r = IapShopItems(domainID).Select(d => { return productPrefix + d.product_id; });
		return r;
	}

	/// <summary>
	/// True when the production and testing keys differ.
	/// </summary>
	internal static bool hasPublicKeyForStoreRelease()
	{
		string pubkeyProd = IABKeysJapanese.publicKeyForProductionEnvironment;
		string pubkeyTest = IABKeysJapanese.publicKeyForTestingEnvironment;
		
		bool ret = (pubkeyProd != pubkeyTest);
		return ret;
	}
}
