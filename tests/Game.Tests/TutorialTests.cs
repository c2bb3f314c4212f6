using System.IO;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class TutorialTests
    {
        const string FirstStart = "tap LoginScene OnButtonClickStart\ntap Login_UserPolicyWindow OnButtonClickYes\n";
        const string NextStart = "tap newsView OnButtonClickClose\ntap LoginScene OnButtonClickStart\n";

        readonly ITestOutputHelper log;

        public TutorialTests(ITestOutputHelper log)
        {
            this.log = log;
        }

        string Start(PlayerRun run, string input, string name)
        {
            string output = run.Start(input, null, 240);
            File.WriteAllText(Path.Combine(Path.GetTempPath(), "tutorial-" + name + ".txt"), "> " + input.Replace("\n", "\n> ") + "\n" + output);
            log.WriteLine(output);
            return output;
        }

        /// <summary>The short tutorial's step as the server keeps it (bits 16-29 of UserData.tutorial).</summary>
        static int ShortStep(GameServer.Player player)
        {
            return (player.User.tutorial >> 16) & 0x3fff;
        }

        // A new club's first start: Top shows the purpose screen (saved as PURPOSE); its tap takes the user to the tutorial
        // match's locker room with the tutorial's dialog; pressing start saves MATCH_START. Starting again goes on from the
        // saved step: back to the locker room, with the same dialog.
        [Fact]
        public void ShortTutorialGoesFromThePurposeScreenToTheMatchAndOnFromTheSavedStep()
        {
            var run = new PlayerRun();
            string output = Start(run, FirstStart + "wait 300\nlook\ntap maskHit Tap\nwait 100\nlook\n", "purpose");
            GameServer.Player player = run.Server.State.Players.Single();

            Assert.Contains("== scene Top", output);
            int top = output.IndexOf("== scene Top");
            int blank = output.IndexOf("== scene Blank");
            int team = output.IndexOf("== scene Team");
            Assert.True(top < blank && blank < team, output);
            Assert.Contains("labelMessage: 試合の後半が始まります。「後半開始」ボタンを押して試合を始めましょう！", output.Substring(team));
            Assert.Equal(1, ShortStep(player));   // PURPOSE: the screen was shown, the match not yet begun

            // the user stops the program here and starts it again: the purpose screen once more (the step saved), then the match
            string again = Start(run, NextStart + "wait 300\ntap maskHit Tap\nwait 100\ntap SystemDialog OnButtonClickOk\n" +
                "tap GameStartButton StartTheGame\nwait 1\n", "purpose-again");
            Assert.Contains("== scene Team", again);
            Assert.True(ShortStep(player) >= 3, "saved step " + ShortStep(player));   // MATCH_START or later

            // stopped during the match: the next start goes back to the tutorial match's locker room
            string third = Start(run, NextStart + "look\n", "match-again");
            int team3 = third.IndexOf("== scene Team");
            Assert.True(team3 > 0, third);
            Assert.Contains("labelMessage: 試合の後半が始まります。", third.Substring(team3));
        }

        // After the match (saved at TOP_PUSH_ICON_GACHAPON) Top asks for the gacha; after club creation (ClubTests) the
        // summary's OK completes the short tutorial and saves it (the sign bit of tutorial).
        [Fact]
        public void ShortTutorialAsksForTheGachaAfterTheMatchAndEndsWithTheSummary()
        {
            var run = new PlayerRun();
            Start(run, FirstStart, "first");
            GameServer.Player player = run.Server.State.Players.Single();
            player.User.tutorial = 5 << 16;   // TOP_PUSH_ICON_GACHAPON

            string output = Start(run, NextStart + "look\n", "gacha");
            Assert.Contains("labelMessage: メニューの「ガチャ」を押して選手を獲得しましょう！", output);

            player.User.tutorial = 140 << 16;   // SUMMARY
            string summary = Start(run, NextStart + "look\ntap SystemDialog OnButtonClickOk\nwait 100\nlook\n", "summary");
            Assert.Contains("labelMessage: クラブ発足おめでとうございます！", summary);
            Assert.True(player.User.tutorial < 0, "tutorial " + player.User.tutorial);
        }
    }
}
