/*
 * TradeItemSendParameter copies the given TradeItemData references into a private list; null or
 * empty input leaves the list null, and the list shares the same item objects.
 */
using System.Collections.Generic;
using System;


[JsonSerializable()]
[System.Serializable()]
public  class TradeItemData
{
	public int	item_id;
	public int	item_count;
};

[JsonSerializable()]
[System.Serializable()]
public  class TradeItemSendParameter
{
	public TradeItemSendParameter( List<TradeItemData> itemDatas )
	{
		if(itemDatas == null || itemDatas.Count == 0)
		{
			return;
		}
		user_trade_item_list		= new List<TradeItemData>();
		foreach(TradeItemData d in itemDatas)
		{
			user_trade_item_list.Add( d );
		}
	}

	private List<TradeItemData>	user_trade_item_list;
};
