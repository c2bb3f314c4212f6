/*
 * Lists candidate players for a gacha mixer and lets the user tick the catalyst players it
 * consumes. Two tabs load their lists from the server through MsgGetOwndedOrInBoxPlayers: owned
 * players in one request, in-box players in pages of 30 from an offset. CreateOwnedFootballers
 * turns each response into OwnedFootballerData, and SetupDetail shows it with ticked players first
 * and wires the tick callbacks. mCheckedIds holds the shared selection: setup seeds it, the tick
 * callback changes it, and CheckedIds exposes it. The decide button is enabled only when the
 * selection holds exactly mCostPlayerCount players.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Network;

/// <summary>
/// ガチャ・ミキサー選手一覧画面.
/// </summary>
public class GachaMixerPlayerListPanel : MonoBehaviour
{
    public UIScrollList PlayerList;
    public PlayerInformationWindow PlayerInfoWndPrefab;
    public GameObject HideAtPlayerInfo;
    /// <summary>
    /// Indexed by TabKind. ChangeTab touches every slot below TabKind.Count, so the array needs
    /// that many non-null buttons.
    /// </summary>
    public LabelButton[] TabButtons = new LabelButton[(int)TabKind.Count];
    public LabelButton DecideButton;

    public GameObject PageArrow;
    public GameObject PageArrowLeft;
    public GameObject PageArrowRight;
    public Label CurrentPage;
    public Label DispCount;
    public Label Desctiption;

    public enum TabKind
    {
        OwnPlayer,                      //! 所有選手.
        InBoxPlayer,                    //! 在庫選手.

        Count
    }

    private GachaScene mGachaScene;
    private GachaGroupData mCurrGroupData;
    private GachaMixerPlayerListGen mPlayerList;
    /// <summary>
    /// Ticked catalyst players. Entries are matched by both id and user_id, because owned and
    /// in-box players can share ids.
    /// </summary>
    private List<OwnedFootballerData> mCheckedIds = new List<OwnedFootballerData>();
    private TabKind mCurrTab = TabKind.InBoxPlayer;
    private int mCostPlayerCount;

    /// <summary>
    /// Index of the first in-box player on the shown page. It moves in steps of 30 and changes only
    /// after a successful fetch.
    /// </summary>
    private int mInBoxPlayersOffset = 0;    // 在庫選手のオフセット.
    /// <summary>
    /// TotalCount from the last successful response; SwitchInBoxPage uses it to bound paging.
    /// </summary>
    private int mInBoxPlayersCount = 0;     // 全在庫選手の要素数.
    private static readonly int INBOX_PLAYER_COUNT_PRE_PAGE = 30; // 在庫選手1ページあたりの選手数.

    //---------------------------------------------------------------
    // public methods.
    //---------------------------------------------------------------
    /// <summary>
    /// 初期化、選手データなどをセットアップ.
    /// </summary>
    /// <param name="gachaScene">
    /// ガチャシーンクラス.
    /// </param>
    public void initialize(GachaScene gachaScene)
    {
        mGachaScene = gachaScene;
        // Loads the player-information text data used by the information window opened from the
        // list.
        PlayerInformationText.SetTextData();
    }

    /// <summary>
    /// 触媒選手・ガチャグループ情報を設定.
    /// </summary>
    /// <param name="groupData">
    /// ガチャグループデータ.
    /// </param>
    /// <param name="selectedCostPlayers">
    /// 触媒の選ばれた選手情報.
    /// なければ空リスト
    /// </param>
    /// <param name="costPlayerCount">
    /// 必要触媒選手数.
    /// </param>
    /// <param name="selectedPlayer">
    /// 素材の選ばれた選手情報.
    /// なければnull
    /// </param>
    public void setup(
        GachaGroupData groupData,
        List<OwnedFootballerData> selectedCostPlayers,
        int costPlayerCount,
        OwnedFootballerData selectedPlayer = null)
    {
        mCurrGroupData = groupData;
        mPlayerList = PlayerList.gameObject.GetComponent<GachaMixerPlayerListGen>();

        // The caller's players are copied into this panel's own list, skipping nulls, so later
        // ticks do not change the caller's list.
        mCheckedIds.Clear();
        foreach (OwnedFootballerData data in selectedCostPlayers)
        {
            if (data != null)
            {
                mCheckedIds.Add(data);
            }
        }

        // Paging restarts from the first in-box page on every setup.
        mInBoxPlayersOffset = 0;
        mInBoxPlayersCount = 0;

        mCostPlayerCount = costPlayerCount;

        // 素材の選ばれた選手が保有選手なら保有選手タブのみ.
        // 素材の選ばれた選手が所有選手が在庫選手なら在庫選手タブのみ.　
        // 選ばれていないなら共通.
        TabKind currTab = TabKind.InBoxPlayer;
        // A selected material player with a non-zero user_id opens the owned tab. No selection, or
        // a user_id of 0, opens the in-box tab.
        if (selectedPlayer != null && selectedPlayer.user_id != 0)
        {
            currTab = TabKind.OwnPlayer;
        }

        // ChangeTab sets the tab buttons at once. SwitchTab then requests the list and repeats
        // ChangeTab only if the request succeeds.
        ChangeTab(currTab);
        SwitchTab(currTab, null);

        // The arrows are hidden here; SwitchTab's in-box callback is the place that shows them.
        PageArrow.SetActive(false);
        // The button and description reflect the seeded selection straight away: 1 of 3 ticked
        // keeps the button disabled and asks for 2 more.
        EnableDecideButton();
        UpdateDesctiption();
    }

    /// <summary>
    /// 選手リストタブ切り替え.
    /// </summary>
    /// <param name="tabKind">
    /// タブの種類.
    /// </param>
    /// <param name="endCallback"> コールバック.
    /// </param>
    public void SwitchTab(TabKind tabKind, Action<bool> endCallback)
    {
        // The owned tab fetches everything in one request and needs no page arrows.
        if (tabKind == TabKind.OwnPlayer)
        {
            MsgGetOwndedOrInBoxPlayers(false, 0, (List<OwnedFootballerData> playerDatas, bool isSuccess) => 
            {
                if (isSuccess)
                {
                    // The offset returns to 0 on either tab, so a later in-box page turn starts
                    // from the first page.
                    mInBoxPlayersOffset = 0;
                    ChangeTab(tabKind);
                    SetupDetail(playerDatas, false, true);
                    PageArrow.SetActive(false);
                }
                if (endCallback != null)
                {
                    endCallback(isSuccess);
                }
            });
        }
        else
        {
            MsgGetOwndedOrInBoxPlayers(true, 0, (List<OwnedFootballerData> playerDatas, bool isSuccess) => 
            {
                if (isSuccess)
                {
                    mInBoxPlayersOffset = 0;
                    ChangeTab(tabKind);
                    SetupDetail(playerDatas, true, true);
                    PageArrow.SetActive(true);
                    // With offset 0 and isNext false the clamp keeps page 0. This call sends
                    // nothing and only writes the page text and arrows.
                    SwitchInBoxPage(false, null);
                    SetDispCount();
                }
                // endCallback receives the result on both tabs, including on failure, when the
                // list and the tab stay as they were.
                if (endCallback != null)
                {
                    endCallback(isSuccess);
                }
            });
        }
    }

    void ChangeTab(TabKind tabKind)
    {
        this.mCurrTab = tabKind;
        // The active tab's button is disabled so it cannot be pressed again; all others are set to
        // normal.
        for (int tab = 0; tab < (int)TabKind.Count; tab++)
        {
            TabButtons[tab].SetControlState((tab == (int)mCurrTab) ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
        }
    }

    /// <summary>
    /// 在庫選手のページ切り替え.
    /// </summary>
    /// <param name="isNext">
    /// 前のページか次のページか.
    /// </param>
    /// <param name="endCallback"> コールバック.
    /// </param>
    public void SwitchInBoxPage(bool isNext, Action<bool> endCallback)
    {
        int updatedPlayersOffset = mInBoxPlayersOffset;
        int oldPage = updatedPlayersOffset / INBOX_PLAYER_COUNT_PRE_PAGE;
        // With 65 players, (65-1)/30 gives maxPage 2, so pages run 0 to 2. With 0 players maxPage
        // is 0.
        int maxPage = (mInBoxPlayersCount - 1) / INBOX_PLAYER_COUNT_PRE_PAGE;
        if (maxPage < 0)
        {
            maxPage = 0;
        }

        // ページ切り替えの為にオフセットとページを更新.
        updatedPlayersOffset += (isNext) ? INBOX_PLAYER_COUNT_PRE_PAGE : -INBOX_PLAYER_COUNT_PRE_PAGE;
        // Stepping past either end is clamped. At offset 60 with maxPage 2, "next" stays at 60,
        // the page is unchanged and no request is sent.
        updatedPlayersOffset = Mathf.Clamp(updatedPlayersOffset, 0, maxPage * INBOX_PLAYER_COUNT_PRE_PAGE);
        int newPage = updatedPlayersOffset / INBOX_PLAYER_COUNT_PRE_PAGE;

        // ページが変わっている場合はミドルウェアにて取得.
        if (oldPage != newPage)
        {
            // The new offset waits in updatedPlayersOffset and is stored only on success, so a
            // failed request keeps the current page.
            MsgGetOwndedOrInBoxPlayers(true, updatedPlayersOffset, (List<OwnedFootballerData> playerDatas, bool isSuccess) => 
            {
                if (isSuccess)
                {
                    mInBoxPlayersOffset = updatedPlayersOffset;
                    // Ticked players are pinned to the front only on the first page. On later
                    // pages they are only removed from the rows.
                    SetupDetail(playerDatas, true, (updatedPlayersOffset == 0));
                    SetDispCount();
                    SetPageText(newPage, maxPage);
                }
                if (endCallback != null)
                {
                    endCallback(isSuccess);
                }
            });    
        }
        else
        {
            SetPageText(newPage, maxPage);
            if (endCallback != null)
            {
                endCallback(true);
            }
        }    
    }

    /// <summary>
    /// ページテキスト更新.
    /// </summary>
    /// <param name="currPageNo">
    /// 表示ページ.
    /// </param>
    /// <param name="maxPageNo">
    /// 最大ページ.
    /// </param>
    void SetPageText(int currPageNo, int maxPageNo)
    {
        // Pages are 0-based inside the code and shown 1-based: page 0 of maxPage 2 reads as 1 and
        // 3. Each arrow shows only when there is a page in its direction.
        CurrentPage.Text = string.Format(TextDataManager.Change("C_GACHA_MIXER_PAGE_NUMBER"), currPageNo + 1, maxPageNo + 1);
        PageArrowLeft.SetActive(currPageNo > 0);
        PageArrowRight.SetActive(currPageNo < maxPageNo);
    }

    /// <summary>
    /// 触媒選手リスト取得.
    /// </summary>
    /// <value>
    /// チェックされた触媒.
    /// </value>
    public List<OwnedFootballerData> CheckedIds
    {
        // Returns the live list itself, so callers share every later tick change.
        get { return mCheckedIds; }
    }

    /// <summary>
    /// リストGenクラスの終了処理.
    /// </summary>
    public void RemoveList()
    {
        if (mPlayerList != null)
        {
            mPlayerList.Remove();
        }
    }

    /// <summary>
    /// 移籍ボタンが表示されるか否か
    /// </summary>
    /// <param name="playerData">
    /// 選手データ.
    /// </param>
    public static bool CanGift(OwnedFootballerData playerData)
    {
        // A Pc player needs pcData.can_gift set. Unless trade_rate is 2, the owned record's
        // can_gift must also be non-zero. A Barcode player uses barcodeData.can_gift, or the owned
        // can_gift when barcodeData is null. Any other type returns false.
        bool ret = false;

        // PcFootballerの場合
        if (playerData.footballer_type == OwnedFootballerType.Pc)
        {
            if (playerData.pcData.can_gift != 0)
            {
                ret = true;

                if (playerData.pcData.trade_rate != 2
                    && playerData.can_gift == 0)
                {
                    ret = false;
                }
            }
        }
        // Barcodeの場合
        else if (playerData.footballer_type == OwnedFootballerType.Barcode)
        {
            if (playerData.barcodeData == null)
            {
                if (playerData.can_gift != 0)
                {
                    ret = true;
                }
            }
            else if (playerData.barcodeData.can_gift != 0)
            {
                ret = true;
            }
        }

        return ret;
    }

    /// <summary>
    /// 売却ボタンが表示されるか否か
    /// </summary>
    /// <param name="playerData">
    /// 選手データ.
    /// </param>
    public static bool CanTrade(OwnedFootballerData playerData)
    {
        // No pcData means tradable. trade_rate 0 blocks trading, 1 allows it, 2 follows the owned
        // can_gift, and any other value allows it.
        if (playerData.pcData == null)
        {
            return true;
        }

        if (playerData.pcData.trade_rate == 0)  // 売却不可
        {
            return false;
        }
        else if (playerData.pcData.trade_rate == 1) // 売却可能で、ガチャから手に入れた物も売却可能
        {
            return true;
        }
        else if (playerData.pcData.trade_rate == 2) // 売却制限あり
        {
            return (playerData.can_gift == 0) ? false : true;
        }

        return true;
    }

    /// <summary>
    /// 対象がBarcodeか否か
    /// </summary>
    /// <param name="playerData">
    /// 選手データ.
    /// </param>
    public static bool IsBarcodePlayer(OwnedFootballerData playerData)
    {
        // True for Barcode-typed players and for any footballer_id that Utility.IsBarcodeAwards
        // accepts.
        bool ret = false;
        if (playerData.footballer_type == OwnedFootballerType.Barcode)
        {
            ret = true;
        }
        else if (Utility.IsBarcodeAwards(playerData.footballer_id))
        {
            ret = true;
        }

        return ret;
    }

    /// <summary>
    /// グループに付与された特殊ラベルを取得
    /// </summary>
    /// <param name="groupData">
    /// ガチャグループ.
    /// </param>
    public static string GetSpecialMark(GachaGroupData groupData)
    {
        // Casts the group's filter_player_rate to PlayerRate and returns that value's label.
        return ((PlayerRate)groupData.filter_player_rate).GetLabel();
    }

    /// <summary>
    /// 所持、あるいは在庫選手を取得.
    /// </summary>
    /// <param name="isInBox">
    /// 在庫選手か所持選手か.
    /// </param>
    /// <param name="inBoxPlayersOffset">
    /// 在庫選手のオフセット値.
    /// 所持選手なら不使用.
    /// </param>    
    /// <param name="callback">
    /// 取得後のコールバック.
    /// </param>    
    private void MsgGetOwndedOrInBoxPlayers(bool isInBox, int inBoxPlayersOffset, Action<List<OwnedFootballerData>, bool> callback)
    {
        // Sends the group id, OWNED or IN_BOX, a page size of 30 for in-box or 0 for owned, and
        // the offset. The owned request always passes offset 0.
        new MessageGetMixerTargetFootballer
        (
            (Network.Message message) =>
            {
                List<OwnedFootballerData> playerDatas = null;
                if (message.IsSuccess)
                {
                    var response = (MessageGetMixerTargetFootballer)message;
                    var mixerFootballers =
                        response.MixerFootballers
                        .Values
                        .ToArray();
                    // TotalCount is stored from every successful response, owned ones included,
                    // and paging reads it.
                    mInBoxPlayersCount = response.TotalCount;
                    playerDatas = CreateOwnedFootballers(mixerFootballers, isInBox, response.UngiftableReasonIdList);
                }

                // On failure the callback receives a null list with false. The handler returns the
                // same success flag.
                callback(playerDatas, message.IsSuccess);
                return message.IsSuccess;
            },
            mCurrGroupData.id,
            isInBox
            ? MessageGetMixerTargetFootballer.Type.IN_BOX
            : MessageGetMixerTargetFootballer.Type.OWNED,
            isInBox
            ? GachaMixerPlayerListPanel.INBOX_PLAYER_COUNT_PRE_PAGE
            : 0,
            inBoxPlayersOffset
        ).Send();
    }

    /// <summary>
    /// 選手リストの生成.
    /// </summary>
    private List<OwnedFootballerData> CreateOwnedFootballers(MessageGetMixerTargetFootballer.MixerFootballerData[] mixerFootballers, bool isInBox, List<long> reasonIds)
    {
        var ownedFootballers = new List<OwnedFootballerData>();

        foreach (var mixerFootballer in mixerFootballers)
        {
            OwnedFootballerData ownedFootballer;
            // Entries whose type string equals the PC footballer label become Pc; everything else
            // becomes Barcode.
            OwnedFootballerType footballerType = (mixerFootballer.type.Equals(MessageSellItem.ItemType.PC_FOOTBALLER.GetLabel()))
                                                 ? OwnedFootballerType.Pc
                                                 : OwnedFootballerType.Barcode;

            if (isInBox)
            {
                // In-box entries are built fresh at level 1 with team setup. If no commonData is
                // found, a placeholder is used with the group's min_rarity, no position and the
                // name from the response.
                ownedFootballer = new OwnedFootballerData(mixerFootballer.id, 0, footballerType, mixerFootballer.target_id);
                ownedFootballer.level = 1;
                ownedFootballer.SetupMyTeam();
                if (ownedFootballer.commonData == null)
                {
                    CommonFootballerData commonFootballerData =
                        new CommonFootballerData(mCurrGroupData.min_rarity, FootballerPositionType.Non, 0, mixerFootballer.name, string.Empty, null);
                    ownedFootballer.commonData = commonFootballerData;
                }

                // Skills are copied from commonData so the row and the info window can read them
                // from the entry itself.
                ownedFootballer.skill_id1 = ownedFootballer.commonData.skill_id1;
                ownedFootballer.skill_id2 = ownedFootballer.commonData.skill_id2;
                ownedFootballer.skill_id3 = ownedFootballer.commonData.skill_id3;

                // An in-box entry can be gifted unless its reason id appears in the response's
                // ungiftable list.
                bool canGift = CanGiftByReasonId(mixerFootballer, reasonIds);
                ownedFootballer.can_gift = canGift ? 1 : 0;
            }
            else
            {
                // Owned entries reuse the locally held record found by type and target_id.
                ownedFootballer = GameStateManager.SearchOwnedFootballerData(footballerType, mixerFootballer.target_id);
            }

            // The sale state from the response is written on both paths.
            ownedFootballer.commonData.Present_sale_state = mixerFootballer.state;

            ownedFootballers.Add(ownedFootballer);
        }

        return ownedFootballers;
    }

    /// <summary>
    /// 理由IDからミキサー素材に選択できるか判定.
    /// </summary>
    /// <param name="mixerFootballer">
    /// API取得した情報.
    /// </param> 
    /// <param name="reasonIds">
    /// 移籍・売却出来ない理由IDリスト.
    /// </param>    
    /// <returns></returns>
    private bool CanGiftByReasonId(MessageGetMixerTargetFootballer.MixerFootballerData mixerFootballer, List<long> reasonIds)
    {
        // 理由IDがリストに含まれていればNG
        if (reasonIds.Contains((long)mixerFootballer.reason_id))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// リスト生成.
    /// </summary>
    /// <param name="playerList">
    /// リスト生成に使う選手データ.
    /// </param>
    /// <param name="isInBox">
    /// 在庫選手か所持選手か.
    /// </param>
    /// <param name="isShowChecked">
    /// チェック済みの表示優先度を変更するか.
    /// </param>
    private void SetupDetail(List<OwnedFootballerData> playerList, bool isInBox, bool isShowChecked)
    {
        List<OwnedFootballerData> copyList;
        if (isInBox)
        {
            // In-box rows keep the order received. Owned rows are sorted by position, then stably
            // re-sorted by sign-up text id. Barcode players are forced to 999 so they go last
            // while keeping position order inside each group.
            copyList = playerList;
        }
        else
        {
            copyList = playerList.OrderBy(dto => dto.commonData.position_id).ToList();
            copyList = copyList.OrderBy(dto => {
                string targetName;
                int textId;
                PlayerListPanel.GetSignUpTextId(dto, out targetName, out textId);
                if (IsBarcodePlayer(dto))
                {
                    textId = 999;
                }
                return textId;
            }).ToList();
        }

        // チェック済みの表示を最優先にする為に、整列して先頭に配置しなおす
        int index = 0;
        foreach (OwnedFootballerData checkedPlayer in this.mCheckedIds)
        {
            // idとuser_idが共に一致した選手をリストから抽出する（所持と在庫は選手共にIDが被るので)
            if ((isInBox && checkedPlayer.user_id == 0)
                || (!isInBox && checkedPlayer.user_id != 0))
            {
                var target =
                    copyList.FirstOrDefault (dto => dto.id == checkedPlayer.id && dto.user_id == checkedPlayer.user_id);
                // Removal matches id and user_id. If the player is not among these rows nothing is
                // removed, yet with isShowChecked it is still inserted, so every ticked player of
                // this kind appears at the top.
                copyList.Remove (target);
                if (isShowChecked)
                {
                    // Inserted in tick order: two ticked players fill positions 0 and 1.
                    copyList.Insert (index++, checkedPlayer);
                }
            }
        }

        // 選手リストの更新
        bool filterSpecialtyPlayer = mCurrGroupData.filter_player_rate == (int)PlayerRate.SPECIALTY;
        mPlayerList.Setup
        (
            filterSpecialtyPlayer,
            copyList.ToArray(),
            this.mCheckedIds,
            // 選手アイコンタップ時.
            (GachaMixerPlayerItem listItem, OwnedFootballerData playerData) => 
            {
                ShowPlayerInfoWnd(listItem, playerData);
            },
            // チェックボックスタップ時.
            (OwnedFootballerData playerData, bool isChecked) => 
            {
                if(isChecked)
                {
                    this.mCheckedIds.Add(playerData);
                    // Reaching mCostPlayerCount disables every unticked row, so no more players
                    // can be ticked than are needed.
                    if (mCheckedIds.Count == mCostPlayerCount)
                    {
                        mPlayerList.DisableUncheckedItems(true);
                    }
                }
                else
                {
                    // Re-enabling runs before the removal, while the count still equals the limit.
                    if (mCheckedIds.Count == mCostPlayerCount)
                    {
                        mPlayerList.DisableUncheckedItems(false);
                    }

                    // The entry is found by id and user_id rather than by reference, since the row
                    // may hold a different instance from the one seeded in setup.
                    var target = 
                        mCheckedIds.FirstOrDefault (dto => dto.id == playerData.id && dto.user_id == playerData.user_id);
                    this.mCheckedIds.Remove(target);
                }

                UpdateDesctiption();
                this.EnableDecideButton();
            }
        );

        // A selection that is already full from setup disables the unticked rows right after they
        // are built.
        if (mCheckedIds.Count == mCostPlayerCount)
        {
            mPlayerList.DisableUncheckedItems(true);
        }
    }

    private void ShowPlayerInfoWnd(GachaMixerPlayerItem listItem, OwnedFootballerData playerData)
    {
        // HideAtPlayerInfo is hidden while the window is open. The close delegate destroys the
        // avatar, refreshes the row and shows HideAtPlayerInfo again.
        HideAtPlayerInfo.SetActive(false);
        var wnd = Instantiate(PlayerInfoWndPrefab) as PlayerInformationWindow;
        PlayerAvatar.AvatarController avatar = PlayerListScene.CreatePlayerData(playerData, this);
        Player player = avatar.gameObject.GetComponent<Player>();
        if (player != null)
        {
            player.footballer_type = playerData.footballer_type;
            player.id = playerData.footballer_id;
        }
        // The second argument is true for players with a user_id of 0 or less, meaning in-box
        // players. The last argument passes the inverse of CanGift.
        wnd.UpdateTheInformation(avatar.gameObject, (playerData.user_id > 0 ? false : true), 
            delegate(int _result) { 
                Destroy(avatar.gameObject);
                listItem.OnEnable();
                HideAtPlayerInfo.SetActive(true);
            },
            !CanGift(playerData));
        GameObject.Destroy(wnd.playerLight);
    }

    private void EnableDecideButton()
    {
        // Enabled only at exactly the required count; fewer ticks keep it disabled.
        DecideButton.SetControlState(
            mCheckedIds.Count != mCostPlayerCount
            ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL
            );
    }

    private void SetDispCount()
    {
        DispCount.Text = string.Format(TextDataManager.Change("C_GACHA_MIXER_DISP_COUNT"), mPlayerList.ListItemCount);
    }

    private void UpdateDesctiption()
    {
        // Shows how many more players are needed: 3 required and 1 ticked shows 2.
        Desctiption.Text = string.Format(TextDataManager.Change("C_GACHA_MIXER_DESC_SELECT_PLAYERS_LIST"), (mCostPlayerCount - mCheckedIds.Count)
);
    }
}
