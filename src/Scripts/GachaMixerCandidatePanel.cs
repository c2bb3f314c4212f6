/*
 * Candidate panel for the mixer gacha: it tracks which owned footballers are chosen as cost and
 * shows either the cost list or an empty button. mCostPlayerCount is set only in setText, and
 * setup reads it right after base.setup, so the slots are sized from whatever value setText last
 * stored. Resetup swaps in a new selection padded with nulls to that count. CheckExitable and
 * CheckPlayable gate leaving and drawing behind dialogs. Update keeps the scroll arrows in step
 * with the list while the scene shows this panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GachaMixerCandidatePanel : GachaCandidatePanel
{
    /// <summary>
    /// One caption per position. SetCaptionRare activates the entry at index position_id - 1.
    /// </summary>
    public GameObject[] CaptionRares = new GameObject[0];

    public UIScrollList CostPlayerList;
    public GameObject EmptyButton;

    /// <summary>
    /// Hides the base field. Index 0 shows when scrolled past 0.1, index 1 while below 0.9, and
    /// their shared parent is the object toggled as mScrollArrow.
    /// </summary>
    public new GameObject[] ScrollArrows = new GameObject[2];
    
    private GachaGroupData mCurrGroupData;
    private GachaMixerCostPlayerListGen mCostPlayerList;

    /// <summary>
    /// Number of cost slots, taken from the resolved price in setText.
    /// </summary>
    private int mCostPlayerCount;

    private Action<OwnedFootballerData> mOnSelectedCallback;
    /// <summary>
    /// Slot list padded with nulls. ValidSelectedCostPlayers filters the nulls out.
    /// </summary>
    private List<OwnedFootballerData> mSelectedCostPlayers;
    private GameObject mScrollArrow;

    private void Update()
    {
        if (this.mGachaScene.IsInMixerCandidatePanel)
        {
            this.UpdateScrollArrow();
        }
    }
	
    public override void setup(GachaGroupData groupData)
    {
        base.setup(groupData);

        this.SetCaptionRare(groupData);

        this.mCurrGroupData = groupData;
        this.mCostPlayerList = this.CostPlayerList.GetComponent<GachaMixerCostPlayerListGen>();

        this.mSelectedCostPlayers = new List<OwnedFootballerData>();
        // Example: a price of 3 gives three null slots, so the list starts empty.
        for (var i = 0; i < mCostPlayerCount; i++)
        {
            this.mSelectedCostPlayers.Add(null);
        }

        // A filter_player_rate of 1 selects the S variant of the list here and of the confirmation
        // text in CheckPlayable.
        var isS = (this.mCurrGroupData.filter_player_rate == 1);

        // Selections are forwarded through mOnSelectedCallback, so a callback set later by
        // SetOnSelectCostPlayer is still used.
        this.mCostPlayerList.Setup(isS, this.mSelectedCostPlayers.ToArray(), (OwnedFootballerData selectedPlayer) =>
        {
            if (this.mOnSelectedCallback != null)
            {
                this.mOnSelectedCallback(selectedPlayer);
            }
        });

        // The arrows' parent becomes the container that SwapListAndButton shows or hides.
        this.mScrollArrow = this.ScrollArrows[0].transform.parent.gameObject;
        this.SwapListAndButton();
    }

    /// <summary>
    /// A null arg keeps the current selection. Otherwise the list is replaced and padded with nulls
    /// up to mCostPlayerCount, and a list longer than the count is kept whole.
    /// </summary>
    public override void Resetup(object arg)
    {
        base.Resetup(null);

        this.SetCaptionRare(this.mCurrGroupData);

        if (arg != null)
        {
            var selectedPlayers = (List<OwnedFootballerData>) arg;

            this.mSelectedCostPlayers.Clear();
            this.mSelectedCostPlayers.AddRange(selectedPlayers);
            // Example: with a count of 3 and two chosen players, the slots become [a, b, null].
            for (var i = this.mSelectedCostPlayers.Count; i < mCostPlayerCount; i++)
            {
                this.mSelectedCostPlayers.Add(null);
            }
        }
        
        var isS = (this.mCurrGroupData.filter_player_rate == 1);

        this.mCostPlayerList.Setup(isS, this.mSelectedCostPlayers.ToArray(), (OwnedFootballerData selectedPlayer) =>
        {
            if (this.mOnSelectedCallback != null)
            {
                this.mOnSelectedCallback(selectedPlayer);
            }
        });

        this.SwapListAndButton();
    }

    public void SetOnSelectCostPlayer(Action<OwnedFootballerData> selectedCallback)
    {
        this.mOnSelectedCallback = selectedCallback;
    }

    public int CostPlayerCount
    {
        get { return this.mCostPlayerCount; }
    }

    public List<OwnedFootballerData> SelectedCostPlayers
    {
        get{ return this.mSelectedCostPlayers; }
    }

    /// <summary>
    /// Builds a new list on every read, and SelectedCostPlayersCount reads it too.
    /// </summary>
    public List<OwnedFootballerData> ValidSelectedCostPlayers
    {
        get
        {
            var list = new List<OwnedFootballerData>();
            foreach (var player in this.mSelectedCostPlayers)
            {
                if (player != null)
                {
                    list.Add(player);
                }
            }
            return list;
        }
    }

    public int SelectedCostPlayersCount
    {
        get{ return this.ValidSelectedCostPlayers.Count; }
    }

    public GachaGroupData CurrGroupData
    {
        get{ return this.mCurrGroupData; }
    }

    public void CheckExitable(Action positiveCallback)
    {
        // Asks for confirmation only when some slot is filled. A result of 1 is treated as yes.
        if (this.SelectedCostPlayersCount > 0)
        {
            var message = TextDataManager.Change("C_GACHA_MIXER_WARNING_EXIT");
            DialogManager.Instance.CallAppliDialog(
                message, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, (Dialog dialog, int result) =>
                {
                    if (result == 1)
                    {
                        if (positiveCallback != null)
                        {
                            positiveCallback();
                        }
                    }
                });
        }
        else
        {
            if (positiveCallback != null)
            {
                positiveCallback();
            }
        }
    }

    public void CheckPlayable(Action positiveCallback)
    {
        // Every slot must be filled. Otherwise a warning with the required count is shown and the
        // callback never runs.
        if (this.SelectedCostPlayersCount != this.mCostPlayerCount)
        {
            var message = string.Format(TextDataManager.Change("C_GACHA_MIXER_WARNING_COST_COUNT"), this.mCostPlayerCount);
            DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok);
            return;
        }

        string mark;
        // S groups get their own notice. Otherwise any chosen player with a non-zero player_rate
        // switches the text to the special notice.
        if (this.mCurrGroupData.filter_player_rate == 1)
        {
            mark = "C_GACHA_MIXER_NOTICE_S_PLAYER";
        }
        else
        {
            mark = "C_GACHA_MIXER_NOTICE_STANDARD";
            foreach (var player in this.mSelectedCostPlayers)
            {
                if (player != null && player.pcData != null && player.pcData.player_rate != 0)
                {
                    mark = "C_GACHA_MIXER_NOTICE_SPECIAL";
                    break;
                }
            }
        }

        var confirmMessage = TextDataManager.Change(mark);
        DialogManager.Instance.CallAppliDialog(
            confirmMessage, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, (Dialog dialog, int result) =>
            {
                if (result == 1)
                {
                    if (positiveCallback != null)
                    {
                        positiveCallback();
                    }
                }
            });
    }


    protected override void setText(GachaGroupData groupData, bool isSpecialPrice, bool isSpecialPriceCampaigns)
    {
        // コスト
        int price = groupData.price;
        // Later rules override earlier ones: first the campaign price, then the initial campaign
        // price when this is not a special price but campaigns are, and finally the special
        // initial price.
        if (CampaginSchedulesDataManager.IsCampaignGachaPrice(groupData.id))
        {
            price = groupData.price_campaign;
        }
        if (CampaginSchedulesDataManager.IsCampaignGachaInitPrice(groupData.id) 
           && !isSpecialPrice && isSpecialPriceCampaigns)
        {
            price = groupData.init_price_campaign;
        }
        if (isSpecialPrice)
        {
            price = groupData.init_price;
        }
        
        // The resolved price is used as the number of footballers to spend.
        this.mCostPlayerCount = price;

        // ミキサーの説明文表示
        var currGroupData = this.mGachaScene.CurrGachaGroupData;
        // The format string is the scene's current group description, filled with this group's min
        // rarity, special mark and price.
        mCandDescription.Text = string.Format(currGroupData.description, groupData.min_rarity, GachaMixerPlayerListPanel.GetSpecialMark(groupData), price);

        // キャプション「選手候補」
        mCandCaption.Text = GachaScene.getFormatedText<int>(GachaScene.GACHA_LABEL_CAND_CAPTION, 0);

        // キャプション「※選手のレアリティ別に、最終全能力値にボーナスが入ります」
        mCandAttention.Text = GachaScene.getFormatedText<int>(GachaScene.GACHA_LABEL_CAND_ATTENTION, 0);
    }

    private void SetCaptionRare(GachaGroupData currGroupData)
    {
        if (currGroupData != null)
        {
            for (var i = 0; i < this.CaptionRares.Length; i++)
            {
                // Example: position_id 2 activates only CaptionRares[1]. A position outside the
                // array leaves every caption inactive.
                var active = (i == (currGroupData.position_id - 1));
                this.CaptionRares[i].SetActive(active);
            }
        }
    }

    private void SwapListAndButton()
    {
        // With no valid selection the list and arrows hide and EmptyButton shows. Otherwise the
        // arrows show only when there are more than three slots.
        if (this.ValidSelectedCostPlayers.Count == 0)
        {
            this.CostPlayerList.gameObject.SetActive(false);
            this.EmptyButton.SetActive(true);
            this.mScrollArrow.SetActive(false);
        }
        else
        {
            this.CostPlayerList.gameObject.SetActive(true);
            this.EmptyButton.SetActive(false);
            this.mScrollArrow.SetActive(this.mCostPlayerCount>3);
        }

        this.UpdateScrollArrow();
    }
    
    private void UpdateScrollArrow()
    {
        if(this.mScrollArrow != null && this.mScrollArrow.activeSelf)
        {
            // Arrow 0 shows above 0.1 and arrow 1 below 0.9, so near either end only one arrow is
            // visible.
            float pos = this.mCostPlayerList.List.ScrollPosition;
            this.ScrollArrows[0].SetActive( pos > 0.1f );
            this.ScrollArrows[1].SetActive( pos < 0.9f );
        }
    }
}
