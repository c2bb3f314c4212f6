/*
 * Asks the server to start a friendship with another user through ProposeFriendships, and reports
 * why a proposal was refused. CallbackNetworkContent turns the status code into one boolean per
 * refusal reason, then reads the user data on success.
 */
using System.Collections.Generic;

namespace Network
{
	public class MessageProposeFriendships : Message
	{
		/// <summary>
		/// Id of the user the proposal targets, sent as user_id.
		/// </summary>
		public int UserId { get; private set; }
		public bool IsAlreadyFriend { get; private set; }
		public bool IsNotFriend { get; private set; }
		public bool IsAlreadyInviting { get; private set; }
		public bool IsAlreadyInvited { get; private set; }
		public bool IsTargetReachedMaxNumFriend { get; private set; }
		public bool IsInviterReachedMaxNumFriend { get; private set; }
		public bool IsInvalidFriendState { get; private set; }
		public bool IsSelfUser { get; private set; }
		public UserData MyData { get; private set; }

		public MessageProposeFriendships(Message.Callback _callback, int _userid) : base(Command.ProposeFriendships, _callback)
		{
			UserId = _userid;
		}

		protected override bool SendContent(ref string _url, ref System.Collections.IDictionary _data)
		{
			_url = Message.GetUrlWithBaseParam(this.Command);
			_data = new Dictionary<string, object>();
			_data.Add("user_id", UserId);

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			// Every flag is recomputed from the status on each reply, before the success check. At
			// most one flag is true, and all are false on a plain success.
			IsAlreadyFriend = statusCode == StatusCode.ALREADY_FRIEND;
			IsNotFriend = statusCode == StatusCode.NOT_FRIEND;
			IsAlreadyInviting = statusCode == StatusCode.ALREADY_INVITING;
			IsAlreadyInvited = statusCode == StatusCode.ALREADY_INVITED;
			IsTargetReachedMaxNumFriend = statusCode == StatusCode.TARGET_REACHED_MAX_NUM_FRIEND;
			IsInviterReachedMaxNumFriend = statusCode == StatusCode.INVITER_REACHED_MAX_NUM_FRIEND;
			IsInvalidFriendState = statusCode == StatusCode.INVALID_FRIEND_STATE;
			IsSelfUser = statusCode == StatusCode.SELF_FRIENDSHIP;

			if (success == false)
			{
				return false;
			}

			// Outside test mode, a reply without a user entry fails the call. In test mode, MyData
			// stays unset.
			if (NetworkTest.IsTest == false)
			{
				UserData userData;
				if (JsonHelper.FromJson(data, out userData, "user") == false)
				{
					return false;
				}
				this.MyData = userData;
			}

			return true;
		}
	}
}
