/*
 * Tells the server that a night cup schedule's result was viewed, sending the schedule ID under
 * "night_cup_schedule_id". No response data is read.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageSaveNightCupResultViewed : Message
	{
		public int CupScheduleID { get; private set; }

		public MessageSaveNightCupResultViewed( int _schedule_id, Callback callback, CallbackErrorDialog callbackErrorDialog = null ) : base( Command.SaveNightCupResultViewed, callback, callbackErrorDialog )
		{
			CupScheduleID = _schedule_id;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);

			data = new Dictionary<string, object>();
			data.Add("night_cup_schedule_id", CupScheduleID);

			return true;
		}

		/// <summary>
		/// レスポンス処理
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// The result is simply the success flag passed in.
			if(!success) return false;
			return true;
		}

	}
}
