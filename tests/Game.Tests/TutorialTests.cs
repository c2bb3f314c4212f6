using System.IO;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class TutorialTests
    {
        const string FirstStart = PlayerRun.FirstStart;
        const string NextStart = PlayerRun.NextStart;

        readonly ITestOutputHelper log;

        public TutorialTests(ITestOutputHelper log)
        {
            this.log = log;
        }

        string Start(PlayerRun run, string input, string name)
        {
            string output = run.Start(input, null, 240);
            // Inputs are prefixed with "> " so that the transcript file shows each command above
            // the output. Runs sharing a name overwrite the same file.
            File.WriteAllText(Path.Combine(Path.GetTempPath(), "tutorial-" + name + ".txt"), "> " + input.Replace("\n", "\n> ") + "\n" + output);
            log.WriteLine(output);
            return output;
        }

        /// <summary>The short tutorial's step as the server keeps it (bits 16-29 of UserData.tutorial).</summary>
        static int ShortStep(GameServer.Player player)
        {
            // Bits 16-29 are 14 bits, hence 0x3fff; for example, tutorial = (101 << 16) | 5 gives
            // 101. The mask also drops bits 30-31, which an arithmetic shift fills with ones once
            // the sign bit marks completion.
            return (player.User.tutorial >> 16) & 0x3fff;
        }

        // The tutorial match's second half: start, skip the chances and the result scene.
        const string Match = "wait 300\ntap maskHit Tap\nwait 100\ntap SystemDialog OnButtonClickOk\ntap GameStartButton StartTheGame\nwait 100\n" +
            "tap SceneSkipButton SkipAll\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\n";
        // From the tutorial's "press the gacha" dialog: the menu's gacha (the item the tutorial points at), the premium gacha.
        const string ToGacha = "tap SystemDialog OnButtonClickOk\nwait 60\ntap TopMenuListItemGacha Tap\nwait 100\ntap SystemDialog OnButtonClickOk\n" +
            "tap GachaScene onClick_Category 3\nwait 10\n";
        // One tutorial draw: the dialog's OK, the Start button the tutorial points at, the player-get show skipped, the result panel.
        const string Draw = "tap SystemDialog OnButtonClickOk\ntap Button_Start Tap\nwait 60\ntap PlayerGetScene SkipAction\nwait 10\n" +
            "tap PlayerGetScene OnClickScreenButton\nwait 60\n";

        // Club creation's checks on the way: deciding with no name, then with a name but no town, then (an area and a town picked,
        // the town naming the club) with an NG word.
        const string CreateClubChecks = "tap CreateClubScene OnButtonClickPanelNameDecide\ntap SystemDialog OnButtonClickOk\n" +
            "type nameInputField 青空FC\ntap CreateClubScene OnButtonClickPanelNameDecide\ntap SystemDialog OnButtonClickOk\n" +
            "tap areaChoice OnButtonClick\ntap CreateClubAreaListGenerator TapItem 2\ntap townChoice OnButtonClick\ntap CreateClubTownListGenerator TapItem 1\n" +
            "look\ntype nameInputField ばかクラブ\ntap CreateClubScene OnButtonClickPanelNameDecide\ntap SystemDialog OnButtonClickOk\n";

        static void InOrder(string output, params string[] parts)
        {
            int at = 0;
            foreach (string part in parts)
            {
                // Each part is searched from the end of the previous match, so a text expected
                // twice must really appear twice, the second time after everything listed before
                // it.
                int next = output.IndexOf(part, at);
                Assert.True(next >= 0, "missing in order: " + part + "\n" + output);
                at = next + part.Length;
            }
        }

        // A new club's short tutorial. First start: the purpose screen, the tutorial match (its second half) and its
        // result on the league screen, the tutorial's gacha (the DF draw, group 300); the user stops there. The next start goes on
        // from the saved step: the gacha again for the MF (301) and FW (302) draws, club creation by taps and typing (its checks
        // of an empty name, no town and an NG word on the way; the terms of use having changed meanwhile), the summary; its OK
        // completes the tutorial and shows the terms of use, whose Next saves the agreement and brings Top.
        [Fact]
        public void ShortTutorialRunsInOrderAndGoesOnFromTheSavedStep()
        {
            var run = new PlayerRun();
            // The league screen's dialog is closed before ToGacha, whose first OK is meant for the
            // tutorial's "press the gacha" dialog.
            string first = Start(run, FirstStart + Match + "look\ntap SystemDialog OnButtonClickOk\nwait 60\n" + ToGacha + Draw, "first");
            GameServer.Player player = run.Server.State.Players.Single();

            InOrder(first, "== scene Top", "== scene Blank", "== scene Team", "labelMessage: 試合の後半が始まります。", "== scene Result_",
                "== scene League", "labelMessage: 試合終了です！次は選手を獲得しましょう。", "closeButton: 次の試合へ",
                "labelMessage: メニューの「ガチャ」を押して選手を獲得しましょう！", "== scene Gachapon", "labelMessage: 「プレミアムガチャ」を選びましょう！",
                "labelMessage: ガチャを回してDFの選手を獲得しましょう！", "labelMessage: 次はMFの選手を獲得しましょう！");
            // 101 is the saved short step after the DF draw; the next start resumes from it, so
            // the gacha is entered again for MF and FW only.
            Assert.Equal(101, ShortStep(player));   // GACHAPON_EFFECT_DF: the DF draw saved
            Assert.Equal(new[] { 300 }, player.Gacha.LastPlayed.Keys);

            string[] parts =
            {
                NextStart + ToGacha + Draw + Draw + "tap SystemDialog OnButtonClickOk\nwait 10\ntap SystemDialog OnButtonClickOk\nwait 100\n",
                CreateClubChecks + PlayerRun.CreateClub + "tap SystemDialog OnButtonClickOk\nwait 100\ntap Login_UserPolicyWindow OnButtonClickNext\nwait 100\n",
            };
            // The callback clears use_agreement just before the second part, so the terms of use
            // count as changed between the gacha and club creation, and the policy window follows
            // the summary.
            string next = run.StartInParts(parts, i => { if (i == 1) player.User.use_agreement = 0; }, null, 240);
            File.WriteAllText(Path.Combine(Path.GetTempPath(), "tutorial-next.txt"), next);
            log.WriteLine(next);

            InOrder(next, "labelMessage: メニューの「ガチャ」を押して選手を獲得しましょう！", "labelMessage: 「プレミアムガチャ」を選びましょう！",
                "labelMessage: 次はMFの選手を獲得しましょう！", "labelMessage: 最後にFWの選手を獲得しましょう！", "labelMessage: DF・MF・FWの選手がそろいました！",
                "labelMessage: いよいよあなたのクラブを発足しましょう！", "== scene CreateClub", "labelMessage: クラブ名を入力してください。",
                "labelMessage: ホームタウンを選択してください。", "townChoice: 千代田区", "labelMessage: 使用できない文字が含まれています。",
                "labelMessage: クラブ発足おめでとうございます！", "== window Login_UserPolicyWindow",
                "labelWarning: 利用規約に同意しない場合はタイトルに戻ります。", "labelTerms: 第1条（適用）", "== scene Top");
            // The suggested club name depends on the town picked, so any of the three forms is
            // accepted.
            Assert.Matches("nameInputField: (FC千代田区|千代田区(ユナイテッド|シティ))\n", next);
            Assert.Equal(new[] { 300, 301, 302 }, player.Gacha.LastPlayed.Keys);
            Assert.Equal("青空FC", player.User.club_name);
            Assert.False(player.IsDummy);
            Assert.Equal(38, player.User.hometown_id);
            Assert.Equal(1, player.User.emblem_id);
            Assert.Equal(1001, player.User.field_uniform_items.shirt_item_id);
            Assert.Equal(1101, player.User.keeper_uniform_items.shirt_item_id);
            // The sign bit marks the tutorial as complete, which makes the whole value negative.
            Assert.True(player.User.tutorial < 0, "tutorial " + player.User.tutorial);
            Assert.Equal(1, player.User.use_agreement);
        }

        // A user left in the old long tutorial (its state set, the short one's never begun) has the tutorial restarted at the
        // start: the server sets it back to 0 and the short tutorial begins with its purpose screen, then the tutorial match.
        [Fact]
        public void AUserLeftInTheLongTutorialRestartsTheShortOne()
        {
            var run = new PlayerRun();
            Start(run, FirstStart, "restart-first");
            GameServer.Player player = run.Server.State.Players.Single();
            // Only the long tutorial's low bits are set; the short tutorial's bits stay 0, as if
            // it had never begun.
            player.User.tutorial = (int)TutorialState.GACHAPON_PLAY_RESULT;

            string output = Start(run, NextStart + "wait 300\ntap maskHit Tap\nwait 100\n", "restart");
            InOrder(output, "== scene Top", "== scene Blank", "== scene Team", "labelMessage: 試合の後半が始まります。");
            // The low 16 bits hold the long tutorial's state, which the server resets to 0.
            Assert.Equal(0, player.User.tutorial & 0xffff);
        }

        // The challenge tutorial after the short one. Top opens it: the start screen; a tap saves progress 1; the team being
        // full, the first mission is cleared (team established), its dialog, the clear animation, a tap, its award dialog; the
        // award's save keeps effect_status. The next start shows no start screen again (the step saved).
        [Fact]
        public void ChallengeTutorialStepsInOrderEachSaved()
        {
            var run = new PlayerRun();
            Start(run, FirstStart, "t2-first");
            GameServer.Player player = run.Server.State.Players.Single();
            // -1 sets the sign bit, so both tutorials count as complete and Top opens the
            // challenge tutorial.
            player.User.tutorial = -1;

            string output = Start(run, NextStart + "wait 60\nlook\ntap Tutorial2Scene OnClickScreenButton\nwait 60\nlook\n" +
                "tap SystemDialog OnButtonClickOk\nwait 200\ntap Tutorial2Scene OnClickScreenButton\nwait 60\nlook\ntap SystemDialog OnButtonClickOk\nwait 60\nlook\n", "t2");
            InOrder(output, "== scene Top", "labelMessage: クラブを結成しました！", "labelMessage: ミッションクリア！ブロンズチケット x1を獲得しました。");
            Assert.Equal(1, player.User.tutorial2.progress);
            Assert.Equal(1, player.User.tutorial2.status);
            Assert.Equal(1, player.User.tutorial2.effect_status);
            Assert.Equal(1, player.Items[2001]);   // the first mission's award: a bronze ticket

            // A second start must neither show the start screen again nor give the first mission's
            // award twice.
            string again = Start(run, NextStart + "wait 60\nlook\n", "t2-again");
            Assert.DoesNotContain("labelMessage: クラブを結成しました！", again);
            Assert.Equal(1, player.Items[2001]);
        }

        // A new user who waits on the challenge tutorial's start screen (its touch prompt blinking) and then touches the
        // screen still goes on: the touch saves progress 1 and the team-established dialog follows.
        [Fact]
        public void ChallengeTutorialStartScreenTouchedAfterAWaitGoesOn()
        {
            var run = new PlayerRun();
            Start(run, FirstStart, "t2-wait-first");
            GameServer.Player player = run.Server.State.Players.Single();
            player.User.tutorial = -1;

            // Six touches after a long wait must still leave progress at 1, so extra touches must
            // not advance it past the first step.
            string output = Start(run, NextStart + "wait 600\n" + string.Concat(Enumerable.Repeat("tap objctTouchScreen2 Tap\nwait 15\n", 6)) +
                "wait 60\nlook\n", "t2-wait");
            Assert.Equal(1, player.User.tutorial2.progress);
            Assert.Contains("labelMessage: クラブを結成しました！", output);
        }

        // Challenge missions. The menu's challenge item opens the panels; a panel shows its mission and award; its
        // challenge button jumps to the scene the mission needs (the Team screen); another formation saved there clears the
        // mission: the clear animation, then (a tap) its award dialog; the server gives the award and keeps the clear. The gacha
        // mission's jump from the gacha itself goes through the relay scene (ChallengeBlank) back to the gacha, where the day's free
        // friend gacha drawn clears it: the clear read from the draw's answer, its award. The self-training mission's jump shows
        // the self-training guidance; a player's minigame played, the clear and its award show at once on the result's return.
        [Fact]
        public void ChallengeMissionShowsItsAwardJumpsAndClears()
        {
            var run = new PlayerRun();
            Start(run, FirstStart, "t2m-first");
            GameServer.Player player = run.Server.State.Players.Single();
            player.User.tutorial = -1;
            // The state starts past the start screen, with the first mission already cleared and
            // shown.
            player.User.tutorial2.progress = 1;
            player.User.tutorial2.status = player.User.tutorial2.effect_status = 1;
            // An added formation gives the Team screen another formation to pick and save.
            player.Formations.Add(3);

            string output = Start(run, NextStart + "tap menuList TapItem 1\nwait 60\ntap Tutorial2Scene OnClick_Panel5\nlook\n" +
                "tap Tutorial2Scene OnClickChallengeButton\nwait 60\nlook\ntap formationScrollList TapItem 2\ntap ScoutButton ScoutOpponent\n" +
                "tap SystemDialog OnButtonClickOk\nwait 200\ntap Tutorial2Scene OnClickScreenButton\nwait 60\nlook\ntap SystemDialog OnButtonClickOk\nwait 60\n" +
                "tap menuList TapItem 7\nwait 60\ntap SystemDialog OnButtonClickOk\ntap menuList TapItem 1\nwait 60\ntap Tutorial2Scene OnClick_Panel3\nlook\n" +
                "tap Tutorial2Scene OnClickChallengeButton\nwait 100\nlook\ntap GachaScene onClick_Category 1\nwait 10\n" +
                "tap Button_Start Tap\ntap SystemDialog OnButtonClickOk\nwait 60\ntap PlayerGetScene SkipAction\nwait 10\ntap PlayerGetScene OnClickScreenButton\nwait 60\n" +
                "tap SystemDialog OnButtonClickOk\nwait 200\ntap Tutorial2Scene OnClickScreenButton\nwait 60\nlook\n" +
                "tap SystemDialog OnButtonClickOk\nwait 60\ntap menuList TapItem 1\nwait 60\ntap Tutorial2Scene OnClick_Panel4\nlook\n" +
                "tap Tutorial2Scene OnClickChallengeButton\nwait 100\nlook\ntap SystemDialog OnButtonClickOk\ntap MemberListItem OnClickButton\nwait 1200\nlook\n" +
                "wait 200\ntap Tutorial2Scene OnClickScreenButton\nwait 60\nlook\n", "t2m");
            InOrder(output, "labelMissionName: チームを編成しよう", "labelAwardName1: 試合ドリンク x1", "== scene Team",
                "labelMessage: チームを保存しました。", "labelMessage: ミッションクリア！試合ドリンク x1を獲得しました。",
                "labelMissionName: ガチャを回そう", "== scene ChallengeBlank", "== scene Gachapon", "labelMessage: 本日1回目のフレンドガチャは無料です。",
                "labelMessage: ミッションクリア！ブロンズチケット x1を獲得しました。", "labelMissionName: セルフトレーニングをしよう",
                "== scene SelfTraining", "labelMessage: 自主練習で選手の能力を上げましょう。", "== scene Minigame", "== scene SelfTraining",
                "resultLabel: ", "labelMessage: ミッションクリア！練習ドリンク x1を獲得しました。");
            // status holds bit 8, which effect_status lacks, so one clear remains stored on the
            // server without being saved as shown.
            Assert.Equal(1 | 4 | 8 | 16, player.User.tutorial2.status);
            Assert.Equal(1 | 4 | 16, player.User.tutorial2.effect_status);
            Assert.Equal(1, player.Items[5002]);
            Assert.Equal(1, player.Items[2001]);
            Assert.Equal(1, player.Items[5001]);
        }

        // Guidance. The first visit to the gacha shows its guidance dialog; its OK saves the help flag (HelpFlag.Gachapon);
        // the next visit, and the next start, show it no more.
        [Fact]
        public void GuidanceShowsOnTheFirstVisitOnly()
        {
            var run = new PlayerRun();
            Start(run, FirstStart, "guidance-first");
            GameServer.Player player = run.Server.State.Players.Single();
            player.User.tutorial = -1;
            player.User.tutorial2.progress = 2;

            const string ToGacha = "tap TopMenuListItemGacha Tap\nwait 60\nlook\n";
            const string Guidance = "labelMessage: ガチャでは新しい選手を獲得できます。";
            string output = Start(run, NextStart + ToGacha + "tap SystemDialog OnButtonClickOk\nwait 10\ntap menuList TapItem 0\nwait 60\n" + ToGacha, "guidance");
            // Splitting on the scene header gives the text before the first visit plus one piece
            // per visit, so two visits give three pieces.
            string[] visits = output.Split("== scene Gachapon");
            Assert.Equal(3, visits.Length);
            Assert.Contains(Guidance, visits[1]);
            Assert.DoesNotContain(Guidance, visits[2]);
            // help holds only the gacha's flag, so no other guidance was saved on the way.
            Assert.Equal(1 << 4, player.User.help);

            string again = Start(run, NextStart + ToGacha, "guidance-again");
            Assert.Contains("== scene Gachapon", again);
            Assert.DoesNotContain(Guidance, again);
        }

        // Rule: the tutorial state bits. The long tutorial's state is the low 16 bits of UserData.tutorial, the short one's bits
        // 16-29, each set without touching the other; the gacha step a state names and the draws left, as the short tutorial
        // reads them; the sign bit completes both.
        [Fact]
        public void TutorialStateBits()
        {
            var user = new UserData();
            // The long state is set both before and after the short one, showing that neither
            // setter touches the other's bits.
            user.SetTutorial(TutorialState.TRAINING_FINISH);
            user.SetShortTutorial(ShortTutorialState.GACHAPON_PLAY_RESULT_MF);
            user.SetTutorial(TutorialState.CREATECLUB);
            Assert.Equal(TutorialState.CREATECLUB, user.GetTutorial());
            Assert.Equal(ShortTutorialState.GACHAPON_PLAY_RESULT_MF, user.GetShortTutorial());

            // The short tutorial manager reads the registered user data. The later
            // SetShortTutorial calls on the same object are seen without another UpdateData.
            GameStateManager.UserData.UpdateData(user);
            Assert.Equal(ShortTutorialManager.GachaType.MF, ShortTutorialManager.GetGachaTypeForProgressStatus());
            Assert.Equal(1, ShortTutorialManager.GetGachaRestCountForProgressStatus());
            // At the push-button step before the DF draw, all three draws remain.
            user.SetShortTutorial(ShortTutorialState.GACHAPON_PUSH_BUTTON_PLAY_DF);
            Assert.Equal(ShortTutorialManager.GachaType.DF, ShortTutorialManager.GetGachaTypeForProgressStatus());
            Assert.Equal(3, ShortTutorialManager.GetGachaRestCountForProgressStatus());
            user.SetShortTutorial(ShortTutorialState.CREATECLUB);
            Assert.Equal(ShortTutorialManager.GachaType.NONE, ShortTutorialManager.GetGachaTypeForProgressStatus());

            Assert.False(user.IsCompletedTutorial());
            user.SetShortTutorialCompletion();
            Assert.True(user.IsCompletedTutorial());
            Assert.True((int)user.GetShortTutorial() < 0);
        }

        // Rule: the mission clear bits. A mission's bit that the server's answer newly sets is a clear to show, read once; a bit
        // already set before is none. The rookie challenge is over once all nine bits are both cleared and shown.
        [Fact]
        public void MissionClearBits()
        {
            var t2 = new Tutorial2State { progress = 1, status = 1, effect_status = 1 };
            // Mission n is bit n - 1, so 1 << 4 is mission 5 and 1 << 10 is mission 11; bit 0 was
            // already set before the copy.
            t2.CopyFrom(new Tutorial2State { progress = 1, status = 1 | 1 << 4 | 1 << 10, effect_status = 1 });
            // With no argument, the call reports whether any clear is still waiting to be shown.
            Assert.True(t2.IsClear());
            Assert.False(t2.IsClear(1));
            Assert.True(t2.IsClear(5));
            // A clear is read only once; asking again returns false.
            Assert.False(t2.IsClear(5));
            Assert.True(t2.GetState(11));
            Assert.True(t2.IsClear(11));
            // Both new clears have been read, so none remains.
            Assert.False(t2.IsClear());

            var user = new UserData();
            user.tutorial2.status = Tutorial2Scene.GetRookieCompleteStatus();
            // Shifting right leaves effect_status short of the full mask, so the missions are
            // cleared but not all shown, and the level stays ROOKIE.
            user.tutorial2.effect_status = Tutorial2Scene.GetRookieCompleteStatus() >> 1;
            GameStateManager.UserData.UpdateData(user);
            Assert.Equal(Tutorial2Scene.LEVEL.ROOKIE, Tutorial2Scene.CheckLevel());
            user.tutorial2.effect_status = Tutorial2Scene.GetRookieCompleteStatus();
            Assert.Equal(Tutorial2Scene.LEVEL.YOUNG, Tutorial2Scene.CheckLevel());
        }
    }
}
