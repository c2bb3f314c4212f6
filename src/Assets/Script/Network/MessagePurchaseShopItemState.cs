/*
 * Buys a shop item with a count and payment method through the PurchaseShopItem command, and reads
 * back the updated money, game point and invitation point. SendContent serializes the parameter
 * and CallbackNetworkContent parses the reply.
 */
using System.Collections.Generic;

public class MessagePurchaseShopItemState : Network.Message
{
	[JsonSerializable]
	public struct SendParameter
	{
		public int user_id;
		public int shop_item_id;
		public int count;
		public int payment_method;
	}

	public MessagePurchaseShopItemState.SendParameter Parameter { get; private set; }
	public int Money { get; private set; }
	public long GamePoint { get; private set; }
	public int InvitePoint { get; private set; }

	public MessagePurchaseShopItemState(
		Network.Message.Callback callback
		, MessagePurchaseShopItemState.SendParameter parameter)
		: base(
				Network.Command.PurchaseShopItem
				, callback)
	{
		this.Parameter = parameter;
	}

	protected override bool SendContent(
		ref string url
		, ref System.Collections.IDictionary data)
	{
		url = Network.Message.GetUrlWithStandardParam(Command);
		data = JsonHelper.ToJson(this.Parameter);

		return true;
	}

	protected override bool CallbackNetworkContent(
		bool success
		, System.Collections.IDictionary data
		, Network.StatusCode statusCode)
	{
		if (success == false)
		{
			return false;
		}

		int money = 0;
		long gamePoint = 0;
		int invitePoint = 0;
		// All three keys must be present. The properties are assigned only after the last key
		// parses, so a partial reply changes none of them. game_point is read as a long; the other
		// two are read as int.
		if (JsonUtility.GetData(data, "money", out money) == false)
		{
			return false;
		}

		if (JsonUtility.GetData(data, "game_point", out gamePoint) == false)
		{
			return false;
		}

		if (JsonUtility.GetData(data, "invitation_point", out invitePoint) == false)
		{
			return false;
		}

		this.Money = money;
		this.GamePoint = gamePoint;
		this.InvitePoint = invitePoint;

		return true;
	}
}
