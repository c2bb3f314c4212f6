// Game server stand-in: one request as a command sees it (query, JSON body, session user, server time) with helpers to read it.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed class Call
	{
		public Call(Server server, DateTime now, IDictionary<string, string> query, JsonObject body, string sessionId, Player player)
		{
			Server = server;
			Now = now;
			Query = query;
			Body = body;
			SessionId = sessionId;
			Player = player;
		}

		public Server Server { get; }
		public GameState State { get { return Server.State; } }
		public Masters Masters { get { return Server.Masters; } }
		public Settings Settings { get { return Server.Settings; } }
		public DateTime Now { get; }

		/// <summary>The URL's parameters (client_type, client_version and the command's own).</summary>
		public IDictionary<string, string> Query { get; }

		/// <summary>The JSON body; empty when the request had none.</summary>
		public JsonObject Body { get; }

		public string SessionId { get; }

		/// <summary>The user of the session, for commands that need one; else null.</summary>
		public Player Player { get; }

		/// <summary>A string from the body, else from the query; null when absent.</summary>
		public string Str(string key)
		{
			JsonNode node;
			if (Body.TryGetPropertyValue(key, out node) && node != null)
			{
				return Json.ToStr(node);
			}
			string value;
			return Query.TryGetValue(key, out value) ? value : null;
		}

		/// <summary>A whole number from the body, else from the query; fallback when absent or not a number.</summary>
		public long Long(string key, long fallback = 0)
		{
			JsonNode node;
			if (Body.TryGetPropertyValue(key, out node) && node != null)
			{
				return Json.ToLong(node, fallback);
			}
			string value;
			long number;
			return Query.TryGetValue(key, out value) && long.TryParse(value, out number) ? number : fallback;
		}

		public int Int(string key, int fallback = 0)
		{
			return (int)Long(key, fallback);
		}

		/// <summary>The uuid the request names; INVALID_REQUEST_PARAMETER when it has none.</summary>
		public string RequireUuid()
		{
			string uuid = Str("uuid");
			if (string.IsNullOrEmpty(uuid))
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			return uuid;
		}

		/// <summary>The user named by the query's user_id, or the session's user when it names none.</summary>
		public Player TargetPlayer()
		{
			int userId = Int("user_id");
			if (userId == 0 || userId == Player.User.id)
			{
				return Player;
			}
			return State.FindUser(userId) ?? throw new ApiError(StatusCode.USER_NOT_FOUND);
		}
	}
}
