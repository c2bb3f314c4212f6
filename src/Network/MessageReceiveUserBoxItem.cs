/*
 * Claims an item from the user's box by id through ReceiveUserBoxItem, and reads back the updated
 * team, owned footballer, barcode footballer and user. SendContent clears earlier results.
 * CallbackNetworkContent maps refusal statuses to flags before parsing.
 */
using System.Collections.Generic;

namespace Network
{
	public class MessageReceiveUserBoxItem : Message
	{
		public int ReceivedId { get; private set; }
		public TeamData TeamData { get; private set; }
		public OwnedFootballerData OwnedFootballer { get; private set; }
		public BarcodeFootballerData BarcodeFootballer { get; private set; }
		public bool IsRequestPlayerSale { get; private set; }
		public bool IsFootballerLevelMax { get; private set; }
		public bool IsSamePlayerExist { get; private set; }
		public bool IsRaisedLevel { get; private set; }
		public bool IsTimeOver { get; private set; }
		public UserData MyData { get; private set; }

		public MessageReceiveUserBoxItem(
			Message.Callback callback
			, int receivedId) : base(Command.ReceiveUserBoxItem, callback)
		{
			this.ReceivedId = receivedId;
		}

		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url = Message.GetUrlWithStandardParam(this.Command);
			data = new Dictionary<string, object>();
			data.Add("id", this.ReceivedId);

			this.TeamData = null;
			this.OwnedFootballer = null;
			this.BarcodeFootballer = null;
			this.IsRequestPlayerSale = false;
			this.IsFootballerLevelMax = false;
			this.IsSamePlayerExist = false;

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			// IsRequestPlayerSale is true for too many footballers, a footballer at max level or a
			// duplicate footballer, so callers can handle all three with one check. IsTimeOver
			// marks an expired receipt.
			this.IsFootballerLevelMax = statusCode == StatusCode.USER_BOX_FOOTBALLER_MAX_LEVEL;
			this.IsSamePlayerExist = statusCode == StatusCode.HAS_SAME_FOOTBALLER;
			this.IsRequestPlayerSale = statusCode == StatusCode.TOO_MANY_USER_FOOTBALLERS;
			this.IsRequestPlayerSale |= this.IsFootballerLevelMax;
			this.IsRequestPlayerSale |= this.IsSamePlayerExist;
			this.IsTimeOver = statusCode == StatusCode.USER_BOX_ITEM_RECEIPT_EXPIRED;
			this.IsRaisedLevel = statusCode == StatusCode.USER_BOX_RAISED_LEVEL;

			// A raised-level status is not treated as a failure. The reply is still parsed, and
			// the method can return true although success is false.
			if (success == false && this.IsRaisedLevel == false)
			{
				return false;
			}

			// The four parts are read in order. The first missing part returns false and leaves
			// the later properties without values from this reply.
			TeamData teamData;
			if (MessageGetUserTeam.GetTeamData(data, out teamData) == false)
			{
				return false;
			}
			this.TeamData = teamData;

			OwnedFootballerData playerData;
			if (JsonHelper.FromJson(data, out playerData, "user_footballer") == false)
			{
				return false;
			}
			this.OwnedFootballer = playerData;

			BarcodeFootballerData footballer;
			if (JsonHelper.FromJson(data, out footballer, "barcode_footballer") == false)
			{
				return false;
			}
			this.BarcodeFootballer = footballer;

			UserData userData;
			if (JsonHelper.FromJson(data, out userData, "user") == false)
			{
				return false;
			}
			this.MyData = userData;

			return true;
		}
	}
}
