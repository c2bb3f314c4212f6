/*
 * Builds the player tab of the present screen. activate keeps each owned footballer whose card
 * fields all equal one of the offered card keys. It groups the matches by position in FW, MF, DF,
 * GK order, sorts each group from highest rarity down, and hands the result to the list generator.
 * The cover flow is rebuilt from the same keys, and itemGenerator appends each key to mPlayerList
 * in cover flow order, so a cover flow index picks the matching card. deleteItem lowers a key's
 * count and, at zero, drops it from the dictionary, the cover flow and the player list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using DataBase;
using Network;

public class ItemTabPanelPlayer : ItemTabPanel
{
	public UIScrollList playerList;
	
	/// <summary>
	/// Cards in cover flow order, filled by itemGenerator and cleared before every rebuild so a
	/// cover flow index stays aligned with it.
	/// </summary>
	private List<CommonFootballerData> mPlayerList;
	/// <summary>
	/// Owned footballers shown in the scroll list, in display order; rebuilt by activate and
	/// trimmed by deleteItem.
	/// </summary>
	private List<OwnedFootballerData> presentDataList = new List<OwnedFootballerData>();


	/// <summary>
	/// Sorts in place by rarity_id, highest first. Each pass walks from the end down to i and swaps
	/// neighbours when the earlier one has the lower rarity, so the highest remaining rarity ends
	/// at position i. Equal rarities never swap and keep their order. Example with rarities
	/// [1,3,2]: pass 0 swaps 1 and 3 giving [3,1,2], and pass 1 swaps 1 and 2 giving [3,2,1].
	/// </summary>
	private void BubSort( List<OwnedFootballerData> _list )
	{
		int i;
		int j;
		int n = _list.Count;
		
		for (i = 0; i < n - 1; ++i)
		{
			for (j = n - 1; j > i; --j)
			{
				if (_list[ j - 1 ].commonData.rarity_id < _list[ j ].commonData.rarity_id)
				{
					OwnedFootballerData tmp = _list[ j ];
					_list[ j ] = _list[ j - 1 ];
					_list[ j - 1 ] = tmp;
				}
			}
		}
	}

	
    public override void activate(Dictionary<DataBasis, int> itemList)
    {
		mUseCoverFlow = false;
		
	    // Without a panel manager nothing is rebuilt, and both lists keep whatever they held
	    // before.
	    if (mPanelManager == null)
	        return;

        mPlayerList = new List<CommonFootballerData>();
        
	    base.activate(itemList);

		List<OwnedFootballerData> ownedfootballers = new List<OwnedFootballerData>( GameStateManager.OwnedFootballerData.Value.Values );
		
		presentDataList.Clear();
		
		int i=0;
		
		//候補を作る
		List<DataBasis> list = new List<DataBasis>(itemList.Keys);
		
		for(i=0;i<ownedfootballers.Count;i++)
		{
			for(int j=0;j<list.Count;j++)
			{
				// Every key must be a CommonFootballerData; any other DataBasis key makes this
				// cast throw.
				CommonFootballerData data = (CommonFootballerData)list[j];
				
				// Matches by comparing card fields one by one, not by identity, so a footballer
				// that equals two keys is added twice.
				if(data.rarity_id == ownedfootballers[i].commonData.rarity_id &&
				   data.position_id == ownedfootballers[i].commonData.position_id &&
				   data.nationality_id == ownedfootballers[i].commonData.nationality_id &&
				   data.name.Equals(ownedfootballers[i].commonData.name) &&
				   data.kick == ownedfootballers[i].commonData.kick &&
				   data.heading == ownedfootballers[i].commonData.heading &&
				   data.speed == ownedfootballers[i].commonData.speed &&
				   data.toughness == ownedfootballers[i].commonData.toughness &&
				   data.finish == ownedfootballers[i].commonData.finish &&
				   data.assist == ownedfootballers[i].commonData.assist &&
				   data.control == ownedfootballers[i].commonData.control &&
				   data.defense == ownedfootballers[i].commonData.defense &&
				   data.strategy == ownedfootballers[i].commonData.strategy &&
				   data.stamina == ownedfootballers[i].commonData.stamina &&
				   data.jump == ownedfootballers[i].commonData.jump &&
				   data.saving == ownedfootballers[i].commonData.saving &&
				   data.skill_id1 == ownedfootballers[i].commonData.skill_id1 &&
				   data.skill_id2 == ownedfootballers[i].commonData.skill_id2 &&
				   data.skill_id3 == ownedfootballers[i].commonData.skill_id3
				  )
				{
					presentDataList.Add(ownedfootballers[i]);
				}
			}
		}

        // Decided from the matches before the position split, so it stays false even if every
        // match has a position outside the four groups.
        mNothingVisible = false;
		if (presentDataList.Count == (int)0) 
        {
            mNothingVisible = true;
        }
		
		//プレイヤー並び替え
		List<OwnedFootballerData> FW = new List<OwnedFootballerData>();
		List<OwnedFootballerData> MF = new List<OwnedFootballerData>();
		List<OwnedFootballerData> DF = new List<OwnedFootballerData>();
		List<OwnedFootballerData> GK = new List<OwnedFootballerData>();
		
		OwnedFootballerData temp = null;
		
		//ポジションで振り分け
		for(i=0;i<presentDataList.Count;i++)
		{
			temp = presentDataList[i];
			
			// A footballer whose position is none of these four is in no group and is lost when
			// the list is refilled below.
			if(temp.commonData.position_id == FootballerPositionType.FW)
			{
				FW.Add(temp);
			}
			else
			if(temp.commonData.position_id == FootballerPositionType.MF)
			{
				MF.Add(temp);
			}
			else
			if(temp.commonData.position_id == FootballerPositionType.DF)
			{
				DF.Add(temp);
			}
			else
			if(temp.commonData.position_id == FootballerPositionType.GK)
			{
				GK.Add(temp);
			}
		}
		
		// Refilled in a fixed order: all FW, then MF, DF and GK, each group already sorted by
		// rarity.
		presentDataList.Clear();
		
		//レアリティ順で並び替えて、リストに加える
		if(FW.Count > 0)
		{
			BubSort(FW);
			for(i=0;i<FW.Count;i++)
			{
				presentDataList.Add(FW[i]);
			}
		}
		
		if(MF.Count > 0)
		{
			BubSort(MF);
			for(i=0;i<MF.Count;i++)
			{
				presentDataList.Add(MF[i]);
			}
		}
		
		if(DF.Count > 0)
		{
			BubSort(DF);
			for(i=0;i<DF.Count;i++)
			{
				presentDataList.Add(DF[i]);
			}
		}
		
		if(GK.Count > 0)
		{
			BubSort(GK);
			for(i=0;i<GK.Count;i++)
			{
				presentDataList.Add(GK[i]);
			}
		}
		
		//リストの設定
		PresentPlayerListGenerator generator = playerList.GetComponent<PresentPlayerListGenerator>();
		if( generator != null )
		{
			generator.ClearALL();
			// Taps on a list row come back through CallbackSelectButton.
			generator.SetList( presentDataList.ToArray(), CallbackSelectButton );
		}
		
		//カバーフローの設定
        createCoverFlow(itemList, 0);
        // Hidden here whatever mNothingVisible says.
        mNothing.SetVisible(false);
    }

	/// <summary>
	/// The key must already be in mItemList, or the lookup throws. When the count reaches zero the
	/// card leaves the dictionary and the cover flow is rebuilt one place back. For example,
	/// SelectIndex 3 becomes 2, and 0 stays 0 after the clamp. Then the first list entry holding
	/// this card is removed.
	/// </summary>
	public override void deleteItem(DataBasis itemData, int deleteCount)
	{
		CommonFootballerData data = (CommonFootballerData)itemData;
		int itemCount = mItemList[data];
		itemCount -= deleteCount;
		
		if (itemCount > 0) 
		{
			mItemList[data] = itemCount;
        }
        else
        {
			mItemList.Remove(data);

			if (mCoverFlow != null)
			{
				int nextIndex = mCoverFlow.SelectIndex - 1;
				
				if( nextIndex < 0 )
				{
					nextIndex = 0;
				}
				
				createCoverFlow(mItemList, nextIndex);
			}
			
			for( int i=0;i<presentDataList.Count;i++ )
			{
				// Compared with ==, so the entry's commonData must be the same card as the deleted
				// key.
				if ( (presentDataList[i].commonData) == (data) )
				{
					//リストの設定
					PresentPlayerListGenerator generator = playerList.GetComponent<PresentPlayerListGenerator>();
					// Without a generator the entry stays in presentDataList and mNothingVisible
					// is not updated.
					if( generator != null )
					{
						generator.RemoveItem( presentDataList[i] );
						presentDataList.Remove(presentDataList[i]);
						mNothingVisible = ( presentDataList.Count == (int)0 );
					}
					
					break;
				}
			}
        }
	}


	//面クリックによるもの
	public void onSelectedItem()
    {
        int index = onCoverFlowSelectedItem();

        CommonFootballerData data = mPlayerList[index];

        this.mItemTabPanelChildActivator.activate(this, data, mItemList[data]);
    }
	
    private void createCoverFlow(Dictionary<DataBasis, int> itemList, int selectIndex)
    {
        // Emptied first because itemGenerator appends one card for every cover flow item it
        // generates.
        mPlayerList.Clear();
		createCoverFlow( itemList, itemGenerator, selectIndex );
    }
		
	/// <summary>
	/// Only the name is shown for players; desc is null and count is 0.
	/// </summary>
	protected override void getNameAndDesc(int coverFlowItemId, out string name, out string desc, out int count)
	{
		CommonFootballerData itemData = mPlayerList[coverFlowItemId];

        name = itemData.name;
        desc = null;
        count = 0;
    }
	
    protected override ItemCategoryId getCategory()
    {
		return ItemCategoryId.NONE;
    }
	
	//プレイヤーを贈る
    public void CallbackSelectButton( int _index, OwnedFootballerData _data, int _result )
    {
	    CommonFootballerData data = _data.commonData;
	    
    	this.mItemTabPanelChildActivator.activate(this, data, mItemList[data]);
    }

    /// <summary>
    /// Opens the child panel for an inbox footballer with count 1. The inbox entry's box id, name
    /// and target type travel with it, so the send uses the box entry.
    /// </summary>
    public void ShowInboxPlayerDetail(MessageGetUserBoxItems.InBoxItemData itemData, CommonFootballerData footballerData)
    {
        PresentInboxPlayerData inboxData = new PresentInboxPlayerData();
        inboxData.target_type = itemData.target_type;
        inboxData.user_box_id = itemData.id;
        inboxData.name = itemData.name;
        this.mItemTabPanelChildActivator.activate(this, footballerData, 1, false, inboxData);
    }

    /// <summary>
    /// Needs the parent GameObject to carry a PresentScene; if it has none, nothing happens.
    /// </summary>
    public void ReturnInboxPlayerSelector()
    {
        GameObject present = transform.parent.gameObject;

        PresentScene presentScene = present.GetComponent<PresentScene>();
        if (presentScene != null)
        {
            presentScene.ReturnInboxPlayerSelector();
        }
    }
	
	
    /// <summary>
    /// Called by the base cover flow for each key. The id is read from PcFootballerData, and any
    /// other type is cast to BarcodeFootballerData, which throws for a third type. Appending here
    /// keeps mPlayerList in cover flow order.
    /// </summary>
    private void itemGenerator(DataBasis itemData, out string iconPath, out string name, out int id)
    {
		CommonFootballerData footballerData = (CommonFootballerData)itemData;

        if (footballerData.GetType() == typeof(PcFootballerData))
        {
            id = ((PcFootballerData)footballerData).id;
        }
        else
        {
            id = ((BarcodeFootballerData)footballerData).id;
        }
        name = footballerData.name;
		iconPath = PlayerPositionIcon.GetIconPath((int)footballerData.position_id, true);
		mPlayerList.Add(footballerData);
    }
}
