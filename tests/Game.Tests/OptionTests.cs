using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    public class OptionTests
    {
        /// <summary>
        /// A later start on the same device opens on the news page, which has to be closed before
        /// the title's buttons take taps.
        /// </summary>
        const string FirstStart = PlayerRun.FirstStart;
        const string CloseNews = "tap newsView OnButtonClickClose\n";

        // From the title's option button: help and credits on a new device before its first login (the master
        // tables' local copies); BGM, SE and 30/60 fps, the notification quiet hours; the next start shows the saved settings again.
        [Fact]
        public void OptionsKeepSoundFrameRateAndQuietHoursForTheNextStart()
        {
            var run = new PlayerRun();
            // The option screen opens from the title before any login; FirstStart comes last, so
            // the device ends this run with a club.
            string help = run.Start("tap LoginScene OnButtonClickOption\n"
                + "tap OptionScene OnButtonClickHelp\ntap HelpMenuList TapItem 2\nlook\ntap helpView ClickCloseButton\n"
                + "tap OptionScene OnButtonClickCredit\nlook\ntap creditView OnButtonClickCancel\ntap OptionScene OnButtonClickBack\n" + FirstStart);
            Assert.Contains("機種変更について", help);
            Assert.Contains("新しい端末のタイトル画面で招待IDとパスワードを入力してください。", help);
            Assert.Contains("labelMasterDataVersion: DataVer:", help);
            Assert.Contains("== scene Top", help);

            // Same run, so the same device folder: the settings saved here come back at the next
            // Start.
            string output = run.Start(CloseNews
                + "tap LoginScene OnButtonClickOption\ntap OptionScene OnButtonClickSound\n"
                + "tap optionSetView OnButtonClickBGM\ntap optionSetView OnButtonClickSE\ntap optionSetView OnButtonClickFrameRate\nlook\n"
                + "tap optionSetView OnButtonClickCancel\ntap OptionScene OnButtonClickNotification\n"
                + "tap notificationView onRadioButtonOnClick\n"
                + "tap choiceStartHour OnButtonClick\ntap list TapItem 22\ntap choiceEndHour OnButtonClick\ntap list TapItem 7\n"
                + "tap notificationView OnButtonClickApply\ntap SystemDialog OnButtonClickOk\ntap notificationView OnButtonClickCancel\n");
            Assert.Contains("== scene Option", output);
            // One tap each turns BGM and SE from their defaults to OFF and the frame rate to
            // 30FPS.
            Assert.Contains("buttonBGM: BGM: OFF", output);
            Assert.Contains("buttonSE: SE: OFF", output);
            Assert.Contains("pFrameButton: 30FPS", output);
            Assert.Contains("通知の設定を保存しました。", output);

            // the next start: the saved settings are restored
            string next = run.Start(CloseNews + "tap LoginScene OnButtonClickOption\ntap OptionScene OnButtonClickSound\nlook\n"
                + "tap optionSetView OnButtonClickCancel\ntap OptionScene OnButtonClickNotification\nlook\n");
            Assert.Contains("buttonBGM: BGM: OFF", next);
            Assert.Contains("buttonSE: SE: OFF", next);
            Assert.Contains("pFrameButton: 30FPS", next);
            Assert.Contains("choiceStartHour: 22", next);
            Assert.Contains("choiceEndHour: 07", next);
        }

        // Top's community button opens the club phrases, then the hometown; the status bar's division button
        // opens the domain list; switching the domain saves it and goes back to the title to log in there.
        [Fact]
        public void HometownClubPhraseAndActiveDomainAreChanged()
        {
            var run = new PlayerRun();
            string output = run.Start(FirstStart
                + "tap TopScene OnClickButtonCommunity\n"
                + "tap phraseChoice1 OnButtonClick\ntap phraseList1 TapItem 2\ntap phraseChoice3 OnButtonClick\ntap phraseList3 TapItem 1\n"
                + "tap changeCommentView OnClickButtonOK\n"
                + "tap OptionScene OnButtonClickHometown\ntap areaChoice OnButtonClick\ntap areaList TapItem 3\n"
                + "tap townChoice OnButtonClick\ntap townList TapItem 1\ntap OptionScene OnButtonClickHometownDecide\nlook\n"
                + "tap OptionScene OnButtonClickBack\ntap GameStatusBar OnButtonClickChangeDivision\nlook\n"
                + "tap button Tap\ntap SystemDialog OnButtonClickYes\n");

            // Switching the domain only ends at the title with no login there, so no second club
            // is made and Single holds.
            GameServer.Player player = run.Server.State.Players.Single();
            // The saved ids come from the list rows, not the tapped index: item 2 of list 1 gives
            // 3, item 1 of list 3 gives 8.
            Assert.Equal(3, player.User.club_phrases_id1);
            Assert.Equal(8, player.User.club_phrases_id3);
            // Area item 3 and town item 1 give hometown id 41.
            Assert.Equal(41, player.User.hometown_id);
            Assert.Contains("labelHometown: 大阪市", output);
            Assert.Contains("labelName: クラブがありません", output);
            Assert.Contains("ドメインを切り替えます。", output);
            Assert.Equal(2, run.Server.State.ActiveDomain(player.Uuid));
            // The last scene printed must be Login: the switch ends at the title.
            Assert.Equal("== scene Login", output.Split('\n').Last(l => l.StartsWith("== scene")).TrimEnd());
        }

        // The club phrases window closed with Cancel and opened again from the Option screen still takes a phrase: picked
        // and confirmed with OK, it is saved.
        [Fact]
        public void ClubPhraseWindowOpenedAgainAfterCancelSavesThePhrase()
        {
            var run = new PlayerRun();
            run.Start(FirstStart
                + "tap TopScene OnClickButtonCommunity\ntap changeCommentView OnClickButtonCancel\n"
                + "tap OptionScene OnButtonClickComment\n"
                + "tap phraseChoice1 OnButtonClick\ntap phraseList1 TapItem 2\n"
                + "tap changeCommentView OnClickButtonOK\nwait 10\nlook\n");

            GameServer.Player player = run.Server.State.Players.Single();
            Assert.Equal(3, player.User.club_phrases_id1);
        }

        // A take-over password breaking the rule is refused; a good one is saved; a second device takes the club over
        // at the title with the invitation id and password (a wrong password is refused) and plays it.
        [Fact]
        public void DeviceChangeMovesTheClubToASecondDevice()
        {
            var run = new PlayerRun();
            // Each password breaks one rule in turn: abc is too short, abcdefgh1 has no capital,
            // Abcd-efgh1 has a character that is not allowed, and Abcdefgh1 passes. Every answer
            // is a dialog closed with OK.
            string first = run.Start(FirstStart
                + "tap TopScene OnClickButtonCommunity\ntap changeCommentView OnClickButtonCancel\n"
                + "tap OptionScene OnButtonClickDeviceChange\nlook\n"
                + "type inputField abc\ntap deviceChangeView OnButtonClickOK\ntap SystemDialog OnButtonClickOk\n"
                + "type inputField abcdefgh1\ntap deviceChangeView OnButtonClickOK\ntap SystemDialog OnButtonClickOk\n"
                + "type inputField Abcd-efgh1\ntap deviceChangeView OnButtonClickOK\ntap SystemDialog OnButtonClickOk\n"
                + "type inputField Abcdefgh1\ntap deviceChangeView OnButtonClickOK\ntap SystemDialog OnButtonClickOk\n");
            GameServer.Player player = run.Server.State.Players.Single();
            Assert.Contains("Label_InviteValue: " + player.User.invitation_id, first);
            Assert.Contains("パスワードは8文字以上16文字以下で入力してください。", first);
            Assert.Contains("英小文字・英大文字・数字をそれぞれ1文字以上", first);
            Assert.Contains("パスワードに使えない文字が含まれています。", first);
            Assert.Contains("Abcdefgh1 / 上記のパスワードを登録しました。", first);
            Assert.True(GameServer.Commands.Options.HasPassword(player));
            string firstUuid = player.Uuid;

            // A fresh folder is the second device; it goes into Start in place of the run's own
            // device.
            string second = PlayerRun.NewDevice();
            string output = run.Start(CloseNews
                + "tap LoginScene OnButtonClickDeviceChange\ntype inputField " + player.User.invitation_id + "\ntype inputField2 Wrong1234\n"
                + "tap Login_DeviceChangeView OnButtonClickOK\ntap SystemDialog OnButtonClickOk\n"
                + "tap LoginScene OnButtonClickDeviceChange\ntype inputField " + player.User.invitation_id + "\ntype inputField2 Abcdefgh1\n"
                + "tap Login_DeviceChangeView OnButtonClickOK\ntap SystemDialog OnButtonClickOk\n"
                + "tap LoginScene OnButtonClickStart\nlook\n", second);
            Assert.Contains("招待IDまたはパスワードが違います。", output);
            Assert.Contains("機種変更が完了しました。", output);
            Assert.Contains("== scene Top", output);
            Assert.Contains("clubNameView: " + player.User.club_name, output);
            // The takeover moves the same Player record to a new uuid: there is still one player,
            // and the old uuid finds nothing.
            Assert.Single(run.Server.State.Players);
            Assert.NotEqual(firstUuid, player.Uuid);
            Assert.Null(run.Server.State.FindUuid(firstUuid));
        }

        // A: after the domain switch goes back to the title, pressing start again in the same run logs in and reaches Top
        // (the lobby had let go of some master tables; setting the masters up again must not trip over them). Domain 2 has
        // no club of the device yet: it signs up one there; the list then shows each domain's club, and switching back logs
        // in to the first club again.
        [Fact]
        public void DomainSwitchLogsInAgainInTheSameRun()
        {
            var run = new PlayerRun();
            const string Switch = "tap GameStatusBar OnButtonClickChangeDivision\ntap button Tap\ntap SystemDialog OnButtonClickYes\n";
            // Start, switch to domain 2, start again with FirstStart (domain 2 has no club yet, so
            // the terms come up again and it signs up), then switch back and start.
            string output = run.Start(FirstStart + Switch + CloseNews + FirstStart
                + "tap GameStatusBar OnButtonClickChangeDivision\nlook\ntap button Tap\ntap SystemDialog OnButtonClickYes\n"
                + CloseNews + "tap LoginScene OnButtonClickStart\nlook\n");
            string[] scenes = output.Split('\n').Where(l => l.StartsWith("== scene")).Select(l => l.TrimEnd()).ToArray();
            // Three rounds of title, Top and Option; a failed login after a switch would cut this
            // list short.
            Assert.Equal(new[] { "== scene Initial", "== scene Login", "== scene Top", "== scene Option", "== scene Login", "== scene Top",
                "== scene Option", "== scene Login", "== scene Top" }, scenes);
            Assert.DoesNotContain("NullReferenceException", output);

            GameServer.Player[] clubs = run.Server.State.Players.OrderBy(p => p.Id).ToArray();
            // In Id order the domain 1 club comes first and the domain 2 club second; both carry
            // the one device's uuid.
            Assert.Equal(new[] { 1, 2 }, clubs.Select(p => p.User.domain_id).ToArray());
            Assert.Equal(clubs[0].Uuid, clubs[1].Uuid);
            // The first switch has no look, so the text after the first "scene: Option" is the
            // list shown at the second switch, with both clubs on it.
            string list = output.Split("scene: Option")[1];
            Assert.Equal(2, list.Split("labelName: BFB").Length - 1);
            Assert.DoesNotContain("クラブがありません", list);
            // After switching back, both the uuid and the session find the domain 1 club.
            Assert.Same(clubs[0], run.Server.State.FindUuid(clubs[0].Uuid));
            Assert.Same(clubs[0], run.Server.State.FindSession(clubs[0].SessionId));
        }

        // The title's news button opens the news page; the strategy guide asks first, then opens the guide's store page.
        [Fact]
        public void TitleNewsAndStrategyGuide()
        {
            var run = new PlayerRun();
            // A first run makes the club, so the next start opens on the title's news page.
            run.Start(FirstStart);
            string output = run.Start(CloseNews + "tap LoginScene OnButtonClickNews\nlook\ntap newsView OnButtonClickClose\n"
                + "tap LoginScene OnButtonClickStrategyGuide\ntap SystemDialog OnButtonClickYes\n");
            Assert.Contains("window: NewsView (newsView) http://news.game.example/idx/i", output);
            Assert.Contains("攻略ガイドアプリを開きます。よろしいですか？", output);
            Assert.Contains("== open url market://details?id=com.example.krkguide", output);
        }

        // For a club past the tutorials the lobby shows its banners (they turn by themselves; a swipe turns them too):
        // the one in front opens its page, its scene or the shop. On the day's first login the campaign notice follows the
        // login bonus; a touch closes it.
        [Fact]
        public void LobbyBannersAndTheCampaignNoticeAfterTheLoginBonus()
        {
            var run = new PlayerRun();
            System.DateTime now = new System.DateTime(2024, 4, 1, 10, 0, 0);
            // The lambda captures the variable now, so moving now later moves the server's clock
            // too.
            run.Server.Clock = () => now;
            run.Start(FirstStart);
            GameServer.Player player = run.Server.State.Players.Single();
            // The server's own record is changed between runs, so the next login is past the
            // tutorials.
            player.User.tutorial = -1;
            player.User.tutorial2.progress = 2;

            // A day on makes the next login the day's first, which gives the login bonus.
            now = now.AddDays(1);
            string campaign = run.Start(CloseNews + "tap LoginScene OnButtonClickStart\ntap SystemDialog OnButtonClickOk\nlook\n"
                + "tap CampaignInfoDialog OnClickScreen\nlook\n");
            // Part 0 is before the first look (the bonus dialog), part 1 the first look with the
            // notice, part 2 the look after the touch closed it.
            string[] looks = campaign.Split("scene: Top");
            Assert.Contains("ログインボーナスでブロンズチケットを1個獲得しました！", looks[0]);
            // The clock is on 4/2 here, inside the 4/1–4/30 campaign.
            Assert.Contains("labelExpSchedule: 4/1～4/30 経験値2倍キャンペーン開催中！", looks[1]);
            Assert.DoesNotContain("labelExpSchedule", looks[2]);

            // a month later the campaign is over. The banners turn every few seconds: after the bonus dialog the second one
            // (a scene by name) is in front; at the next start, the first one (the event page), and after a swipe the shop's uniforms.
            now = now.AddMonths(1);
            string training = run.Start(CloseNews + "tap LoginScene OnButtonClickStart\ntap SystemDialog OnButtonClickOk\n"
                + "tap BannerSwaip touchBanner\n");
            Assert.DoesNotContain("labelExpSchedule", training);
            // Only the last two scenes are checked: the banner in front opened its scene by name.
            Assert.EndsWith("== scene PurchaseRecoveryScene\n== scene Training", training.Split("\n").Where(l => l.StartsWith("== scene"))
                .Aggregate((a, b) => a + "\n" + b));

            string output = run.Start(CloseNews + "tap LoginScene OnButtonClickStart\n"
                + "tap BannerSwaip touchBanner\ntap BannerSwaip swaipStart -200\ntap BannerSwaip touchBanner\nlook\n");
            Assert.Contains("== open url http://banner.game.example/event", output);
            Assert.Contains("scene: Shop", output);
        }

        // For a club past the tutorials, leaving the game schedules the comeback notifications (1, 3 and 7 days on, moved
        // into the hours notifications may come); coming back cancels them; closing the game schedules them again.
        [Fact]
        public void LeavingTheGameSchedulesTheComebackNotificationsAndComingBackCancelsThem()
        {
            var run = new PlayerRun();
            run.Start(FirstStart);
            GameServer.Player player = run.Server.State.Players.Single();
            player.User.tutorial = -1;
            player.User.tutorial2.progress = 2;

            string output = run.Start(CloseNews + "tap LoginScene OnButtonClickStart\npause\nresume\nquit\n");
            // The pause, the resume and the quit each print one notifications block, so the split
            // gives 4 parts.
            string[] parts = output.Split("== notifications ");
            Assert.Equal(4, parts.Length);
            Assert.Contains("クラブのみんなが監督の帰りを待っています！(ディビジョン1)", parts[1]);
            Assert.Contains("1週間ぶりにクラブへ戻ってきませんか？(ディビジョン1)", parts[1]);
            // Coming back cancels them all, so the resume block starts with a count of 0.
            Assert.StartsWith("0", parts[2]);
            Assert.Contains("103 in ", parts[3]);
        }

        static string Hash(string password)
        {
            byte[] bytes = SHA256.HashData(Encoding.UTF8.GetBytes(password + "PASSWORD_SALT_PLACEHOLDER"));
            return string.Concat(bytes.Select(b => b.ToString("x2")));
        }

        // The debug menu (booted before Initial) lists the servers of NetworkDefine.SERVER_ENVS, the BFB_SERVER_URL setting,
        // and launches Initial with the one chosen; a new device then gets the tutorial bundle and signs up at the title.
        [Fact]
        public void DebugMenuChoosesTheServerAndGoesOnToInitialAndLogin()
        {
            var run = new PlayerRun();
            // The server calls Log while the player runs, so the lines go into a concurrent queue.
            var requests = new System.Collections.Concurrent.ConcurrentQueue<string>();
            run.Server.Log = line => requests.Enqueue(line);
            // The scene argument boots DebugMenu in place of Initial.
            string output = run.Start("tap DebugMenuScene Launch\n" + FirstStart, scene: "DebugMenu");

            string[] scenes = output.Split('\n').Where(l => l.StartsWith("== scene")).Select(l => l.TrimEnd()).ToArray();
            Assert.Equal(new[] { "== scene DebugMenu", "== scene Initial", "== scene Login" }, scenes.Take(3).ToArray());
            Assert.Contains(requests, line => line.Contains("/assetbundles/android/dev/short_tutorial_12"));
            Assert.Contains(requests, line => line.Contains("/api/v1/login?"));
            Assert.Single(run.Server.State.Players);
            // On failure the message lists every scene printed.
            Assert.True(scenes.Length > 3, string.Join(" | ", scenes));
        }

        // The character maker (CharaMake, a tool scene booted by name) on a device that has started once (the player bundle
        // and the masters kept there): it starts on the barcode parts, the first of each; a part stepped on shows the next; in the
        // other mode the typed part fields make the avatar.
        [Fact]
        public void CharaMakeShowsThePartsAndChangesOne()
        {
            var run = new PlayerRun();
            run.Start(PlayerRun.FirstStart);
            string output = run.Start("look\ntap CharaMakeScene OnClickBarcodeHair_Inc\nlook\ntap CharaMakeScene OnClickChangeMode\ntype FieldSkin 2\nlook\n",
                scene: "CharaMake");

            // Start appends stderr to the output, so this also catches exceptions written there.
            Assert.DoesNotContain("Exception", output);
            string[] looks = output.Split("scene: CharaMake");
            // Three looks split the output into 4 parts: the start, the first part stepped on, and
            // the other mode.
            Assert.Equal(4, looks.Length);
            Assert.Contains("labelBarcodeParts[1]: Hair:1", looks[1]);
            Assert.Contains("labelBarcodeParts[1]: Hair:2", looks[2]);
            Assert.Contains("FieldSkin: 2", looks[3]);
        }
    }
}
