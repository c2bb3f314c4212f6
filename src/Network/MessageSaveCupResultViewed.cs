/*
 * Marks a cup result as viewed by sending the cup schedule and phase ids to SaveCupResultViewed,
 * then reads back the user data.
 */
using System.Collections.Generic;

namespace Network
{
	public class MessageSaveCupResultViewed : Message
	{
		public int CupScheduleID { get; private set; }
		public int SchedulePhaseID { get; private set; }
		public UserData UserData { get; private set; }

		/// <summary>
		/// The optional error dialog callback defaults to null and is passed straight to the base
		/// constructor.
		/// </summary>
		public MessageSaveCupResultViewed(int schedule_id, int schedule_phase_id,
		                                  Message.Callback callback,
		                                  Message.CallbackErrorDialog callbackErrorDialog = null)
		: base(
			Command.SaveCupResultViewed
			, callback, callbackErrorDialog)
		{
			this.CupScheduleID = schedule_id;
			this.SchedulePhaseID = schedule_phase_id;
		}

		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url = Message.GetUrlWithStandardParam(this.Command);
			data = new Dictionary<string, object>();
			data.Add("cup_schedule_id", this.CupScheduleID);
			data.Add("cup_schedule_phase_id", this.SchedulePhaseID);

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			if (success == false)
			{
				return false;
			}

			UserData userData;
			// A successful status with no readable user data still fails the call, leaving
			// UserData unchanged.
			if (MessageGetUser.GetUserData(data, out userData) == false)
			{
				return false;
			}
			this.UserData = userData;

			return true;
		}
	}
}
