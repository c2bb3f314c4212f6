using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class ShopTests
	{
		const string ToTop = PlayerRun.FirstStart;

		readonly ITestOutputHelper log;

		public ShopTests(ITestOutputHelper log)
		{
			this.log = log;
		}

		/// <summary>A player run whose new user gets what the test gives it as the server makes it (before the game reads it).</summary>
		PlayerRun NewRun(Action<GameServer.Player> give)
		{
			var run = new PlayerRun();
			run.Server.Log = line =>
			{
				if (line.Contains("/create_dummy_user?"))
				{
					// Single assumes each run makes exactly one user. There is no guard here, so
					// give runs again for every create_dummy_user line.
					give(run.Server.State.Players.Single());
				}
			};
			return run;
		}

		string Play(PlayerRun run, string input)
		{
			string output = run.Start(ToTop + input);
			log.WriteLine(output);
			return output;
		}

		// The status bar's shop button, the item tab, a drink bought with club money: the money goes down and the stack up.
		[Fact]
		public void BuyingAnItemWithClubMoneyTakesTheMoneyAndStacksTheItem()
		{
			// Two drinks at 100 each: 1000 - 200 = 800.
			var run = NewRun(p => p.User.game_point = 1000);
			string output = Play(run, "tap GameStatusBar OnButtonClickMoneyAdd\ntap ShopScene OnClickItemTab\ntap m_ItemCoverFlowList OnItemTap 1\n"
				+ "tap m_NumSelect OnClickNext\ntap ShopScene OnClickBuy\ntap ShopScene OnClickBuyOk\nlook\n");

			Assert.Contains("== scene Shop", output);
			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Equal(800, player.User.game_point);
			Assert.Equal(2, player.Items[5002]);
			Assert.Contains("購入しました", output);
		}

		// A stack that would pass MAX_ITEM_STACK: the shop says C_SHOP_TEXT_OVER_LIMIT and sends nothing.
		[Fact]
		public void BuyingPastTheStackLimitWarnsAndSendsNothing()
		{
			// 999 is already the stack limit, so buying one more would pass it.
			var run = NewRun(p => { p.User.game_point = 1000; p.AddItem(5002, 999); });
			var sent = new System.Collections.Concurrent.ConcurrentQueue<string>();
			// The earlier handler is called first so the gift is still applied; after that, the
			// line is recorded.
			Action<string> seed = run.Server.Log;
			run.Server.Log = line => { seed(line); sent.Enqueue(line); };
			string output = Play(run, "tap GameStatusBar OnButtonClickMoneyAdd\ntap ShopScene OnClickItemTab\ntap m_ItemCoverFlowList OnItemTap 1\n"
				+ "tap ShopScene OnClickBuy\ntap ShopScene OnClickBuyOk\n");

			Assert.Contains("所持数の上限(999)を超えるため購入できません。", output);
			Assert.DoesNotContain(sent, line => line.Contains("purchase_shop_item"));
			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Equal(1000, player.User.game_point);
			Assert.Equal(999, player.Items[5002]);
		}

		// BFB points from the store: the store answers unpaid, nothing is granted and the shop's result says so.
		[Fact]
		public void BuyingBfbPointsUnpaidGrantsNothingAndSaysSo()
		{
			// Nothing is given, so money starts at 0 and must stay there.
			var run = NewRun(p => { });
			string output = Play(run, "tap GameStatusBar OnButtonClickMoneyAdd\ntap m_BFBPointCoverFlowList OnItemTap 0\n"
				+ "tap ShopScene OnClickBuy\ntap ShopScene OnClickBuyOk\nlook\n");

			Assert.Contains("購入できませんでした。", output);
			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Equal(0, player.User.money);
			Assert.Contains("m_labelResult: 購入できませんでした。", output);
		}

		// The shop's "use item" opens the inventory on the drink just bought; using it fills the match points. Back in the
		// shop, a training drink bought the same way is sold from the inventory for its price in club money.
		[Fact]
		public void InventoryUsesAnItemAndSellsAnother()
		{
			// match_point 1 leaves room for the drink to refill. The one training drink owned ends
			// at 1 after one is bought and one sold.
			var run = NewRun(p => { p.User.game_point = 1000; p.User.match_point = 1; p.AddItem(5001, 1); });
			string output = Play(run, "tap GameStatusBar OnButtonClickMoneyAdd\ntap ShopScene OnClickItemTab\ntap m_ItemCoverFlowList OnItemTap 1\n"
				+ "tap ShopScene OnClickBuy\ntap ShopScene OnClickBuyOk\ntap ShopScene OnClickUseItem\nlook\n"
				+ "tap mItemTabPanelChildItemDetail onCLickOk\ntap SystemDialog OnButtonClickOk\nlook\n"
				+ "tap mItemTabPanelChildItemResult onCLickExit\ntap ShopScene OnClickItemTab\ntap m_ItemCoverFlowList OnItemTap 0\n"
				+ "tap ShopScene OnClickBuy\ntap ShopScene OnClickBuyOk\ntap ShopScene OnClickUseItem\n"
				+ "tap mItemTabPanelChildItemDetail onCLickSale\ntap mItemTabPanelChildItemSaleConfirm onCLickSaleOK\ntap SystemDialog OnButtonClickOk\nlook\n");

			Assert.Contains("== scene Inventory", output);
			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Equal(player.User.max_match_point, player.User.match_point);
			Assert.False(player.Items.ContainsKey(5002));
			Assert.Equal(1, player.Items[5001]);
			// Two purchases at 100 each and one sale at 50: 1000 - 200 + 50 = 850, the amount the
			// label shows.
			Assert.Equal(1000 - 100 - 100 + 50, player.User.game_point);
			Assert.Contains("mClubMoney: クラブマネー：850", output);
			Assert.Contains("試合ドリンクを使いました。", output);
			Assert.Contains("練習ドリンクを売却しました。", output);
		}

		/// <summary>A user past the tutorials (the menu bar without the challenge missions), given what the test adds.</summary>
		PlayerRun PastTutorials(Action<GameServer.Player> give)
		{
			// tutorial -1 and tutorial2.progress 2 give the menu bar without the challenge
			// missions.
			return NewRun(p => { p.User.tutorial = -1; p.User.tutorial2.progress = 2; give(p); });
		}

		/// <summary>Collects the commands the game sends (the server's log lines) while the run goes on.</summary>
		static System.Collections.Concurrent.ConcurrentQueue<string> Sent(PlayerRun run)
		{
			var sent = new System.Collections.Concurrent.ConcurrentQueue<string>();
			// The previous handler still runs first, so NewRun's gift lands before the line is
			// queued.
			Action<string> seed = run.Server.Log;
			run.Server.Log = line => { seed(line); sent.Enqueue(line); };
			return sent;
		}

		const string ToInventory = "tap menuList TapItem 8\nwait 30\n";
		/// <summary>
		/// The first dialog is closed before the league's locker room is reached; the look records
		/// it.
		/// </summary>
		const string ToLockerRoom = "wait 10\ntap menuList TapItem 1\nwait 30\ntap SystemDialog OnButtonClickOk\nwait 5\ntap LeagueManager GoToLockerRoom\nwait 30\nlook\n";

		// A move from the menu bar passes through the purchase recovery scene; with no purchase left unfinished it finds
		// nothing, sends nothing about payments and goes on to the scene chosen.
		[Fact]
		public void MenuMovePassesThroughPurchaseRecoveryAndGoesOn()
		{
			var run = PastTutorials(p => { });
			var sent = Sent(run);
			string output = Play(run, "tap menuList TapItem 3\nwait 30\nlook\n");

			int recovery = output.IndexOf("== scene PurchaseRecoveryScene", StringComparison.Ordinal);
			// The check is > 0 rather than >= 0 because the top scene always comes first.
			Assert.True(recovery > 0);
			Assert.Contains("== scene Team", output.Substring(recovery));
			Assert.Contains("scene: Team", output);
			Assert.DoesNotContain(sent, line => line.Contains("purchase_money") || line.Contains("iap_save_failure_transaction"));
			Assert.Equal(0, run.Server.State.Players.Single().User.money);
		}

		// The inventory's avatar tab lists the goalkeeper kit; the shirt chosen is worn (save_user_uniform). The emblem
		// tab's second emblem is chosen and becomes the club's emblem.
		[Fact]
		public void InventoryEquipsAGoalkeeperShirtAndAnEmblem()
		{
			// The keeper starts out wearing 1111 and also owns 1101; 3002 is the emblem given.
			var run = PastTutorials(p => { p.AddItem(1101, 1); p.AddItem(1111, 1); p.AddItem(3002, 1); p.User.keeper_uniform_items.shirt_item_id = 1111; });
			var sent = Sent(run);
			string output = Play(run, ToInventory + "tap ItemScene onSelectedTabAvatar\ntap AvatarCoverFlow OnItemTap 0\ntap mItemTabPanelAvatar onSelectedItem\nlook\n"
				+ "tap mItemTabPanelChildAvatarDetail onCLickOk\nwait 10\n"
				+ "tap ItemScene onSelectedTabEmblem\ntap EmblemCoverFlow OnItemTap 1\ntap mItemTabPanelEmblem onSelectedItem\nlook\n"
				+ "tap mItemTabPanelChildEmblemDetail onCLickOk\nwait 10\nlook\n");

			Assert.Contains("== scene Inventory", output);
			Assert.Contains("mItemName: キーパーシャツ", output);
			Assert.Contains("mItemName: スターエンブレム", output);
			// One save is for the shirt and one for the emblem.
			Assert.Equal(2, sent.Count(line => line.Contains("/save_user_uniform?")));
			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Equal(1101, player.User.keeper_uniform_items.shirt_item_id);
			Assert.Equal(2, player.User.emblem_id);
		}

		// No match points left and no drink: the prompt offers the shop; yes opens it (with a drink owned: MatchTests).
		[Fact]
		public void OutOfMatchPointsWithoutADrinkTheShopIsOffered()
		{
			var run = PastTutorials(p => p.User.match_point = 0);
			var sent = Sent(run);
			string output = Play(run, ToLockerRoom + "tap SystemDialog OnButtonClickYes\nwait 60\nlook\n");

			int prompt = output.IndexOf("labelMessage: 試合ポイントが足りません。ショップで試合ドリンクを購入しますか？", StringComparison.Ordinal);
			Assert.True(prompt > 0);
			Assert.Contains("== scene Shop", output.Substring(prompt));
			Assert.DoesNotContain(sent, line => line.Contains("/use_item?"));
			Assert.Equal(0, run.Server.State.Players.Single().User.match_point);
		}

		// The inventory's level-up ball: a player at the top level gets the warning (the list hides that row's select
		// button, so the row's select is sent to the panel itself), the next player goes up a level; a coach is tried first
		// (the dry run's forecast), then used; a reset ball gives a player's points back.
		[Fact]
		public void PlayerItemsLevelUpCoachAndResetThenTheTopLevelWarns()
		{
			// Footballers[9] is ヒロト, who has 3 kick points to give back. Footballers[10] is at
			// level 20 and must stay there.
			var run = PastTutorials(p =>
			{
				p.AddItem(6001, 1); p.AddItem(6002, 1); p.AddItem(6003, 1);
				p.Footballers[9].kick = 3;
				p.Footballers[10].level = 20; p.Footballers[10].experience = 19000;
			});
			var sent = Sent(run);
			// After each ball is used up, the next one moves into cover-flow slot 0.
			const string Use = "tap ItemCoverFlow OnItemTap 0\ntap mItemTabPanelItem onSelectedItem\ntap mItemTabPanelChildItemDetail onCLickOk\n";
			string output = Play(run, ToInventory + "tap ItemScene onSelectedTabItem\n" + Use
				+ "tap SelectPlayerPanel ClickSelectButton\ntap SystemDialog OnButtonClickOk\n"
				+ "tap buttonSelect Tap\ntap SystemDialog OnButtonClickYes\ntap SystemDialog OnButtonClickOk\ntap mItemTabPanelChildItemResult onCLickExit\n"
				+ Use + "tap buttonSelect Tap\ntap SystemDialog OnButtonClickYes\ntap SystemDialog OnButtonClickOk\ntap mItemTabPanelChildItemResult onCLickExit\n"
				+ Use + "tap buttonSelect Tap\ntap SystemDialog OnButtonClickYes\ntap SystemDialog OnButtonClickOk\n");

			Assert.Contains("labelMessage: この選手はレベルが最大です。", output);
			Assert.Contains("labelMessage: ヒロトのレベルが2になりました。", output);
			Assert.Contains("labelMessage: Lv.2→Lv.4(最大Lv.20) 経験値0%になります。使いますか？", output);
			Assert.Contains("labelMessage: ヒロトのレベルが4になりました。", output);
			Assert.Contains("labelMessage: ヒロトのステータスを戻しました。", output);
			Assert.Equal(2, sent.Count(line => line.Contains("/use_item_footballer_experience_up?")));
			GameServer.Player player = run.Server.State.Players.Single();
			GameServer.OwnedFootballer hiroto = player.Footballers[9];
			// Of the 15 bonus points, 3 are the kick points the reset returned.
			Assert.Equal((4, 0, 2 + 4 + 6 + 3), (hiroto.level, hiroto.kick, hiroto.bonus_point));
			Assert.Equal(20, player.Footballers[10].level);
			Assert.Empty(player.Items.Keys);	// the new club's first login bonus waits in the inbox
		}

		// A keeper's skill ball given to the keeper (the slot chosen on the ball's panel), another player's ball skill erased,
		// the keeper's extracted back into its ball.
		[Fact]
		public void SkillBallGivenErasedAndExtracted()
		{
			var run = PastTutorials(p =>
			{
				p.AddItem(90002, 1); p.AddItem(6004, 1); p.AddItem(6005, 1);
				p.Footballers[5].skill_id1 = 51; p.Footballers[5].skill_slot_number = 1;
			});
			var sent = Sent(run);
			// Twice is the panel's setup button, tapped once or twice depending on what the step
			// needs.
			const string Use = "tap ItemCoverFlow OnItemTap 0\ntap mItemTabPanelItem onSelectedItem\ntap mItemTabPanelChildItemDetail onCLickOk\ntap buttonSelect Tap\n";
			const string Twice = "tap ItemTabPanelChildItemSkillBall OnClickStatusSetupButton\n";
			string output = Play(run, ToInventory + "tap ItemScene onSelectedTabItem\n" + Use
				+ Twice + "tap ItemTabPanelChildItemSkillBallUse OnClickSetSkill\nlook\n"
				+ Twice + "tap SystemDialog OnButtonClickOk\ntap mItemTabPanelChildItemResult onCLickExit\n"
				+ Use + Twice + Twice + "tap SystemDialog OnButtonClickOk\ntap mItemTabPanelChildItemResult onCLickExit\n"
				+ Use + Twice + "look\n" + Twice + "tap SystemDialog OnButtonClickOk\n");

			Assert.Contains("skill1: スーパーセーブ", output);
			Assert.Contains("labelMessage: スキルボール(スーパーセーブ)を使いました。", output);
			Assert.Contains("labelMessage: スキルイレイサーを使いました。", output);
			Assert.Contains("m_checkLabel: スキルボールのスキルを取り出しますか？", output);
			Assert.Contains("labelMessage: スキルスポイトを使いました。スキルボールを取り出しました。", output);
			foreach (string command in new[] { "/use_item_footballer_give_skill?", "/use_item_footballer_del_skill?", "/extract_skill_ball?" })
			{
				Assert.Single(sent, line => line.Contains(command));
			}
			GameServer.Player player = run.Server.State.Players.Single();
			// Both the keeper, who had the ball's skill extracted, and player 5, who had skill 51
			// erased, end with no skill and no slot.
			Assert.All(new[] { player.Footballers[0], player.Footballers[5] }, f => Assert.Equal((0, 0), (f.skill_id1, f.skill_slot_number)));
			Assert.Equal(new[] { 90002 }, player.Items.Keys);	// the ball only: the new club's first login bonus waits in the inbox
			Assert.Equal(1, player.Items[90002]);
		}

		// The realtime lobby's exchange: the RT coin tab's rates and the coins held; too few coins for one warns; the
		// level-up ball (once only) is exchanged for 30 coins and goes to the inbox; the skill-ball tab; the history, page by page.
		[Fact]
		public void ExchangeGivesThePrizeToTheInboxAndKeepsTheHistory()
		{
			var run = PastTutorials(p =>
			{
				p.AddItem(4004, 45); p.AddItem(90001, 1);
				// One full page of history entries; together with the exchange made here, one
				// record spills onto page 2.
				for (int i = 0; i < GameServer.Commands.Exchange.CountPerPage; i++)
				{
					GameServer.Commands.Exchange.HistoriesOf(p).Add(new GameServer.ExchangeHistoryEntry
					{
						ExchangeRateId = 1, RequiredItemType = 2, RequiredItemId = 4004, RequiredItemQty = 10, PrizeType = 1, PrizeId = 5002,
						PrizeName = "試合ドリンク", PrizeQty = 1, CreatedAt = new DateTime(2026, 1, 1, 12, 0, 0),
					});
				}
			});
			var sent = Sent(run);
			string output = Play(run, "tap menuList TapItem 14\nwait 200\ntap RtmPanelTop OnClickExchange\nwait 30\nlook\n"
				+ "tap ExPanel1ListGenerator TapItem 2\ntap SystemDialog OnButtonClickOk\n"
				+ "tap ExPanel1ListGenerator TapItem 1\ntap SystemDialog OnButtonClickYes\ntap SystemDialog OnButtonClickOk\nlook\n"
				+ "tap ExchangeScene OnClickTab2\nlook\ntap ExchangeScene OnClickTab5\nlook\ntap listPageControl OnClickPageUp\nlook\n");

			int exchanged = output.IndexOf("labelMessage: 交換しました。受取箱に届いています。", StringComparison.Ordinal);
			Assert.True(exchanged > 0);
			string before = output.Substring(0, exchanged), after = output.Substring(exchanged);
			Assert.Contains("labelPossessionItemCount: 45", before);
			Assert.Contains("labelRestCount: あと1回", before);
			Assert.Contains("labelMessage: RTコインが足りません。", before);
			Assert.Contains("labelMessage: RTコイン30枚でレベルアップボールと交換しますか？", before);
			// 45 - 30 = 15 coins after the level-up ball.
			Assert.Contains("labelPossessionItemCount: 15", after);
			Assert.Contains("labelRestCount: あと0回", after);
			Assert.Contains("labelItemName: スキルイレイサー", after);
			Assert.Contains("labelNumberOfRecords: 10件", after);
			Assert.Contains("labelNumberOfPages: 1/2ページ", after);
			Assert.Contains("labelNumberOfRecords: 1件", after);
			Assert.Contains("labelNumberOfPages: 2/2ページ", after);
			Assert.Single(sent, line => line.Contains("/exchange_item?"));
			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Equal(15, player.Items[4004]);
			Assert.Equal(6001, player.Box.Entries.Last().TargetId);	// below it the new club's first login bonus
			Assert.Equal(3, player.User.user_box_cnt);
		}

		// The rules, through the game.

		// Too little club money for the drink: the shop says so and sends nothing.
		[Fact]
		public void BuyingWithTooLittleClubMoneyWarnsAndSendsNothing()
		{
			// 50 is less than the drink's price of 100.
			var run = NewRun(p => p.User.game_point = 50);
			var sent = Sent(run);
			string output = Play(run, "tap GameStatusBar OnButtonClickMoneyAdd\ntap ShopScene OnClickItemTab\ntap m_ItemCoverFlowList OnItemTap 1\n"
				+ "tap ShopScene OnClickBuy\ntap ShopScene OnClickBuyOk\nlook\n");

			Assert.Contains("labelMessage: クラブマネーが足りません。", output);
			Assert.DoesNotContain(sent, line => line.Contains("purchase_shop_item"));
			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Equal(50, player.User.game_point);
			Assert.False(player.Items.ContainsKey(5002));
		}

		// The only copy of the shirt the keeper wears offers no sale; once another shirt is worn, it sells for its price.
		[Fact]
		public void TheWornAvatarCannotBeSoldUntilAnotherIsWorn()
		{
			var run = PastTutorials(p => { p.User.game_point = 1000; p.AddItem(1101, 1); p.AddItem(1111, 1); p.User.keeper_uniform_items.shirt_item_id = 1111; });
			var sent = Sent(run);
			string output = Play(run, ToInventory + "tap ItemScene onSelectedTabAvatar\ntap AvatarCoverFlow OnItemTap 1\ntap mItemTabPanelAvatar onSelectedItem\nlook\n"
				+ "tap mButtonOkCancelSale Show\ntap mItemTabPanelChildAvatarDetail onCLickCancel\n"
				+ "tap AvatarCoverFlow OnItemTap 0\ntap mItemTabPanelAvatar onSelectedItem\ntap mItemTabPanelChildAvatarDetail onCLickOk\nwait 10\n"
				+ "tap AvatarCoverFlow OnItemTap 1\ntap mItemTabPanelAvatar onSelectedItem\nwait 2\n"
				+ "tap mItemTabPanelChildAvatarDetail onCLickSale\ntap mItemTabPanelChildAvatarSaleConfirm onCLickSaleOK\nwait 10\nlook\n");

			Assert.Contains("mItemName: キーパーアウェイシャツ", output);
			// The runner reports the tap on a hidden button, which shows the sale button is not
			// shown for the worn shirt.
			Assert.Contains("no active object mButtonOkCancelSale", output);
			Assert.Contains("キーパーアウェイシャツを売却しました。", output);
			Assert.Single(sent, line => line.Contains("/sell_item?"));
			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Equal(1101, player.User.keeper_uniform_items.shirt_item_id);
			Assert.False(player.Items.ContainsKey(1111));
			// The sold shirt fetches 20: 1000 + 20 = 1020.
			Assert.Equal(1020, player.User.game_point);
		}

		// A sale stops at the club money limit (MAX_GAME_POINT); a drink used with the points already full is refused and kept.
		[Fact]
		public void SalesStopAtTheMoneyLimitAndAFullMeterRefusesTheDrink()
		{
			// Selling a training drink would bring 99999990 to 100000040, so the amount stops at
			// the cap of 99999999. Once the sold drink is gone, cover-flow slot 0 holds the other
			// drink.
			var run = PastTutorials(p => { p.User.game_point = 99999990; p.AddItem(5001, 1); p.AddItem(5002, 1); });
			string output = Play(run, ToInventory + "tap ItemScene onSelectedTabItem\ntap ItemCoverFlow OnItemTap 0\ntap mItemTabPanelItem onSelectedItem\n"
				+ "tap mItemTabPanelChildItemDetail onCLickSale\ntap mItemTabPanelChildItemSaleConfirm onCLickSaleOK\nwait 10\nlook\ntap SystemDialog OnButtonClickOk\n"
				+ "tap mItemTabPanelChildItemSaleResult onCLickSaleExit\ntap ItemCoverFlow OnItemTap 0\ntap mItemTabPanelItem onSelectedItem\nlook\n"
				+ "tap mItemTabPanelChildItemDetail onCLickOk\nwait 10\nlook\n");

			Assert.Contains("練習ドリンクを売却しました。", output);
			Assert.Contains("mItemPrices[1]: 売却後のクラブマネー：99999999", output);
			// Using a drink when match points are already full returns error 93, and the drink is
			// kept.
			Assert.Contains("エラーが発生しました(93)", output);
			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Equal(1, player.Items[5002]);
			Assert.Equal(player.User.max_match_point, player.User.match_point);
			Assert.False(player.Items.ContainsKey(5001));
			Assert.Equal(99999999, player.User.game_point);
		}
	}
}
