using System;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests of the game's start from the title: signup, the terms of use, recovering points,
    /// connection errors, the version check and later logins.
    /// </summary>
    public class StartTests
    {
        const string TapStart = "tap LoginScene OnButtonClickStart\n";
        const string AcceptTerms = "tap Login_UserPolicyWindow OnButtonClickYes\n";
        // From the second start on, the title opens the news page first; start does nothing until it is closed.
        const string CloseNews = "tap newsView OnButtonClickClose\n";
        /// <summary>
        /// A fixed start time, so the tests that set the server's clock get the same point and
        /// login-bonus numbers on every run.
        /// </summary>
        static readonly DateTime Day1 = new DateTime(2024, 4, 1, 10, 0, 0);
        /// <summary>
        /// The hometown master as shipped; tests put edited copies on the server to see which copy
        /// the game shows.
        /// </summary>
        static readonly string Hometowns = System.IO.File.ReadAllText(System.IO.Path.Combine(PlayerRun.DataDirectory, "master", "hometowns.csv"));

        // A new device: login answers USER_NOT_FOUND, the game makes its dummy club, shows the terms of use and reaches Top.
        [Fact]
        public void FirstStartSignsUpAcceptsTheTermsAndReachesTop()
        {
            var run = new PlayerRun();
            string output = run.Start("tap LoginScene OnButtonClickStart\ntap Login_UserPolicyWindow OnButtonClickYes\nlook\n");

            Assert.Contains("== scene Login", output);
            Assert.Contains("== scene Top", output);
            // Single() also checks that the first start made exactly one user, not one per retry.
            GameServer.Player player = run.Server.State.Players.Single();
            Assert.Contains("clubNameView: " + player.User.club_name, output);
            Assert.Contains("clubLevelView: Lv" + player.User.level, output);
            Assert.Equal(1, player.User.use_agreement);
        }

        // use_agreement 0: the terms of use show (the warning and the terms of table use_agreements) and the game waits;
        // accepting them saves the agreement and goes on to Top.
        [Fact]
        public void TermsOfUseShowUntilAcceptedAndAcceptingGoesToTop()
        {
            var run = new PlayerRun();
            // AcceptTerms is left out, so the game stays at the terms window and the server must
            // still hold 0.
            string waiting = run.Start(TapStart + "look\n");
            Assert.Contains("== window Login_UserPolicyWindow", waiting);
            Assert.Contains("labelWarning: 利用規約をお読みのうえ、同意してからゲームを始めてください。", waiting);
            Assert.Contains("labelTerms: 第1条（適用）本規約は、本ゲームを利用するすべてのお客様に適用されます。", waiting);
            Assert.Contains("第4条（変更）", waiting);
            Assert.DoesNotContain("== scene Top", waiting);
            Assert.Equal(0, run.Server.State.Players.Single().User.use_agreement);

            // This is the second start on the device, so CloseNews has to come first or the start
            // tap does nothing.
            string output = run.Start(CloseNews + TapStart + AcceptTerms + "look\n");

            Assert.Contains("== window Login_UserPolicyWindow", output);
            Assert.Contains("== scene Top", output);
            Assert.Equal(1, run.Server.State.Players.Single().User.use_agreement);
        }

        // Points come back on the server's clock: a training takes 3 training points; 400 seconds on (a point every 300 s,
        // game_constants RECOVERY_TIME_TRAINING_POINT) the lobby shows one back and the time until full.
        [Fact]
        public void SpentPointsComeBackOnTheServersClock()
        {
            var run = PlayerRun.PastTutorials((r, p) => { });
            DateTime now = Day1;
            // The clock reads the local variable, so reassigning now moves the server's time
            // without touching the run.
            run.Server.Clock = () => now;
            run.Start(TapStart + AcceptTerms + "tap menuList TapItem 2\ntap TrainingScene OnButtonClickTeamStartTraining\nwait 300\n");
            GameServer.Player player = run.Server.State.Players.Single();
            int max = player.User.max_training_point;
            // 3 points spent and 900 s to full (3 × 300 s).
            Assert.Equal(max - 3, player.User.training_point);
            Assert.Equal(900, player.User.seconds_to_recover_training_point);

            // After 400 s, 400 / 300 gives one point back with 100 s into the next, so 900 − 400 =
            // 500 s remain.
            now = Day1.AddSeconds(400);
            string output = run.Start(CloseNews + TapStart + "look\n");
            Assert.Equal(max - 2, player.User.training_point);
            Assert.Equal(500, player.User.seconds_to_recover_training_point);
            // The count is padded to two digits, as D2 formats it.
            Assert.Contains("costTrainingValue: " + (max - 2).ToString("D2") + "/", output);
            // 500 s is 8 min 20 s, so only the hour and minutes are matched.
            Assert.Contains("healTrainingValue: 0:08:", output);
        }

        // The server goes down while it answers the game's start (after the user, at the team): the game stays at the title;
        // quitting there ends cleanly, leaving the comeback notifications.
        [Fact]
        public void QuittingAtTheTitleAfterAConnectionErrorEndsCleanly()
        {
            var run = PlayerRun.PastTutorials((r, p) => { });
            run.Start(TapStart + AcceptTerms);
            // The server stops when it logs the team request, so the user answer has already
            // arrived and the team answer never does.
            run.Server.Log = line => { if (line.Contains("/get_user_team?")) run.Server.Stop(); };

            string output = run.Start(CloseNews + TapStart + "look\n");
            Assert.DoesNotContain("== scene Top", output);
            Assert.Contains("scene: Login", output);
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("== notifications ", output);
        }

        // A newer client version on the server: the version dialog, and its button opens the update location.
        [Fact]
        public void NewerClientVersionShowsTheVersionDialogAndOpensTheStore()
        {
            var run = new PlayerRun();
            // Any client version below this counts as older, so the dialog shows before login.
            run.Server.Settings.NewestClientVersion = 99999999;
            run.Server.Settings.ClientUpdateLocation = "market://details?id=football.club";

            string output = run.Start(TapStart + "tap SystemDialog OnButtonClickOk\nlook\n");

            Assert.Contains("新しいバージョンがあります", output);
            Assert.Contains("== open url market://details?id=football.club", output);
            Assert.DoesNotContain("== scene Top", output);
            // No player is made, so the version dialog comes before signup.
            Assert.Empty(run.Server.State.Players);
        }

        // The server down from the very first start: the connection-error dialog; once it is back, tapping start goes on to Top.
        [Fact]
        public void ServerDownShowsTheConnectionErrorAndRetryingAfterItIsBackGoesOn()
        {
            var run = new PlayerRun();
            // The port is kept so the server can come back where the game connects.
            int port = run.Server.Port;
            run.Server.Stop();

            string output = run.StartInParts(
                new[]
                {
                    TapStart,
                    "tap SystemDialog OnButtonClickOk\ntap SystemDialog OnButtonClickOk\n" + TapStart + TapStart,
                    "wait 3700\n" + AcceptTerms,
                },
                i => { if (i == 1) run.Server.Start(port); });

            // Everything before the first "scene: " line is taken as the time the server was down.
            // Substring throws if that line never appears.
            string down = output.Substring(0, output.IndexOf("scene: ", StringComparison.Ordinal));
            Assert.Contains("通信に失敗しました。", down);
            Assert.DoesNotContain("== scene Top", down);
            // the tutorial download begun at Initial failed while the server was down: the failure comes back at once and
            // the game downloads again, so once the server is back it completes, with no download error at its timeout (60 s)
            Assert.DoesNotContain("データのダウンロードに失敗しました。", output);
            Assert.Contains("== scene Top", output);
            Assert.Equal(1, run.Server.State.Players.Single().User.use_agreement);
        }

        // The next start on the same device logs in with the uuid it saved and reaches Top with the same club (the news page
        // first, no terms of use again), from the master tables it kept: the server's renamed hometown, fetched at the first
        // start only, until the server raises the table's version. The day's login bonus on Top: told of on the first login
        // of a day only, and the next day's bonus the next day, which waits in the inbox.
        [Fact]
        public void LoginBonusShowsOnTheDaysFirstLoginOnly()
        {
            var run = new PlayerRun();
            DateTime now = Day1;
            run.Server.Clock = () => now;
            int fetches = 0;
            // Counts the game's master fetches, to tell tables kept on the device from tables
            // fetched again.
            run.Server.Log = line => { if (line.Contains("/get_masters?")) fetches++; };
            run.Server.Masters.Put("hometowns", Hometowns.Replace("千代田区", "丸の内町"));
            string first = run.Start(TapStart + AcceptTerms + "look\n");
            Assert.Contains("labelLeagueRankingArea: 丸の内町", first);
            Assert.Equal(1, fetches);
            GameServer.Player player = run.Server.State.Players.Single();
            // a club past the tutorials (the bonus dialog shows once the tutorial is done, and challenge missions finished)
            player.User.tutorial = -1;
            player.User.tutorial2.progress = 2;
            player.User.club_name = "Riverside FC";

            now = Day1.AddHours(2);
            string sameDay = run.Start(CloseNews + TapStart + "look\n");
            Assert.Contains("== window NewsView", sameDay);
            Assert.Contains("== scene Top", sameDay);
            // The very same player object shows the login used the saved uuid and made no new
            // user.
            Assert.Same(player, run.Server.State.Players.Single());
            Assert.Contains("clubNameView: Riverside FC", sameDay);
            Assert.Contains("labelLeagueRankingArea: 丸の内町", sameDay);
            // Still one fetch: the game used its kept tables and so still shows the first renamed
            // hometown.
            Assert.Equal(1, fetches);
            Assert.DoesNotContain("Login_UserPolicyWindow", sameDay);
            Assert.DoesNotContain("ログインボーナス", sameDay);

            now = Day1.AddDays(1);
            // Raising the table's version to 2 is what makes the game fetch it again.
            run.Server.Masters.Put("hometowns", Hometowns.Replace("千代田区", "有楽町"), 2);
            string nextDay = run.Start(CloseNews + TapStart + "look\n");
            Assert.Contains("== scene Top", nextDay);
            Assert.Contains("labelLeagueRankingArea: 有楽町", nextDay);
            Assert.Equal(2, fetches);
            Assert.Contains("== dialog SystemDialog", nextDay);
            Assert.Contains("ログインボーナスでブロンズチケットを1個獲得しました！", nextDay);
            // The bonus waits in the inbox, so it is not yet in the item counts.
            Assert.Contains(player.Box.Entries, e => e.ReasonId == 3 && e.TargetId == 2001 && e.Cnt == 1);
            Assert.False(player.Items.ContainsKey(2001));
        }
    }
}
