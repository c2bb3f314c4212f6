/*
 * Starts a cup match by calling BeginCupMatchTransaction with no body and, on success, keeps the
 * transaction_id string from the reply.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

namespace Network
{
	/// <summary>
	/// カップ戦の試合開始
	/// </summary>
	public class MessageBeginCupMatchTransaction : Message
	{
		public string TransactionId { get; private set; }

		public MessageBeginCupMatchTransaction( Callback callback ) : base( Command.BeginCupMatchTransaction, callback )
		{
		}
		
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			// No data is set, so Send issues the request without a body or content type.
			url = this.GetUrlWithStandardParam( this.Command );
			
			return true;
		}

		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			if (success == false)
				return false;

			string transaction_id;
			// A reply without transaction_id fails the request.
			if (GetData(data, "transaction_id", out transaction_id) == false)
				return false;

			TransactionId = transaction_id;

			return true;
		}
	}
}
