/*
 * Decides whether an inbox entry may be deleted. Two game constants can turn off deleting
 * footballers or items outright. After that, each rule row in AllData is checked, and any match
 * forbids deletion. A null entry, or an entry that matches no rule, is deletable.
 */
using UnityEngine;
using System;
using DataBase;
using isddb;

public class InboxNotDeleteItemDataManager : ManagerBase<InboxNotDeleteItemDataManager, InboxNotDeleteItemData>
{
	public InboxNotDeleteItemDataManager() : base("master_inbox_not_delete_items") {
	}
	/////////////////////////////////////////////////////////
	/// @brief 指定したアイテムがい削除可能かチェック
	/// @param item 受信アイテム
	/// @return 削除できる場合はtrue
	/////////////////////////////////////////////////////////
   	public static Boolean IsDeleteItem(Network.MessageGetUserBoxItems.InBoxItemData item)
   	{
	   if(item != null)
	   {
		   // A constant value of 0 blocks the whole kind. Any other value leaves the decision to
		   // the rules below.
		   if(GameConstantDataManager.Get("ENABLE_INBOX_DELETE_FOOTBALLER").intValue == 0 )
		   {
				if(item.target_type == Network.MessageSellItem.ItemType.PC_FOOTBALLER) return false;
				if(item.target_type == Network.MessageSellItem.ItemType.PC_FOOTBALLER) return false;
		   }

		   if(GameConstantDataManager.Get("ENABLE_INBOX_DELETE_ITEM").intValue == 0 )
		   {
				if(item.target_type == Network.MessageSellItem.ItemType.ITEM) return false;
		   }

		   foreach(InboxNotDeleteItemData data in AllData)
		   {
			   switch(data.type)
			   {
				   case InboxNotDeleteItemData.Type.Reason:
				   // Reason rules apply to every target type.
				   if((int)item.reason_id == data.target_id) return false;
				   break;

				   case InboxNotDeleteItemData.Type.Item_Category:
				   if(item.target_type == Network.MessageSellItem.ItemType.ITEM)
				   {
					   // Category rules apply only to items and use the item's category_id from
					   // ItemDataManager. An unknown item id matches no category.
					   ItemData itemdata = ItemDataManager.Get(item.target_id);
					   if(itemdata != null && (int)itemdata.category_id == data.target_id) return false;
					}
				   break;

				   case InboxNotDeleteItemData.Type.Item:
				   if(item.target_type == Network.MessageSellItem.ItemType.ITEM && item.target_id == data.target_id) return false;
				   break;

				   case InboxNotDeleteItemData.Type.PC_Footballer:
				   if(item.target_type == Network.MessageSellItem.ItemType.PC_FOOTBALLER && item.target_id == data.target_id) return false;
				   break;
			   }
		   }
	   }
	   
	   return (true);
  	}
}
