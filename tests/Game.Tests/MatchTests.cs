using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    /// <summary>
    /// League matches are played through the whole client against PlayerRun's server and checked
    /// against what the server saved.
    /// </summary>
    public class MatchTests
    {
        readonly ITestOutputHelper log;

        public MatchTests(ITestOutputHelper log)
        {
            this.log = log;
        }

        const string FirstStart = PlayerRun.FirstStart;
        // From the second start on: close the news, start, menu League (index 1 once the challenge missions are done),
        // close the league's first guidance dialog.
        const string ToLeague = LeagueTests.ToLeague;

        const string Match = "tap LeagueManager GoToLockerRoom\nwait 60\ntap GameStartButton StartTheGame\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\n"
            + "tap GameStartButton StartTheGame\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\nlook\n"
            + "tap GameResultScreen HideIt\nwait 30\n";

        static GameServer.Player PastTutorials(PlayerRun run)
        {
            GameServer.Player player = run.Server.State.Players.Single();
            // The player exists only after the first start, and these two values take it past both
            // tutorials.
            player.User.tutorial = -1;
            player.User.tutorial2.progress = 2;
            return player;
        }

        // Played twice in one run: league (its NPC opponent) -> team -> first half (its cut scenes skipped) -> team -> second
        // half -> the result scene -> back to the league, where GameResultScreen shows the score its own simulation decided, which its
        // save carried, each scorer with the minute and each player's rating; closing it, the second match is played through TheGame
        // again; no cut scene of either match fails on the way (the cut-in shot finds its defenders). The first match's first half
        // is watched scene by scene (the strong footballers' goal scenes among them): none of its scenes stays on the Team screen or
        // the league's result.
        [Fact]
        public void TwoLeagueMatchesInOneRunGiveTheirOwnResultsAndBothAreSaved()
        {
            var run = new PlayerRun();
            run.Start(FirstStart);
            GameServer.Player player = PastTutorials(run);
            // Strong footballers make goal scenes come up in the first half.
            LegendTests.Strong(player);

            string first = "tap LeagueManager GoToLockerRoom\nwait 60\ntap GameStartButton StartTheGame\nwait 100\n"
                + string.Concat(Enumerable.Repeat("tap SceneSkipButton ButtonPushed\nwait 100\n", 12)) + "tap SceneSkipButton SkipAll\nwait 100\nlook\n"
                + "tap GameStartButton StartTheGame\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\nlook\n"
                + "tap GameResultScreen HideIt\nwait 30\n";
            string output = run.Start(ToLeague + first + "look\n" + Match + "look\n", null, 300);
            log.WriteLine(output);

            Assert.Contains("== scene CS_Goal", output);
            Assert.DoesNotContain("shootPlayerName:", output);
            Assert.DoesNotContain("Exception", output);
            Assert.DoesNotContain("通信に失敗しました", output);
            Assert.Equal(2, Regex.Matches(output, "== scene Result_(Win|Loss|Draw)").Count);
            var matches = GameServer.Commands.Match.LeagueMatches(player).ToList();
            Assert.Equal(2, matches.Count);
            Assert.True(matches.All(m => m.Started && m.Saved));
            // Each result screen ends on its "次の試合へ" close button, and the last score shown before
            // the n-th button is the n-th match's.
            string[] screens = output.Split("closeButton: 次の試合へ");
            Assert.True(screens.Length >= 3);
            for (int n = 0; n < 2; n++)
            {
                System.Text.RegularExpressions.Match shown = Regex.Matches(screens[n], @"playerTeamScore: (\d+)\s+opponentScore: (\d+)").Last();
                Assert.Equal(int.Parse(shown.Groups[1].Value), matches[n].UserScore);
                Assert.Equal(int.Parse(shown.Groups[2].Value), matches[n].OpponentScore);
                Assert.Equal(matches[n].UserScore, matches[n].UserScorers.Count);
            }
            Assert.Matches("opponentNameLabel: (ルーキーズFC|シティスターズ)", output);
            // The text after the first result's close button, up to the next Blank scene, holds
            // that match's scorers and ratings.
            string firstScreen = screens[1].Substring(0, screens[1].IndexOf("== scene Blank", System.StringComparison.Ordinal));
            // A goal shows as its minute, digits followed by an apostrophe, once per scorer.
            Assert.Equal(matches[0].UserScore, Regex.Matches(firstScreen, @"viewValue\[0\]: \d+'").Count);
            Assert.Equal(matches[0].OpponentScore, Regex.Matches(firstScreen, @"viewValue\[1\]: \d+'").Count);
            Assert.True(matches[0].UserScorers.All(id => player.Footballers.Any(f => f.id == id)));
            // A rating has a decimal point, and there is at least one for each of the eleven
            // players.
            Assert.True(Regex.Matches(firstScreen, @"viewValue\[0\]: \d+\.\d").Count >= 11);
            GameServer.Commands.LeagueMatchState state = GameServer.Commands.Match.State(player, matches[0].LeagueId);
            Assert.Equal(2, state.win_cnt + state.lose_cnt + state.draw_cnt);
            // the experience the saves gave counts toward the footballers' levels (the club's first ones of rarity 1: level 1 needs
            // 100 to the next, level 2 200)
            Assert.Contains(player.Footballers, f => f.experience > 0);
            // Total experience is 100·(level − 1)·level/2 + level_experience. For example, level 3
            // with 40 over gives 100 + 200 + 40 = 340.
            Assert.All(player.Footballers, f => Assert.Equal(f.experience, 100 * (f.level - 1) * f.level / 2 + f.level_experience));
        }

        // With fewer match points than the league's cost, GoToLockerRoom stops before TheGame is made or anything is sent and
        // offers the owned heal item; using it restores the points on the server, and the match then starts and takes its cost.
        [Fact]
        public void NotEnoughMatchPointsOffersTheHealItemAndUsingItLetsTheMatchStart()
        {
            var run = new PlayerRun();
            run.Start(FirstStart);
            GameServer.Player player = PastTutorials(run);
            // One point is below the league's cost. Item 5002 is the heal item the dialog offers.
            player.User.match_point = 1;
            player.AddItem(5002, 1);
            var lines = new System.Collections.Generic.List<string>();
            // The list is filled by the server's log callback and read in the part callback, and
            // both take its lock.
            run.Server.Log = line => { lock (lines) lines.Add(line); };

            int pointsAtTheDialog = -1;
            bool sentAtTheDialog = true;
            string output = run.StartInParts(new[]
            {
                ToLeague + "tap LeagueManager GoToLockerRoom\nwait 30\n",
                "tap SystemDialog OnButtonClickYes\nwait 30\n",
                "tap SystemDialog OnButtonClickOk\nwait 10\ntap LeagueManager GoToLockerRoom\nwait 60\ntap GameStartButton StartTheGame\nwait 100\n",
            }, part =>
            {
                // After the first part the dialog is up, so the points and sent requests are taken
                // at that moment.
                if (part == 1)
                {
                    pointsAtTheDialog = player.User.match_point;
                    lock (lines) sentAtTheDialog = lines.Any(line => line.Contains("begin_league_match") || line.Contains("start_league_match"));
                }
            }, null, 240);
            log.WriteLine(output);
            string atTheDialog = output.Substring(0, output.IndexOf("scene: League", System.StringComparison.Ordinal));
            Assert.Contains("試合ポイントが足りません。試合ドリンクを使いますか？（所持数：1）", output);
            Assert.DoesNotContain("== scene Blank", atTheDialog);
            Assert.False(sentAtTheDialog);
            Assert.Equal(1, pointsAtTheDialog);
            Assert.Contains("試合ドリンクを使いました。", output);
            Assert.Contains("== scene Team", output);
            // The drink filled the points to max, and the match then took its cost of 2.
            Assert.Equal(player.User.max_match_point - 2, player.User.match_point);
            // The item's key may be gone once its count reaches 0.
            Assert.Equal(0, player.Items.TryGetValue(5002, out int left) ? left : 0);
            Assert.True(GameServer.Commands.Match.LeagueMatches(player).Single().Started);
        }

        // The match's scenes skipped all at once end on the result scene with the score the simulation decided; its replay
        // button plays them again from the first half's first scene (that one skipped alone, the rest all at once) to the same result.
        [Fact]
        public void SkippingAllScenesAndReplayingThemEndOnTheSameResult()
        {
            var run = new PlayerRun();
            run.Start(FirstStart);
            GameServer.Player player = PastTutorials(run);

            string output = run.Start(ToLeague + "tap LeagueManager GoToLockerRoom\nwait 60\ntap GameStartButton StartTheGame\nwait 100\n"
                + "tap SceneSkipButton SkipAll\nwait 100\ntap GameStartButton StartTheGame\nwait 100\ntap SceneSkipButton SkipAll\nwait 200\nlook\n"
                + "tap ReplayButton ButtonPushed\nwait 100\ntap SceneSkipButton ButtonPushed\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\n"
                + "tap SceneSkipButton SkipAll\nwait 200\nlook\ntap SceneSkipButton SkipAll\nwait 100\n", null, 240);
            log.WriteLine(output);

            GameServer.Commands.LeagueMatch match = GameServer.Commands.Match.LeagueMatches(player).Single();
            Assert.True(match.Saved);
            string[] results = Regex.Split(output, "== scene Result_");
            // There are two result scenes: the first match's and the replay's.
            Assert.Equal(3, results.Length);
            // The replay must play at least two cut scenes before its result.
            Assert.True(Regex.Matches(results[1], "== scene CS_").Count >= 2);
            foreach (string result in results.Skip(1))
            {
                System.Text.RegularExpressions.Match shown = Regex.Match(result, @"PlayerTeamScore: (\d+)\s+OpposingTeamScore: (\d+)");
                Assert.Equal(match.UserScore, int.Parse(shown.Groups[1].Value));
                Assert.Equal(match.OpponentScore, int.Parse(shown.Groups[2].Value));
            }
            Assert.Contains("== scene League", results[2]);
        }

        // A league match whose supporters take the club past its level: the save's answer carries the new level; after the
        // result screen GameResult.ReportLevelUp plays the level-up screen and, once it is tapped, the report of the club's new level.
        [Fact]
        public void AMatchThatRaisesTheClubsLevelIsReportedAfterTheResultScreen()
        {
            var run = new PlayerRun();
            run.Start(FirstStart);
            GameServer.Player player = PastTutorials(run);
            // With 99 supporters, the match's supporters take the club from level 1 to 2.
            player.User.supporter_cnt = 99;

            string output = run.Start(ToLeague + "tap LeagueManager GoToLockerRoom\nwait 60\ntap GameStartButton StartTheGame\nwait 100\n"
                + "tap SceneSkipButton SkipAll\nwait 100\ntap GameStartButton StartTheGame\nwait 100\ntap SceneSkipButton SkipAll\nwait 200\n"
                + "tap SceneSkipButton SkipAll\nwait 100\nlook\ntap ImageScreenForLevelUp OnClickImage\nwait 30\ntap SystemDialog OnButtonClickOk\nwait 30\nlook\n", null, 240);
            log.WriteLine(output);

            Assert.Equal(2, player.User.level);
            string afterTheResult = output.Substring(output.IndexOf("closeButton: 次の試合へ", System.StringComparison.Ordinal));
            string report = afterTheResult.Substring(afterTheResult.IndexOf("== dialog SystemDialog", System.StringComparison.Ordinal));
            Assert.Contains("labelMessage: クラブレベルが1から2に上がりました！ / 練習ポイントの最大値が11から12になりました", report);
            // The report's OK closed it, so the last look shows no SystemDialog.
            Assert.DoesNotContain("dialog: SystemDialog", report);
        }
}
}
