/*
 * Requests the player's league match stats and the list of past league matches. Both parsers are
 * public static, so MessageGetLeagueMatchStatsOfUsers can run them on each user's part of its
 * response. The state table is completed against the league master data. On success it therefore
 * has an entry for every league id the master lists, with defaults for leagues the server did not
 * return.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network {
	/// <summary>
	/// リーグマッチ情報取得
	/// </summary>
	public class MessageGetLeagueMatchStats : Message {
	
		public MessageGetLeagueMatchStats( Callback callback, CallbackErrorDialog callbackErrorDialog = null )
			: base( Command.GetLeagueMatchStats, callback, callbackErrorDialog ) {
			
		}

		/// <summary>
		/// リーグのステート群
		/// </summary>
		/// <value>The states.</value>
		public Dictionary<int,LeagueMatchState>	States { get; private set; }

		/// <summary>
		/// 対戦履歴
		/// </summary>
		/// <value>対戦履歴.</value>
		public List<LeagueMatchHistory> Histories {
			get; 
			private set;
		}
		
		// 送信するデータを構築する。
		override protected bool SendContent( ref string url, ref IDictionary data ) {

			url = this.GetUrlWithStandardParam( Command );
			
			return true;
		}


		override protected bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode ) {
			if( success == false ) {
				return false;
			}
			
			//リーグ情報の取得
			Dictionary<int, LeagueMatchState> temp;
			// States is parsed first and assigned before the history is read, so a history failure
			// leaves States set.
			if( GetLeagueMatchStates( data, out temp) == false ) {
				return false;
			}
			this.States = temp;

			//対戦履歴の取得
			List<LeagueMatchHistory> temp2;
			if( GetHistoryData( data, out temp2 ) == false ) {
				return false;
			}
			this.Histories = temp2;
			
			return true;
		}

		/// <summary>
		/// リーグ情報の取得
		/// </summary>
		/// <param name="data"></param>
		/// <param name="states"></param>
		/// <returns></returns>
		public static bool GetLeagueMatchStates( IDictionary data ,out Dictionary<int, LeagueMatchState> states ) {
			states = null;

			if( NetworkTest.IsTest == false ) {
				//read body data
				List<object> league_match_states;
				// If GetData reports failure for "league_match_stats", the call fails; a null list
				// still goes on to the master fill below.
				if( Message.GetData( data ,"league_match_stats" ,out league_match_states ) == false ) {
					return false;
				}

				Dictionary<int, LeagueMatchState> tempData = new Dictionary<int, LeagueMatchState>();
				if( league_match_states != null ) {
					foreach( object elem in league_match_states ) {
						IDictionary match_state = elem as IDictionary;
						if( match_state == null ) {
							return false;
						}

						LeagueMatchState res;
						if( JsonHelper.FromJson<LeagueMatchState>( match_state, out res ) == false ) {
							return false;
						}

						// A repeated league_id in the response makes Add throw.
						tempData.Add( res.league_id, res );
					}
				}
				//マスターにあってデータベースにないリーグ情報を初期値で置いておく
				foreach( string leagueId in DataBase.ManagerBase<LeagueDataManager, LeagueData>.AllIdnt ) {
					int iLeagueId = int.Parse( leagueId ) ;
					if( tempData.ContainsKey( iLeagueId ) == false ) {
						LeagueMatchState wkState = new LeagueMatchState( iLeagueId );
						tempData.Add( wkState.league_id, wkState );
					}
				}
				states = tempData;
			} else {
				//テスト用情報の場合はマスターにあう情報を作る
				Dictionary<int, LeagueMatchState> tempData = new Dictionary<int, LeagueMatchState>();
				// Test mode builds a default state for every master league, so callers get the
				// same key set as on the real path.
				foreach( string leagueId in DataBase.ManagerBase<LeagueDataManager, LeagueData>.AllIdnt ) {
					int iLeagueId = int.Parse( leagueId ) ;
					LeagueMatchState wkState = new LeagueMatchState( iLeagueId );
					tempData.Add( wkState.league_id, wkState );
				}
				states = tempData;
			}
			
			return true;
		}

		/// <summary>
		/// 対戦履歴データの取得
		/// </summary>
		/// <param name="data"></param>
		/// <param name="histories"></param>
		/// <returns></returns>
		public static bool GetHistoryData( IDictionary data, out List<LeagueMatchHistory> histories  ) {
			histories = null;
			if( NetworkTest.IsTest == false ) {
				//read body data
				List<object> history_array;
				if( Message.GetData( data ,"league_match_histories" ,out history_array ) == false ) {
					return false;
				}

				List<LeagueMatchHistory> tempData = new List<LeagueMatchHistory>();
				if( history_array != null ) {
					// Elements are cast directly rather than with as. A non-dictionary element
					// therefore throws InvalidCastException, which this catch turns into a false
					// return; exceptions from JsonHelper end the same way.
					try {
						foreach( object elem in history_array ) {
							LeagueMatchHistory res;

							if( JsonHelper.FromJson<LeagueMatchHistory>( (IDictionary)elem, out res ) == false ) {
								return false;
							}

							tempData.Add( res );
						}
					} catch( System.Exception ) {
						return false;
					}
				}
				histories = tempData;
			} else {
				histories = new List<LeagueMatchHistory>();
			}

			return true;
		}
	}
}
