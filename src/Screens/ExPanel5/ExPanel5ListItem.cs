using System;
using System.Collections.Generic;
using UnityEngine;
using DataBase;
using Miladex.Bfb.Network;

public class ExPanel5ListItem : MonoBehaviour {

	public MeshRenderer	imageItem;
	public Label		labelItemName;
	public MeshRenderer	prefabStarIcon;
	public MeshRenderer imageItemIcon;
	public Label		labelItemNamePrice;
	public Label		labelDate;
	public Label		labelTime;

	private ExchangeScene exchangeScene;
	private int index;							// シートの番号
	private ExchangeHistory dataListItem;	// シートのデータ

	readonly Dictionary<ExchangeableItemType, PrizeType> itemCategoryTable
		= new Dictionary<ExchangeableItemType, PrizeType>()
	{
		{ ExchangeableItemType.RTCoin, PrizeType.Item },
		{ ExchangeableItemType.LYFootballerCoupon, PrizeType.Item },
		{ ExchangeableItemType.SkillBall, PrizeType.Item },
	};

	/// <summary>
	/// データを設定
	/// </summary>
	public void SetData(ExchangeScene exchangeScene, int index, ExchangeHistory dataListItem)
	{
		this.exchangeScene   = exchangeScene;
		this.index = index;
		this.dataListItem = dataListItem;

		try
		{
			// 交換結果内容
			if (dataListItem.prize_type == PrizeType.Item)
			{
				// アイテム画像
				exchangeScene.SetItemImage(this.imageItem, dataListItem.prize_id);
			}
			else if ((dataListItem.prize_type == PrizeType.PcFootballer) || (dataListItem.prize_type == PrizeType.BarcodeFootballer))
			{
				// 選手画像
				exchangeScene.SetPositionImage(this.imageItem, dataListItem.prize_id);
				PcFootballerData pcfData;
				pcfData = PcFootballerDataManager.Get(dataListItem.prize_id);

				if (pcfData != null)
				{
					RarityData raritygData;
					raritygData = RarityDataManager.Get(pcfData.rarity_id);
					if (raritygData != null)
					{
						// レアリティ表示
						for (int i = 0; i < raritygData.id; i++)
						{
							MeshRenderer prefabStarIcon;
							prefabStarIcon = Instantiate(this.prefabStarIcon) as MeshRenderer;

							prefabStarIcon.transform.parent = this.transform;
							prefabStarIcon.transform.position = this.transform.position + new Vector3(-334 + (i * 24), -16, -1);
							prefabStarIcon.gameObject.layer = this.gameObject.layer;
						}
					}
				}
			}

			this.labelItemName.Text = dataListItem.prize_name;
			
			// 交換必要内容
			if (itemCategoryTable[dataListItem.required_item_type] == PrizeType.Item)
			{
				// アイテム画像
				exchangeScene.SetItemImage(this.imageItemIcon, dataListItem.required_item_id);

				// アイテム名および数量
				this.labelItemNamePrice.Text = exchangeScene.GetItemName(dataListItem.required_item_id) + "\n" + dataListItem.required_item_qty;
			}
			else if ((itemCategoryTable[dataListItem.required_item_type] == PrizeType.PcFootballer) || (itemCategoryTable[dataListItem.required_item_type] == PrizeType.BarcodeFootballer))
			{
				// 選手画像
				exchangeScene.SetPositionImage(this.imageItemIcon, dataListItem.required_item_id);

				// アイテム名および数量
				this.labelItemNamePrice.Text = exchangeScene.GetFootballerName(dataListItem.required_item_id) + "\n" + dataListItem.required_item_qty;
			}

			// 交換日時（年月日、時分）
			string[] dateTimeArray = dataListItem.created_at.Split(' ');
			this.labelDate.Text = dateTimeArray[0];
			this.labelTime.Text = dateTimeArray[1];

		}
		catch (Exception)
		{
#if BFB_LOG
			Debug.LogError("Failed to loading data.");;
#endif
		}

	}
}
