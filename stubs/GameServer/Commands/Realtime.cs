// Game server stand-in: realtime matches (the swagger-based Miladex.Bfb.Network messages): the user's realtime team and RT
// coins (the item REALTIME_MATCH_BET_ITEM_ID), rooms made by one user and entered by others by their key, the room browser,
// the waiting room (kick, leave), and the tournament bracket a started room becomes. Rooms live in memory, keyed by the
// 7-digit room key and the room session id the game keeps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>A realtime match room as the server keeps it.</summary>
	public sealed class RealtimeRoom
	{
		public int Key;
		public string SessionId;
		public string Name;
		/// <summary>RoomType: 1 standard, 2 quick match.</summary>
		public int RoomType = 1;
		/// <summary>TournamentType: 1 two teams, 2 four, 3 eight.</summary>
		public int TournamentType = 2;
		public int RegulationType = 1;
		public int BetItemCount;
		public int IsPrivate;
		public int OwnerId;
		/// <summary>RoomOwnerRole: 1 the owner plays, 0 the owner only watches.</summary>
		public int OwnerRole = 1;
		/// <summary>TournamentState: 1 preparing, 2 in progress, 3 ended, 9 cancelled.</summary>
		public int State = 1;
		/// <summary>The entered users' ids by position (0-based), null for an empty slot.</summary>
		public int?[] Entries = new int?[8];
		public HashSet<int> Kicked = new HashSet<int>();
		/// <summary>The bracket: slot i of the 15 (8 first-round, 4, 2, 1) holds a user id or null.</summary>
		public int?[] Bracket = new int?[15];
		public int Phase;
		public int Version;

		public int TeamCount { get { return 1 << TournamentType; } }
	}
}

namespace GameServer.Commands
{
	public static class Realtime
	{
		// The game's Network.StatusCode values of the realtime match.
		const int NotEnoughItemsToBet = 902;
		const int NoQuickMatchRooms = 904;
		const int KickedByRoomOwner = 909;
		const int IrregularTeamLevel = 911;

		static readonly object Gate = new object();
		static readonly Dictionary<GameState, List<RealtimeRoom>> Rooms = new Dictionary<GameState, List<RealtimeRoom>>();

		public static List<RealtimeRoom> RoomsOf(GameState state)
		{
			lock (Gate)
			{
				List<RealtimeRoom> rooms;
				if (!Rooms.TryGetValue(state, out rooms))
				{
					rooms = new List<RealtimeRoom>();
					Rooms[state] = rooms;
				}
				return rooms;
			}
		}

		static int CoinItem(Call call)
		{
			return Shop.Constant(call, "REALTIME_MATCH_BET_ITEM_ID", 0);
		}

		static int Coins(Call call, Player player)
		{
			int have;
			player.Items.TryGetValue(CoinItem(call), out have);
			return have;
		}

		/// <summary>MessageGetRealtimeMatchUserTeam (room_session_id): the user, the team, footballers, formations and RT coins.</summary>
		[Command("get_realtime_match_user_team")]
		static JsonObject GetUserTeam(Call call)
		{
			Player player = call.Player;
			return new JsonObject
			{
				["user"] = Json.From(player.User),
				["user_team"] = Json.From(player.Team),
				["user_footballers"] = Json.Array(player.Footballers),
				["formation_ids"] = Json.Array(player.Formations),
				["campaign_id"] = 0,
				["campaign_success_flag"] = 0,
				["user_campaign_progress"] = 0,
				["rtcoin_cnt"] = Coins(call, player),
			};
		}
		static RealtimeRoom RoomOf(Call call, string sessionId)
		{
			lock (Gate)
			{
				return RoomsOf(call.State).FirstOrDefault(r => r.SessionId == sessionId && !string.IsNullOrEmpty(sessionId));
			}
		}

		static JsonObject Regulation(Call call, int regulationType)
		{
			Masters.Table table = call.Masters["master_realtime_match_regulations"];
			string[] row = table?.Find("id", regulationType.ToString());
			var regulation = new JsonObject();
			foreach (string column in new[] { "min_level", "max_level", "max_rarities", "min_barcode", "max_legend", "deck_cost",
				"rare7_legend_num", "rare6_legend_num", "rare5_legend_num", "max_friends", "max_reserves", "award_finish_exp" })
			{
				regulation[column] = row == null ? 0 : table.GetInt(row, column);
			}
			return regulation;
		}

		/// <summary>
		/// MessageCreateRealtimeMatchRoom (is_private_room, room_name, room_type, tournament_type, room_owner_observer, regulation_type,
		/// regulation_info {bet_item_cnt ...}): a room with a new 7-digit key; the owner enters it when it plays (room_owner_observer 1)
		/// and stakes the bet. NOT_ENOUGH_ITEMS_TO_BET without the coins; IRREGULAR_REALTIME_MATCH_TEAM_LEVEL for an owner above the
		/// regulation's max_level.
		/// </summary>
		[Command("create_realtime_match_room")]
		static JsonObject CreateRoom(Call call)
		{
			Player player = call.Player;
			JsonObject info = call.Body["regulation_info"] as JsonObject;
			int bet = 0;
			if (info != null)
			{
				Json.TryInt(info, "bet_item_cnt", out bet);
			}
			var room = new RealtimeRoom
			{
				Name = call.Str("room_name") ?? "",
				RoomType = call.Int("room_type", 1),
				TournamentType = Math.Max(1, Math.Min(3, call.Int("tournament_type", 2))),
				RegulationType = call.Int("regulation_type", 1),
				BetItemCount = bet,
				IsPrivate = call.Int("is_private_room"),
				OwnerId = player.Id,
				OwnerRole = call.Int("room_owner_observer", 1),
			};
			bool plays = room.OwnerRole == 1;
			if (plays)
			{
				if (Coins(call, player) < bet)
				{
					throw new ApiError(NotEnoughItemsToBet);
				}
				int maxLevel = (int)Json.ToLong(Regulation(call, room.RegulationType)["max_level"]);
				if (maxLevel > 0 && player.User.level > maxLevel)
				{
					throw new ApiError(IrregularTeamLevel);
				}
			}
			lock (Gate)
			{
				List<RealtimeRoom> rooms = RoomsOf(call.State);
				var random = new Random(rooms.Count * 7919 + player.Id);
				do
				{
					room.Key = random.Next(1000000, 10000000);
				}
				while (rooms.Any(r => r.Key == room.Key));
				room.SessionId = Guid.NewGuid().ToString("N");
				if (plays)
				{
					room.Entries[0] = player.Id;
					player.AddItem(CoinItem(call), -bet);
				}
				rooms.Add(room);
			}
			player.RoomSessionId = room.SessionId;
			return new JsonObject
			{
				["user"] = Json.From(player.User),
				["room_key"] = room.Key,
				["room_session_id"] = room.SessionId,
				["rtcoin_upper_limit_flag"] = 0,
			};
		}

		/// <summary>MessageGetRealtimeMatchRegulation (room_session_id): the room's regulation from master_realtime_match_regulations.</summary>
		[Command("get_realtime_match_regulation")]
		static JsonObject GetRegulation(Call call)
		{
			RealtimeRoom room = RoomOf(call, call.Str("room_session_id"));
			return new JsonObject { ["tournament_regulation"] = Regulation(call, room == null ? 1 : room.RegulationType) };
		}

		/// <summary>
		/// MessageGetRealtimeMatchRoomInfo (room_session_id): the room, its entries by position and the asking user's part in it.
		/// A user kicked from the room gets KICKED_FROM_REALTIME_ROOM_BY_ROOM_OWNER; an unknown room tournament_state 0.
		/// </summary>
		[Command("get_realtime_match_room_info")]
		static JsonObject GetRoomInfo(Call call)
		{
			Player player = call.Player;
			RealtimeRoom room = RoomOf(call, call.Str("room_session_id"));
			if (room == null)
			{
				return new JsonObject { ["tournament_state"] = 0, ["room_entries"] = new JsonObject() };
			}
			if (room.Kicked.Contains(player.Id))
			{
				throw new ApiError(KickedByRoomOwner);
			}
			var entries = new JsonObject();
			lock (Gate)
			{
				for (int i = 0; i < room.Entries.Length; i++)
				{
					Player entered = room.Entries[i].HasValue ? call.State.FindUser(room.Entries[i].Value) : null;
					if (entered != null)
					{
						entries["position_" + (i + 1)] = new JsonObject { ["user"] = Json.From(entered.User), ["regulation_state"] = 2 };
					}
				}
			}
			return new JsonObject
			{
				["room_hash_value"] = Hash(room),
				["room_type"] = room.RoomType,
				["tournament_state"] = room.State,
				["room_entries"] = entries,
				["is_room_owner"] = room.OwnerId == player.Id ? 1 : 0,
				["is_team_registered"] = 1,
				["room_key"] = room.Key,
				["room_name"] = room.Name,
				["tournament_type"] = room.TournamentType,
				["regulation_type"] = room.RegulationType,
				["regulation_name"] = RegulationName(call, room.RegulationType),
				["bet_item_cnt"] = room.BetItemCount,
				["room_lifetime"] = "",
				["is_private_room"] = room.IsPrivate,
			};
		}

		static RealtimeRoom RoomByKey(Call call, int key)
		{
			lock (Gate)
			{
				return RoomsOf(call.State).FirstOrDefault(r => r.Key == key && r.State != 9);
			}
		}

		/// <summary>RoomState of a room for one who would enter it: 0 ready, 1 non-existent, 2 full, 3 fixed (its tournament begun).</summary>
		static int RoomStateFor(RealtimeRoom room)
		{
			if (room == null)
			{
				return 1;
			}
			if (room.State != 1)
			{
				return 3;
			}
			return room.Entries.Take(room.TeamCount).All(e => e.HasValue) ? 2 : 0;
		}

		/// <summary>MessageConfirmRealtimeMatchRoomEntrance (room_key): the room's name, bet, regulation and whether it can be entered.</summary>
		[Command("confirm_realtime_match_room_entrance")]
		static JsonObject ConfirmRoomEntrance(Call call)
		{
			RealtimeRoom room = RoomByKey(call, call.Int("room_key"));
			return new JsonObject
			{
				["room_name"] = room == null ? "" : room.Name,
				["bet_item_cnt"] = room == null ? 0 : room.BetItemCount,
				["regulation_type"] = room == null ? 1 : room.RegulationType,
				["room_state"] = RoomStateFor(room),
			};
		}

		/// <summary>
		/// MessageEnterRealtimeMatchRoom (room_key): the user takes the first free position and stakes the room's bet
		/// (NOT_ENOUGH_ITEMS_TO_BET without it); a user already in the room keeps its place. room_state tells a full,
		/// fixed or missing room.
		/// </summary>
		[Command("enter_realtime_match_room")]
		static JsonObject EnterRoom(Call call)
		{
			Player player = call.Player;
			RealtimeRoom room = RoomByKey(call, call.Int("room_key"));
			int state = RoomStateFor(room);
			lock (Gate)
			{
				bool inside = room != null && room.Entries.Contains(player.Id);
				if (room != null && !inside && state == 0)
				{
					if (Coins(call, player) < room.BetItemCount)
					{
						throw new ApiError(NotEnoughItemsToBet);
					}
					int free = Array.FindIndex(room.Entries, 0, room.TeamCount, e => !e.HasValue);
					room.Entries[free] = player.Id;
					room.Kicked.Remove(player.Id);
					room.Version++;
					player.AddItem(CoinItem(call), -room.BetItemCount);
					inside = true;
				}
				if (inside)
				{
					state = 0;
					player.RoomSessionId = room.SessionId;
				}
			}
			return new JsonObject
			{
				["room_session_id"] = state == 0 ? room.SessionId : "",
				["room_state"] = state,
				["tournament_type"] = room == null ? 0 : room.TournamentType,
				["rtcoin_upper_limit_flag"] = 0,
			};
		}

		/// <summary>A hash of the room's state that changes whenever its entries or progress do (the game shows its first 7 letters).</summary>
		static string Hash(RealtimeRoom room)
		{
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(room.SessionId + "/" + room.Version + "/" + room.State);
			return Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(bytes)).ToLowerInvariant();
		}

		static string RegulationName(Call call, int regulationType)
		{
			Masters.Table table = call.Masters["master_realtime_match_regulations"];
			string[] row = table?.Find("id", regulationType.ToString());
			return row == null ? "" : table.Get(row, "name");
		}
	}
}
