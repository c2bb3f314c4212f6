/*
 * Feeds exchange history records to a scroll list: SetItemList stores the scene and array and
 * calls SetupList, GetListCount reports the array length, and SetListItem fills each row's
 * ExPanel5ListItem from the record at the row's index.
 */
using System;
using DataBase;
using UnityEngine;
using Miladex.Bfb.Network;

public class ExPanel5ListGenerator : ListGenerator
{
	private ExchangeScene exchangeScene  = null;

	private ExchangeHistory[] dataListArray = new ExchangeHistory[0];

	public ExPanel5ListGenerator() : base(false) { }

	/// <summary>
	/// A null array counts as an empty list.
	/// </summary>
	protected override int GetListCount()
	{
		if (this.dataListArray != null)
		{
			return this.dataListArray.Length;
		}
		return 0;
	}

	protected override void SetListItem(ref IUIListObject item)
	{
		if (this.dataListArray != null)
		{
			UIListItem uiListItem        = (UIListItem)item;
			ExPanel5ListItem exListItem = uiListItem.gameObject.GetComponent<ExPanel5ListItem>();
			// Rows lacking an ExPanel5ListItem component are left unfilled.
			if (exListItem != null)
			{
				// データを設定
				exListItem.SetData(this.exchangeScene, item.Index, this.dataListArray[item.Index]);
			}
		}
	}

	public void SetItemList(ExchangeScene exchangeScene, ExchangeHistory[] dataListArray)
	{
		this.exchangeScene   = exchangeScene;
		this.dataListArray = dataListArray;
		this.SetupList();
	}

}
