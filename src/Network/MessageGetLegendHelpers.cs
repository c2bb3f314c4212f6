/*
 * Requests the legend helper list and builds one LegendHelper per element of "helpers". Each
 * element must carry a user record, the user's owned footballer, the footballer type and id, and a
 * barcode-search footballer record. If any part is reported missing or fails to deserialize, the
 * whole response is rejected.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network {
	/// <summary>
	/// レジェンドヘルパー情報取得
	/// </summary>
	public class MessageGetLegendHelpers : Message {
	
		public MessageGetLegendHelpers( Callback callback, CallbackErrorDialog callbackErrorDialog = null )
			: base( Command.GetLegendHelpers, callback, callbackErrorDialog ) {
			
		}

		public List<LegendHelper>	LegendHelperList {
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
			
			//レジェンドヘルパーデータの取得
			List<object> friendList;
			if( Message.GetData( data, "helpers", out friendList ) == false ) {
				return false;
			}
			List<LegendHelper> tempData = new List<LegendHelper>();

			if( friendList != null ) {
				foreach( object elem in friendList ) {
					IDictionary friend = elem as IDictionary;
					if( friend == null ) {
						return false;
					}

					// ユーザー情報
					IDictionary node = null;
					int? nullableValue = 0;
					if( Message.GetData( friend, "user" ,out node) == false ) {
						return false;
					}
					UserData user;
					if( JsonHelper.FromJson<UserData>( node, out user ) == false ) {
						return false;
					}

					// ユーザー所有選手情報
					if( Message.GetData( friend, "user_footballer" ,out node) == false ) {
						return false;
					}
					OwnedFootballerData userFb;
					if( JsonHelper.FromJson<OwnedFootballerData>( node, out userFb ) == false ) {
						return false;
					}
					nullableValue = 0;
					if( JsonUtility.GetData<int?>( friend, "footballer_type" ,out nullableValue) == false ) {
						return false;
					}
					// footballer_type and footballer_id are read as nullable ints, so a null value
					// becomes 0, here and for the id below.
					var Type = nullableValue.HasValue ? nullableValue.Value : 0;
					nullableValue = 0;
					if( JsonUtility.GetData<int?>( friend, "footballer_id" ,out nullableValue) == false ) {
						return false;
					}
					var FootId = nullableValue.HasValue ? nullableValue.Value : 0;

					// バーコードサーチ用選手情報
					if( Message.GetData( friend, "footballer" ,out node) == false ) {
						return false;
					}
					BarcodeFootballerData barFootball;
					if( JsonHelper.FromJson<BarcodeFootballerData>( node, out barFootball ) == false ) {
						return false;
					}

					LegendHelper legendHelper = new LegendHelper();
					legendHelper.user = user;
					legendHelper.user_footballer = userFb;
					// The cast keeps any integer, including values that match no named
					// OwnedFootballerType member.
					legendHelper.footballer_type = (OwnedFootballerType)Type;
					legendHelper.footballer_id = FootId;
					legendHelper.footballer = barFootball;
					// Setup is called only after all five fields are assigned.
					legendHelper.Setup();

					tempData.Add( legendHelper );
				}
			}

			// Assigned only after every helper has parsed, so LegendHelperList is not assigned on
			// any false return.
			this.LegendHelperList = tempData;
			
			return true;
		}
	}
}
