using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network {
	/// <summary>
	/// ユーザチーム・所有選手・フォーメーション取得 
	/// </summary>
	public class MessageGetLegendUserTeam : Message {

		/// <summary>
		/// Fetches the team, the owned footballers and the formation ids. All three must parse, in
		/// that order. A later failure leaves earlier properties set.
		/// </summary>
		public MessageGetLegendUserTeam( Callback callback, CallbackErrorDialog callbackErrorDialog = null )
			: base( Command.GetLegendUserTeam, callback, callbackErrorDialog ) {
		}
		
		/// <summary>
		/// チーム情報
		/// </summary>
		/// <value>The team.</value>
		public TeamData TeamData { get; private set; }

		/// <summary>
		/// Users the footballers.
		/// </summary>
		/// <value>The owned footballers.</value>
		public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }

		/// <summary>
		/// フォーメーションID
		/// </summary>
		/// <value>The formation ids.</value>
		public List<int> Formations { get; private set; }
		
		// 送信するデータを構築する。
		override protected bool SendContent( ref string url, ref IDictionary data ) {
			
			url = this.GetUrlWithStandardParam( Command );
			return true;
		}
		
		/// <summary>
		/// Callbacks the network content.
		/// </summary>
		/// <returns><c>true</c>, if network content was callbacked, <c>false</c> otherwise.</returns>
		/// <param name="success">If set to <c>true</c> success.</param>
		/// <param name="data">Data.</param>
		/// <param name="statusCode">Status code.</param>
		override protected bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode ) {
			if( success == false ) {
				return false;
			}
			
			//ユーザーチームデータの取得
			TeamData walTeamData ;
			if( GetTeamData( data, out walTeamData) == false ) {
				return false;
			}

			this.TeamData = walTeamData;

			//所有選手情報
			Dictionary<long, OwnedFootballerData> footballers;
			if( GetOwnedFootballerData( data, out footballers) == false ) {
				return false;
			}
			this.OwnedFootballers = footballers;


			List<int> formationds;
			if( GetFormationData( data, out formationds) == false ) {
				return false;
			}
			this.Formations = formationds;
			
			return true;
		}

		/// <summary>
		/// チーム情報の取得
		/// </summary>
		/// <param name="data"></param>
		/// <param name="team"></param>
		/// <returns></returns>
		public static bool GetTeamData( IDictionary data ,out TeamData team ) {
			// Reads the "user_team" object. Test mode returns new TeamData().SetTest() instead.
			team = null;
			
			if( NetworkTest.IsTest == false ) {
				//read body data
				if( JsonHelper.FromJson<TeamData>( data, out team ,"user_team") == false ) {
					return false;
				}
				
			} else {
				team = new TeamData().SetTest();
			}

			return true;
		}

		/// <summary>
		/// Gets the user footballer data.
		/// </summary>
		/// <returns><c>true</c>, if user footballer data was gotten, <c>false</c> otherwise.</returns>
		/// <param name="data">Data.</param>
		/// <param name="footballers">Footballers.</param>
		public static bool GetOwnedFootballerData( IDictionary data ,out Dictionary<long, OwnedFootballerData> footballers ) {
			// Keyed by footballer id. The array is iterated directly, and a non-object element or
			// a failed parse returns false. Test mode returns an empty map.
			footballers = null;
			if( NetworkTest.IsTest == false ) {
				//read body data
				List<object> userFootballers;
				if( Message.GetData( data ,"user_footballers" ,out userFootballers ) == false ) {
					return false;
				}
				
				Dictionary<long, OwnedFootballerData> tempData = new Dictionary<long, OwnedFootballerData>();
				
				foreach( object elem in userFootballers ) {
					IDictionary footballer = elem as IDictionary;
					if( footballer == null ) {
						return false;
					}
					
					OwnedFootballerData tempFootballer;
					if( JsonHelper.FromJson<OwnedFootballerData>( footballer, out tempFootballer ) == false) {
						return false;
					}
					
					// A repeated footballer id makes Add throw.
					tempData.Add( tempFootballer.id, tempFootballer );
				}
				
				footballers = tempData;
			} else {
				footballers =  new Dictionary<long, OwnedFootballerData>();
			}

			return true;
		}

		/// <summary>
		/// Gets the formation data.
		/// </summary>
		/// <returns><c>true</c>, if formation data was gotten, <c>false</c> otherwise.</returns>
		/// <param name="data">Data.</param>
		/// <param name="formations">Formation ids.</param>
		public static bool GetFormationData( IDictionary data ,out List<int> formations ) {
			formations = null;
			if( NetworkTest.IsTest == false ) {
				//read body data
				List<object> formationIds;
				if( Message.GetData( data ,"formation_ids" ,out formationIds ) == false ) {
					return false;
				}
				
				List<int> tempData = new List<int>();
				// Convert.ToInt32 accepts numbers and numeric strings and turns a null element
				// into 0. A null array, a non-numeric string or an out-of-range value throws here,
				// and that is reported as false.
				try {
					foreach( object elem in formationIds ) {
						tempData.Add(System.Convert.ToInt32( elem ));
					}
				} catch( System.Exception ){
					return false;
				}
				formations = tempData;
			} else {
				formations = new List<int>();
			}
			
			return true;
		}
	}
}
