/*
 * Pages the receivable box list with mItemCountPerRequest entries per page. Unlike the history
 * panel, it sends no request itself: getUserBoxItems asks the scene for the entries at the page's
 * offset. The data is handed in through SetupItemList, which sets max_page, clamps now_page,
 * rebuilds the rows and writes the page labels. Row clicks go straight to the scene's receive,
 * sell and info handlers, and reSetup drops a handled entry and adjusts the page when the list
 * empties. scrollPos carries the scroll position across a rebuild.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;
using dbTable;

public class InBoxListPanel : MonoBehaviour, InBoxListGenerator.IOnInBoxListGeneratorListener
{
	public ScrollList				mInBoxScrollList;
	
	private InBoxScene				mInBoxScene;
	protected InBoxListGenerator			mInBoxListGenerator;

	private bool					isPushButton;
	private Dictionary<int , MessageGetUserBoxItems.InBoxItemData> itemList = new Dictionary<int , MessageGetUserBoxItems.InBoxItemData>();
	
	
	public UIButton buttonAdvance;
	public UIButton buttonBack;
	public Label	labelpage1;
	public Label	labelpage2;
	public Label	labelpage3;
	public Label	labelpage4;
	
	
	public int max_page = 0;
	public int now_page = 1;

	protected int mItemCountPerRequest = 100;
	
	public int panel_Num;
	private float scrollPos = 0.0f;

	// Use this for initialization
	public void Start()
	{
		buttonAdvance.scriptWithMethodToInvoke	= this;
		buttonBack.scriptWithMethodToInvoke		= this;
	}
	
	
	public virtual void initialize(InBoxScene inBoxScene, int count)
	{
		mInBoxScene	= inBoxScene;
		mItemCountPerRequest = count;
		
		mInBoxListGenerator	= (InBoxListGenerator)mInBoxScrollList.GetComponent(typeof(InBoxListGenerator));
		mInBoxListGenerator.setOnInBoxListGeneratorListener(this);
		
	}
	
	/// <summary>
	/// Only resets the rows, labels, paging and scroll position; unlike the history panel, it sends
	/// no request.
	/// </summary>
	public void setup()
	{
		if(mInBoxScene == null)
		{
			return;
		}	

		mInBoxListGenerator.ClearALL();

		labelpage1.Text	= string.Empty;
		labelpage2.Text= string.Empty;
		labelpage3.Text= string.Empty;
		labelpage4.Text= string.Empty;
		now_page = 1;
		max_page = 0;
		scrollPos = 0.0f;


		labelpage1.Text = string.Empty;
	}

	public virtual void getUserBoxItems()
	{
		// Passes the offset of the page's first entry: page 3 at 100 per request asks from entry
		// 200.
		StartCoroutine(	mInBoxScene.syncNextInBoxItemList((now_page - 1) * mItemCountPerRequest ) );
	}
	
	//	一覧から削除する処理（アイテム受け取りなど向け）
	public bool reSetup(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		mInBoxListGenerator.removeItem(itemData);

		// 一覧が空になった場合は1ページ前に戻す
		scrollPos = mInBoxScrollList.ScrollPosition;
		if(0 < mInBoxListGenerator.getItemCount())
		{
			return false;
		}
		
		// On an emptied page when more pages exist, max_page drops by one and now_page moves to
		// the new last page. True is returned only when the last remaining page is empty.
		if(1 < max_page)
		{
			--max_page;
			now_page = max_page;
			scrollPos = 0.0f;
			return false;
		}
		
		return true;
	}
	
	public int GetListNum()
	{
		if(mInBoxListGenerator != null)
		{
			return mInBoxListGenerator.getItemCount();
		}else
		{
			return 0;
		}
	}
	
	public void onSelectedListItem(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		mInBoxScene.receiveInBox(itemData);
	}
	
	public void onSelectedSaleListItem(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		mInBoxScene.saleInBox(itemData);
	}
	
	public void onSelectedInfoListItem(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		mInBoxScene.footballerInfoInBox(itemData);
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
	
	public void SetupItemList(Dictionary<int, MessageGetUserBoxItems.InBoxItemData> itemListData, int userBoxCnt)
	{
		// Uses ceiling division: 250 entries at 100 per page give 249/100+1 = 3 pages, and 0
		// entries give 1 page because -1/100 truncates to 0.
		max_page	= (userBoxCnt - 1) / mItemCountPerRequest + 1;
		itemList	= itemListData;
        panel_Num = itemList.Count;

		//受け取り後に該当アイテムが0になったときにページ数を調整
		if(max_page < now_page)
		{
			now_page = max_page;
			scrollPos = 0.0f;
		}

		StartCoroutine(SetupList());

		SetPage();
	}
	 
	//一覧を更新
	private void ListUpdate(int _Add)
	{
		// Paging is ignored until max_page is set. Back stops at page 1, and forward stops at
		// max_page and at 999.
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
		scrollPos = 0.0f;
		
		getUserBoxItems();
	}
	
	//画面テキストを変更
	private void SetPage()
	{
		// Page 3 with 50 entries at 100 per page reads 201 to 250.
		labelpage1.Text	= string.Empty + (1 + (now_page-1)*mItemCountPerRequest );
		labelpage2.Text= string.Empty + (1 + (now_page-1)*mItemCountPerRequest + panel_Num -1 );
		labelpage3.Text= string.Empty + now_page;
		labelpage4.Text= string.Empty + max_page;

		//件数が0の場合の表示
		if (panel_Num <= 0)
		{
			labelpage1.Text = "0";
			labelpage2.Text = "0";
			labelpage3.Text = "1";
			labelpage4.Text = "1";
		}
	}
	
	
	//スレッドを生成してリストを作成
	IEnumerator SetupList()
	{
		mInBoxListGenerator.ClearALL();
		
		//アセットのリロード設定が有効ならリスト生成はしない
		bool reqCreate = true;
		if(InBoxListGenerator.IsUnloadAssetEnabled == true)
		{
			reqCreate = false;
		}
		
		mInBoxListGenerator.addItems(itemList.Values,reqCreate);
		mInBoxListGenerator.SetupList();
		// The saved scroll position is restored only after the generator has rebuilt the list.
		mInBoxScrollList.ScrollPosition = scrollPos;
		isPushButton = false;
		
		yield return true;
	}

}
