/*
 * Lets the user pick footballers from their box for a caller. Awake reads the per-request count
 * and wires the list panel and messenger. Start polls the messenger until the box list arrives,
 * then fills the panel, restores check marks for players already chosen, and updates the
 * remaining-count text and decide button. UpdatePlayerCheckStatus adds or removes players in
 * selectedInboxPlayers. In trade mode it also recounts selected players per trade rate in
 * tradeRateArray, then marks the other rows selectable or disabled. The OK and Cancel buttons pass
 * the selection, or null, to closeCallback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

public class InboxPlayerSelector : MonoBehaviour
{
    // 呼び出し元へ通知する用のコールバック
    public delegate void CloseCallback(List<MessageGetUserBoxItems.InBoxItemData> players);

    // ★ボタンを呼び出し元で設定するためのコールバック
    public delegate void InformationButtonCallback(int footballerId, bool isUngiftable);

    public ScrollList scrollList;
    public Label mListEmptyText;
    public Label mRestText;
    public LabelButton decideButton;
    public LabelButton disableButton;

    private InboxPlayerSelectorListPanel mInBoxListPanel;
    private InBoxMessenger mInBoxMessenger;
    /// <summary>
    /// Used when the IN_BOX_ITEM_COUNT_PER_REQUEST constant is missing.
    /// </summary>
    private int mItemCountPerRequest = 100;
    private int mPlayerSelectMin;
    private int mPlayerSelectMax;

    private List<MessageGetUserBoxItems.InBoxItemData> selectedInboxPlayers = new List<MessageGetUserBoxItems.InBoxItemData>();
    private CloseCallback closeCallback;
    private InformationButtonCallback infoCallback;
    List<long> mUngiftableReasonIdList = new List<long>();
    private TradeScene tradeScene;
    private bool isTradeFlag = false;
    /// <summary>
    /// Number of selected players per trade rate, indexed 0..MAX_TRADE_RATE. It stays null until
    /// SetTradeScene runs, and the trade-mode paths below index it.
    /// </summary>
    private int[] tradeRateArray = null;

    void Awake()
    {
        // 1回のリクエストで取得する個数を取得
        var constant_data = GameConstantDataManager.GetConstantData("IN_BOX_ITEM_COUNT_PER_REQUEST");
        if( constant_data != null) mItemCountPerRequest = constant_data.intValue;

        mInBoxListPanel = (InboxPlayerSelectorListPanel)GetComponent(typeof(InboxPlayerSelectorListPanel));
        // The panel gets no scene here; it only needs the per-request count and this selector as
        // its manager.
        mInBoxListPanel.initialize(null, mItemCountPerRequest);
        mInBoxListPanel.SetManager(this);

        mInBoxMessenger = new InBoxMessenger(null);
    }

    void Start()
    {
        StartCoroutine(syncNextInBoxItemList(0));
    }

    public void SetPlayerSelectMinMax(int min, int max)
    {
        mPlayerSelectMin = min;
        mPlayerSelectMax = max;
        UpdateDecideButtonStatus();
    }

    public void SetCloseCallback(CloseCallback callback)
    {
        closeCallback = callback;
    }

    public void SetEnableInformationButton(bool flag)
    {
        mInBoxListPanel.SetEnableInformationButton(flag);
    }

    public void SetSelectTradePlayer(bool flag)
    {
        this.isTradeFlag = flag;
        mInBoxListPanel.SetSelectTradePlayer(flag);
    }

    public void SetTradeScene(TradeScene scene)
    {
        this.tradeScene = scene;
        if (tradeRateArray == null)
        {
            // Sized MAX_TRADE_RATE + 1 so the top rate is a valid index; a maximum of 5 gives
            // indices 0..5. The array is created once and reused if a scene is set again.
            tradeRateArray = new int[GameConstantDataManager.GetConstantData("MAX_TRADE_RATE").intValue + 1];
        }
    }

    public void SetInformationButtonCallback(InformationButtonCallback callback)
    {
        infoCallback = callback;
    }

    private void setListEmptyText()
    {
        mListEmptyText.Text = TextDataManager.Change("C_INBOX_PLAYER_SELECTOR_EMPTY_MESSAGE");
    }

    private void SetRestSelectablePlayerText(int rest)
    {
        // A negative value hides the text, which the loader uses for an empty box.
        if (rest >= 0) {
            mRestText.Text = string.Format(TextDataManager.Change("C_INBOX_PLAYER_SELECTOR_REST_MESSAGE"), rest);
        } else {
            mRestText.Text = string.Empty;
        }
    }

    /// <summary>
    /// The button first depends only on reaching the minimum count. In a trade reply, rates are
    /// scanned from the highest down to just above DEFAULT_TRADE_RATE. The first rate whose left
    /// count differs from the right count plus the selected count disables the button and keeps
    /// that rate and diff = left - right. For example, left[4]=2, right[4]=0 and one selected gives
    /// rate 4 and diff 1. tradeScene must be set whenever isTradeFlag is.
    /// </summary>
    public void UpdateDecideButtonStatus()
    {
        bool flag = (GetSelectedPlayerCount() >= mPlayerSelectMin);

        int tradeRate = 0;
        int diff = 0;

        if (isTradeFlag && tradeScene.currentConfirmType == TradeScene.CONFIRM_TYPE.REPLY)
        {
            for (int i = tradeRateArray.Length - 1; i > TradeScene.DEFAULT_TRADE_RATE; i--)
            {
                var left = tradeScene.leftTradeRateArray[i];
                var right = tradeScene.rightTradeRateArray[i] + tradeRateArray[i];
                if (left != right)
                {
                    tradeRate = i;
                    diff = left - right;
                    flag = false;
                    break;
                }
            }
        }

        // The decide and disabled buttons are toggled oppositely, so exactly one of them shows.
        GameStateManager.DeactivateChildren(decideButton.gameObject, flag);
        decideButton.gameObject.SetActiveRecursively(flag);
        GameStateManager.DeactivateChildren(disableButton.gameObject, !flag);
        disableButton.gameObject.SetActiveRecursively(!flag);

        // tradeRate stays 0 unless the scan found a mismatch, so the rate-specific text is used
        // only then.
        if (isTradeFlag && !flag && tradeRate > 0)
        {
            disableButton.Text = string.Format(TextDataManager.Change("C_INBOX_PLAYER_SELECTOR_DISABLE_BUTTON2"), TextDataManager.Change("C_TRADE_LABEL_FOOTBALLER_TYPE_" + tradeRate), diff);
        }
        else if (!flag)
        {
            disableButton.Text = TextDataManager.Change("C_INBOX_PLAYER_SELECTOR_DISABLE_BUTTON");
        }
    }

    /// <summary>
    /// Sends one request, then checks once per frame until the messenger has a list; there is no
    /// time limit. Ungiftable reason ids are handed over before the rows are built, and check marks
    /// are restored only once the rows exist.
    /// </summary>
    public IEnumerator syncNextInBoxItemList(int offset)
    {
        mInBoxMessenger.sendGetUserBoxItems(offset, mItemCountPerRequest, MessageGetUserBoxItems.Filter.FOOTBALLER);
        while (true)
        {
            Dictionary<int, MessageGetUserBoxItems.InBoxItemData> inBoxItemList;
            if ((inBoxItemList = mInBoxMessenger.getInBoxItemList()) != null)
            {
                mInBoxListPanel.SetUngiftableReasonIdList(mInBoxMessenger.getUngiftableReasonIdList());
                mInBoxListPanel.SetupItemList(inBoxItemList, mInBoxMessenger.userBoxCount);
                SetDefaultCheckStatusListItems();

                // With a maximum of 5 and 2 selected, rest is 3.
                int rest = mPlayerSelectMax - GetSelectedPlayerCount();

                if (inBoxItemList.Count == 0) {
                    // リストのメッセージを設定
                    setListEmptyText();

                    rest = -1;
                }

                SetRestSelectablePlayerText(rest);

                UpdateDecideButtonStatus();
                break;
            }
            yield return 0;
        }
        yield break;
    }

    private void ClickListPanel()
    {
        // A click on the list row itself toggles that row's check box, the same as clicking the
        // box.
        IUIListObject item = this.scrollList.SelectedItem;
        if (item == null)
        {
            return;
        }
        InboxPlayerSelectorListItem listItem = ((IUIObject)this.scrollList.GetItem(item.Index)).gameObject.GetComponent<InboxPlayerSelectorListItem>();
        if (listItem == null)
        {
            return;
        }
        listItem.OnClickCheckBox();
    }

    private int GetSelectedPlayerCount()
    {
        return selectedInboxPlayers.Count;
    }

    private void AddSelectedInboxPlayerData(MessageGetUserBoxItems.InBoxItemData itemData)
    {
        selectedInboxPlayers.Add(itemData);
    }

    /// <summary>
    /// Matches by id and removes only the first match.
    /// </summary>
    private void RemoveSelectedInboxPlayerData(MessageGetUserBoxItems.InBoxItemData itemData)
    {
        for (int i = 0; i < selectedInboxPlayers.Count; ++i)
        {
            MessageGetUserBoxItems.InBoxItemData target = selectedInboxPlayers[i];
            if (target.id == itemData.id)
            {
                selectedInboxPlayers.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Copies the selection so each selected entry can mark at most one row as DONE. A row defaults
    /// to CHECK, or DISABLE once the maximum is reached. In a trade reply, a row whose rate is
    /// above the default and already matched becomes DISABLE. A row found in the selection becomes
    /// DONE regardless. Rows without the component, rows being traded and ungiftable rows keep
    /// their current state.
    /// </summary>
    private void SetDefaultCheckStatusListItems()
    {
        List<MessageGetUserBoxItems.InBoxItemData> item = new List<MessageGetUserBoxItems.InBoxItemData>();
        foreach (MessageGetUserBoxItems.InBoxItemData data in this.selectedInboxPlayers)
        {
            item.Add(data);
        }

        int selectedPlayerCount = GetSelectedPlayerCount();
        bool flag = (selectedPlayerCount >= mPlayerSelectMax);

        for (int i = 0; i < this.scrollList.Count; ++i)
        {
            InboxPlayerSelectorListItem listItem = ((IUIObject)scrollList.GetItem(i)).gameObject.GetComponent<InboxPlayerSelectorListItem>();
            if (listItem == null)
            {
                continue;
            }
            if (listItem.IsTrading)
            {
                continue;
            }
            if (!listItem.IsGiftable)
            {
                continue;
            }
            TradePlayerListPanel.CHECK_TYPE checkTYPE = ((!flag) ? TradePlayerListPanel.CHECK_TYPE.CHECK : TradePlayerListPanel.CHECK_TYPE.DISABLE);

            if (isTradeFlag && tradeScene.currentConfirmType == TradeScene.CONFIRM_TYPE.REPLY)
            {
                int tradeRate = listItem.trade_rate;
                if (tradeRate > TradeScene.DEFAULT_TRADE_RATE)
                {
                    var left = tradeScene.leftTradeRateArray[tradeRate];
                    var right = tradeScene.rightTradeRateArray[tradeRate] + tradeRateArray[tradeRate];
                    if (left == right)
                    {
                        checkTYPE = TradePlayerListPanel.CHECK_TYPE.DISABLE;
                    }
                }
            }

            MessageGetUserBoxItems.InBoxItemData data2 = listItem.GetItemData();
            for (int j = 0; j < item.Count; j++)
            {
                MessageGetUserBoxItems.InBoxItemData target = item[j];
                if (target.id == data2.id)
                {
                    checkTYPE = TradePlayerListPanel.CHECK_TYPE.DONE;
                    item.RemoveAt(j);
                    break;
                }
            }
            listItem.currentCheckType = checkTYPE;
        }
    }

    /// <summary>
    /// Applies the given state to every giftable, non-trading row not already DONE. In a trade
    /// reply, rows whose rate above the default already has the right count plus the selected count
    /// equal to the left count are disabled instead.
    /// </summary>
    private void SetCheckStatusExceptSelectedItems(TradePlayerListPanel.CHECK_TYPE type)
    {
        for (int i = 0; i < this.scrollList.Count; ++i)
        {
            InboxPlayerSelectorListItem item = ((IUIObject)scrollList.GetItem(i)).gameObject.GetComponent<InboxPlayerSelectorListItem>();
            if (item == null)
            {
                continue;
            }
            if (item.IsTrading)
            {
                continue;
            }
            if (!item.IsGiftable)
            {
                continue;
            }
            // 選択済みはスルー
            if (item.currentCheckType == TradePlayerListPanel.CHECK_TYPE.DONE)
            {
                continue;
            }

            if (isTradeFlag && tradeScene.currentConfirmType == TradeScene.CONFIRM_TYPE.REPLY)
            {
                int tradeRate = item.trade_rate;
                if (tradeRate > TradeScene.DEFAULT_TRADE_RATE)
                {
                    var left = tradeScene.leftTradeRateArray[tradeRate];
                    var right = tradeScene.rightTradeRateArray[tradeRate] + tradeRateArray[tradeRate];
                    if (tradeScene.leftTradeRateArray[tradeRate] == right)
                    {
                        item.currentCheckType = TradePlayerListPanel.CHECK_TYPE.DISABLE;
                        continue;
                    }
                }
            }
            item.currentCheckType = type;
        }
    }

    // 選択対象のチェックマークの更新
    public void UpdatePlayerCheckStatus(MessageGetUserBoxItems.InBoxItemData itemData, TradePlayerListPanel.CHECK_TYPE type)
    {
        // Taken before the change so the non-trade branch below can detect crossing the maximum.
        int befCount = GetSelectedPlayerCount();

        if (isTradeFlag && tradeRateArray != null)
        {
            // Cleared and then rebuilt from the whole selection, so the counts never drift after
            // removals.
            for (int i = 0; i < tradeRateArray.Length; i++)
            {
                tradeRateArray[i] = 0;
            }
        }

        // 外部キーは状態が切り替わった後なので反対に判定する
        // DONEは選択する、CHECKは選択から外す
        if (type == TradePlayerListPanel.CHECK_TYPE.DONE)
        {
            // Types other than DONE and CHECK leave the selection unchanged, but the counts and
            // rows below are still refreshed.
            AddSelectedInboxPlayerData(itemData);
        } else if (type == TradePlayerListPanel.CHECK_TYPE.CHECK)
        {
            RemoveSelectedInboxPlayerData(itemData);
        }

        if (isTradeFlag && tradeRateArray != null && selectedInboxPlayers != null)
        {
            for (int i2 = 0; i2 < selectedInboxPlayers.Count; i2++)
            {
                Network.MessageGetUserBoxItems.InBoxItemData _itemData = selectedInboxPlayers[i2];
                if (_itemData != null) {
                    // Anything that is not a PC footballer, or a footballer missing from the
                    // master data, counts at DEFAULT_TRADE_RATE.
                    int rate = TradeScene.DEFAULT_TRADE_RATE;
                    if (_itemData.target_type == Network.MessageSellItem.ItemType.PC_FOOTBALLER) {
                        var footballer = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(_itemData.target_id);
                        if (footballer != null) {
                            rate = footballer.trade_rate;
                        }
                    }
                    tradeRateArray[rate]++;
                }
            }
        }

        int afCount = GetSelectedPlayerCount();
        // Trade mode refreshes the other rows on every change because rate counts can change
        // either way. Otherwise rows change only when the maximum is crossed: with a maximum of 3,
        // going from 2 to 3 disables them and going from 3 to 2 enables them again.
        if (isTradeFlag)
        {
            if (afCount == mPlayerSelectMax)
            {
                SetCheckStatusExceptSelectedItems(TradePlayerListPanel.CHECK_TYPE.DISABLE);
            }
            else
            {
                SetCheckStatusExceptSelectedItems(TradePlayerListPanel.CHECK_TYPE.CHECK);
            }
        }
        else if (befCount == (mPlayerSelectMax - 1) && afCount == mPlayerSelectMax)
        {
            SetCheckStatusExceptSelectedItems(TradePlayerListPanel.CHECK_TYPE.DISABLE);
        }
        else if (befCount == mPlayerSelectMax && afCount == (mPlayerSelectMax - 1))
        {
            SetCheckStatusExceptSelectedItems(TradePlayerListPanel.CHECK_TYPE.CHECK);
        }

        SetRestSelectablePlayerText(mPlayerSelectMax - afCount);
        UpdateDecideButtonStatus();
    }

    public void ShowPlayerInformation(MessageGetUserBoxItems.InBoxItemData itemData, bool isUngiftable)
    {
        // Barcode footballers have no information view. For the rest, infoCallback must already be
        // set.
        if (itemData.target_type == Network.MessageSellItem.ItemType.BC_FOOTBALLER)
        {
            return;
        }
        // インフォメーションボタン設置オブジェクトにコールバック登録するのでここで処理
        infoCallback(itemData.target_id, isUngiftable);
    }

    private void OnClickOKButton()
    {
        // Hands over the selectedInboxPlayers list itself.
        closeCallback(this.selectedInboxPlayers);
    }

    private void OnClickCancelButton()
    {
        // Null tells the caller the picker was cancelled.
        closeCallback(null);
    }
}
