using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class CupTests
	{
		const string ToTop = "tap LoginScene OnButtonClickStart\ntap Login_UserPolicyWindow OnButtonClickYes\n";
		const string ToCup = ToTop + "tap menuList TapItem 4\nwait 60\n";

		static readonly DateTime Phase1 = new DateTime(2023, 6, 1, 10, 0, 0);

		readonly ITestOutputHelper log;

		/// <summary>The user's team and three other clubs' are registered for cup schedule 1; one rival has won a match.</summary>
		static void Registered(PlayerRun run, GameServer.Player player)
		{
			player.Cup.Registered.Add(1);
			string[] names = { "北風FC", "南海SC", "東雲ユナイテッド" };
			foreach (string name in names)
			{
				GameServer.Player rival = run.Server.State.Add(Guid.NewGuid().ToString("N"));
				rival.User.club_name = name;
				rival.User.hometown_id = player.User.hometown_id;
				rival.User.level = 5;
				rival.Cup.Registered.Add(1);
						rival.User.field_uniform_items = player.User.field_uniform_items;
						rival.User.keeper_uniform_items = player.User.keeper_uniform_items;
						rival.User.emblem_id = player.User.emblem_id;
						rival.User.domain_id = player.User.domain_id;
						rival.Team = player.Team;
						rival.Footballers = player.Footballers;
			}
		}

		public CupTests(ITestOutputHelper log)
		{
			this.log = log;
		}

		/// <summary>A run whose new user is past the tutorials and gets what the test gives it.</summary>
		PlayerRun NewRun(DateTime now, Action<PlayerRun, GameServer.Player> give = null)
		{
			var run = new PlayerRun();
			run.Server.Clock = () => now;
			run.Server.Log = line =>
			{
				if (line.Contains("/create_dummy_user?"))
				{
					GameServer.Player player = run.Server.State.Players.OrderBy(p => p.Id).Last();
					player.User.tutorial = -1;
					player.User.tutorial2.progress = 2;
					player.User.level = 5;
					give?.Invoke(run, player);
				}
			};
			return run;
		}

		string Play(PlayerRun run, string input)
		{
			string output = run.Start(input);
			log.WriteLine(output);
			return output;
		}

		// Job 1: the menu's cup entry opens the cup screen; with phase 1 of cup 1 open and the team registered, get_cup_info
		// answers the open cup and phase and puts the registered clubs in a group; the awards window shows the top prize
		// (the first-place footballer of the phase's base awards).
		[Fact]
		public void CupMenuOpensTheCupScreenWithTheOpenCupAndItsTopPrize()
		{
			var run = NewRun(Phase1, Registered);
			string output = Play(run, ToCup + "look\n");

			Assert.Contains("== scene RepresentationGame", output);
			Assert.Contains("label_Name[0]: ユウキ", output);
			GameServer.Player me = run.Server.State.Players.OrderBy(p => p.Id).First();
			Assert.Equal(1, me.Cup.Entries[1].group[0]);
		}
	}
}
