// Game server stand-in: realtime matches (the swagger-based Miladex.Bfb.Network messages): the user's realtime team (the one
// saved, else the club's) and RT coins (the item REALTIME_MATCH_BET_ITEM_ID), rooms made by one user and entered by others by
// their key, the room browser, quick-match rooms, the waiting room (kick, leave), and the tournament bracket a started room
// becomes: NPC teams fill the empty first-round slots, each match is decided once both sides have played (a draw is replayed),
// and the champion takes every entered team's bet. Rooms live in memory, keyed by the 7-digit room key and the room session id
// the game keeps; a room not started within REALTIME_MATCH_ROOM_LIFETIME minutes breaks up. Each entered team is checked against
// the room's regulation (master_realtime_match_regulations).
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
		/// <summary>The bracket: slot i of the 15 (8 first-round, 4, 2, 1) holds a team or null.</summary>
		public RealtimeFixture[] Bracket = new RealtimeFixture[15];
		public int Version;
		/// <summary>When the room, still preparing, breaks up.</summary>
		public DateTime Lifetime;

		public int TeamCount { get { return 1 << TournamentType; } }
	}
}

namespace GameServer
{
	/// <summary>A user's progress in a realtime match campaign.</summary>
	public sealed class RealtimeCampaignRecord
	{
		public int Progress;
		/// <summary>The goal was reached (its award given); SuccessShown once the lobby has been told.</summary>
		public bool Achieved;
		public bool SuccessShown;
	}

	/// <summary>A team on one slot of a tournament bracket (the game's TournamentFixture).</summary>
	public sealed class RealtimeFixture
	{
		public int UserId;
		/// <summary>OpponentType: 0 a user's team, 1 an NPC team (UserId: its league_npc_matches id).</summary>
		public int OpponentType;
		public string ClubName = "";
		public int Level;
		public int EmblemId;
		public int? UserScore;
		public int? OpponentScore;
		/// <summary>MatchState: 0 waiting, 1 playing, 2 playing a rematch, 3 won, 4 lost, 5 quit, 6 ended (played, the opponent not yet).</summary>
		public int MatchState;
		public bool Rematch;
		public bool Reward;

		public RealtimeFixture Copy()
		{
			return new RealtimeFixture { UserId = UserId, OpponentType = OpponentType, ClubName = ClubName, Level = Level, EmblemId = EmblemId };
		}
	}
}

namespace GameServer.Commands
{
	public static class Realtime
	{
		// The game's Network.StatusCode values of the realtime match.
		const int IrregularTeam = 901;
		const int NotEnoughItemsToBet = 902;
		const int NoQuickMatchRooms = 904;
		const int KickedByRoomOwner = 909;
		const int IrregularTeamLevel = 911;
		const int UnusedRoomExpired = 912;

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

		/// <summary>
		/// MessageGetRealtimeMatchUserTeam (room_session_id): the user, the team, footballers, formations and RT coins; the campaign
		/// in progress (campaign_id), the user's progress in it and, the first time after its goal was reached, campaign_success_flag 1.
		/// </summary>
		[Command("get_realtime_match_user_team")]
		static JsonObject GetUserTeam(Call call)
		{
			Player player = call.Player;
			string[] campaign = Campaign(call);
			RealtimeCampaignRecord record = campaign == null ? null : CampaignRecord(call, player, campaign);
			bool success = record != null && record.Achieved && !record.SuccessShown;
			if (success)
			{
				record.SuccessShown = true;
			}
			return new JsonObject
			{
				["user"] = Json.From(player.User),
				["user_team"] = Json.From(player.RealtimeTeam ?? player.Team),
				["user_footballers"] = Json.Array(player.Footballers),
				["formation_ids"] = Json.Array(player.Formations),
				["campaign_id"] = campaign == null ? 0 : call.Masters["master_realtime_match_campaign_schedules"].GetInt(campaign, "id"),
				["campaign_success_flag"] = success ? 1 : 0,
				["user_campaign_progress"] = record == null ? 0 : record.Progress,
				["rtcoin_cnt"] = Coins(call, player),
			};
		}

		/// <summary>The master_realtime_match_campaign_schedules row in progress now (start_at &lt;= now &lt; end_at), or null.</summary>
		static string[] Campaign(Call call)
		{
			Masters.Table table = call.Masters["master_realtime_match_campaign_schedules"];
			return table?.Rows.FirstOrDefault(r => At(table.Get(r, "start_at")) <= call.Now && call.Now < At(table.Get(r, "end_at")));
		}

		static RealtimeCampaignRecord CampaignRecord(Call call, Player player, string[] campaign)
		{
			int id = call.Masters["master_realtime_match_campaign_schedules"].GetInt(campaign, "id");
			RealtimeCampaignRecord record;
			if (!player.RealtimeCampaigns.TryGetValue(id, out record))
			{
				record = new RealtimeCampaignRecord();
				player.RealtimeCampaigns[id] = record;
			}
			return record;
		}

		/// <summary>
		/// A realtime match played during a campaign counts towards its goal (goal_achievement_type 1: each match played, 2: each
		/// match won); reaching goal_achievement_cnt gives goal_award_item_cnt of goal_award_item_id once.
		/// </summary>
		static void CountCampaign(Call call, Player player, bool won)
		{
			string[] campaign = Campaign(call);
			if (campaign == null)
			{
				return;
			}
			Masters.Table table = call.Masters["master_realtime_match_campaign_schedules"];
			RealtimeCampaignRecord record = CampaignRecord(call, player, campaign);
			if (record.Achieved || (table.GetInt(campaign, "goal_achievement_type") == 2 && !won))
			{
				return;
			}
			record.Progress++;
			if (record.Progress >= table.GetInt(campaign, "goal_achievement_cnt"))
			{
				record.Achieved = true;
				int item = table.GetInt(campaign, "goal_award_item_id"), count = table.GetInt(campaign, "goal_award_item_cnt");
				if (item == CoinItem(call))
				{
					GiveCoins(call, player, count);
				}
				else
				{
					player.AddItem(item, count);
				}
			}
		}

		/// <summary>
		/// MessageSaveRealtimeMatchUserTeam (room_session_id, user_team): keeps user_team as the user's realtime team, checked as
		/// Legend.TeamOf checks a team.
		/// </summary>
		[Command("save_realtime_match_user_team")]
		static JsonObject SaveUserTeam(Call call)
		{
			JsonObject team = call.Body["user_team"] as JsonObject;
			call.Player.RealtimeTeam = Legend.TeamOf(call.Player, name => { long value; return Json.TryLong(team, name, out value) ? value : 0; });
			return null;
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

		/// <summary>IRREGULAR_REALTIME_MATCH_TEAM_LEVEL for a user outside the regulation's min_level .. max_level.</summary>
		static void CheckLevel(Call call, Player player, int regulationType)
		{
			JsonObject regulation = Regulation(call, regulationType);
			int minLevel = (int)regulation["min_level"], maxLevel = (int)regulation["max_level"];
			if (player.User.level < minLevel || (maxLevel > 0 && player.User.level > maxLevel))
			{
				throw new ApiError(IrregularTeamLevel);
			}
		}

		/// <summary>
		/// Whether the user's realtime team (else the club's) keeps to the regulation as the game's DeckLimit checks it: the eleven's
		/// rarities within deck_cost, none above max_rarities, at least min_barcode barcode footballers, the level in range.
		/// </summary>
		static bool Fits(Call call, Player player, int regulationType)
		{
			JsonObject regulation = Regulation(call, regulationType);
			TeamData team = player.RealtimeTeam ?? player.Team;
			long?[] eleven = { team.user_footballer_id_keeper, team.user_footballer_id1, team.user_footballer_id2, team.user_footballer_id3,
				team.user_footballer_id4, team.user_footballer_id5, team.user_footballer_id6, team.user_footballer_id7,
				team.user_footballer_id8, team.user_footballer_id9, team.user_footballer_id10 };
			var rarities = new List<int>();
			int barcodes = 0;
			foreach (OwnedFootballer owned in eleven.Select(id => player.Footballers.FirstOrDefault(f => f.id == id)).Where(f => f != null))
			{
				JsonObject barcode;
				if (owned.footballer_type == Messages.BarcodeFootballerType && call.State.BarcodeFootballers.TryGetValue(owned.footballer_id, out barcode))
				{
					barcodes++;
					rarities.Add((int)barcode["rarity_id"]);
				}
				else
				{
					rarities.Add(Inbox.Rarity(call, owned.footballer_id));
				}
			}
			Func<string, int> value = name => (int)regulation[name];
			return (value("deck_cost") == 0 || rarities.Sum() <= value("deck_cost"))
				&& (value("max_rarities") == 0 || rarities.All(r => r <= value("max_rarities")))
				&& barcodes >= value("min_barcode")
				&& player.User.level >= value("min_level") && (value("max_level") == 0 || player.User.level <= value("max_level"));
		}

		/// <summary>
		/// 1 when the RT coins the user holds and the most the room can give (every team's bet, the bet row's participant and
		/// champion coins) go past REALTIME_MATCH_COIN_POSSESSION_LIMIT_CNT: what is over it would not be received.
		/// </summary>
		static int UpperLimitFlag(Call call, Player player, RealtimeRoom room)
		{
			string[] row = AwardRow(call, room);
			Masters.Table table = call.Masters["master_realtime_bet_items"];
			int awards = row == null ? 0 : table.GetInt(row, "award_coin_participant") + table.GetInt(row, "award_coin_champion");
			return Coins(call, player) + room.BetItemCount * room.TeamCount + awards > CoinLimit(call) ? 1 : 0;
		}

		static int CoinLimit(Call call)
		{
			return Shop.Constant(call, "REALTIME_MATCH_COIN_POSSESSION_LIMIT_CNT", int.MaxValue);
		}

		/// <summary>Gives RT coins up to the possession limit; what is over it is not received.</summary>
		static void GiveCoins(Call call, Player player, int count)
		{
			player.AddItem(CoinItem(call), Math.Max(0, Math.Min(count, CoinLimit(call) - Coins(call, player))));
		}

		/// <summary>The bet row of the room's regulation without a bet: the RT coins a tournament gives (participant, champion).</summary>
		static string[] AwardRow(Call call, RealtimeRoom room)
		{
			Masters.Table table = call.Masters["master_realtime_bet_items"];
			return table?.Rows.FirstOrDefault(r => table.GetInt(r, "regulation_type") == room.RegulationType && table.GetInt(r, "bet_item_cnt") == 0);
		}

		/// <summary>
		/// MessageCreateRealtimeMatchRoom (is_private_room, room_name, room_type, tournament_type, room_owner_observer, regulation_type,
		/// regulation_info {bet_item_cnt ...}): a room with a new 7-digit key; the owner enters it when it plays (room_owner_observer 1)
		/// and stakes the bet. NOT_ENOUGH_ITEMS_TO_BET without the coins; IRREGULAR_REALTIME_MATCH_TEAM_LEVEL for an owner outside the
		/// regulation's levels. rtcoin_upper_limit_flag: see UpperLimitFlag.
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
				CheckLevel(call, player, room.RegulationType);
			}
			room.Lifetime = call.Now.AddMinutes(Shop.Constant(call, "REALTIME_MATCH_ROOM_LIFETIME", 30));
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
				["rtcoin_upper_limit_flag"] = plays ? UpperLimitFlag(call, player, room) : 0,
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
		/// A user kicked from the room gets KICKED_FROM_REALTIME_ROOM_BY_ROOM_OWNER; an unknown room tournament_state 0; a room broken
		/// up (its lifetime passed before it started) UNUSED_ROOM_EXPIRED. Each entry's regulation_state is whether its team keeps
		/// to the room's regulation; room_lifetime the time a preparing room breaks up.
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
				if (room.State == 1 && call.Now >= room.Lifetime)
				{
					BreakUp(call, room);
				}
				if (room.State == 9)
				{
					throw new ApiError(UnusedRoomExpired);
				}
				for (int i = 0; i < room.Entries.Length; i++)
				{
					Player entered = room.Entries[i].HasValue ? call.State.FindUser(room.Entries[i].Value) : null;
					if (entered != null)
					{
						// RegulationState: 2 ready, 0 a team outside the room's regulation
						int state = Fits(call, entered, room.RegulationType) ? 2 : 0;
						entries["position_" + (i + 1)] = new JsonObject { ["user"] = Json.From(entered.User), ["regulation_state"] = state };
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
				["is_team_registered"] = player.RealtimeTeam != null ? 1 : 0,
				["room_key"] = room.Key,
				["room_name"] = room.Name,
				["tournament_type"] = room.TournamentType,
				["regulation_type"] = room.RegulationType,
				["regulation_name"] = RegulationName(call, room.RegulationType),
				["bet_item_cnt"] = room.BetItemCount,
				["room_lifetime"] = room.State == 1 ? Time(room.Lifetime) : "",
				["is_private_room"] = room.IsPrivate,
			};
		}

		static RealtimeRoom RoomByKey(Call call, int key)
		{
			lock (Gate)
			{
				return RoomsOf(call.State).FirstOrDefault(r => r.Key == key && r.State != 9 && !(r.State == 1 && call.Now >= r.Lifetime));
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
		/// (NOT_ENOUGH_ITEMS_TO_BET without it; IRREGULAR_REALTIME_MATCH_TEAM_LEVEL outside the regulation's levels); a user already
		/// in the room keeps its place. room_state tells a full, fixed or missing room. A quick-match room starts its tournament
		/// once full.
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
					CheckLevel(call, player, room.RegulationType);
					int free = Array.FindIndex(room.Entries, 0, room.TeamCount, e => !e.HasValue);
					room.Entries[free] = player.Id;
					room.Kicked.Remove(player.Id);
					room.Version++;
					player.AddItem(CoinItem(call), -room.BetItemCount);
					inside = true;
					if (room.RoomType == 2 && RoomStateFor(room) == 2)
					{
						Start(call, room);
					}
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
				["rtcoin_upper_limit_flag"] = state == 0 ? UpperLimitFlag(call, player, room) : 0,
			};
		}

		/// <summary>
		/// MessageBrowseRealtimeMatchRooms (target_type 1 all, 2 without a bet, 3 with a bet): the public rooms still taking
		/// entries, newest first.
		/// </summary>
		[Command("browse_realtime_match_rooms")]
		static JsonObject BrowseRooms(Call call)
		{
			int target = call.Int("target_type", 1);
			var rooms = new JsonArray();
			lock (Gate)
			{
				foreach (RealtimeRoom room in Enumerable.Reverse(RoomsOf(call.State)))
				{
					if (room.IsPrivate != 0 || room.RoomType != 1 || RoomStateFor(room) != 0 || (target == 2 && room.BetItemCount > 0) || (target == 3 && room.BetItemCount <= 0))
					{
						continue;
					}
					rooms.Add(new JsonObject
					{
						["room_key"] = room.Key,
						["tournament_name"] = room.Name,
						["regulation_type"] = room.RegulationType,
						["entry"] = room.Entries.Count(e => e.HasValue),
						["capacity"] = room.TeamCount,
						["bet_count"] = room.BetItemCount,
					});
				}
			}
			return new JsonObject { ["public_rooms"] = rooms };
		}

		const int NotEnoughNumToStart = 905;
		const int TournamentNotFound = 910;

		/// <summary>The room the session user is in by its room_session_id; TOURNAMENT_NOT_FOUND without one.</summary>
		static RealtimeRoom RequireRoom(Call call)
		{
			RealtimeRoom room = RoomOf(call, call.Str("room_session_id"));
			if (room == null)
			{
				throw new ApiError(TournamentNotFound);
			}
			return room;
		}

		/// <summary>Takes the user out of a room still preparing and gives the bet back.</summary>
		static void Remove(Call call, RealtimeRoom room, int userId)
		{
			int at = Array.IndexOf(room.Entries, (int?)userId);
			Player player = call.State.FindUser(userId);
			if (at >= 0)
			{
				room.Entries[at] = null;
				room.Version++;
				player?.AddItem(CoinItem(call), room.BetItemCount);
			}
			if (player != null && player.RoomSessionId == room.SessionId)
			{
				player.RoomSessionId = "";
			}
		}

		/// <summary>A room still preparing breaks up (its owner left, or its lifetime passed): every bet goes back.</summary>
		static void BreakUp(Call call, RealtimeRoom room)
		{
			foreach (int userId in room.Entries.Where(e => e.HasValue).Select(e => e.Value).ToList())
			{
				Remove(call, room, userId);
			}
			room.State = 9;
			room.Version++;
		}

		/// <summary>MessageKickUserFromRealtimeMatchRoom (room_session_id, target_user_id): the owner sends a team out; its bet goes back.</summary>
		[Command("kick_user_from_realtime_match_room")]
		static JsonObject KickUser(Call call)
		{
			RealtimeRoom room = RequireRoom(call);
			int target = call.Int("target_user_id");
			lock (Gate)
			{
				if (room.OwnerId == call.Player.Id && target != call.Player.Id && room.State == 1)
				{
					Remove(call, room, target);
					room.Kicked.Add(target);
				}
			}
			return new JsonObject();
		}

		/// <summary>
		/// MessageLeaveRealtimeMatchRoom (room_session_id): before the tournament the user's team leaves and its bet goes back (the
		/// owner leaving breaks the room up: every bet goes back); during it the user withdraws (quit) and the opponent goes on.
		/// </summary>
		[Command("leave_realtime_match_room")]
		static JsonObject LeaveRoom(Call call)
		{
			Player player = call.Player;
			RealtimeRoom room = RoomOf(call, call.Str("room_session_id"));
			lock (Gate)
			{
				if (room != null && room.State == 1)
				{
					if (room.OwnerId == player.Id)
					{
						BreakUp(call, room);
					}
					Remove(call, room, player.Id);
				}
				else if (room != null && room.State == 2)
				{
					int slot = CurrentSlot(room, player.Id);
					if (slot >= 0 && slot != ChampionSlot(room) && room.Bracket[slot].MatchState != 4)
					{
						room.Bracket[slot].MatchState = 5;
						RealtimeFixture partner = room.Bracket[slot ^ 1];
						if (partner != null)
						{
							Advance(call, room, slot ^ 1, slot);
						}
					}
				}
			}
			if (room != null && player.RoomSessionId == room.SessionId)
			{
				player.RoomSessionId = "";
			}
			return new JsonObject();
		}

		/// <summary>The slot a bracket moves its winner of slot i to (8 first-round slots, 4, 2, 1).</summary>
		static int NextSlot(int slot)
		{
			return slot < 8 ? 8 + slot / 2 : slot < 12 ? 12 + (slot - 8) / 2 : 14;
		}

		/// <summary>The champion's slot of a tournament of the room's team count (2: 8, 4: 12, 8: 14).</summary>
		static int ChampionSlot(RealtimeRoom room)
		{
			return room.TeamCount == 2 ? 8 : room.TeamCount == 4 ? 12 : 14;
		}

		static int PhaseOf(int slot)
		{
			return slot < 8 ? 1 : slot < 12 ? 2 : slot < 14 ? 3 : 4;
		}

		/// <summary>The furthest slot the user's team has reached, or -1.</summary>
		static int CurrentSlot(RealtimeRoom room, int userId)
		{
			for (int i = room.Bracket.Length - 1; i >= 0; i--)
			{
				if (room.Bracket[i] != null && room.Bracket[i].OpponentType == 0 && room.Bracket[i].UserId == userId)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// The team on slot winner goes on, the one on slot loser is out. At the champion's slot the tournament ends, the champion
		/// takes the pot (every entered team's bet) and the regulation's award_coin_champion, each entered team
		/// award_coin_participant (RT coins up to the possession limit). An NPC team meeting another NPC team wins at once.
		/// </summary>
		static void Advance(Call call, RealtimeRoom room, int winner, int loser)
		{
			room.Bracket[winner].MatchState = 3;
			if (room.Bracket[loser].MatchState != 5)
			{
				room.Bracket[loser].MatchState = 4;
			}
			int next = NextSlot(winner);
			room.Bracket[next] = room.Bracket[winner].Copy();
			room.Version++;
			if (next == ChampionSlot(room))
			{
				RealtimeFixture champion = room.Bracket[next];
				champion.MatchState = 3;
				champion.Reward = true;
				room.State = 3;
				Player player = champion.OpponentType == 0 ? call.State.FindUser(champion.UserId) : null;
				int teams = room.Bracket.Take(room.TeamCount).Count(f => f != null && f.OpponentType == 0);
				string[] row = AwardRow(call, room);
				Masters.Table table = call.Masters["master_realtime_bet_items"];
				foreach (RealtimeFixture entered in room.Bracket.Take(room.TeamCount).Where(f => f != null && f.OpponentType == 0))
				{
					Player user = call.State.FindUser(entered.UserId);
					int coins = row == null ? 0 : table.GetInt(row, "award_coin_participant");
					if (user == player)
					{
						coins += room.BetItemCount * teams + (row == null ? 0 : table.GetInt(row, "award_coin_champion"));
					}
					if (user != null)
					{
						GiveCoins(call, user, coins);
					}
				}
				return;
			}
			RealtimeFixture partner = room.Bracket[next ^ 1];
			if (partner != null && partner.OpponentType == 1 && room.Bracket[next].OpponentType == 1)
			{
				Advance(call, room, Math.Min(next, next ^ 1), Math.Max(next, next ^ 1));
			}
		}

		/// <summary>
		/// Decides the match of slot and its partner once both have played: against an NPC team the user's own game counts; between
		/// two users each plays the other's team and the goals of both games add up. A draw is replayed (a rematch).
		/// </summary>
		static void Decide(Call call, RealtimeRoom room, int slot)
		{
			RealtimeFixture own = room.Bracket[slot];
			RealtimeFixture partner = room.Bracket[slot ^ 1];
			if (partner == null || own.MatchState != 6)
			{
				return;
			}
			int ownTotal, partnerTotal;
			if (partner.OpponentType == 1)
			{
				ownTotal = own.UserScore ?? 0;
				partnerTotal = own.OpponentScore ?? 0;
			}
			else if (partner.MatchState == 6)
			{
				ownTotal = (own.UserScore ?? 0) + (partner.OpponentScore ?? 0);
				partnerTotal = (partner.UserScore ?? 0) + (own.OpponentScore ?? 0);
			}
			else
			{
				return;
			}
			if (ownTotal == partnerTotal)
			{
				foreach (RealtimeFixture fixture in new[] { own, partner }.Where(f => f.OpponentType == 0))
				{
					fixture.MatchState = 0;
					fixture.Rematch = true;
					fixture.UserScore = fixture.OpponentScore = null;
				}
				room.Version++;
				return;
			}
			if (ownTotal > partnerTotal)
			{
				Advance(call, room, slot, slot ^ 1);
			}
			else
			{
				Advance(call, room, slot ^ 1, slot);
			}
		}

		/// <summary>
		/// MessageStartRealtimeMatchTournament (room_session_id): the owner starts; the entered teams take the first-round slots in
		/// order, NPC teams (league_npc_matches) fill the rest. NOT_ENOUGH_NUM_TO_START_TOURNAMENT with fewer than two teams,
		/// IRREGULAR_REALTIME_MATCH_TEAM while a team is outside the room's regulation.
		/// </summary>
		[Command("start_realtime_match_tournament")]
		static JsonObject StartTournament(Call call)
		{
			RealtimeRoom room = RequireRoom(call);
			lock (Gate)
			{
				if (room.State == 1)
				{
					if (room.Entries.Where(e => e.HasValue).Any(e => !Fits(call, call.State.FindUser(e.Value), room.RegulationType)))
					{
						throw new ApiError(IrregularTeam);
					}
					Start(call, room);
				}
			}
			return new JsonObject { ["user"] = Json.From(call.Player.User), ["tournament_type"] = room.TournamentType };
		}

		/// <summary>The room's tournament begins (see start_realtime_match_tournament).</summary>
		static void Start(Call call, RealtimeRoom room)
		{
			List<int> teams = room.Entries.Where(e => e.HasValue).Select(e => e.Value).ToList();
			if (teams.Count < 2)
			{
				throw new ApiError(NotEnoughNumToStart);
			}
			Masters.Table npcMatches = call.Masters["league_npc_matches"];
			Masters.Table npcClubs = call.Masters["npc_clubs"];
			for (int i = 0; i < room.TeamCount; i++)
			{
				if (i < teams.Count)
				{
					UserData user = call.State.FindUser(teams[i]).User;
					room.Bracket[i] = new RealtimeFixture { UserId = user.id, ClubName = user.club_name, Level = user.level, EmblemId = user.emblem_id };
					continue;
				}
				int npcId = i - teams.Count + 1;
				string[] match = npcMatches?.Find("id", npcId.ToString()) ?? npcMatches?.Find("id", "1");
				string[] club = match == null ? null : npcClubs?.Find("id", npcMatches.Get(match, "npc_club_id"));
				room.Bracket[i] = new RealtimeFixture
				{
					UserId = npcId,
					OpponentType = 1,
					ClubName = club == null ? "" : npcClubs.Get(club, "name"),
					Level = club == null ? 1 : npcClubs.GetInt(club, "level"),
					EmblemId = club == null ? 0 : npcClubs.GetInt(club, "emblem_id"),
				};
			}
			room.State = 2;
			room.Version++;
			for (int i = 0; i < room.TeamCount; i += 2)
			{
				if (room.Bracket[i].OpponentType == 1 && room.Bracket[i + 1].OpponentType == 1)
				{
					Advance(call, room, i, i + 1);
				}
			}
		}

		static JsonObject Opponent(Call call, Player other)
		{
			var barcodes = new JsonArray();
			foreach (OwnedFootballer owned in other.Footballers.Where(f => f.footballer_type == Messages.BarcodeFootballerType))
			{
				JsonObject barcode;
				if (call.State.BarcodeFootballers.TryGetValue(owned.footballer_id, out barcode))
				{
					barcodes.Add(barcode.DeepClone());
				}
			}
			return new JsonObject
			{
				["user"] = Json.From(other.User),
				["user_team"] = Json.From(other.RealtimeTeam ?? other.Team),
				["user_footballers"] = Json.Array(other.Footballers),
				["barcode_footballers"] = barcodes,
			};
		}

		/// <summary>
		/// MessageGetRealtimeMatchTournamentInfo (room_session_id): the bracket's 15 slots, the user's phase, and the opponent the user
		/// meets next (a user's team, or npc_id) while the user's match waits to be played.
		/// </summary>
		[Command("get_realtime_match_tournament_info")]
		static JsonObject GetTournamentInfo(Call call)
		{
			RealtimeRoom room = RequireRoom(call);
			var reply = new JsonObject
			{
				["room_hash_value"] = Hash(room),
				["tournament_type"] = room.TournamentType,
				["tournament_state"] = room.State,
			};
			lock (Gate)
			{
				int slot = CurrentSlot(room, call.Player.Id);
				reply["current_phase"] = slot < 0 ? 0 : PhaseOf(slot);
				RealtimeFixture own = slot < 0 ? null : room.Bracket[slot];
				RealtimeFixture partner = slot < 0 || slot == ChampionSlot(room) ? null : room.Bracket[slot ^ 1];
				if (room.State == 2 && own != null && own.MatchState == 0 && partner != null)
				{
					if (partner.OpponentType == 1)
					{
						reply["npc_id"] = partner.UserId;
					}
					else
					{
						reply["current_opponent_user"] = Opponent(call, call.State.FindUser(partner.UserId));
					}
				}
				reply["is_rematch"] = own != null && own.Rematch ? 1 : 0;
				var arrangement = new JsonObject();
				for (int i = 0; i < room.Bracket.Length; i++)
				{
					RealtimeFixture f = room.Bracket[i];
					if (f == null)
					{
						continue;
					}
					int phase = PhaseOf(i);
					int position = i - (phase == 1 ? 0 : phase == 2 ? 8 : phase == 3 ? 12 : 14) + 1;
					arrangement["phase_" + phase + "_position_" + position + "_user_info"] = new JsonObject
					{
						["user_id"] = f.UserId,
						["opponent_type"] = f.OpponentType,
						["club_name"] = f.ClubName,
						["level"] = f.Level,
						["emblem_id"] = f.EmblemId,
						["user_score"] = f.UserScore?.ToString() ?? "",
						["opponent_score"] = f.OpponentScore?.ToString() ?? "",
						["match_state"] = f.MatchState,
						["limit_time"] = "",
						["time_out_flag"] = 0,
						["time_out_check_flag"] = 0,
						["leave_flag"] = f.MatchState == 5 ? 1 : 0,
						["reward_flag"] = f.Reward ? 1 : 0,
					};
				}
				reply["realtime_match_tournament_info"] = arrangement;
			}
			return reply;
		}

		static string[] BetRow(Call call, RealtimeRoom room)
		{
			Masters.Table table = call.Masters["master_realtime_bet_items"];
			return table?.Rows.FirstOrDefault(r => table.GetInt(r, "regulation_type") == room.RegulationType && table.GetInt(r, "bet_item_cnt") == room.BetItemCount);
		}

		/// <summary>
		/// MessageStartRealtimeMatch (room_session_id, opponent_type, opponent_id): the user's match begins (a transaction); it takes
		/// the bet row's match_point_cost, except on a rematch.
		/// </summary>
		[Command("start_realtime_match")]
		static JsonObject StartMatch(Call call)
		{
			RealtimeRoom room = RequireRoom(call);
			UserData user = call.Player.User;
			lock (Gate)
			{
				int slot = CurrentSlot(room, user.id);
				if (room.State != 2 || slot < 0 || room.Bracket[slot].MatchState != 0)
				{
					throw new ApiError(TournamentNotFound);
				}
				RealtimeFixture own = room.Bracket[slot];
				string[] row = BetRow(call, room);
				if (!own.Rematch && row != null)
				{
					user.match_point = Math.Max(0, user.match_point - call.Masters["master_realtime_bet_items"].GetInt(row, "match_point_cost"));
				}
				own.MatchState = own.Rematch ? 2 : 1;
				room.Version++;
			}
			return new JsonObject { ["transaction_id"] = Guid.NewGuid().ToString("N") };
		}

		/// <summary>
		/// MessageSaveRealtimeMatch (transaction_id, room_session_id, opponent_type, opponent_id, user_score, opponent_score ...): keeps the
		/// user's game on the bracket, decides the match when both have played, and gives the bet row's supporters and game points;
		/// the match counts towards the campaign in progress, and a quick-match room's clears the young challenge's quick-match mission.
		/// </summary>
		[Command("save_realtime_match")]
		static JsonObject SaveMatch(Call call)
		{
			RealtimeRoom room = RequireRoom(call);
			Player player = call.Player;
			lock (Gate)
			{
				int slot = CurrentSlot(room, player.Id);
				if (slot < 0 || (room.Bracket[slot].MatchState != 1 && room.Bracket[slot].MatchState != 2))
				{
					throw new ApiError(TournamentNotFound);
				}
				RealtimeFixture own = room.Bracket[slot];
				own.UserScore = call.Int("user_score");
				own.OpponentScore = call.Int("opponent_score");
				own.MatchState = 6;
				room.Version++;
				string[] row = BetRow(call, room);
				if (row != null)
				{
					Masters.Table table = call.Masters["master_realtime_bet_items"];
					string outcome = own.UserScore > own.OpponentScore ? "win" : own.UserScore < own.OpponentScore ? "lose" : "draw";
					player.User.supporter_cnt += table.GetInt(row, "award_" + outcome + "_supporter_cnt");
					player.User.game_point += table.GetInt(row, "award_game_point");
				}
				CountCampaign(call, player, own.UserScore > own.OpponentScore);
				if (room.RoomType == 2)
				{
					Challenge.Clear(call, player, Challenge.RtQuickMatch);
				}
				Decide(call, room, slot);
			}
			return new JsonObject { ["user"] = Json.From(player.User), ["user_footballers"] = Json.Array(player.Footballers) };
		}

		/// <summary>MessageReflectTournamentResults (room_session_id): after a match the game shows its result; nothing is answered.</summary>
		[Command("reflect_tournament_results")]
		static JsonObject ReflectResults(Call call)
		{
			return new JsonObject();
		}

		/// <summary>
		/// MessageGetRealtimeQuickMatchInfo: the key of a quick-match room still taking teams (not one the user is in);
		/// NO_QUICK_MATCH_ROOMS without one (the game then makes one).
		/// </summary>
		[Command("get_realtime_quick_match_info")]
		static JsonObject GetQuickMatchInfo(Call call)
		{
			lock (Gate)
			{
				RealtimeRoom room = RoomsOf(call.State).FirstOrDefault(r => r.RoomType == 2 && RoomStateFor(r) == 0 && !r.Entries.Contains(call.Player.Id));
				if (room == null)
				{
					throw new ApiError(NoQuickMatchRooms);
				}
				return new JsonObject { ["room_key"] = room.Key };
			}
		}

		/// <summary>A hash of the room's state that changes whenever its entries or progress do (the game shows its first 7 letters).</summary>
		static string Hash(RealtimeRoom room)
		{
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(room.SessionId + "/" + room.Version + "/" + room.State);
			return Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(bytes)).ToLowerInvariant();
		}

		static DateTime At(string text)
		{
			return DateTime.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
		}

		static string Time(DateTime time)
		{
			return time.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
		}

		static string RegulationName(Call call, int regulationType)
		{
			Masters.Table table = call.Masters["master_realtime_match_regulations"];
			string[] row = table?.Find("id", regulationType.ToString());
			return row == null ? "" : table.Get(row, "name");
		}
	}
}
