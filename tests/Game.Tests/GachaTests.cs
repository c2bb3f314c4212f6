using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class GachaTests
	{
		/// <summary>
		/// Every run starts from the player's first start; Play puts this ahead of ToGacha and the
		/// test's own input.
		/// </summary>
		const string ToTop = PlayerRun.FirstStart;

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
			return PlayerRun.PastTutorials((run, player) => give(player));
		}

		string Play(PlayerRun run, string input)
		{
			// Order matters: the top scene must be reached before the menu tap in ToGacha, and
			// each test's input assumes the gacha list is already open.
			string output = run.Start(ToTop + ToGacha + input);
			log.WriteLine(output);
			return output;
		}

		// The menu's Gachapon item opens the gacha list through PurchaseRecoveryScene; the friend gacha shows its
		// price and the daily free draw; its banner opens the candidates (the 3D model made) and Start asks for the free draw.
		[Fact]
		public void FriendGachaShowsItsPriceAndTheDailyFreeDraw()
		{
			var run = NewRun(p => p.User.greeting_point = 500);
			string output = Play(run, "look\ntap GachaScene onClick_Category 1\nwait 10\nlook\ntap GachaScene onClick_GachaStart\nwait 10\n");

			// Carriage returns are stripped so the two-line match holds whatever line endings the
			// output uses.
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

		// From the result panel: closes the result dialog and draws again.
		const string Again = "tap SystemDialog OnButtonClickOk\ntap GachaScene onClick_GachaRestart\nwait 10\n" + ToResult;

		static string NameOf(PlayerRun run, int pcFootballerId)
		{
			var table = run.Server.Masters["pc_footballers"];
			return table.Get(table.Find("id", pcFootballerId.ToString()), "name");
		}

		// With today's free draw used, the friend gacha takes 200 friend points; the player drawn shows on the result
		// panel and joins the team.
		[Fact]
		public void FriendGachaTakesItsPriceAndThePlayerJoinsTheTeam()
		{
			var run = NewRun(p =>
			{
				p.User.greeting_point = 500;
				// Marks today's free draw as used, so the draw is charged: 500 - 200 = 300 friend
				// points left.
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

		// Payment rules: during a gacha sale (campaign_schedules CAMPAIGN_TYPE_GACHA_SALE for the group, 2022-03) the list shows
		// price_campaign and the draw takes it; the server reckons the same price and counts a use of the campaign.
		[Fact]
		public void FriendGachaDuringACampaignShowsAndTakesTheCampaignPrice()
		{
			// A fixed time inside the sale, used both for the server clock and for the last free
			// draw, so the free draw counts as used on the same day.
			DateTime now = new DateTime(2022, 3, 10, 12, 0, 0);
			var run = NewRun(p =>
			{
				p.User.greeting_point = 500;
				p.Gacha.LastPlayed[1] = now;
			});
			// Without this clock the campaign schedule would be checked against the real time and
			// the normal price would apply.
			run.Server.Clock = () => now;
			string output = Play(run, "look\n" + Start(1) + ToResult);

			GameServer.Player player = run.Server.State.Players.Single();
			GameServer.GachaDraw draw = player.Gacha.Draws.Single();
			Assert.Contains("labelPrice[0]: 100フレンドpt", output);
			Assert.Contains("mCandPriceComment: 1回100フレンドpt", output);
			Assert.Equal(1, draw.GachaGroupId);
			Assert.Equal(100, draw.Price);
			// 500 - 100 campaign price = 400.
			Assert.Equal(400, player.User.greeting_point);
			Assert.Equal(1, player.CampaignUses[2]);
			Assert.Contains("mPlayerNames[1]: " + NameOf(run, draw.PcFootballerId), output);
		}

		// The bronze gacha takes one bronze ticket; the player drawn joins the team.
		[Fact]
		public void TicketGachaTakesATicketAndThePlayerJoinsTheTeam()
		{
			// Two tickets so one is left after the draw: 2 - 1 = 1.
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

		// Payment rules: with the free draw used and fewer friend points than the price, Start shows the shortfall and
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
			// Inside this method the local log is the server's previous logger, not the test
			// output; it is captured before Log is replaced, so the new handler can still call it.
			Action<string> log = run.Server.Log;
			// Every server log line is recorded so the test can check which requests were sent.
			run.Server.Log = line => { sent.Enqueue(line); log(line); };
			string output = Play(run, Start(1) + "look\n");

			Assert.Contains("labelMessage: フレンドptが足りません。", output);
			// 150 is below the 200 price, so the client must stop before /play_gacha.
			Assert.DoesNotContain(sent, line => line.Contains("/play_gacha"));
			Assert.Equal(150, run.Server.State.Players.Single().User.greeting_point);
		}

		// The eleven gacha takes its price once and draws eleven players; the result shows them one after another: after the
		// first, "Next" (its button, onClick_GachaRestart) shows the second without a new request.
		[Fact]
		public void ElevenGachaDrawsElevenShownOneAfterAnother()
		{
			var run = NewRun(p =>
			{
				p.User.money = 5000;
				// Room for all eleven players, so none goes to the inbox.
				p.User.max_footballer_cnt = 100;
				// Marks the gacha as played today, so its normal price applies: 5000 - 3000 =
				// 2000.
				p.Gacha.LastPlayed[4] = DateTime.Now;
			});
			var sent = new System.Collections.Concurrent.ConcurrentQueue<string>();
			Action<string> log = run.Server.Log;
			run.Server.Log = line => { sent.Enqueue(line); log(line); };
			// Closes the result dialog and presses the "next player" button, then runs through the
			// result again.
			string next = "tap SystemDialog OnButtonClickOk\ntap Button_Start Tap\nwait 10\n" + ToResult;
			string output = Play(run, Start(4) + ToResult + next);

			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Equal(11, player.Gacha.Draws.Count);
			Assert.All(player.Gacha.Draws, d => Assert.Equal(4, d.GachaGroupId));
			Assert.Equal(2000, player.User.money);
			Assert.Single(sent, line => line.Contains("/play_gacha_eleven"));
			// Output before the first "1/11" marker holds the first player's result; output from
			// the marker on holds the second.
			string first = output.Substring(0, output.IndexOf("イレブンガチャ 1/11人目"));
			string second = output.Substring(output.IndexOf("イレブンガチャ 1/11人目"));
			Assert.Contains("mPlayerNames[1]: " + NameOf(run, player.Gacha.Draws[0].PcFootballerId), first);
			Assert.Contains("Button_Start: 次の選手を見る", first);
			Assert.Contains("mElevenComment: イレブンガチャ 2/11人目", second);
			Assert.Contains("mPlayerNames[1]: " + NameOf(run, player.Gacha.Draws[1].PcFootballerId), second);
			Assert.Contains("name: キック", output);
		}

		// With the team full, the player drawn goes to the inbox: the result says so, and the inbox lists them.
		[Fact]
		public void DrawWithTheTeamFullSendsThePlayerToTheInbox()
		{
			var run = NewRun(p =>
			{
				p.AddItem(2001, 1);
				// A limit equal to the current count leaves no room, so the drawn player must go
				// to the inbox.
				p.User.max_footballer_cnt = p.Footballers.Count;
			});
			string output = Play(run, Start(5) + ToResult + "tap SystemDialog OnButtonClickOk\ntap menuList TapItem 9\nwait 60\nlook\n");

			GameServer.Player player = run.Server.State.Players.Single();
			GameServer.GachaDraw draw = player.Gacha.Draws.Single();
			Assert.DoesNotContain(player.Footballers, f => f.footballer_id == draw.PcFootballerId && f.id == player.Gacha.Inbox.Single().id);
			Assert.Equal(draw.PcFootballerId, player.Gacha.Inbox.Single().footballer_id);
			Assert.Contains("labelMessage: チームの人数が上限のため記念品に送りました。", output);
			// The last scene shown must be the inbox opened from menu item 9.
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
				// No last-played entry for group 2, so the first-play price applies: 1000 - 150 =
				// 850.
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
				// The gacha counts as played, so the full price applies and 100 is short.
				p.Gacha.LastPlayed[2] = DateTime.Now;
			});
			string output = Play(run, Start(2) + "tap SystemDialog OnButtonClickOk\nwait 10\ntap SystemDialog OnButtonClickYes\nwait 60\nlook\n");

			Assert.Contains("labelMessage: BFBptが足りません。ショップで購入しますか？", output);
			Assert.Contains("labelMessage: BFBポイントを購入しますか？", output);
			Assert.Contains("== scene Shop", output);
			Assert.Empty(run.Server.State.Players.Single().Gacha.Draws);
			Assert.Equal(100, run.Server.State.Players.Single().User.money);
		}

		// The mixer's rarity window opens the mixer (2 players); the empty cost list opens the player list (inbox tab);
		// Start with one player picked warns of the count; with the second picked (the third masked), the confirm's yes gives both up
		// and the one player mixed joins the team and shows on the mixer's result.
		[Fact]
		public void MixerWithTheWrongCountWarnsAndWithTwoPlayersMixesThemIntoOne()
		{
			var run = NewRun(p =>
			{
				p.User.max_footballer_cnt = 100;
				foreach (int pcId in new[] { 101, 102, 103 })
				{
					// Ids 900101 to 900103, kept apart from the run's own players; the box count
					// is raised with each so the two stay in step.
					p.Gacha.Inbox.Add(new GameServer.OwnedFootballer { id = 900000 + pcId, user_id = 0, footballer_type = 1, footballer_id = pcId, level = 1 });
					p.User.user_box_cnt++;
				}
			});
			// Opens the cost list and ticks one player; run twice, this picks the two players
			// paid.
			string pick = "tap GachaScene onClick_MixerEmpty\nwait 10\ntap CheckBoxOn Tap\nwait 2\n";
			string output = Play(run, "tap SystemDialog OnButtonClickOk\ntap GachaScene onClick_Category 6\nwait 10\ntap GachaMixerRareWindow OnClick_Pos2\nwait 10\nlook\n"
				+ pick + "look\ntap GachaScene onClick_MixerChoiceSelected\nwait 10\ntap GachaScene onClick_StartMix\nwait 2\nlook\ntap SystemDialog OnButtonClickOk\nwait 2\n"
				+ pick + "look\ntap GachaScene onClick_MixerChoiceSelected\nwait 10\nlook\ntap GachaScene onClick_StartMix\nwait 2\ntap SystemDialog OnButtonClickYes\nwait 10\n" + ToResult);

			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Contains("labelMessage: 支払う選手を2人選んでください。", output);
			Assert.Contains("Desctiption: あと0人選んでください", output);
			// Of the three inbox players only one is left after two are mixed.
			Assert.Single(player.Gacha.Inbox, f => f.id > 900100 && f.id <= 900103);
			GameServer.GachaDraw draw = player.Gacha.Draws.Single();
			Assert.Equal(7, draw.GachaGroupId);
			Assert.Contains(player.Footballers, f => f.footballer_id == draw.PcFootballerId);
			Assert.Contains("mCandPriceComment: 2人の選手をミックスしました。", output);
			Assert.Contains("mPlayerNames[1]: " + NameOf(run, draw.PcFootballerId), output);
		}

		// The item slot takes a medal: the lever dragged down spins the slot, which stops on the row the server drew
		// (slot_id, here the slot's only row left to draw: 50 friend points); the machine's touch-to-exit button shows the item
		// won, which the server gave: back at the friend gacha the points won pay for a draw.
		[Fact]
		public void ItemSlotStopsOnTheServersRowAndItsFriendPointsPayAtTheFriendGacha()
		{
			var run = NewRun(p =>
			{
				p.AddItem(2101, 1);
				// Tops item 4001 up to exactly 150, whatever the tutorials already gave.
				p.AddItem(4001, 150 - (p.Items.TryGetValue(4001, out int had) ? had : 0));
				// 150 + 50 won = 200, exactly one friend draw, leaving 0.
				p.User.greeting_point = 150;
				p.Gacha.LastPlayed[1] = DateTime.Now;
			});
			var slots = run.Server.Masters["master_gacha_slots"];
			// Every row but those aimed at 4001 gets weight 0, so the server can only draw that
			// row.
			foreach (string[] row in slots.Rows.Where(r => slots.Get(r, "target_id") != "4001"))
			{
				row[Array.IndexOf(slots.Columns, "weight")] = "0";
			}
			string output = Play(run, "tap SystemDialog OnButtonClickOk\ntap GachaScene onClick_Category 10\nwait 10\ntap GachaScene OnClick_PlaySlot\nwait 10\n"
				+ "tap LeverButton Drag 0,-5\nwait 300\ntap TouchToExitButton(Clone) Tap\nwait 10\nlook\n"
				+ "tap SystemDialog OnButtonClickOk\ntap menuList TapItem 0\nwait 60\ntap TopScene OnButtonClickSocial\nwait 30\n" + ToGacha
				+ "tap GachaScene onClick_Category 1\nwait 10\ntap GachaScene onClick_GachaStart\nwait 10\n" + ToResult);

			GameServer.Player player = run.Server.State.Players.Single();
			Assert.False(player.Items.ContainsKey(2101));
			Assert.Contains("LabelConsumeMessage: 1回スロットメダル1枚", output);
			Assert.Contains("labelMessage: フレンドポイントを50個獲得しました。", output);
			Assert.Equal(1, player.Gacha.Draws.Single().GachaGroupId);
			Assert.Equal(0, player.User.greeting_point);
			Assert.Contains("mPlayerNames[1]: " + NameOf(run, player.Gacha.Draws.Single().PcFootballerId), output);
		}

		// With the medal spent elsewhere (the server has none left), the pull's SLOT_MEDAL_NOT_ENOUGH answer resets the
		// machine; the panel's callback then reports the failure, so the network error dialog shows the code and its OK returns
		// to the login, as the game does for an answer its callback does not take.
		[Fact]
		public void ItemSlotWithNoMedalLeftResetsTheMachineAndShowsTheError()
		{
			var run = NewRun(p => p.AddItem(2101, 1));
			var sent = new System.Collections.Concurrent.ConcurrentQueue<string>();
			Action<string> log = run.Server.Log;
			run.Server.Log = line =>
			{
				sent.Enqueue(line);
				log(line);
				// The medal is taken away on the server when the client asks for the play
				// histories, after the client has checked its own count and before the pull, so
				// the pull is refused.
				if (line.Contains("/get_gacha_play_histories"))
				{
					run.Server.State.Players.Single().AddItem(2101, -1);
				}
			};
			string output = Play(run, "tap SystemDialog OnButtonClickOk\ntap GachaScene onClick_Category 10\nwait 10\ntap GachaScene OnClick_PlaySlot\nwait 10\n"
				+ "tap LeverButton Drag 0,-5\nwait 300\nlook\ntap SystemDialog OnButtonClickOk\nwait 60\n");

			Assert.Single(sent, line => line.Contains("/play_slot_gacha"));
			// The server log line ends with the status the pull got.
			Assert.Contains(sent, line => line.Contains("/play_slot_gacha") && line.EndsWith("-> 450"));
			Assert.Contains("labelMessage: エラーが発生しました(450)", output);
			Assert.DoesNotContain("獲得しました。", output);
			// Only output after the error text counts, so the login scene must follow the error
			// dialog.
			Assert.Contains("== scene Login", output.Substring(output.IndexOf("エラーが発生しました(450)")));
		}

		// A miss (the slot's 0-count row) still spends the medal: with the last one spent, playing again shows the
		// shortfall and sends nothing, so no error from the server sends the user back to the login.
		[Fact]
		public void ItemSlotMissSpendsTheLastMedalSoPlayingAgainShowsTheShortfall()
		{
			var run = NewRun(p => p.AddItem(2101, 1));
			var slots = run.Server.Masters["master_gacha_slots"];
			// Only row 4 keeps a weight, so every pull lands on it.
			foreach (string[] row in slots.Rows.Where(r => slots.Get(r, "id") != "4"))
			{
				row[Array.IndexOf(slots.Columns, "weight")] = "0";
			}
			var sent = new System.Collections.Concurrent.ConcurrentQueue<string>();
			Action<string> log = run.Server.Log;
			run.Server.Log = line =>
			{
				sent.Enqueue(line);
				log(line);
			};
			string output = Play(run, "tap SystemDialog OnButtonClickOk\ntap GachaScene onClick_Category 10\nwait 10\ntap GachaScene OnClick_PlaySlot\nwait 10\n"
				+ "tap LeverButton Drag 0,-5\nwait 300\ntap TouchToExitButton(Clone) Tap\nwait 10\ntap GachaScene OnClick_PlaySlot\nwait 10\n"
				+ "tap LeverButton Drag 0,-5\nwait 300\nlook\ntap SystemDialog OnButtonClickOk\nwait 60\n");

			Assert.Contains("labelMessage: スロットメダルが足りません。", output);
			// The second lever pull must stop in the client; only the first pull reaches the
			// server.
			Assert.Single(sent, line => line.Contains("/play_slot_gacha"));
			// From the gacha scene on, no return to the login may appear.
			Assert.DoesNotContain("== scene Login", output.Substring(output.IndexOf("== scene Gachapon")));
		}

		// The draw history shows the newest draws first, a page at a time: the advance button turns to the next page,
		// the back button returns; neither goes past the first or the last page.
		[Fact]
		public void DrawHistoryShowsTheDrawsPageByPage()
		{
			var run = NewRun(p =>
			{
				for (int i = 1; i <= 35; i++)
				{
					// Draw i is made i hours later, so draws 35 down to 6 (player 105) fill the
					// first page of 30 and draws 5 down to 1 (player 101) the second page of 5.
					p.Gacha.Draws.Add(new GameServer.GachaDraw { Id = i, PcFootballerId = i <= 5 ? 101 : 105, CreatedAt = new DateTime(2026, 1, 1, 12, 0, 0).AddHours(i),
						Price = 200, PaymentType = 3, GachaGroupId = 1, RarityId = 1 });
				}
			});
			var sent = new System.Collections.Concurrent.ConcurrentQueue<string>();
			Action<string> log = run.Server.Log;
			run.Server.Log = line => { sent.Enqueue(line); log(line); };
			string output = Play(run, "tap SystemDialog OnButtonClickOk\ntap GachaScene ClickHistoryButton\nwait 10\nlook\ntap GachaScene ClickBackButton\nwait 10\n"
				+ "tap GachaScene ClickAdvanceButton\nwait 10\nlook\ntap GachaScene ClickAdvanceButton\nwait 10\ntap GachaScene ClickBackButton\nwait 10\nlook\n");

			// Each look prints the gacha scene once; the last three looks are page 1, page 2 and
			// page 1 again.
			string[] looks = output.Split("scene: Gachapon").Skip(1).ToArray();
			Assert.Contains("labelPage: 1/2 ページ", looks[looks.Length - 3]);
			Assert.Contains("labelNumber: 30件表示", looks[looks.Length - 3]);
			Assert.Contains("nameLabel: " + NameOf(run, 105), looks[looks.Length - 3]);
			Assert.DoesNotContain("nameLabel: " + NameOf(run, 101), looks[looks.Length - 3]);
			Assert.Contains("labelPage: 2/2 ページ", looks[looks.Length - 2]);
			Assert.Contains("labelNumber: 5件表示", looks[looks.Length - 2]);
			Assert.DoesNotContain("nameLabel: " + NameOf(run, 105), looks[looks.Length - 2]);
			Assert.Contains("nameLabel: " + NameOf(run, 101), looks[looks.Length - 2]);
			Assert.Contains("labelPage: 1/2 ページ", looks[looks.Length - 1]);
			// Only three history requests: Back on the first page and Advance on the last send
			// nothing. The seven characters hold a one-digit page.
			Assert.Equal(new[] { "&page=1", "&page=2", "&page=1" }, sent.Where(l => l.Contains("/get_gacha_footballer_histories"))
				.Select(l => l.Substring(l.IndexOf("&page="), 7)));
		}

		// A gacha with a bonus period shows its bonus window on the candidates; its info button lists the bonus steps
		// (master_gacha_award_item_groups), and the bonus button shows the step's description. Three draws later the count is 3
		// and the third draw's result says the bonus was given.
		[Fact]
		public void BonusListShowsTheStepsAndTheirDescriptions()
		{
			var run = NewRun(p => p.User.greeting_point = 500);
			// The first tap closes the first-visit guidance; the award info window shown with it
			// is closed before the category opens.
			string output = Play(run, "tap SystemDialog OnButtonClickOk\ntap awardInfoWindow OnClickCloseButton\ntap GachaScene onClick_Category 1\nwait 10\nlook\ntap AwardWindow Click_ButtonInfo\nwait 10\nlook\n"
				+ "tap awardInfoWindow OnClickCloseButton\nwait 10\ntap AwardWindow Click_ButtonAward2\nwait 10\nlook\n"
				+ "tap SystemDialog OnButtonClickOk\ntap GachaScene onClick_GachaStart\nwait 10\ntap SystemDialog OnButtonClickOk\nwait 10\n" + ToResult + Again + Again
				+ "tap SystemDialog OnButtonClickOk\nwait 10\nlook\ntap AwardWindow Click_ButtonInfo\nwait 10\nlook\n");

			string[] looks = output.Split("scene: Gachapon").Skip(1).ToArray();
			Assert.DoesNotContain("Exception", output);
			Assert.Contains("labelDescription: 次のボーナスまであと1回", looks[0]);
			Assert.Contains("labelAwardCounts[1]: x1", looks[0]);
			Assert.Contains("labelGachaName: フレンドガチャ", looks[1]);
			Assert.Contains("labelPlayCount: 現在0回", looks[1]);
			Assert.Contains("labelPlayCnt3: 3回", looks[1]);
			Assert.Contains("labelAwardCounts3[1]: ×1", looks[1]);
			Assert.Contains("labelPlayCnt3: 6回", looks[1]);
			Assert.Contains("labelAwardCounts3[1]: ×2", looks[1]);
			Assert.Contains("labelMessage: 3回目までにブロンズチケットがもらえます", looks[2]);

			// Three draws: the third gives the first step's bronze ticket to the inbox; the count is 3, the next step the second.
			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Equal(3, player.Gacha.Draws.Count);
			// Takes the first text line of each system dialog and keeps only those ending ました。 or
			// ください。, which here are the three draw results.
			string[] results = output.Split("== dialog SystemDialog").Select(d => d.Split('\n')[1].Trim()).Where(l => l.EndsWith("ました。")
				|| l.EndsWith("ください。")).ToArray();
			Assert.Equal(3, results.Length);
			// The bonus is given only on the third draw.
			Assert.DoesNotContain(results.Take(2), l => l.Contains("ボーナス"));
			Assert.EndsWith("ました。ボーナスを獲得しました。記念品を確認してください。", results[2]);
			GameServer.BoxEntry bonus = player.Box.Entries.Single(e => e.TargetType == 1 && e.ReasonId == 5);
			// The first step's bonus: one of item 2001.
			Assert.Equal((2001, 1), (bonus.TargetId, bonus.Cnt));
			Assert.Contains("labelPlayCount: 現在3回", looks[looks.Length - 1]);
			Assert.Contains("labelAwardCounts[1]: x2", looks[looks.Length - 1]);
		}
	}
}
