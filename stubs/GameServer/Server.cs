// Game server stand-in: listens on 127.0.0.1 and answers /api/v1/<command> from the command table.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
	/// <summary>
	/// The server: HTTP on 127.0.0.1, the in-memory state, the master tables and the settings.
	/// Start(port) / Stop() for a test in the same process; Call(...) answers without HTTP.
	/// </summary>
	public sealed class Server : IDisposable
	{
		public const int DefaultPort = 8780;
		public const string ApiPath = "/api/v1/";
		public const string AssetBundlePath = "/assetbundles/";
		static readonly byte[] BlankAssetBundle = Encoding.ASCII.GetBytes("UnityFS");
		public const string SessionHeader = "X-BFB-SessionId";

		readonly object gate = new object();
		HttpListener listener;
		Task loop;

		/// <param name="dataDirectory">folder of the CSV master tables; null looks for the repository's data/</param>
		public Server(string dataDirectory = null)
		{
			Masters = Masters.Load(dataDirectory ?? Masters.FindDataDirectory());
		}

		public int Port { get; private set; }
		public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }
		public bool IsRunning { get { return listener != null; } }

		/// <summary>Users, teams, items and sessions, in memory.</summary>
		public GameState State { get; } = new GameState();
		public Masters Masters { get; }
		public Settings Settings { get; } = new Settings();

		/// <summary>The server's clock (local time); a test may set it.</summary>
		public Func<DateTime> Clock { get; set; } = () => DateTime.Now;
		public DateTime Now { get { return Clock(); } }

		/// <summary>Gets one line per request when set.</summary>
		public Action<string> Log { get; set; }

		/// <summary>Starts listening on 127.0.0.1:port; port 0 takes a free one (see Port).</summary>
		public void Start(int port = DefaultPort)
		{
			if (listener != null)
			{
				throw new InvalidOperationException("already started");
			}
			Port = port != 0 ? port : FreePort();
			var l = new HttpListener();
			l.Prefixes.Add("http://127.0.0.1:" + Port + "/");
			l.Start();
			listener = l;
			loop = Task.Run(() => Accept(l));
		}

		public void Stop()
		{
			var l = listener;
			if (l == null)
			{
				return;
			}
			listener = null;
			l.Stop();
			l.Close();
			loop?.Wait(TimeSpan.FromSeconds(5));
			loop = null;
		}

		public void Dispose()
		{
			Stop();
		}

		/// <summary>Answers one command as the HTTP path does, without HTTP.</summary>
		public JsonObject Call(string command, JsonObject body = null, string sessionId = null, IDictionary<string, string> query = null)
		{
			return Answer(command, query ?? new Dictionary<string, string>(), body?.ToJsonString(), sessionId);
		}

		/// <summary>The reply to one request: the command's payload plus "time" and "result_code".</summary>
		internal JsonObject Answer(string command, IDictionary<string, string> query, string bodyText, string sessionId)
		{
			lock (gate)
			{
				DateTime now = Now;
				JsonObject reply;
				int code = StatusCode.Success;
				try
				{
					if (Settings.Maintenance)
					{
						throw new ApiError(StatusCode.MAINTAINANCE);
					}
					CommandTable.Entry entry;
					if (command == null || !CommandTable.TryGet(command, out entry))
					{
						throw new ApiError(StatusCode.UNKNOWN_ERROR);
					}
					JsonObject body = ParseBody(bodyText);
					Player player = null;
					if (entry.Session)
					{
						player = State.FindSession(sessionId);
						if (player == null)
						{
							throw new ApiError(StatusCode.SESSION_ERROR);
						}
					}
					var call = new Call(this, now, query, body, sessionId, player);
					if (player != null)
					{
						Commands.Points.Recover(call);
					}
					reply = entry.Handler(call) ?? new JsonObject();
					if (player != null)
					{
						Commands.Points.Recover(call);
						Commands.Points.Answer(player, reply);
					}
				}
				catch (ApiError e)
				{
					reply = e.Payload ?? new JsonObject();
					code = e.Code;
				}
				reply["time"] = now.ToString("yyyyMMdd HHmmss", CultureInfo.InvariantCulture);
				reply["result_code"] = code;
				return reply;
			}
		}

		static JsonObject ParseBody(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
			{
				return new JsonObject();
			}
			try
			{
				return JsonNode.Parse(text) as JsonObject ?? throw new ApiError(StatusCode.INVALID_JSON);
			}
			catch (JsonException)
			{
				throw new ApiError(StatusCode.INVALID_JSON);
			}
		}

		async Task Accept(HttpListener l)
		{
			while (l.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await l.GetContextAsync().ConfigureAwait(false);
				}
				catch (Exception)
				{
					break;
				}
				_ = Task.Run(() => Serve(context));
			}
		}

		void Serve(HttpListenerContext context)
		{
			try
			{
				HttpListenerRequest request = context.Request;
				string path = request.Url.AbsolutePath;
				if (path.StartsWith(AssetBundlePath, StringComparison.Ordinal))
				{
					// the content server's asset bundles: art, served as blank placeholders
					Log?.Invoke(request.HttpMethod + " " + request.RawUrl + " -> blank asset bundle");
					context.Response.StatusCode = 200;
					context.Response.ContentType = "application/octet-stream";
					context.Response.ContentLength64 = BlankAssetBundle.Length;
					context.Response.OutputStream.Write(BlankAssetBundle, 0, BlankAssetBundle.Length);
					context.Response.Close();
					return;
				}
				string command = path.StartsWith(ApiPath, StringComparison.Ordinal) ? path.Substring(ApiPath.Length) : null;

				var query = new Dictionary<string, string>();
				foreach (string key in request.QueryString.AllKeys)
				{
					if (key != null)
					{
						query[key] = request.QueryString[key];
					}
				}
				string body;
				using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
				{
					body = reader.ReadToEnd();
				}

				JsonObject reply = Answer(command, query, body, request.Headers[SessionHeader]);
				bool known = command != null && CommandTable.TryGet(command, out _);
				Log?.Invoke(request.HttpMethod + " " + request.RawUrl + " -> " + reply["result_code"]);

				byte[] bytes = Encoding.UTF8.GetBytes(reply.ToJsonString(Json.Options));
				HttpListenerResponse response = context.Response;
				response.StatusCode = known ? 200 : 404;
				response.ContentType = "application/json; charset=utf-8";
				response.ContentLength64 = bytes.Length;
				response.OutputStream.Write(bytes, 0, bytes.Length);
				response.Close();
			}
			catch (Exception e)
			{
				Log?.Invoke("error: " + e);
				try
				{
					context.Response.StatusCode = 500;
					context.Response.Close();
				}
				catch (Exception)
				{
				}
			}
		}

		static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}
	}
}
