/*
 * Drives one row of the player selection list. setView fills the row from an inbox item and its
 * parent InboxPlayerSelectorListGenerator, and the row's buttons report back to that parent.
 * Footballer items are the ones displayed. A PC footballer gets rarity stars, playing year, a
 * position icon and its trade rate from master data, while a barcode footballer gets a fixed icon
 * and no info button. SetCheckButton uses the parent's mode and the master data to set IsTrading,
 * IsGiftable and the starting check state. Each frame, Update hides the row once it is far outside
 * the scroll view, and otherwise redraws the check buttons from currentCheckType.
 */
using UnityEngine;

public class InboxPlayerSelectorListItem : MonoBehaviour {
	public  Renderer mImageRenderer;

	public	Label			mName;
	public	Label			mYear;
	public	Label			mDescription;
	public	Label			mDate;
	public	Label			ungiftableLabel;
	public	GameObject		starPrefab;
	public	LabelButton		infoButton;
	public	LabelButton		checkButtonCheck;
	public	LabelButton		checkButtonDone;
	public	LabelButton		checkButtonDisble;
	/// <summary>
	/// Changed only by SetCheckButton (for giftable rows) and by the click handlers. Update redraws
	/// the buttons from it every frame.
	/// </summary>
	public TradePlayerListPanel.CHECK_TYPE	currentCheckType;

	public bool IsTrading { get; private set; }
	public bool IsGiftable { get; private set; }
	/// <summary>
	/// Tells the info view whether the row is giftable. OnClickInfoButton passes its negation as
	/// the ungiftable flag.
	/// </summary>
	bool canGift_InfoView = true;

	Network.MessageGetUserBoxItems.InBoxItemData mItemData;
	InboxPlayerSelectorListGenerator mParent;

	/// <summary>
	/// Copied from the PC footballer master data in setView; stays 1 for rows without it.
	/// </summary>
	public int trade_rate = 1;

	void Awake() 
	{
		// Each button calls its handler methods on this component.
		checkButtonCheck.scriptWithMethodToInvoke	= this;
		checkButtonDone.scriptWithMethodToInvoke	= this;
		checkButtonDisble.scriptWithMethodToInvoke	= this;
		infoButton.scriptWithMethodToInvoke			= this;
	}
	void Update()
	{
		if (!CheckEnableList())
			return;
		
		ChengeCheckBox (currentCheckType);
	}

	bool CheckEnableList()
	{
		if (gameObject.activeSelf == false)
			return false;
		
		GameObject		prefabItemBackGroundObj = gameObject.transform.parent.gameObject;
		GameObject		prefabListObj			= prefabItemBackGroundObj.transform.parent.gameObject;
		UIScrollList	uiSLst		= prefabListObj.gameObject.GetComponent<UIScrollList>();	
		float			uiSLstPosY	= uiSLst.transform.localPosition.y;
		float			uiSlstHgt	= uiSLst.viewableArea.y;
		
		float	prenfabBackGroundPosY	= prefabItemBackGroundObj.transform.localPosition.y;
		float	prenfabItemPosY			= gameObject.transform.localPosition.y;
		float	prenfabItemHgt			= base.GetComponent<UIListItem>().height;
		float	prefabItemPosY			= prenfabBackGroundPosY + prenfabItemPosY;
		// The row stays active while its combined y (its own local y plus its background parent's
		// local y) lies within two view heights of the list's local y. For example, with list y 0
		// and view height 400, the range is -800 to 800. Outside that range the row is
		// deactivated, which also stops Update until it is reactivated.
		const int ALERT_FRAME_COUNT = 2;
		
		//stop to recycle resources when list hasn't fine screen.
		if ((prenfabItemPosY + prenfabBackGroundPosY <= uiSLstPosY + uiSlstHgt * ALERT_FRAME_COUNT) &&
			(prenfabItemPosY + prenfabBackGroundPosY >= uiSLstPosY - uiSlstHgt * ALERT_FRAME_COUNT) ) {
		} 
		else {
			gameObject.SetActive(false);

			return false;
		}

		return true;
	}

	void SetCheckButton(Network.MessageGetUserBoxItems.InBoxItemData itemData, PcFootballerData pcData)
	{
		
		// A trading row shows the trade label. A giftable row starts in CHECK. Any other row shows
		// a not-trade or not-gift label, depending on the parent's mode.
		bool isUngiftableReasonId = mParent.IsUngiftableReasonId (itemData);
		//trade_rate : 
		//			:valuable trade rate - 0 
		//			:not valuable rate - 1
		bool isCanTrade = true;
		canGift_InfoView = true;

		// In trade mode a PC footballer can be traded when trade_rate is nonzero; otherwise it
		// needs a nonzero can_gift. Rows without master data count as tradeable unless the parent
		// reports an ungiftable reason id.
		if (pcData != null) {
			if (mParent.IsSelectTradePlayer())
				isCanTrade = !(pcData.trade_rate == 0);
			else
				isCanTrade = !(pcData.can_gift == 0);

			// The info-view flag ignores trade mode and uses can_gift alone. In trade mode a row
			// can therefore be selectable yet shown as ungiftable in the info view.
			canGift_InfoView = isUngiftableReasonId == false && pcData.can_gift != 0;
		} else {
			canGift_InfoView = isUngiftableReasonId == false;
		}

		IsTrading = itemData.IsTrading();
		IsGiftable = isUngiftableReasonId == false && isCanTrade == true;
		
		// Trading takes precedence: a trading row gets the trade label and keeps its
		// currentCheckType even if it would otherwise be giftable.
		if (IsTrading) {
				
			ungiftableLabel.textId = "C_PRESENT_STATE_TRADE";
				
		} else if (IsGiftable) {
			currentCheckType = TradePlayerListPanel.CHECK_TYPE.CHECK;
		} else {
			ungiftableLabel.textId = mParent.IsSelectTradePlayer() ? "C_PRESENT_STATE_NOT_TRADE" : "C_PRESENT_STATE_NOT_GIFT";
		}
	}

	public void setView(Network.MessageGetUserBoxItems.InBoxItemData itemData, InboxPlayerSelectorListGenerator parent) {
		mItemData	= itemData;
		mParent		= parent;

		// When the parent disables information, the info button is destroyed rather than hidden.
		if(mParent.IsEnableInformationButton () == false)
		{
			if(infoButton.gameObject != null )
				Destroy(infoButton.gameObject);
		}

		string	name = null;

		mYear.Text = string.Empty;

		// ITEM rows get no icon and no check state, and their name label is set to null.
		switch(itemData.target_type) {
		case Network.MessageSellItem.ItemType.ITEM:
			break;

		//선수
		case Network.MessageSellItem.ItemType.PC_FOOTBALLER:
			name	= itemData.name;
			PcFootballerData    pcData = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(itemData.target_id);
			
			if(pcData != null) {
				RarityData    rarityData    = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(pcData.rarity_id);
				// The star count is the rarity record's id. For example, id 3 places three stars
				// at x offsets -316, -292 and -268 from the row.
				int       starCount    = rarityData.id;
				for(int i = 0 ; i < starCount ; i++) {
					GameObject star    = Instantiate(starPrefab) as GameObject;
					star.transform.parent = this.transform;
					star.transform.position = this.transform.position +  new Vector3(-316 + i * 24, -14, -1);
					star.layer = this.gameObject.layer;
				}
				
				mYear.Text	= pcData.playing_year;
				mImageRenderer.material.mainTexture = loadImage(((InBoxListItem.PositionIcon)pcData.position_id).GetLabel());

				trade_rate = pcData.trade_rate;
			} else {
				mImageRenderer.material.mainTexture = loadImage(InBoxListItem.PLYAER_ICON_PATH);
			}

			SetCheckButton(itemData, pcData);

			break;

		//바코드 선수
		case Network.MessageSellItem.ItemType.BC_FOOTBALLER:
			name	= itemData.name;
			mImageRenderer.material.mainTexture = loadImage(InBoxListItem.BARCODE_ICON_PATH);
			SetCheckButton(itemData, null);

			// Barcode footballers never keep an info button, whatever the parent's setting.
			if(infoButton.gameObject != null) {
				Destroy(infoButton.gameObject);
			}
			break;
		}

		mName.Text			= name;
		
		string clubName	= itemData.send_club_name;
		// The reason key is built from the numeric reason id (reason 2 gives
		// C_INBOX_LABEL_REASON_2) and formatted with the sending club's name.
		mDescription.Text  = InBoxScene.getFormatedText<string>("C_INBOX_LABEL_REASON_" + (int)itemData.reason_id, clubName);
		
		// Without a stored time, the date label keeps whatever text it already had.
		if (itemData.stored_at != null) {
			mDate.Text		= itemData.stored_at;
		}


	}

	public Network.MessageGetUserBoxItems.InBoxItemData GetItemData() {
		return mItemData;
	}

	public void OnClickInfoButton()
	{
		mParent.PressedInformationButton(mItemData, canGift_InfoView == false); 
	}
	
	public void OnClickCheckBox()
	{
		// Clicking in the DISABLE state does nothing. CHECK and DONE switch to each other, and
		// each switch tells the parent the new state.
		if(currentCheckType == TradePlayerListPanel.CHECK_TYPE.CHECK) {
			OnClickCheck();
		} else if(currentCheckType == TradePlayerListPanel.CHECK_TYPE.DISABLE) {
			OnClickDisable();
		} else if(currentCheckType == TradePlayerListPanel.CHECK_TYPE.DONE) {
			OnClickDone();
		}
	}
	
	public void OnClickCheck()
	{
		currentCheckType = TradePlayerListPanel.CHECK_TYPE.DONE;
		mParent.ChangedCheckStatus(mItemData, currentCheckType);
	}
	
	public void OnClickDisable()
	{

	}
	
	public void OnClickDone()
	{
		currentCheckType = TradePlayerListPanel.CHECK_TYPE.CHECK;
		mParent.ChangedCheckStatus(mItemData, currentCheckType);
	}
					
	public void ChengeCheckBox(TradePlayerListPanel.CHECK_TYPE type)
	{
		// For each known state exactly one of the three buttons is shown, and for any other value
		// none is. Each button gets both the children flag and SetActiveRecursively.
		if(type == TradePlayerListPanel.CHECK_TYPE.CHECK) {			
			GameStateManager.DeactivateChildren(checkButtonCheck.gameObject, true);
			GameStateManager.DeactivateChildren(checkButtonDone.gameObject, false);
			GameStateManager.DeactivateChildren(checkButtonDisble.gameObject, false);
			
			checkButtonCheck.gameObject.SetActiveRecursively(true);
			checkButtonDone.gameObject.SetActiveRecursively(false);
			checkButtonDisble.gameObject.SetActiveRecursively(false);

		} else if(type == TradePlayerListPanel.CHECK_TYPE.DONE) {
			GameStateManager.DeactivateChildren(checkButtonCheck.gameObject, false);
			GameStateManager.DeactivateChildren(checkButtonDone.gameObject, true);
			GameStateManager.DeactivateChildren(checkButtonDisble.gameObject, false);
			
			checkButtonCheck.gameObject.SetActiveRecursively(false);
			checkButtonDone.gameObject.SetActiveRecursively(true);
			checkButtonDisble.gameObject.SetActiveRecursively(false);

		} else if(type == TradePlayerListPanel.CHECK_TYPE.DISABLE) {
			GameStateManager.DeactivateChildren(checkButtonCheck.gameObject, false);
			GameStateManager.DeactivateChildren(checkButtonDone.gameObject, false);
			GameStateManager.DeactivateChildren(checkButtonDisble.gameObject, true);
			
			checkButtonCheck.gameObject.SetActiveRecursively(false);
			checkButtonDone.gameObject.SetActiveRecursively(false);
			checkButtonDisble.gameObject.SetActiveRecursively(true);

		} else {
			GameStateManager.DeactivateChildren(checkButtonCheck.gameObject, false);
			GameStateManager.DeactivateChildren(checkButtonDone.gameObject, false);
			GameStateManager.DeactivateChildren(checkButtonDisble.gameObject, false);
			
			checkButtonCheck.gameObject.SetActiveRecursively(false);
			checkButtonDone.gameObject.SetActiveRecursively(false);
			checkButtonDisble.gameObject.SetActiveRecursively(false);
		}
		
	}
	
	Texture loadImage(string path) {
		// Returns null when the resource is missing or is not a Texture, which leaves the renderer
		// without a texture.
		Texture	texture	= Resources.Load(path) as Texture;
		if(texture == null) {
		}
		return texture;
	}
}
