using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaHistoryPanel : MonoBehaviour 
{
	/// <summary>
	/// 履歴リスト
	/// </summary>
	public UIScrollList historyList;
	/// <summary>
	/// プッシュボタンチェック
	/// </summary>
	public bool isPushButton = false;
	/// <summary>
	/// ガチャ履歴格納用
	/// </summary>
	public GatyaHistoryData gdata;
	/// <summary>
	/// スクロール上がるボタン
	/// </summary>
	public UIButton buttonAdvance;
	/// <summary>
	/// スクロール下がるボタン
	/// </summary>
	public UIButton buttonBack;
	/// <summary>
	/// 履歴の表示件数
	/// </summary>
	public Label labelNumber;
	/// <summary>
	/// 現在のページ数
	/// </summary>
	public Label labelPage;
	/// <summary>
	/// 現在のページ数
	/// </summary>
	public int now_page = 1;
	/// <summary>
	/// 履歴数の最大ページ数
	/// </summary>
	public int max_page;
	public int panel_Num;

	/// <summary>
	/// 履歴リストを取り扱う
	/// </summary>
	private List<GatyaHistoryData> ownedList = new List<GatyaHistoryData>();
	
	private GachaScene mGachaScene;
	
	/// <summary>
    /// 初期化
    /// </summary>
    public void Start()
    {
    	// Sends presses of both buttons to this component's click methods.
    	this.buttonAdvance.scriptWithMethodToInvoke = this;
        this.buttonBack.scriptWithMethodToInvoke = this;
    	this.ownedList.Clear();
    }

	public void initialize(GachaScene gachaScene)
	{
		mGachaScene = gachaScene;
	}
	
	public void setup()
	{
		if (mGachaScene == null) {
			return;
		}
		this.ownedList.Clear();
		GachaPlayerListGenerator generator = this.historyList.GetComponent<GachaPlayerListGenerator>();
		// ClearALL's result is not used here. SetupList checks it again.
		if (generator != null && generator.ClearALL())
		{
		}
		this.labelNumber.Text = string.Empty;
		this.labelPage.Text = string.Empty;
		
		this.now_page = 1;
		this.max_page = 0;
		// Always requests page 1. The callback fills the list and the labels.
		new Network.MessageGetGatyaHistory(CallbackMessageGetHistoryData, now_page).Send();
		return;
	}

	/// <summary>
	/// リストセット
	/// </summary>
	/// <param name="_scrollPos">スクロールリセットされた時の位置</param>
	/// <returns></returns>
	private IEnumerator SetupList(float _scrollPos)
	{
		GachaPlayerListGenerator listGen=this.historyList.GetComponent<GachaPlayerListGenerator>();
		
		if (listGen != null && listGen.ClearALL())
		{
			// When ClearALL returns true, SetList waits one frame.
			yield return false;	
		}
		
		if (listGen != null)
		{
			listGen.SetList(
				_list:this.ownedList.ToArray(),
				_callback:new GachaPlayerListGenerator.Callback(CallbackGachasPlayerListShortCut)
			);
		}
		// Clears the guard that both page buttons check.
		this.isPushButton = false;
		
		yield return true;
	
	}

	/// <summary>
	/// コールバック
	/// </summary>
	/// <param name="_index"></param>
	/// <param name="_data"></param>
	/// <param name="_result"></param>
	private void CallbackGachasPlayerListShortCut(int _index,GatyaHistoryData _data,int _result)
	{
	}
	
	/// <summary>
	/// スクロール下がる
	/// </summary>
	private void ClickAdvanceButton()
	{
		if (isPushButton == true)
		{
			return;
		}
		ListUpdate(1);
	}
	/// <summary>
	/// スクロール上がる
	/// </summary>
	private void ClickBackButton()
	{
		if (isPushButton == true)
		{
			return;
		}
		ListUpdate(-1);
	}
	
	/// <summary>
	/// データ受取
	/// </summary>
	/// <param name="_message"></param>
	/// <returns></returns>
	private bool CallbackMessageGetHistoryData(Network.Message _message)
	{
		if (_message.IsSuccess == false)
		{
			// On failure, the list and the labels keep their previous contents.
			this.isPushButton=false;
			return false;
		}
		this.ownedList.Clear();
		
		// メッセージキャスト
		Network.MessageGetGatyaHistory receivemessage=(Network.MessageGetGatyaHistory)_message;
		
		// 最大ページ数を取る
		this.max_page = receivemessage.max_page;
		
		// 履歴数[すべて]
		int count = receivemessage.HistoryFootBaller.Count;
		
		// リストに代入
		this.ownedList = receivemessage.listHistoryFootBaller;
		
		// 表示件数
		panel_Num = 30;
		// Every page counts as 30 entries except the last, which shows its real count.
		if(receivemessage.max_page == receivemessage.now_page)
		{
			panel_Num = this.ownedList.Count;
		}
		
		// リストを追加
		StartCoroutine(SetupList(0));
		
		// 名前とページ表示
		SetPage();

		return true;
	}

	/// <summary>
	/// リスト更新
	/// </summary>
	/// <param name="_Add">ページ数をプラスかマイナスするか</param>
	private void ListUpdate(int _Add)
	{
		// max_page stays 0 until a response arrives, or when there is no history.
		if(max_page == 0)
		{
			// エラー
			return;
		}
		
		// Page numbers are kept between 1 and both max_page and 999.
		if(_Add < 0)
		{
			// 下がる処理
			if(now_page == 1)
			{
				// エラー
				return;
			}
		}
		else
		{
			// 上がる処理
			if(now_page + _Add> 999)
			{
				// エラー
				return;
			}
			else if(now_page + _Add > max_page)
			{
				// エラー
				return;
			}
		}
		
		// ページ数更新
		now_page += _Add;
		
		//リスト更新
		new Network.MessageGetGatyaHistory(CallbackMessageGetHistoryData,now_page).Send();
	}

	/// <summary>
	/// ページ数適用
	/// </summary>
	private void SetPage()
	{
		// 表示件数
		labelNumber.Text=string.Format("{0}件表示",panel_Num);
		
		// ページ数
		labelPage.Text=string.Format("{0}/{1} ページ",now_page,max_page);
	}
}
