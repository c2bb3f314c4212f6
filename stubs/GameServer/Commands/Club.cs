// Game server stand-in: the club's team (the starting squad a new club gets, save_user_team).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Commands
{
	static class Club
	{
		/// <summary>OwnedFootballerType.Pc.</summary>
		const int PcFootballerType = 1;

		/// <summary>FootballerPositionType.GK.</summary>
		const int KeeperPosition = 4;

		/// <summary>The pc_footballers rows a new club starts with (the short tutorial plays with them): a keeper and ten field players.</summary>
		static readonly int[] StartingSquad = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };

		/// <summary>
		/// Gives a new club its starting squad: each pc_footballers row of StartingSquad as an owned PC footballer at the row's
		/// initial_level, the keeper in goal and the others in field places 1..10 in the order given.
		/// </summary>
		public static void GiveStartingSquad(Call call, Player player)
		{
			Masters.Table pcs = call.Masters["pc_footballers"];
			if (pcs == null)
			{
				return;
			}
			TeamData team = player.Team;
			var field = new List<long>();
			foreach (int id in StartingSquad)
			{
				string[] row = pcs.Find("id", id.ToString(CultureInfo.InvariantCulture));
				if (row == null)
				{
					continue;
				}
				OwnedFootballer owned = AddFootballer(call, player, PcFootballerType, id, System.Math.Max(1, pcs.GetInt(row, "initial_level")));
				owned.can_gift = pcs.GetInt(row, "can_gift");
				if (pcs.GetInt(row, "position_id") == KeeperPosition && team.user_footballer_id_keeper == null)
				{
					team.user_footballer_id_keeper = owned.id;
				}
				else
				{
					field.Add(owned.id);
				}
			}
			long?[] places = field.Take(10).Select(id => (long?)id).Concat(Enumerable.Repeat((long?)null, 10)).Take(10).ToArray();
			SetField(team, places);
		}

		/// <summary>
		/// MessageSaveUserTeam (TeamManager's save, &amp;cup_number= for a cup team): body the game's TeamData (formation_id,
		/// user_footballer_id1..10, _keeper, _bench1..5). Each place must hold one of the user's footballers or nothing, no
		/// footballer twice, a formation the user has; with cup_number it is the team registered for that cup. Answers user.
		/// </summary>
		[Command("save_user_team")]
		static JsonObject SaveUserTeam(Call call)
		{
			Player player = call.Player;
			JsonObject body = call.Body;
			int formation;
			if (!Json.TryInt(body, "formation_id", out formation) || !player.Formations.Contains(formation))
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			string[] keys = Enumerable.Range(1, 10).Select(i => "user_footballer_id" + i)
				.Concat(new[] { "user_footballer_id_keeper" }).Concat(Enumerable.Range(1, 5).Select(i => "user_footballer_id_bench" + i)).ToArray();
			var places = new long?[keys.Length];
			for (int i = 0; i < keys.Length; i++)
			{
				long id;
				if (Json.TryLong(body, keys[i], out id) && id != 0)
				{
					if (!player.Footballers.Any(f => f.id == id) || places.Contains(id))
					{
						throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
					}
					places[i] = id;
				}
			}
			TeamData team = call.Int("cup_number") != 0 ? Cup.Register(call, player, call.Int("cup_number")) : player.Team;
			team.formation_id = formation;
			SetField(team, places);
			team.user_footballer_id_keeper = places[10];
			team.user_footballer_id_bench1 = places[11];
			team.user_footballer_id_bench2 = places[12];
			team.user_footballer_id_bench3 = places[13];
			team.user_footballer_id_bench4 = places[14];
			team.user_footballer_id_bench5 = places[15];
			Challenge.Clear(call, player, Challenge.ChangeMember);
			return new JsonObject { ["user"] = Json.From(player.User) };
		}

		/// <summary>A new owned footballer with an id unique on the server.</summary>
		static OwnedFootballer AddFootballer(Call call, Player player, int type, int footballerId, int level)
		{
			var owned = new OwnedFootballer { id = call.State.NewFootballerId(), user_id = player.Id, footballer_type = type, footballer_id = footballerId, level = level };
			player.Footballers.Add(owned);
			return owned;
		}

		static void SetField(TeamData team, long?[] p)
		{
			team.user_footballer_id1 = p[0]; team.user_footballer_id2 = p[1]; team.user_footballer_id3 = p[2]; team.user_footballer_id4 = p[3];
			team.user_footballer_id5 = p[4]; team.user_footballer_id6 = p[5]; team.user_footballer_id7 = p[6]; team.user_footballer_id8 = p[7];
			team.user_footballer_id9 = p[8]; team.user_footballer_id10 = p[9];
		}
	}
}
