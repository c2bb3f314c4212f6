/*
 * Requests the start of a legend match for a schedule ID and a transaction ID, sent as the
 * serialized SendParameter. The response handler treats an already committed transaction as
 * success and sets IsInvalidTransaction and IsNotOpen from the status code. Its CheckNotOpen
 * recognises only LEGEND_NOT_OPEN, while the cup versions accept three codes.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// レジェンドのマッチ開始要求
	/// </summary>
	public class MessageStartLegendMatch : Message 
	{
		/// 送信するパラメータを保有する構造体です
		[JsonSerializable]
		public struct SendParameter
		{
			/// <summary>
			/// レジェンドのスケジュールID
			/// </summary>
			public int legend_schedule_id;

			/// <summary>
			/// トランザクションID
			/// </summary>
			public string transaction_id;
		}

        /// <summary>
        /// マッチ開始要求を行います
        /// </summary>
		public MessageStartLegendMatch( Callback callback , SendParameter parameter ) : base( Command.StartLegendMatch , callback ) 
		{
			this.Parameter = parameter;
		}


		/// <summary>
		/// パラメータを取得します
		/// </summary>
		public SendParameter Parameter { get; private set; }
		

		/// <summary>
		/// トランザクションIDが異常であるか判定
		/// </summary>
		public bool IsInvalidTransaction { get; private set; }

		/// <summary>
		/// 開催されていないカップです
		/// </summary>
		public bool IsNotOpen { get; private set; }
		
		/// <summary>
		/// 送信
		/// </summary>
		protected override bool SendContent( ref string url , ref IDictionary data )
		{
			url = this.GetUrlWithStandardParam( this.Command );
            data = JsonHelper.ToJson(this.Parameter);

			return true;
		}

		/// <summary>
		/// ネットワーク戻り値からこのメッセージに渡された情報の回収
		/// </summary>
		protected override bool CallbackNetworkContent( bool success , IDictionary data , StatusCode statusCode )
		{
			switch(statusCode)
			{
			// A transaction the server already committed is treated as a successful start, and
			// IsSuccess is set to the same forced value.
			case StatusCode.TRANSACTION_ALREADY_COMMITTED:	// マッチ開始済みの時
				success = true;
				IsSuccess = success;
				break;
			default:
                break;
			}

			IsInvalidTransaction = (statusCode == StatusCode.TRANSACTION_NOT_FOUND);
			// Both flags are assigned before the success check. IsNotOpen is false for every code
			// other than LEGEND_NOT_OPEN.
			IsNotOpen = CheckNotOpen(statusCode);
			
			if ( success == false )
			{
				return false;
			}
			
			return true;
		}
		
        /// <summary>
        /// 渡されたステータスコードがマッチ開始の開催されていないコードかどうかを判定します。
        /// </summary>
        /// <param name="statusCode">ステータスコード</param>
        /// <returns>開催していないコードならtrue</returns>
		public static bool CheckNotOpen(StatusCode statusCode)
		{
			return statusCode == StatusCode.LEGEND_NOT_OPEN; 			// レジェンド対戦が開催されていない時
		}
	}
}
