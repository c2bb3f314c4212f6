/*
 * Shows the box history one server page of 30 entries at a time. setup resets the page labels and
 * requests page 1. Each reply to MessageGetUserBoxHistoryItems lands in
 * CallbackMessageGetHistoryData, which stores the page, sizes the row count, rebuilds the list
 * through the generator and writes the page labels. The advance and back buttons go through
 * ListUpdate, which bounds now_page and requests the new page with the same callback. isPushButton
 * makes the buttons ignore clicks while it is set, and it is cleared once a reply has been
 * handled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;
using dbTable;

public class InBoxHistoryListPanel : MonoBehaviour, InBoxHistoryListGenerator.IOnInBoxHistoryListGeneratorListener
{
	public ScrollList				mInBoxScrollList;
	
	private InBoxScene				mInBoxScene;
	private InBoxHistoryListGenerator		mInBoxHistoryListGenerator;
	
	private List<MessageGetUserBoxHistoryItems.InBoxHistoryItemData> ownedList = new List<MessageGetUserBoxHistoryItems.InBoxHistoryItemData>();
	private Dictionary<int , MessageGetUserBoxHistoryItems.InBoxHistoryItemData> itemList = new Dictionary<int , MessageGetUserBoxHistoryItems.InBoxHistoryItemData>();


	public bool isPushButton = false;    //	ボタン連打防止用
	public MessageGetUserBoxHistoryItems.InBoxHistoryItemData gdata;

	public UIButton buttonAdvance;
	public UIButton buttonBack;
	public Label	labelpage;
	public Label	labelpage2;
	public Label	labelpage3;
	public Label	labelpage4;
	
	
	public int max_page = 0;
	public int now_page = 1;
	
	public int panel_Num;

	// Use this for initialization
	public void Start()
	{
		buttonAdvance.scriptWithMethodToInvoke	= this;
		buttonBack.scriptWithMethodToInvoke		= this;
		ownedList.Clear();
	}
	
	
	public void initialize(InBoxScene inBoxScene)
	{
		mInBoxScene	= inBoxScene;
		mInBoxHistoryListGenerator	= (InBoxHistoryListGenerator)mInBoxScrollList.GetComponent(typeof(InBoxHistoryListGenerator));
		mInBoxHistoryListGenerator.setOnInBoxHistoryListGeneratorListener(this);
		
	}
	
	/// <summary>
	/// Returns without doing anything until initialize has supplied the scene.
	/// </summary>
	public void setup(bool isInvalidate)
	{
		if(mInBoxScene == null)
		{
			return;
		}	
		ownedList.Clear();
		
		mInBoxHistoryListGenerator.ClearALL();

		labelpage.Text	= string.Empty;
		labelpage2.Text= string.Empty;
		labelpage3.Text= string.Empty;
		labelpage4.Text= string.Empty;
		now_page = 1;
		max_page = 0;

		
		new MessageGetUserBoxHistoryItems(
			new global::Network.Message.Callback(CallbackMessageGetHistoryData),
			now_page).Send();	


		labelpage.Text = string.Empty;
	}
	
	public bool reSetup(MessageGetUserBoxHistoryItems.InBoxHistoryItemData itemData)
	{
		mInBoxHistoryListGenerator.removeItem(itemData);

		return mInBoxHistoryListGenerator.getItemCount() <= 0;
	}
	
	public int GetListNum()
	{
		if(mInBoxHistoryListGenerator != null)
		{
			return mInBoxHistoryListGenerator.getItemCount();
		}else
		{
			return 0;
		}
	}
	
	public void onSelectedListItem(MessageGetUserBoxHistoryItems.InBoxHistoryItemData itemData)
	{
	}
	
	public void onRequestNextList()
	{
		//	一覧を更新するリクエストを送る
		mInBoxScene.getNextInBoxItemList();	
	}
	
	
	private void ClickAdvanceButton()
	{
		if(isPushButton == true)
		{
			return;
		}
		ListUpdate(1);
	}
	
	
	private void ClickBackButton()
	{
		if(isPushButton == true)
		{
			return;
		}
		ListUpdate(-1);
	}
	
	//	送付完了(送付履歴)
	private bool CallbackMessageGetHistoryData(Message _message)
	{
		if(!_message.IsSuccess)
		{
			isPushButton = false;
			return false;
		}
	
		ownedList.Clear();
		
		MessageGetUserBoxHistoryItems message = (MessageGetUserBoxHistoryItems)_message;
		
		max_page = message.max_page;
		
		ownedList = message.listInBoxHistoryItemList;
		itemList = message.InBoxHistoryItemList;
		
		// Full pages hold 30 entries; only on the last page is the count taken from the reply, so
		// 7 remaining entries give a panel_Num of 7.
		panel_Num = 30;
		if( message.max_page == message.now_page )
		{
			panel_Num = ownedList.Count;
		}
		
		// SetupList runs up to its yield during StartCoroutine, so the list is rebuilt before
		// SetPage writes the labels.
		StartCoroutine(SetupList(1.0f));
		
		SetPage();
		
		return true;
	}
	

	
	//一覧を更新
	private void ListUpdate(int _Add)
	{
		// max_page stays 0 until the first reply arrives, so paging is ignored before then.
		// Forward moves stop at max_page and at 999.
		if(max_page == 0)
		{
			return;
		}
		
		if(_Add < 0)
		{
			if(now_page == 1)
			{
				return;
			}
		}else
		{
			if(now_page + _Add > 999)
			{
				return;
			}
			if(now_page + _Add > max_page)
			{
				return;
			}
		}
		
		now_page += _Add;
	
		new MessageGetUserBoxHistoryItems(
			new global::Network.Message.Callback(CallbackMessageGetHistoryData),
			now_page).Send();	
	}
	
	//画面テキストを変更
	private void SetPage()
	{
		// Page 2 with 30 entries reads 31 to 60, and page 2 with a panel_Num of 7 reads 31 to 37.
		labelpage.Text	= string.Empty + (1 + (now_page-1)*30 );
		labelpage2.Text= string.Empty + (1 + (now_page-1)*30 + panel_Num -1 );
		labelpage3.Text= string.Empty + now_page;
		labelpage4.Text= string.Empty + max_page;
		
	}
	
	
	//スレッドを生成してリストを作成
	IEnumerator SetupList(float _scrollPos)
	{
		mInBoxHistoryListGenerator.ClearALL();
		
		//アセットのリロード設定が有効ならリスト生成はしない
		bool reqCreate = true;
		// With asset unloading on, only the data is handed to the generator and no rows are
		// created here.
		if(InBoxListGenerator.IsUnloadAssetEnabled == true)
		{
			reqCreate = false;
		}
		
		mInBoxHistoryListGenerator.addItems(itemList.Values,reqCreate);
		mInBoxHistoryListGenerator.SetupList();
		
		isPushButton = false;
		
		yield return true;
	}

}
