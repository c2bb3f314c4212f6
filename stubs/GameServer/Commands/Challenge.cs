// Game server stand-in: the challenge missions (Tutorial2Scene, tutorial2.status): save_team_established clears the first
// mission once the team is full, save_user_team (Club.cs) the team change; while the challenge is on (tutorial2.progress 1) a
// mission is cleared once, its status bit set and its challenge_event_awards items given, a challenge's last one also its challenge_awards.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Commands
{
	static class Challenge
	{
		/// <summary>Tutorial2State.MISSION.M1_SETUP_TEAM.</summary>
		const int SetupTeam = 1;

		/// <summary>Tutorial2State.MISSION.M5_CHANGE_MEMBER: the team changed and saved on the Team screen.</summary>
		public const int ChangeMember = 5;

		/// <summary>
		/// Tutorial2State.MISSION (challenge_events): M2 a login bonus received from the inbox (the entry the guidance points at),
		/// M3 the friend gacha drawn, M4 a self training, M6 / M7 a uniform / an emblem put on, M8 a league match won.
		/// </summary>
		public const int GetLoginBonus = 2, PlayFriendGacha = 3, SelfTraining = 4, ChangeUniform = 6, ChangeEmblem = 7, LeagueWin = 8;

		/// <summary>
		/// Tutorial2State.MISSION: M9 promoted to the amateur league (league 2); the young challenge's M10 a tactical training, M11 formation
		/// 4-4-2D got, M12 bonus points used, M13 a realtime quick match, M14 a friend greeted, M15 a message sent, M16 a cup match played,
		/// M17 a cup match won, M18 a cup's second phase reached.
		/// </summary>
		public const int PromotedAmateurLeague = 9, StrengtheningTeam = 10, GetFormation442D = 11, UsePoint = 12, RtQuickMatch = 13,
			GreetingFriend = 14, SendMessage = 15, RepresentationGame = 16, RepresentationGameWin = 17, RepresentationGamePhase2 = 18;

		/// <summary>Tutorial2State.PROGRESS.START: the challenge is on.</summary>
		const int ChallengeOn = 1;

		/// <summary>Missions per challenge: the first (rookie) holds missions 1-9, the second (young) 10-18.</summary>
		const int MissionsPerChallenge = 9;

		/// <summary>MessageSaveTeamEstablished: with a keeper and ten field players the first mission is cleared; answers user.</summary>
		[Command("save_team_established")]
		static JsonObject SaveTeamEstablished(Call call)
		{
			Player player = call.Player;
			TeamData team = player.Team;
			long?[] places = { team.user_footballer_id1, team.user_footballer_id2, team.user_footballer_id3, team.user_footballer_id4,
				team.user_footballer_id5, team.user_footballer_id6, team.user_footballer_id7, team.user_footballer_id8,
				team.user_footballer_id9, team.user_footballer_id10, team.user_footballer_id_keeper };
			if (places.All(id => id.HasValue && id.Value != 0))
			{
				Clear(call, player, SetupTeam);
			}
			return new JsonObject { ["user"] = Json.From(player.User) };
		}

		/// <summary>
		/// While the challenge is on, clears mission (1-18) once: sets its bit of tutorial2.status and gives the items of its challenge_event_awards rows
		/// (challenge_type 1 or 2, status the mission's bit within its challenge); the last mission of a challenge also gives its
		/// challenge_awards items, the complete award the game shows after the clear's.
		/// </summary>
		public static void Clear(Call call, Player player, int mission)
		{
			int bit = 1 << (mission - 1);
			if (player.User.tutorial2.progress != ChallengeOn || (player.User.tutorial2.status & bit) != 0)
			{
				return;
			}
			player.User.tutorial2.status |= bit;
			int type = (mission - 1) / MissionsPerChallenge + 1;
			int status = 1 << ((mission - 1) % MissionsPerChallenge);
			Give(call, player, "challenge_event_awards", (t, r) => t.GetInt(r, "challenge_type") == type && t.GetInt(r, "status") == status);
			int challenge = ((1 << MissionsPerChallenge) - 1) << ((type - 1) * MissionsPerChallenge);
			if ((player.User.tutorial2.status & challenge) == challenge)
			{
				Give(call, player, "challenge_awards", (t, r) => t.GetInt(r, "challenge_type") == type);
			}
		}

		/// <summary>Gives the items (item_id, cnt) of the table's rows that match.</summary>
		static void Give(Call call, Player player, string table, Func<Masters.Table, string[], bool> match)
		{
			Masters.Table awards = call.Masters[table];
			if (awards == null)
			{
				return;
			}
			foreach (string[] row in awards.Rows.Where(r => match(awards, r)))
			{
				player.AddItem(awards.GetInt(row, "item_id"), awards.GetInt(row, "cnt"));
			}
		}
	}
}
