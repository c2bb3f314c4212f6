/*
 * Keeps an ordered list of box-history entries in step with the rows of a scroll list. addItems
 * appends the data and, unless told not to, creates one row per entry, with SetListItem handing
 * each row its entry by the row's index. removeItem and ClearALL change the data and the rows
 * together. A row's click comes back through onListItemSelected and is passed on to the single
 * registered listener, if there is one.
 */
using Network;
using System.Collections.Generic;
using UnityEngine;
using MessageGetUserBoxHistoryItems = Network.MessageGetUserBoxHistoryItems;

public class InBoxHistoryListGenerator : ListGenerator
{
	private List<MessageGetUserBoxHistoryItems.InBoxHistoryItemData> mInBoxItemDataList;
	
	private IOnInBoxHistoryListGeneratorListener mListener;
	
	public InBoxHistoryListGenerator()
		: base(false)
	{
	}
	
	public override void Awake()
	{
		base.Awake();
		mInBoxItemDataList = new List<MessageGetUserBoxHistoryItems.InBoxHistoryItemData>();
	}
	
	public void setOnInBoxHistoryListGeneratorListener(IOnInBoxHistoryListGeneratorListener listener)
	{
		mListener = listener;
	}
	
	/// <summary>
	/// The data is appended before any row is created, because SetListItem looks up each new row's
	/// entry by item.Index in this list. With reqCreate false, only the data grows and no rows are
	/// made.
	/// </summary>
	public void addItems(Dictionary<int, MessageGetUserBoxHistoryItems.InBoxHistoryItemData>.ValueCollection itemDatas, bool reqCreate = true)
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
	
	public void removeItem(MessageGetUserBoxHistoryItems.InBoxHistoryItemData itemData)
	{
		// Both values are taken before the entry leaves the data list, so the index still matches
		// its row. reqPosChange is false only when the entry is the last one.
		bool reqPosChange = mInBoxItemDataList.IndexOf(itemData) != mInBoxItemDataList.Count - 1;
		int index = mInBoxItemDataList.IndexOf(itemData);
		list.RemoveItem(index, true, reqPosChange);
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
		var inBoxHisItem = (InBoxHistoryListItem)uiItem.gameObject.GetComponent(typeof(InBoxHistoryListItem));
		inBoxHisItem.setView(mInBoxItemDataList[item.Index], this);
	}

	public void onListItemSelected(MessageGetUserBoxHistoryItems.InBoxHistoryItemData itemData)
	{
		if(mListener != null)
		{
			//	アイテム受け取り処理をリクエストする
			mListener.onSelectedListItem(itemData);
		}
	}
	
	//	全削除
	public bool ClearALL()
	{
		if(mInBoxItemDataList.Count > 0)
		{
			mInBoxItemDataList.Clear();
			if(list != null)
			{
				list.ClearList(true);
			}
			
			return true;
		}
		
		return false;
	}
	
	public interface IOnInBoxHistoryListGeneratorListener
	{
		void onSelectedListItem(MessageGetUserBoxHistoryItems.InBoxHistoryItemData itemData);
	}
}
