/*
 * Sends a purchase receipt and user id to the PurchaseMoney command and reads back the resulting
 * money and user id. The constructor stores the parameter and installs the retry handler,
 * SendContent serializes the parameter, and CallbackNetworkContent parses the reply. An
 * ALREADY_PURCHASED status is handled as a success, so the balance is still read for a repeated
 * receipt.
 */
using System.Collections.Generic;

public class MessagePurchaseShopBFBPointState : Network.Message
{
	[JsonSerializable]
	public struct SendParameter
	{
		public int user_id;
		public string receipt;
	}

	public MessagePurchaseShopBFBPointState.SendParameter Parameter { get; private set; }
	public int Money { get; private set; }
	public int UserID { get; private set; }

	public MessagePurchaseShopBFBPointState(
		Network.Message.Callback callback
		, MessagePurchaseShopBFBPointState.SendParameter parameter)
		: base(
				Network.Command.PurchaseMoney
				, callback)
	{
		this.Parameter = parameter;
		this.OnErrorDialog = OnCallbackErrorDialog;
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
		switch (statusCode)
		{
		case Network.StatusCode.ALREADY_PURCHASED:
			success = true;
			this.IsSuccess = success;
			break;
		}

		if (success == false)
		{
			return false;
		}

		// Money and UserID are set only after both keys parse. If either key is missing, the
		// method returns false and the earlier values stay.
		int money = 0;
		if (JsonUtility.GetData(data, "money", out money) == false)
		{
			return false;
		}

		int userID = 0;
		if (JsonUtility.GetData(data, "user_id", out userID) == false)
		{
			return false;
		}

		this.Money = money;
		this.UserID = userID;

		return true;
	}

	bool OnCallbackErrorDialog(
		Network.Message message
		, Network.ErrorType error
		, Network.StatusCode status)
	{
		bool ret = false;

		// Resends the same message and returns true only on a connection error or a request
		// timeout. Any other error returns false without resending.
		ret |= error == Network.ErrorType.Connect;
		ret |= status == Network.StatusCode.REQUEST_TIMEOUT;

		if (ret)
		{
			message.Send();
			return true;
		}

		return false;
	}
}
