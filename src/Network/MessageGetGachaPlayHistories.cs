/*
 * Requests the player's gacha play history and turns the response into three lookup tables: plain
 * gacha plays keyed by gacha group, campaign gacha plays keyed by gacha group, and award records
 * keyed by award id. CallbackNetworkContent runs the three public static parsers in that order and
 * stops at the first one that fails. Each parser reads one list from the response body and
 * converts each element through JsonHelper. In test mode every parser skips the body and yields an
 * empty dictionary. Before the tutorial is complete, connection errors are answered by sending the
 * same message again.
 */
namespace Network {

	public class MessageGetGachaPlayHistories : Message {

		public MessageGetGachaPlayHistories( Callback callback ) : base( Command.GetGachaPlayHistories, callback ) {

			// UserData may be null here; in that case the default error dialog handling is left in
			// place.
			var userData = GameStateManager.UserData.Value;
			if( userData != null && userData.IsCompletedTutorial() == false ) {
				OnErrorDialog = OnCallbackErrorDialog;
			}

		}

		[JsonSerializable]
		public class GachaPlayHistory {

			public readonly int gacha_group_id;
			public readonly string played_at;
		}

		[JsonSerializable]
		public class GachaAwardsHistory {

			public readonly int gacha_awards_id;
			public readonly int play_cnt;
			public readonly int loop_cnt;
		}

		public System.Collections.Generic.Dictionary<int, GachaPlayHistory> GachaHistories { get; private set; }
		public System.Collections.Generic.Dictionary<int, MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory> GachaCampaignHistories { get; private set; }
		public System.Collections.Generic.Dictionary<int, GachaAwardsHistory> GachaAwardsHistories { get; private set; }

		override protected bool SendContent( ref string url,ref System.Collections.IDictionary data ) {

			url = this.GetUrlWithStandardParam( Command );

			return true;
		}


		override protected bool CallbackNetworkContent( bool success,System.Collections.IDictionary data,StatusCode statusCode ) {
			if( success == false ) {
				return false;
			}

			System.Collections.Generic.Dictionary<int, GachaPlayHistory> gachaHistories;
			if( getGachaPlayHistories( data, out gachaHistories ) == false ) {
				return false;
			}
			// Assigned before the next section is read, so a failure in the campaign or awards
			// section still leaves this property set.
			this.GachaHistories = gachaHistories;


			System.Collections.Generic.Dictionary<int, MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory> gachaHistoryC;
			if( getGachaCampaignPlayHistories( data, out gachaHistoryC ) == false ) {
				return false;
			}
			this.GachaCampaignHistories = gachaHistoryC;


			System.Collections.Generic.Dictionary<int, GachaAwardsHistory> gachaAwardsHistories;
			if (getGachaAwardsHistories(data, out gachaAwardsHistories) == false)
			{
				return false;
			}
			this.GachaAwardsHistories = gachaAwardsHistories;


			return true;
		}


		/// <summary>
		/// Reads the "histories" list and keys each parsed entry by gacha_group_id. If GetData
		/// reports failure, the call fails. A null list gives an empty dictionary. An element that
		/// is not a dictionary, or that does not deserialize, returns false with histories left
		/// null. Two entries with the same gacha_group_id make Dictionary.Add throw.
		/// </summary>
		public static bool getGachaPlayHistories( System.Collections.IDictionary data,out System.Collections.Generic.Dictionary<int, GachaPlayHistory> histories ) {
			histories = null;

			// Test mode returns an empty table without touching data, so a true return always
			// comes with a non-null dictionary.
			if( NetworkTest.IsTest == false ) {
				//read body data
				System.Collections.Generic.List<object> history_array;
				if( Message.GetData( data ,"histories" ,out history_array ) == false ) {
					return false;
				}

				// Entries collect in a local table that is published only after the whole list
				// parses, so histories stays null on any false return.
				System.Collections.Generic.Dictionary<int, GachaPlayHistory> tempData = new System.Collections.Generic.Dictionary<int, GachaPlayHistory>();

				if( history_array != null ) {
					foreach( object elem in history_array ) {
						System.Collections.IDictionary history = elem as System.Collections.IDictionary;
						if( history == null ) {
							return false;
						}

						GachaPlayHistory gachaPlayHistory;
						if( JsonHelper.FromJson<GachaPlayHistory>( history ,out gachaPlayHistory ) == false ) {
							return false;
						}

						tempData.Add( gachaPlayHistory.gacha_group_id ,gachaPlayHistory );
					}
				}

				histories = tempData;
			} else {
				histories = new System.Collections.Generic.Dictionary<int, GachaPlayHistory>();
			}

			return true;
		}


		/// <summary>
		/// Same steps as getGachaPlayHistories, applied to the "campaign_histories" list and to the
		/// campaign history type declared by MessageGetCampaignGachaPlayHistories, again keyed by
		/// gacha_group_id.
		/// </summary>
		public static bool getGachaCampaignPlayHistories( System.Collections.IDictionary data,out System.Collections.Generic.Dictionary<int, MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory> histories ) {
			histories = null;

			if( NetworkTest.IsTest == false ) {
				//read body data
				System.Collections.Generic.List<object> history_array;
				if( Message.GetData( data ,"campaign_histories" ,out history_array ) == false ) {
					return false;
				}

				System.Collections.Generic.Dictionary<int, MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory> tempData = new System.Collections.Generic.Dictionary<int, MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory>();

				if( history_array != null ) {
					foreach( object elem in history_array ) {
						System.Collections.IDictionary history = elem as System.Collections.IDictionary;
						if( history == null ) {
							return false;
						}

						MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory gachaPlayHistory;
						if( JsonHelper.FromJson<MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory>( history ,out gachaPlayHistory ) == false ) {
							return false;
						}

						tempData.Add( gachaPlayHistory.gacha_group_id ,gachaPlayHistory );
					}
				}

				histories = tempData;
			} else {
				histories = new System.Collections.Generic.Dictionary<int, MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory>();
			}

			return true;
		}


		/// <summary>
		/// ガチャのIDリストの取得処理
		/// </summary>
		/// <param name="data"></param>
		/// <param name="histories"></param>
		/// <returns></returns>
		public static bool getGachaAwardsHistories( System.Collections.IDictionary data,out System.Collections.Generic.Dictionary<int, GachaAwardsHistory> histories ) {
			// Reads "user_gacha_awards" under the same rules as the other two parsers, but keys
			// entries by gacha_awards_id; play_cnt and loop_cnt are kept as delivered.
			histories = null;

			if( NetworkTest.IsTest == false ) {
				//read body data
				System.Collections.Generic.List<object> history_array;
				if( Message.GetData( data ,"user_gacha_awards" ,out history_array ) == false ) {
					return false;
				}

				System.Collections.Generic.Dictionary<int, GachaAwardsHistory> tempData = new System.Collections.Generic.Dictionary<int, GachaAwardsHistory>();

				if( history_array != null ) {
					foreach( object elem in history_array ) {
						System.Collections.IDictionary history = elem as System.Collections.IDictionary;
						if( history == null ) {
							return false;
						}

						GachaAwardsHistory gachaAwardsHistory;
						if( JsonHelper.FromJson<GachaAwardsHistory>( history ,out gachaAwardsHistory ) == false ) {
							return false;
						}

						tempData.Add( gachaAwardsHistory.gacha_awards_id ,gachaAwardsHistory );
					}
				}

				histories = tempData;
			} else {
				histories = new System.Collections.Generic.Dictionary<int, GachaAwardsHistory>();
			}

			return true;
		}


		/// <summary>
		/// Installed only for users who have not finished the tutorial. On a connection error it
		/// calls Send on the same message again and returns true; every other error type returns
		/// false.
		/// </summary>
		private bool OnCallbackErrorDialog( Message message, ErrorType error, StatusCode status ) {
			if( error == Network.ErrorType.Connect ) {
				message.Send();
				return true;
			}
			return false;
		}
	}
}
