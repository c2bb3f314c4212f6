/*
 * Extends the inbox list generator for the footballer picker. It binds each row to an
 * InboxPlayerSelectorListItem and holds the flags and ungiftable reason ids that rows read. Row
 * events go into one Callback, where isPressInfoButton tells an information press apart from a
 * check change. Without a registered callback, both kinds of event are dropped.
 */
using UnityEngine;
using System.Collections.Generic;

public class InboxPlayerSelectorListGenerator : InBoxListGenerator
{
    public delegate void Callback(Network.MessageGetUserBoxItems.InBoxItemData itemData, bool isPressInfoButton, TradePlayerListPanel.CHECK_TYPE type, bool isUngiftable);

    private List<long> mUngiftableReasonIdList;
    private Callback callback;
    private bool infoButtonEnableFlag = true;
    private bool selectTradePlayerFlag = false;

    public void SetCallback(Callback _callback)
    {
        this.callback = _callback;
    }

    public void SetUngiftableReasonIdList(List<long> reasonIdList)
    {
        this.mUngiftableReasonIdList = reasonIdList;
    }

    /// <summary>
    /// Without a reason list nothing counts as ungiftable. Otherwise the record's reason_id, cast
    /// to int, is compared against each listed id.
    /// </summary>
    public bool IsUngiftableReasonId(Network.MessageGetUserBoxItems.InBoxItemData itemData)
    {
        if (mUngiftableReasonIdList == null) {
            return false;
        }

        foreach (long reason_id in mUngiftableReasonIdList) {
            if (reason_id == (int)itemData.reason_id) {
                return true;
            }
        }

        return false;
    }

    public void SetEnableInformationButton(bool flag)
    {
        infoButtonEnableFlag = flag;
    }

    public bool IsEnableInformationButton()
    {
        return infoButtonEnableFlag;
    }

    public void SetSelectTradePlayer(bool flag)
    {
        selectTradePlayerFlag = flag;
    }

    public bool IsSelectTradePlayer()
    {
        return selectTradePlayerFlag;
    }

    // override ListGenerator
    protected override void SetListItem(ref IUIListObject item)
    {
        UIListItem listItem = item as UIListItem;
        InboxPlayerSelectorListItem InBoxListItem = ((GameObject)listItem.gameObject).GetComponent<InboxPlayerSelectorListItem>();
        // Row Index selects the record from the inherited data list.
        InBoxListItem.setView(mInBoxItemDataList[item.Index], this);
    }

    public void PressedInformationButton(Network.MessageGetUserBoxItems.InBoxItemData itemData, bool isUngiftable)
    {
        // コールバック通知
        if (callback == null) {
            return;
        }
        // An information press sends CHECK_TYPE.NON along with the row's isUngiftable value. A
        // check change instead passes its new type and always false for isUngiftable.
        callback(itemData, true, TradePlayerListPanel.CHECK_TYPE.NON, isUngiftable);
    }

    public void ChangedCheckStatus(Network.MessageGetUserBoxItems.InBoxItemData itemData, TradePlayerListPanel.CHECK_TYPE type)
    {
        // コールバック通知
        if (callback == null) {
            return;
        }
        callback(itemData, false, type, false);
    }
}
