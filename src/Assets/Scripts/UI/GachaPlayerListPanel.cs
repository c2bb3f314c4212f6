/*
 * Fills one row of a gacha history list from a GatyaHistoryData record. SetData looks up the
 * footballer and splits the timestamp. It then picks the payment label, unit and icon by payment
 * type, and spawns one star per rarity id. The index, record and callback it stores are handed
 * back with result 1 when the info button is clicked, so a click before SetData does nothing. Hide
 * switches the row off.
 */
using System;
using UnityEngine;

using DataBase;

public class GachaPlayerListPanel : MonoBehaviour
{
	/// <summary>
	/// Receives the row index, its record and a result code; this class only passes 1.
	/// </summary>
	public delegate void Callback(int _index,GatyaHistoryData _data,int _result);
	int index;
	GatyaHistoryData data;
	public Label nameLabel;
	public Label lebelLabel;
	public Label paymentLabel;
	public Label priceLabel;
	public Label timeLabel;
	public GameObject positionIcon;
	public GameObject itemIcon;
	public GameObject starPrefab;
	Callback callback;
	
	void Awake()
	{
	}

	void Start()
	{
	}

	void Update()
	{
	}

	/// <summary>
	/// A null _data returns at once and leaves the earlier index, record and callback as they were.
	/// The int.Parse calls below throw on non-numeric fields.
	/// </summary>
	public void SetData(int _index,GatyaHistoryData _data,Callback _callback)
	{
		if(_data != null){
			index = _index;
			data = _data;
			
			PcFootballerData player = ManagerBase<PcFootballerDataManager,PcFootballerData>.Get(int.Parse (data.pc_footballer_id));

			string nameStr = string.Empty;
			if(player != null){
				nameStr = player.name;
			}
			nameLabel.Text = nameStr;
			// created_at is split on spaces, date first and time second; a value with no space
			// makes dateData[1] throw.
			string[] dateData = data.created_at.Split(' ');
			lebelLabel.Text = dateData[0];
			timeLabel.Text = dateData[1];

			lebelLabel.UpdateView();
			priceLabel.Text = data.price;
			int paymentType = int.Parse(data.payment_type);
			string paymentTypeStr = string.Empty;
			string unitStr = string.Empty;
			// Each case sets the payment text id, the unit suffix and the itemIcon texture. An
			// unmatched payment type leaves both strings empty and the icon unchanged.
			switch(paymentType){
			case GachaItemPayment.BFB_POINT_1:
				{
					int elevenGacha = GachaGroupDataManager.GetElevenGachaId();
					if(int.Parse(_data.gacha_group_id) == elevenGacha){
						paymentTypeStr = "C_GACHA_HISTORY_ELEVEN_GACHA";
					}else{
						paymentTypeStr = "C_GACHA_HISTORY_PREMIUM_GACHA";
					}
					unitStr = TextDataManager.Change("C_GACHA_HISTORY_PRICE_BFB_POINT");
					ItemData itemData = ManagerBase<ItemDataManager,ItemData>.Get(ManagerBase<GameConstantDataManager,GameConstantData>.Get("BFB_POINT_ITEM_ID").intValue);
					if(itemData != null){
						itemIcon.renderer.material.mainTexture = itemData.LoadIcon();
					}
				}
				break;
			case GachaItemPayment.CLUB_MONEY_2:
				{
					paymentTypeStr = "C_GACHA_HISTORY_SILVER_GACHA";
					unitStr = TextDataManager.Change("C_GACHA_HISTORY_CLUB_MONEY");
					ItemData itemData = ManagerBase<ItemDataManager,ItemData>.Get(ManagerBase<GameConstantDataManager,GameConstantData>.Get("CLUB_MONEY_ITEM_ID").intValue);
					if(itemData != null){
						itemIcon.renderer.material.mainTexture = itemData.LoadIcon();
					}
				}
				break;
			case GachaItemPayment.FRIEND_POINT_3:
				{
					paymentTypeStr = "C_GACHA_HISTORY_FREND_POINT_GACHA";
					unitStr = TextDataManager.Change("C_GACHA_HISTORY_FREND_PRICE");
					ItemData itemData = ManagerBase<ItemDataManager,ItemData>.Get(ManagerBase<GameConstantDataManager,GameConstantData>.Get("FRIEND_POINT_ITEM_ID").intValue);
					if(itemData != null){
						itemIcon.renderer.material.mainTexture = itemData.LoadIcon();
					}
				}
				break;
			case GachaItemPayment.MEDIA_4:
				{
					unitStr = TextDataManager.Change("C_GACHA_HISTORY_MAI");
					string gachaCampaignTicketName = string.Empty;
					paymentTypeStr = string.Empty;
					// For this payment type the price field holds the id of the ticket item spent,
					// not an amount.
					int itemId = int.Parse (_data.price);
					if(itemId == ManagerBase<GameConstantDataManager,GameConstantData>.Get("MY_GOLD_TICKET_ITEM_ID").intValue){
						paymentTypeStr = "C_GACHA_HISTORY_GOLD_TICKE_GACHA";
					}else if(itemId == ManagerBase<GameConstantDataManager,GameConstantData>.Get("GOLD_TICKET_ITEM_ID").intValue){
						paymentTypeStr = "C_GACHA_HISTORY_GOLD_TICKE_GACHA";
					}
					else if(itemId > 0){
						ItemData historyItemData = ManagerBase<ItemDataManager,ItemData>.Get(itemId);
						if(historyItemData != null && historyItemData.category_id == ItemCategoryId.GACHA_CAMPAIGN){
							paymentTypeStr = "C_GACHA_HISTORY_CAMPAIGN_TICKET_GACHA";
							gachaCampaignTicketName = historyItemData.name;
						}
					}
					// Only campaign tickets supply a name, so for gold tickets or unknown items
					// the label is the converted empty string followed by " 1".
					priceLabel.Text = string.Format("{0} 1",TextDataManager.Change(gachaCampaignTicketName));
					if(itemId > 0){
						ItemData itemData = ManagerBase<ItemDataManager,ItemData>.Get(itemId);
						if(itemData != null){
							itemIcon.renderer.material.mainTexture = itemData.LoadIcon();
						}
					}
				break;
				}
			case GachaItemPayment.TICKET_5:
				{
					paymentTypeStr = "C_GACHA_MIXER_HISTORY_GACHA";
					unitStr = string.Empty;
					string priceText = string.Empty;
					GachaGroupData dat = ManagerBase<GachaGroupDataManager,GachaGroupData>.Get(_data.gacha_group_id);
					if(dat != null){
						string markLabel = GachaMixerPlayerListPanel.GetSpecialMark(dat);
						priceText = string.Format(TextDataManager.Change("C_GACHA_MIXER_HISTORY_PRICE_D1"),dat.min_rarity,markLabel);
					}
					// The minimum rarity and mark text is prefixed only when the group record is
					// found; the price text always follows.
					priceLabel.Text = priceText + string.Format(TextDataManager.Change("C_GACHA_MIXER_HISTORY_PRICE_D2"),_data.price);
					Texture2D tex = Resources.Load(GachaGroupData.RESOURCE_TEXTURE_PATH+"mgatchaMixer_Icon-16a") as Texture2D;
					itemIcon.renderer.material.mainTexture = tex;
					break;
				}
			}
			paymentLabel.textId = paymentTypeStr;
			// This runs after the switch, so the unit follows whatever price text the case wrote.
			// For example, "500" becomes "500 " plus the unit.
			priceLabel.Text += " " + unitStr;
			RarityData rarity = ManagerBase<RarityDataManager,RarityData>.Get(int.Parse(data.rarity_id));
			// The rarity id itself is used as the star count; a missing rarity record throws here.
			// Each call creates new stars under this row.
			int ratyCount = rarity.id;
			for(int i = 0;i < ratyCount;i++){
				GameObject starIcon = Instantiate(starPrefab) as GameObject;
				starIcon.transform.parent = transform;
				// Stars run left to right, 24 units apart from an x offset of -347; for id 3 they
				// sit at -347, -323 and -299.
				starIcon.transform.position = transform.position + new Vector3(-347 + i * 24,-15,-1);
				starIcon.layer = gameObject.layer;
			}
			if(player != null){
				positionIcon.renderer.material.mainTexture = Resources.Load(PlayerPositionIcon.GetIconPath2((int)player.position_id),typeof(Texture2D)) as Texture2D;
			}
				// The callback is stored only for non-null data, which is what lets
				// OnClickInfoButton fire.
				callback = _callback;
		}
	}

	public void Hide()
	{
		// Children are deactivated through GameStateManager before the row object and its
		// descendants are switched off.
		GameStateManager.DeactivateChildren(gameObject,false);
		gameObject.SetActiveRecursively(false);
	}

	public void OnClickInfoButton()
	{
		if(callback != null){
			callback(index,data,1);
		}
	}
}
