/*
 * Runs the exchange screen: it reads which of the first four exchange panels are enabled from game
 * constants, asks the server for the player's exchange status, then initializes the panels and
 * shows the first enabled one. Panels call back into it for master-data lookups and for the three
 * server requests. These lookups cover schedules filtered by required item, names and icons. Each
 * request sets isMessaging until a reply with a successful transport arrives, and this is how
 * Start waits for the status reply begun in Awake. Tab handlers use isPushButton to ignore clicks
 * while a switch is underway, and leaving the scene empties the loaded schedule table so the next
 * visit reloads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Miladex.Bfb.Network;
using DataBase;

public class ExchangeScene : MonoBehaviour
{
    /// <summary>
    /// Name of the locally stored asset bundle that SetFootballerImage searches, by footballer id,
    /// for player textures.
    /// </summary>
    private const string EXCHANGE_FOOTBALLER_ASSET_BUNDLE_FILE_NAME = "exchange_footballer";

    public enum ItemCategory
    {
        Item = 1,
        PCFootballer = 2,
        BarcodeFootballer = 3,
    }

    /// <summary>
    /// Each value is the index handed to panelManager.BringIn and compared with CurrentPanel.index,
    /// so Panel1 through Panel5 must line up with the panel manager's slots 0 to 4.
    /// </summary>
    private enum PanelId
    {
        Panel1 = 0,
        Panel2 = 1,
        Panel3 = 2,
        Panel4 = 3,
        Panel5 = 4,
    }

    public UIPanelManager   panelManager;
    public LabelButton      buttonTab1;
    public LabelButton      buttonTab2;
    public LabelButton      buttonTab3;
    public LabelButton      buttonTab4;
    /// <summary>
    /// The first four panels are nulled in Awake when their enable constant is missing or not
    /// positive, and every later use checks for null; exPanel5 has no such switch and is the panel
    /// Start falls back to.
    /// </summary>
    public ExPanel1         exPanel1;
    public ExPanel2         exPanel2;
    public ExPanel3         exPanel3;
    public ExPanel4         exPanel4;
    public ExPanel5         exPanel5;

    /// <summary>
    /// Set while a tab switch is underway so further tab clicks return at once; for tab 5 it stays
    /// set until the history reply comes back.
    /// </summary>
    private bool isPushButton = false;
    /// <summary>
    /// True from the moment a request is sent until a reply with a successful transport arrives;
    /// Start polls it to wait for the initial status reply.
    /// </summary>
    private bool isMessaging = false;

    /// <summary>
    /// Per-schedule exchange states from the last successful status reply, matched to schedule rows
    /// by exchange_rate_id in GetItemExchangeStatus.
    /// </summary>
    private List<ExchangeState> exchangeState = new List<ExchangeState>();
    /// <summary>
    /// Paging data from the last successful history reply, exposed read-only through maxPage and
    /// currentPageRecords.
    /// </summary>
    private int max_page = 0;
    private int current_page_records = 0;
    /// <summary>
    /// Page to show in the history panel; OnClickTab5 resets it to 1, and each successful history
    /// reply replaces it with the server's current_page.
    /// </summary>
    public int currentPage = 1;

    private List<ExchangeHistory> exchangeHistory = new List<ExchangeHistory>();
    public int maxPage { get { return max_page; } }
    public int currentPageRecords { get { return current_page_records; } }
    public List<ExchangeHistory> exchangeHistoryList { get { return exchangeHistory; } }


    #region MonoBehaviour methods

    /// <summary>
    /// Runs before Start, so the status request sent here has already set isMessaging by the time
    /// Start first checks it.
    /// </summary>
    public void Awake()
    {
        GameStateManager.SetUseFullScreen(false);
        MemoryUtility.SystemGC();
        CameraUtility.setupCamera();

        // マスターデータのロード
        if (ManagerBase<ExchangeSchedulesDataManager, ExchangeSchedulesData>.Count == 0)
        {
            // Count reads 0 on first use and also after OnDestroy has reset the table, so the
            // schedules are loaded again on every visit to this scene.
            ManagerBase<ExchangeSchedulesDataManager, ExchangeSchedulesData>.Instance.Load();
        }

        try
        {
            GameConstantData constantData = null;
            // A positive constant both enables the panel and names the item it exchanges: with
            // ENABLE_EXCHANGE_PANEL1 at 5, exPanel1.requireItemId becomes 5 and tab 1 gets its
            // label, while 0 or a missing entry nulls exPanel1 and leaves the tab text unchanged.
            constantData = ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_EXCHANGE_PANEL1");
            if (constantData != null && 0 < constantData.intValue)
            {
                exPanel1.requireItemId = constantData.intValue;
                buttonTab1.Text = TextDataManager.Change("C_EXCHANGE_TAB1");
            }
            else
            {
                // With the reference gone, Start skips this panel and OnClickTab1 does nothing.
                exPanel1 = null;
            }
            constantData = ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_EXCHANGE_PANEL2");
            if (constantData != null && 0 < constantData.intValue)
            {
                exPanel2.requireItemId = constantData.intValue;
                buttonTab2.Text = TextDataManager.Change("C_EXCHANGE_TAB2");
            }
            else
            {
                exPanel2 = null;
            }
            constantData = ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_EXCHANGE_PANEL3");
            if (constantData != null && 0 < constantData.intValue)
            {
                exPanel3.requireItemId = constantData.intValue;
                buttonTab3.Text = TextDataManager.Change("C_EXCHANGE_TAB3");
            }
            else
            {
                exPanel3 = null;
            }
            constantData = ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_EXCHANGE_PANEL4");
            if (constantData != null && 0 < constantData.intValue)
            {
                exPanel4.requireItemId = constantData.intValue;
                buttonTab4.Text = TextDataManager.Change("C_EXCHANGE_TAB4");
            }
            else
            {
                exPanel4 = null;
            }

            // Panels are initialized only after a successful status reply, so the exchange states
            // and the tab-1 item count are already stored when each panel receives the scene
            // reference; on failure no panel receives it.
            this.MsgGetExchangeStatus((Network.Message message, bool isSuccess) =>
            {
                if (isSuccess)
                {
                    if (exPanel1 != null)
                    {
                        exPanel1.Initialize(this);
                    }
                    if (exPanel2 != null)
                    {
                        exPanel2.Initialize(this);
                    }
                    if (exPanel3 != null)
                    {
                        exPanel3.Initialize(this);
                    }
                    if (exPanel4 != null)
                    {
                        exPanel4.Initialize(this);
                    }
                    if (exPanel5 != null)
                    {
                        exPanel5.Initialize(this);
                    }
                }
                else
                {
                }
            });
        }
        catch(Exception)
        {
        }
    }

    public IEnumerator Start()
    {
        // Each pass waits one frame, so the first panel is set up only after the status reply has
        // cleared isMessaging.
        while (isMessaging) { yield return 0; }
        // Shows the first enabled panel in tab order 1 to 4, falling back to the history panel
        // when none of the first four is enabled.
        if (exPanel1 != null)
        {
            exPanel1.Setup();
            panelManager.BringIn((int)PanelId.Panel1);
        }
        else if (exPanel2 != null)
        {
            exPanel2.Setup();
            panelManager.BringIn((int)PanelId.Panel2);
        }
        else if (exPanel3 != null)
        {
            exPanel3.Setup();
            panelManager.BringIn((int)PanelId.Panel3);
        }
        else if (exPanel4 != null)
        {
            exPanel4.Setup();
            panelManager.BringIn((int)PanelId.Panel4);
        }
        else
        {
            exPanel5.Setup();
            panelManager.BringIn((int)PanelId.Panel5);
        }
    }

    public void OnDestroy()
    {
        if (ManagerBase<ExchangeSchedulesDataManager, ExchangeSchedulesData>.IsExistInstance)
        {
            // Empties the persistent schedule table so the next Awake sees a count of 0 and
            // reloads it.
            ManagerBase<ExchangeSchedulesDataManager, ExchangeSchedulesData>.Instance.Reset();
        }
    }

    #endregion


    #region public methods

    /// <summary>
    /// Returns the stored exchange states for schedules whose required item is itemId, in schedule
    /// order. Example: schedules 10 (prize_seq 1) and 11 (prize_seq 2) both need item 3; with
    /// states for both, reqSort gives [11, 10], and with a state only for 10 the result is [10].
    /// </summary>
    public List<ExchangeState> GetItemExchangeStatus(int itemId, bool reqSort = true)
    {
        List<ExchangeState> ret = new List<ExchangeState>();
        try
        {
            var query = ManagerBase<ExchangeSchedulesDataManager, ExchangeSchedulesData>.AllData.Where(
                    dto => dto.required_item_id == itemId);
            if (reqSort)
            {
                query = query.OrderByDescending(dto => dto.prize_seq);
            }
            foreach (var scheduleData in query)
            {
                // Schedules with no matching state from the server are left out, so the result can
                // be shorter than the schedule list or empty.
                var state = exchangeState.FirstOrDefault(dto => dto.exchange_rate_id == scheduleData.id);
                if (state != null)
                {
                    ret.Add(state);
                }
            }
            return ret;
        }
        catch (Exception)
        {
        }
        // Reached only when the query throws, so callers get null instead of a list.
        return null;
    }

    public bool SetItemImage(MeshRenderer renderer, int itemId)
    {
        var data = ItemDataManager.Get(itemId);
        if (data != null)
        {
            renderer.material.mainTexture = data.LoadIcon();
            // The current asset bundle is unloaded only after the icon texture has been assigned
            // to the material.
            AssetBundleLoader.UnLoadCurrentAssetBundle();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Takes the texture named by footballerId from the locally stored footballer bundle; returns
    /// false when the bundle file is absent, fails to load or holds no such texture.
    /// </summary>
    public bool SetFootballerImage(MeshRenderer renderer, string footballerId)
    {
        var bundleDownloader = AssetBundleDownloader.Instance();

        if (bundleDownloader.IsExistFile(EXCHANGE_FOOTBALLER_ASSET_BUNDLE_FILE_NAME))
        {
            var bundle = bundleDownloader.LoadAssetBundleFromLocal(EXCHANGE_FOOTBALLER_ASSET_BUNDLE_FILE_NAME);
            if (bundle != null)
            {
            renderer.material.mainTexture = AssetBundleDownloader.Load(bundle, footballerId, typeof(Texture2D)) as Texture2D;
            if (renderer.material.mainTexture != null)
            {
                return true;
            }
        }
        }
        return false;
    }

    /// <summary>
    /// Looks up the footballer's position in master data and loads the matching icon from
    /// Resources; returns false when the footballer id is unknown.
    /// </summary>
    public bool SetPositionImage(MeshRenderer renderer, int footballerId)
    {
        var data = PcFootballerDataManager.Get(footballerId);
        if (data != null)
        {
            renderer.material.mainTexture = Resources.Load(PlayerPositionIcon.GetIconPath2((int)data.position_id), typeof(Texture2D)) as Texture2D;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns null for an item id that is not in master data.
    /// </summary>
    public string GetItemName(int itemId)
    {
        var data = ItemDataManager.Get(itemId);
        if (data != null)
        {
            return data.name;
        }
        return null;
    }

    /// <summary>
    /// Returns null when the footballer lookup finds nothing.
    /// </summary>
    public string GetFootballerName(int footballerId)
    {
        var data = PcFootballerDataManager.GetPcFootBaller(footballerId);
        if (data != null)
        {
            return data.name;
        }
        return null;
    }

    #endregion


    #region Messages

    // コンテンツ交換状況を取得する
    public void MsgGetExchangeStatus(Action<Network.Message, bool> callback)
    {
        // Set before sending so Start keeps waiting; it is cleared inside the reply handler only
        // when the transport succeeded.
        this.isMessaging = true;

        new MessageGetExchangeStatus((message) =>
        {
            var response = (MessageGetExchangeStatus)message;
            var isSuccess = response.IsSuccess;

            if (message.IsSuccess)
            {
                this.isMessaging = false;
                // Only a Success result code updates state: the coin count goes to panel 1 and to
                // the shared item stack, and the stored exchange states are replaced as a whole.
                if (response.ResultCode == MessageGetExchangeStatus.Result.Success)
                {
                    if (exPanel1 != null)
                    {
                        exPanel1.userExchangeItemCount = response.Response.rtcoin_cnt;
                        RealtimeMatchScene.ModifyItemStack(exPanel1.requireItemId, exPanel1.userExchangeItemCount);
                    }
                    this.exchangeState = response.Response.exchange_states;
                }
            }
            else
            {
            }
            // The callback runs for every reply with the transport success flag, so each caller
            // decides what a failure means.
            callback(message, isSuccess);
            return isSuccess;
        }).Send();
    }

    // アイテム交換リクエスト
    public void MsgExchangeItem(Action<Network.Message, bool> callback, int exchangeId)
    {
        // Sends the exchange for one exchangeId; nothing is stored here, so the callback alone
        // reports the outcome.
        this.isMessaging = true;

        new MessageExchangeItem((message) =>
        {
            var response = (MessageExchangeItem)message;
            var isSuccess = response.IsSuccess;

            if (message.IsSuccess)
            {
                this.isMessaging = false;
                if (response.ResultCode == MessageExchangeItem.Result.Success)
                {
                }
            }
            else
            {
                try
                {
                    // These three result codes each show their own notice dialog and then turn
                    // isSuccess to true, so the callback treats them as handled; any other failure
                    // code reaches it as false.
                    if (response.ResultCode == MessageExchangeItem.Result.ErrorExchangeableCountReachedUpperLimit)
                    {
                        var dialogManager = DialogManager.Instance;
                        dialogManager.CallAppliDialog(TextDataManager.Change("C_EXCHANGE_PANEL1_EXCHANGE_WARNING_MESSAGE_2"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, (dialog, result) =>
                        {
                        });
                        isSuccess = true;
                    }
                    else if (response.ResultCode == MessageExchangeItem.Result.ErrorOutOfExchangeablePeriod)
                    {
                        var dialogManager = DialogManager.Instance;
                        dialogManager.CallAppliDialog(TextDataManager.Change("C_EXCHANGE_PANEL1_EXCHANGE_WARNING_MESSAGE_3"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (dialog, result) =>
                        {
                        });
                        isSuccess = true;
                    }
                    else if (response.ResultCode == MessageExchangeItem.Result.ErrorNotEnoughItemsToExchange)
                    {
                        var dialogManager = DialogManager.Instance;
                        dialogManager.CallAppliDialog(TextDataManager.Change("C_EXCHANGE_PANEL1_EXCHANGE_WARNING_MESSAGE_1"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (dialog, result) =>
                        {
                        });
                        isSuccess = true;
                    }
                }
                catch (Exception)
                {
                }
            }
            callback(message, isSuccess);
            return isSuccess;
        }, exchangeId).Send();
    }

    // リクエストした交換に関する履歴を取得する
    public void MsgGetExchangeHistories(Action<Network.Message, bool> callback, int pageNum)
    {
        // Requests one page of exchange history; a successful reply replaces the page number, page
        // count, record count and history list together.
        this.isMessaging = true;

        new MessageGetExchangeHistories((message) =>
        {
            var response = (MessageGetExchangeHistories)message;
            var isSuccess = response.IsSuccess;

            if (message.IsSuccess)
            {
                this.isMessaging = false;
                if (response.ResultCode == MessageGetExchangeHistories.Result.Success)
                {
                    this.currentPage = response.Response.current_page;
                    this.max_page = response.Response.max_page;
                    // The record count is taken from the same list that is stored next, so
                    // currentPageRecords equals exchangeHistoryList.Count after a success.
                    this.current_page_records = response.Response.user_exchange_histories.Count;
                    this.exchangeHistory = response.Response.user_exchange_histories;
                }
            }
            else
            {
            }
            callback(message, isSuccess);
            return isSuccess;
        }, pageNum).Send();
    }



    #endregion


    #region Callbacks

    /// <summary>
    /// Ignores the click while another switch is running or when panel 1 is already shown.
    /// </summary>
    private void OnClickTab1()
    {
        if (isPushButton)
        {
            return;
        }
        if (panelManager.CurrentPanel.index == (int)PanelId.Panel1)
        {
            return;
        }

        if (exPanel1 != null)
        {
            // Setup and BringIn run synchronously, so the flag is cleared within this same call.
            isPushButton = true;
            exPanel1.Setup();
            panelManager.BringIn((int)PanelId.Panel1);
            isPushButton = false;
        }
    }

    private void OnClickTab2()
    {
        if (isPushButton)
        {
            return;
        }
        if (panelManager.CurrentPanel.index == (int)PanelId.Panel2)
        {
            return;
        }

        if (exPanel2 != null)
        {
            isPushButton = true;
            exPanel2.Setup();
            panelManager.BringIn((int)PanelId.Panel2);
            isPushButton = false;
        }
    }

    private void OnClickTab3()
    {
        if (isPushButton)
        {
            return;
        }
        if (panelManager.CurrentPanel.index == (int)PanelId.Panel3)
        {
            return;
        }

        if (exPanel3 != null)
        {
            isPushButton = true;
            exPanel3.Setup();
            panelManager.BringIn((int)PanelId.Panel3);
            isPushButton = false;
        }
    }

    /// <summary>
    /// Follows the same pattern as the other tabs: nothing happens when panel 4 was disabled in
    /// Awake.
    /// </summary>
    private void OnClickTab4()
    {
        if (isPushButton)
        {
            return;
        }
        if (panelManager.CurrentPanel.index == (int)PanelId.Panel4)
        {
            return;
        }

        if (exPanel4 != null)
        {
            isPushButton = true;
            exPanel4.Setup();
            panelManager.BringIn((int)PanelId.Panel4);
            isPushButton = false;
        }
    }

    private void OnClickTab5()
    {
        if (isPushButton)
        {
            return;
        }
        if (panelManager.CurrentPanel.index == (int)PanelId.Panel5)
        {
            return;
        }

        // The flag stays set across the asynchronous history request, so every tab click is
        // ignored until the reply arrives.
        isPushButton = true;
        // Opening the history tab always starts from page 1.
        this.currentPage = 1;
        MsgGetExchangeHistories((message, isSuccess)=>
        {
            if (isSuccess)
            {
                // The panel is shown only after a successful history reply, so it renders the data
                // just stored by MsgGetExchangeHistories.
                exPanel5.Setup();
                panelManager.BringIn((int)PanelId.Panel5);
            }
            else
            {
            }
            isPushButton = false;
        }, this.currentPage);
    }

    #endregion
}
