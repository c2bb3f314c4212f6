using System.IO;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class ClubTests
    {
        const string FirstStart = PlayerRun.FirstStart;

        readonly ITestOutputHelper log;

        public ClubTests(ITestOutputHelper log)
        {
            this.log = log;
        }

        /// <summary>
        /// Runs one session of input and keeps a transcript, input lines marked with "&gt; ", in
        /// the temp folder as club-&lt;name&gt;.txt; a later call with the same name overwrites it.
        /// </summary>
        string Start(PlayerRun run, string input, string name)
        {
            string output = run.Start(input);
            File.WriteAllText(Path.Combine(Path.GetTempPath(), "club-" + name + ".txt"), "> " + input.Replace("\n", "\n> ") + "\n" + output);
            log.WriteLine(output);
            return output;
        }

        // A new club gets its starting squad: the eleven pc_footballers rows, a keeper in goal and ten field players, sent by get_tutorial_team.
        [Fact]
        public void NewClubGetsItsStartingSquad()
        {
            var run = new PlayerRun();
            string output = Start(run, FirstStart + "look\n", "squad");

            GameServer.Player player = run.Server.State.Players.Single();
            Assert.Equal(11, player.Footballers.Count);
            // The keeper slot holds the owned row of footballer 1, and field slot 10 is filled as
            // well.
            Assert.Equal(player.Footballers.Single(f => f.footballer_id == 1).id, player.Team.user_footballer_id_keeper);
            Assert.NotNull(player.Team.user_footballer_id10);
            Assert.Contains("== scene Top", output);
            // Top must show a team power other than 0 once the squad is in.
            Assert.DoesNotContain("teamPowerValue: 0\n", output);
        }

        /// <summary>A club past both tutorials: the menu bar's every scene is open.</summary>
        static GameServer.Player PastTutorials(PlayerRun run)
        {
            GameServer.Player player = run.Server.State.Players.Single();
            // Set after the first start, so the next start reads these values as both tutorials
            // being done.
            player.User.tutorial = -1;
            player.User.tutorial2.progress = 2;
            return player;
        }

        const string ToTeam = PlayerRun.NextStart + "tap menuList TapItem 3\n";

        // The Team screen: another formation, two field players swapped by dragging one onto the other (the member-change window's
        // OK), the team saved; the next start shows it.
        [Fact]
        public void TeamScreenChangesFormationSwapsAndSaves()
        {
            var run = new PlayerRun();
            Start(run, FirstStart, "first");
            GameServer.Player player = PastTutorials(run);
            // Owning formation 3 puts 4-2-2-2 in the formation list, picked below as row 2.
            player.Formations.Add(3);
            // Before the drag タクミ holds field slot 1 and ソウタ slot 5; the asserts below expect them
            // exchanged.
            long takumi = player.Footballers.Single(f => f.footballer_id == 2).id, souta = player.Footballers.Single(f => f.footballer_id == 6).id;
            string output = Start(run, ToTeam + "look\n" +
                "tap formationScrollList TapItem 2\n" +
                "drag タクミ ソウタ\n" +
                "look\n" +
                "tap MemberChangeWindow OnClickOKButton\n" +
                "tap ScoutButton ScoutOpponent\n" +
                "look\n", "team");
            Assert.Contains("== scene Team", output);
            Assert.Contains("label: 4-2-2-2", output);
            Assert.Contains("keeperLabel: ゴウ", output);
            Assert.Contains("name_A: ソウタ", output);
            Assert.Contains("name_B: タクミ", output);
            Assert.Contains("ScountButtonLabel: 選手売却", output);
            Assert.Contains("labelMessage: チームを保存しました。", output);
            // the formation picked (4-2-2-2, id 3) and the swapped pair are what the server keeps for the next start
            Assert.Equal(3, player.Team.formation_id);
            Assert.Equal(souta, player.Team.user_footballer_id1);
            Assert.Equal(takumi, player.Team.user_footballer_id5);
            Assert.Equal(player.Footballers.Single(f => f.footballer_id == 1).id, player.Team.user_footballer_id_keeper);

            // the next start: the same team; the screen's help button shows the team help
            string next = Start(run, ToTeam + "look\ntap TeamHelpButton buttonPushed\nlook\n", "team-next");
            Assert.Contains("labelMessage: チーム画面では選手の入れ替えやフォーメーションの変更ができます。", next);
            Assert.Contains("label: 4-2-2-2", next);
            Assert.Contains("Field Player Label 1: ソウタ", next);
            Assert.Contains("Field Player Label 5: タクミ", next);
        }

        // The swap rule for a keeper and a field player: refused (the red target ring, no member-change window) while either is in the
        // starting eleven; between the bench's keeper and the bench's field player it goes through.
        [Fact]
        public void TeamScreenSwapsAKeeperWithAFieldPlayerOnlyOnTheBench()
        {
            var run = new PlayerRun();
            Start(run, FirstStart, "first");
            GameServer.Player player = PastTutorials(run);
            player.Footballers.Add(new GameServer.OwnedFootballer { id = 990301, user_id = player.Id, footballer_type = 1, footballer_id = 104, level = 1 });
            player.Footballers.Add(new GameServer.OwnedFootballer { id = 990302, user_id = player.Id, footballer_type = 1, footballer_id = 101, level = 1 });
            player.Team.user_footballer_id_bench1 = 990301;
            player.Team.user_footballer_id_bench2 = 990302;
            string output = Start(run, ToTeam +
                "drag ゴウ ユウキ\n" +
                "drag マモル タクミ\n" +
                "look\n" +
                "drag マモル ユウキ\n" +
                "look\n" +
                "tap MemberChangeWindow OnClickOKButton\n" +
                "look\n", "team-keeper");

            // Split on the look header: three looks give four pieces, piece 0 being the output
            // before the first look.
            string[] looks = output.Split("scene: Team");
            Assert.Equal(4, looks.Length);
            // After the two refused drags no member-change window is open, and マモル still sits on
            // bench 1.
            Assert.DoesNotContain("name_A:", looks[1]);
            Assert.Contains("Sub Member Label 1: マモル", looks[1]);
            Assert.Contains("name_A: ユウキ", looks[2]);
            Assert.Contains("name_B: マモル", looks[2]);
            // Only the bench pair changed: ユウキ (990302) moved to bench 1 and マモル (990301) to bench
            // 2, while the keeper and field slot 1 stayed.
            Assert.Contains("keeperLabel: ゴウ", looks[3]);
            Assert.Contains("Field Player Label 1: タクミ", looks[3]);
            Assert.Contains("Sub Member Label 1: ユウキ", looks[3]);
            Assert.Contains("Sub Member Label 2: マモル", looks[3]);
        }

        // A player's information from the Team list: the row picked opens its window (as the row's button does); his bonus points
        // given out in the status setup go to the server, and the window shows the new parameters and the points left.
        [Fact]
        public void PlayerInformationGivesOutBonusPoints()
        {
            var run = new PlayerRun();
            Start(run, FirstStart, "first");
            GameServer.Player player = PastTutorials(run);
            GameServer.OwnedFootballer takumi = player.Footballers.Single(f => f.footballer_id == 2);
            takumi.bonus_point = 5;
            int kick = takumi.kick, speed = takumi.speed;
            // AddPoint 0 twice and AddPoint 2 once spend 3 of the 5 points: kick 40 to 42, speed
            // 45 to 46, and 2 points left, as both the window and the server data must show.
            string output = Start(run, ToTeam +
                "tap startingLineupList TapItem 2\n" +
                "look\n" +
                "tap PlayerInformationWindow OnClickStatusSetupButton\n" +
                "tap PlayerStatusSetup AddPoint 0\n" +
                "tap PlayerStatusSetup AddPoint 0\n" +
                "tap PlayerStatusSetup AddPoint 2\n" +
                "tap PlayerStatusSetup OnClickOKButton\n" +
                "wait 10\n" +
                "look\n", "player-info");

            // Two looks give three pieces; piece 1 is the window before the points, piece 2 after
            // the OK.
            string[] looks = output.Split("scene: Team");
            Assert.Equal(3, looks.Length);
            Assert.Contains("theName: タクミ", looks[1]);
            Assert.Contains("allocatablePt: 5", looks[1]);
            Assert.Contains("kick: 40\n", looks[1]);
            Assert.Contains("speed: 45\n", looks[1]);
            Assert.Contains("allocatablePt: 2", looks[2]);
            Assert.Contains("kick: 42\n", looks[2]);
            Assert.Contains("speed: 46\n", looks[2]);
            Assert.Equal(kick + 2, takumi.kick);
            Assert.Equal(speed + 1, takumi.speed);
            Assert.Equal(2, takumi.bonus_point);
        }

        // The player list, reached from the Team screen's player-sale button: the club's players in position order (FW, MF, DF,
        // GK), the rarer first within a position, players of one rarity in the order the server sent them; a row tapped opens
        // that player's information window; the menu bar leads back to Top.
        [Fact]
        public void PlayerListSortsAndOpensAPlayer()
        {
            var run = new PlayerRun();
            Start(run, FirstStart, "first");
            GameServer.Player player = PastTutorials(run);
            player.Footballers.Add(new GameServer.OwnedFootballer { id = 990101, user_id = player.Id, footballer_type = 1, footballer_id = 105, level = 1 });
            player.Footballers.Add(new GameServer.OwnedFootballer { id = 990102, user_id = player.Id, footballer_type = 1, footballer_id = 106, level = 1 });
            player.Footballers.Add(new GameServer.OwnedFootballer { id = 990103, user_id = player.Id, footballer_type = 1, footballer_id = 104, level = 1 });
            string output = Start(run, ToTeam +
                "tap ScoutButton ScoutOpponent\n" +
                "look\n" +
                "tap playerList TapItem 3\n" +
                "look\n" +
                "tap menuList TapItem 0\nwait 30\nlook\n", "player-list");

            Assert.Contains("== scene PlayerList", output);
            string[] looks = output.Split("scene: PlayerList");
            Assert.Equal(3, looks.Length);
            // The 11 starting players plus the 3 added make 14 rows; row 3 tapped below is the
            // fourth, ミサキ.
            Assert.Equal(new[] { "ツバサ", "ヒロト", "アラタ", "ミサキ", "ソウタ", "カイト", "レン", "ユウマ", "タクミ", "リョウ", "ダイチ", "シュン", "ゴウ", "マモル" },
                ListedNames(looks[1]));
            Assert.DoesNotContain("theName:", looks[1]);
            Assert.Contains("theName: ミサキ", looks[2]);
            Assert.Contains("labelYear: 2008", looks[2]);
            Assert.Contains("== scene Top", looks[2]);
        }

        /// <summary>The player names of the list rows in a look, in list order.</summary>
        static string[] ListedNames(string look)
        {
            // Only lines with exactly a two-space indent before nameLabel count, so labels nested
            // deeper are not listed.
            return look.Split('\n').Where(l => l.StartsWith("  nameLabel: ")).Select(l => l.Substring("  nameLabel: ".Length)).ToArray();
        }
    }
}
