// Game server stand-in: everything the server keeps in memory: users by uuid and id, sessions, first boots.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public sealed class GameState
	{
		readonly Dictionary<string, Player> byUuid = new Dictionary<string, Player>(StringComparer.Ordinal);
		readonly Dictionary<int, Player> byId = new Dictionary<int, Player>();
		readonly Dictionary<string, Player> bySession = new Dictionary<string, Player>(StringComparer.Ordinal);
		int nextUserId = 1;

		/// <summary>Devices (uuid) that sent save_first_boot.</summary>
		public HashSet<string> FirstBoots { get; } = new HashSet<string>(StringComparer.Ordinal);

		public IEnumerable<Player> Players { get { return byId.Values; } }

		public Player FindUuid(string uuid)
		{
			Player player;
			return uuid != null && byUuid.TryGetValue(uuid, out player) ? player : null;
		}

		public Player FindUser(int userId)
		{
			Player player;
			return byId.TryGetValue(userId, out player) ? player : null;
		}

		public Player FindSession(string sessionId)
		{
			Player player;
			return sessionId != null && bySession.TryGetValue(sessionId, out player) ? player : null;
		}

		/// <summary>Adds a user for the uuid with a new user id (User.id set; the rest is the caller's).</summary>
		public Player Add(string uuid)
		{
			var player = new Player { Uuid = uuid };
			player.User.id = nextUserId++;
			byUuid.Add(uuid, player);
			byId.Add(player.User.id, player);
			return player;
		}

		/// <summary>Gives the user a new session id; the previous one stops working.</summary>
		public string StartSession(Player player)
		{
			if (player.SessionId != null)
			{
				bySession.Remove(player.SessionId);
			}
			player.SessionId = Guid.NewGuid().ToString("N");
			bySession.Add(player.SessionId, player);
			return player.SessionId;
		}
	}
}
