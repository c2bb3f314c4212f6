using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class RealtimeTests
	{
		const string ToTop = "tap LoginScene OnButtonClickStart\ntap Login_UserPolicyWindow OnButtonClickYes\n";
		const string ToLobby = "tap menuList TapItem 14\nwait 200\n";

		readonly ITestOutputHelper log;

		public RealtimeTests(ITestOutputHelper log)
		{
			this.log = log;
		}

		/// <summary>A player run whose users are past the tutorials as the server makes them.</summary>
		static PlayerRun NewRun(Action<GameServer.Player> give = null)
		{
			var run = new PlayerRun();
			run.Server.Log = line =>
			{
				if (line.Contains("/create_dummy_user?"))
				{
					foreach (GameServer.Player player in run.Server.State.Players.ToList())
					{
						if (player.User.tutorial != -1)
						{
							player.User.tutorial = -1;
							player.User.tutorial2.progress = 2;
							give?.Invoke(player);
						}
					}
				}
			};
			return run;
		}

		string Play(PlayerRun run, string input, string device = null)
		{
			string output = run.Start(ToTop + input, device);
			log.WriteLine(output);
			return output;
		}

		const int Coin = 4004;

		// Job 1: the menu bar's realtime match opens the lobby (RtmPanelTop) with the user's realtime team and the
		// RT coins the server keeps (get_realtime_match_user_team's rtcoin_cnt, shown a second after the panel wakes).
		[Fact]
		public void LobbyShowsTheTeamAndCoins()
		{
			var run = NewRun(p => p.AddItem(Coin, 12));
			string output = Play(run, ToLobby + "look\n");
			int lobby = output.IndexOf("== scene RealtimeMatch", StringComparison.Ordinal);
			Assert.True(lobby > 0);
			string after = output.Substring(output.LastIndexOf("scene: RealtimeMatch", StringComparison.Ordinal));
			Assert.Contains("labelPossessionItemCount: 12", after);
		}
		// Job 2: the lobby's create button opens the regulation panel; an empty name warns; a name and the create button ask
		// whether the owner plays, then the room is made (create_realtime_match_room) and its waiting room shows its key.
		[Fact]
		public void CreateRoomWarnsOnAnEmptyNameAndShowsTheKey()
		{
			var run = NewRun(p => p.AddItem(Coin, 12));
			string output = Play(run, ToLobby + "tap RtmPanelTop OnClickCreateTournament\nwait 10\n"
				+ "type inputFieldTournamentName \ntap RtmPanelRegulation OnClickCreate\nwait 10\nlook\ntap SystemDialog OnButtonClickOk\nwait 10\n"
				+ "type inputFieldTournamentName Cup\ntap RtmPanelRegulation OnClickCreate\nwait 10\nlook\ntap SystemDialog OnButtonClickYes\nwait 60\nlook\n"
				+ "tap SystemDialog OnButtonClickOk\nwait 120\nlook\n");
			Assert.Contains("labelMessage: C_REALTIME_MATCH_REGULATION_WARNING_MESSAGE_1", output);
			GameServer.RealtimeRoom room = GameServer.Commands.Realtime.RoomsOf(run.Server.State).Single();
			Assert.Equal("Cup", room.Name);
			Assert.Contains(room.Key.ToString("D7"), output.Substring(output.LastIndexOf("scene: RealtimeMatch", StringComparison.Ordinal)));
		}
		const string CreateCup = ToLobby + "tap RtmPanelTop OnClickCreateTournament\nwait 10\ntype inputFieldTournamentName Cup\n"
			+ "tap RtmPanelRegulation OnClickCreate\nwait 10\ntap SystemDialog OnButtonClickYes\nwait 60\ntap SystemDialog OnButtonClickOk\nwait 60\n";

		// Job 3: a second user (another device) types the key: one with letters warns; the first user's key enters the room
		// (confirm_realtime_match_room_entrance, enter_realtime_match_room) and its waiting room shows the room's name.
		[Fact]
		public void SecondUserJoinsByKey()
		{
			var run = NewRun(p => p.AddItem(Coin, 12));
			Play(run, CreateCup);
			GameServer.RealtimeRoom room = GameServer.Commands.Realtime.RoomsOf(run.Server.State).Single();
			string output = Play(run, ToLobby + "tap RtmPanelTop OnClickJoinTournament\nwait 10\n"
				+ "type inputFieldTournamentKey 12a4\ntap RtmPanelKeyInput OnClickNext\nwait 10\nlook\ntap SystemDialog OnButtonClickOk\nwait 10\n"
				+ "type inputFieldTournamentKey " + room.Key.ToString("D7") + "\ntap RtmPanelKeyInput OnClickNext\nwait 60\nlook\n"
				+ "tap SystemDialog OnButtonClickYes\nwait 60\nlook\ntap SystemDialog OnButtonClickOk\nwait 400\nlook\n", PlayerRun.NewDevice());
			Assert.Contains("labelMessage: C_REALTIME_MATCH_JOIN_TOURNAMENT_WARNING_MESSAGE_2", output);
			Assert.Equal(2, room.Entries.Count(e => e.HasValue));
			Assert.Contains("mLabelRoomName: Cup", output.Substring(output.LastIndexOf("scene: RealtimeMatch", StringComparison.Ordinal)));
		}
	}
}
