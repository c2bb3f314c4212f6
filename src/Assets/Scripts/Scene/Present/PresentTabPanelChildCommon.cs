/*
 * Confirms and sends a present to the friend set in PresentScene. activate shows the detail panel,
 * attaches the shared OK button and a price text, and for inbox players keeps the inbox entry.
 * onCLickOk works out what is sent and its rarity-based price. For anything other than a plain
 * item it asks for confirmation and checks club money first. SendGifStart then sends the request.
 * On success the sent card is removed from local state and the parent tab, club money is taken
 * from the reply, and the completion dialog returns to the parent.
 */
using UnityEngine;

using DataBase;
using Network;

public class PresentTabPanelChildCommon : ItemTabPanelChildActivator
{
	public ItemTabPanelChild mItemTabPanelChildDetail;
	
	public GameObject mAttachButton;
	public GameObject mAttachButtonTo;
	public GameObject mAttachButtonPos;
	
	public GameObject mAttachText;
	public GameObject mAttachTextTo;
	public GameObject mAttachTextPos;
	
    /// <summary>
    /// Copy of club money taken by getUserData when OK is pressed; checkClubMoney tests and lowers
    /// only this copy.
    /// </summary>
    long mClubMoney = 0;
    
    /// <summary>
    /// Set only by the footballer overload; when non-null, the send uses the inbox entry instead of
    /// the card.
    /// </summary>
    PresentInboxPlayerData inboxPlayerData;
	
	
    public override void initialize(UIPanelManager panelManager)
    {
        mItemTabPanelChildDetail.initialize(panelManager, null);
    }

    public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
    {
		base.activate(parent, itemData, count, skip);
        mItemTabPanelChildDetail.activate(parent, itemData, count, skip);
		parent.gameObject.SetActive(true);
		
		gameObject.SetActive(true);
		
		attach();
    }

    public override void activate(ItemTabPanel parent, CommonFootballerData itemData, int count, bool skip = false, PresentInboxPlayerData inboxData = null)
    {
        base.activate(parent, itemData, count, skip, inboxData);
        mItemTabPanelChildDetail.activate(parent, itemData, count, skip, inboxData);
        parent.gameObject.SetActive(true);

        gameObject.SetActive(true);

        attach();
        inboxPlayerData = inboxData;
    }

	
	/// <summary>
	/// Runs the pending label write each frame and keeps the detail panel's OK/Cancel buttons
	/// hidden on this panel.
	/// </summary>
	void Update()
	{
		PresentTabPanelChildAttacher.Update();
    
        //プレイヤーのダイアログでは、選手背ランク交換ダイアログが表示されないようにチェックする
        ItemTabPanelChildItemDetail itemDetail = mItemTabPanelChildDetail.GetComponent<ItemTabPanelChildItemDetail>();
	   if (itemDetail != null)
	   {
	      itemDetail.mButtonOkCancel.SetActive(false);
	   }
	}
	
	/// <summary>
	/// Attaches the shared button with this panel as listener, then formats ITEM_LABEL_PRESENT_TO
	/// with the friend name and the price. For ItemData gift_type stays NONE, so the shown price is
	/// 0.
	/// </summary>
	void attach()
	{
		Network.MessageSendGift.ItemType gift_type = Network.MessageSendGift.ItemType.NONE;
		
		PresentTabPanelChildAttacher.attachButton( mAttachButton, mAttachButtonTo, this );
		
		if( mAttachButtonPos != null )
		{
			mAttachButton.transform.position = mAttachButtonPos.transform.position;
		}

		// Exact type comparison, so a subclass of either card type matches neither branch.
		if( mCurrentItemData.GetType() == typeof(PcFootballerData) )
		{
			gift_type = Network.MessageSendGift.ItemType.PC_FOOTBALLER;
		}
		else
		if( mCurrentItemData.GetType() == typeof(BarcodeFootballerData) )
		{
			gift_type = Network.MessageSendGift.ItemType.BC_FOOTBALLER;
		}
		

        int price = GetPrice( gift_type );
        	
		string toName = PresentScene.FriendName;
		
		string message = string.Format( TextDataManager.Change(ItemConstants.ITEM_LABEL_PRESENT_TO), toName, price );

		PresentTabPanelChildAttacher.attachText( mAttachText, mAttachTextTo, message );

		
		if( mAttachTextPos != null )
		{
			mAttachText.transform.position = mAttachTextPos.transform.position;
		}
	}

    /// <summary>
    /// id, type and name come from the card's exact runtime type; any type other than ItemData or
    /// PcFootballerData is cast to BarcodeFootballerData.
    /// </summary>
    public void onCLickOk()
    {
        int id;
        Network.MessageSendGift.ItemType type;
        string name;

        // Takes the club money copy that checkClubMoney reads in the dialog callback.
        getUserData();
        if (mCurrentItemData.GetType() == typeof(ItemData))
        {
            ItemData itemData = (ItemData)mCurrentItemData;
            id = itemData.id;
            type = Network.MessageSendGift.ItemType.ITEM;
            name = itemData.name;
        }
        else
        if( mCurrentItemData.GetType() == typeof(PcFootballerData) )
        {
            PcFootballerData cardData = (PcFootballerData)mCurrentItemData;
            id = cardData.id;
            type = Network.MessageSendGift.ItemType.PC_FOOTBALLER;
            name = cardData.name;
        }
        else // CardData
        {
			BarcodeFootballerData cardData = (BarcodeFootballerData)mCurrentItemData;
			
            id = cardData.id;
            type = Network.MessageSendGift.ItemType.BC_FOOTBALLER;
            name = cardData.name;
        }

        int price = GetPrice( type );

        //cost の変更  ランクによる値段の変更
        if (type == Network.MessageSendGift.ItemType.PC_FOOTBALLER)
        {
            PcFootballerData pcFootballerData = (PcFootballerData)mCurrentItemData;
            //選手のランクによって、プライスを変更する。
            FootballersPresentCostData footballerPresentCostData_pc = FootballersPresentCostDataManager.Get(1, pcFootballerData.rarity_id);
            if (footballerPresentCostData_pc != null)
            {
                price = footballerPresentCostData_pc.send_cost;
            }
        }
        else if (type == Network.MessageSendGift.ItemType.BC_FOOTBALLER)
        {
            BarcodeFootballerData barcodeFootballerData = (BarcodeFootballerData)mCurrentItemData;
            //選手のランクによって、プライスを変更する。
            FootballersPresentCostData footballerPresentCostData_bc = FootballersPresentCostDataManager.Get(2, barcodeFootballerData.rarity_id);
            if (footballerPresentCostData_bc != null)
            {
                price = footballerPresentCostData_bc.send_cost;
            }
        }

        // An inbox entry replaces id, name and type; if its target type is neither footballer
        // type, type becomes NONE, which still takes the confirm path.
        if (inboxPlayerData != null)
        {
            id = inboxPlayerData.user_box_id;
            name = inboxPlayerData.name;
            
            type = Network.MessageSendGift.ItemType.NONE;
            if (inboxPlayerData.target_type == Network.MessageSellItem.ItemType.PC_FOOTBALLER)
            {
                type = Network.MessageSendGift.ItemType.INBOX_PC_FOOTBALLER;
            }
            else if (inboxPlayerData.target_type == Network.MessageSellItem.ItemType.BC_FOOTBALLER)
            {
                type = Network.MessageSendGift.ItemType.INBOX_BC_FOOTBALLER;
            }
        }
		
		// Every non-item type, inbox ones included, needs confirmation and enough club money;
		// items are sent at once with no money check.
		if( type != Network.MessageSendGift.ItemType.ITEM )
		{
			string message = string.Format( TextDataManager.Change("C_PRESENT_MESSAGE_CONFIRM_CLUB_MONEY"), price);
			
			DialogManager dialogManager = DialogManager.Instance;
			dialogManager.CallAppliDialog(message, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
	                 delegate(Dialog dialog, int result) {
	                    if (result == 1) { // ＹＥＳ
							// The first call only tests, and the second lowers the local copy
							// before sending. Example: with 500 money and price 300 the send goes
							// ahead and the copy becomes 200. With price 600 a warning shows and
							// nothing is sent.
							if( checkClubMoney( price, false ) == false )
							{
								//オープンクラブマネーが足りない
								dialogManager.CallAppliDialog(TextDataManager.Change("C_PRESENT_MESSAGE_LESS_CLUB_MONEY"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null );
							}
							else
							{
								checkClubMoney( price, true );
								SendGifStart(id, type, name);
							}
	                    } else if (result == 2) { // ＮＯ
	                    }
	                });
		}
		else
		{
			SendGifStart(id, type, name);
		}
    }
	
	
    //道具ランクから値段を取る
    public int GetPrice(Network.MessageSendGift.ItemType type)
    {
		int cost = 0;
		
        //cost の変更  ランクによる値段の変更
        if (type == Network.MessageSendGift.ItemType.PC_FOOTBALLER)
        {
            PcFootballerData pcFootballerData = (PcFootballerData)mCurrentItemData;
            //選手のランクによって、プライスを変更する。
            FootballersPresentCostData footballerPresentCostData_pc = FootballersPresentCostDataManager.Get(1, pcFootballerData.rarity_id);
            if (footballerPresentCostData_pc != null)
            {
                cost = footballerPresentCostData_pc.send_cost;
            }
        }
        else if (type == Network.MessageSendGift.ItemType.BC_FOOTBALLER)
        {
            BarcodeFootballerData barcodeFootballerData = (BarcodeFootballerData)mCurrentItemData;
            //選手のランクによって、プライスを変更する。
            FootballersPresentCostData footballerPresentCostData_bc = FootballersPresentCostDataManager.Get(2, barcodeFootballerData.rarity_id);
            if (footballerPresentCostData_bc != null)
            {
                cost = footballerPresentCostData_bc.send_cost;
            }
        }
		
		return cost;
    }

    /// <summary>
    /// 受信BOXかどうかを判定する
    /// </summary>
    /// <param name="type">送信するアイテムタイプ</param>
    /// <returns>受信BOXならばtrue</returns>
    private bool IsInboxFootballerItemType(Network.MessageSendGift.ItemType type)
    {
        if (type == Network.MessageSendGift.ItemType.INBOX_PC_FOOTBALLER)
        {
            return true;
        }
        else if (type == Network.MessageSendGift.ItemType.INBOX_BC_FOOTBALLER)
        {
            return true;
        }

        return false;
    }
	
	/// <summary>
	/// Sends to PresentScene.FriendId. The reply handler returns true when it handled the reply: on
	/// success, or for blacklist and segregated-domain errors, which show a warning. Other failures
	/// and other commands return false.
	/// </summary>
	public void SendGifStart(int id, Network.MessageSendGift.ItemType type, string name )
	{
		MessageSendGift sendGift = new MessageSendGift( delegate(Message message) {
	                if (message.Command == Command.SendGift) {
	                    if (message.IsSuccess) {
							string init = string.Format( TextDataManager.Change(ItemConstants.ITEM_MESSAGE_PRESENT_DONE), name, PresentScene.FriendName );	

	                        //今はOKボタンだけ、配置上、だからパラメータ忘れやすい
	                        showCompletedDialog(init);
	
	                        //足りたからコマに戻る
	                        if (!IsInboxFootballerItemType(type))
	                        {
	                            if (mCurrentItemData.GetType() == typeof(ItemData))
	                            {
	                                ItemData itemData = (ItemData)mCurrentItemData;
										
									// One stack of the item is used and the parent tab's count
									// drops by one.
									GameStateManager.DecItemStack( itemData.id, 1 );
									
	                                this.mParent.deleteItem(mCurrentItemData, 1);
	                            }
	                            else 
	                            {
		                            // Barcode footballers are also removed from the local
		                            // dictionary by id; PC footballers are left to the team
		                            // refresh.
		                            if (mCurrentItemData.GetType() == typeof(BarcodeFootballerData))
		                            {
		                                GameStateManager.BarcodeFootballerData.Value.Remove(((BarcodeFootballerData)mCurrentItemData).id);
		                            }

		                            // The team refresh is asynchronous, so deleteItem below runs
		                            // before the new team data arrives.
		                            updateUserTeam();

	                                this.mParent.deleteItem(mCurrentItemData, 1);
	                            }
	                        }

	                        Network.MessageSendGift msg = (Network.MessageSendGift)message;
	                        // Club money is taken from the server's reply, replacing the local
	                        // deduction.
	                        updateUserData(msg.UserData);
							
	                        return true;
	                    } else {
							Network.MessageSendGift msg = (Network.MessageSendGift)message;
							
							if( msg.StatusCode == StatusCode.PRESENT_BLACKLIST_USER_FROM || msg.StatusCode == StatusCode.PRESENT_BLACKLIST_USER_TO )
							{
								string str = string.Empty;
								if( msg.StatusCode == StatusCode.PRESENT_BLACKLIST_USER_FROM )
								{
									str = "C_BLACK_LIST_PRESENT_USER_FROM";
								}
								if( msg.StatusCode == StatusCode.PRESENT_BLACKLIST_USER_TO )
								{
									str = "C_BLACK_LIST_PRESENT_USER_TO";
								}
								DialogManager.Instance.CallAppliDialog(TextDataManager.Change(str), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
										delegate(Dialog dialog, int result) {
						            });
								
								return true;
							}
							else
							if( msg.StatusCode == StatusCode.GIFT_BETWEEN_SEGREGATED_DOMAINS )
							{
								DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_SEGREGATED_DOMAINS_PRESENT_USER_FROM"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
										delegate(Dialog dialog, int result) {
						            });
								
								return true;
							}
	                    }
	                }
	                return false;
	            }, PresentScene.FriendId, id, type);
		
		sendGift.Send();
	}
	
    /// <summary>
    /// Null user data gives 0, so any positive price then fails the check.
    /// </summary>
    private void getUserData()
    {
        UserData userData = GameStateManager.UserData.Value;

        if (userData != null)
        {
            mClubMoney = userData.game_point;
        }
        else
        {
            mClubMoney = 0;
        }
    }

    /// <summary>
    /// Copies only game_point; _user is not null-checked.
    /// </summary>
    public void updateUserData(UserData _user)
    {
		UserData userData = GameStateManager.UserData.Value;

		if( userData != null )
		{
            userData.game_point = _user.game_point;
		}
    }
	
	/// <summary>
	/// Passes when the copy is at least cost, so an equal amount passes, and lowers the copy only
	/// when _pay is true.
	/// </summary>
	public bool checkClubMoney( int cost, bool _pay )
	{
		if (mClubMoney < cost)
			return false;
		
		//クラブマネー決済
		if( _pay == true )
		{
			mClubMoney -= cost;
		}
        
		return true;
	}
    /// <summary>
    /// On success replaces the team and the owned footballers with the server's; on failure both
    /// stay as they were.
    /// </summary>
    public void updateUserTeam()
    {
        MessageGetUserTeam getUserTeam = new MessageGetUserTeam(delegate(Message message)
        {

            if (message.IsSuccess)
            {
                MessageGetUserTeam msg = (MessageGetUserTeam)message;
                GameStateManager.TeamData.UpdateData(msg.TeamData);
                GameStateManager.OwnedFootballerData.UpdateData(msg.OwnedFootballers);

               
                return true;
            }
            return false;
        }, null);

        getUserTeam.Send();

    }
    public virtual void onCLickCancel()
    {
        this.mParent.backFromChild(0);
    }

    /// <summary>
    /// Closing the dialog returns to the parent with backFromChild(0), the same as Cancel.
    /// </summary>
    private void showCompletedDialog(string message)
    {
		DialogManager dialogManager = DialogManager.Instance;
		dialogManager.CallAppliDialog(message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
                 delegate(Dialog dialog, int result) {
                    this.mParent.backFromChild(0);
                });
    }
}
