/*
 * Shows one page of exchange history: Setup passes the scene's history list, copied to an array,
 * to the list generator and then refreshes the page labels. Initialize must set the scene first,
 * or Setup returns doing nothing.
 */
using UnityEngine;
using DataBase;
using Miladex.Bfb.Network;

public class ExPanel5 : MonoBehaviour {

	public ScrollList      scrollList;
	public ExPanel5ListPageControl listPageControl;

	private ExchangeScene exchangeScene   = null;
	protected ExPanel5ListGenerator listGenerator;
	
	private bool isPushButton = false;
	
	/// <summary>
	/// 交換所セットアップ処理
	/// </summary>
	public virtual void Initialize(ExchangeScene exchangeScene)
	{
		this.exchangeScene   = exchangeScene;
	}

	public void Setup()
	{
		if (exchangeScene == null)
		{
			return;
		}
		
		ExPanel5ListGenerator scrollListController = this.scrollList.GetComponent<ExPanel5ListGenerator>();
		scrollListController.SetItemList(exchangeScene, exchangeScene.exchangeHistoryList.ToArray());

		listPageControl.LabelUpdate();
	}

}
