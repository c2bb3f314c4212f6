/*
 * Keeps the list of receivable box entries and the scroll list's rows in step, the same way the
 * history generator does. It passes row clicks out through three listener calls: receive, sell and
 * info. It also exposes IsUnloadAssetEnabled, the game-constant switch that both panels and both
 * row types read to decide whether item icons are unloaded and whether rows are created.
 */
using UnityEngine;
using Network;
using System.Collections.Generic;

public class InBoxListGenerator : ListGenerator
{
	protected List<MessageGetUserBoxItems.InBoxItemData>	mInBoxItemDataList;
	private IOnInBoxListGeneratorListener mListener;

	public InBoxListGenerator()
		: base(false)
	{
	}
	
	public override void Awake()
	{
		base.Awake();
		mInBoxItemDataList = new List<MessageGetUserBoxItems.InBoxItemData>();
	}
	
	public void setOnInBoxListGeneratorListener(IOnInBoxListGeneratorListener listener)
	{
		mListener = listener;
	}

	public static bool IsUnloadAssetEnabled
	{
		get
		{
			// The constant is read on every access, so a changed value takes effect at the next
			// read; a missing constant or a value of 0 means off.
			GameConstantData data = GameConstantDataManager.GetConstantData("IN_BOX_UNLOAD_ASSET_ENABLED");
			if(data != null && data.intValue != 0)
			{
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// Data is appended before rows are created because SetListItem reads the entry at each row's
	/// index.
	/// </summary>
	public void addItems(Dictionary<int, MessageGetUserBoxItems.InBoxItemData>.ValueCollection itemDatas,bool reqCreate = true)
	{
		mInBoxItemDataList.AddRange(itemDatas);
		
		//	生成が不要な場合は終了
		if(!reqCreate)
		{
			return;
		}
		
		for(int n = itemDatas.Count, i = 0; i < n; i++)
		{
			IUIListObject listItemObject = list.CreateItem(itemPrefab);
			SetListItem(ref listItemObject);
		}
	}
	
	public void removeItem(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		// The index and reqPosChange are taken before the entry is removed; reqPosChange is false
		// only for the last entry.
		bool reqPosChange = mInBoxItemDataList.IndexOf(itemData) != mInBoxItemDataList.Count -1;
		int index = mInBoxItemDataList.IndexOf(itemData);
		list.RemoveItem(index,true,reqPosChange);
		mInBoxItemDataList.Remove(itemData);
	}
	
	public int getItemCount()
	{
		return mInBoxItemDataList.Count;
	}
	
	protected override int GetListCount()
	{
		return mInBoxItemDataList.Count;
	}
	
	protected override void SetListItem(ref IUIListObject item)
	{
		var uiItem       = (UIListItem)item;
		var inBoxItem = (InBoxListItem)uiItem.gameObject.GetComponent(typeof(InBoxListItem));
		inBoxItem.setView(mInBoxItemDataList[item.Index], this);
	}

	public void onListItemSelected(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		if(mListener != null)
		{
			//	アイテム受け取り処理をリクエストする
			mListener.onSelectedListItem(itemData);
		}
	}
	
	public void onListItemSelectedSale(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		if(mListener != null)
		{
			//	アイテム売却処理をリクエストする
			mListener.onSelectedSaleListItem(itemData);
		}
	}
	
	public void onListItemSelectedInfo(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		if(mListener != null)
		{
			//	用途確認
			mListener.onSelectedInfoListItem(itemData);
		}
	}

	//	全削除
	public bool ClearALL()
	{
		// Returns false and leaves the rows alone when there is no data; otherwise it clears both
		// and returns true.
		if(0 < mInBoxItemDataList.Count)
		{
			mInBoxItemDataList.Clear();
			if(list != null)
			{
				list.ClearList(true);
			}
			
			return  true;
		}
		
		return false;
	}

	public interface IOnInBoxListGeneratorListener
	{
		void onSelectedListItem(MessageGetUserBoxItems.InBoxItemData itemData);
		void onSelectedSaleListItem(MessageGetUserBoxItems.InBoxItemData itemData);
		void onSelectedInfoListItem(MessageGetUserBoxItems.InBoxItemData itemData);
	}
}
