/*
 * Saves a finished friend match, with opponent type, scores, scorers and experience gains, through
 * SaveFriendMatch. It reads back the user and the owned footballers. An already committed
 * transaction counts as success, and an unknown one sets IsInvalidTransaction.
 */
using System.Collections.Generic;

namespace Network
{
	public class MessageSaveFriendMatch : Message
	{
		[JsonSerializable]
		public struct SendParameter
		{
			public string transaction_id;
			public OpponentType opponent_type;
			public int opponent_id;
			public int user_score;
			public int opponent_score;
			public long? user_scorer_footballer_id;
			public string user_scorer_footballer_name;
			public long? opponent_scorer_footballer_id;
			public string opponent_scorer_footballer_name;
			public OwnedFootballerExperienceData[] experiences;
			public List<long> user_scorer_footballer_list;
			public List<long> opponent_scorer_footballer_list;
		}

		public SendParameter Parameter { get; private set; }

		public bool IsInvalidTransaction { get; private set; }

		public LeagueMatchState State { get; private set; }
		public LeagueMatchHistory History { get; private set; }
		public UserData UserData { get; private set; }
		public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }

		public MessageSaveFriendMatch(Message.Callback callback, MessageSaveFriendMatch.SendParameter parameter) : base(Command.SaveFriendMatch, callback)
		{
			this.Parameter = parameter;
		}

		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url = Message.GetUrlWithStandardParam(this.Command);
			data = JsonHelper.ToJson(Parameter);

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			// Turning TRANSACTION_ALREADY_COMMITTED into success lets a repeated save with the
			// same transaction_id still return the latest user and footballer data.
			switch (statusCode)
			{
			case StatusCode.TRANSACTION_ALREADY_COMMITTED:
				success = true;
				this.IsSuccess = success;
				break;
			}
			// Set before the success check, so a caller can tell an unknown transaction apart from
			// other failures.
			this.IsInvalidTransaction = statusCode == StatusCode.TRANSACTION_NOT_FOUND;

			if (success == false)
			{
				return false;
			}

			// The user must parse before the owned footballers. A missing part fails the call and
			// leaves the later property unchanged.
			UserData userData;
			if (MessageGetUser.GetUserData(data, out userData) == false)
			{
				return false;
			}
			this.UserData = userData;

			Dictionary<long, OwnedFootballerData> dic;
			if (MessageGetUserTeam.GetOwnedFootballerData(data, out dic) == false)
			{
				return false;
			}
			this.OwnedFootballers = dic;

			return true;
		}
	}
}
