/*
 * Runs the item screen, which has three tabs: general items, avatars and emblems. Each tab is an
 * ItemTabPanel fed by a dictionary that maps item data to owned count. Awake sets up the panels
 * and empty dictionaries, and Start fills the dictionaries from the player's item stacks through
 * collectItems before choosing the opening tab. A delivered avatar or emblem id opens that tab
 * with the item preselected. A delivered general item only sets the preselection and then falls
 * through to the usual choice. That choice is a pending emblem jump, then uniform or emblem
 * challenge guidance, then the item tab.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class ItemScene : MonoBehaviour {
	
	public UIPanelManager mPanelManager;

	public ItemTabPanel mItemTabPanelItem;
	public ItemTabPanel mItemTabPanelAvatar;
	public ItemTabPanel mItemTabPanelEmblem;
	public GameObject mTabButtons;
	
	public Camera mUiCamera;
	
	public Renderer mBootBgRenderer;
	
	private Dictionary<DataBase.DataBasis, int> mItemList;
	private Dictionary<DataBase.DataBasis, int> mAvatarList;	
	private Dictionary<DataBase.DataBasis, int> mEmblemList;
	
	private bool mIsBoot;
	
	public void Awake() {
		mItemTabPanelItem.initialize(mPanelManager, mUiCamera);
		mItemTabPanelAvatar.initialize(mPanelManager, mUiCamera);
		mItemTabPanelEmblem.initialize(mPanelManager, mUiCamera);

		// mIsBoot keeps the tab-change sound silent for the first tab Start opens. activatePanel
		// clears it after the first successful activation.
		mIsBoot = true;
		GameStateManager.DeactivateChildren(mTabButtons, true);
		mTabButtons.SetActiveRecursively(true);
		// The boot background shows the item tab's background image. The cast throws if the item
		// tab panel is not an ItemTabPanelItem.
		mBootBgRenderer.material.mainTexture	= ((ItemTabPanelItem)mItemTabPanelItem).mBgImage;

		mItemList		= new Dictionary<DataBase.DataBasis, int>();
		mAvatarList		= new Dictionary<DataBase.DataBasis, int>();
		mEmblemList		= new Dictionary<DataBase.DataBasis, int>();

		GameStateManager.SetUseFullScreen(false);
		CameraUtility.setupCamera();
	}

	public void Start() {
		
		// Must run before any tab is activated, because activatePanel hands these dictionary
		// objects to the panels.
		collectItems(GameStateManager.ItemStack.Value.Values);
		
		GameScene	sceneJumpToShop = GameStateManager.SceneJumpToShop;
		// The jump-to-shop scene is used once: it is reset to GameScene.Kind, which the branches
		// below treat as having no jump source.
		GameStateManager.SceneJumpToShop	= GameScene.Kind;
		
		object	deliveryData = GameStateManager.SceneDeliveryData;
		
		if(deliveryData != null) {
			// Delivery data must be a boxed int item id; any other type throws when unboxed.
			int		itemId = (int) deliveryData;
			ItemData	itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(itemId);
			
			if(itemData.category_id == ItemCategoryId.AVATAR) {
				mItemTabPanelAvatar.setSpecifiedItemId(itemId);
				
				if(sceneJumpToShop != GameScene.Kind) {
					mItemTabPanelAvatar.setPrevScene(sceneJumpToShop);
				} else {
					// 遷移元がコイン取得チェックイン画面の場合はマスターメニューに設定しない
					mItemTabPanelAvatar.setPrevScene(GameStateManager.PrevScene);
				}

				onSelectedTabAvatar();
				return;
			}
			else if(itemData.category_id == ItemCategoryId.EMBLEM){
				mItemTabPanelEmblem.setSpecifiedItemId(itemId);

				if(sceneJumpToShop != GameScene.Kind) {
					mItemTabPanelEmblem.setPrevScene(sceneJumpToShop);
				} else {
					// 遷移元がコイン取得チェックイン画面の場合はマスターメニューに設定しない
					mItemTabPanelEmblem.setPrevScene(GameStateManager.PrevScene);
				}

				onSelectedTabEmblem();
				return;
			}
			else {
				// General items do not return here. The tab chosen below can therefore still be
				// the emblem tab if an emblem jump is pending.
				mItemTabPanelItem.setSpecifiedItemId(itemId);

				if(sceneJumpToShop != GameScene.Kind) {
					mItemTabPanelItem.setPrevScene(sceneJumpToShop);
				} else {
					// 遷移元がコイン取得チェックイン画面の場合はマスターメニューに設定しない
					mItemTabPanelItem.setPrevScene(GameStateManager.PrevScene);
				}
			}
		}

		if( GameStateManager.IsJumpItemEmblem ){
			// Cleared before it is acted on, so the emblem jump happens on only one entry into the
			// scene.
			GameStateManager.IsJumpItemEmblem	= false;
			onSelectedTabEmblem();
		}
		else if(GameStateManager.IsChallengeGuidanceId(ChallengeGuidanceId.UNIFORM)) {
			onSelectedTabAvatar();
			
			//ジャージチェンジ１回目	ジャージの色を変更するタブを開いている時[Next]を押すと表示
			GuidanceManager.StartGuidanceStateEasy(GuidanceState.UNIFORM_FIRST_DIALOG, true);
		}
		else if(GameStateManager.IsChallengeGuidanceId(ChallengeGuidanceId.EMBLEM)) {
			onSelectedTabEmblem();
			
			//エンブレムチェンジ編集１回目	エンブレム編集タブを開いている時、[Next]を押すと表示
			GuidanceManager.StartGuidanceStateEasy(GuidanceState.EMBLEM_FIRST_DIALOG, true);
		}
		else {
			onSelectedTabItem();
		}
	}
	
	/**
	 * アイテム種を分ける
	 */
	private void collectItems(Dictionary<int, ItemStack>.ValueCollection itemStacks) { 

		// Avatars go into a temporary dictionary first, so they can be copied into mAvatarList
		// grouped by player type.
		Dictionary<DataBase.DataBasis, int> avatarList		= new Dictionary<DataBase.DataBasis, int>();

		var stackList = new List<ItemStack> ();				
		stackList.AddRange(itemStacks);									// 並び替えしていないのでコピーしておく

		//	★アイテムは以下の２種類の並び順がある
		//	①	item_rareの小さい順
		//	②	①が同じ場合、取得した順

		// 取得した順
		stackList = stackList.OrderBy (x => x.item_id).ToList ();

		// item_rareの小さい順
		stackList = stackList.Where (x => DataBase.ManagerBase<ItemDataManager, ItemData>.ContainsId(x.item_id.ToString())).OrderBy (x => DataBase.ManagerBase<ItemDataManager, ItemData>.Get(x.item_id).seq).ToList ();
		
		// After both sorts (LINQ OrderBy is stable), entries run in seq order, with equal seq kept
		// in item_id order. For example, ids 5 (seq 2), 3 (seq 2) and 7 (seq 1) come out as 7, 3,
		// 5.
		foreach(ItemStack stack in stackList) {

			// 存在しないIDの場合はスルー
			if(!DataBase.ManagerBase<ItemDataManager, ItemData>.ContainsId(stack.item_id.ToString()))
				continue;

			ItemData	item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(stack.item_id);

			// Items in these currency, point and gacha categories appear on none of the three
			// tabs.
			if(item.category_id == ItemCategoryId.FRIEND_POINT || item.category_id == ItemCategoryId.RT_COIN ||
				item.category_id == ItemCategoryId.SPECIAL_REWARD_TICKET || item.category_id == ItemCategoryId.GACHA_LOW
				||item.category_id == ItemCategoryId.GACHA_MID ||item.category_id == ItemCategoryId.GACHA_HIG ||item.category_id == ItemCategoryId.GACHA_CAMPAIGN
				||item.category_id == ItemCategoryId.BFB_POINT ||item.category_id == ItemCategoryId.CLUB_MONEY){
				continue;
			}
			
			if(item.category_id == ItemCategoryId.AVATAR) {
				avatarList.Add(item, stack.cnt);
			}
			else if (item.category_id == ItemCategoryId.EMBLEM) {		
				mEmblemList.Add(item, stack.cnt);
			}
			else {
				mItemList.Add(item, stack.cnt);
			}
		}
				
		// Avatars are copied in two passes, BlackUni and then GoalKeeper. Avatars of any other
		// player type never reach the avatar tab.
		foreach(var avatarData in avatarList) {
			ItemData item		= (ItemData)avatarData.Key;
			
			if(  item.avatar_player_type == PlayerAvatarType.BlackUni ) {				
				mAvatarList.Add(avatarData.Key, avatarData.Value);
			}
		}
		
		foreach(var avatarData in avatarList) {
			ItemData item		= (ItemData)avatarData.Key;
			
			if(  item.avatar_player_type == PlayerAvatarType.GoalKeeper ) {			
				mAvatarList.Add(avatarData.Key, avatarData.Value);
			}
		}

	}
		
	public void onSelectedTabItem() {
		activatePanel(mItemTabPanelItem, mItemList);
	}
	
	public void onSelectedTabAvatar() {
		activatePanel(mItemTabPanelAvatar, mAvatarList);
	}
	
	public void onSelectedTabEmblem() {
		activatePanel(mItemTabPanelEmblem, mEmblemList);
	}
	
	private void activatePanel(ItemTabPanel itemTabPanel, Dictionary<DataBase.DataBasis, int> itemList) { 
		// A tab activates only when no item tab has an active child panel open and the tab is not
		// already current. A blocked or repeated press plays no sound and leaves mIsBoot
		// unchanged.
		if(!ItemTabPanel.queryActiveItemTabPanelChild(mPanelManager) &&
			mPanelManager.CurrentPanel != itemTabPanel.GetComponent<UIPanel>()) {
			itemTabPanel.activate(itemList);
			if (!mIsBoot)
			{
				Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
			}
			mIsBoot = false;
		}
	}
	
}
