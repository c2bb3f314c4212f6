using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	/// <summary>
	/// Tactical training, training matches, the self-training minigame and the young challenge's
	/// training missions.
	/// </summary>
	public class TrainingTests
	{
		const string ToTop = PlayerRun.FirstStart;

		readonly ITestOutputHelper log;

		public TrainingTests(ITestOutputHelper log)
		{
			this.log = log;
		}

		/// <summary>A player run whose new user is past the tutorials and gets what the test gives it as the server makes it.</summary>
		PlayerRun NewRun(Action<GameServer.Player> give)
		{
			return PlayerRun.PastTutorials((run, player) => give(player));
		}

		string Play(PlayerRun run, string input)
		{
			string output = run.Start(ToTop + input);
			log.WriteLine(output);
			return output;
		}

		/// <summary>
		/// Throws if the menu id has no state for the one player.
		/// </summary>
		static GameServer.Commands.TacticalTrainingState Menu(PlayerRun run, int id)
		{
			return GameServer.Commands.Training.States(run.Server.Masters, run.Server.State.Players.Single())[id];
		}

		// The menu bar's training opens the tactical training on the club's menu (4-4-2F: cost 3, supporters 20..30 of a
		// target of 100); a training takes the menu's training_point, fills its supporter meter and gives the club game points.
		// Three trainings in a row from a full meter: after each the meter shows the points the server keeps (each answer tells
		// the recovery time of the points it answers, so the game adds none back).
		[Fact]
		public void TacticalTrainingFillsTheSupporterMeterAndTakesThePoints()
		{
			var run = NewRun(p => { });
			string train = "tap TrainingScene OnButtonClickTeamStartTraining\nwait 300\nlook\n";
			string output = Play(run, "tap menuList TapItem 2\n" + train + train + train);

			int training = output.IndexOf("== scene Training", StringComparison.Ordinal);
			Assert.True(training > 0);
			// Splitting on the look header and skipping the text before the first look leaves one
			// piece per training.
			string[] looks = output.Substring(training).Split("scene: Training").Skip(1).ToArray();
			Assert.Equal(3, looks.Length);
			Assert.Contains("teamLabelFormation: 4-4-2F", looks[2]);
			GameServer.Player player = run.Server.State.Players.Single();
			// 9 = three trainings at cost 3.
			Assert.Equal(player.User.max_training_point - 9, player.User.training_point);
			for (int i = 0; i < 3; i++)
			{
				// Look i follows i + 1 trainings: max − 3 after the first, max − 9 after the
				// third.
				Assert.Contains("costTrainingValue: " + (player.User.max_training_point - 3 * (i + 1)).ToString("D2") + "/", looks[i]);
			}
			// Three trainings of 20..30 supporters each give 60..90.
			Assert.InRange(Menu(run, 1).supporter_cnt, 60, 90);
			Assert.InRange(player.User.game_point, 300, 600);
		}

		// The cost check: with fewer training points than the menu's cost the game does not train; it offers the
		// training-point recovery instead, and the server's state is left as it was.
		[Fact]
		public void TacticalTrainingWithTooFewPointsShowsTheOutOfPointsPrompt()
		{
			// 2 is below the menu's cost of 3.
			var run = NewRun(p => p.User.training_point = 2);
			string output = Play(run, "tap menuList TapItem 2\ntap TrainingScene OnButtonClickTeamStartTraining\nwait 100\nlook\n");

			Assert.Contains("== scene Training", output);
			string prompt = output.Substring(output.IndexOf("== scene Training", StringComparison.Ordinal));
			Assert.Contains("== dialog SystemDialog", prompt);
			Assert.Contains("labelMessage: 練習ポイントが足りません。ショップで", prompt);
			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Equal(2, player.User.training_point);
			// A meter still at 0 shows no training happened.
			Assert.Equal(0, Menu(run, 1).supporter_cnt);
		}

		// A full menu's training match against the menu's NPC club is played through (its cut scenes skipped); the result
		// screen shows in Training and closing it returns to the menus. The win masters 4-4-2F and unlocks the next rank's menu
		// (4-3-3F), which the list, dragged to it, now trains. (The footballers are made strong, so that the match is won.)
		[Fact]
		public void TrainingMatchWonMastersTheMenuAndUnlocksTheNext()
		{
			var run = NewRun(LegendTests.Strong);
			// += keeps any handler already set. The meter is filled as soon as the server makes
			// the user, so the match is offered on the first visit.
			run.Server.Log += line =>
			{
				if (line.Contains("/create_dummy_user?"))
				{
					Menu(run, 1).supporter_cnt = 100;
				}
			};
			string output = run.Start(ToTop + "tap menuList TapItem 2\ntap TrainingScene OnButtonClickTeamStartGame\nwait 5\n"
				+ "tap SystemDialog OnButtonClickOk\nwait 600\n"
				+ "tap GameStartButton StartTheGame\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\n"
				+ "tap GameStartButton StartTheGame\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\nlook\n"
				+ "tap GameResultScreen HideIt\nwait 30\ntap SystemDialog OnButtonClickOk\nwait 30\n"
				+ "tap teamListMenu DragToItem 2\nwait 5\ntap TrainingScene OnButtonClickTeamStartTraining\nwait 300\nlook\n", null, 300);
			log.WriteLine(output);

			Assert.Contains("== scene Result_Win", output);
			string back = output.Substring(output.LastIndexOf("== scene Training", StringComparison.Ordinal));
			Assert.Contains("closeButton: 練習へ戻る", back);
			Assert.Contains("labelMessage: フォーメーション「", back);
			Assert.Contains("teamLabelFormation: 4-3-3F", back.Substring(back.LastIndexOf("scene: Training", StringComparison.Ordinal)));
			Assert.Equal(GameServer.Commands.Training.Master, Menu(run, 1).status);
			Assert.Equal(GameServer.Commands.Training.Unlock, Menu(run, 3).status);
			// The newly unlocked menu holds only the one training just done, 20..30.
			Assert.InRange(Menu(run, 3).supporter_cnt, 20, 30);
			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Equal(player.User.max_training_point - 3 - 4, player.User.training_point);
		}

		// A player picked for self-training plays the minigame (its training points taken); a ball touched as it comes in,
		// far from the target, is a Miss (nothing); touching the target marker (in the goal's touch area) every 11 frames, each
		// ball that comes is touched as it nears the target: within the good distance a Good (SELF_TRANING_GOOD_POINT 2), still
		// farther a Miss, never yet within the excellent one; when the time is up the experience is the score times the menu's
		// exp_per_save (1) and SELF_TRANING_COEFFICIENT_POINT (10), shown on the list and given on the server. Played three times
		// (each ball's Good or Miss is the luck of its path); the player's window shows the level the server keeps and the
		// experience it still needs, and the menu bar leads back to Top.
		[Fact]
		public void MinigameTouchesAreScoredAndTheExperienceIsWhatTheyScored()
		{
			var run = NewRun(p => { });
			// 55 touches with waits, then a long wait so the minigame's time runs out before the
			// look.
			string touches = string.Concat(Enumerable.Repeat("touch m_objTarget\nwait 10\n", 55)) + "wait 400\nlook\n";
			string output = Play(run, "tap menuList TapItem 2\ntap TrainingScene OnButtonClickCommonSelfTraining\ntap MemberListItem OnClickButton\n"
				+ "wait 65\ntouch m_objBallPrefub(Clone)\nwait 60\n" + touches + "tap MemberListItem OnClickButton\nwait 65\n" + touches
				+ "tap MemberListItem OnClickButton\nwait 65\n" + touches + "tap MemberListItem OnClickInfoButton\nwait 10\nlook\ntap menuList TapItem 0\nwait 30\n");

			Assert.Contains("== scene SelfTraining", output.Substring(output.IndexOf("== scene Minigame", StringComparison.Ordinal)));
			string window = output.Substring(output.LastIndexOf("scene: SelfTraining", StringComparison.Ordinal));
			// The final window is cut off first, so only the three result labels are counted.
			int[] shown = System.Text.RegularExpressions.Regex.Matches(output.Substring(0, output.Length - window.Length), @"resultLabel: アラタ EXP\+(\d+)")
				.Select(m => int.Parse(m.Groups[1].Value)).ToArray();
			Assert.Equal(3, shown.Length);
			// A Good is 2 × exp_per_save 1 × 10 = 20 and a Miss adds 0, so every result is a
			// multiple of 20.
			Assert.All(shown, experience => Assert.Equal(0, experience % 20));
			Assert.True(shown.Sum() > 0);
			GameServer.OwnedFootballer arata = run.Server.State.Players.Single().Footballers.Single(f => f.footballer_id == 11);
			Assert.Equal(shown.Sum(), arata.experience);
			// footballer_levels: level 1 needs 100 to the next, level 2 200; the window shows the level and what it still needs
			Assert.Equal(shown.Sum(), 100 * (arata.level - 1) * arata.level / 2 + arata.level_experience);
			// What level L still needs is 100 × L − level_experience: 260 in that example.
			Assert.Contains("parametersLevel: " + arata.level + "\n  exp: " + (100 * arata.level - arata.level_experience) + "\n", window);
			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Equal(player.User.max_training_point - 6, player.User.training_point);
			Assert.Contains("== scene Top", window);
		}

		// A young-challenge user: the rookie challenge's nine missions cleared and shown.
		static void Young(GameServer.Player player)
		{
			// 511 is bits 0..8, missions 1 to 9. Mission n is bit n − 1.
			player.User.tutorial2.progress = 1;
			player.User.tutorial2.status = player.User.tutorial2.effect_status = 511;
		}

		// The young challenge's missions 10 and 11. Mission 10's challenge button jumps to Training with its guidance; a tactical
		// training on the 4-4-2D menu (its meter near full from trainings before) clears it: the clear animation, a tap, its award.
		// Mission 11, opened from Top, jumps there with the formation guidance; the menu's training match won masters 4-4-2D
		// (the club's new formation) and clears it after the result. The server keeps both bits and gives both awards.
		[Fact]
		public void TacticalTrainingAndTheFormationGotClearTheYoungMissions()
		{
			var run = NewRun(p => { LegendTests.Strong(p); Young(p); });
			// The handler PastTutorials set is kept and called first, so the new user is still
			// given what it needs.
			Action<string> made = run.Server.Log;
			run.Server.Log = line =>
			{
				made(line);
				if (line.Contains("/create_dummy_user?"))
				{
					// Menu 2 (4-4-2D) gets a full meter, so its training match can be started.
					Menu(run, 2).supporter_cnt = 100;
				}
			};
			string output = run.Start(ToTop + "tap menuList TapItem 1\nwait 60\ntap Tutorial2Scene OnClick_Panel10\nlook\ntap Tutorial2Scene OnClickChallengeButton\nwait 60\n"
				+ "look\ntap SystemDialog OnButtonClickOk\ntap teamListMenu DragToItem 1\nwait 5\ntap TrainingScene OnButtonClickTeamStartTraining\nwait 300\n"
				+ "tap Tutorial2Scene OnClickScreenButton\nwait 60\nlook\ntap SystemDialog OnButtonClickOk\nwait 60\ntap Tutorial2Scene OnClick_Close\nwait 30\n"
				+ "tap menuList TapItem 0\nwait 60\ntap menuList TapItem 1\nwait 60\ntap Tutorial2Scene OnClick_Panel11\nlook\ntap Tutorial2Scene OnClickChallengeButton\n"
				+ "wait 100\nlook\ntap SystemDialog OnButtonClickOk\ntap TrainingScene OnButtonClickTeamStartGame\nwait 5\ntap SystemDialog OnButtonClickOk\nwait 600\n"
				+ "tap GameStartButton StartTheGame\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\n"
				+ "tap GameStartButton StartTheGame\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\nlook\n"
				+ "tap SystemDialog OnButtonClickOk\nwait 200\ntap Tutorial2Scene OnClickScreenButton\nwait 60\nlook\ntap SystemDialog OnButtonClickOk\nwait 60\n", null, 300);
			log.WriteLine(output);

			InOrder(output, "labelMissionName: 戦術練習をしよう", "== scene Training", "labelMessage: 戦術練習でチームを鍛えましょう。",
				"labelMessage: ミッションクリア！練習ドリンク x1を獲得しました。", "labelMissionName: フォーメーションを獲得しよう", "== scene Training",
				"labelMessage: 戦術練習でフォーメーションをマスターしましょう。", "teamLabelFormation: 4-4-2D", "== scene Result_Win",
				"labelMessage: フォーメーション「4-4-2D」をマスターしました！", "labelMessage: ミッションクリア！ブロンズチケット x1を獲得しました。");
			GameServer.Player player = run.Server.State.Players.Single();
			// Bits 9 and 10 are missions 10 and 11.
			Assert.Equal(511 | 1 << 9 | 1 << 10, player.User.tutorial2.status);
			Assert.Equal(511 | 1 << 9 | 1 << 10, player.User.tutorial2.effect_status);
			Assert.Contains(2, player.Formations);
			Assert.Equal(1, player.Items[5001]);
			Assert.Equal(1, player.Items[2001]);
		}

		// The young challenge's mission 12. Its challenge button jumps to the Team screen; a player's row opens his window, whose
		// status setup gives out a bonus point (earned by his levels): the answer clears the mission, its animation, a tap, its
		// award; closing the challenge returns to his window, the point used. The server keeps the bit and gives the award.
		[Fact]
		public void BonusPointsGivenOutClearTheYoungMission()
		{
			// One bonus point on footballer 2, the row the test taps.
			var run = NewRun(p => { Young(p); p.Footballers.Single(f => f.footballer_id == 2).bonus_point = 1; });
			string output = Play(run, "tap menuList TapItem 1\nwait 60\ntap Tutorial2Scene OnClick_Panel12\nlook\ntap Tutorial2Scene OnClickChallengeButton\nwait 60\n"
				+ "tap startingLineupList TapItem 2\nlook\ntap PlayerInformationWindow OnClickStatusSetupButton\ntap PlayerStatusSetup AddPoint 0\n"
				+ "tap PlayerStatusSetup OnClickOKButton\nwait 200\ntap Tutorial2Scene OnClickScreenButton\nwait 60\nlook\ntap SystemDialog OnButtonClickOk\nwait 60\ntap Tutorial2Scene OnClick_Close\nwait 30\nlook\n");

			InOrder(output, "labelMissionName: ボーナスポイントを使おう", "== scene Team", "allocatablePt: 1", "theName: タクミ",
				"labelMessage: ミッションクリア！練習ドリンク x1を獲得しました。", "allocatablePt: 0", "theName: タクミ");
			GameServer.Player player = run.Server.State.Players.Single();
			// Bit 11 is mission 12.
			Assert.Equal(511 | 1 << 11, player.User.tutorial2.status);
			Assert.Equal(511 | 1 << 11, player.User.tutorial2.effect_status);
			Assert.Equal(0, player.Footballers.Single(f => f.footballer_id == 2).bonus_point);
			Assert.Equal(1, player.Items[5001]);
		}

		/// <summary>
		/// Each part is searched for only after the end of the one before, so a repeated string has
		/// to appear again later in the output.
		/// </summary>
		static void InOrder(string output, params string[] parts)
		{
			int at = 0;
			foreach (string part in parts)
			{
				int next = output.IndexOf(part, at, StringComparison.Ordinal);
				Assert.True(next >= 0, "missing in order: " + part);
				at = next + part.Length;
			}
		}
	}
}
