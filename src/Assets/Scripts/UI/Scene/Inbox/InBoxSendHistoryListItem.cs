/*
 * Fills one send-history row from a record and hands that record back to the owning generator when
 * the row is clicked. setView picks the display by target_type. Item entries use the item master
 * data and show the name with its quantity. PC footballers show one star per rarity id, the
 * playing year and a position icon. Barcode footballers show a fixed icon. Under
 * InBoxListGenerator.IsUnloadAssetEnabled the item icon texture is kept so OnDestroy can unload
 * it.
 */
using UnityEngine;

public class InBoxSendHistoryListItem : MonoBehaviour
{
	/// <summary>
	/// Resource paths loaded through Resources.Load in loadImage.
	/// </summary>
	public static readonly string PLYAER_ICON_PATH = "Inbox/uiInBoxIndividualIcon";
	public static readonly string BARCODE_ICON_PATH = "Inbox/barcode_icon";

	/// <summary>
	/// Numbers match the integer parsed from the record's target_type string.
	/// </summary>
	private enum Type
	{
		ITEM = 1,
		PC_FOOTBALLER = 2,
		BC_FOOTBALLER = 3
	}

	public Renderer mImageRenderer;
	public Label mName;
	public Label mYear;
    public Label mState;
    public Label mState2;
    public Label mDescription;
    public Label mDate;
    public Label mDate2;
    public GameObject starPrefab = null;

    /// <summary>
    /// Each Label holds the resource path of a position icon, read by GetLabel after casting
    /// position_id; Non carries no path.
    /// </summary>
    private enum PositionIcon
    {
        Non				= 0,
        [Label("Inbox/fw_icon")]	FW	= 1,
        [Label("Inbox/mf_icon")]	MF	= 2,
        [Label("Inbox/df_icon")]	DF	= 3,
        [Label("Inbox/gk_icon")]	GK	= 4
    }
    
    Network.MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData mItemData;
	InBoxSendHistoryListGenerator mParent;
	/// <summary>
	/// Set only for item icons while asset unloading is enabled; OnDestroy releases it.
	/// </summary>
	private Texture mItemTexture;
    
	void Awake()
	{
		mItemTexture = null;
	}

	void OnDestroy()
	{
		if (mItemTexture != null) {
			Resources.UnloadAsset(mItemTexture);
			mItemTexture = null;
		}
	}

	public void setView(Network.MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData itemData, InBoxSendHistoryListGenerator parent)
	{
		this.mItemData = itemData;
		this.mParent = parent;

		string itemName = null;
		mYear.Text = string.Empty;
		// A target_type that is not a number throws here; a number outside 1 to 3 matches no case,
		// leaving the name null and the previous texture in place.
		switch ((Type)int.Parse(itemData.target_type))
		{
		case Type.ITEM:
			ItemData item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(int.Parse(itemData.target_id));
			if (item != null)
			{
				itemName = item.name;
				// A count of 0 or less shows the bare name. For a name "A" with cnt "3", the
				// result is "A 3pt" for friend points and "A x3" otherwise.
				if (int.Parse(itemData.cnt) > 0)
				{
					if (item.category_id == ItemCategoryId.FRIEND_POINT)
					{
						itemName = string.Format("{0} {1}pt", item.name, itemData.cnt);
					}
					else
					{
						itemName = string.Format("{0} x{1}", item.name, itemData.cnt);
					}
				}
				mImageRenderer.material.mainTexture = item.LoadIcon();
				// The texture is held on the material before the current bundle is unloaded, and
				// is kept in mItemTexture so OnDestroy can free it.
				if (InBoxListGenerator.IsUnloadAssetEnabled) {
					mItemTexture = mImageRenderer.material.mainTexture;
					AssetBundleLoader.UnLoadCurrentAssetBundle();
				}
			}
			break;
		case Type.PC_FOOTBALLER:
			itemName = itemData.name;
			PcFootballerData footballer = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(int.Parse(itemData.target_id));
			if (footballer != null)
			{
				RarityData rarity = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(footballer.rarity_id);
				// The star count is the rarity record's id. For id 3, stars sit at x offsets -295,
				// -271 and -247 from the row. Each star is parented to the row and put on its
				// layer so it scrolls and renders with the row.
				int nLimit = rarity.id;
				for (int i = 0; i < nLimit; i++)
				{
					GameObject star = Instantiate(starPrefab) as GameObject;
					star.transform.parent = transform;
					star.transform.position = transform.position + new Vector3(-295f + i * 24f, -4f, -1f);
					star.layer = gameObject.layer;
				}

                mYear.Text = footballer.playing_year;

                mImageRenderer.material.mainTexture = loadImage(((PositionIcon)footballer.position_id).GetLabel());
            }
			else
			{
                // No master data for this footballer, so the generic player icon is shown.
                mImageRenderer.material.mainTexture = loadImage(PLYAER_ICON_PATH);
			}
			break;
		case Type.BC_FOOTBALLER:
			itemName = itemData.name;
            mImageRenderer.material.mainTexture = loadImage(BARCODE_ICON_PATH);
            break;

		}

		mName.Text = itemName;

        // The localized destination text takes the receiving club name as {0}. A null created_at
        // leaves mDate2 showing whatever text it had before.
        string DataName = itemData.receive_club_name;
        
        //送信先
        mDescription.Text = string.Format(TextDataManager.Change("C_INBOX_LABEL_SEND_USER"), DataName);
        //贈った日時
        mState2.Text = TextDataManager.Change("C_PRESENT_SEND_CREATED_AT");

        //日時
        if (itemData.created_at != null)
        {
            mDate2.Text = itemData.created_at;
        }

    }

	public void onClick_Received()
	{
		mParent.onListItemSelected(mItemData);
	}


	/// <summary>
	/// The "as" cast yields null when the path is missing or is not a texture.
	/// </summary>
	private Texture loadImage(string path)
	{
		Texture tex = Resources.Load(path) as Texture;

		return tex;
	}
}
