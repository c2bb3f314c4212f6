using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class GachaTests
	{
		const string ToTop = "tap LoginScene OnButtonClickStart\ntap Login_UserPolicyWindow OnButtonClickYes\n";

		// The menu bar's Gachapon item (index 6 with the night cup shown and no barcode item), through PurchaseRecoveryScene.
		const string ToGacha = "tap menuList TapItem 6\nwait 60\n";

		readonly ITestOutputHelper log;

		public GachaTests(ITestOutputHelper log)
		{
			this.log = log;
		}

		/// <summary>A player run whose new user is past the tutorials and gets what the test gives it as the server makes it.</summary>
		PlayerRun NewRun(Action<GameServer.Player> give)
		{
			var run = new PlayerRun();
			run.Server.Log = line =>
			{
				if (line.Contains("/create_dummy_user?"))
				{
					GameServer.Player player = run.Server.State.Players.Single();
					player.User.tutorial = -1;
					player.User.tutorial2.progress = 2;
					give(player);
				}
			};
			return run;
		}

		string Play(PlayerRun run, string input)
		{
			string output = run.Start(ToTop + ToGacha + input);
			log.WriteLine(output);
			return output;
		}

		// Jobs 1-2 (so far): the menu's Gachapon item opens the gacha list through PurchaseRecoveryScene; the friend gacha shows its
		// price and the daily free draw; its banner opens the candidates (the 3D model made) and Start asks for the free draw.
		[Fact]
		public void FriendGachaShowsItsPriceAndTheDailyFreeDraw()
		{
			var run = NewRun(p => p.User.greeting_point = 500);
			string output = Play(run, "look\ntap GachaScene onClick_Category 1\nwait 10\nlook\ntap GachaScene onClick_GachaStart\nwait 10\n");

			Assert.Contains("== scene PurchaseRecoveryScene\n== scene Gachapon", output.Replace("\r", ""));
			Assert.Contains("labelPrice[1]: 200フレンドpt", output);
			Assert.Contains("labelPrice[2]: 1日1回無料", output);
			Assert.Contains("mCandDescription: フレンドポイントで引くガチャ", output);
			Assert.DoesNotContain("can not create avatar", output);
			Assert.Contains("labelMessage: 本日1回目のフレンドガチャは無料です。", output);
		}
	
		// Closes the first-visit guidance, opens a category's candidates and presses Start.
		static string Start(int groupId)
		{
			return "tap SystemDialog OnButtonClickOk\ntap GachaScene onClick_Category " + groupId + "\nwait 10\ntap GachaScene onClick_GachaStart\nwait 10\n";
		}

		// After the draw: skips the player-get show, taps the screen to reach the result panel.
		const string ToResult = "wait 60\ntap PlayerGetScene SkipAction\nwait 10\ntap PlayerGetScene OnClickScreenButton\nwait 60\nlook\n";

		static string NameOf(PlayerRun run, int pcFootballerId)
		{
			var table = run.Server.Masters["pc_footballers"];
			return table.Get(table.Find("id", pcFootballerId.ToString()), "name");
		}

		// Job 2: with today's free draw used, the friend gacha takes 200 friend points; the player drawn shows on the result
		// panel and joins the team.
		[Fact]
		public void FriendGachaTakesItsPriceAndThePlayerJoinsTheTeam()
		{
			var run = NewRun(p =>
			{
				p.User.greeting_point = 500;
				p.Gacha.LastPlayed[1] = DateTime.Now;
			});
			string output = Play(run, Start(1) + ToResult);

			GameServer.Player player = run.Server.State.Players.Single();
			GameServer.GachaDraw draw = player.Gacha.Draws.Single();
			Assert.Equal(1, draw.GachaGroupId);
			Assert.Equal(300, player.User.greeting_point);
			Assert.Contains(player.Footballers, f => f.footballer_id == draw.PcFootballerId);
			Assert.Contains("mPlayerNames[1]: " + NameOf(run, draw.PcFootballerId), output);
			Assert.Contains("labelMessage: チームに加入しました。", output);
		}

		// Job 2: the bronze gacha takes one bronze ticket; the player drawn joins the team.
		[Fact]
		public void TicketGachaTakesATicketAndThePlayerJoinsTheTeam()
		{
			var run = NewRun(p => p.AddItem(2001, 2));
			string output = Play(run, Start(5) + ToResult);

			GameServer.Player player = run.Server.State.Players.Single();
			GameServer.GachaDraw draw = player.Gacha.Draws.Single();
			Assert.Equal(5, draw.GachaGroupId);
			Assert.Equal(1, player.Items[2001]);
			Assert.Contains(player.Footballers, f => f.footballer_id == draw.PcFootballerId);
			Assert.Contains("mPlayerNames[1]: " + NameOf(run, draw.PcFootballerId), output);
			Assert.Contains("labelMessage: チームに加入しました。", output);
		}

		// Job 2 / payment rules: with the free draw used and fewer friend points than the price, Start shows the shortfall and
		// sends nothing.
		[Fact]
		public void FriendGachaWithTooFewPointsShowsTheShortfallAndSendsNothing()
		{
			var run = NewRun(p =>
			{
				p.User.greeting_point = 150;
				p.Gacha.LastPlayed[1] = DateTime.Now;
			});
			var sent = new System.Collections.Concurrent.ConcurrentQueue<string>();
			Action<string> log = run.Server.Log;
			run.Server.Log = line => { sent.Enqueue(line); log(line); };
			string output = Play(run, Start(1) + "look\n");

			Assert.Contains("labelMessage: フレンドptが足りません。", output);
			Assert.DoesNotContain(sent, line => line.Contains("/play_gacha"));
			Assert.Equal(150, run.Server.State.Players.Single().User.greeting_point);
		}

		// Job 3: the eleven gacha takes its price once and draws eleven players; the result shows them one after another: after the
		// first, "Next" (onClick_GachaRestart) shows the second without a new request.
		[Fact]
		public void ElevenGachaDrawsElevenShownOneAfterAnother()
		{
			var run = NewRun(p =>
			{
				p.User.money = 5000;
				p.User.max_footballer_cnt = 100;
				p.Gacha.LastPlayed[4] = DateTime.Now;
			});
			var sent = new System.Collections.Concurrent.ConcurrentQueue<string>();
			Action<string> log = run.Server.Log;
			run.Server.Log = line => { sent.Enqueue(line); log(line); };
			string next = "tap SystemDialog OnButtonClickOk\ntap GachaScene onClick_GachaRestart\nwait 10\n" + ToResult;
			string output = Play(run, Start(4) + ToResult + next);

			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Equal(11, player.Gacha.Draws.Count);
			Assert.All(player.Gacha.Draws, d => Assert.Equal(4, d.GachaGroupId));
			Assert.Equal(2000, player.User.money);
			Assert.Single(sent, line => line.Contains("/play_gacha_eleven"));
			string first = output.Substring(0, output.IndexOf("イレブンガチャ 1/11人目"));
			string second = output.Substring(output.IndexOf("イレブンガチャ 1/11人目"));
			Assert.Contains("mPlayerNames[1]: " + NameOf(run, player.Gacha.Draws[0].PcFootballerId), first);
			Assert.Contains("nextButtonGacha: 次の選手を見る", first);
			Assert.Contains("mElevenComment: イレブンガチャ 2/11人目", second);
			Assert.Contains("mPlayerNames[1]: " + NameOf(run, player.Gacha.Draws[1].PcFootballerId), second);
			Assert.Contains("name: キック", output);
		}

		// Job 2b: with the team full, the player drawn goes to the inbox: the result says so, and the inbox lists them.
		[Fact]
		public void DrawWithTheTeamFullSendsThePlayerToTheInbox()
		{
			var run = NewRun(p =>
			{
				p.AddItem(2001, 1);
				p.User.max_footballer_cnt = p.Footballers.Count;
			});
			string output = Play(run, Start(5) + ToResult + "tap SystemDialog OnButtonClickOk\ntap menuList TapItem 9\nwait 60\nlook\n");

			GameServer.Player player = run.Server.State.Players.Single();
			GameServer.GachaDraw draw = player.Gacha.Draws.Single();
			Assert.DoesNotContain(player.Footballers, f => f.footballer_id == draw.PcFootballerId && f.id == player.Gacha.Inbox.Single().id);
			Assert.Equal(draw.PcFootballerId, player.Gacha.Inbox.Single().footballer_id);
			Assert.Contains("labelMessage: チームの人数が上限のため記念品に送りました。", output);
			string inbox = output.Substring(output.LastIndexOf("== scene "));
			Assert.StartsWith("== scene Inbox", inbox);
			Assert.Contains(NameOf(run, draw.PcFootballerId), inbox);
		}

		// Payment rules: a BFB-point gacha never played costs its first-play price (init_price 150, not 300).
		[Fact]
		public void PremiumGachaFirstPlayTakesTheFirstPlayPrice()
		{
			var run = NewRun(p =>
			{
				p.User.money = 1000;
				p.User.max_footballer_cnt = 100;
			});
			string output = Play(run, "look\n" + Start(2) + ToResult);

			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Contains("labelPrice[2]: 初回150BFBpt", output);
			Assert.Equal(2, player.Gacha.Draws.Single().GachaGroupId);
			Assert.Equal(850, player.User.money);
			Assert.Equal(150, player.Gacha.Draws.Single().Price);
		}

		// Payment rules: too few BFB points for the price shows the shortfall, then offers the shop; yes opens the shop.
		[Fact]
		public void PremiumGachaWithTooFewBfbPointsOffersTheShop()
		{
			var run = NewRun(p =>
			{
				p.User.money = 100;
				p.Gacha.LastPlayed[2] = DateTime.Now;
			});
			string output = Play(run, Start(2) + "tap SystemDialog OnButtonClickOk\nwait 10\ntap SystemDialog OnButtonClickYes\nwait 60\nlook\n");

			Assert.Contains("labelMessage: BFBptが足りません。ショップで購入しますか？", output);
			Assert.Contains("labelMessage: BFBポイントを購入しますか？", output);
			Assert.Contains("== scene Shop", output);
			Assert.Empty(run.Server.State.Players.Single().Gacha.Draws);
			Assert.Equal(100, run.Server.State.Players.Single().User.money);
		}
	}
}
