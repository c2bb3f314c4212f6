/*
 * Fills one row of the box-history list from a server entry whose fields arrive as strings and are
 * parsed with int.Parse, so a non-numeric field throws. setView picks an icon, a name and any
 * extras by target type, then fills the reason, state and date labels. onClick_Received sends the
 * stored entry back to the generator that built the row. An item icon may be kept in mItemTexture
 * so that OnDestroy can unload it.
 */
using MessageGetUserBoxHistoryItems = Network.MessageGetUserBoxHistoryItems;
using UnityEngine;

public class InBoxHistoryListItem : MonoBehaviour
{
	/// <summary>
	/// Values match the numeric target_type strings parsed in setView; any other value leaves the
	/// name null and the icon unchanged.
	/// </summary>
	enum Type
	{
		ITEM 			= 1,			//	アイテム
		PC_FOOTBALLER	= 2,			//	選手カード
		BC_FOOTBALLER	= 3,			//	選手バーコード
	}
	
	/// <summary>
	/// Cast from a footballer's position_id; each Label gives the Resources path of that position's
	/// icon.
	/// </summary>
	enum PositionIcon
	{
		[Label("Inbox/fw_icon")]
		FW	= 1,
		[Label("Inbox/mf_icon")]
		MF	= 2,
		[Label("Inbox/df_icon")]
		DF	= 3,
		[Label("Inbox/gk_icon")]
		GK	= 4,
		
		Non	= 0
	}
	
	#region	UIParts
	public Renderer		mImageRenderer;
	public Label		mName;
	public Label		mYear;
	public Label		mState;
	public Label		mState2;
	public Label		mDescription;
	public Label		mDate;
	public Label		mDate2;
	public GameObject	starPrefab;
	#endregion
	
	public static readonly string PLYAER_ICON_PATH	= "Inbox/uiInBoxIndividualIcon";
	public static readonly string BARCODE_ICON_PATH	= "Inbox/barcode_icon";
	
	private MessageGetUserBoxHistoryItems.InBoxHistoryItemData mItemData;
	private InBoxHistoryListGenerator mParent;
	
	private Texture	mItemTexture;

	public void Awake()
    {
        mItemTexture = null;
	}
	
	public void OnDestroy()
	{
		if(mItemTexture != null)
		{
			Resources.UnloadAsset(mItemTexture);
			mItemTexture = null;
		}
	}
	
	public void setView(MessageGetUserBoxHistoryItems.InBoxHistoryItemData itemData, InBoxHistoryListGenerator parent)
	{
		mItemData	= itemData;
		mParent		= parent;
		
		string itemName	= null;
		mYear.Text	= string.Empty;
		switch((Type)int.Parse(itemData.target_type))
		{
		case Type.ITEM:
			ItemData data = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(int.Parse(itemData.target_id));

			if(data != null)
			{
                itemName	= data.name;

				if(int.Parse(itemData.cnt) > 0)
				{
					if(data.category_id == ItemCategoryId.FRIEND_POINT)
					{
						// Friend points read as "name 50pt" and other items as "name x3"; a count
						// of zero or less shows the bare name.
						itemName = string.Format("{0} {1}pt", data.name, itemData.cnt);
					}
					else
					{
						itemName = string.Format("{0} x{1}", data.name, itemData.cnt);
					}
				}
				

				mImageRenderer.material.mainTexture = data.LoadIcon();
				
				//以下画像破棄処理
				if(InBoxListGenerator.IsUnloadAssetEnabled == true)
				{
					// When unloading is turned on, the texture is remembered so OnDestroy can
					// release it, and the current asset bundle is unloaded right after the icon
					// has been assigned.
					mItemTexture = mImageRenderer.material.mainTexture;
					AssetBundleLoader.UnLoadCurrentAssetBundle();
				}
			}
			break;
			
		case Type.PC_FOOTBALLER:
			itemName	= itemData.name;
			
			var data2	= DataBase.ManagerBase<PcFootballerDataManager,PcFootballerData>.Get(int.Parse(itemData.target_id));
			if(data2 != null)
			{
				RarityData rd = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(data2.rarity_id);
				
				// Places one star per step of the rarity id, 24 units apart starting at x offset
				// -295: id 3 gives stars at -295, -271 and -247.
				for(int max = rd.id, i = 0; i < max; i++)
				{
					GameObject obj	= Instantiate(starPrefab) as GameObject;
					obj.transform.parent	= this.transform;
					obj.transform.position	= this.transform.position + new Vector3(-295 + 24f*i, -4f, -1f);
					obj.layer = this.gameObject.layer;
				}
				
				mYear.Text	= data2.playing_year;
				mImageRenderer.material.mainTexture	= loadImage(((PositionIcon)data2.position_id).GetLabel());
			}
			else
			{
				mImageRenderer.material.mainTexture	= loadImage(PLYAER_ICON_PATH);
			}
			break;
			
		case Type.BC_FOOTBALLER:
			itemName	= itemData.name;

			mImageRenderer.material.mainTexture	= loadImage(BARCODE_ICON_PATH);

			//画像のサムネイルのバランスがおかしいので調整
			int w = mImageRenderer.material.mainTexture.width;
			int h = mImageRenderer.material.mainTexture.height;

			// Shrinks the shorter side by the aspect ratio: a 200x100 texture keeps scale.x and
			// halves scale.y.
			if(w > h )
			{
				Vector3 scale = mImageRenderer.transform.localScale;
				scale.y *= (float)h / w;
				mImageRenderer.transform.localScale = scale;
			}
			else if(h > w)
			{
				Vector3 scale = mImageRenderer.transform.localScale;
				scale.x *= (float)w / h;
				mImageRenderer.transform.localScale = scale;
			}
			break;
		}
		
		mName.Text	= itemName;
		
		string teamName = itemData.send_club_name;
		// The reason id picks the text key, so reason 2 reads key C_INBOX_LABEL_REASON_2, filled
		// with the sending club's name.
		mDescription.Text	= InBoxScene.getFormatedText<string>("C_INBOX_LABEL_REASON_" + int.Parse(itemData.reason_id) as string, teamName);
		

		if(int.Parse(itemData.sell) == 1)
		{
			mState2.Text = TextDataManager.Change("C_PRESENT_SALE_RECEVIED");
		}
		else
		{
			mState2.Text = TextDataManager.Change("C_PRESENT_UPDATED_AT");
		}

		mState.Text = TextDataManager.Change("C_PRESENT_CREATED_AT");


		if(itemData.created_at != null)
		{
			mDate.Text	= itemData.created_at;
		}
		
		if(itemData.updated_at != null)
		{
			mDate2.Text	= itemData.updated_at;
		}
		// An entry whose received field is 0 gets the received text in place of the updated date.
		if(int.Parse(itemData.received) == 0)
		{
			mDate2.Text	= string.Empty;
			mDate2.Text	= TextDataManager.Change("C_PRESENT_RECEIVED");
		}
	}

	public void onClick_Received()
	{
		mParent.onListItemSelected(mItemData);
	}
	
	private Texture loadImage(string path)
	{
		Texture image	= Resources.Load(path) as Texture;
		
		if(image == null)
		{
			Debug.LogError("Failed to loaded " + path + ".");
		}
		
		return image;
	}

}
