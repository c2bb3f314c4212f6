using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class CupTests
	{
		/// <summary>
		/// Each step string starts from the end of the one before it. ToCup opens the menu's cup
		/// entry, and ToMatch then taps Next twice to reach the match button.
		/// </summary>
		const string ToTop = PlayerRun.FirstStart;
		const string ToCup = ToTop + "tap menuList TapItem 4\nwait 60\n";

		const string ToMatch = ToCup + "tap RepresentationGameScene OnClickNextButton\nwait 60\ntap RepresentationGameScene OnClickNextButton\nwait 60\n";
		/// <summary>
		/// Match uses the usual cup match path and skips each cut scene. It takes the one look at
		/// the result screen before it is hidden.
		/// </summary>
		const string Match = "tap RepresentationGameScene OnClickMatchStart\nwait 100\ntap GameStartButton StartTheGame\nwait 100\n"
			+ "tap SceneSkipButton SkipAll\nwait 100\ntap GameStartButton StartTheGame\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\n"
			+ "tap SceneSkipButton SkipAll\nwait 100\nlook\ntap GameResultScreen HideIt\nwait 60\n";
		/// <summary>
		/// Again starts the game a second time and closes its first dialog before it goes back to
		/// the cup entry.
		/// </summary>
		const string Again = PlayerRun.NextStart + "tap SystemDialog OnButtonClickOk\ntap menuList TapItem 4\nwait 60\n";
		/// <summary>Again for a user on a challenge: the menu holds the challenge as its second item, the cup one further.</summary>
		const string AgainOnChallenge = PlayerRun.NextStart + "tap SystemDialog OnButtonClickOk\ntap menuList TapItem 5\nwait 60\n";

		static readonly DateTime BeforeCup = new DateTime(2023, 5, 31, 12, 0, 0);
		static readonly DateTime Phase1 = new DateTime(2023, 6, 1, 10, 0, 0);
		static readonly DateTime Phase1End = new DateTime(2023, 6, 3, 0, 0, 0);
		static readonly DateTime Phase2 = new DateTime(2023, 6, 3, 1, 0, 0);

		/// <summary>The server's clock.</summary>
		DateTime now;

		readonly ITestOutputHelper log;

		/// <summary>A young challenge's panel on the challenge screen (the rookie challenge cleared): the number is the panel's.</summary>
		const string ToYoungMission = "tap menuList TapItem 1\nwait 60\ntap Tutorial2Scene OnClick_Panel";

		/// <summary>From a cup mission's panel: its challenge button leads to the cup screen, whose guidance is closed.</summary>
		const string ToYoungCup = "tap Tutorial2Scene OnClickChallengeButton\nwait 60\ntap SystemDialog OnButtonClickOk\nwait 30\n";

		/// <summary>The user has cleared the rookie challenge and is on the young one.</summary>
		static void Young(GameServer.Player player)
		{
			// The chained assignment sets status and effect_status to the same 511, which is the
			// nine low bits (0–8). Mission n is bit n − 1, as the asserts pair them: mission 16 is
			// 1 << 15.
			player.User.tutorial2.progress = 1;
			player.User.tutorial2.status = player.User.tutorial2.effect_status = 511;
		}

		/// <summary>The user's team and three other clubs' are registered for cup schedule 1; one rival has won a match.</summary>
		static void Registered(PlayerRun run, GameServer.Player player)
		{
			player.Cup.Registered.Add(1);
			Rivals(run, player);
		}

		/// <summary>Three other clubs of the user's hometown, registered for cup schedule 1, with the user's squad.</summary>
		static void Rivals(PlayerRun run, GameServer.Player player)
		{
			string[] names = { "北風FC", "南海SC", "東雲ユナイテッド" };
			foreach (string name in names)
			{
				// Every rival gets a fresh 32-hex-digit id, so none of them clashes with the
				// user's id or with another rival's.
				GameServer.Player rival = run.Server.State.Add(Guid.NewGuid().ToString("N"));
				rival.User.club_name = name;
				rival.User.hometown_id = player.User.hometown_id;
				rival.User.level = 5;
				rival.Cup.Registered.Add(1);
						rival.User.field_uniform_items = player.User.field_uniform_items;
						rival.User.keeper_uniform_items = player.User.keeper_uniform_items;
						rival.User.emblem_id = player.User.emblem_id;
						rival.User.domain_id = player.User.domain_id;
						// Footballers is a List, so each rival holds the user's very list, and a
						// change made through either one shows in both.
						rival.Team = player.Team;
						rival.Footballers = player.Footballers;
			}
		}

		public CupTests(ITestOutputHelper log)
		{
			this.log = log;
		}

		/// <summary>A run whose new user is past the tutorials and gets what the test gives it.</summary>
		PlayerRun NewRun(DateTime start, Action<PlayerRun, GameServer.Player> give = null)
		{
			// Level 5 is set before give runs, so give can change it. Give is optional.
			var run = PlayerRun.PastTutorials((made, player) => { player.User.level = 5; give?.Invoke(made, player); });
			// The clock reads the now field on every call, so assigning now later in a test moves
			// the server's time.
			now = start;
			run.Server.Clock = () => now;
			return run;
		}

		string Play(PlayerRun run, string input)
		{
			string output = run.Start(input);
			log.WriteLine(output);
			return output;
		}

		/// <summary>How many of the item the server keeps for the player.</summary>
		static int Count(GameServer.Player player, int item)
		{
			int count;
			// TryGetValue leaves count at 0 for an item that is not held, so a missing item counts
			// as none.
			player.Items.TryGetValue(item, out count);
			return count;
		}

		GameServer.Player Me(PlayerRun run)
		{
			// The run's own user is taken to be the player with the lowest Id.
			return run.Server.State.Players.OrderBy(p => p.Id).First();
		}

		// The menu's cup entry opens the cup screen; with phase 1 of cup 1 open and the team registered, get_cup_info
		// answers the open cup and phase and puts the registered clubs in a group; the awards window shows the top prize
		// (the first-place footballer of the phase's base awards). Next shows my page: the group's ranking (get_cup_rank_users)
		// and my record in the phase; the record button lists my cups (get_user_cup_results) and a cup's phases match by match.
		[Fact]
		public void CupScreenShowsTheOpenCupItsTopPrizeTheGroupRankingAndMyRecords()
		{
			var run = NewRun(Phase1, Registered);
			string output = Play(run, ToCup + "look\ntap RepresentationGameScene OnClickNextButton\nwait 60\nlook\n"
				+ "tap RepresentationGameScene OnClickRecord\nwait 60\ntap ListGame TapItem 0\nwait 30\nlook\n");

			// looks[0] is the output before the first look, so looks[1] is the first look,
			// looks[2] the second, and so on.
			string[] looks = output.Split("scene: RepresentationGame");
			Assert.Contains("label_Name[0]: ハヤテ", looks[1]);
			Assert.Contains("LabelBar:  千代田区大会", looks[1]);
			Assert.Contains("labelName: 東雲ユナイテッド", looks[2]);
			Assert.Contains("labelRank: 1位", looks[2]);
			Assert.Contains("LabelCountGame: 000/003", looks[2]);
			Assert.Contains("LabelListName: 第1回 全国大会", looks[3]);
			Assert.Contains("labelName:  千代田区大会\n  labelRank: 1位\n  labelRecord: 0勝0敗0分\n  labelRecord2: 勝ち点0 得失点差0", looks[3]);
			Assert.Contains("labelName:  全国大会\n  labelRank: 不参加", looks[3]);
			// The entry is keyed by cup number, and its arrays are indexed by phase: index 0 is
			// phase 1.
			Assert.Equal(1, Me(run).Cup.Entries[1].group[0]);
		}

		// Before cup 1 opens the team is signed up, two players swapped (the team screen saves it with the cup number, and its return button
		// leads back to Top); once phase 1 is open the server picks a group rival as the opponent and the match is played and
		// saved, with a footballer of the tutorial's draws in the team (none is a cup prize); after phase 1 ends, a rival ahead,
		// the cup screen shows the result dialog with the rank and the result is marked viewed.
		// The young challenge's cup missions, whose challenge button leads to the cup screen: the match played clears M16 and, when
		// won, M17, the award shown after the result; second in the group (two rivals far behind) the team goes on to phase 2,
		// which clears M18, its award shown once the result dialog is closed.
		[Fact]
		public void TeamSignsUpPlaysACupMatchAndSeesItsRank()
		{
			var run = NewRun(BeforeCup, (r, player) =>
			{
				Young(player);
				// ユウキ, as the tutorial's forward draw gives
				player.Footballers.Add(new GameServer.OwnedFootballer { id = 990101, user_id = player.Id, footballer_type = 1, footballer_id = 101, level = 1 });
				player.Team.user_footballer_id10 = 990101;
				Rivals(r, player);
			});
			// ToYoungMission ends with the panel's name cut short, so "16\n" completes it as
			// OnClick_Panel16.
			string signUp = Play(run, ToTop + ToYoungMission + "16\n" + ToYoungCup + "tap RepresentationGameScene OnClickTeamSignUpButton\nwait 100\n"
				+ "drag タクミ ソウタ\ntap MemberChangeWindow OnClickOKButton\ntap ScoutButton ScoutOpponent\nwait 60\ntap SystemDialog OnButtonClickOk\ntap ReturnButton OnButtonClick\nwait 60\n");
			Assert.Contains("labelMessage: チームを登録しました", signUp);
			// The Team scene is followed by Top with no other scene in between.
			Assert.Matches("== scene Team\n(?:(?!== scene).*\n)*== scene Top\n", signUp);
			GameServer.Player me = Me(run);
			Assert.Contains(1, me.Cup.Registered);

			now = Phase1;
			int drinks = 0, tickets = 0;
			// The callback refreshes the counts between parts, so the asserts below measure only
			// what the match part added. The extra look after match start shows the opponent and
			// the locker room.
			string match = run.StartInParts(new[] { AgainOnChallenge + "tap RepresentationGameScene OnClickNextButton\nwait 60\n"
				+ "tap RepresentationGameScene OnClickNextButton\nwait 60\n", Match.Replace("OnClickMatchStart\nwait 100\n", "OnClickMatchStart\nwait 100\nlook\n") + "wait 200\ntap Tutorial2Scene OnClickScreenButton\nwait 60\n" },
				part => { drinks = Count(me, 5002); tickets = Count(me, 2001); });
			log.WriteLine(match);
			Assert.Contains("LabelOpponentCulbName: 北風FC", match);
			// the match's locker room fields the registered line-up, not the club's
			Assert.Contains("Field Player Label 1: ソウタ", match);
			Assert.Contains("== scene Result_", match);
			GameServer.CupEntry entry = me.Cup.Entries[1];
			Assert.Equal(1, entry.win[0] + entry.lose[0] + entry.draw[0]);
			// both missions cleared at once show the higher one's award
			bool won = entry.win[0] == 1;
			Assert.Contains("labelMessage: ミッションクリア！" + (won ? "ブロンズチケット" : "試合ドリンク") + " x1を獲得しました。", match);
			// Worked numbers: 511 | 32768 | 65536 = 98815 when the match is won, and 511 | 32768 =
			// 33279 when it is not.
			Assert.Equal(511 | 1 << 15 | (won ? 1 << 16 : 0), me.User.tutorial2.status);
			Assert.Equal(drinks + 1, Count(me, 5002));
			Assert.Equal(tickets + (won ? 1 : 0), Count(me, 2001));

			now = Phase2;
			// one rival ahead of the team, two behind whatever its one match gave (first in the group sees the promotion instead)
			var rivals = run.Server.State.Players.Where(p => p != me).Select(p => p.Cup.Entries[1]).ToList();
			// Rival 0 has two wins and the user at most one, so rival 0 is ahead. Rivals 1 and 2
			// have two losses and −99 goal difference, so the user is second whatever its match
			// gave.
			rivals[0].win[0] = 2;
			rivals[1].lose[0] = rivals[2].lose[0] = 2;
			rivals[1].goal_diff[0] = rivals[2].goal_diff[0] = -99;
			string result = Play(run, AgainOnChallenge + "look\ntap CupResultDialog OnClickOkButton\nwait 200\ntap Tutorial2Scene OnClickScreenButton\nwait 60\nlook\n");
			Assert.Matches("labelCupNumber: 第1回(?:.*\n)*.*labelMessage: ミッションクリア！スロットメダル x1を獲得しました。", result);
			Assert.True(entry.result_viewed[0]);
			// Adding 1 << 17 (131072) for M18 gives 229887 after a win and 164351 otherwise.
			Assert.Equal(511 | 1 << 15 | (won ? 1 << 16 : 0) | 1 << 17, me.User.tutorial2.status);
			// The indexer throws if item 2101 is missing, so this also checks that the item is
			// present.
			Assert.Equal(1, me.Items[2101]);
		}

		// The winner: a club first in its group when phase 1 ends sees the winner's scene (LeaguePromotion) before its
		// result; tapping it leads back to the cup screen, which then shows the rank and saves the result viewed.
		[Fact]
		public void PhaseWinnerSeesTheWinnersSceneThenItsRank()
		{
			var run = NewRun(Phase1, Registered);
			Play(run, ToCup);
			GameServer.CupEntry entry = Me(run).Cup.Entries[1];
			// One win with every rival at none puts the team first in its group.
			entry.win[0] = 1;

			now = Phase2;
			string output = Play(run, Again + "look\ntap LeaguePromotionScene OnClickScreen\nwait 60\nlook\n");
			// The winner's scene follows the cup screen directly, before any rank is shown.
			Assert.Contains("== scene RepresentationGame\n== scene LeaguePromotion\n", output);
			Assert.Contains("scene: LeaguePromotion", output);
			// The last cup screen is the one reached after the winner's scene, and only that one
			// must show the rank.
			Assert.Contains("labelCupNumber: 第1回", output.Substring(output.LastIndexOf("== scene RepresentationGame", StringComparison.Ordinal)));
			Assert.True(entry.result_viewed[0]);
		}

		// The phase's time checks: with under ten minutes of phase 1 left the game asks before the match; phase 1 ends
		// while the team is in the locker room, so start_cup_match answers CUP_NOT_OPEN and the game says the match cannot start.
		[Fact]
		public void MatchAfterThePhaseClosedIsRefused()
		{
			// Five minutes before phase 1 ends falls inside the ten-minute warning.
			var run = NewRun(Phase1End.AddMinutes(-5), Registered);
			string output = run.StartInParts(new[] { ToMatch + "tap RepresentationGameScene OnClickMatchStart\nwait 30\n",
				"tap SystemDialog OnButtonClickYes\nwait 100\n", "tap GameStartButton StartTheGame\nwait 100\n" },
				part => now = part == 2 ? Phase1End.AddSeconds(30) : now);
			log.WriteLine(output);

			Assert.Contains("labelMessage: 大会の終了まで10分を切っています。試合を開始しますか？", output);
			Assert.Contains("labelMessage: 大会の開催期間外のため試合を開始できません", output);
			GameServer.CupEntry entry = Me(run).Cup.Entries[1];
			Assert.Equal(0, entry.win[0] + entry.lose[0] + entry.draw[0]);
		}

		// A cup match with no match points and no drink offers the shop; its Yes records the way there (save_access_history: from
		// the cup, every menu) before the shop opens.
		[Fact]
		public void NoMatchPointsForACupMatchOffersTheShop()
		{
			var run = NewRun(Phase1, (r, player) => { Registered(r, player); player.User.match_point = 0; });
			string output = Play(run, ToMatch + "tap RepresentationGameScene OnClickMatchStart\nwait 30\ntap SystemDialog OnButtonClickYes\nwait 60\n");

			Assert.Contains("labelMessage: 試合ポイントが足りません。ショップで試合ドリンクを購入しますか？", output);
			Assert.Contains("== scene Shop", output);
			// Exactly one access-history record is saved.
			Assert.Equal(new[] { 1, 0 }, Me(run).AccessHistory.Single());
		}

		// The friends' status tab lists the cup standing of the user's friends, thirty a page (get_friend_cup_info with
		// limit and offset); the page button shows the next page.
		[Fact]
		public void FriendsCupStatusPageByPage()
		{
			var run = NewRun(Phase1, (r, player) =>
			{
				Registered(r, player);
				// With 31 friends, page one holds 30 and page two holds 1, shown as 1/2 and 2/2.
				for (int i = 1; i <= 31; i++)
				{
					GameServer.Player friend = r.Server.State.Add(Guid.NewGuid().ToString("N"));
					friend.User.club_name = "友達" + i;
					friend.User.hometown_id = player.User.hometown_id;
					friend.User.level = 3;
					friend.Team = player.Team;
					friend.Cup.Registered.Add(1);
					r.Server.State.Friendships.Befriend(player.Id, friend.Id, now);
				}
			});
			string output = Play(run, ToCup + "tap RepresentationGameScene OnClickFriendStatus\nwait 30\nlook\n"
				+ "tap RepGamePanel8 OnClickPanel8PageUpButton\nwait 30\nlook\n");

			string[] looks = output.Split("scene: RepresentationGame");
			Assert.Contains("labelNumberOfRecords: 30件", looks[1]);
			Assert.Contains("labelNumberOfPages: 1/2ページ", looks[1]);
			// The trailing newline keeps this from matching 友達10 to 友達19.
			Assert.Contains("labelClubName: 友達1\n", looks[1]);
			Assert.Contains("labelVictoryOrDefeat: 0勝0敗0分", looks[1]);
			Assert.Contains("labelNumberOfRecords: 1件", looks[2]);
			Assert.Contains("labelNumberOfPages: 2/2ページ", looks[2]);
			Assert.Contains("labelClubName: 友達31", looks[2]);
		}

		// The friend tab of the cup screen opens the helper selection with the friends' helper footballers
		// (get_cup_helper_candidates, RepGameFriendListGen); checking one saves that friend as a cup helper; the dispatch tab lists
		// the user's footballers and one is sent as the user's helper.
		[Fact]
		public void HelperChosenFromAFriendAndOneOfMineDispatched()
		{
			GameServer.Player friend = null;
			var run = NewRun(Phase1, (r, player) =>
			{
				Registered(r, player);
				// The friend is one of the registered rivals, so it is also in the user's group.
				friend = r.Server.State.Players.First(p => p.User.club_name == "北風FC");
				friend.Footballers = new System.Collections.Generic.List<GameServer.OwnedFootballer> { new GameServer.OwnedFootballer { id = 990401, user_id = friend.Id, footballer_type = 1, footballer_id = 104, level = 3, is_cup_helper = 1 } };
				r.Server.State.Friendships.Befriend(player.Id, friend.Id, now);
			});
			string output = Play(run, ToCup + "tap RepresentationGameScene ClickFriendSelectTab\nwait 60\nlook\ntap RepGameFriendListItem OnClick_CheckBox\nwait 30\n"
				+ "tap RepresentationFriendSelectScene OnClickBackButton\nwait 60\ntap RepresentationGameScene ClickDispatchTab\nwait 60\nlook\n"
				+ "tap CupPlayerListPanel onClickDisPatch\nwait 30\n");

			string[] looks = output.Split("scene: RepresentationFriendSelect");
			Assert.Contains("TeamName: 北風FC", looks[1]);
			Assert.Contains("Level: Lv3", looks[1]);
			Assert.Contains("nameLabel: ", looks[2]);
			GameServer.Player me = Me(run);
			Assert.Equal(friend.Id, me.CupHelpers.UserIds[0]);
			Assert.Equal(1, me.Footballers.Count(f => f.is_cup_helper == 1));
		}

		// The sign-up time check: registration for a cup closes CUP_TEAM_SIGNUP_TIME_LIMIT (an hour) before its first phase
		// opens; two hours before, the cup screen counts down to the deadline, half an hour before it says registration is over.
		[Fact]
		public void SignUpClosesAnHourBeforeTheCupOpens()
		{
			DateTime opens = new DateTime(2023, 6, 1, 0, 0, 0);
			// The deadline is one hour before opening. Two hours before, 60 minutes remain, shown
			// as 0時間59分. Half an hour before, the deadline passed 30 minutes earlier.
			string open = Play(NewRun(opens.AddHours(-2), Rivals), ToCup + "look\n");
			string closed = Play(NewRun(opens.AddMinutes(-30), Rivals), ToCup + "look\n");

			Assert.Contains("LabelTeamSignUpLeftTime: 登録締め切りまで0時間59分", open);
			Assert.Contains("TeamSignUpButton: 次戦登録", open);
			Assert.Contains("LabelTeamSignUpDone: 登録受付は終了しました", closed);
			Assert.Contains("TeamSignUpButton: 登録できません", closed);
		}

		// Before the night cup, its screen's sign-up opens the team screen, whose sign-up registers the team for the next
		// night cup (save_night_cup_user_team). Once it is open, the menu's night-cup entry shows its name (get_night_cup_info) and the ranking of the user's group
		// (get_night_cup_rank_users); the match button plays the next group rival (get_night_cup_match_opponent) and the result is
		// saved (save_night_cup_match): the result screen, then the ranking with the result counted. Once the night cup is over,
		// the screen shows the user's rank in its group and the first-place prize (NightAwardWindow); closing it saves the result
		// viewed (save_night_cup_result_viewed) and the next visit shows it no more.
		[Fact]
		public void NightCupShowsItsRankingPlaysAMatchAndShowsItsResult()
		{
			var run = NewRun(new DateTime(2023, 6, 10, 12, 0, 0), (r, player) =>
			{
				Rivals(r, player);
				foreach (GameServer.Player club in r.Server.State.Players.Where(p => p != player))
				{
					club.NightCup.Registered.Add(1);
				}
			});
			string signUp = Play(run, ToTop + "tap menuList TapItem 5\nwait 60\ntap NightRepresentationGameScene OnClickTeamSignUpButton\nwait 100\n"
				+ "tap ScoutButton ScoutOpponent\nwait 60\ntap SystemDialog OnButtonClickOk\ntap ReturnButton OnButtonClick\nwait 60\n");
			Assert.Contains("== scene Team", signUp);
			Assert.Contains(1, Me(run).NightCup.Registered);

			now = new DateTime(2023, 6, 10, 20, 30, 0);
			string output = Play(run, PlayerRun.NextStart + "tap SystemDialog OnButtonClickOk\ntap menuList TapItem 5\nwait 60\nlook\n"
				+ "tap NightRepresentationGameScene OnClickMatchButton\nwait 60\n"
				+ Match.Substring(Match.IndexOf("tap GameStartButton")) + "look\n");

			string[] looks = output.Split("scene: NightRepresentationGame");
			Assert.Contains("LabelCupName: 第1回 ナイトカップ", looks[1]);
			Assert.Contains("labelName: 南海SC", looks[1]);
			Assert.Contains("opponentName: 北風FC", looks[2]);
			GameServer.NightCupEntry entry = Me(run).NightCup.Entries[1];
			Assert.Equal(1, entry.Games);
			Assert.Contains(string.Format("labelName: BFB\n  labelLevel: 5\n  labelPoint: {0}\n  labelRecord: {1}勝{2}敗{3}分", entry.Point, entry.win, entry.lose,
				entry.draw), looks[3]);
			// the group best first: points, goal difference, the earlier user
			int rank = run.Server.State.Players.Where(p => p.NightCup.Entries.ContainsKey(1) && p.NightCup.Entries[1].group_no == entry.group_no)
				.OrderByDescending(p => p.NightCup.Entries[1].Point).ThenByDescending(p => p.NightCup.Entries[1].goal_diff).ThenBy(p => p.Id)
				.ToList().IndexOf(Me(run)) + 1;

			now = new DateTime(2023, 6, 10, 23, 0, 0);
			string result = Play(run, PlayerRun.NextStart + "tap menuList TapItem 5\nwait 60\nlook\n"
				+ "tap NightRepresentationGameScene OnClickResultCloseButton\nwait 30\ntap menuList TapItem 5\nwait 60\nlook\n");
			looks = result.Split("scene: NightRepresentationGame");
			Assert.Contains("LabelResultRank: " + rank + "位\n  m_labelName: ユウキ", looks[1]);
			Assert.True(entry.result_viewed);
			// The second visit shows no rank, because closing the result saved it as viewed.
			Assert.DoesNotContain("LabelResultRank", looks[2]);

			// the next night cup, not signed up for: the match button says so (USER_NOT_JOINED_CUP) and the screen stays
			now = new DateTime(2023, 6, 17, 20, 30, 0);
			string notEntered = Play(run, PlayerRun.NextStart + "tap SystemDialog OnButtonClickOk\ntap menuList TapItem 5\nwait 60\n"
				+ "tap NightRepresentationGameScene OnClickMatchButton\nwait 60\nlook\ntap SystemDialog OnButtonClickOk\nwait 30\nlook\n");
			looks = notEntered.Split("scene: NightRepresentationGame");
			Assert.Contains("LabelCupName: 第2回 ナイトカップ", looks[1]);
			Assert.Contains("labelMessage: 大会に参加していません", looks[1]);
			Assert.Contains("LabelCupName: 第2回 ナイトカップ", looks[2]);
			// The not-joined answer must show as its own message, not as the general error.
			Assert.DoesNotContain("エラーが発生しました", notEntered);
		}

		// A night cup with no prizes of its own (schedule 2): the user signs up on its screen, plays its match, and once it is over
		// the screen shows the user's rank with the base awards' first-place prize, not an error.
		[Fact]
		public void NightCupWithoutItsOwnPrizesShowsTheRankOnceOver()
		{
			var run = NewRun(new DateTime(2023, 6, 17, 12, 0, 0), (r, player) =>
			{
				Rivals(r, player);
				foreach (GameServer.Player club in r.Server.State.Players.Where(p => p != player))
				{
					club.NightCup.Registered.Add(2);
				}
			});
			Play(run, ToTop + "tap menuList TapItem 5\nwait 60\ntap NightRepresentationGameScene OnClickTeamSignUpButton\nwait 100\n"
				+ "tap ScoutButton ScoutOpponent\nwait 60\ntap SystemDialog OnButtonClickOk\ntap ReturnButton OnButtonClick\nwait 60\n");
			Assert.Contains(2, Me(run).NightCup.Registered);

			now = new DateTime(2023, 6, 17, 20, 30, 0);
			Play(run, PlayerRun.NextStart + "tap SystemDialog OnButtonClickOk\ntap SystemDialog OnButtonClickNo\ntap menuList TapItem 5\nwait 60\n"
				+ "tap NightRepresentationGameScene OnClickMatchButton\nwait 60\n" + Match.Substring(Match.IndexOf("tap GameStartButton")));
			Assert.Equal(1, Me(run).NightCup.Entries[2].Games);

			now = new DateTime(2023, 6, 17, 23, 0, 0);
			string result = Play(run, PlayerRun.NextStart + "tap SystemDialog OnButtonClickNo\ntap menuList TapItem 5\nwait 60\nlook\n");
			Assert.DoesNotContain("Exception", result);
			Assert.Contains("LabelResultRank: ", result);
		}

		// The opponent check: a team alone in its group has no one to play; get_cup_match_opponent answers USER_PASSED_BY_DEFAULT
		// and the game says there is no opponent instead of opening the match panel. The young challenge's cup mission (its
		// challenge button leads to the cup screen) is cleared by taking part so: its award shows once the message is closed.
		[Fact]
		public void TeamAloneInItsGroupHasNoOpponent()
		{
			// Only the user is registered, so no other club shares its group.
			var run = NewRun(Phase1, (r, player) => { Young(player); player.Cup.Registered.Add(1); });
			string output = Play(run, ToTop + ToYoungMission + "16\nlook\n" + ToYoungCup
				+ "tap RepresentationGameScene OnClickNextButton\nwait 60\ntap RepresentationGameScene OnClickNextButton\nwait 60\n"
				+ "tap SystemDialog OnButtonClickOk\nwait 200\ntap Tutorial2Scene OnClickScreenButton\nwait 60\nlook\n");

			Assert.Contains("labelMissionName: 代表戦に参加しよう", output);
			Assert.Matches("labelMessage: カップ戦に参加して上位を目指しましょう。(?:.*\n)*.*labelMessage: 対戦相手がいません\n"
				+ "(?:.*\n)*.*labelMessage: ミッションクリア！試合ドリンク x1を獲得しました。", output);
			Assert.DoesNotContain("LabelOpponentCulbName", output);
			GameServer.Player me = Me(run);
			// 511 | 32768 = 33279: only M16 is cleared.
			Assert.Equal(511 | 1 << 15, me.User.tutorial2.status);
			Assert.Equal(1, me.Items[5002]);
		}
	}
}
