/*
 * Records an access by sending a target id and a scene id to SaveAccessHistory, then reads back
 * the user data.
 */
using System.Collections.Generic;

namespace Network
{
	public class MessageSaveAccessHistory : Message
	{
		public int ToID { get; private set; }
		public int SceneID { get; private set; }
		public UserData MyData { get; private set; }

		public MessageSaveAccessHistory(int to_id, int scene_id, Message.Callback callback)
			: base(
				Command.SaveAccessHistory
				, callback)
		{
			this.ToID = to_id;
			this.SceneID = scene_id;
		}

		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url = Message.GetUrlWithStandardParam(this.Command);
			data = new Dictionary<string, object>();
			// Both ids are sent as strings, not as integers.
			data.Add("to_id", this.ToID.ToString());
			data.Add("scene_id", this.SceneID.ToString());

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			if (success == false)
			{
				return false;
			}

			// A successful status without a user entry still makes the call fail and leaves MyData
			// unchanged.
			UserData userData = null;
			if (JsonHelper.FromJson(data, out userData, "user") == false)
			{
				return false;
			}
			this.MyData = userData;

			return true;
		}
	}
}
