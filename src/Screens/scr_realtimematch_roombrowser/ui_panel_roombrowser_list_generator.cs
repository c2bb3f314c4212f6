/*-====================================================================-*/
/// <summary>
/// ルームブラウザ リストジェネレーター
/// </summary>
/*-====================================================================-*/
using UnityEngine;
using System;
using Miladex.Bfb.Network;


/// <summary>
/// List generator for the room browser; it holds the rooms handed over by SetItemList and fills one
/// row per room.
/// </summary>
public class RtmRoomBrowserListGenerator : ListGenerator
{
	public RealtimeMatchScene			realTimeMatchScene;
	public RtmPanelRoomBrowser			rtmPanelRoomBrowser;

	/// <summary>
	/// Starts as an empty array, so the list has 0 rows until SetItemList is called.
	/// </summary>
	private Miladex.Bfb.Network.BrowsableRoom[] dataListArray = new Miladex.Bfb.Network.BrowsableRoom[0];


	/*-------------------------------------------------------*/
	/// <summary>
	/// 参照するリストリソースが選択に依存しているので、呼び出し時点では未確定のため
	/// SetItemList メソッドで再設定してそこでリスト反映する
	/// </summary>
	/*-------------------------------------------------------*/
	public RtmRoomBrowserListGenerator() : base (false)
	{
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// リストのリソースの数を返す
	/// SetItemList メソッドでリソースをセットしておく
	/// </summary>
	/*-------------------------------------------------------*/
	protected override int GetListCount()
	{
		// A null array is treated as 0 rows.
		return((dataListArray != null) ? dataListArray.Length : 0);
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// リストアイテムの設定
	/// </summary>
	/// <param name="item">設定アイテム</param>
	/*-------------------------------------------------------*/
	protected override void SetListItem(ref IUIListObject item)
	{
		if (dataListArray != null)
		{
			// The base generator supplies item.Index below GetListCount, which keeps
			// dataListArray[item.Index] in range.
			UIListItem UIlistitem = (UIListItem)item;

			// ルームブラウザ リストアイテム
			RtmRoomBrowserListItem rtmRoomBrowserListItem = UIlistitem.gameObject.GetComponent<RtmRoomBrowserListItem>();
			// The row prefab must have a child named Button_Alias; the null check below only
			// covers a missing component on it.
			RtmRoomBrowserListItemButton buttonAlice = UIlistitem.transform.FindChild("Button_Alias").gameObject.GetComponent<RtmRoomBrowserListItemButton>();
			if (rtmRoomBrowserListItem != null)
			{
				rtmRoomBrowserListItem.SetData(realTimeMatchScene, item.Index, dataListArray[item.Index]);
			}
			if (buttonAlice != null)
			{
				// The row button gets the scene and panel references instead of room data.
				buttonAlice.SetData(realTimeMatchScene, rtmPanelRoomBrowser);
			}
		}
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// リストアイテム設定
	/// </summary>
	/*-------------------------------------------------------*/
	public void SetItemList(RealtimeMatchScene realTimeMatchScene, RtmPanelRoomBrowser rtmPanelRoomBrowser, Miladex.Bfb.Network.BrowsableRoom[] dataListArray)
	{
		this.realTimeMatchScene = realTimeMatchScene;
		this.rtmPanelRoomBrowser = rtmPanelRoomBrowser;
		// Stored before SetupList so that GetListCount and SetListItem read the new rooms during
		// the rebuild.
		this.dataListArray = dataListArray;			// リソース管理

		// Rebuilds the list; the panel's Update calls this each time a reply is shown.
		SetupList();
	}
}
