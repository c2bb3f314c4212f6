/*
 * Paged view of the send history. setup resets the labels and paging and requests page 1.
 * CallbackMessageGetHistoryData stores the page's records and max_page, rebuilds the generator
 * list in a coroutine and updates the range labels. The advance and back buttons move now_page by
 * one within 1..max_page and request that page through the same callback. While isPushButton is
 * set, clicks are ignored; the callback and SetupList clear it. initialize must run before setup,
 * which otherwise does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;

public class InBoxSendHistoryListPanel : MonoBehaviour, InBoxSendHistoryListGenerator.IOnInBoxSendHistoryListGeneratorListener
{
	public ScrollList mInBoxScrollList;
	InBoxScene mInBoxScene;
	InBoxSendHistoryListGenerator mInBoxSendHistoryListGenerator;

	private List<MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData> ownedList = new List<MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData>();
	private Dictionary<int, MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData> itemList = new Dictionary<int, MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData>();

	public bool isPushButton;
	public MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData gdata;
	public UIButton buttonAdvance;
	public UIButton buttonBack;
	public Label labelpage;
	public Label labelpage2;
	public Label labelpage3;
	public Label labelpage4;
	public int max_page;
	public int panel_Num;
	public int now_page = 1;

	public void Start()
	{
		// Both buttons call their configured method on this component, which routes clicks to
		// ClickAdvanceButton and ClickBackButton.
		buttonAdvance.scriptWithMethodToInvoke = this;
		buttonBack.scriptWithMethodToInvoke = this;
		ownedList.Clear();
	}

	public void initialize(InBoxScene inBoxScene)
	{
		this.mInBoxScene = inBoxScene;

		// The generator has to sit on the same object as the scroll list; this panel then
		// registers as its selection listener.
		this.mInBoxSendHistoryListGenerator = (InBoxSendHistoryListGenerator)this.mInBoxScrollList.GetComponent(typeof(InBoxSendHistoryListGenerator));
		this.mInBoxSendHistoryListGenerator.setOnInBoxSendHistoryListGeneratorListener(this);
	}

	public void setup(bool isInvalidate)
	{
		if (mInBoxScene == null)
		{
			return;
		}
		ownedList.Clear();
		mInBoxSendHistoryListGenerator.ClearALL();
		labelpage.Text = string.Empty;
		labelpage2.Text = string.Empty;
		labelpage3.Text = string.Empty;
		labelpage4.Text = string.Empty;
		now_page = 1;
		max_page = 0;
		
		// The response comes back through CallbackMessageGetHistoryData with now_page as the
		// requested page.
		new MessageGetUserBoxSendHistoryItems(CallbackMessageGetHistoryData, this.now_page).Send();
		labelpage.Text = string.Empty;
	}
	/// <summary>
	/// Returns true when the removed record was the last one, so the caller can react to an empty
	/// list.
	/// </summary>
	public bool reSetup(MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData itemData)
	{
		mInBoxSendHistoryListGenerator.removeItem(itemData);
		return mInBoxSendHistoryListGenerator.getItemCount() == 0;
	}

	public int GetListNum()
	{
		if (mInBoxSendHistoryListGenerator != null)
		{
			return mInBoxSendHistoryListGenerator.getItemCount();
		}
		return 0;
	}

	// コールバッククラス
	public void onSelectedListItem(MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData itemData)
	{
	}

	// コールバッククラス
	public void onRequestNextList()
	{
		this.mInBoxScene.getNextInBoxItemList();
	}

	private void ClickAdvanceButton()
	{
		if (isPushButton) { return; }
		ListUpdate(1);
	}
	private void ClickBackButton()
	{
		if (isPushButton) { return; }
		ListUpdate(-1);
	}

	/// <summary>
	/// On failure isPushButton is cleared so the buttons work again, while the list and labels stay
	/// as they were.
	/// </summary>
	private bool CallbackMessageGetHistoryData(Message _message)
	{
		if (!_message.IsSuccess) {
			isPushButton = false;
			return false;
		}
		this.ownedList.Clear();


		MessageGetUserBoxSendHistoryItems message = _message as MessageGetUserBoxSendHistoryItems;
		max_page = (int)message.max_page;

		int size = message.InBoxSendHistoryItemList.Count;

		this.ownedList = message.listInBoxSendHistoryItemList;
		this.itemList = message.InBoxSendHistoryItemList;

		// A page is taken as 30 rows, except on the last page. For example, with max_page 3,
		// now_page 3 and 7 records, panel_Num becomes 7.
		panel_Num = 30;
		if (message.max_page == message.now_page)
		{
			panel_Num = this.ownedList.Count;
		}

		StartCoroutine(SetupList(1f));
		SetPage();

		return true;

	}


	/// <summary>
	/// max_page 0 means no page has loaded yet. Back is ignored on page 1, and forward is ignored
	/// past max_page or 999. For example, with now_page 2 and max_page 2, forward does nothing.
	/// </summary>
	void ListUpdate(int _Add)
	{
		if (max_page == 0) { return; }

		if (_Add < 0)
		{
			if (now_page == 1) { return; }
		}
		else
		{
			if (now_page + _Add > 999) { return; }
			if (now_page + _Add > max_page) { return; }
		}
		now_page += _Add;
		new MessageGetUserBoxSendHistoryItems(CallbackMessageGetHistoryData, this.now_page).Send();

	}
	
	/// <summary>
	/// Page 2 with 30 rows shows 31 to 60. A last page 3 with 7 rows shows 61 to 67. A max_page of
	/// 0 or less shows 0 to 0, page 1 of 1.
	/// </summary>
	void SetPage()
	{
		int work = max_page;
		labelpage.Text = "" + ((((now_page - 1) * 30) + 1));
		labelpage2.Text = "" + ((((now_page - 1) * 30) + 1) + panel_Num - 1);
		labelpage3.Text = "" + now_page;
		labelpage4.Text = "" + work;
		if (work <= 0)
		{
			labelpage.Text = "0";
			labelpage2.Text = "0";
			labelpage3.Text = "1";
			labelpage4.Text = "1";
		}
	
	}

	/// <summary>
	/// When asset unloading is enabled, addItems only stores records and row creation is left to
	/// SetupList. Clearing first keeps the rows from holding the previous page.
	/// </summary>
	private IEnumerator SetupList(float _scrollPos)
	{
		this.mInBoxSendHistoryListGenerator.ClearALL();
		bool reqCreate = true;
		if (InBoxListGenerator.IsUnloadAssetEnabled) {
			reqCreate = false;
		}
		mInBoxSendHistoryListGenerator.addItems(this.itemList.Values, reqCreate);
		mInBoxSendHistoryListGenerator.SetupList();
		isPushButton = false;
		yield return true;
	}

}
