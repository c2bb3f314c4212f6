using System;
using UnityEngine;
using DataBase;
using Miladex.Bfb.Network;

public class ExPanel1ListItem : MonoBehaviour {

	public PackedSprite prefabNormalFrame;
	public PackedSprite prefabLimitedFrame;
	public PackedSprite prefabLimitedNegativeFrame;
	public MeshRenderer	imageItem;
	public Label		labelItemName;
	public MeshRenderer imageItemIcon;
	public Label		labelItemPrice;

	private ExchangeScene exchangeScene;
	private int index;							// シートの番号
	private ExchangeState dataListItem;	// シートのデータ

	/// <summary>
	/// データを設定
	/// </summary>
	public void SetData(ExchangeScene exchangeScene, int index, ExchangeState dataListItem)
	{
		this.exchangeScene   = exchangeScene;
		this.index = index;
		this.dataListItem = dataListItem;

		try
		{
			ExchangeSchedulesData _exchangeSchedulesData;
			_exchangeSchedulesData = ExchangeSchedulesDataManager.Get(dataListItem.exchange_rate_id);

			if ((_exchangeSchedulesData.prize_exchangeable_cnt == 0) && (_exchangeSchedulesData.permanent_flag == 1) && String.IsNullOrEmpty(_exchangeSchedulesData.notice_text))
			{
				// 交換上限なし && 常設 && お知らせ文なしの場合は、通常のフレームを表示
				prefabNormalFrame = Instantiate(this.prefabNormalFrame) as PackedSprite;

				prefabNormalFrame.transform.parent = this.gameObject.transform;
				prefabNormalFrame.transform.position = this.transform.position;
				prefabNormalFrame.gameObject.layer = this.gameObject.layer;
			}
			else
			{
				ExPanel1ListItemObjectAlias objAlias = null;

				if ((_exchangeSchedulesData.prize_exchangeable_cnt == 0) 
				    || (dataListItem.exchanged_cnt < _exchangeSchedulesData.prize_exchangeable_cnt))
				{
					// 交換上限なし || 交換上限未達の場合は、限定用ポジティブフレームを表示
					prefabLimitedFrame = Instantiate(this.prefabLimitedFrame) as PackedSprite;

					prefabLimitedFrame.transform.parent = this.gameObject.transform;
					prefabLimitedFrame.transform.position = this.transform.position;
					prefabLimitedFrame.gameObject.layer = this.gameObject.layer;
					objAlias = prefabLimitedFrame.GetComponent<ExPanel1ListItemObjectAlias>();
				}
				else
				{
					// 交換上限到達の場合は、限定用ネガティブフレームを表示
					prefabLimitedNegativeFrame = Instantiate(this.prefabLimitedNegativeFrame) as PackedSprite;

					prefabLimitedNegativeFrame.transform.parent = this.gameObject.transform;
					prefabLimitedNegativeFrame.transform.position = this.transform.position;
					prefabLimitedNegativeFrame.gameObject.layer = this.gameObject.layer;
					objAlias = prefabLimitedNegativeFrame.GetComponent<ExPanel1ListItemObjectAlias>();
				}

				if (_exchangeSchedulesData.period_limit_visible == 0)
				{
					objAlias.LimitedIcon.gameObject.transform.localScale = Vector3.zero;
				}

				if (!String.IsNullOrEmpty(_exchangeSchedulesData.notice_text))
				{
					objAlias.labelNoticeText.Text = _exchangeSchedulesData.notice_text;
				}

				if (0 < _exchangeSchedulesData.prize_exchangeable_cnt)
				{
					objAlias.labelRestCount.Text = string.Format(TextDataManager.Change("C_EXCHANGE_PANEL1_FRAME_LIMITED_CAPTION_2"), _exchangeSchedulesData.prize_exchangeable_cnt - dataListItem.exchanged_cnt);
				}
			}

			if (_exchangeSchedulesData.prize_type == 1)
			{
				// アイテム画像
				exchangeScene.SetItemImage(this.imageItem, _exchangeSchedulesData.prize_id);
			}
			else if ((_exchangeSchedulesData.prize_type == 2) || (_exchangeSchedulesData.prize_type == 3))
			{
				// 選手画像
				if (exchangeScene.SetFootballerImage(this.imageItem, _exchangeSchedulesData.prize_image_id))
				{
					// 全身画像で大きさを調整
					this.imageItem.transform.localScale = new Vector3(150f, 110f, 1);
				}
			}

			this.labelItemName.Text = _exchangeSchedulesData.prize_name;
			
			// 花画像
			exchangeScene.SetItemImage(this.imageItemIcon, exchangeScene.exPanel1.requireItemId);
			
			// 価格
			this.labelItemPrice.Text = _exchangeSchedulesData.required_item_qty.ToString();

		}
		catch (Exception)
		{
#if BFB_LOG
			Debug.LogError("Failed to loading data.");;
#endif
		}

	}
}
