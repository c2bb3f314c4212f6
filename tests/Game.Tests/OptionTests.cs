using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    public class OptionTests
    {
        const string FirstStart = "tap LoginScene OnButtonClickStart\ntap Login_UserPolicyWindow OnButtonClickYes\n";
        const string CloseNews = "tap newsView OnButtonClickClose\n";

        // Job 1: from the title's option button: BGM, SE and 30/60 fps, the notification quiet hours, help and credits;
        // the next start shows the saved settings again.
        [Fact]
        public void OptionsKeepSoundFrameRateAndQuietHoursForTheNextStart()
        {
            var run = new PlayerRun();
            run.Start(FirstStart);

            string output = run.Start(CloseNews
                + "tap LoginScene OnButtonClickOption\ntap OptionScene OnButtonClickSound\n"
                + "tap optionSetView OnButtonClickBGM\ntap optionSetView OnButtonClickSE\ntap optionSetView OnButtonClickFrameRate\nlook\n"
                + "tap optionSetView OnButtonClickCancel\ntap OptionScene OnButtonClickNotification\n"
                + "tap notificationView onRadioButtonOnClick\n"
                + "tap choiceStartHour OnButtonClick\ntap list TapItem 22\ntap choiceEndHour OnButtonClick\ntap list TapItem 7\n"
                + "tap notificationView OnButtonClickApply\ntap SystemDialog OnButtonClickOk\ntap notificationView OnButtonClickCancel\n"
                + "tap OptionScene OnButtonClickHelp\ntap HelpMenuList TapItem 2\nlook\ntap helpView ClickCloseButton\n"
                + "tap OptionScene OnButtonClickCredit\nlook\n");
            Assert.Contains("== scene Option", output);
            Assert.Contains("buttonBGM: BGM: OFF", output);
            Assert.Contains("buttonSE: SE: OFF", output);
            Assert.Contains("pFrameButton: 30FPS", output);
            Assert.Contains("通知の設定を保存しました。", output);
            Assert.Contains("機種変更について", output);
            Assert.Contains("新しい端末のタイトル画面で招待IDとパスワードを入力してください。", output);
            Assert.Contains("labelMasterDataVersion: DataVer:", output);

            // the next start: the saved settings are restored
            string next = run.Start(CloseNews + "tap LoginScene OnButtonClickOption\ntap OptionScene OnButtonClickSound\nlook\n"
                + "tap optionSetView OnButtonClickCancel\ntap OptionScene OnButtonClickNotification\nlook\n");
            Assert.Contains("buttonBGM: BGM: OFF", next);
            Assert.Contains("buttonSE: SE: OFF", next);
            Assert.Contains("pFrameButton: 30FPS", next);
            Assert.Contains("choiceStartHour: 22", next);
            Assert.Contains("choiceEndHour: 07", next);
        }

        // Job 2: Top's community button opens the club phrases, then the hometown; the status bar's division button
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

            GameServer.Player player = run.Server.State.Players.Single();
            Assert.Equal(3, player.User.club_phrases_id1);
            Assert.Equal(8, player.User.club_phrases_id3);
            Assert.Equal(41, player.User.hometown_id);
            Assert.Contains("labelHometown: 大阪市", output);
            Assert.Contains("labelName: クラブがありません", output);
            Assert.Contains("ドメインを切り替えます。", output);
            Assert.Equal(2, player.User.domain_id);
            Assert.Equal("== scene Login", output.Split('\n').Last(l => l.StartsWith("== scene")).TrimEnd());
        }

        // Job 3: a take-over password breaking the rule is refused; a good one is saved; a second device takes the club over
        // at the title with the invitation id and password (a wrong password is refused) and plays it.
        [Fact]
        public void DeviceChangeMovesTheClubToASecondDevice()
        {
            var run = new PlayerRun();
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
            Assert.Single(run.Server.State.Players);
            Assert.NotEqual(firstUuid, player.Uuid);
            Assert.Null(run.Server.State.FindUuid(firstUuid));
        }

        // The rule the server rests on: change_user_terminal takes sha256(password + salt) and answers 316 for a wrong one,
        // 313 before a password is set, 500 for an unknown invitation id.
        [Fact]
        public void ChangeUserTerminalChecksTheSaltedPassword()
        {
            using var server = new GameServer.Server(null);
            JsonObject made = server.Call("create_dummy_user", new JsonObject { ["uuid"] = "old-device", ["club_name"] = "FC", ["hometown_id"] = 38, ["emblem_id"] = 1 });
            string session = (string)made["session_id"];
            GameServer.Player player = server.State.FindUuid("old-device");
            JsonObject Change(string invitation, string password) => server.Call("change_user_terminal",
                new JsonObject { ["uuid"] = "new-device", ["cy_uuid"] = "", ["invitation_id"] = invitation, ["password"] = Hash(password) });

            Assert.Equal(313, (int)Change(player.User.invitation_id, "Abcdefgh1")["result_code"]);
            Assert.Equal(0, (int)server.Call("save_user_password", new JsonObject { ["password"] = "Abcdefgh1" }, session)["result_code"]);
            Assert.Equal(500, (int)Change("U9999999", "Abcdefgh1")["result_code"]);
            Assert.Equal(316, (int)Change(player.User.invitation_id, "Abcdefgh2")["result_code"]);
            Assert.Equal(0, (int)Change(player.User.invitation_id, "Abcdefgh1")["result_code"]);
            Assert.Same(player, server.State.FindUuid("new-device"));
            Assert.Null(server.State.FindUuid("old-device"));
        }

        static string Hash(string password)
        {
            byte[] bytes = SHA256.HashData(Encoding.UTF8.GetBytes(password + "PASSWORD_SALT_PLACEHOLDER"));
            return string.Concat(bytes.Select(b => b.ToString("x2")));
        }
    }
}
