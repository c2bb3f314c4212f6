/*
 * Displays one selectable footballer in the mixer list and tracks its checked and masked state.
 * SetItem fills the labels, decides through mToggle whether the player can be picked, builds the
 * icon and stars, applies the visibility flags and sets this component as the buttons' invoke
 * target. The flags are first written into GachaMixerActivateListItem objects and pushed to
 * SetActive only when UpdateButtons is told to apply, so OnEnable can refresh them cheaply. A
 * click on the check box flips the state, notifies the list's callback and re-applies the flags.
 */
using UnityEngine;

public class GachaMixerPlayerItem : MonoBehaviour
{
    public Renderer PositionRenderer;
    public Label Name;
    public Label Year;
    public Label Level;
    public Label Power;
    public Label Present;
    public GachaMixerActivateListItem DetailButtonGray;
    public GachaMixerActivateListItem DetailButtonPink;
    public GachaMixerActivateListItem CheckBoxOn;
    public GachaMixerActivateListItem CheckBoxOff;
    public GachaMixerActivateListItem SelectedPlate;
    public GachaMixerActivateListItem MaskedPlate;

    public Label SignUp;
    public Label BenchOrReserve;
    public GachaMixerActivateListItem[] ToggleObject;

    public GameObject StarPrefab;

    private OwnedFootballerData mPlayerData;
    private System.Action<GachaMixerPlayerItem, OwnedFootballerData> mDetailCallback;
    private System.Action<OwnedFootballerData, bool> mCheckCallback;
    private bool mIsChecked;
    private bool mIsMasked;
    private bool mIsBarcode;

    /// <summary>
    /// True while the player can be picked. False shows ToggleObject[1] in place of
    /// ToggleObject[0], and SignUp explains why.
    /// </summary>
    private bool mToggle = true;

    /// <summary>
    /// 本コンポーネントで保持している、非同期実行を実現するための有効化状態を
    /// 実際のUnityのオブジェクトに反映する(マネージャで行ったら、2回目のLoading画面遷移以降、更新されない)
    /// </summary>
    public void OnEnable ()
    {
        UpdateButtons (false);
    }

    public void SetItem (OwnedFootballerData playerData, bool isChecked, 
        bool isCheckTrade, System.Action<GachaMixerPlayerItem, OwnedFootballerData> detailCallback, System.Action<OwnedFootballerData, bool> checkCallback)
    {
        mPlayerData = playerData;

        // With no data, the row keeps its previous labels and callbacks; only mPlayerData is
        // cleared.
        if (playerData == null) {
            return;
        }

        mIsChecked = isChecked;
        // Barcode players owned by no user show no power and neither detail button.
        mIsBarcode = playerData.user_id == 0 && playerData.footballer_type == OwnedFootballerType.Barcode ? true : false;
        Name.Text = playerData.commonData.name;
        Year.Text = playerData.commonData.playing_year;
        Level.Text = string.Format ("{0}{1}", TextDataManager.Change ("C_SELFTRAINING_LABEL_LV"), playerData.level);
        Present.Text = GachaMixerCostPlayerItem.GetPresentTradeText (playerData, isCheckTrade);

        Power.Text = mIsBarcode ? null : playerData.GetTotal().ToString();

        mToggle = true;
    
        // A positive sale state asks PlayerListPanel for a trade or loan text; when one is
        // returned, the player becomes unpickable.
        if(playerData.commonData.Present_sale_state > 0)
        {
            SignUp.Text = null;
            string textId;
            int targetClubId;
            // ★トレード状態/ローン状態の取得
            if(PlayerListPanel.GetSignUpTextId(playerData, out textId, out targetClubId)){
                SignUp.Text = TextDataManager.Change( textId );
                mToggle = false;
            }
        }

        if (GachaMixerPlayerListPanel.IsBarcodePlayer (playerData)) {
            SignUp.Text = TextDataManager.Change ("C_GACHA_MIXER_UNSELECT_BARCODE");
            mToggle = false;
        }

        BenchOrReserve.Text = null;

        // 試合メンバーID
        if (playerData.user_id != 0 && mToggle)
        {
            string strListOption = null;
            if (PlayerListPanel.IsSubMember(playerData.id))
            {
                // ベンチ外への移行許可
                GameConstantData gData = DataBase.ManagerBase<GameConstantDataManager,GameConstantData>.Get("ENABLE_MIXER_SELECT_BENCH");
                if(gData != null && gData.intValue != 0)
                {
                    strListOption = "C_PRESENT_BUTTON_BENCH";
                }
                else
                {
                    SignUp.Text = TextDataManager.Change("C_PRESENT_BUTTON_BENCH");
                    mToggle = false;
                }
            }
            else if (PlayerListPanel.IsReserveMember(playerData.id))
            {
                strListOption = "C_PRESENT_BUTTON_RERERVE";
            }
            if (strListOption != null)
            {
                BenchOrReserve.Text = TextDataManager.Change(strListOption);
            }
        }

        PositionRenderer.material.mainTexture = GachaMixerCostPlayerItem.LoadPositionIcon (playerData); 
        // The stars are parented to the row itself, starting at x -328 with 24 between them.
        GachaMixerCostPlayerItem.CreateRarity(
            playerData,
            StarPrefab, 
            gameObject,
            -328f,
            -15f,
            -10f, 
            24f);

        UpdateButtons (true);

        // 事後にイベント処理を動的に設定(PrefabのAttachをなくすと、セーブデータが壊れた)
        DetailButtonGray.GetComponent<LabelButton>().scriptWithMethodToInvoke = this;
        DetailButtonPink.GetComponent<LabelButton>().scriptWithMethodToInvoke = this;
        CheckBoxOn.GetComponent<LabelButton>().scriptWithMethodToInvoke = this;
        CheckBoxOff.GetComponent<LabelButton>().scriptWithMethodToInvoke = this;

        mDetailCallback = detailCallback;
        mCheckCallback = checkCallback;
    }

    public bool IsChecked {
        get {
            return mIsChecked;
        }
    }

    public bool IsMasked {
        get { return mIsMasked; }
        // Masking shows the mask plate at once and turns off the colliders of both detail buttons
        // and both check boxes, so a masked row takes no clicks on them.
        set {
            mIsMasked = value;
            MaskedPlate.IsActive = mIsMasked;
            MaskedPlate.gameObject.SetActive (mIsMasked);

            // uGUIベースなら、もっと別の方法でボタンのDisableを表現する必要がある
            DetailButtonGray.collider.enabled = !mIsMasked;
            DetailButtonPink.collider.enabled = !mIsMasked;
            CheckBoxOn.collider.enabled = !mIsMasked;
            CheckBoxOff.collider.enabled = !mIsMasked;
        }
    }

#region Private Methods

    private void UpdateButtons(bool isApply)
    {
        if (mPlayerData != null) {
            // bonus_point above 0 selects the pink detail button, and 0 or less the gray one; e.g.
            // bonus_point 2 makes Pink active and Gray inactive.
            bool hasNotPoint = mPlayerData.bonus_point > 0;
            bool hasPoint    = !hasNotPoint;

            if (mIsBarcode) {
                hasPoint    = false;
                hasNotPoint = false;
            }

            DetailButtonGray.IsActive = hasPoint;
            DetailButtonPink.IsActive = hasNotPoint;

            if (!mIsBarcode) {
                Power.Text = mPlayerData.GetTotal ().ToString ();
                // If the pink button is still showing but should no longer be, the change is
                // applied at once, even when the call asked for isApply false.
                if (DetailButtonPink.gameObject.activeSelf && !hasNotPoint) {
                    isApply = true;
                }
            }
        }

        // CheckBoxOn is flagged for an unchecked row and CheckBoxOff for a checked one; the
        // selected plate follows the checked state.
        CheckBoxOn.IsActive = !mIsChecked;
        CheckBoxOff.IsActive = mIsChecked;

        ToggleObject [0].IsActive = mToggle;
        ToggleObject [1].IsActive = !mToggle;

        SelectedPlate.IsActive = mIsChecked;
        MaskedPlate.IsActive = mIsMasked;

        if (isApply)
        {
            DetailButtonGray.gameObject.SetActive (DetailButtonGray.IsActive);
            DetailButtonPink.gameObject.SetActive (DetailButtonPink.IsActive);
            CheckBoxOn.gameObject.SetActive (CheckBoxOn.IsActive);
            CheckBoxOff.gameObject.SetActive (CheckBoxOff.IsActive);
            
            foreach (var obj in ToggleObject)
            {
                obj.gameObject.SetActive (obj.IsActive);
            }

            SelectedPlate.gameObject.SetActive (SelectedPlate.IsActive);
            MaskedPlate.gameObject.SetActive (MaskedPlate.IsActive);
        }
    }

#endregion

#region Button Methods

    public void OnClick_DetailButton()
    {
        if (mDetailCallback != null) {
            mDetailCallback(this, mPlayerData);
        }
    }

    public void OnClick_CheckBox()
    {
        // The state flips before the callback, so the list receives the new value.
        mIsChecked = !mIsChecked;

        if (mCheckCallback != null) {
            mCheckCallback(mPlayerData, mIsChecked);
        }
        UpdateButtons(true);
    }

#endregion
}
