/*
 * Sends an Android in-app purchase (signature, order, product, token and related fields) to the
 * PurchaseMoneyAndroid command. It then maps the reply to a Result code plus the returned money
 * and user id. ResultCode starts at Non in the constructor and is set by CallbackNetworkContent;
 * the Error* properties only compare against it. The error handler clears the purchase fields kept
 * in SaveDataManager when verification fails, and resends on connection errors or timeouts.
 */
using System.Collections.Generic;

public class MessagePurchaseShopBFBPointStateAndroid : Network.Message
{
	/// <summary>
	/// Non means no outcome has been recorded, for instance before a reply arrives or when a
	/// successful reply lacked money or user_id.
	/// </summary>
	public enum Result
	{
		Non,
		Success,
		ErrorNetwork,
		ErrorServer,
		ErrorVerification,
		ErrorAlreadyPurchased,
	}

	public struct SendParameter
	{
		public int user_id;
		public string signature;
		public string package_name;
		public string order_id;
		public string product_id;
		public string developer_payload;
		public string purchase_time;
		public string purchase_state;
		public string purchase_token;
	}

	public MessagePurchaseShopBFBPointStateAndroid.SendParameter Parameter { get; private set; }

	public Result ResultCode { get; private set; }

	public int Money { get; private set; }

	public int UserID { get; private set; }

	public bool ErrorNetwork { get { return this.ResultCode == Result.ErrorNetwork; } }

	public bool ErrorServer { get { return this.ResultCode == Result.ErrorServer; } }

	public bool ErrorVerification { get { return this.ResultCode == Result.ErrorVerification; } }

	public bool ErrorAlreadyPurchased { get { return this.ResultCode == Result.ErrorAlreadyPurchased; } }

	public MessagePurchaseShopBFBPointStateAndroid(
		Network.Message.Callback callback
		, MessagePurchaseShopBFBPointStateAndroid.SendParameter parameter)
		: base(
				Network.Command.PurchaseMoneyAndroid
				, callback)
	{
		this.ResultCode = Result.Non;

		this.Parameter = parameter;
		this.OnErrorDialog = OnCallbackErrorDialog;
	}

	protected override bool SendContent(
		ref string url
		, ref System.Collections.IDictionary _data)
	{
		url = Network.Message.GetUrlWithStandardParam(Command);

		// Each field is added under the key of the same name, so the request body matches
		// SendParameter one to one.
		_data = new Dictionary<string, object>();
		_data.Add("user_id", this.Parameter.user_id);
		_data.Add("signature", this.Parameter.signature);
		_data.Add("package_name", this.Parameter.package_name);
		_data.Add("order_id", this.Parameter.order_id);
		_data.Add("product_id", this.Parameter.product_id);
		_data.Add("developer_payload", this.Parameter.developer_payload);
		_data.Add("purchase_time", this.Parameter.purchase_time);
		_data.Add("purchase_state", this.Parameter.purchase_state);
		_data.Add("purchase_token", this.Parameter.purchase_token);

		return true;
	}

	protected override bool CallbackNetworkContent(
		bool success
		, System.Collections.IDictionary data
		, Network.StatusCode statusCode)
	{
		// On failure, status Non is read as a network error, the verification status as
		// ErrorVerification, and any other status as ErrorServer. ALREADY_PURCHASED instead
		// becomes a success with ResultCode ErrorAlreadyPurchased, so the balance below is still
		// parsed.
		if (success == false)
		{
			switch (statusCode)
			{
			case Network.StatusCode.Non:
				this.ResultCode = Result.ErrorNetwork;
				break;
			case Network.StatusCode.ANDROID_VERIFICATION_ERROR:
				this.ResultCode = Result.ErrorVerification;
				break;
			case Network.StatusCode.ALREADY_PURCHASED:
				success = true;
				this.IsSuccess = success;
				this.ResultCode = Result.ErrorAlreadyPurchased;
				break;
			default:
				this.ResultCode = Result.ErrorServer;
				break;
			}
		}

		if (success == false)
		{
			return false;
		}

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

		// A repeated purchase keeps ErrorAlreadyPurchased; only a fresh success becomes Success.
		// If money or user_id was missing above, the method returned early and ResultCode keeps
		// its earlier value, for example Non after a successful status.
		if (this.ErrorAlreadyPurchased == false)
		{
			this.ResultCode = Result.Success;
		}

		return true;
	}

	bool OnCallbackErrorDialog(
		Network.Message message
		, Network.ErrorType error
		, Network.StatusCode status)
	{
		// After a verification error, purchase_user_id and the saved shop_* purchase fields are
		// wiped and saved. The retry check below still runs afterwards.
		switch (status)
		{
		case Network.StatusCode.ANDROID_VERIFICATION_ERROR:
			SaveDataManager.Data.purchase_user_id = 0;
			SaveDataManager.Data.shop_signature = null;
			SaveDataManager.Data.shop_package_name = null;
			SaveDataManager.Data.shop_order_id = null;
			SaveDataManager.Data.shop_product_id = null;
			SaveDataManager.Data.shop_developer_payload = null;
			SaveDataManager.Data.shop_purchase_time = null;
			SaveDataManager.Data.shop_purchase_state = null;
			SaveDataManager.Data.shop_purchase_token = null;
			SaveDataManager.Save();
			break;
		}

		bool ret = false;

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
