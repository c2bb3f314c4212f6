/*
 * Fills the gacha prize panel for one gacha group. setup writes the price and remaining-count
 * texts and the panel and banner textures, then turns each slot record of the group into a prize
 * row and hands the rows to the GachaItemListGen on ItemList. initialize must run first, because
 * setup does nothing while the scene is unset. ItemContents exposes the list the generator
 * returned, which the slot panel reads after setup; RemoveList empties it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaItemListPanel : MonoBehaviour
{
#region Public Properties

    public Label LabelDesctiption;
    public Label LabelConsumeMessage;
    public Label LabelLeftCout;
    public Renderer DescWindow;
    public Renderer BannerImage;
    public Renderer PaymentImage;
    public UIScrollList ItemList;

#endregion

#region Private Fields

    private GachaScene mGachaScene;
    private GachaGroupData mGachaGroupData;

#endregion

#region Private Fields

    private GachaItemListGen mItemList;
    private List<GachaItemListItem.Content> mItemContents;

#endregion

#region Public Methods

    public void initialize (GachaScene gachaScene)
    {
        mGachaScene = gachaScene;
    }

    public void setup (GachaGroupData groupData)
    {
        // Nothing is read or shown until initialize has supplied the scene.
        if (mGachaScene == null) {
            return;
        }

        this.mGachaGroupData = groupData;

        bool isSpecialPrice            = mGachaScene.judgeSpecialPrice (groupData.id);
        bool isSpecialPriceCampaigns   = mGachaScene.judgeSpecialPriceCampaigns (groupData.id);

        setText (groupData, isSpecialPrice, isSpecialPriceCampaigns);

        DescWindow.material.mainTexture = mGachaScene.GetPanelTexture (groupData.id);

        SetBannerImage ();

        List<GachaItemListItem.Content> ownItems = new List<GachaItemListItem.Content> ();
        GachaSlotData[] slots = GachaSlotDataManager.MakeList (groupData.id);
        foreach (var gsd in slots) {
            var c = new GachaItemListItem.Content ();
            c.ItemData = null;
            c.playerData = null;
            c.Name = string.Empty;
            // target_type 1 means an item id, and every other value is looked up as a footballer.
            // When the lookup fails the row is still added, with an empty name and no icon.
            if (gsd.target_type == 1) 
            {
                var itemData = ItemDataManager.Get (gsd.target_id);
                if (itemData != null)
                {
                    c.ItemData = itemData;
                    c.Name = itemData.name;
                }
            } else {
                var items = PcFootballerDataManager.GetPcFootBaller (gsd.target_id);
                if (items != null) {
                    c.playerData = items;
                    c.Name = items.name;
                }
            }
            c.Count = gsd.cnt;
            c.SlotItemDataId = gsd.id;

            ownItems.Add (c);
        }

        mItemList = ItemList.GetComponent <GachaItemListGen> ();
        // Setup returns the generator's own list, so mItemContents is emptied by RemoveList and
        // refilled by the next setup.
        mItemContents = mItemList.Setup (ownItems);
    }

    public void Resetup ()
    {
        // 所持上限は標準価格で計算
        int rest = GachaScene.getRest(mGachaGroupData, false, false);
        LabelLeftCout.Text = rest.ToString();

        // Resetup relies on setup having already set mGachaGroupData and mItemList.
        mItemList.HideArrow();
    }

    public void RemoveList()
    {
        if (mItemList != null) {
            mItemList.Remove();
        }
    }

    public List<GachaItemListItem.Content> ItemContents {
        get {
            return mItemContents;
        }
    }

#endregion

#region Private Methods

    private void SetBannerImage()
    {
        var assetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal("gachaaward");
        if (assetBundle != null) {
            BannerImage.material.mainTexture = assetBundle.Load("gachaawardbanner") as Texture;
            // The bundle is unloaded only after the banner texture has been taken from it.
            AssetBundleLoader.UnLoadCurrentAssetBundle();
            assetBundle = null;
        }
    }

    private void setText(GachaGroupData groupData, bool isSpecialPrice, bool isSpecialPriceCampaigns)
    {
        // 価格設定
        int price = groupData.price;
        // Example: with a campaign price active, an initial-price campaign active, isSpecialPrice
        // false and isSpecialPriceCampaigns true, price ends as init_price_campaign. Without the
        // initial-price campaign it stays price_campaign.
        if (CampaginSchedulesDataManager.IsCampaignGachaPrice (groupData.id))
        {
            price = groupData.price_campaign;
        }
        if (CampaginSchedulesDataManager.IsCampaignGachaInitPrice (groupData.id))
        {
            if (!isSpecialPrice && isSpecialPriceCampaigns)
            {
                price = groupData.init_price_campaign;
            }
        }
        else
        {
            // Without an active initial-price campaign, the special campaign flag is dropped so
            // that getRest below uses the non-campaign rule.
            isSpecialPriceCampaigns = false;
        }

        // 説明文設定
        string description = CampaginSchedulesDataManager.GetChangeGachaDescription (groupData.id, GameStateManager.GetCurrentTime());
        // A campaign description for the current time wins; the group's own description is used
        // when it is null or empty.
        if (string.IsNullOrEmpty (description)) {
            description = groupData.description;
        }
        LabelDesctiption.Text = description;

        // 必要貨幣テキスト設定
        ItemData paymentItem = ItemDataManager.Get (groupData.payment_item_id);

        PaymentImage.material.mainTexture = paymentItem.LoadIcon ();

        LabelConsumeMessage.Text = string.Format (TextDataManager.Change ("C_GACHA_LABEL_TICKET_GACHA_PRICE"), paymentItem.name, price);

        int rest = GachaScene.getRest (groupData, isSpecialPrice, isSpecialPriceCampaigns);
        LabelLeftCout.Text = rest.ToString ();
    }

#endregion
}
