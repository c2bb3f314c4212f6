/*
 * Requests one page of the gacha footballer history, sending the page number only when it is not
 * zero. The response supplies paging figures (current page, last page, entries per page) and the
 * list under "gacha_footballer_histories". GetHistoryData turns that list into a dictionary keyed
 * by numeric id and a list in response order. Any missing field or unparsable entry makes the
 * callback return false.
 */
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// ガチャ履歴の取得
/// </summary>
namespace Network {
	public class MessageGetGatyaHistory : Message {
		/// <summary>
		/// ガチャ履歴の取得メッセージを作成する
		/// </summary>
		/// <param name="callback">callback.</param>
		/// <param name="targetUserId">requested page (0 if not specified).</param>
		public MessageGetGatyaHistory( Message.Callback callback, int targetUserId ) : base( Command.GetGachaListHistories, callback ) {
			// The constructor argument is stored as the page to request; zero means no page
			// parameter is sent.
			TagetPage = targetUserId;
		}

		/// <summary>
		/// Requested page.
		/// </summary>
		/// <value>page number.</value>
		public int TagetPage { get; private set; }
		// リクエストパラメータの追加
		public int now_page { get; private set; }
		public int max_page { get; private set; }
		public int count_per_page { get; private set; }
		/// <summary>
		/// レスポンスのリストデータ
		/// </summary>
		/// <value>The history foot baller.</value>
		public Dictionary<int, GatyaHistoryData> HistoryFootBaller { get; private set; } 
		/// <summary>
		/// Holds the same entries as HistoryFootBaller, but in the order the server listed them.
		/// </summary>
		public List<GatyaHistoryData> listHistoryFootBaller{ get; private set; }

		// 送信するデータを構築する。
		override protected bool SendContent( ref string url, ref IDictionary data ) {

			url = this.GetUrlWithStandardParam( Command );
			// Example: TagetPage 3 appends "&page=3", while 0 leaves the URL as built.
			if( TagetPage != 0 ) {
				url = url + string.Format("&page={0}", TagetPage );
			}  

			return true;
		}

		/// <summary>
		/// ガチャ履歴のレスポンス取得処理
		/// </summary>
		/// <returns><c>true</c> if callback network content the specified success data statusCode; otherwise, <c>false</c>.</returns>
		/// <param name="success">If set to <c>true</c> success.</param>
		/// <param name="data">Data.</param>
		/// <param name="statusCode">Status code.</param>
		override protected bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode ) {
			if( success == false ) {
				return false;
			}

			// リクエストデータの取得
			int Now_page = 0;
			// The three paging values are read in this order, and each is stored before the next
			// is read, so a failure partway leaves the earlier ones set.
			if(Message.GetData( data, "now_page", out Now_page ) == false ) {
				return false;
			}
			this.now_page = Now_page;
			int Max_page = 0;
			if(Message.GetData( data, "max_page", out Max_page ) == false ) {
				return false;
			}
			this.max_page = Max_page;
			int Count_per_page = 0;
			if(Message.GetData( data, "count_per_page", out Count_per_page ) == false ) {
				return false;
			}
			this.count_per_page = Count_per_page;

			//ガチャ履歴データの取得
			Dictionary<int, GatyaHistoryData> historyMaster;
			List<GatyaHistoryData> listhistoryMaster;

			if( GetHistoryData( data, out historyMaster,out listhistoryMaster ) == false ) {
				return false;
			}

			this.HistoryFootBaller = historyMaster;
			this.listHistoryFootBaller = listhistoryMaster; 

			return true;
		}

		/// <summary>
		/// ガチャ履歴データの取得処理
		/// </summary>
		/// <param name="data"></param>
		/// <param name="histories"></param>
		/// <param name="listhistories"></param>
		/// <returns></returns>
		private static bool GetHistoryData( IDictionary data ,out Dictionary<int, GatyaHistoryData> histories, out List<GatyaHistoryData> listhistories ) {
			histories = null;
			listhistories = null;
			if( NetworkTest.IsTest == false ) {
				//read body data
				List<object> history_array;
				if( Message.GetData( data ,"gacha_footballer_histories" ,out history_array ) == false ) {
					return false;
				}

				// Both collections are filled in the same loop, so the list and the dictionary
				// hold the same objects.
				Dictionary<int, GatyaHistoryData> tempData = new Dictionary<int, GatyaHistoryData>();
				List<GatyaHistoryData> templistData = new List<GatyaHistoryData>();

				if( history_array != null ) {
					foreach( object elem in history_array ) {
						IDictionary history = elem as IDictionary;
						if( history == null ) {
							return false;
						}

						GatyaHistoryData res;
						if( JsonHelper.FromJson<GatyaHistoryData>( history ,out res ) == false ) {
							return false;
						}

						// id arrives as a string and is parsed here. A non-numeric id makes
						// int.Parse throw, and a repeated id makes Add throw; neither is caught in
						// this method.
						tempData.Add( int.Parse(res.id), res );
						templistData.Add( res );
					}
				}
				listhistories = templistData;
				histories = tempData;
			} else {
				// Test mode yields two empty collections without reading data.
				histories = new Dictionary<int, GatyaHistoryData>();
				listhistories = new List<GatyaHistoryData>();
			}

			return true;
		}

	}
}
