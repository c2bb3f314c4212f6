/*
 * Shows the detail view for one gacha group's featured player. It fills the price and
 * remaining-count labels, the player's stats, and the rarity, position and nationality icons. It
 * also draws a 3D avatar through a dedicated orthographic camera and shows an optional award
 * window. initialize must hand over the GachaScene first, because setup returns at once without it
 * and the other methods call into it. setup places the camera and resolves the footballer record,
 * then calls the virtual setText followed by selectPlayer, so a subclass can replace just the text
 * step. Icons are never deactivated here; they are shown or hidden by moving them between layer 8
 * and layer 28.
 */
using System;
using System.Linq;
using UnityEngine;

public class GachaResultPanel : MonoBehaviour
{
    // ガチャ初期表示の時のレイヤー
    private const int GUI_STANDERD_LAYER = 8;
    // ガチャ初期表示の時の非表示レイヤー
    private const int INVISIBLE_LAYER = 28;


    public Label[] mPlayerParams = new Label[12];
    public GameObject[] mKeeperParams = new GameObject[2];
    public Label[] mPlayerSkills = new Label[3];
    public Label mCandPriceComment;
    public Label mElevenComment;
    public Label mCandRestComment;
	public Label mCandRestComment2;
	public GameObject mImageRest;
	public GameObject mImageRest2;
	public GachaAwardWindow mGachaAwardWindow;
    public GameObject mPositionAwardWindow;
    public Transform mAvatarCtrlTranse;
    /// <summary>
    /// Vertical local offset given to mAvatarCtrlTranse each time selectPlayer runs; x stays 0 and
    /// z stays 300.
    /// </summary>
    public float mAvatarCtrlVoffset = -32.0f;
    public GameObject mLeftAvatarTrans;
    public GameObject mRightAvatarTrans;
    public Camera mAvatarCamera;
    /// <summary>
    /// Orthographic size written to mAvatarCamera on every setup call.
    /// </summary>
    public float mAvatarCameraOrthSize = 96.0f;
    public GameObject[] mPaymentIcons;
    public GameObject[] mRarityIcons;
    public GameObject[] mPositionIcons;
    public GameObject mNationaltyIcon;
    /// <summary>
    /// Every entry is deactivated at the end of setup, so a null entry would throw there.
    /// </summary>
    public GameObject[] HideObjects = new GameObject[0];

    protected GachaScene mGachaScene;
    private GachaGroupData mGroupData;
    private GachaData[] mGachaDatas;
    /// <summary>
    /// Footballer record resolved in setup; setText (including overrides) reads its stats and
    /// selectPlayer passes it to the scene's display info.
    /// </summary>
    protected PcFootballerData mSelectedPcFootballerData;

    /// <summary>
    /// カメラ位置クリッピング制御用クラス
    /// </summary>
    private GuiCameraClipController m_pCameraClipController = null;

    /// <summary>
    /// 強制描画要求.
    /// </summary>
    private bool m_bForceSetting = false;

    public void initialize(GachaScene gachaScene)
    {
        mGachaScene = gachaScene;
    }

    /// <summary>
    /// Looks for the avatar camera's clip controller each frame until it is found, then keeps that
    /// reference so later frames skip the lookup.
    /// </summary>
    public void Update()
    {
        // カメラ制御系初期化
        if( m_pCameraClipController == null && mAvatarCamera != null )
        {
            m_pCameraClipController = mAvatarCamera.GetComponent<GuiCameraClipController>();
        }
    }

    /// <summary>
    /// ガチャ選手補填変更対象.
    /// </summary>
    /// <param name="groupData"></param>
    /// <param name="selectedPlayerNo"></param>
    public virtual void setup(GachaGroupData groupData, int selectedPlayerNo)
    {

        // Without the scene from initialize nothing runs, and the panel keeps whatever it showed
        // before.
        if (mGachaScene == null)
        {
            return;
        }

        if( mAvatarCamera != null )
        {
            // GuiCameraClipControllerコンポーネントを一時取得
            GuiCameraClipController GCCC = mAvatarCamera.GetComponent<GuiCameraClipController>();

            // カメラ制御初期化処理
            if( GCCC != null )
            {
                // Fixed clip centre given to the camera's clip controller before its updating is
                // switched on with setUpdateSetting(true).
                GuiCameraClipController.CenterPosition cameraParam = new GuiCameraClipController.CenterPosition(
                    -250f,
                    -440f,
                    400f
                    );
                GCCC.UpdateSetting( cameraParam );
                GCCC.setUpdateSetting( true );
                m_bForceSetting = false;
            }
        }

        mAvatarCamera.orthographicSize = mAvatarCameraOrthSize;
        // Clearing only depth lets the avatar draw over what earlier cameras rendered instead of
        // wiping the screen.
        mAvatarCamera.clearFlags = CameraClearFlags.Depth;
        // Places the camera at a fixed offset from its parent. A parent at (0,0,0) puts it at
        // (-230,-65,-400), so the framing moves with the parent.
        mAvatarCamera.gameObject.transform.position = new Vector3(mAvatarCamera.gameObject.transform.parent.transform.position.x - 230.0f
            , (mAvatarCamera.gameObject.transform.parent.transform.position.y - 65.0f)
            , (mAvatarCamera.gameObject.transform.parent.transform.position.z - 400.0f));

        mGroupData = groupData;

        // With this flag on, selectedPlayerNo arrives as an index into the group's gacha list and
        // is turned into a footballer id. With it off, it is already a footballer id.
        if (GachaScene.CheckInGachaGroupEnabled)
        {
            // elevenかそうでないかでコレクションの取り方が違う
            if (groupData.gacha_eleven_id > 0)
            {
                // Groups linked to an eleven entry build their list from that entry's high and low
                // group ids rather than their own id.
                GachaElevensData gachaElevenData = GachaElevensDataManager.GetGachaElevensData(groupData.gacha_eleven_id);
                mGachaDatas = GachaDataManager.MakeList2(gachaElevenData.gacha_group_id_high, gachaElevenData.gacha_group_id_low
                    , false);
            }
            else
            {
                mGachaDatas = GachaDataManager.MakeList(groupData.id, false);
            }

            // GachaDataからPcFootballerDataを探す
            selectedPlayerNo = mGachaDatas[selectedPlayerNo].pc_footballer_id;

            // PcFootballerDataを設定
            mSelectedPcFootballerData = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(selectedPlayerNo);
        }
        else
        {
            mSelectedPcFootballerData = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(selectedPlayerNo);
        }

        // The scene's price flags are gathered here and handed to setText, which subclasses may
        // override.
        bool specialPrice = mGachaScene.judgeSpecialPrice(groupData.id, true);
        // キャンペーン価格か否か 情報を取得
        bool isSpecialPriceCampaigns = mGachaScene.judgeSpecialPriceCampaigns(groupData.id, true);
        // キャンペーン価格 かつ 初期価格 か情報を取得
        bool isSpecialPriceCampaignsNow = mGachaScene.judgeSpecialPriceCampaignsNow(groupData.id);

        setText(groupData, specialPrice, isSpecialPriceCampaigns, isSpecialPriceCampaignsNow);

        // Receives the footballer id resolved above, not the original index.
        selectPlayer(selectedPlayerNo);

        foreach (GameObject go in HideObjects)
        {
            go.SetActive(false);
        }

        GachaAwardData awardData = null;
        Network.MessageGetGachaPlayHistories.GachaAwardsHistory awardHistory = null;

        // A non-zero award id re-parents the award window under mPositionAwardWindow at its
        // origin, activates it and deactivates its children through GameStateManager. A zero id
        // just hides the window.
        if (mGachaScene.mCurrentGachaAwardID != 0)
        {
            awardData = DataBase.ManagerBase<GachaAwardDataManager, GachaAwardData>.Get(mGachaScene.mCurrentGachaAwardID);
            awardHistory = mGachaScene.GetGachaAwardHistory(mGachaScene.mCurrentGachaAwardID);
            this.mGachaAwardWindow.transform.parent = this.mPositionAwardWindow.transform;
            this.mGachaAwardWindow.transform.localPosition = Vector3.zero;
            this.mGachaAwardWindow.gameObject.SetActive(true);
            GameStateManager.DeactivateChildren(this.mGachaAwardWindow.gameObject, true);
        }
        else
        {
            this.mGachaAwardWindow.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 『必要』、『当選限度』、選手名、選手種別、国籍、についてテキスト表示.
    /// </summary>
    /// <param name="groupData">
    /// ガチャ情報.
    /// </param>
    /// <param name="isSpecialPrice">
    /// 天井演出有効で、一定枚数引き抜けているか.
    /// </param>
    /// <param name="isSpecialPriceCampaigns">
    /// キャンペーンガチャ価格が設定されているか.
    /// </param>
    /// <param name="isSpecialPriceCampaignsNow">
    /// キャンペーン価格 かつ 初期価格 か.
    /// </param>
    protected virtual void setText(GachaGroupData groupData, bool isSpecialPrice, bool isSpecialPriceCampaigns, bool isSpecialPriceCampaignsNow)
    {
        string price = null;

        // The price is chosen in three steps. It starts at the base price, switches to
        // price_campaign while the campaign timer runs, and then to init_price_campaign inside the
        // initial-price window if the caller's flag is set.
        int priceVal = groupData.price;

        // キャンペーンタイマーか否かで、ガチャ価格を判断
        bool isCampaignGachaPrice = false;
        if (CampaginSchedulesDataManager.IsCampaignGachaPrice(groupData.id))
        {
            // キャンペーンタイマーなら、キャンペーンガチャ価格を使用
            priceVal = groupData.price_campaign;
            isCampaignGachaPrice = true;
        }

        // キャンペーン開始日から終了スタート付近なら、特別価格での振る舞いを開始
        if (CampaginSchedulesDataManager.IsCampaignGachaInitPrice(groupData.id))
        {
            // 初回だけ特別価格.
            if (isSpecialPriceCampaignsNow)
            {
                priceVal = groupData.init_price_campaign;
            }
        }
        else
        {
            // 特別価格指定なしへ.
            isSpecialPriceCampaignsNow = false;
        }

        // The remaining count comes from the scene; the gold ticket branch later subtracts the
        // owned stock from it.
        int restVal = GachaScene.getRest(groupData, false, isSpecialPriceCampaignsNow);
        // Cleared first so text from an earlier setup never lingers. Only the gold branch fills
        // it, and mImageRest2 is shown only when it is non-empty.
        this.mCandRestComment2.Text = string.Empty;
        // Index of the one payment icon left on the visible layer at the end; -1 leaves every slot
        // hidden.
        int oldIndex = -1;
        string eleventText = string.Empty;

        switch ((GachaScene.Category)groupData.category_id)
        {
            case GachaScene.Category.FRIEND:
                price = string.Format(TextDataManager.Change("C_GACHA_LABEL_FRIEND_GACHA_PRICE"), priceVal);
                oldIndex = 2;
                break;
            case GachaScene.Category.ELEVEN:
                price = string.Empty;
                // Shows 11 and the draws still left; with 4 entries in ElevenResultDataList the
                // second value is 7.
                eleventText = string.Format(TextDataManager.Change(GachaScene.GACHA_LABEL_RESULT_ELEVEN), 11, 11 - GachaScene.ElevenResultDataList.Count);
                oldIndex = -1;
                break;
            case GachaScene.Category.PREMIUM:
            case GachaScene.Category.OLYMPIC:	// オリンピックガチャとプレミアムガチャは、価格表示としては同様
                // Picks the label key by price source: the initial campaign price first, then the
                // campaign price, then the regular price. The number shown is always priceVal.
                if (isSpecialPriceCampaignsNow)
                {
                    price = string.Format(TextDataManager.Change("C_GACHA_LABEL_PREMIUM_GACHA_PRICE_INIT_CPN"), priceVal);
                }
                else if (isCampaignGachaPrice)
                {
                    price = string.Format(TextDataManager.Change("C_GACHA_LABEL_PREMIUM_GACHA_PRICE_CPN"), priceVal);
                }
                else
                {
                    price = string.Format(TextDataManager.Change("C_GACHA_LABEL_PREMIUM_GACHA_PRICE"), priceVal);
                }
                oldIndex = 0;
                break;
            case GachaScene.Category.SILVER:		// シルバーガチャ
                if (isSpecialPriceCampaignsNow)
                {
                    price = string.Format(TextDataManager.Change("C_GACHA_LABEL_SILVER_GACHA_PRICE_INIT_CPN"), priceVal);
                }
                else if (isCampaignGachaPrice)
                {
                    price = string.Format(TextDataManager.Change("C_GACHA_LABEL_SILVER_GACHA_PRICE_CPN"), priceVal);
                }
                else
                {
                    price = string.Format(TextDataManager.Change("C_GACHA_LABEL_SILVER_GACHA_PRICE"), priceVal);
                }
                oldIndex = 1;
                break;
            case GachaScene.Category.BRONZE:        // ブロンズガチャ
            case GachaScene.Category.GOLD:          // ゴールドガチャと
            case GachaScene.Category.CAMPAIGN:		// キャンペーンガチャ
                string ticketItemId = null;
                int ticketId = 0;
                bool isGoldNonStock = false;
                // Ticket categories default to payment icon slot 4; the gold branch moves it to
                // slot 3.
                oldIndex = 4;
                // Each category_id named in the branch comments selects a ticket constant. Any
                // other value reaching these cases leaves ticketItemId null, so price stays null.
                if (groupData.category_id == 100)
                {
                    // ブロンズチケットで
                    ticketItemId = GachaScene.BRONZE_GACHA_TICKET_ITEM_ID;
                }
                else if (groupData.category_id == 104)
                {
                    // シルバーチケットで
                    ticketItemId = GachaScene.SILVER_GACHA_TICKET_ITEM_ID;
                }
                else if (groupData.category_id == 102)
                {
                    // ゴールドチケットで
                    ticketItemId = GachaScene.GOLD_GACHA_TICKET_ITEM_ID;
                    isGoldNonStock = true;      // 在庫0フラグを立てる
                    oldIndex = 3;
                }
				else if (groupData.category_id == 200)	// オリンピック用選手ガチャ（DBのキャンペーンガチャカテゴリと同じ）
				{
					// 今回のみ必要なチケットが、種類がバラバラでむずいのでDBから持ってくる。
                    ticketItemId = string.Empty;
					// The ticket item id is taken straight from the group. If it is 0, the check
					// below falls back to the constant lookup.
					ticketId = groupData.payment_item_id;
				}
                if (ticketItemId != null)
                {
                    if (ticketId == 0)  // DBから持ってこれなかったらココへ。
                    {
                        ticketId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(ticketItemId).intValue;
                    }
                    // If no item record is found, this category's price text stays null.
                    ItemData ticketItemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(ticketId);
                    if (ticketItemData != null)
                    {
                        if (isGoldNonStock)
                        {
                            // For gold, the player's own gold ticket stack is counted. A stock of
                            // 3 writes "3" to the second rest label and lowers restVal by 3; a
                            // stock of 0 leaves the label empty.
                            ticketId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(GachaScene.MY_GOLD_GACHA_TICKET_ITEM_ID).intValue;
                            int stock = GameStateManager.HaveItemStack(ticketId);
                            this.mCandRestComment2.Text = (stock > 0) ? stock.ToString() : string.Empty;
                            restVal -= stock;
                        }
                        else
                        {
                            // Other tickets retexture their payment icon slot with the ticket
                            // item's icon.
                            this.mPaymentIcons[oldIndex].renderer.material.mainTexture = ticketItemData.LoadIcon();
                        }
                        price = string.Format(TextDataManager.Change("C_GACHA_LABEL_TICKET_GACHA_PRICE"), ticketItemData.name, priceVal);
                    }
                }
                break;
            default:
                break;
        }
        this.mCandPriceComment.Text = price;

        // Groups tied to an eleven entry show no remaining count and hide both rest images. Other
        // groups show restVal.
        if (groupData.gacha_eleven_id > 0)
        {
            this.mCandRestComment.Text = string.Empty;
            this.mImageRest.SetActive(false);
            this.mImageRest2.SetActive(false);
        }
        else
        {
            this.mCandRestComment.Text = restVal.ToString();
            this.mImageRest2.SetActive(!string.IsNullOrEmpty(this.mCandRestComment2.Text));
        }

        // イレブンのテキスト.
        this.mElevenComment.Text = eleventText;

        // 選手テキスト.
        ItemTabPanelChildPlayerDetail.setPlayerParamsLabel(mSelectedPcFootballerData, mPlayerParams, mKeeperParams, mPlayerSkills);

        // 課金アイテムアイコンの表示.
        if (mPaymentIcons != null)
        {
            for (int i = 0; i < mPaymentIcons.Length; ++i)
            {
                if (mPaymentIcons[i] != null)
                {
                    // For a PREMIUM group oldIndex is 0, so slot 0 moves to layer 8 and every
                    // other slot to layer 28. Null slots are skipped.
                    mPaymentIcons[i].layer = (oldIndex == i) ? GUI_STANDERD_LAYER : INVISIBLE_LAYER;
                }
            }
        }
    }

    /// <summary>
    /// Acts only while the short tutorial runs, replacing the price and rest labels with tutorial
    /// values. It must run after setup, which writes the same two labels.
    /// </summary>
    public void OverwriteTextAtShortTutorial()
    {
        if( !ShortTutorialManager.IsExec() )
        {
            return;
        }

        mCandPriceComment.Text = TextDataManager.Change( "C_SHORT_TUTORIAL_MESSAGE_GACHA_PRICE_EXPLAIN" );

        int currentRest = ShortTutorialManager.GetGachaRestCountForProgressStatus();
        mCandRestComment.Text = currentRest.ToString();
    }

    public void selectPlayer(int id)
    {
        // The avatar and icons use the record looked up from id, while the scene's display info
        // receives mSelectedPcFootballerData from setup.
        PcFootballerData pcFootballerData = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(id);
        this.mGachaScene.setPlayerDisplayInfo(1, mSelectedPcFootballerData);

        // Resets the avatar holder on every call, so repeated selections start from the same spot.
        this.mAvatarCtrlTranse.localPosition = new Vector3(0, mAvatarCtrlVoffset, 300);
        this.mGachaScene.createAvatar(this.mLeftAvatarTrans, pcFootballerData);

        // レアリティアイコンの切替.
        if (mRarityIcons != null)
        {
            // Rarity icons act as a count: rarity_id 3 shows slots 0 to 2 and hides the rest.
            int rarity = pcFootballerData.rarity_id;
            for (int i = 0; i < mRarityIcons.Length; ++i)
            {
                if (mRarityIcons[i] != null)
                {
                    mRarityIcons[i].layer = (i < rarity) ? GUI_STANDERD_LAYER : INVISIBLE_LAYER;
                }
            }
        }

        // ポジションアイコンの切替.
        if (mPositionIcons != null)
        {
            // position_id is 1-based, so position_id 1 lights slot 0 and every other slot is
            // hidden.
            int positionType = (int)pcFootballerData.position_id - 1;   // p1「GK」アイコンがpositionId1
            for (int i = 0; i < mPositionIcons.Length; ++i)
            {
                if (mPositionIcons[i] != null)
                {
                    mPositionIcons[i].layer = (i == positionType) ? GUI_STANDERD_LAYER : INVISIBLE_LAYER;
                }
            }
        }

        // 国籍アイコンの切替.
        this.mNationaltyIcon.renderer.material.mainTexture = pcFootballerData.nationalityData.LoadIcon();
    }

    /// <summary>
    /// Rebuilds the award window with the group stored by setup, so setup must have run first. With
    /// a zero award id the window receives null award data and history.
    /// </summary>
    public void ReSetupAwardWindow()
    {
        GachaAwardData awardData = null;
        Network.MessageGetGachaPlayHistories.GachaAwardsHistory awardHistory = null;

        if (mGachaScene.mCurrentGachaAwardID != 0)
        {
            awardData = DataBase.ManagerBase<GachaAwardDataManager, GachaAwardData>.Get(mGachaScene.mCurrentGachaAwardID);
            awardHistory = mGachaScene.GetGachaAwardHistory(mGachaScene.mCurrentGachaAwardID);
        }

        this.mGachaAwardWindow.Setup(mGachaScene, this.mGroupData, awardData, awardHistory, true);
    }
}
