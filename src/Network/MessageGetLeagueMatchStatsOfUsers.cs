/*
 * Requests league match stats and histories for several users at once, given as one id, a list of
 * ids, or the users of a friend list. The ids are sent as one comma-separated parameter. The
 * response's "users" object is read per id in the same order, so States[i] and Histories[i] belong
 * to UserIDs[i]. Each user's entry is parsed with the static helpers of
 * MessageGetLeagueMatchStats.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network {
	/// <summary>
	/// 対戦統計情報一覧取得
	/// </summary>
	public class MessageGetLeagueMatchStatsOfUsers : Message {
			
		public MessageGetLeagueMatchStatsOfUsers( Callback callback, int _userID )
			: base( Command.GetLeagueMatchStatsOfUsers, callback ) {

			UserIDs = new List<int>();
			UserIDs.Add(_userID);
		}

		public MessageGetLeagueMatchStatsOfUsers( Callback callback, List<int> _userIDs )
			: base( Command.GetLeagueMatchStatsOfUsers, callback ) {

			UserIDs = _userIDs;
		}

		public MessageGetLeagueMatchStatsOfUsers( Callback callback, List<FriendData> _friends )
			: base( Command.GetLeagueMatchStatsOfUsers, callback ) {

			List<int> userIDs = new List<int>();
			
			foreach( FriendData data in _friends ) {
				userIDs.Add( data.UserData.id );
			}
			
			UserIDs = userIDs;
		}

		/// <summary>
		/// 取得するユーザーIDリスト
		/// </summary>
		/// <value>The opponent user ids.</value>
		public List<int> UserIDs { get; private set; }

		/// <summary>
		/// リーグのステート群リスト
		/// </summary>
		/// <value>The states.</value>
		public List<Dictionary<int,LeagueMatchState>> States { get; private set; }

		/// <summary>
		/// 対戦履歴群リスト
		/// </summary>
		/// <value>The states.</value>
		public List<List<LeagueMatchHistory>> Histories { get; private set; }

		// 送信するデータを構築する。
		override protected bool SendContent( ref string url, ref IDictionary data ) {

			url = this.GetUrlWithStandardParam( Command );
			if( UserIDs != null ) {
				string str = "&user_ids=";
				for( int i = 0; i < UserIDs.Count; i++ ) {
					// Example: ids 12, 34 and 56 give "&user_ids=12,34,56"; an empty list sends
					// "&user_ids=" with no values.
					if( i != 0 ) str += ",";
					str+= UserIDs[i];
				}
				url = url + str;
			}  

			return true;
		}


		override protected bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode ) {
			if( success == false ) {
				return false;
			}
			
			//リーグ情報の取得
			IDictionary users;
			if( Message.GetData( data, "users", out users ) ==  false ) {
				return false;
			} 

			// Both lists are created before the loop, so if one user fails, they keep the entries
			// of the users parsed before it.
			States = new List<Dictionary<int, LeagueMatchState>>();
			Histories = new List<List<LeagueMatchHistory>>();

			for( int i = 0; i < UserIDs.Count; i++ ) {

				IDictionary userData;
				int userID = UserIDs[i];

				// Each user's entry is looked up by the id written as a decimal string; if GetData
				// reports it absent, the whole message fails.
				if( Message.GetData( users, userID.ToString(), out userData ) ==  false ) {
					return false;
				}

				Dictionary<int, LeagueMatchState> tempState;

				if( MessageGetLeagueMatchStats.GetLeagueMatchStates( userData, out tempState ) == false ) {
					return false;
				}

				//対戦履歴の取得
				List<LeagueMatchHistory> tempHistories;
				if( MessageGetLeagueMatchStats.GetHistoryData( userData, out tempHistories ) == false ) {
					return false;
				}

				States.Add( tempState );
				Histories.Add( tempHistories );
			}
			return true;
		}
	}
}
