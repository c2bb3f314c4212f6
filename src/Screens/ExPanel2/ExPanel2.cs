/*
 * Shows one exchange panel: an icon for the item it requires, the player's owned count of that
 * item and a scroll list of that item's exchange states. Initialize must run before Setup, which
 * does nothing while no scene is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataBase;
using Miladex.Bfb.Network;

public class ExPanel2 : MonoBehaviour {

	public MeshRenderer    imageItemIcon;
	public Label           labelPossessionItemCount;
	public ScrollList      scrollList;

	private ExchangeScene exchangeScene   = null;
	protected ExPanel2ListGenerator listGenerator;

	[NonSerialized]
	public int				  requireItemId = 0;
	/// <summary>
	/// Setup refreshes this value, and the list generator compares it with an entry's required
	/// quantity to choose between the shortage warning and the confirm dialog.
	/// </summary>
	[NonSerialized]
	public int				  userExchangeItemCount = 0;

	/// <summary>
	/// 交換所セットアップ処理
	/// </summary>
	public virtual void Initialize(ExchangeScene exchangeScene)
	{
		this.exchangeScene   = exchangeScene;
	
		// 当該交換所に、交換に必要なアイテムを画像を表示
		exchangeScene.SetItemImage(this.imageItemIcon, this.requireItemId);
	}

	public void Setup()
	{
		if (exchangeScene == null)
		{
			return;
		}
		// 所持数の表示
		this.userExchangeItemCount = GameStateManager.HaveItemStack(this.exchangeScene.exPanel2.requireItemId);
		this.labelPossessionItemCount.Text = this.userExchangeItemCount.ToString();

		// 交換状態の取得
		List<ExchangeState> dataListArray = exchangeScene.GetItemExchangeStatus(requireItemId, true);

		ExPanel2ListGenerator scrollListController = this.scrollList.GetComponent<ExPanel2ListGenerator>();
		scrollListController.SetItemList(exchangeScene, dataListArray.ToArray());
	}
}
