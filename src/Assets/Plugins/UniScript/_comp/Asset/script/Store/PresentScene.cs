/*
 * Shows the gifts fetched for one friend, sorted into four tab panels: footballers, general items,
 * avatar items and emblem items. Awake must run before presentStart, which resets visibility,
 * initializes the four panels with the shared panel manager, stores the friend in static
 * properties and requests the gifts. The reply fills the four dictionaries through collectItems
 * and opens the player tab. Each tab handler goes through activatePanel, which moves the exit
 * button onto the chosen panel and plays a sound unless mIsBoot marks the first activation after a
 * start or a return. A separate inbox selector flow lets the user pick one footballer, fetches
 * barcode footballer data when needed, then returns to the player tab and shows that footballer's
 * detail.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
using Network.Util;
using DataBase;

public class PresentScene : MonoBehaviour
{

    /// <summary>
    /// Invoked by onClickExit after the panel is dismissed and the tab buttons are hidden.
    /// </summary>
    public delegate void OnPresentSceneExitCallback();
    
    public ItemTabPanel mItemTabPanelPlayer = null;

    public ItemTabPanel mItemTabPanelItem = null;

    public ItemTabPanel mItemTabPanelAvatar = null;

    public ItemTabPanel mItemTabPanelEmblem = null;

    public GameObject mTabButtons = null;

    public LabelButton mExitButton = null;
    
    public InboxPlayerSelector inboxPlayerSelectorPrefab = null;
    
    /// <summary>
    /// Assigned in presentStart. Every panel switch and dismiss goes through it, so presentStart
    /// must run before any tab, exit or inbox handler.
    /// </summary>
    UIPanelManager mPanelManager = null;

    PresentMessenger mPresentMessenger = null;

    /// <summary>
    /// Each list maps a data record to the count shown in its tab. collectItems rebuilds all of
    /// them on every gift reply, and player entries always get a count of 1.
    /// </summary>
    Dictionary<DataBasis, int> mPresentPlayerList = null;

    Dictionary<DataBasis, int> mItemList = null;

    Dictionary<DataBasis, int> mAvatarList = null;
    
    Dictionary<DataBasis, int> mEmblemList = null;

    /// <summary>
    /// True when the next successful activatePanel should stay silent. presentStart and
    /// ReturnPlayerSelector set it, and any successful activation clears it.
    /// </summary>
    bool mIsBoot = false;

    OnPresentSceneExitCallback mOnPresentSceneExitCallback = null;

    /// <summary>
    /// Static, so other code can read the current friend without a reference to this scene. Each
    /// presentStart overwrites it.
    /// </summary>
    public static int FriendId { get; private set; }

    public static string FriendName { get; private set; }

    public void Awake()
    {
        // The messenger is given this scene, and the dictionaries are created here so collectItems
        // can clear them without null checks.
        mPresentMessenger = new PresentMessenger(this);
        mPresentPlayerList = new Dictionary<DataBasis, int>();
        mItemList = new Dictionary<DataBasis, int>();
        mAvatarList = new Dictionary<DataBasis, int>();
		mEmblemList = new Dictionary<DataBasis, int>();
    }

    public void presentStart(int friendId, string friendName, UIPanelManager panelManager, UnityEngine.Camera uiCamera, OnPresentSceneExitCallback callback)
    {
        // Hides every child and then re-enables only the root. The tab buttons come back through
        // SetEnableTabButtons below, and the panels come back when a tab is activated.
        this.transform.localPosition = Vector3.zero;
        GameStateManager.DeactivateChildren(gameObject, false);
        gameObject.SetActiveRecursively(false);
        gameObject.active = true;

        mPanelManager = panelManager;
        mItemTabPanelPlayer.initialize(mPanelManager, uiCamera);
        mItemTabPanelItem.initialize(mPanelManager, uiCamera);
        mItemTabPanelAvatar.initialize(mPanelManager, uiCamera);
        mItemTabPanelEmblem.initialize(mPanelManager, uiCamera);

        mIsBoot = true;

        mOnPresentSceneExitCallback = callback;
        SetEnableTabButtons(true);
        
        FriendId = friendId;
        FriendName = friendName;

        // The gift request is capped by the PRESENT_LIMIT_COUNT constant.
        int limit = GameConstantDataManager.Get("PRESENT_LIMIT_COUNT").intValue;
        // Asynchronous, so the lists stay empty until the reply arrives. The reply opens the
        // player tab while mIsBoot is still true, so no tab sound plays.
        mPresentMessenger.sendGetGifts(friendId, limit, (_itemGifts) => {
            collectItems(_itemGifts.Values);
            onSelectedTabPlayer();
        });
    }

    public void onClickExit()
    {
        mPanelManager.Dismiss();
        // The exit button is moved back under the tab buttons before they are hidden, so it is
        // hidden with them instead of staying on a panel.
        mExitButton.transform.parent = mTabButtons.transform;
        SetEnableTabButtons(false);
        if (mOnPresentSceneExitCallback != null) {
            mOnPresentSceneExitCallback.Invoke();
        }
    }
    
    /// <summary>
    /// Clears all four lists first, so a reply replaces earlier results. Dictionary.Add throws if
    /// two gifts resolve to the same record object.
    /// </summary>
    void collectItems(Dictionary<int, MessageGetGifts.ItemGift>.ValueCollection itemGifts)
    {
        mPresentPlayerList.Clear();
        mItemList.Clear();
        mAvatarList.Clear();
        mEmblemList.Clear();

        foreach (MessageGetGifts.ItemGift itemGift in itemGifts)
        {
            int itemCount = 0;
            if (itemGift.type.Equals(MessageSellItem.ItemType.ITEM.GetLabel()))
            {
                ItemData itemData = ItemDataManager.Get(itemGift.id);
                // The count comes from the player's own held stack for that item, not from the
                // gift.
                itemCount = GameStateManager.HaveItemStack(itemData.id);
                
                if (itemData.category_id == ItemCategoryId.AVATAR)
                {
                    // An equipped avatar or emblem keeps one copy back. For example, 3 held with
                    // one equipped shows 2, and 1 held and equipped shows nothing; other items are
                    // added even at count 0.
                    if (CheckEquipmentUniform(itemData))
                    {
                        itemCount--;
                    }
                    if(itemCount > 0)
                    {
                        mAvatarList.Add(itemData, itemCount);
                    }
                }
                else if (itemData.category_id == ItemCategoryId.EMBLEM)
                {
                    if (CheckEquipmentUniform(itemData))
                    {
                        itemCount--;
                    }
                    if(itemCount > 0)
                    {
                        mEmblemList.Add(itemData, itemCount);
                    }
                }
                else
                {
                    mItemList.Add(itemData, itemCount);
                }
            }
            else
            {
                CommonFootballerData playerData = null;
                if (itemGift.type.Equals(MessageSellItem.ItemType.PC_FOOTBALLER.GetLabel()))
                {
                    playerData = PcFootballerDataManager.Get(itemGift.id);
                }
                else
                {
                    // Barcode footballers are looked up in the cached dictionary, and gifts whose
                    // id is not in it are skipped.
                    Dictionary<int, BarcodeFootballerData> barcodeFootballerData = GameStateManager.BarcodeFootballerData.Value;
                    if (barcodeFootballerData != null && barcodeFootballerData.ContainsKey(itemGift.id))
                    {
                        playerData = barcodeFootballerData[itemGift.id];
                    }
                }
                if (playerData != null)
                {
                    // The gift's state is written onto the footballer record itself, which is the
                    // object the player panel receives.
                    playerData.Present_sale_state = itemGift.state;
                    mPresentPlayerList.Add(playerData, 1);
                }
            }
        }
    }

    void SetEnableTabButtons(bool flag)
    {
        GameStateManager.DeactivateChildren(mTabButtons, flag);
        mTabButtons.SetActiveRecursively(flag);
    }
    
    public void onSelectedTabPlayer()
    {
        activatePanel(mItemTabPanelPlayer, mPresentPlayerList);
    }

    public void onSelectedTabItem()
    {
        activatePanel(mItemTabPanelItem, mItemList);
    }

    public void onSelectedTabAvatar()
    {
        activatePanel(mItemTabPanelAvatar, mAvatarList);
    }
    
    public void onSelectedTabEmblem()
    {
        activatePanel(mItemTabPanelEmblem, mEmblemList);
    }
    
    void activatePanel(ItemTabPanel itemTabPanel, Dictionary<DataBasis, int> itemList)
    {
        // Switches only when no item-tab child panel is open and the target is not already the
        // current panel. Reselecting the current tab therefore does nothing, not even the sound.
        if (!ItemTabPanel.queryActiveItemTabPanelChild(mPanelManager) &&
            mPanelManager.CurrentPanel != itemTabPanel.GetComponent<UIPanel>())
        {
            mExitButton.transform.parent = itemTabPanel.transform;
            itemTabPanel.activate(itemList);
            
            if (!mIsBoot)
            {
                Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
            }
            mIsBoot = false;
        }
    }

    /// <summary>
    /// Returns true when the id matches any of the five field uniform slots, any of the five keeper
    /// slots, or the item id of the emblem record for the user's emblem_id. A null item returns
    /// false.
    /// </summary>
    private bool CheckEquipmentUniform(ItemData _item)
    {
        bool ret = false;
        if (_item != null)
        {
            int item_id = _item.id;
            UserData user_data = GameStateManager.UserData.Value;
            // 本契約チーム
            EmblemData introduce_team_emblem_data = EmblemDataManager.Get(user_data.emblem_id);

            if (item_id == user_data.field_uniform_items.shirt_item_id)
            {
                // フィールド用ユニフォーム：シャツ
                ret = true;
            }
            else if (item_id == user_data.field_uniform_items.pants_item_id)
            {
                // フィールド用ユニフォーム：パンツ
                ret = true;
            }
            else if (item_id == user_data.field_uniform_items.socks_item_id)
            {
                // フィールド用ユニフォーム：ソックス
                ret = true;
            }
            else if (item_id == user_data.field_uniform_items.shoes_item_id)
            {
                // フィールド用ユニフォーム：シューズ
                ret = true;
            }
            else if (item_id == user_data.field_uniform_items.gloves_item_id)
            {
                // フィールド用ユニフォーム：グローブ
                ret = true;
            }
            else if (item_id == user_data.keeper_uniform_items.shirt_item_id)
            {
                // キーパー用ユニフォーム：シャツ
                ret = true;
            }
            else if (item_id == user_data.keeper_uniform_items.pants_item_id)
            {
                // キーパー用ユニフォーム：パンツ
                ret = true;
            }
            else if (item_id == user_data.keeper_uniform_items.socks_item_id)
            {
                // キーパー用ユニフォーム：ソックス
                ret = true;
            }
            else if (item_id == user_data.keeper_uniform_items.shoes_item_id)
            {
                // キーパー用ユニフォーム：シューズ
                ret = true;
            }
            else if (item_id == user_data.keeper_uniform_items.gloves_item_id)
            {
                // キーパー用ユニフォーム：グローブ
                ret = true;
            }
            else if (item_id == introduce_team_emblem_data.item_id)
            {
                // 契約者エンブレム
                ret = true;
            }
        }
        return ret;
    }
    
    /// <summary>
    /// The selector and the single chosen inbox entry are kept in fields so
    /// CallGetBarcodeFootBaller can use the entry after the asynchronous fetch.
    /// </summary>
    InboxPlayerSelector inboxPlayerSelector = null;
    MessageGetUserBoxItems.InBoxItemData inboxItemData = null;
    
    void CreateInboxPlayerSelector()
    {
        inboxPlayerSelector = Instantiate(inboxPlayerSelectorPrefab) as InboxPlayerSelector;
        // A minimum and maximum of 1 means exactly one player must be chosen.
        inboxPlayerSelector.SetPlayerSelectMinMax(1, 1);
        inboxPlayerSelector.SetCloseCallback(CallbackInboxPlayerSelector);
        inboxPlayerSelector.SetEnableInformationButton(false);
    }
    
    void DestroyInboxPlayerSelector()
    {
        if (inboxPlayerSelector == null)
        {
            return;
        }
        Object.Destroy(inboxPlayerSelector.gameObject);
        inboxPlayerSelector = null;
    }
    
    void onClickInboxSelect()
    {
        // Builds a fresh selector each time and hides the tab panel and buttons while it is open.
        DestroyInboxPlayerSelector();
        CreateInboxPlayerSelector();
        mPanelManager.Dismiss();
        SetEnableTabButtons(false);
    }
    
    void CallbackInboxPlayerSelector(List<MessageGetUserBoxItems.InBoxItemData> players)
    {
        // A null or empty selection destroys the selector and restores the player tab. A barcode
        // footballer triggers a fetch and returns early, leaving the selector open. Any other pick
        // only hides the selector, so ReturnInboxPlayerSelector can show it again.
        inboxItemData = null;
        bool returnFlag = true;

        if(players != null && players.Count > 0)
        {
            inboxItemData = players[0];
            if(inboxItemData.target_type == MessageSellItem.ItemType.BC_FOOTBALLER)
            {
                int[] footballerIds = new int[1];
                footballerIds[0] = inboxItemData.target_id;
                MessageGetBarcodeFootballers messageGetBarcodeFootballers = new MessageGetBarcodeFootballers(CallGetBarcodeFootBaller, footballerIds);
                messageGetBarcodeFootballers.Send();
                return;
            }
            else
            {
                returnFlag = false;
            }
        }
        ReturnPlayerSelector(returnFlag);
        
        // Runs after ReturnPlayerSelector so the player tab is active before the detail for a PC
        // footballer is shown on it.
        if (inboxItemData != null && inboxItemData.target_type == MessageSellItem.ItemType.PC_FOOTBALLER)
        {
            PcFootballerData pcFootballerData = PcFootballerDataManager.Get(inboxItemData.target_id);
            ItemTabPanelPlayer ItemTabPanelPlayer = (ItemTabPanelPlayer)mItemTabPanelPlayer;
            ItemTabPanelPlayer.ShowInboxPlayerDetail(inboxItemData, pcFootballerData);
        }
    }
    
    bool CallGetBarcodeFootBaller(Message message)
    {
        // On failure, the selector stays open and the tabs stay hidden.
        if (!message.IsSuccess)
        {
            return false;
        }
        MessageGetBarcodeFootballers messageGetBarcodeFootballers = (MessageGetBarcodeFootballers)message;
        Dictionary<int, BarcodeFootballerData> barcodeFootballers = messageGetBarcodeFootballers.BarcodeFootballers;
        // Only the first fetched footballer is used. An empty result returns true without leaving
        // the selector.
        if (barcodeFootballers.Count > 0)
        {
            BarcodeFootballerData[] barcodeFootballerArray = new BarcodeFootballerData[barcodeFootballers.Count];
            int count = 0;
            foreach (BarcodeFootballerData bfd in barcodeFootballers.Values)
            {
                barcodeFootballerArray[count] = bfd;
                count++;
            }
            ReturnPlayerSelector(false);
            ItemTabPanelPlayer ItemTabPanelPlayer = (ItemTabPanelPlayer)mItemTabPanelPlayer;
            ItemTabPanelPlayer.ShowInboxPlayerDetail(inboxItemData, barcodeFootballerArray[0]);
        }
        return true;
    }

    /// <summary>
    /// Destroys or only hides the selector, then sets mIsBoot so reopening the player tab plays no
    /// sound, then shows the tab buttons again.
    /// </summary>
    void ReturnPlayerSelector(bool destroyFlag)
    {
        if (destroyFlag)
        {
            DestroyInboxPlayerSelector();
        }
        else
        {
            // The selector must exist here. That holds when the code is reached from
            // CallbackInboxPlayerSelector or CallGetBarcodeFootBaller.
            inboxPlayerSelector.gameObject.SetActiveRecursively(false);
        }
        mIsBoot = true;
        onSelectedTabPlayer();
        SetEnableTabButtons(true);
    }

    public void ReturnInboxPlayerSelector()
    {
        // Does nothing once the selector has been destroyed, which happens on an empty selection
        // or when a new one is created.
        if(inboxPlayerSelector == null)
        {
            return;
        }
        
        inboxPlayerSelector.gameObject.SetActiveRecursively(true);
        // The decide button state is refreshed because the selector was hidden, not rebuilt, and
        // its state is checked again when it is shown.
        inboxPlayerSelector.UpdateDecideButtonStatus();
        
        mPanelManager.Dismiss();
        SetEnableTabButtons(false);
    }
}
