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
		long lastFootballerId;

		/// <summary>Devices (uuid) that sent save_first_boot.</summary>
		public HashSet<string> FirstBoots { get; } = new HashSet<string>(StringComparer.Ordinal);

		/// <summary>Barcode footballers made by create_barcode_footballer, by id (their BarcodeFootballerData as JSON).</summary>
		public SortedDictionary<int, System.Text.Json.Nodes.JsonObject> BarcodeFootballers { get; } = new SortedDictionary<int, System.Text.Json.Nodes.JsonObject>();

		/// <summary>
		/// The store's record of paid purchases, receipt -> product id: what the store's receipt verification answers. Only a test
		/// that had the billing stand-in approve a payment writes its receipt here; the purchase commands grant nothing else.
		/// </summary>
		public Dictionary<string, string> StoreReceipts { get; } = new Dictionary<string, string>(StringComparer.Ordinal);

		/// <summary>Receipts already granted (a second claim answers ALREADY_PURCHASED).</summary>
		public HashSet<string> UsedReceipts { get; } = new HashSet<string>(StringComparer.Ordinal);

		/// <summary>Friends, proposals, greetings and activity between users (Friendships.cs).</summary>
		public Friendships Friendships { get; } = new Friendships();

		/// <summary>Trades proposed between friends, oldest first (Commands/Trade.cs).</summary>
		public List<Commands.TradeRecord> Trades { get; } = new List<Commands.TradeRecord>();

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

		/// <summary>A user-footballer id no other owned footballer on the server has (the game keys its dictionaries on it).</summary>
		public long NewFootballerId()
		{
			return System.Threading.Interlocked.Increment(ref lastFootballerId);
		}

		/// <summary>Moves the user to another device uuid (null: to none); the uuid's previous user, if any, loses it.</summary>
		public void Rebind(Player player, string uuid)
		{
			Player bound;
			if (player.Uuid != null && byUuid.TryGetValue(player.Uuid, out bound) && bound == player)
			{
				byUuid.Remove(player.Uuid);
			}
			player.Uuid = uuid;
			if (uuid != null)
			{
				byUuid[uuid] = player;
			}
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
