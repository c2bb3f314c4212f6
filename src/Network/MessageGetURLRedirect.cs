/*
 * Asks the server for a redirect URL, sending the store-release flag in the query and the device
 * ids in the body, and records the outcome as a Result.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetURLRedirect : Message
	{
		public enum Result
		{
			Non,
			Success,
			ErrorVersion,
			ErrorMaintenance,
			ErrorServer,
			ErrorNetwork,
			Kind,
		}
		public MessageGetURLRedirect(int _client_version, bool _isBuiltForStoreRelease, Callback _callback)
			: base(Command.GetURLRedirect, _callback)
		{
			// Non marks that no response has been handled yet.
			ResultCode = Result.Non;
			ClientVersion = _client_version;
			IsBuiltForStoreRelease = _isBuiltForStoreRelease;
		}

		public Result ResultCode
		{
			get;
			private set;
		}

		public int ClientVersion
		{
			get;
			private set;
		}

		public string URL
		{
			get;
			private set;
		}

		public bool IsBuiltForStoreRelease
		{
			get;
			private set;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			// The flag is sent as 1 or 0, for example "&is_built_for_store_release=1".
			url += string.Format("&is_built_for_store_release={0}", IsBuiltForStoreRelease ? 1 : 0);
			data = new Dictionary<string, object>();
			data.Add("uuid", manager.Uiid);
			data.Add("cy_uuid", manager.CyUuid);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				// No status means a network error, MAINTAINANCE means maintenance, and any other
				// status counts as a server error.
				switch (statusCode)
				{
					case StatusCode.Non:
						ResultCode = Result.ErrorNetwork;
						break;

					case StatusCode.MAINTAINANCE:
						ResultCode = Result.ErrorMaintenance;
						break;

					default:
						ResultCode = Result.ErrorServer;
						break;
				}
				return false;
			}

			string url = null;
			// A reply without a usable url returns false and leaves ResultCode at Non.
			if (!GetData(data, "url", out url))
			{
				return false;
			}
			
			URL = url;
			
			ResultCode = Result.Success;
			
			return true;
		}
	}
}
