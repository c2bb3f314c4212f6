/*
 * Connects a scroll list's item generator to an InboxPlayerSelector manager. initialize hooks the
 * generator's selection callback, and each later selection or info-button press is sent on to the
 * manager. SetManager must be called before paging or selection, because getUserBoxItems and
 * OnSelectedListItem use manager without a null check. The Set… forwarding methods look up the
 * generator again on every call and do nothing when the scroll list has no such component.
 */
using System.Collections.Generic;

public class InboxPlayerSelectorListPanel : InBoxListPanel {

	private InboxPlayerSelector manager;

	public override void initialize(InBoxScene inBoxScene, int count) {
		mItemCountPerRequest = count;
		// When the scroll list has no generator component, the lookup yields null and no callback
		// is registered, so selections never reach the manager.
		mInBoxListGenerator = (InboxPlayerSelectorListGenerator)mInBoxScrollList.GetComponent (typeof(InboxPlayerSelectorListGenerator));
		
		if(mInBoxListGenerator != null) {
			InboxPlayerSelectorListGenerator	trade_rate = (InboxPlayerSelectorListGenerator)mInBoxListGenerator;
			trade_rate.SetCallback(new InboxPlayerSelectorListGenerator.Callback(OnSelectedListItem));
		}
	}
	
	public void SetManager(InboxPlayerSelector _manager)
	{
		manager = _manager;
	}

	private InboxPlayerSelectorListGenerator GetListGeneratorInstance()
	{
		InboxPlayerSelectorListGenerator   instance = (InboxPlayerSelectorListGenerator)mInBoxScrollList.GetComponent (typeof(InboxPlayerSelectorListGenerator));
		return instance;
	}

	public void SetEnableInformationButton(bool flag)
	{
		InboxPlayerSelectorListGenerator instance = GetListGeneratorInstance ();
		if (instance == null)
			return;

		instance.SetEnableInformationButton(flag);
	}
	
	public void SetSelectTradePlayer(bool flag)
	{
		InboxPlayerSelectorListGenerator instance = GetListGeneratorInstance ();
		if (instance == null)
			return;

		instance.SetSelectTradePlayer(flag);
	}	
	
	public void SetUngiftableReasonIdList(List<long> reasonIdList)
	{
		InboxPlayerSelectorListGenerator instance = GetListGeneratorInstance ();
		if (instance == null)
			return;

		instance.SetUngiftableReasonIdList(reasonIdList);
	}

	public override void getUserBoxItems()
	{
		// Pages count from 1. With 20 items per request, page 3 asks the manager for items
		// starting at offset (3-1)*20 = 40.
		StartCoroutine(manager.syncNextInBoxItemList ((now_page-1) * mItemCountPerRequest));
	}
	
	public void OnSelectedListItem(Network.MessageGetUserBoxItems.InBoxItemData itemData, bool isPressInfoButton, TradePlayerListPanel.CHECK_TYPE type, bool isUngiftable) {
		if(isPressInfoButton == true) {
			manager.ShowPlayerInformation(itemData, isUngiftable);
		} else {
			manager.UpdatePlayerCheckStatus(itemData, type);
		}
	}

}
