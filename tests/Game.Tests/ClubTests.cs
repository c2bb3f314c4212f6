using System.IO;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class ClubTests
    {
        const string FirstStart = "tap LoginScene OnButtonClickStart\ntap Login_UserPolicyWindow OnButtonClickYes\n";

        /// <summary>ShortTutorialState.CREATECLUB in the short-tutorial bits (16-29) of UserData.tutorial.</summary>
        const int ShortTutorialCreateClub = 130 << 16;

        readonly ITestOutputHelper log;

        public ClubTests(ITestOutputHelper log)
        {
            this.log = log;
        }

        string Start(PlayerRun run, string input, string name)
        {
            string output = run.Start(input);
            File.WriteAllText(Path.Combine(Path.GetTempPath(), "club-" + name + ".txt"), "> " + input.Replace("\n", "\n> ") + "\n" + output);
            log.WriteLine(output);
            return output;
        }

        // A club whose short tutorial stopped at CREATECLUB (the match and the three gachas done): the next start shows the
        // tutorial's dialog, its OK opens scene CreateClub; an area and a town name the club; a typed name is checked and sent.
        [Fact]
        public void CreateClubFromTheShortTutorial()
        {
            var run = new PlayerRun();
            Start(run, FirstStart, "first");
            GameServer.Player player = run.Server.State.Players.Single();
            player.User.tutorial = ShortTutorialCreateClub;

            string output = Start(run,
                "tap newsView OnButtonClickClose\n" +
                "tap LoginScene OnButtonClickStart\n" +
                "tap SystemDialog OnButtonClickOk\n" +
                "look\n" +
                "tap CreateClubScene OnButtonClickPanelNameDecide\n" +
                "tap SystemDialog OnButtonClickOk\n" +
                "tap townChoice OnButtonClick\n" +
                "tap CreateClubTownListGenerator TapItem 0\n" +
                "tap CreateClubScene OnChoicePanelNameTown\n" +
                "type nameInputField 青空FC\n" +
                "tap CreateClubScene OnFieldInputPanelName\n" +
                "tap CreateClubScene OnButtonClickPanelNameDecide\n" +
                "tap SystemDialog OnButtonClickOk\n" +
                "tap areaChoice OnButtonClick\n" +
                "tap CreateClubAreaListGenerator TapItem 2\n" +
                "tap CreateClubScene OnChoicePanelNameArea\n" +
                "tap townChoice OnButtonClick\n" +
                "tap CreateClubTownListGenerator TapItem 1\n" +
                "tap CreateClubScene OnChoicePanelNameTown\n" +
                "look\n" +
                "type nameInputField ばかクラブ\n" +
                "tap CreateClubScene OnFieldInputPanelName\n" +
                "tap CreateClubScene OnButtonClickPanelNameDecide\n" +
                "tap SystemDialog OnButtonClickOk\n" +
                "type nameInputField 青空FC\n" +
                "tap CreateClubScene OnFieldInputPanelName\n" +
                "tap CreateClubScene OnButtonClickPanelNameDecide\n" +
                "look\n", "create");

            Assert.Contains("== scene CreateClub", output);
            Assert.Contains("labelMessage: クラブ名を入力してください。", output);
            Assert.Contains("nameInputField: 千代田区ユナイテッド", output);
            Assert.Contains("labelMessage: 使用できない文字が含まれています。", output);
            Assert.Contains("labelMessage: ホームタウンを選択してください。", output);
            Assert.Contains("confirmTeamView: チーム名：青空FC", output);
            Assert.Equal("青空FC", player.User.club_name);
            Assert.False(player.IsDummy);
            Assert.Equal(38, player.User.hometown_id);
            Assert.Equal(1, player.User.emblem_id);
            Assert.Equal(1001, player.User.field_uniform_items.shirt_item_id);
            Assert.Equal(1101, player.User.keeper_uniform_items.shirt_item_id);
        }

        // A new club gets its starting squad: the eleven pc_footballers rows, a keeper in goal and ten field players, sent by get_tutorial_team.
        [Fact]
        public void NewClubGetsItsStartingSquad()
        {
            var run = new PlayerRun();
            string output = Start(run, FirstStart + "look\n", "squad");

            GameServer.Player player = run.Server.State.Players.Single();
            Assert.Equal(11, player.Footballers.Count);
            Assert.Equal(player.Footballers.Single(f => f.footballer_id == 1).id, player.Team.user_footballer_id_keeper);
            Assert.NotNull(player.Team.user_footballer_id10);
            Assert.Contains("== scene Top", output);
            Assert.DoesNotContain("teamPowerValue: 0\n", output);
        }
    }
}
