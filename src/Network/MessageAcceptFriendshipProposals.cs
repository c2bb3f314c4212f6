/*
 * Sends the target user's id as user_id to the AcceptFriendshipProposals command and, on success,
 * reads the player record from the reply's user field, while each known rejection reason is
 * exposed as its own flag.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

namespace Network
{
	/// <summary>
	/// 友達の承認
	/// 相手が自分の「招待中の」ID(純粋には、 ユーザの「招待中一覧」に自分のユーザIDがあること)
	/// </summary>
	public class MessageAcceptFriendshipProposals : Message
	{
		public int UserId { get; private set; }
		public bool IsAlreadyFriend { get; private set; }
		public bool IsNotFriend { get; private set; }
		public bool IsAlreadyInviting { get; private set; }
		public bool IsAlreadyInvited { get; private set; }
		public bool IsTargetReachedMaxNumFriend { get; private set; }
		public bool IsInviterReachedMaxNumFriend { get; private set; }
		public bool IsInvalidFriendState { get; private set; }
		public UserData MyData { get; private set; }
		
		public MessageAcceptFriendshipProposals( Callback _callback, int _userid ) : base( Command.AcceptFriendshipProposals, _callback )
		{
			this.UserId = _userid;
		}
		
		protected override bool SendContent( ref string _url, ref IDictionary _data )
		{
			// Uses the base-parameter URL, which with the helpers in Message is the same string
			// the standard-parameter version produces.
			_url = this.GetUrlWithBaseParam( this.Command );
			
			_data = new Dictionary<string, object>();

			//対象となるユーザのIDです
			_data.Add("user_id", this.UserId );

			return true;
		}
		
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			// Flags are set before the success check so callers can see why a failed request was
			// rejected; each is true only for its own status code.
			this.IsAlreadyFriend = statusCode == StatusCode.ALREADY_FRIEND;
			this.IsNotFriend = statusCode == StatusCode.NOT_FRIEND;
			this.IsAlreadyInviting = statusCode == StatusCode.ALREADY_INVITING;
			this.IsAlreadyInvited = statusCode == StatusCode.ALREADY_INVITED;
			this.IsTargetReachedMaxNumFriend = statusCode == StatusCode.TARGET_REACHED_MAX_NUM_FRIEND;
			this.IsInviterReachedMaxNumFriend = statusCode == StatusCode.INVITER_REACHED_MAX_NUM_FRIEND;
			this.IsInvalidFriendState = statusCode == StatusCode.INVALID_FRIEND_STATE;

			if (success == false )
				return false;

			// In test mode the user field is not read and MyData stays null, yet the request still
			// counts as successful.
			if (!NetworkTest.IsTest)
			{
				UserData userData;
				// A missing or unreadable user field returns false, which Message turns into a
				// failed request.
				if( ! JsonHelper.FromJson( data, out userData , "user" ) )
					return false;
				this.MyData = userData;
			}
			return true;
		}
	}
}
