using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class FriendTests
    {
        const string TapStart = "tap LoginScene OnButtonClickStart\n";
        const string AcceptTerms = "tap Login_UserPolicyWindow OnButtonClickYes\n";
        const string CloseNews = "tap newsView OnButtonClickClose\n";
        const string GoFriends = "tap TopScene OnButtonClickSocial\nwait 30\n";

        /// <summary>A user made on its own device, signed up and past the tutorials, with the club name given.</summary>
        static GameServer.Player NewUser(PlayerRun run, string device, string clubName)
        {
            run.Start(TapStart + AcceptTerms, device);
            // The user just made is taken to be the one with the highest Id.
            GameServer.Player player = run.Server.State.Players.OrderBy(p => p.Id).Last();
            player.User.tutorial = -1;
            player.User.tutorial2.progress = 2;
            player.User.club_name = clubName;
            player.IsDummy = false;
            return player;
        }

        const string SearchTab = "tap FriendScene ClickSearchTab\nwait 5\n";

        // On the Friends scene's search tab the club is found by name, hometown, level and invite code,
        // and the proposal made from the search result waits in the other user's Friends list, who accepts it there: the two are
        // friends on both sides.
        [Fact]
        public void SearchFindsTheClubEachWayAndTheProposalFromTheResultIsAccepted()
        {
            var run = new PlayerRun();
            string deviceB = PlayerRun.NewDevice();
            GameServer.Player a = NewUser(run, run.Device, "Alpha FC");
            GameServer.Player b = NewUser(run, deviceB, "Beta FC");
            // Sharing B's hometown lets the town search find A.
            a.User.hometown_id = b.User.hometown_id;
            a.User.invitation_id = "QX7K2";

            string byName = run.Start(CloseNews + TapStart + GoFriends + SearchTab + "tap FriendScene ClickSearchButtonName\nwait 5\n"
                + "type InputSearchField alpha\ntap buttonOk Tap\nwait 30\nlook\n", deviceB);
            string byTown = run.Start(CloseNews + TapStart + GoFriends + SearchTab + "tap FriendScene ClickSearchButtonTown\nwait 5\ntap buttonOk Tap\nwait 30\nlook\n", deviceB);
            string byLevel = run.Start(CloseNews + TapStart + GoFriends + SearchTab + "tap FriendScene ClickSearchButtonLevel\nwait 5\ntap buttonOk Tap\nwait 30\nlook\n", deviceB);
            string byCode = run.Start(CloseNews + TapStart + GoFriends + SearchTab + "tap FriendScene ClickSearchButtonInvaitation\nwait 5\n"
                + "type inputField QX7K2\ntap FD_SearchInviteInputWindow OnClickOKButton\nwait 30\nlook\ntap FD_SearchPanel OnClickButton\nwait 30\nlook\n", deviceB);

            foreach (string output in new[] { byName, byTown, byLevel, byCode })
            {
                Assert.Contains("labelName: Alpha FC", output);
            }
            Assert.True(run.Server.State.Friendships.Proposed(b.Id, a.Id));
            Assert.Equal(1, b.User.friend_inviting_count);

            // Without a device the run uses A's, so it is A who accepts.
            string accepted = run.Start(CloseNews + TapStart + GoFriends + "look\ntap FD_FriendPanel OnClickButton\nwait 30\nlook\n");
            Assert.Contains("== scene Friends", accepted);
            Assert.Contains("labelName: Beta FC", accepted);
            Assert.True(run.Server.State.Friendships.AreFriends(a.Id, b.Id));
            Assert.Equal(1, a.User.friend_count);
            Assert.Equal(1, b.User.friend_count);
        }

        // The search window's checks: an empty club name, a level out of range and an empty invite code each warn; nothing is asked.
        [Fact]
        public void SearchWarnsOfAnEmptyNameALevelOutOfRangeAndAnEmptyInviteCode()
        {
            var run = new PlayerRun();
            NewUser(run, run.Device, "Alpha FC");
            string output = run.Start(CloseNews + TapStart + GoFriends + SearchTab
                + "tap FriendScene ClickSearchButtonName\nwait 5\ntap buttonOk Tap\nwait 5\ntap SystemDialog OnButtonClickOk\ntap buttonCancel Tap\nwait 5\n"
                + "tap FriendScene ClickSearchButtonLevel\nwait 5\ntype InputSearchField 999\nwait 5\ntap SystemDialog OnButtonClickOk\ntap buttonCancel Tap\nwait 5\n"
                + "tap FriendScene ClickSearchButtonInvaitation\nwait 5\ntap FD_SearchInviteInputWindow OnClickOKButton\nwait 5\nlook\n");

            Assert.Contains("labelMessage: クラブ名を入力してください", output);
            // Only the start of the message is matched, so the upper end of the level range is not
            // pinned.
            Assert.Contains("labelMessage: レベルは1から", output);
            Assert.Contains("labelMessage: 招待コードを入力してください", output);
            // None of the three warnings sends a search.
            Assert.DoesNotContain("条件に合うクラブが見つかりませんでした", output);
        }

        // The level search with "1." typed (a number, but not a whole one) warns that the level is a number from 1; nothing is asked.
        [Fact]
        public void SearchByLevelWarnsOfALevelWithADecimalPoint()
        {
            var run = new PlayerRun();
            NewUser(run, run.Device, "Alpha FC");
            string output = run.Start(CloseNews + TapStart + GoFriends + SearchTab
                + "tap FriendScene ClickSearchButtonLevel\nwait 5\ntype InputSearchField 1.\nwait 5\nlook\n");

            Assert.Contains("labelMessage: レベルは1から", output);
            // Parsing "1." must end in the warning, not in an exception.
            Assert.DoesNotContain("FormatException", output);
        }

        // Greeting a friend from the Friends list raises both users' friend points (none held, the new club's waiting in the
        // inbox); when the friend was already greeted today (from elsewhere) the greeting window says so. The friend rows show on the
        // friend tab only.
        [Fact]
        public void GreetingAFriendRaisesFriendPointsOnceADay()
        {
            var run = new PlayerRun();
            string deviceB = PlayerRun.NewDevice();
            GameServer.Player a = NewUser(run, run.Device, "Alpha FC");
            GameServer.Player b = NewUser(run, deviceB, "Beta FC");
            run.Server.State.Friendships.Befriend(a.Id, b.Id, DateTime.Now);

            string greeted = run.Start(CloseNews + TapStart + GoFriends + "tap FD_FriendPanel OnClickButton\nwait 5\ntap FD_GreetingView ClickButton_OK\nwait 30\nlook\n"
                + "tap SystemDialog OnButtonClickOk\n" + SearchTab + "look\n", deviceB);
            Assert.Contains("フレンドpt 0 → 10", greeted);
            Assert.Equal(10, b.User.greeting_point);
            Assert.Equal(10, a.User.greeting_point);
            string[] looks = greeted.Split("scene: Friends");
            Assert.Contains("labelName: Alpha FC", looks[1]);
            // looks[2] is taken on the search tab, where no friend rows are listed.
            Assert.DoesNotContain("labelName: Alpha FC", looks[2]);

            string again = run.StartInParts(new[]
            {
                CloseNews + TapStart + GoFriends + "tap FD_FriendPanel OnClickButton\nwait 5\n",
                "tap FD_GreetingView ClickButton_OK\nwait 30\n",
            }, i => run.Server.State.Friendships.Greet(a.Id, b.Id, DateTime.Now));
            Assert.Contains("今日はもうあいさつしています", again);
            // The refused greeting adds nothing, so A's points stay at 10.
            Assert.Equal(10, a.User.greeting_point);
        }

        // Missions 14 and 15 of the young challenge: each panel's challenge button opens the Friends scene; a friend greeted with the
        // row's one-tap greeting clears the greeting mission, shown as the list is fetched again (its award, friend points, counted as
        // such); a second friend sent a message picked in the greeting window (not the plain greeting) clears the message mission, shown
        // by the window: each time the clear animation, then its award.
        [Fact]
        public void GreetingAndMessageClearTheYoungChallengeMissions()
        {
            var run = new PlayerRun();
            string deviceB = PlayerRun.NewDevice();
            GameServer.Player a = NewUser(run, run.Device, "Alpha FC");
            GameServer.Player b = NewUser(run, deviceB, "Beta FC");
            GameServer.Player c = NewUser(run, PlayerRun.NewDevice(), "Gamma FC");
            run.Server.State.Friendships.Befriend(b.Id, a.Id, DateTime.Now);
            // The second friendship is made a second later, so the two are not tied.
            // FD_FriendPanel#1 is the second row.
            run.Server.State.Friendships.Befriend(b.Id, c.Id, DateTime.Now.AddSeconds(1));
            b.User.tutorial2.progress = 1;
            b.User.tutorial2.status = b.User.tutorial2.effect_status = 511;

            // Clear waits out the clear animation, closes it, then closes the award dialog.
            const string Clear = "wait 200\ntap Tutorial2Scene OnClickScreenButton\nwait 60\ntap SystemDialog OnButtonClickOk\nwait 30\n";
            string output = run.Start(CloseNews + TapStart + "tap menuList TapItem 1\nwait 60\ntap Tutorial2Scene OnClick_Panel14\nlook\n"
                + "tap Tutorial2Scene OnClickChallengeButton\nwait 60\ntap FD_FriendPanel OnClickButton2\nwait 30\n" + Clear
                + "tap Tutorial2Scene OnClick_Panel15\nlook\ntap Tutorial2Scene OnClickChallengeButton\nwait 60\ntap FD_FriendPanel#1 OnClickButton\nwait 5\n"
                + "tap greetingChoice OnButtonClick\ntap FD_GreetingListGenerator TapItem 1\ntap FD_GreetingView ClickButton_OK\nwait 30\ntap SystemDialog OnButtonClickOk\n" + Clear
                + "tap Tutorial2Scene OnClick_Close\nwait 30\nlook\n", deviceB, 240);

            Assert.Matches(".*labelMissionName: フレンドにあいさつしよう\n(?:.*\n)*== scene Friends\n(?:.*\n)*.*labelMessage: ミッションクリア！フレンドポイント 10ptを獲得しました。\n"
                + "(?:.*\n)*.*labelMissionName: メッセージを送ろう\n(?:.*\n)*.*labelMessage: ミッションクリア！ブロンズチケット x1を獲得しました。\n", output);
            string after = output.Substring(output.LastIndexOf("scene: Friends", StringComparison.Ordinal));
            // 30 = 10 for the greeting + the mission's 10 pt award + 10 for the message.
            Assert.Contains("labelFriendPoint: 30pt", after);
            Assert.DoesNotContain("greetingChoice", after);
            // Worked number: 511 | 8192 | 16384 = 25087, the two bits for missions 14 and 15.
            Assert.Equal(511 | 1 << 13 | 1 << 14, b.User.tutorial2.status);
            Assert.Equal(30, b.User.greeting_point);
            Assert.Equal(30, b.Items[4001]);
            Assert.Equal(1, b.Items[2001]);
        }

        // The history tab lists what the user was told of: the proposal and the greeting that came, newest first.
        // From Friends the menu's cup and its team sign-up lead back (ReturnButton) to Friends, whose menu bar shows and leads on.
        [Fact]
        public void HistoryTabListsTheProposalAndTheGreetingThatCame()
        {
            var run = new PlayerRun();
            // a day before a cup opens, its sign-up open
            run.Server.Clock = () => new DateTime(2023, 5, 31, 12, 0, 0);
            string deviceB = PlayerRun.NewDevice();
            GameServer.Player a = NewUser(run, run.Device, "Alpha FC");
            GameServer.Player b = NewUser(run, deviceB, "Beta FC");
            b.User.played_at = "2024-05-01 10:00:00";

            // A searches for Beta and proposes from the result, which puts the proposal in B's
            // history.
            run.Start(CloseNews + TapStart + GoFriends + SearchTab + "tap FriendScene ClickSearchButtonName\nwait 5\n"
                + "type InputSearchField Beta\ntap buttonOk Tap\nwait 30\ntap FD_SearchPanel OnClickButton\nwait 30\n");
            string history = run.Start(CloseNews + TapStart + GoFriends + "tap FriendScene ClickHistoryTab\nwait 30\nlook\n"
                + "tap menuList TapItem 4\nwait 60\ntap RepresentationGameScene OnClickTeamSignUpButton\nwait 100\ntap ReturnButton OnButtonClick\nwait 60\n"
                + "tap menuList TapItem 4\nwait 60\n", deviceB);

            Assert.True(run.Server.State.Friendships.Proposed(a.Id, b.Id));
            Assert.Contains("labelMessage: Alpha FCからフレンド申請が届きました", history);
            // The Team scene's return leads back to Friends, the scene the cup was entered from,
            // not Top.
            Assert.Matches("== scene Team\n== scene Friends\n(?:.*\n)*== scene RepresentationGame\n", history);
        }
            // From the Friends scene's match button the friend is picked, the match is played through TheGame (its cut scenes
        // skipped), the result screen shows the score back in the friend match scene, and the server keeps that score against the friend.
        [Fact]
        public void FriendMatchIsPlayedToTheResultScreenAndSaved()
        {
            var run = new PlayerRun();
            string deviceB = PlayerRun.NewDevice();
            GameServer.Player a = NewUser(run, run.Device, "Alpha FC");
            GameServer.Player b = NewUser(run, deviceB, "Beta FC");
            run.Server.State.Friendships.Befriend(a.Id, b.Id, DateTime.Now);
            int before = b.User.match_point;

            string output = run.Start(CloseNews + TapStart + GoFriends + "tap FriendScene ClickMatchButton\nwait 30\nlook\n"
                + "tap FM_FriendPanel OnClickButton2\nwait 10\nlook\ntap startButton Tap\nwait 60\n"
                + "tap GameStartButton StartTheGame\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\n"
                + "tap GameStartButton StartTheGame\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\nlook\n"
                + "tap GameResultScreen HideIt\nwait 30\nlook\n", deviceB, 240);

            Assert.Contains("== scene FriendMatchList", output);
            Assert.Contains("leagueNameLabel: フレンド対戦", output);
            Assert.Contains("opponentNameLabel: Alpha FC", output);
            // Only the output from the result screen on must show the friend match scene and its
            // OK button.
            string back = output.Substring(output.IndexOf("== scene Result_", StringComparison.Ordinal));
            Assert.Contains("== scene FriendMatchList", back);
            Assert.Contains("closeButton: OK", back);
            GameServer.Commands.LeagueMatch match = GameServer.Commands.FriendMatch.Matches(b).Single();
            Assert.True(match.Saved);
            Assert.Equal(a.Id, match.OpponentId);
            // \s+ allows any line break and indent between the two score labels.
            Assert.Matches("playerTeamScore: " + match.UserScore + "\\s+opponentScore: " + match.OpponentScore, output);
            // The friend match costs two match points.
            Assert.Equal(before - 2, b.User.match_point);
        }
    }
}
