/*
 * Sends inbox requests to the server and applies each reply to the shared GameStateManager data
 * before handing the result to the owning InBoxScene. There are three request and callback pairs:
 * list a page of items, receive one item, and sell one item. Each send method stores what its
 * callback will need (the chosen item or a completion delegate) in a field before the request goes
 * out. Each callback checks the reply's command and success, copies the inbox and invite counts
 * from MyData when present, and returns true only for the cases it handles. A second send of the
 * same kind before the first reply overwrites the stored field.
 */
using Network;
using DataBase;

public class InBoxMessenger
{
    InBoxScene mInBoxScene;

    /// <summary>
    /// Null until a list reply succeeds, and set back to null as soon as a new list request is
    /// sent.
    /// </summary>
    System.Collections.Generic.Dictionary<int, MessageGetUserBoxItems.InBoxItemData> mInBoxItemList;
    System.Collections.Generic.List<long> mUngiftableReasonIdList;

    /// <summary>
    /// Item from the most recent receive request; the receive callback reads its target type,
    /// target id and count from here rather than from the reply.
    /// </summary>
    MessageGetUserBoxItems.InBoxItemData mItemData;


	/// <summary>
	/// Set from the reply's TotalCount and kept apart from the page of items held in
	/// mInBoxItemList.
	/// </summary>
	public int userBoxCount = 0;


    public delegate void OnMessageCompletedCallback(int clubMoney);

    /// <summary>
    /// Set by sendSellUserBoxItem and called on a successful sell reply without a null check.
    /// </summary>
    OnMessageCompletedCallback mMessageOnCompletedCallback;

    public InBoxMessenger(InBoxScene inBoxScene)
    {
        mInBoxScene = inBoxScene;
    }

    public System.Collections.Generic.Dictionary<int, MessageGetUserBoxItems.InBoxItemData> getInBoxItemList()
    {
        return mInBoxItemList;
    }

    public System.Collections.Generic.List<long> getUngiftableReasonIdList()
    {
        return mUngiftableReasonIdList;
    }

    /// <summary>
    /// Returns 0 while no list is loaded, including between sendGetUserBoxItems and its reply.
    /// </summary>
    public int GetItemNum()
    {
        var itemNum = 0;
        if (mInBoxItemList != null)
        {
            itemNum = mInBoxItemList.Count;
        }
        return itemNum;
    }

	/// <summary>
	/// The message constructor takes count before offset. Both lists are cleared first, so the
	/// getters return null while the request is pending and stay null if the reply fails.
	/// </summary>
	public void sendGetUserBoxItems(int offset, int count, MessageGetUserBoxItems.Filter filter = MessageGetUserBoxItems.Filter.ALL)
    {
        mInBoxItemList = null;
        mUngiftableReasonIdList = null;
		new MessageGetUserBoxItems(callbackGetUserBoxItems, count, offset, filter).Send();
    }

    /// <summary>
    /// Replies with another command, or failed replies, return false and leave both lists null.
    /// </summary>
    bool callbackGetUserBoxItems(Message message)
    {
        if (message.Command == Command.GetUserBoxItems)
        {
            var msg = (MessageGetUserBoxItems)message;
            if (message.IsSuccess)
            {
                mInBoxItemList = msg.InBoxItemList;
                mUngiftableReasonIdList = msg.UngiftableReasonIdList;

                if (msg.MyData != null)
                {
                    GameStateManager.SetInboxNum(msg.MyData.user_box_cnt);
                    GameStateManager.SetInvitedNum(msg.MyData.friend_invited_count);
                }
				userBoxCount = msg.TotalCount;
                return true;
            }
        }
        return false;
    }

    public void sendReceiveUserBoxItem(MessageGetUserBoxItems.InBoxItemData itemData)
    {
        mItemData = itemData;
        new MessageReceiveUserBoxItem(callbackReceiveUserBoxItem, itemData.id).Send();
    }

    bool callbackReceiveUserBoxItem(Message message)
    {
        if (message.Command == Command.ReceiveUserBoxItem)
        {
            var msg = (MessageReceiveUserBoxItem)message;
            if (message.IsSuccess)
            {
                // Non-item targets, such as footballers, update the cached squad data; plain items
                // update the item stacks in the else branch.
                if (mItemData.target_type != MessageSellItem.ItemType.ITEM)
                {
                    // 個人スカウトなどを受け取った時は情報を更新する
                    var ownedFootballerData = msg.OwnedFootballer;
                    if (ownedFootballerData != null && msg.TeamData != null)
                    {
                        var barcodeFootballerData = msg.BarcodeFootballer;
                        // Barcode data is added only when its id is not already cached, so a
                        // repeated id keeps the existing entry.
                        if(barcodeFootballerData != null && !GameStateManager.BarcodeFootballerData.Value.ContainsKey(barcodeFootballerData.id))
                        {
                            GameStateManager.BarcodeFootballerData.Value.Add(barcodeFootballerData.id, barcodeFootballerData);
                        }

                        ownedFootballerData.SetupMyTeam();
                        GameStateManager.OwnedFootballerData.Value.Add(ownedFootballerData.id, ownedFootballerData);

                        msg.TeamData.ParamToWork(false);
                        GameStateManager.TeamData.UpdateData(msg.TeamData);
                    }
                }
                else
                {
                    // Receiving either of these two constant item ids does not touch the item
                    // stacks. Other items add cnt to their stack, so receiving an item with cnt 5
                    // raises that stack by 5.
                    if (mItemData.target_id != ManagerBase<GameConstantDataManager, GameConstantData>.Get("BFB_POINT_ITEM_ID").intValue &&
                        mItemData.target_id != ManagerBase<GameConstantDataManager, GameConstantData>.Get("CLUB_MONEY_ITEM_ID").intValue)
                    {
                        GameStateManager.IncItemStack(mItemData.target_id, mItemData.cnt);

                        // The friend point item also raises greeting_point on the cached user data
                        // by the same cnt.
                        if (mItemData.target_id == ManagerBase<GameConstantDataManager, GameConstantData>.Get("FRIEND_POINT_ITEM_ID").intValue)
                        {
                            UserData userData = GameStateManager.UserData.Value;
                            userData.greeting_point += mItemData.cnt;
                        }
                    }
                }

                if (msg.MyData != null)
                {
                    GameStateManager.SetInboxNum(msg.MyData.user_box_cnt);
                    GameStateManager.SetInvitedNum(msg.MyData.friend_invited_count);
                }

                // The scene gets the stored item and MyData, which may be null.
                mInBoxScene.receivedInBox(mItemData, msg.MyData);

                return true;
            }
            else if (msg.IsRaisedLevel)
            {
                var isReceiveCanGift = false;
                var isReceiveCanTrade = false;

                var levelToView = 0;
                var levelViewed = 0;

                // レベルが上がるアイテムを所持している時は情報を更新する
                var ownedFootballerData = msg.OwnedFootballer;
                if (ownedFootballerData != null && msg.TeamData != null)
                {
                    levelToView = ownedFootballerData.level;
                    // Looks for the first cached footballer of type Pc with the same
                    // footballer_id, records its old level, copies the new parameters into it in
                    // place, and stops.
                    var iterator = GameStateManager.OwnedFootballerData.Value.Values.GetEnumerator();
                    while (iterator.MoveNext())
                    {
                        //　前のデータを更新前と比較
                        var ownedFootballer = iterator.Current;

                        if (ownedFootballer.footballer_type == OwnedFootballerType.Pc)
                            if (ownedFootballer.footballer_id == ownedFootballerData.footballer_id)
                            {
                                //　前のデータをサーバーとの通信前と比較
                                var pcFootballerData = ManagerBase<PcFootballerDataManager, PcFootballerData>.
                                                                Get(ownedFootballer.footballer_id);

                                // Both flags can be set only when can_gift changed to 1 in this
                                // reply and master data exists. For example, cached can_gift 0,
                                // reply can_gift 1, master can_gift 2 and trade_rate 0 give gift
                                // true and trade false.
                                if (pcFootballerData != null &&
                                    ownedFootballer.can_gift != ownedFootballerData.can_gift &&
                                    ownedFootballerData.can_gift == 1)
                                {
                                    if (pcFootballerData.can_gift > 0)
                                    {
                                        isReceiveCanGift = true;
                                    }
                                    if (pcFootballerData.trade_rate > 0)
                                    {
                                        isReceiveCanTrade = true;
                                    }
                                }

                                // If no cached footballer matches, levelViewed stays 0 while
                                // levelToView still comes from the reply.
                                levelViewed = ownedFootballer.level;
								ownedFootballer.ParamCopyFrom(ownedFootballerData);
                                break;
                            }
                    }

                    ownedFootballerData.SetupMyTeam();

                    msg.TeamData.ParamToWork(false);
                    GameStateManager.TeamData.UpdateData(msg.TeamData);
                }


                if (msg.MyData != null)
                {
                    GameStateManager.SetInboxNum(msg.MyData.user_box_cnt);
                    GameStateManager.SetInvitedNum(msg.MyData.friend_invited_count);
                }

                mInBoxScene.receivedFootBallerLevelUp(mItemData, levelViewed, levelToView, msg.MyData, isReceiveCanGift, isReceiveCanTrade);

                return true;
            }
            else if (msg.IsRequestPlayerSale)
            {
                // For the sale request and time over cases, the raw reply goes to the scene, and
                // no state is updated here.
                mInBoxScene.requestPlayerSale(mItemData, msg);
                return true;
            }
            else if (msg.IsTimeOver)
            {
                mInBoxScene.requestReceiveLimitOver(msg);
                return true;
            }
            else
            {
                mInBoxScene.isPushButton = false;
            }
        }

        return false;
    }

    public void sendSellUserBoxItem(MessageGetUserBoxItems.InBoxItemData itemData, OnMessageCompletedCallback callback)
    {
        mMessageOnCompletedCallback = callback;
        new MessageSellUserBoxItem(callbackSellUserBoxItem, itemData.id).Send();
    }

    bool callbackSellUserBoxItem(Message message)
    {
        if (message.Command == Command.SellUserBoxItem)
        {
            var msg = (MessageSellUserBoxItem)message;
            if (message.IsSuccess)
            {
                // The callback runs before the inbox and invite counts are updated from MyData.
                mMessageOnCompletedCallback(msg.InBoxClubMoney);

                if (msg.MyData != null)
                {
                	GameStateManager.SetInboxNum(msg.MyData.user_box_cnt);
                	GameStateManager.SetInvitedNum(msg.MyData.friend_invited_count);
                }
                return true;
            }
        }
        return false;
    }
}
