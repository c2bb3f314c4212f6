using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using RealtimeRoom = GameServer.RealtimeRoom;

namespace Game.Tests
{
	public class RealtimeTests
	{
		/// <summary>
		/// A device's first start, which goes to the top screen; a device that has already started
		/// uses SecondStart instead.
		/// </summary>
		const string ToTop = PlayerRun.FirstStart;
		/// <summary>
		/// Menu bar item 14 is the realtime lobby; the wait leaves time for the lobby's server
		/// calls to answer before the next step.
		/// </summary>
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
			// The log line for create_dummy_user arrives as the server makes a user, so the edits
			// below are in place before the game reads that user.
			run.Server.Log = line =>
			{
				if (line.Contains("/create_dummy_user?"))
				{
					// The loop runs over a snapshot of the players. The tutorial check means each
					// player is edited and given to once, even though every later dummy user
					// causes the loop to run again.
					foreach (GameServer.Player player in run.Server.State.Players.ToList())
					{
						if (player.User.tutorial != -1)
						{
							player.User.tutorial = -1;
							player.User.tutorial2.progress = 2;
							// Tests find the game-made joiner by this "Club" prefix; players added
							// through Enter get other names.
							player.User.club_name = "Club" + player.Id;
							give?.Invoke(player);
						}
					}
				}
			};
			return run;
		}

		/// <summary>
		/// Pass firstStart false for a device that has already started in this run, such as the
		/// owner coming back.
		/// </summary>
		string Play(PlayerRun run, string input, string device = null, bool firstStart = true)
		{
			string output = run.Start((firstStart ? ToTop : SecondStart) + input, device);
			log.WriteLine(output);
			return output;
		}

		/// <summary>
		/// The item id that these tests stake and count as RT coins.
		/// </summary>
		const int Coin = 4004;

		// The menu bar's realtime match opens the lobby (RtmPanelTop) with the user's realtime team and the
		// RT coins the server keeps (get_realtime_match_user_team's rtcoin_cnt, shown a second after the panel wakes); once its
		// opening effects have played, the realtime campaign in progress with the user's progress (campaign_id). The lobby's
		// team sign-up opens the Team screen for the realtime team; another formation registered there (save_realtime_match_user_team)
		// is the realtime team the server keeps, the club's team unchanged.
		[Fact]
		public void LobbyShowsTheTeamAndCoins()
		{
			// Formation 3 is given only so that registering it sets the realtime team apart from
			// the club team; the last two asserts check this.
			var run = NewRun(p => { p.AddItem(Coin, 12); p.Formations.Add(3); });
			string output = Play(run, ToLobby + "wait 300\nlook\ntap RtmPanelTop OnClickTeamSignUp\nwait 100\n" +
				"tap formationScrollList TapItem 2\ntap ScoutButton ScoutOpponent\nwait 30\n");
			int lobby = output.IndexOf("== scene RealtimeMatch", StringComparison.Ordinal);
			// The check is > 0 rather than >= 0 because the output always begins with the top
			// scene.
			Assert.True(lobby > 0);
			// Use the last RealtimeMatch look, taken after the wait that lets the coin count show.
			string after = output.Substring(output.LastIndexOf("scene: RealtimeMatch", StringComparison.Ordinal));
			Assert.Contains("labelPossessionItemCount: 12", after);
			Assert.Contains("AchievementName: リアルタイム対戦を3試合プレイしよう！", after);
			Assert.Contains("AchievementState: 0/3試合", after);
			Assert.Contains("== scene Team", after);
			Assert.Contains("labelMessage: チームを参加登録しました。", after);
			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Equal(3, player.RealtimeTeam.formation_id);
			Assert.NotEqual(3, player.Team.formation_id);
		}
		// The lobby's create button opens the regulation panel; an empty name and an NG word (ng_words) warn; a name and the create button ask
		// whether the owner plays, then the room is made (create_realtime_match_room) and its waiting room shows its key.
		[Fact]
		public void CreateRoomWarnsOnAnEmptyNameAndShowsTheKey()
		{
			var run = NewRun(p => p.AddItem(Coin, 12));
			// Three tries in turn: an empty name, a word from ng_words, then a valid name. Each
			// warning dialog is closed before the next try.
			string output = Play(run, ToLobby + "tap RtmPanelTop OnClickCreateTournament\nwait 10\n"
				+ "type inputFieldTournamentName \ntap RtmPanelRegulation OnClickCreate\nwait 10\nlook\ntap SystemDialog OnButtonClickOk\nwait 10\n"
				+ "type inputFieldTournamentName fuck\ntap RtmPanelRegulation OnClickCreate\nwait 10\nlook\ntap SystemDialog OnButtonClickOk\nwait 10\n"
				+ "type inputFieldTournamentName Cup\ntap RtmPanelRegulation OnClickCreate\nwait 10\nlook\ntap SystemDialog OnButtonClickYes\nwait 60\nlook\n"
				+ "tap SystemDialog OnButtonClickOk\nwait 120\nlook\n");
			Assert.Contains("labelMessage: 大会名を入力してください。", output);
			Assert.Contains("labelMessage: 大会名に使用できない言葉が含まれています。", output);
			GameServer.RealtimeRoom room = GameServer.Commands.Realtime.RoomsOf(run.Server.State).Single();
			Assert.Equal("Cup", room.Name);
			// The key is shown zero-padded to seven digits, so a key of 42 appears as "0000042".
			Assert.Contains(room.Key.ToString("D7"), output.Substring(output.LastIndexOf("scene: RealtimeMatch", StringComparison.Ordinal)));
		}
		/// <summary>
		/// The owner's path to a room with the default regulation: Yes says the owner plays, and
		/// the last dialog confirms creation.
		/// </summary>
		const string CreateCup = ToLobby + "tap RtmPanelTop OnClickCreateTournament\nwait 10\ntype inputFieldTournamentName Cup\n"
			+ "tap RtmPanelRegulation OnClickCreate\nwait 10\ntap SystemDialog OnButtonClickYes\nwait 60\ntap SystemDialog OnButtonClickOk\nwait 60\n";

		// A second user (another device) types the key: one with letters warns; the first user's key enters the room
		// (confirm_realtime_match_room_entrance, enter_realtime_match_room) and its waiting room shows the room's name.
		[Fact]
		public void SecondUserJoinsByKey()
		{
			var run = NewRun(p => p.AddItem(Coin, 12));
			Play(run, CreateCup);
			GameServer.RealtimeRoom room = GameServer.Commands.Realtime.RoomsOf(run.Server.State).Single();
			// A new device makes a second dummy user. "12a4" contains a letter, so it must warn
			// before the real key is typed.
			string output = Play(run, ToLobby + "tap RtmPanelTop OnClickJoinTournament\nwait 10\n"
				+ "type inputFieldTournamentKey 12a4\ntap RtmPanelKeyInput OnClickNext\nwait 10\nlook\ntap SystemDialog OnButtonClickOk\nwait 10\n"
				+ "type inputFieldTournamentKey " + room.Key.ToString("D7") + "\ntap RtmPanelKeyInput OnClickNext\nwait 60\nlook\n"
				+ "tap SystemDialog OnButtonClickYes\nwait 60\nlook\ntap SystemDialog OnButtonClickOk\nwait 400\nlook\n", PlayerRun.NewDevice());
			Assert.Contains("labelMessage: ルームキーは数字で入力してください。", output);
			// Entries has one nullable player id per slot. Two filled slots means the owner and
			// the joiner.
			Assert.Equal(2, room.Entries.Count(e => e.HasValue));
			Assert.Contains("mLabelRoomName: Cup", output.Substring(output.LastIndexOf("scene: RealtimeMatch", StringComparison.Ordinal)));
		}

		// The room browser (key input's room browser button) lists the public rooms (browse_realtime_match_rooms, shown
		// once REALTIME_MATCH_ROOMBROWSER_PUSH_BUTTON_LIMIT_TIME seconds have passed); the list's enter button enters the room.
		[Fact]
		public void SecondUserEntersFromTheRoomBrowser()
		{
			var run = NewRun(p => p.AddItem(Coin, 12));
			Play(run, CreateCup);
			GameServer.RealtimeRoom room = GameServer.Commands.Realtime.RoomsOf(run.Server.State).Single();
			// The action sleeps 3.5 s of real time only for part index 1. This lets the browser's
			// REALTIME_MATCH_ROOMBROWSER_PUSH_BUTTON_LIMIT_TIME pass before the list's enter
			// button is tapped.
			string output = run.StartInParts(new[]
			{
				ToTop + ToLobby + "tap RtmPanelTop OnClickJoinTournament\nwait 10\ntap RtmPanelKeyInput OnClickRoomBrowser\nwait 10\n",
				"wait 10\n",
				"tap Button_Alias OnClickEnterButton\nwait 10\ntap SystemDialog OnButtonClickYes\nwait 10\ntap SystemDialog OnButtonClickOk\nwait 400\n",
			}, i => System.Threading.Thread.Sleep(i == 1 ? 3500 : 0), PlayerRun.NewDevice());
			log.WriteLine(output);
			Assert.Contains("roomName: Cup", output);
			Assert.Equal(2, room.Entries.Count(e => e.HasValue));
			Assert.Contains("mLabelRoomName: Cup", output.Substring(output.LastIndexOf("scene: RealtimeMatch", StringComparison.Ordinal)));
		}

		/// <summary>
		/// The start used for a device that already started earlier in the same run.
		/// </summary>
		const string SecondStart = PlayerRun.NextStart + "wait 10\n";

		static string JoinByKey(RealtimeRoom room)
		{
			return ToLobby + "tap RtmPanelTop OnClickJoinTournament\nwait 10\ntype inputFieldTournamentKey " + room.Key.ToString("D7")
				+ "\ntap RtmPanelKeyInput OnClickNext\nwait 60\ntap SystemDialog OnButtonClickYes\nwait 60\ntap SystemDialog OnButtonClickOk\nwait 400\n";
		}

		/// <summary>A user of another device already in the room.</summary>
		static GameServer.Player Enter(PlayerRun run, RealtimeRoom room, string club)
		{
			GameServer.Player player = run.Server.State.Add(Guid.NewGuid().ToString());
			GameServer.Player owner = run.Server.State.FindUser(room.OwnerId);
			int id = player.Id;
			// The JSON round trip makes a separate copy of the owner's user, so changing the id
			// and club name leaves the owner's user untouched.
			player.User = System.Text.Json.JsonSerializer.Deserialize<GameServer.UserData>(System.Text.Json.JsonSerializer.Serialize(owner.User, GameServer.Json.Options), GameServer.Json.Options);
			player.User.id = id;
			player.User.club_name = club;
			room.Entries[Array.IndexOf(room.Entries, null)] = player.Id;
			return player;
		}

		// The waiting room (RtmPanelRoom, polling get_realtime_match_room_info) lists the teams; a joined user leaves
		// (leave_realtime_match_room); the owner, on the next start, kicks a team (its plate, kick_user_from_realtime_match_room)
		// and with two teams ready starts the tournament (start_realtime_match_tournament), which brings in the bracket.
		[Fact]
		public void WaitingRoomListsKicksLeavesAndStarts()
		{
			var run = NewRun(p => p.AddItem(Coin, 12));
			Play(run, CreateCup);
			RealtimeRoom room = GameServer.Commands.Realtime.RoomsOf(run.Server.State).Single();
			Enter(run, room, "Dragons");
			GameServer.Player eagles = Enter(run, room, "Eagles");
			// The joiner comes in after Dragons and Eagles, takes a look, then leaves.
			string joined = Play(run, JoinByKey(room) + "look\ntap RtmPanelRoom OnClickBack\nwait 10\ntap SystemDialog OnButtonClickYes\nwait 100\nlook\n",
				PlayerRun.NewDevice());
			// The owner's device already started when the room was made, so it resumes. The plate
			// tapped holds Eagles, as the Kicked assert shows.
			string owner = Play(run, ToLobby + "look\ntap RtmTemaPlate#3 OnClickHidden\nwait 10\ntap SystemDialog OnButtonClickYes\nwait 200\nlook\n"
				+ "tap RtmPanelRoom OnClickNext\nwait 10\ntap SystemDialog OnButtonClickYes\nwait 300\nlook\n", null, false);
			// The joiner is the latest player named by NewRun; the players from Enter carry other
			// names.
			GameServer.Player joiner = run.Server.State.Players.Last(p => p.User.club_name.StartsWith("Club"));
			Assert.Contains("mTeamName: Eagles", joined);
			Assert.Contains("mTeamName: " + joiner.User.club_name, joined);
			Assert.Equal(12, joiner.Items[Coin]);
			// looks[0] is what comes before the first look. Indexes 1, 2 and 3 are the owner's
			// looks before the kick, after the kick, and after the start.
			string[] looks = owner.Split("scene: RealtimeMatch");
			Assert.Contains("mTeamName: Eagles", looks[1]);
			Assert.DoesNotContain("mTeamName: Eagles", looks[2]);
			Assert.DoesNotContain("mTeamName: " + joiner.User.club_name, looks[1]);
			Assert.Contains(eagles.Id, room.Kicked);
			// Across these tests, State 1 is a room still waiting, 2 a started tournament and 3 an
			// ended one.
			Assert.Equal(2, room.State);
			Assert.Contains("mTeamName: Dragons", looks[3]);
		}

		// The room's regulation and lifetime (get_realtime_match_room_info): in a barcode room the owner's team without barcode
		// footballers shows 未編成 and the start warns; the waiting room's time counts down from REALTIME_MATCH_ROOM_LIFETIME. A user
		// above the Under20 level cap entering such a room by its key is refused (enter_realtime_match_room).
		[Fact]
		public void RoomKeepsToItsRegulation()
		{
			// Player 1, the owner, stays at level 1. Every later user is at 25, which is above the
			// level cap.
			var run = NewRun(p => { p.AddItem(Coin, 12); p.User.level = p.Id == 1 ? 1 : 25; });
			// The first room uses Preset3 and the owner tries to start it. The owner then leaves
			// and makes a second room with Preset4, the level-capped regulation.
			string owner = Play(run, ToLobby + "tap RtmPanelTop OnClickCreateTournament\nwait 10\ntype inputFieldTournamentName Cup\n"
				+ "tap RtmPanelRegulation OnRButtonClickPreset3\ntap RtmPanelRegulation OnClickNext\nwait 60\ntap RtmPanelBetItem OnClickBet1\n"
				+ "tap RtmPanelBetItem OnClickNext\nwait 10\ntap SystemDialog OnButtonClickYes\nwait 60\ntap SystemDialog OnButtonClickOk\nwait 60\nlook\n"
				+ "wait 300\ntap RtmPanelRoom OnClickNext\nwait 10\nlook\ntap SystemDialog OnButtonClickOk\nwait 10\n"
				+ "tap RtmPanelRoom OnClickBack\nwait 10\ntap SystemDialog OnButtonClickYes\nwait 100\n"
				+ "tap RtmPanelTop OnClickCreateTournament\nwait 10\ntype inputFieldTournamentName Cup\n"
				+ "tap RtmPanelRegulation OnRButtonClickPreset4\ntap RtmPanelRegulation OnClickNext\nwait 60\ntap RtmPanelBetItem OnClickBet1\n"
				+ "tap RtmPanelBetItem OnClickNext\nwait 10\ntap SystemDialog OnButtonClickYes\nwait 60\ntap SystemDialog OnButtonClickOk\nwait 60\n");
			// Last picks the second room the owner made.
			RealtimeRoom room = GameServer.Commands.Realtime.RoomsOf(run.Server.State).Last();
			string joiner = Play(run, ToLobby + "tap RtmPanelTop OnClickJoinTournament\nwait 10\ntype inputFieldTournamentKey " + room.Key.ToString("D7")
				+ "\ntap RtmPanelKeyInput OnClickNext\nwait 60\ntap SystemDialog OnButtonClickYes\nwait 60\nlook\n", PlayerRun.NewDevice());
			string[] looks = owner.Split("scene: RealtimeMatch");
			Assert.Contains("mTeamState: 未編成", looks[1]);
			Assert.Contains("labelMessage: チームが参加条件を満たしていません。編成を確認してください。", looks[2]);
			// Both looks should fall within the 29th minute of the lifetime. An empty capture
			// means the label was not found.
			Func<string, string> time = look => System.Text.RegularExpressions.Regex.Match(look, "mLabelTime: (29分[0-9]+秒)").Groups[1].Value;
			// This check keeps the next assert from passing by comparing two empty captures.
			Assert.NotEqual("", time(looks[1]));
			Assert.NotEqual(time(looks[1]), time(looks[2]));
			Assert.Equal(1, room.State);
			Assert.Contains("labelMessage: チームのレベルが大会の参加条件を超えています。", joiner);
			// Only the owner's slot is filled, so the refused joiner never took a slot.
			Assert.Equal(new int?[] { room.OwnerId }, room.Entries.Where(e => e.HasValue));
		}

		/// <summary>
		/// Menu bar item 3 opens the club's Team screen.
		/// </summary>
		const string ToTeam = "tap menuList TapItem 3\nwait 60\n";
		const string CreateBetCup = ToLobby + "tap RtmPanelTop OnClickCreateTournament\nwait 10\ntype inputFieldTournamentName Cup\n"
			+ "tap RtmPanelRegulation onRButtonClickClubs2P\ntap RtmPanelRegulation OnClickNext\nwait 10\ntap RtmPanelBetItem OnClickBet2\n"
			+ "tap RtmPanelBetItem OnClickNext\nwait 10\ntap SystemDialog OnButtonClickYes\nwait 60\ntap SystemDialog OnButtonClickOk\nwait 60\n";

		// The bracket (RtmPanelTournament, get_realtime_match_tournament_info) shows both teams; the owner plays the
		// realtime match against the other user's team (start_realtime_match, save_realtime_match) with the team registered
		// for realtime (two players swapped at the lobby's sign-up, whose return button leads back to the screen the lobby was
		// opened from, here the club's Team screen: it shows the club's own line-up, as it does when opened before the match),
		// which counts towards the realtime campaign; with the other user's game already played the match is decided on both
		// games' goals, the tournament ends and the winner takes the RT coins staked. A match of a room made by the user is no quick match: it
		// clears no quick-match mission.
		[Fact]
		public void TournamentMatchEndsWithTheWinnerTakingTheCoins()
		{
			var run = NewRun(p => p.AddItem(Coin, 12));
			// The lobby is opened from the Team screen, so the return button has that screen to go
			// back to. The drag swaps the two players in the realtime team only.
			string signUp = Play(run, ToTeam + ToLobby + "tap RtmPanelTop OnClickTeamSignUp\nwait 100\ndrag タクミ ソウタ\ntap MemberChangeWindow OnClickOKButton\n"
				+ "tap ScoutButton ScoutOpponent\nwait 30\ntap SystemDialog OnButtonClickOk\ntap ReturnButton OnButtonClick\nwait 60\nlook\n"
				+ "tap ScoutButton ScoutOpponent\nwait 60\n" + CreateBetCup);
			// The sign-up's Team screen comes after Blank, and the return button lands on Team
			// again with no other scene in between.
			Assert.Matches("== scene Blank\n== scene Team\n(?:(?!== scene).*\n)*== scene Team\n", signUp);
			// The club's line-up still has タクミ first, so the swap did not touch the club team.
			Assert.Contains("Field Player Label 1: タクミ", signUp.Substring(signUp.LastIndexOf("scene: Team", StringComparison.Ordinal)));
			RealtimeRoom room = GameServer.Commands.Realtime.RoomsOf(run.Server.State).Single();
			Play(run, JoinByKey(room), PlayerRun.NewDevice());
			string output = run.StartInParts(new[]
			{
				SecondStart + ToTeam + ToLobby + "tap RtmPanelRoom OnClickNext\nwait 300\n",
				"tap RtmPanelTournament OnClickNext\nwait 30\nlook\ntap RtmPanelMatch OnClickMatchStart\nwait 100\nlook\ntap GameStartButton StartTheGame\nwait 100\n"
					+ "tap SceneSkipButton SkipAll\nwait 100\ntap GameStartButton StartTheGame\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\n"
					+ "tap SceneSkipButton SkipAll\nwait 100\nlook\ntap GameResultScreen HideIt\nwait 300\n",
				"tap SystemDialog OnButtonClickOk\nwait 300\n",
			}, i =>
			{
				run.Server.State.FindUser(room.OwnerId).User.tutorial2.progress = 1;
				// Bracket slot 1 is the other user's fixture, and this marks it as already played.
				GameServer.RealtimeFixture other = room.Bracket[1];
				other.MatchState = 6;
				other.UserScore = 0;
				other.OpponentScore = 9;
			}, null, 300);
			log.WriteLine(output);
			GameServer.Player owner = run.Server.State.FindUser(room.OwnerId);
			GameServer.Player other = run.Server.State.FindUser(room.Bracket[1].UserId);
			string bracket = output.Split("scene: RealtimeMatch")[1];
			Assert.Contains("mTeamName: " + owner.User.club_name, bracket);
			Assert.Contains("mTeamName: " + other.User.club_name, bracket);
			Assert.Contains("mEnemyClubName: " + other.User.club_name, output);
			string lockerRoom = output.Substring(output.IndexOf("scene: Team", StringComparison.Ordinal));
			// The first Team look in this run comes after the match start, and it shows the swap
			// made at sign-up.
			Assert.Contains("Field Player Label 1: ソウタ", lockerRoom.Substring(0, lockerRoom.IndexOf("== scene", StringComparison.Ordinal)));
			Assert.Matches("== scene Result_(Win|Loss|Draw)", output);
			Assert.Contains("labelMessage: 大会が終了しました。", output);
			Assert.Equal(3, room.State);
			Assert.Equal(owner.Id, room.Bracket[8].UserId);
			// Each side staked 3 coins and the winner takes both stakes: 12 - 3 + 2 * 3 = 15,
			// which matches the count on the result screen.
			Assert.Equal(12 - 3 + 2 * 3, owner.Items[Coin]);
			Assert.Equal(12 - 3, other.Items[Coin]);
			Assert.Equal(1, owner.RealtimeCampaigns[1].Progress);
			Assert.Equal(0, owner.User.tutorial2.status);
			Assert.Contains("labelPossessionItemCount: 15", output.Substring(output.IndexOf("== scene Result_", StringComparison.Ordinal)));
		}

		const string QuickMatch = ToLobby + "tap RtmPanelTop OnClickQuickMatch\nwait 200\nlook\n";

		// Quick match (get_realtime_quick_match_info): with no quick-match room the first user makes one (its waiting
		// room opens, with the RT coins its teams win: master_realtime_bet_items); the second user finds it and enters; full, its
		// tournament starts and both see the bracket.
		[Fact]
		public void QuickMatchMakesARoomThenFindsIt()
		{
			var run = NewRun(p => p.AddItem(Coin, 12));
			string first = Play(run, QuickMatch);
			RealtimeRoom room = GameServer.Commands.Realtime.RoomsOf(run.Server.State).Single();
			// RoomType 2 is the quick-match kind of room.
			Assert.Equal(2, room.RoomType);
			Assert.Contains("mLabelRoomName: " + run.Server.State.FindUser(room.OwnerId).User.club_name + "杯", first);
			Assert.Contains(": 参加1枚／優勝3枚", first);
			string second = Play(run, QuickMatch + "tap SystemDialog OnButtonClickOk\nwait 300\nlook\n", PlayerRun.NewDevice());
			// The second quick match found the existing room and did not make another.
			Assert.Single(GameServer.Commands.Realtime.RoomsOf(run.Server.State));
			Assert.Equal(2, room.Entries.Count(e => e.HasValue));
			Assert.Equal(2, room.State);
			Assert.Contains("labelMessage: 大会が始まりました！", second);
			Assert.Contains("mTeamName: " + run.Server.State.FindUser(room.OwnerId).User.club_name, second.Substring(second.LastIndexOf("scene: RealtimeMatch", StringComparison.Ordinal)));
		}

		// Mission 13 of the young challenge: its panel's challenge button opens the realtime lobby, whose guidance points at the quick
		// match; the quick match enters the room another user made, the tournament starts and the match played there (save_realtime_match)
		// clears the mission: after the result, the clear animation and its award.
		[Fact]
		public void QuickMatchPlayedClearsTheYoungChallengeMission()
		{
			// The user made by the second device, player 2, gets the young challenge with bits 0
			// to 8 (511) already set.
			var run = NewRun(p =>
			{
				p.AddItem(Coin, 12);
				if (p.Id == 2)
				{
					p.User.tutorial2.progress = 1;
					p.User.tutorial2.status = p.User.tutorial2.effect_status = 511;
				}
			});
			// Player 1 makes the quick-match room that player 2 will find.
			Play(run, QuickMatch);
			string output = Play(run, "tap menuList TapItem 1\nwait 60\ntap Tutorial2Scene OnClick_Panel13\nlook\ntap Tutorial2Scene OnClickChallengeButton\nwait 300\n"
				+ "tap SystemDialog OnButtonClickOk\nwait 10\ntap RtmPanelTop OnClickQuickMatch\nwait 200\ntap SystemDialog OnButtonClickOk\nwait 300\n"
				+ "tap RtmPanelTournament OnClickNext\nwait 30\ntap RtmPanelMatch OnClickMatchStart\nwait 100\ntap GameStartButton StartTheGame\nwait 100\n"
				+ "tap SceneSkipButton SkipAll\nwait 100\ntap GameStartButton StartTheGame\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\n"
				+ "tap SceneSkipButton SkipAll\nwait 100\ntap GameResultScreen HideIt\nwait 200\ntap Tutorial2Scene OnClickScreenButton\nwait 60\n"
				+ "tap SystemDialog OnButtonClickOk\nwait 30\ntap Tutorial2Scene OnClick_Close\nwait 30\nlook\n",
				PlayerRun.NewDevice());
			Assert.Matches("labelMissionName: クイックマッチに参加しよう(?:.*\n)*== scene RealtimeMatch\n(?:.*\n)*.*labelMessage: リアルタイム対戦のクイックマッチに参加してみましょう。"
				+ "(?:.*\n)*.*labelMessage: 大会が始まりました！(?:.*\n)*== scene Result_(?:.*\n)*.*labelMessage: ミッションクリア！試合ドリンク x1を獲得しました。", output);
			GameServer.Player young = run.Server.State.FindUser(2);
			// Clearing mission 13 adds bit 12: 511 | 4096 = 4607.
			Assert.Equal(511 | 1 << 12, young.User.tutorial2.status);
			Assert.Equal(1, young.Items[5002]);
		}

		// The create checks (RtmPanelBetItem.OnClickNext / checkBeforeCreateRoom): a bet whose match cost is above the user's
		// max_match_point warns; an owner above the Under20 regulation's level cap warns; a bet above the RT coins the user has is
		// refused by the server (NOT_ENOUGH_ITEMS_TO_BET) and warns. No room is made.
		[Fact]
		public void CreateChecksTheBetAndTheRegulation()
		{
			// With 2 coins and level 25: Bet6 costs more than max_match_point, Preset4 is above
			// the level cap, and under Unlimited, Bet2's stake of 3 coins is more than the user
			// holds.
			var run = NewRun(p =>
			{
				p.AddItem(Coin, 2);
				p.User.level = 25;
			});
			string output = Play(run, ToLobby + "tap RtmPanelTop OnClickCreateTournament\nwait 10\ntype inputFieldTournamentName Cup\n"
				+ "tap RtmPanelRegulation OnRButtonClickPreset4\ntap RtmPanelRegulation OnClickNext\nwait 60\n"
				+ "tap RtmPanelBetItem OnClickBet6\ntap RtmPanelBetItem OnClickNext\nwait 10\nlook\ntap SystemDialog OnButtonClickOk\nwait 10\n"
				+ "tap RtmPanelBetItem OnClickBet2\ntap RtmPanelBetItem OnClickNext\nwait 10\ntap SystemDialog OnButtonClickYes\nwait 10\nlook\n"
				+ "tap SystemDialog OnButtonClickOk\nwait 10\ntap RtmPanelBetItem OnClickBack\nwait 60\ntap RtmPanelRegulation OnRButtonClickUnlimited\n"
				+ "tap RtmPanelRegulation OnClickNext\nwait 60\ntap RtmPanelBetItem OnClickBet2\ntap RtmPanelBetItem OnClickNext\nwait 10\n"
				+ "tap SystemDialog OnButtonClickYes\nwait 10\ntap SystemDialog OnButtonClickOk\nwait 60\nlook\n");
			Assert.Contains("labelMessage: 試合コストの上限が足りないためこのベット数では大会を作成できません。", output);
			Assert.Contains("labelMessage: チームのレベルが参加条件を超えています。", output);
			Assert.Contains("labelMessage: RTコインが足りません。", output);
			Assert.Empty(GameServer.Commands.Realtime.RoomsOf(run.Server.State));
			// A refused create takes no coins.
			Assert.Equal(2, run.Server.State.Players.Single().Items[Coin]);
		}

		// The bracket's progress as the tournament panel reads it: once the first round is decided the winner's next opponent
		// is the NPC team that came through the other side (npc_id, league_npc_matches), and a drawn match is played again
		// (is_rematch) without its match cost.
		[Fact]
		public void BracketMovesTheWinnerOnAndReplaysADraw()
		{
			var run = NewRun();
			Play(run, CreateCup);
			RealtimeRoom room = GameServer.Commands.Realtime.RoomsOf(run.Server.State).Single();
			Enter(run, room, "Dragons");
			string output = run.StartInParts(new[]
			{
				SecondStart + ToLobby + "tap RtmPanelRoom OnClickNext\nwait 10\ntap SystemDialog OnButtonClickYes\nwait 300\n",
				"wait 300\ntap RtmPanelTournament OnClickNext\nwait 30\n",
			}, i =>
			{
				// The first round is marked decided, and slot 8 gets a rematch copy of fixture 0.
				// Version is bumped together with these bracket edits.
				room.Bracket[0].MatchState = 3;
				room.Bracket[1].MatchState = 4;
				room.Bracket[8] = room.Bracket[0].Copy();
				room.Bracket[8].Rematch = true;
				room.Version++;
			}, null, 120);
			log.WriteLine(output);
			// Slot 9 holds the winner's next opponent, whose OpponentType of 1 marks the NPC team.
			Assert.Equal(1, room.Bracket[9].OpponentType);
			string[] looks = output.Split("scene: RealtimeMatch");
			Assert.Contains("mTeamName: Dragons", looks[1]);
			Assert.Contains("mEnemyClubName: ルーキーズFC", looks[2]);
			Assert.Contains("mLabelNeededGameCost: 再戦のため試合コストは不要です", looks[2]);
		}
	}
}
