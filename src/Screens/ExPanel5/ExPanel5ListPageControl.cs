using System;
using DataBase;
using UnityEngine;
using Miladex.Bfb.Network;

public class ExPanel5ListPageControl : MonoBehaviour {

	public ExchangeScene exchangeScene;
	public Label      labelNumberOfRecords;
	public Label      labelNumberOfPages;
	
	private bool isPushButton = false;
	
	public void LabelUpdate()
	{
		try
		{
			this.labelNumberOfRecords.Text	= string.Format(TextDataManager.Change("C_EXCHANGE_PANEL5_CAPTION_1"), exchangeScene.currentPageRecords);
			this.labelNumberOfPages.Text	= string.Format(TextDataManager.Change("C_EXCHANGE_PANEL5_CAPTION_2"), exchangeScene.currentPage, exchangeScene.maxPage);
		}
		catch (Exception)
		{
#if BFB_LOG
			Debug.LogError("Failed to loading data.");;
#endif
		}


	}

	private void callbackMsgGetExchangeHistories(Network.Message message, bool isSuccess)
	{
		if (isSuccess)
		{
			MessageGetExchangeHistories res = (MessageGetExchangeHistories)message;

			if (res.ResultCode == MessageGetExchangeHistories.Result.Success)
			{
				exchangeScene.exPanel5.Setup();
			}
		}
		else
		{
			// 通信失敗
		}
		isPushButton = false;
	}

	private void ListPaging(int add)
	{
		if (exchangeScene.maxPage <= 1)
		{
			// 処理を即抜けさせる
			isPushButton = false;
			return;
		}
		
		int	currentPage = exchangeScene.currentPage + add;
		if (add < 0)
		{
			if (exchangeScene.currentPage <= 1)
			{
				// 処理を即抜けさせる
				isPushButton = false;
				return;
			}
			// 最小値ページ
			exchangeScene.currentPage = currentPage < 1 ? 1 : currentPage;
		}
		else
		{
			if (exchangeScene.maxPage <= exchangeScene.currentPage)
			{
				// 処理を即抜けさせる
				isPushButton = false;
				return;
			}
			// 最大値ページ
			exchangeScene.currentPage = exchangeScene.maxPage < currentPage ? exchangeScene.maxPage : currentPage;
		}

		exchangeScene.MsgGetExchangeHistories(callbackMsgGetExchangeHistories, exchangeScene.currentPage);

	}

	public void OnClickPageDown()
	{
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;

		ListPaging(-1);
	}

	public void OnClickPageUp()
	{
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;

		ListPaging(1);
	}

}
