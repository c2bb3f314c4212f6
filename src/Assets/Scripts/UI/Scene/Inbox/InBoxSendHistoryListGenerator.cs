/*
 * Displays one page of the user's send history as scroll-list rows, binding each row to the record
 * at the same index and forwarding a row's selection to one registered listener. addItems appends
 * records and can create one row per record. removeItem drops a row together with its record, and
 * ClearALL empties both. The list panel calls GetListCount and SetListItem to fill rows, so the
 * order of mInBoxItemDataList must always match the row order. Awake creates the record list, so
 * it must run before any add or remove.
 */
using UnityEngine;
using System.Collections.Generic;

public class InBoxSendHistoryListGenerator : ListGenerator
{
	// コールバッククラス
	public interface IOnInBoxSendHistoryListGeneratorListener
	{
		void onSelectedListItem(Network.MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData itemData);
	}

	/// <summary>
	/// Backing records: entry i is shown by row i, so every insert or removal has to touch the data
	/// and the rows together.
	/// </summary>
	private List<Network.MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData> mInBoxItemDataList;
    private IOnInBoxSendHistoryListGeneratorListener mListener;

	// Use this for awake
	public override void Awake()
	{
		base.Awake();

		mInBoxItemDataList = new List<Network.MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData>();
	}

	// コールバッククラス登録
	public void setOnInBoxSendHistoryListGeneratorListener(IOnInBoxSendHistoryListGeneratorListener listener)
	{
		mListener = listener;
	}

	/// <summary>
	/// With reqCreate false the records are only stored and no rows are made here, leaving row
	/// creation to a later list setup that reads GetListCount. Otherwise one row is created per
	/// added record, and each row is bound through SetListItem by its own Index.
	/// </summary>
	public void addItems(Dictionary<int, Network.MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData>.ValueCollection itemDatas, bool reqCreate = true)
	{
		mInBoxItemDataList.AddRange(itemDatas);
		if (!reqCreate) {
			return;
		}
		int count = itemDatas.Count;
		for (int i = 0; i < count; ++i)
		{
			IUIListObject item = this.list.CreateItem(this.itemPrefab);
			this.SetListItem(ref item);
		}
	}

	public void removeItem(Network.MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData itemData)
	{
		// Removing the last record, for example index 4 of 5, gives false; any earlier index gives
		// true, and that flag is passed on to RemoveItem.
		bool shouldSetToTop = (mInBoxItemDataList.IndexOf(itemData) != mInBoxItemDataList.Count - 1);	// 削除データが最後の要素ならばセットする必要なし
		int removeIndex = mInBoxItemDataList.IndexOf(itemData);
		// The row goes first, while the record is still in the list, so the index used matches the
		// row being removed.
		list.RemoveItem(removeIndex, true, shouldSetToTop);

		mInBoxItemDataList.Remove(itemData);
	}

	public int getItemCount()
	{
		return mInBoxItemDataList.Count;
	}

	// ListPanel から呼ばれる
	protected override int GetListCount()
	{
		return mInBoxItemDataList.Count;
	}

	// ListPanel から呼ばれる
	protected override void SetListItem(ref IUIListObject item)
	{
		UIListItem listItem = item as UIListItem;
		InBoxSendHistoryListItem inBoxListItem = ((GameObject)listItem.gameObject).GetComponent<InBoxSendHistoryListItem>();
		inBoxListItem.setView(mInBoxItemDataList[item.Index], this);
	}

	// InBoxSendHistoryListItem から呼ばれる
	public void onListItemSelected(Network.MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData itemData)
	{
		if (mListener != null)
		{
			mListener.onSelectedListItem(itemData);
		}
	}

	/// <summary>
	/// Returns true only when there were records to clear. On an empty list nothing is touched and
	/// the result is false.
	/// </summary>
	public bool ClearALL()
	{
		if (mInBoxItemDataList.Count > 0)
		{
			mInBoxItemDataList.Clear();
			if (list != null)
			{
				list.ClearList(true);
			}
			return true;
		}
		return false;
	}
}
