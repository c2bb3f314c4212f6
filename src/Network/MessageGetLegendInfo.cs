/*
 * Requests the legend schedule state: the current, previous and next schedule ids. For the current
 * and previous schedules it also reads the lists of circle results and mission results. Each
 * result list is read by the generic GetResultData into a dictionary with numbered keys and passed
 * to the matching LegendInfo setter. A schedule id of 0 skips that schedule's two lists, so their
 * setters are not called.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network {
	/// <summary>
	/// レジェンド情報の取得
	/// </summary>
	public class MessageGetLegendInfo : Message {

		private	int datacnt = 0;

		public MessageGetLegendInfo( Callback callback, CallbackErrorDialog callbackErrorDialog = null )
			: base( Command.GetLegendInfo, callback, callbackErrorDialog ) {
			
		}

		/// <summary>
		/// 送り戻ってくるモデル
		/// </summary>
		/// <value>The legend info.</value>
		public LegendInfo	InfoData {
			get; 
			private set;
		}
		
		/// <summary>
		/// 送信するメッセージの設定
		/// </summary>
		override protected bool SendContent( ref string url, ref IDictionary data ) {

			url = this.GetUrlWithStandardParam( Command );
			return true;
		}

		
		/// <summary>
		/// 送られて帰ってきた時の処理
		/// </summary>
		override protected bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode ) {
			if( success == false ) {
				return false;
			}

			//レジェンド情報の取得
			LegendInfo res = new LegendInfo();
			// All three schedule ids are required; if any one is reported missing, the response is
			// rejected before any result list is looked at.
			Int32 walSchdid = 0;
			if( Message.GetData( data, "current_legend_schedule_id" ,out walSchdid) == false ) {
				return false;
			}
			res.legend_schedule_id = walSchdid;

			Int32 walpreSchdid = 0;
			if( Message.GetData( data, "previous_legend_schedule_id" ,out walpreSchdid) == false ) {
				return false;
			}
			res.previous_legend_schedule_id = walpreSchdid;

			Int32 walnextSchdid = 0;
			if( Message.GetData( data, "next_legend_schedule_id" ,out walnextSchdid) == false ) {
				return false;
			}
			res.next_legend_schedule_id = walnextSchdid;


			//レジェンド参加結果の取得
			Dictionary<int,ResLegendCircleResult> temp = null;
			// With legend_schedule_id 0, the current circle and mission lists are not read at all,
			// even if they are present in data.
			if (res.legend_schedule_id != 0)
			{
				if( GetResultData<ResLegendCircleResult>( data , out temp,"current_legend_circle_result",datacnt ) == false ) {
					return false;
				}
				//レジェンド参加結果データ群をレジェンド参加結果データ分けする。
				res.CircleDataSet(temp);
			}
			//レジェンドミッション結果の取得
			datacnt = 0;
			Dictionary<int,ResLegendMissionResult> temp2 = null;
			if (res.legend_schedule_id != 0)
			{
				if( GetResultData<ResLegendMissionResult>( data , out temp2,"current_legend_mission_result",datacnt ) == false ) {
					return false;
				}
				//レジェンドミッション結果データ群をレジェンドミッション結果データ分けする。
				res.MissionDataSet(temp2);
			}

			//前レジェンド参加結果の取得
			datacnt = 0;
			Dictionary<int,ResLegendCircleResult> temp3 = null;
			// previous_legend_schedule_id gates the previous circle and mission lists in the same
			// way.
			if (res.previous_legend_schedule_id != 0)
			{
				if( GetResultData<ResLegendCircleResult>( data , out temp3,"previous_legend_circle_result",datacnt ) == false ) {
					return false;
				}
				//前レジェンド参加データ群を前レジェンド参加データ分けする。
				res.PreCircleDataSet(temp3);
			}
			//前レジェンドミッション結果の取得
			datacnt = 0;
			Dictionary<int,ResLegendMissionResult> temp4 = null;
			if (res.previous_legend_schedule_id != 0)
			{
				if( GetResultData<ResLegendMissionResult>( data , out temp4,"previous_legend_mission_result",datacnt ) == false ) {
					return false;
				}
				//レジェンドミッション結果データ群をレジェンドミッション結果データ分けする。
				res.PreMissionDataSet(temp4);
			}
			
			// InfoData is assigned only after every list that was read has parsed.
			this.InfoData = res;
			datacnt = 0;
			
			return true;
		}
		/// <summary>
		/// レジェンド参加結果取得
		/// </summary>
		/// <param name="data">Data.</param>
		/// <param name="temp">result data.</param>
		/// <param name="key">key.</param>
		/// <param name="cnt">start count.</param>
		private static bool GetResultData<Type>( IDictionary data,out Dictionary<int,Type> temp,string key,int cnt ) 
		{
			// Converts the list under key into a dictionary whose keys count up from cnt + 1 in
			// list order; cnt is a copy, so the caller's value is unchanged. Example: cnt 0 and
			// three elements give keys 1, 2 and 3. A null list gives an empty dictionary, and a
			// non-dictionary or unparsable element returns false with temp null.
			temp = null;


			List<object> Hitory_array;
			if( Message.GetData( data ,key ,out Hitory_array ) == false ) {
				return false;
			}
			Dictionary<int,Type> tempData = new Dictionary<int,Type>();

			if( Hitory_array != null ) {
				foreach( object elem in Hitory_array ) {
					IDictionary HitoryData = elem as IDictionary;
					if( HitoryData == null ) {
						return false;
					}

					Type res;
					if( JsonHelper.FromJson<Type>( HitoryData, out  res ) == false ) {
						return false;
					}
					cnt++;
					tempData.Add( cnt, res );
				}
			}

			temp = tempData;

			return true;
		}
	}
}
