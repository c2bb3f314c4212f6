/*
 * TradeInboxPlayerSendParameter turns a list of TradeInboxPlayerData into a private list of
 * TradeInboxPlayerSendData entries that keep only each user_box_id. Both send types carry the
 * JsonSerializable attribute, while TradeInboxPlayerData does not.
 */
using System;
using System.Collections.Generic;
using Network;

public class TradeInboxPlayerData
{
	public int						user_box_id;

	public string					name;

	public OwnedFootballerType		footballer_type;

	public int						footballer_id;
}

[JsonSerializable()]
[System.Serializable()]
public  class TradeInboxPlayerSendData
{
	public int	user_box_id;
};

[JsonSerializable()]
[System.Serializable()]
public  class TradeInboxPlayerSendParameter
{
	public TradeInboxPlayerSendParameter( List<TradeInboxPlayerData> inboxPlayerDatas )
	{
		// Null or empty input returns early, so user_box_trade_footballer_list stays null rather
		// than becoming an empty list.
		if(inboxPlayerDatas == null || inboxPlayerDatas.Count == 0)
		{
			return;
		}
		user_box_trade_footballer_list		= new List<TradeInboxPlayerSendData>();
		foreach(TradeInboxPlayerData d in inboxPlayerDatas)
		{
			TradeInboxPlayerSendData v 		= new TradeInboxPlayerSendData();
			v.user_box_id					= d.user_box_id;
			user_box_trade_footballer_list.Add( v );
		}
	}

	private List<TradeInboxPlayerSendData>	user_box_trade_footballer_list;
};
