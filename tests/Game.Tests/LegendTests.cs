using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	/// <summary>
	/// The legend mission flow is driven through PlayerRun scripts. Each test reads the run's
	/// logged output and the server's state for its single player.
	/// </summary>
	public class LegendTests
	{
		const string TapStart = "tap LoginScene OnButtonClickStart\n";
		const string CloseNews = "tap newsView OnButtonClickClose\n";
		static readonly DateTime Day1 = new DateTime(2024, 4, 1, 10, 0, 0);
		/// <summary>
		/// Every run opens with the first start's script. A second Play in the same run starts the
		/// game over, so its script begins with CloseNews and TapStart.
		/// </summary>
		const string ToTop = PlayerRun.FirstStart;

		readonly ITestOutputHelper log;

		public LegendTests(ITestOutputHelper log)
		{
			this.log = log;
		}

		/// <summary>A run whose new user is past the tutorials, at the legend's club level, and gets what the test gives it.</summary>
		PlayerRun NewRun(Action<GameServer.Player> give = null)
		{
			// give runs after the level is set, so a test's own setup can still change the level
			// or anything else it needs.
			return PlayerRun.PastTutorials((run, player) => { player.User.level = 5; give?.Invoke(player); });
		}

		string Play(PlayerRun run, string input)
		{
			string output = run.Start(input);
			// Each script's output goes to the test log, so a failing assertion can be read
			// against the scenes it saw.
			log.WriteLine(output);
			return output;
		}

		// The menu's Legend item opens the legend mission screen; get_legend_info enters the user in the open schedule's
		// first circle and mission; before the entry is seen the legend stays locked and the screen waits for the next one.
		[Fact]
		public void LegendMenuOpensTheMissionScreenAndEntersTheOpenSchedule()
		{
			var run = NewRun();
			// Menu item 12 is the Legend item, and every hub visit in this class starts with this
			// tap.
			string output = Play(run, ToTop + "tap menuList TapItem 12\nwait 30\nlook\n");

			Assert.Contains("== scene Legend", output);
			Assert.Contains("NotNextButton: 次のレジェンド到来を待て", output);
			GameServer.LegendRecord legend = run.Server.State.Players.Single().Legend;
			Assert.Equal(1, legend.Circles.Single().legend_circle_id);
			Assert.Equal(1, legend.Missions.Single().mission_number);
		}

		// A user past the tutorials logging in on a new day gets the login bonus, then the legend's entry dialog
		// (Top's login chain: StartLoginBonusDialog -> StartBlackListDialog -> getCallLegendDialog); its OK saves the entry
		// as seen, and the legend screen then shows the circle.
		[Fact]
		public void NewDayLoginShowsTheLegendEntryDialogAndSavesItSeen()
		{
			var run = NewRun();
			DateTime now = Day1;
			// The server reads its clock through this closure, so moving now below changes its day
			// without a new run.
			run.Server.Clock = () => now;
			Play(run, ToTop);
			GameServer.Player player = run.Server.State.Players.Single();

			// This is a day after the first start, so the login counts as a new day and the bonus
			// chain runs.
			now = Day1.AddDays(1);
			string output = Play(run, CloseNews + TapStart + "tap SystemDialog OnButtonClickOk\nwait 200\ntap CampaignInfoDialog OnClickScreen\n" +
				"wait 600\ntap CLegendAppearanceScene DestroyObj\nwait 10\nlook\ntap LegendDialog OnButtonClickOk\nwait 30\ntap menuList TapItem 12\nwait 30\nlook\n");
			Assert.Contains("ログインボーナスでブロンズチケットを1個獲得しました！", output);
			Assert.Contains("== window LegendDialog", output);
			Assert.Contains("labelText: カズ率いるレジェンドチームが現れた！ミッションに挑戦しよう", output);
			Assert.Contains(1, player.LegendEntriesViewed);
			Assert.Contains("== scene Legend", output);
			Assert.Contains("pSkills[0]: ドリブル突破", output);
		}

		// From the league: a club whose league match takes it to the legend's club level (LEGEND_LIMIT_CLUB_LEVEL 5: level 4
		// with 380 of the 400 supporters) gets, once the level-up reports are closed, the legend's appearance from the result
		// (GameResultScreen.checkLegendState); a tap closes it and leads to the entry dialog, whose OK saves the entry as seen.
		[Fact]
		public void LeagueMatchReachingTheLegendsLevelShowsTheAppearanceAndSavesTheEntrySeen()
		{
			// NewRun is not used here because it would start the club at level 5, and the match
			// itself has to take the club there.
			var run = PlayerRun.PastTutorials((r, p) => { p.User.level = 4; p.User.supporter_cnt = 380; });
			Play(run, ToTop);
			string output = Play(run, LeagueTests.ToLeague + LeagueTests.Match + LeagueTests.Reports + "wait 600\nlook\n" +
				"tap CLegendAppearanceScene DestroyObj\nwait 10\nlook\ntap LegendDialog OnButtonClickOk\nwait 30\n");

			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Equal(5, player.User.level);
			// Any exception thrown along the result's chain would show up in the logged output.
			Assert.DoesNotContain("Exception", output);
			Assert.Contains("m_legendPlayerLabel: カズのレジェンドミッション", output);
			Assert.Contains("== window LegendDialog", output);
			Assert.Contains("labelText: カズ率いるレジェンドチームが現れた！ミッションに挑戦しよう", output);
			Assert.Contains(1, player.LegendEntriesViewed);
		}

		// Once the entry was seen (save_legend_entry_viewed), the hub shows the circle's three skills, the captain and the
		// first mission's four texts; its team sign-up opens the team screen for the legend team; its sign-up saves the team as
		// the legend team (two players swapped), and its return button leads back to Top; the mission's locker room fields that team.
		[Fact]
		public void SignUpSavesTheLegendTeam()
		{
			// Legend 1's entry is marked seen, so the hub opens unlocked and without the entry
			// dialog.
			var run = NewRun(p => p.LegendEntriesViewed.Add(1));
			string output = Play(run, ToTop + "tap menuList TapItem 12\nwait 30\nlook\ntap LegendMissionScene OnClickTeamSignUpButton\nwait 60\nlook\n" +
				"drag タクミ ソウタ\ntap MemberChangeWindow OnClickOKButton\n" +
				"tap ScoutButton ScoutOpponent\nwait 30\nlook\ntap SystemDialog OnButtonClickOk\ntap ReturnButton OnButtonClick\nwait 60\n" + ToLockerRoomStart);
			Assert.Contains("== scene Legend", output);
			Assert.Contains("pSkills[0]: ドリブル突破", output);
			Assert.Contains("pMissionName[0]: 試合に勝利する", output);
			Assert.Contains("pMissionName[2]: 無失点に抑える", output);
			Assert.Contains("pMissionName[3]: レアリティ合計30以下で挑む", output);
			Assert.Contains("pLegendName: カズ", output);
			Assert.Contains("pStageNum: ミッション1", output);
			Assert.Contains("== scene Team", output);
			Assert.Contains("ScountButtonLabel: 登録する", output);
			Assert.Contains("labelMessage: レジェンドミッション用のチームを登録しました。", output);
			// The scene right after a Team scene must be Top: no other "== scene" line may come
			// between them.
			Assert.Matches("== scene Team\n(?:(?!== scene).*\n)*== scene Top\n", output);
			GameServer.Player player = run.Server.State.Players.Single();
			// The drag's swap puts the main team's fifth player first in the saved legend team.
			Assert.Equal(player.Team.user_footballer_id5, player.Legend.Team.user_footballer_id1);
			// The locker room is the output's last Team scene, so this label is the first field
			// player of the team the mission fields.
			Assert.Contains("Field Player Label 1: ソウタ", output.Substring(output.LastIndexOf("scene: Team", System.StringComparison.Ordinal)));
		}

		// The hub's friend tab opens the legend helper selection with the user's friends; tapping a friend saves that
		// friend as the legend helper; back at the hub, the dispatch tab lists the user's footballers and one is sent as the
		// user's legend helper.
		[Fact]
		public void LegendHelperChosenFromAFriendAndOneOfMineDispatched()
		{
			// This is set inside the setup callback, which runs before Play, and is read
			// afterwards to tell the two players apart.
			GameServer.Player friend = null;
			var run = PlayerRun.PastTutorials((r, player) =>
			{
				player.User.level = 5;
				player.LegendEntriesViewed.Add(1);
				// A GUID in "N" form gives the friend an id that no other player in the run has.
				friend = r.Server.State.Add(Guid.NewGuid().ToString("N"));
				friend.User.club_name = "北風FC";
				friend.User.level = 5;
				friend.User.field_uniform_items = player.User.field_uniform_items;
				friend.User.keeper_uniform_items = player.User.keeper_uniform_items;
				friend.User.emblem_id = player.User.emblem_id;
				friend.User.domain_id = player.User.domain_id;
				r.Server.State.Friendships.Befriend(player.Id, friend.Id, r.Server.Now);
			});
			string output = Play(run, ToTop + "tap menuList TapItem 12\nwait 30\ntap LegendMissionScene OnClickFriendTab\nwait 60\nlook\n"
				+ "tap CupFriendPanel OnClickButton2\nwait 30\ntap LegendFriendSelectScene OnClickBackButton\nwait 60\n"
				+ "tap LegendMissionScene OnClickDispatchTab\nwait 60\nlook\ntap CupPlayerListPanel onClickDisPatch\nwait 30\n");

			// Both looks happen in a LegendFriendSelect scene. looks[1] is the friend list, and
			// looks[2] is the dispatch tab's list of the user's footballers.
			string[] looks = output.Split("scene: LegendFriendSelect");
			Assert.Contains("labelName: 北風FC", looks[1]);
			Assert.Contains("nameLabel: ", looks[2]);
			// There are two players now, so Single would throw.
			GameServer.Player me = run.Server.State.Players.First(p => p != friend);
			Assert.Equal(friend.Id, me.LegendHelpers.UserIds[0]);
			Assert.Equal(1, me.Footballers.Count(f => f.is_legend_helper == 1));
		}

		/// <summary>
		/// The hub's two Next taps reach the match page. The first look shows the locker room's
		/// team, and the second shows what the start leads to.
		/// </summary>
		const string ToLockerRoomStart = "tap menuList TapItem 12\nwait 30\ntap LegendMissionScene OnClickNextButton\nwait 10\n" +
			"tap LegendMissionScene OnClickNextButton\nwait 10\ntap LegendMissionScene GoToLockerRoom\nwait 60\nlook\ntap GameStartButton StartTheGame\nwait 30\nlook\n";

		/// <summary>The user in the open schedule's first circle at the given mission, the earlier ones cleared.</summary>
		static void AtMission(GameServer.Player player, int mission)
		{
			player.Legend.Circles.Add(new GameServer.LegendCircleEntry { legend_schedule_id = 1, legend_circle_id = 1, circle_number = 1 });
			for (int m = 1; m <= mission; m++)
			{
				// Earlier missions get 3 challenges and 3 successes, the count a clear takes, and
				// the given mission starts at 0. For example, AtMission(p, 3) adds missions 1 and
				// 2 at 3/3 and mission 3 at 0/0.
				int done = m < mission ? 3 : 0;
				player.Legend.Missions.Add(new GameServer.LegendMissionEntry { legend_schedule_id = 1, legend_circle_id = 1, legend_mission_id = m,
					circle_number = 1, mission_number = m, challenge_cnt = done, success_cnt = done });
			}
		}

		// Hub -> mission progress -> match page -> locker room; a team whose ten field players are the legend カズ (rarity 5
		// each, 51 in all) breaks the first mission's rarity cap (code 1130: 30), and the start shows that mission's warning.
		[Fact]
		public void TeamOverTheRarityCapGetsTheMissionWarningAtTheStart()
		{
			var run = NewRun(p =>
			{
				p.LegendEntriesViewed.Add(1);
				for (int i = 1; i <= 10; i++)
				{
					// Ids 990101 to 990110 fill slots 1 to 10. The keeper is left alone, so with
					// its rarity of 1 the total is 10 × 5 + 1 = 51.
					p.Footballers.Add(new GameServer.OwnedFootballer { id = 990100 + i, user_id = p.Id, footballer_type = 1, footballer_id = 901, level = 1 });
					// The team's slots are fields named user_footballer_id1 to
					// user_footballer_id10, which is why they are found by name.
					typeof(GameServer.TeamData).GetField("user_footballer_id" + i).SetValue(p.Team, (long?)(990100 + i));
				}
			});
			string output = Play(run, ToTop + ToLockerRoomStart);

			Assert.Contains("== scene Team", output);
			Assert.Contains("costLabel: 51/30", output);
			Assert.Contains("== window LegendDialog", output);
			Assert.Contains("labelText: ミッションの条件を満たしていません。 ・レアリティ合計30以下で挑む", output);
		}

		// The team rules: the second mission asks for 4-4-2 (code 1001, formation id + 1000); a team in 4-3-3F gets the
		// formation mission's warning, and the rarity cap of the first mission no longer applies.
		[Fact]
		public void TeamInAnotherFormationGetsTheFormationMissionWarning()
		{
			var run = NewRun(p =>
			{
				p.LegendEntriesViewed.Add(1);
				AtMission(p, 2);
				// The formation is added to the owned ones as well as set on the team.
				p.Formations.Add(6);
				p.Team.formation_id = 6;
			});
			string output = Play(run, ToTop + ToLockerRoomStart);

			Assert.Contains("label: 4-3-3F", output);
			Assert.Contains("labelText: ミッションの条件を満たしていません。 ・フォーメーション4-4-2で挑む", output);
			Assert.DoesNotContain("レアリティ合計30以下で挑む", output);
		}

		// The team rules: at the second mission (no rarity cap, 4-4-2 kept) a team with six legend players (カズ, the master's
		// legend flag carried onto each player) is over the legend limit (MAX_LEGEND_FOOTBALLER 5) and gets that warning.
		[Fact]
		public void TeamOverTheLegendPlayerLimitGetsTheLegendWarning()
		{
			var run = NewRun(p =>
			{
				p.LegendEntriesViewed.Add(1);
				AtMission(p, 2);
				for (int i = 1; i <= 6; i++)
				{
					// Only slots 1 to 6 change. Mission 2 has no rarity cap and 4-4-2 is kept, so
					// the legend limit is the only rule broken.
					p.Footballers.Add(new GameServer.OwnedFootballer { id = 990100 + i, user_id = p.Id, footballer_type = 1, footballer_id = 901, level = 1 });
					typeof(GameServer.TeamData).GetField("user_footballer_id" + i).SetValue(p.Team, (long?)(990100 + i));
				}
			});
			string output = Play(run, ToTop + ToLockerRoomStart);

			Assert.Contains("labelMessage: 伝説の選手は5人までしか編成できません。", output);
			// The warning stops the start, so the match's motion scene never loads.
			Assert.DoesNotContain("== scene LoadMotion", output);
		}

		/// <summary>
		/// After the locker room's start, each half's scenes are skipped. The result screen is then
		/// looked at and hidden, and the screen after it is looked at.
		/// </summary>
		const string PlayTheMatch = "wait 70\ntap SceneSkipButton SkipAll\nwait 100\ntap GameStartButton StartTheGame\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\n" +
			"tap SceneSkipButton SkipAll\nwait 100\nlook\ntap GameResultScreen HideIt\nwait 100\nlook\n";

		/// <summary>The user's footballers made strong enough to beat the legend team (and a training match's NPC club) by a wide margin.</summary>
		internal static void Strong(GameServer.Player player)
		{
			foreach (GameServer.OwnedFootballer f in player.Footballers)
			{
				// Only footballers the user already owns when this runs are changed.
				f.kick = f.heading = f.speed = f.finish = f.assist = f.control = f.defense = f.toughness = f.stamina = f.jump = f.saving = 120;
			}
		}

		// Hub -> locker room -> both halves -> result -> hub. The first mission's team within the rarity cap (eleven
		// rarity-1 players, 11 of 30) and in 4-4-2 passes the team checks: no warning, and the start goes on to the server. The
		// match is won by a wide margin, which meets the first mission's four conditions (win, a goal, none conceded, rarity 11
		// of 30): the save's hash names the mission, the server counts the third success of three, gives the mission's item and
		// opens the second mission; back on the hub the stamp is pressed and the prize dialog shows.
		[Fact]
		public void WonLegendMatchClearsTheMissionAndTheHubStampsIt()
		{
			var run = NewRun(p =>
			{
				p.LegendEntriesViewed.Add(1);
				AtMission(p, 1);
				// Two successes are already counted, so this win is the third.
				p.Legend.Missions[0].challenge_cnt = p.Legend.Missions[0].success_cnt = 2;
				Strong(p);
			});
			string output = Play(run, ToTop + ToLockerRoomStart + PlayTheMatch);

			Assert.Contains("costLabel: 11/30", output);
			Assert.DoesNotContain("ミッションの条件を満たしていません", output);
			Assert.Contains("== scene Result_Win", output);
			Assert.Contains("== window LegendDialog", output);
			Assert.Contains("labelText: レジェンドドリンクを1個獲得しました", output);
			GameServer.Player player = run.Server.State.Players.Single();
			GameServer.LegendMatch match = player.Legend.Matches.Values.Single();
			Assert.True(match.UserScore > match.OpponentScore);
			Assert.Equal(1, match.ClearedMissionId);
			Assert.Equal(3, player.Legend.Missions[0].success_cnt);
			Assert.Equal(2, player.Legend.Missions.Last().mission_number);
			// Item 5003 is the legend drink the mission gives, and the indexer throws if the user
			// has none.
			Assert.Equal(1, player.Items[5003]);
			// The points started at max_legend_point, and the match took one.
			Assert.Equal(player.User.max_legend_point - 1, player.User.legend_point);
		}

		// With no legend points left, the match page's start stops before anything is sent and offers the owned legend drink;
		// using it refills the points on the server, and the next start goes to the team screen.
		[Fact]
		public void NoLegendPointsLeftOffersTheRefill()
		{
			var run = NewRun(p =>
			{
				p.LegendEntriesViewed.Add(1);
				p.User.legend_point = 0;
				p.AddItem(5003, 1);
			});
			string output = Play(run, ToTop + "tap menuList TapItem 12\nwait 30\ntap LegendMissionScene OnClickNextButton\nwait 10\n" +
				"tap LegendMissionScene OnClickNextButton\nwait 10\ntap LegendMissionScene GoToLockerRoom\nwait 30\nlook\n" +
				"tap SystemDialog OnButtonClickYes\nwait 30\ntap SystemDialog OnButtonClickOk\nwait 10\ntap LegendMissionScene GoToLockerRoom\nwait 60\n");

			// Only the output before the first "scene: Legend" line is checked, so the Team scene
			// reached by the second start cannot count.
			string atThePrompt = output.Substring(0, output.IndexOf("scene: Legend", StringComparison.Ordinal));
			Assert.Contains("labelMessage: レジェンドポイントが足りません。レジェンドドリンクを使いますか？（所持数：1）", atThePrompt);
			Assert.DoesNotContain("== scene Team", atThePrompt);
			Assert.Contains("レジェンドドリンクを使いました。", output);
			Assert.Contains("== scene Team", output);
			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Equal(player.User.max_legend_point, player.User.legend_point);
			// Once the only drink is used, its key leaves the item dictionary rather than staying
			// at a count of 0.
			Assert.False(player.Items.ContainsKey(5003));
		}

		// The circle's last mission cleared (its skill slot pending, slot_flg 1): the hub offers the skill slot, the slot scene
		// spins over the circle's three skills and stops on the one the server drew, the title it gave is shown and kept, and the
		// circle is done, so the hub then shows the legend's end.
		[Fact]
		public void ClearedCircleSkillSlotGivesOneOfItsSkillsAndATitle()
		{
			var run = NewRun(p =>
			{
				p.LegendEntriesViewed.Add(1);
				AtMission(p, 3);
				p.Legend.Missions.Last().challenge_cnt = p.Legend.Missions.Last().success_cnt = 3;
				// slot_flg 1 marks the circle's skill slot as pending, and the slot turns it to 2
				// once the server has drawn the skill.
				p.Legend.Circles[0].slot_flg = 1;
			});
			string output = Play(run, ToTop + "tap menuList TapItem 12\nwait 30\nlook\ntap LegendDialog OnButtonClickOk\nwait 30\nlook\n" +
				"tap LeverButton Drag 0,-5\nwait 300\ntap TouchToExitButton(Clone) Tap\nwait 10\ntap LegendDialog OnButtonClickOk\nwait 30\nlook\n");

			Assert.Contains("labelText: スキルスロットへ", output);
			Assert.Contains("== scene LegendSkillSlot", output);
			Assert.Contains("LabelName: ドリブル突破", output);
			GameServer.Player player = run.Server.State.Players.Single();
			GameServer.LegendCircleEntry circle = player.Legend.Circles.Single();
			// Ids 1 to 3 are the circle's three skills.
			Assert.Contains(circle.SlotSkillId, new[] { 1, 2, 3 });
			Assert.Equal(2, circle.slot_flg);
			GameServer.Nickname title = player.Legend.Nicknames.Single();
			Assert.Contains("labelText: 称号「" + title.nickname + "」を獲得しました", output);
			// Only the last hub visit, which comes after the slot, must show the legend's end.
			Assert.Contains("labelText: カズのレジェンドミッションが終了しました", output.Substring(output.LastIndexOf("== scene Legend", StringComparison.Ordinal)));
		}

		// The mission checks by code range: the third mission asks for a win (3001), 3 goals (3103), a 2-goal margin (3302) and
		// the skill ドリブル突破 fired (2101, skill range 2101-2999: skill id + 2100 among the skills fired). The same wide win that
		// clears the first mission meets the three score codes but fires no such skill, so the save names no mission and the
		// server counts a challenge without a success.
		[Fact]
		public void WinWithoutTheMissionSkillDoesNotClearTheSkillMission()
		{
			var run = NewRun(p =>
			{
				p.LegendEntriesViewed.Add(1);
				AtMission(p, 3);
				Strong(p);
			});
			Play(run, ToTop + ToLockerRoomStart + PlayTheMatch);

			GameServer.Player player = run.Server.State.Players.Single();
			GameServer.LegendMatch match = player.Legend.Matches.Values.Single();
			Assert.True(match.Saved);
			// The score codes are met (3 goals and a margin of 2), so only the missing skill keeps
			// the mission from clearing.
			Assert.True(match.UserScore >= 3 && match.UserScore - match.OpponentScore >= 2);
			// 0 means the save named no mission.
			Assert.Equal(0, match.ClearedMissionId);
			Assert.Equal(1, player.Legend.Missions.Last().challenge_cnt);
			Assert.Equal(0, player.Legend.Missions.Last().success_cnt);
		}
}
}
