using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class ShopTests
	{
		const string ToTop = "tap LoginScene OnButtonClickStart\ntap Login_UserPolicyWindow OnButtonClickYes\n";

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

		// Job 1: the status bar's shop button, the item tab, a drink bought with club money: the money goes down and the stack up.
		[Fact]
		public void BuyingAnItemWithClubMoneyTakesTheMoneyAndStacksTheItem()
		{
			var run = NewRun(p => p.User.game_point = 1000);
			string output = Play(run, "tap GameStatusBar OnButtonClickMoneyAdd\ntap ShopScene OnClickItemTab\ntap m_ItemCoverFlowList OnItemTap 1\n"
				+ "tap m_NumSelect OnClickNext\ntap ShopScene OnClickBuy\ntap ShopScene OnClickBuyOk\nlook\n");

			Assert.Contains("== scene Shop", output);
			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Equal(800, player.User.game_point);
			Assert.Equal(2, player.Items[5002]);
			Assert.Contains("購入しました", output);
		}

		// Job 1: a stack that would pass MAX_ITEM_STACK: the shop says C_SHOP_TEXT_OVER_LIMIT and sends nothing.
		[Fact]
		public void BuyingPastTheStackLimitWarnsAndSendsNothing()
		{
			var run = NewRun(p => { p.User.game_point = 1000; p.AddItem(5002, 999); });
			var sent = new System.Collections.Concurrent.ConcurrentQueue<string>();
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

		// Job 2: BFB points from the store: the store answers unpaid, nothing is granted and the shop's result says so.
		[Fact]
		public void BuyingBfbPointsUnpaidGrantsNothingAndSaysSo()
		{
			var run = NewRun(p => { });
			string output = Play(run, "tap GameStatusBar OnButtonClickMoneyAdd\ntap m_BFBPointCoverFlowList OnItemTap 0\n"
				+ "tap ShopScene OnClickBuy\ntap ShopScene OnClickBuyOk\nlook\n");

			Assert.Contains("購入できませんでした。", output);
			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Equal(0, player.User.money);
			Assert.Contains("m_labelResult: 購入できませんでした。", output);
		}

		// Job 3: the shop's "use item" opens the inventory on the drink just bought; using it fills the match points. Back in the
		// shop, a training drink bought the same way is sold from the inventory for its price in club money.
		[Fact]
		public void InventoryUsesAnItemAndSellsAnother()
		{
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
			Assert.Equal(1000 - 100 - 100 + 50, player.User.game_point);
			Assert.Contains("mClubMoney: クラブマネー：850", output);
			Assert.Contains("試合ドリンクを使いました。", output);
			Assert.Contains("練習ドリンクを売却しました。", output);
		}

		// The rules the shop and the item box rest on, asked of the server directly.

		static (GameServer.Server server, string session, GameServer.Player player) User(PlayerRun run)
		{
			GameServer.Player player = run.Server.State.Add(Guid.NewGuid().ToString("N"));
			return (run.Server, run.Server.State.StartSession(player), player);
		}

		static int Code(System.Text.Json.Nodes.JsonObject reply)
		{
			return (int)reply["result_code"];
		}

		[Fact]
		public void PurchaseKeepsTheStackLimitAndTheMoneyTheUserHas()
		{
			var (server, session, player) = User(new PlayerRun());
			player.User.game_point = 150;
			var body = new System.Text.Json.Nodes.JsonObject { ["shop_item_id"] = 2, ["count"] = 2, ["payment_method"] = 2 };

			Assert.Equal(44, Code(server.Call("purchase_shop_item", body.DeepClone().AsObject(), session)));   // NOT_ENOUGH_GAME_POINT
			player.User.game_point = 1000;
			player.AddItem(5002, 998);
			Assert.Equal(5, Code(server.Call("purchase_shop_item", body.DeepClone().AsObject(), session)));    // past MAX_ITEM_STACK (999)
			body["count"] = 1;
			Assert.Equal(42, Code(server.Call("purchase_shop_item", new System.Text.Json.Nodes.JsonObject { ["shop_item_id"] = 2, ["count"] = 1, ["payment_method"] = 1 }, session)));
			var reply = server.Call("purchase_shop_item", body, session);
			Assert.Equal(0, Code(reply));
			Assert.Equal(900, (long)reply["game_point"]);
			Assert.Equal(999, player.Items[5002]);
		}

		[Fact]
		public void TheAvatarTheUserWearsCannotBeSoldAndSalesStopAtTheMoneyLimit()
		{
			var (server, session, player) = User(new PlayerRun());
			player.AddItem(1011, 1);
			player.User.field_uniform_items.shirt_item_id = 1011;
			var sell = new System.Text.Json.Nodes.JsonObject { ["item_type"] = 1, ["item_id"] = 1011 };

			Assert.Equal(95, Code(server.Call("sell_item", sell.DeepClone().AsObject(), session)));          // ITEM_CANNOT_SELL_STATE
			player.AddItem(1011, 1);
			Assert.Equal(0, Code(server.Call("sell_item", sell.DeepClone().AsObject(), session)));
			Assert.Equal(1, player.Items[1011]);
			Assert.Equal(20, player.User.game_point);

			Assert.Equal(94, Code(server.Call("sell_item", new System.Text.Json.Nodes.JsonObject { ["item_type"] = 1, ["item_id"] = 1001 }, session)));  // can_sell 0
			player.AddItem(5001, 1);
			player.User.game_point = 99999990;
			Assert.Equal(0, Code(server.Call("sell_item", new System.Text.Json.Nodes.JsonObject { ["item_type"] = 1, ["item_id"] = 5001 }, session)));
			Assert.Equal(99999999, player.User.game_point);
		}

		[Fact]
		public void UsingARecoveryItemNeedsOneAndPointsToFill()
		{
			var (server, session, player) = User(new PlayerRun());
			player.User.max_match_point = 11;
			player.User.match_point = 11;
			var use = new System.Text.Json.Nodes.JsonObject { ["item_id"] = 5002 };

			Assert.Equal(92, Code(server.Call("use_item", use.DeepClone().AsObject(), session)));   // none held
			player.AddItem(5002, 1);
			Assert.Equal(93, Code(server.Call("use_item", use.DeepClone().AsObject(), session)));   // points already full
			player.User.match_point = 0;
			Assert.Equal(0, Code(server.Call("use_item", use, session)));
			Assert.Equal(11, player.User.match_point);
			Assert.False(player.Items.ContainsKey(5002));
		}
	}
}
