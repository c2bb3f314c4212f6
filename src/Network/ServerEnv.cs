/*
 * An immutable description of a server target: its URL, whether redirect is needed, and its type.
 * The copy constructor duplicates all three fields.
 */
namespace Network
{
	// Server environment
	public class ServerEnv
	{
		public readonly string urlServer;
		public readonly bool requiresUrlRedirect;
		public readonly SERVER_TYPE serverType;

		public ServerEnv(string _urlServer, bool _requiresUrlRedirect, SERVER_TYPE _serverType)
		{
			urlServer = _urlServer;
			requiresUrlRedirect = _requiresUrlRedirect;
			serverType = _serverType;
		}

		public ServerEnv(ServerEnv another)
		{
			urlServer = another.urlServer;
			requiresUrlRedirect = another.requiresUrlRedirect;
			serverType = another.serverType;
		}

		public bool RequiresKeyNetworkForProduction
		{
			get
			{
				// This is true only for PRODUCTION, PRE_PRODUCTION and STAGING. Every other server
				// type gives false.
				return serverType == SERVER_TYPE.PRODUCTION || serverType == SERVER_TYPE.PRE_PRODUCTION || serverType == SERVER_TYPE.STAGING;
			}
		}
	}
}
