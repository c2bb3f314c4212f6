/*
 * Fills one row of the receivable box list and routes its buttons back to the generator. setView
 * chooses the icon, name and stars by target type, and drops the info button for items and barcode
 * footballers. It then lets SetButtons decide which of the receive and sell buttons and the
 * trading label stay. Finally it shows the reason and, for entries that IsDeleteItem flags, a
 * colored receive deadline. The buttons call into this component once Awake has made it their
 * invoke target.
 */
using System;
using Network;
using UnityEngine;

public class InBoxListItem : MonoBehaviour
{
	[Flags]
	enum ReceiveBoxInfo
	{
		NOONE			= 0,
		IS_GET			= 1 << 0,
		IS_SALE			= 1 << 1,
	}

	public enum PositionIcon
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

	public static readonly string PLYAER_ICON_PATH	= "Inbox/uiInBoxIndividualIcon";
	public static readonly string BARCODE_ICON_PATH	= "Inbox/barcode_icon";

	#region	UIParts
	public Renderer		mImageRenderer;
	public Label		mName;
	public Label		mYear;
	public Label		mDescription;
	public Label		mDate;
	public LabelButton	mButton;
	public LabelButton	mSaleButton;
	public LabelButton	mInfoButton;
	public GameObject	starPrefab;
	public Label		mTrading;
	#endregion

	private MessageGetUserBoxItems.InBoxItemData mItemData;
	private InBoxListGenerator mParent;
	
	private Texture	mItemTexture;

	public void Awake()
	{
		mButton.scriptWithMethodToInvoke	= this;
		mSaleButton.scriptWithMethodToInvoke= this;
		mInfoButton.scriptWithMethodToInvoke= this;
		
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

	/// <summary>
	/// Items lose the sell button and the trading label. Tradable footballers lose both the receive
	/// and sell buttons and keep the trading label. Other footballers keep both buttons and lose
	/// the trading label.
	/// </summary>
	private void SetButtons( MessageGetUserBoxItems.InBoxItemData itemData )
	{
		//	受け取り・売却は使用フラグに応じて切り替え
		if(itemData.target_type == MessageSellItem.ItemType.ITEM)
		{
			Destroy(mSaleButton.gameObject);
			Destroy(mTrading.gameObject);
		}
		else
		{
			if(itemData.IsTrading())
			{
				// トレード可能なら売却不可
				Destroy(mButton.gameObject);
				Destroy(mSaleButton.gameObject);
			}
			else
			{
				// トレード不可なら売却可能
				Destroy(mTrading.gameObject);
			}
		}
	}

	public void setView(MessageGetUserBoxItems.InBoxItemData itemData, InBoxListGenerator parent)
	{
		mItemData	= itemData;
		mParent		= parent;
		
		string itemName		= null;
		mYear.Text	= string.Empty;
		switch(itemData.target_type)
		{
		case MessageSellItem.ItemType.ITEM:
			ItemData data = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(itemData.target_id);
			
			if(data != null)
			{
				itemName	= data.name;
				
				if(itemData.cnt > 0)
				{
					if(data.category_id == ItemCategoryId.FRIEND_POINT)
					{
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
					// This is the same unloading path as in the history row: the texture is kept
					// for OnDestroy and the current bundle is unloaded.
					mItemTexture = mImageRenderer.material.mainTexture;
					AssetBundleLoader.UnLoadCurrentAssetBundle();
				}
			}
			
			// The null check and reset keep a second setView on the same row from reaching a
			// button that is already destroyed.
			if(mInfoButton != null)
			{
				Destroy(mInfoButton.gameObject);
				mInfoButton = null;
			}
			
			break;
			
		case MessageSellItem.ItemType.PC_FOOTBALLER:
			itemName	= itemData.name;
			
			var data2	= DataBase.ManagerBase<PcFootballerDataManager,PcFootballerData>.Get(itemData.target_id);
			if(data2 != null)
			{
				RarityData rd       = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(data2.rarity_id);
				
				// Places one star per rarity id step, 24 units apart starting at x offset -280: id
				// 2 gives -280 and -256.
				for(int max = rd.id, i = 0; i < max; i++)
				{
					GameObject obj          = Instantiate(starPrefab) as GameObject;
					obj.transform.parent    = this.transform;
					obj.transform.position  = this.transform.position + new Vector3(-280 + 24f * i, -4f, -1f);
					obj.layer               = this.gameObject.layer;
				}
				
				mYear.Text          = data2.playing_year;
				mImageRenderer.material.mainTexture = loadImage(((PositionIcon)data2.position_id).GetLabel());
			}
			else
			{
				mImageRenderer.material.mainTexture = loadImage(PLYAER_ICON_PATH);
			}
			break;
			
		case MessageSellItem.ItemType.BC_FOOTBALLER:
			itemName	= itemData.name;
			mImageRenderer.material.mainTexture	= loadImage(BARCODE_ICON_PATH);
			if(mInfoButton != null)
			{
				Destroy(mInfoButton.gameObject);
				mInfoButton = null;
			}

			//画像のサムネイルのバランスがおかしいので調整
			int w = mImageRenderer.material.mainTexture.width;
			int h = mImageRenderer.material.mainTexture.height;

			// Keeps the barcode texture's aspect ratio by shrinking the shorter side: a 100x200
			// texture halves scale.x.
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

		SetButtons(itemData);

		mName.Text	= itemName;
		
		string teamName     = itemData.send_club_name;
		mDescription.Text	= InBoxScene.getFormatedText<string>("C_INBOX_LABEL_REASON_" + (int)itemData.reason_id, teamName);
		if(itemData.stored_at != null)
		{
			//警告対象の時だけ表示
			if(InboxNotDeleteItemDataManager.IsDeleteItem(itemData) == true)
			{
				// The deadline is the storage day at the base hour, moved on by
				// DELETE_USER_BOXES_DAY_AGO days, plus one more day when the entry was stored at
				// or after that hour. With a base hour of 4, a 7-day window and storage at 15:00,
				// the deadline is eight days after the storage day at 04:00.
				DateTime storedTime = DateTime.Parse(itemData.stored_at);

				int baseTime = DataBase.ManagerBase<GameConstantDataManager,GameConstantData>.Get("INBOX_DELETE_ITEM_BASE_TIME").intValue;
				//アイテム受け取り期限は基準時刻
				DateTime limit = new DateTime(storedTime.Year, storedTime.Month, storedTime.Day, baseTime, 0, 0);
				limit = limit.AddDays(DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("DELETE_USER_BOXES_DAY_AGO").intValue);

				//基準時刻以降なら翌日の基準時刻まで
				if (storedTime.Hour >= baseTime)
				{
					limit = limit.AddDays(1);
				}

				// The label turns red once the hours left fall to the warning constant or below,
				// which includes deadlines already passed; otherwise it is white.
				DateTime nowDate = GameStateManager.GetCurrentTime();
				TimeSpan diffHoure = limit - nowDate;

				//警告時間以内は赤文字

				if (diffHoure.TotalHours <= DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("INBOX_DELETE_ITEM_WARNING_HOUR").intValue)
				{
					mDate.textColor = Color.red;
                }
				else
				{
					mDate.textColor = Color.white;
                }
				//ユーザから見て受け取り最終日を表示したいので一瞬だけ時刻を戻す
				limit = limit.AddMinutes(-1);
				mDate.Text = string.Format(TextDataManager.Change("C_INBOX_LABEL_RECEIVE_LIMIT"), limit.Year, limit.Month, limit.Day, limit.Hour, limit.Minute);
			}
			else
			{
				mDate.Text = string.Empty;
			}
		}
	}

	//「受け取る」ボタン
	public void onClick_Received()
	{
		mParent.onListItemSelected(mItemData);
	}
	
	//「売却する」ボタン
	public void onClick_Sale()
	{
		mParent.onListItemSelectedSale(mItemData);
	}
	
	//「Info」ボタン
	public void onClick_Info()
	{
		mParent.onListItemSelectedInfo(mItemData);
	}

	/// <summary>
	/// Logs an error and returns null when the path is not found, leaving the renderer with no
	/// texture.
	/// </summary>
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
