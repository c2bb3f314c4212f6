using System;
using System.Linq;
using GameServer;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class InboxTests
	{
		const string ToTop = PlayerRun.FirstStart;
		/// <summary>
		/// Menu item 9 opens the inbox; every inbox test starts from a first start, so the new
		/// club's first login bonus is already waiting there.
		/// </summary>
		const string ToInbox = ToTop + "tap menuList TapItem 9\n";

		readonly ITestOutputHelper log;

		public InboxTests(ITestOutputHelper log)
		{
			this.log = log;
		}

		/// <summary>A run whose new user is past the tutorials and gets what the test gives it as the server makes it.</summary>
		PlayerRun NewRun(Action<PlayerRun, GameServer.Player> give)
		{
			return PlayerRun.PastTutorials(give);
		}

		string Play(PlayerRun run, string input, string device = null)
		{
			string output = run.Start(input, device);
			log.WriteLine(output);
			return output;
		}

		/// <summary>A player as the gacha gives it, its id the server's next user-footballer id; owner 0 while in the inbox.</summary>
		static OwnedFootballer Drawn(PlayerRun run, int pcId, int owner = 0)
		{
			// The id comes from the server's own counter for user footballers; user_id stays 0
			// while the player waits in the inbox, and the trade tests pass the owner to place it
			// straight in a club.
			return new OwnedFootballer { id = run.Server.State.NewFootballerId(), user_id = owner, footballer_type = 1, footballer_id = pcId, level = 1, can_gift = 1 };
		}

		static BoxEntry Item(int id, int itemId, int cnt)
		{
			// ReasonId 4 is the seeded state; after a receive the tests expect every entry to read
			// 3, so an entry still at 4 was not received.
			return new BoxEntry { Id = id, ReasonId = 4, TargetType = 1, TargetId = itemId, Cnt = cnt, StoredAt = DateTime.Now, UpdatedAt = DateTime.Now };
		}

		// The inbox lists a drawn player and an item (above the new club's first login bonus); the player is received and
		// joins the club, then the item: its stack rises.
		[Fact]
		public void ReceivingFromTheInboxAddsThePlayerToTheClubAndTheItemToItsStack()
		{
			var run = NewRun((r, p) => { p.Box.Entries.Add(Item(9001, 5002, 3)); p.AddItem(5002, 2); p.Gacha.Inbox.Add(Drawn(r, 105)); });
			// #1 is tapped twice because the received entry leaves the inbox tab and the next one
			// moves up to the first row.
			string output = Play(run, ToInbox + "look\ntap InBoxListItem#1 onClick_Received\ntap SystemDialog OnButtonClickOk\nlook\n"
				+ "tap InBoxListItem#1 onClick_Received\ntap SystemDialog OnButtonClickOk\nlook\n");

			Assert.Contains("== scene Inbox", output);
			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Contains(player.Footballers, f => f.footballer_id == 105 && f.user_id == player.Id);
			// 2 held plus the entry's 3.
			Assert.Equal(5, player.Items[5002]);
			// Received entries stay in Box.Entries with ReasonId 3 rather than being removed.
			Assert.All(player.Box.Entries, e => Assert.Equal(3, e.ReasonId));
		}

		// A drawn player sold from the inbox: the club money rises by its sell_price; the received tab lists it as sold. Each
		// tab shows its own list only: the received tab not what waits (the new club's friend points), the sent tab neither (nothing
		// sent), the inbox tab again what waits.
		[Fact]
		public void SellingFromTheInboxPaysThePriceAndTheHistoryTabListsIt()
		{
			var run = NewRun((r, p) => { p.User.game_point = 1000; p.Gacha.Inbox.Add(Drawn(r, 105)); });
			string output = Play(run, ToInbox + "tap InBoxListItem#1 onClick_Sale\ntap SystemDialog OnButtonClickYes\ntap SystemDialog OnButtonClickOk\n"
				+ "tap InBoxScene ClickHistoryTab\nlook\ntap InBoxScene ClickSendHistoryTab\nlook\ntap InBoxScene ClickInboxTab\nlook\n");

			Assert.Contains("ツバサを100クラブマネーで売却しますか？", output);
			Assert.Contains("売却しました。", output);
			GameServer.Player player = run.Server.State.Players.Single();
			// 1000 seeded plus the sell price of 100 named in the dialog.
			Assert.Equal(1100, player.User.game_point);
			Assert.Empty(player.Gacha.Inbox);
			// Each look prints "scene: Inbox" once, and no look comes before the sale, so the
			// pieces after the first are the history, sent and inbox tabs in the order they were
			// tapped.
			string[] tabs = output.Split("scene: Inbox").Skip(1).ToArray();
			Assert.Contains("mState2: 売却した日", tabs[0]);
			Assert.DoesNotContain("フレンドポイント", tabs[0]);
			Assert.DoesNotContain("mName:", tabs[1]);
			Assert.Contains("mName: フレンドポイント 10pt", tabs[2]);
			Assert.DoesNotContain("ツバサ", tabs[2]);
		}

		// The limits a receive rests on: an item whose stack would pass MAX_ITEM_STACK shows the limit warning and is not sent.
		[Fact]
		public void ReceivingPastTheItemLimitWarnsAndSendsNothing()
		{
			var sent = new System.Collections.Concurrent.ConcurrentQueue<string>();
			// 998 held plus the entry's 3 makes 1001. The gift test still receives 999 → 1000, so
			// the refusal here comes from passing the limit, not from reaching 1000.
			var run = NewRun((r, p) => { p.Box.Entries.Add(Item(9002, 5002, 3)); p.AddItem(5002, 998); });
			Action<string> seed = run.Server.Log;
			// The earlier log stays in the chain so its lines still go where they went; the queue
			// only keeps a copy to search for the request name.
			run.Server.Log = line => { seed(line); sent.Enqueue(line); };
			string output = Play(run, ToInbox + "tap InBoxListItem#1 onClick_Received\nlook\n");

			Assert.Contains("試合ドリンクは所持数の上限を超えるため受け取れません。", output);
			// No receive_user_box_item line means the client never sent the request.
			Assert.DoesNotContain(sent, line => line.Contains("receive_user_box_item"));
			GameServer.Player player = run.Server.State.Players.Single();
			Assert.Equal(998, player.Items[5002]);
			Assert.Contains(player.Box.Entries, e => e.Id == 9002);
		}

		// Challenge mission 2: the next day's login bonus (day 2: a bronze ticket), told of on Top, waits in the inbox marked
		// as a login bonus, above a drawn player the club already holds and the new club's first bonus. The held player received
		// from the menu's inbox raises his level and clears nothing; the mission's button opens the inbox, where the bonus received
		// shows the mission's clear and its award.
		[Fact]
		public void TheLoginBonusWaitsInTheInboxAndReceivingItClearsTheChallengeMission()
		{
			DateTime now = new DateTime(2024, 4, 1, 10, 0, 0);
			OwnedFootballer held = null;
			var run = NewRun((r, p) =>
			{
				// status and effect_status hold one bit per cleared mission: 1 marks mission 1 as
				// done, so mission 2 (bit 2) is the open one.
				p.User.tutorial2.progress = 1;
				p.User.tutorial2.status = p.User.tutorial2.effect_status = 1;
				// A copy of a player the club already holds. Receiving it raises held.level to 2
				// instead of adding a second player.
				held = p.Footballers[9];
				p.Gacha.Inbox.Add(Drawn(r, held.footballer_id));
			});
			// The lambda reads the variable, not its value, so moving now below changes the
			// server's day without setting the clock again.
			run.Server.Clock = () => now;
			Play(run, ToTop);
			GameServer.Player player = run.Server.State.Players.Single();

			now = now.AddDays(1);
			// #2 receives the held player and skips the login bonus on the top row. The bonus is
			// left for the mission's own route below, which is the receive that clears the
			// mission.
			string first = Play(run, Back + "look\ntap SystemDialog OnButtonClickOk\nwait 30\ntap menuList TapItem 10\nwait 30\nlook\n"
				+ "tap InBoxListItem#2 onClick_Received\ntap SystemDialog OnButtonClickYes\nwait 5\nlook\ntap SystemDialog OnButtonClickOk\nwait 200\nlook\n");
			Assert.Contains("ログインボーナスでブロンズチケットを1個獲得しました！", first);
			Assert.Matches("mName: ブロンズチケット x1\n.*mDescription: ログインボーナスで届きました\n", first);
			Assert.Contains("mName: フレンドポイント 10pt", first);
			Assert.DoesNotContain("ミッションクリア", first);
			Assert.Equal(2, held.level);
			// Still only bit 1: receiving from the menu's inbox cleared no mission.
			Assert.Equal(1, player.User.tutorial2.status);

			// With tutorial2.progress at 1, the menu's first item opens the challenge scene; at 2
			// (NewUser) it opens the league.
			string second = Play(run, Back + "tap menuList TapItem 1\nwait 60\ntap Tutorial2Scene OnClick_Panel2\nlook\ntap Tutorial2Scene OnClickChallengeButton\nwait 60\n"
				+ "tap InBoxListItem#1 onClick_Received\nwait 5\nlook\ntap SystemDialog OnButtonClickOk\nwait 200\ntap Tutorial2Scene OnClickScreenButton\nwait 60\nlook\n"
				+ "tap SystemDialog OnButtonClickOk\nwait 30\nlook\n");
			// The pattern fixes the order: mission name, then the inbox, the receive (0 → 1
			// tickets held), and last the clear.
			Assert.Matches("labelMissionName: ログインボーナスを受け取ろう\n(?:.*\n)*== scene Inbox\n(?:.*\n)*.*ブロンズチケット x1を受け取りました。（所持数 0 → 1）\n"
				+ "(?:.*\n)*.*labelMessage: ミッションクリア！練習ドリンク x1を獲得しました。\n", second);
			// 1 | 2 = 3: missions 1 and 2 are both cleared.
			Assert.Equal(1 | 2, player.User.tutorial2.status);
			// 2001 is the bronze ticket from the bonus; 5001 is the mission's award.
			Assert.Equal(1, player.Items[2001]);
			Assert.Equal(1, player.Items[5001]);
			Assert.Equal(new[] { 4001, 5001 }, player.Box.Entries.Select(e => e.TargetId));
			Assert.All(player.Box.Entries, e => Assert.Equal(3, e.ReasonId));
		}

		/// <summary>
		/// A const can be used above its declaration. Back begins every start after the first on a
		/// device.
		/// </summary>
		const string Back = PlayerRun.NextStart;

		/// <summary>A draw from the menu's gacha (GachaTests): 2 premium (its first-play price, 150 BFB points), 5 bronze (a ticket); the player drawn joins the club.</summary>
		static string Draw(int group)
		{
			return "tap menuList TapItem 6\nwait 60\ntap SystemDialog OnButtonClickOk\ntap GachaScene onClick_Category " + group + "\nwait 10\n"
				+ "tap GachaScene onClick_GachaStart\nwait 10\nwait 60\ntap PlayerGetScene SkipAction\nwait 10\ntap PlayerGetScene OnClickScreenButton\nwait 60\ntap SystemDialog OnButtonClickOk\n";
		}

		// From the menu: a league match against the friend, then the club info's history: its first row opens the friend's detail view.
		const string ToDetail = "tap menuList TapItem 1\nwait 30\ntap SystemDialog OnButtonClickOk\nwait 5\n" + LeagueTests.Match
			+ "tap menuList TapItem 11\nwait 30\ntap ST_HistoryListGenerator TapItem 0\nwait 30\n";

		/// <summary>A user made on its own device, past the tutorials, in the first league with the standing given (LeagueTests).</summary>
		static GameServer.Player NewUser(PlayerRun run, string device, string clubName, int win = 0, int lose = 0, int draw = 0)
		{
			run.Start(ToTop, device);
			// The user just made is taken to be the one with the highest id.
			GameServer.Player player = run.Server.State.Players.OrderBy(p => p.Id).Last();
			// tutorial -1 and tutorial2.progress 2 put the user past both tutorials. The standing
			// is set after the start, so the league shows these counts.
			player.User.tutorial = -1;
			player.User.tutorial2.progress = 2;
			player.User.club_name = clubName;
			player.IsDummy = false;
			GameServer.Commands.LeagueMatchState state = GameServer.Commands.Match.State(player, player.User.league_id);
			state.win_cnt = win;
			state.lose_cnt = lose;
			state.draw_cnt = draw;
			return player;
		}

		/// <summary>Two friends, each at a league standing whose next match meets the other user: the first on the run's device, the second on another.</summary>
		static (GameServer.Player, GameServer.Player, string) Friends(PlayerRun run)
		{
			// a has played 3 games and b 2; LeagueTests shows a, at this standing, meeting b in
			// its 4th game.
			GameServer.Player a = NewUser(run, run.Device, "Alpha FC", 2, 1, 0);
			string deviceB = PlayerRun.NewDevice();
			GameServer.Player b = NewUser(run, deviceB, "Masked Rider", 1, 0, 1);
			run.Server.State.Friendships.Befriend(a.Id, b.Id, DateTime.Now);
			return (a, b, deviceB);
		}

		/// <summary>The player the user drew.</summary>
		static OwnedFootballer DrawnOf(GameServer.Player player)
		{
			return player.Footballers.Single(f => f.footballer_id == player.Gacha.Draws.Single().PcFootballerId);
		}

		/// <summary>The row of the club's player in the present and trade lists: forwards, midfielders, defenders, keepers, each by rarity, highest first.</summary>
		static int Listed(PlayerRun run, GameServer.Player player, OwnedFootballer footballer)
		{
			Masters.Table pcs = run.Server.Masters["pc_footballers"];
			Func<OwnedFootballer, string, int> get = (f, column) => pcs.GetInt(pcs.Find("id", f.footballer_id.ToString()), column);
			// OrderBy and ThenByDescending are stable, so ties keep the club's own order. The
			// index counts from 0, which Pick uses as it is.
			return player.Footballers.OrderBy(f => get(f, "position_id")).ThenByDescending(f => get(f, "rarity_id")).ToList().IndexOf(footballer);
		}

		/// <summary>footballers_present_cost's send_cost of a player by its rarity.</summary>
		static int SendCost(PlayerRun run, OwnedFootballer footballer)
		{
			Masters.Table pcs = run.Server.Masters["pc_footballers"], costs = run.Server.Masters["footballers_present_cost"];
			string rarity = pcs.Get(pcs.Find("id", footballer.footballer_id.ToString()), "rarity_id");
			// Single requires exactly one cost row for footballer_type 1 at the player's rarity,
			// and throws otherwise.
			return costs.GetInt(costs.Rows.Single(r => costs.Get(r, "footballer_type") == "1" && costs.Get(r, "rarity_id") == rarity), "send_cost");
		}

		/// <summary>From the friend's detail view: the present button, then the info of the player the user drew.</summary>
		static string PresentDrawn(PlayerRun run, GameServer.Player player)
		{
			// +1 because the panel rows are numbered from 1, while Listed counts from 0.
			return "tap buttonPresent Tap\nwait 30\ntap PresentPlayerListPanel#" + (Listed(run, player, DrawnOf(player)) + 1) + " OnClickInfoButton\nwait 5\n";
		}

		// User a draws a player and meets its friend b in the league; from b's detail view (the club info's history) a sends b a
		// bronze ticket (no fee) and the drawn player (its send_cost taken). b, holding 999 tickets, receives both from the inbox;
		// then from a's detail view b ends the friendship, and the view opened again offers a proposal. Both start again.
		[Fact]
		public void GiftsFromTheFriendsDetailViewAreReceivedAndTheFriendshipEndsThere()
		{
			var run = new PlayerRun();
			var (a, b, deviceB) = Friends(run);
			// money pays for the premium draw (150 on first play); game_point is the club money
			// that the send cost comes from.
			a.User.money = 300;
			a.User.game_point = 1000;
			b.User.game_point = 1000;
			a.AddItem(2001, 2);
			// 999 held, so the gift test shows 999 → 1000 is still received.
			b.AddItem(2001, 999);
			Play(run, Back + Draw(2));
			OwnedFootballer drawn = DrawnOf(a);

			string sent = Play(run, Back + ToDetail + "look\ntap buttonPresent Tap\nwait 30\ntap PresentScene onSelectedTabItem\nwait 5\n"
				+ "tap ItemTabPanelItem onSelectedItem\nwait 5\ntap PresentTabPanelChildItem onCLickOk\nwait 30\nlook\ntap SystemDialog OnButtonClickOk\n"
				+ "tap PresentScene onClickExit\nwait 5\n" + PresentDrawn(run, a) + "tap PresentTabPanelChildPlayer onCLickOk\ntap SystemDialog OnButtonClickYes\nwait 30\nlook\n"
				+ "tap SystemDialog OnButtonClickOk\ntap PresentScene onClickExit\nwait 5\ntap buttonClose Tap\nwait 5\nlook\n");
			Assert.Contains("labelName: Masked Rider", sent);
			Assert.DoesNotContain("buttonClose", sent.Substring(sent.LastIndexOf("scene: Home", StringComparison.Ordinal)));
			Assert.Contains("buttonRemove: フレンド解除", sent);
			Assert.Contains("ブロンズチケットをMasked Riderさんに贈りました。", sent);
			Assert.Equal(1, a.Items[2001]);
			Assert.DoesNotContain(drawn, a.Footballers);
			// The +100 is club money gained before the send; the too-little-money test reaches the
			// same 100 with nothing sent.
			Assert.Equal(1000 + 100 - SendCost(run, drawn), a.User.game_point);

			string received = Play(run, Back + "tap menuList TapItem 9\nlook\ntap InBoxListItem#2 onClick_Received\nwait 5\nlook\ntap SystemDialog OnButtonClickOk\nwait 5\n"
				+ "tap InBoxListItem#1 onClick_Received\nwait 5\ntap SystemDialog OnButtonClickYes\nwait 5\nlook\ntap SystemDialog OnButtonClickOk\nwait 5\n"
				+ ToDetail + "look\ntap buttonRemove Tap\nwait 30\ntap ST_HistoryListGenerator TapItem 0\nwait 30\nlook\ntap buttonPropose Tap\nwait 30\n", deviceB);
			Assert.Contains("ブロンズチケット x1を受け取りました。（所持数 999 → 1000）", received);
			Assert.Equal(1000, b.Items[2001]);
			Assert.Contains(drawn, b.Footballers);
			Assert.All(b.Box.Entries, e => Assert.Equal(3, e.ReasonId));
			Assert.Contains("labelName: Alpha FC", received);
			Assert.Contains("buttonPropose: フレンド申請", received);
			Assert.False(run.Server.State.Friendships.AreFriends(a.Id, b.Id));
			// Reopening the view after the removal offers a proposal, and b's tap records it as
			// b's proposal to a.
			Assert.True(run.Server.State.Friendships.Proposed(b.Id, a.Id));

			foreach (string device in new[] { run.Device, deviceB })
			{
				// Both devices must start again without an error after the gifts and the removal.
				string again = Play(run, Back + "look\n", device);
				Assert.Contains("scene: Top", again);
				Assert.DoesNotContain("エラーが発生しました", again);
			}
		}

		// The fee a gift rests on: with less club money than the drawn player's send_cost (300 or more for the premium gacha's
		// players) the warning shows and nothing is sent; the player stays in the club.
		[Fact]
		public void SendingAPlayerWithTooLittleClubMoneyWarnsAndSendsNothing()
		{
			var run = new PlayerRun();
			var (a, b, deviceB) = Friends(run);
			a.User.money = 300;
			a.User.game_point = 0;
			Play(run, Back + Draw(2));
			var sent = new System.Collections.Concurrent.ConcurrentQueue<string>();
			// Captured only after the draw, so the draw's own requests are not searched.
			run.Server.Log = line => sent.Enqueue(line);

			string output = Play(run, Back + ToDetail + PresentDrawn(run, a) + "tap PresentTabPanelChildPlayer onCLickOk\ntap SystemDialog OnButtonClickYes\nwait 5\nlook\n");

			// [35]00 covers both send costs of the premium gacha's players; either one is above
			// the 100 held.
			Assert.Matches("プレゼントに[35]00クラブマネーかかります。贈りますか？", output);
			Assert.Contains("クラブマネーが足りません。", output);
			Assert.DoesNotContain(sent, line => line.Contains("send_gift"));
			Assert.Contains(DrawnOf(a), a.Footballers);
			// 0 seeded plus the 100 gained on the way; nothing was taken.
			Assert.Equal(100, a.User.game_point);
			Assert.DoesNotContain(b.Box.Entries, e => e.SendUserId == a.Id);
		}
			const string ToTrade = Back + "tap TopScene OnButtonClickSocial\nwait 30\ntap FriendScene ClickTradeButton\nwait 30\n";
		const string Propose = "tap TradePanel OnClickButton2\nwait 30\n";
		const string OkYes = "tap TradeScene OnClickConfirmOk\ntap SystemDialog OnButtonClickYes\nwait 30\nlook\n";

		/// <summary>
		/// Two friends past the trade gate (login days, club level), each with club money and a player of its own drawn: the first a
		/// bronze one (send_cost 100 or 200), the second a premium one (300 or 500), so the first gets the costlier player in a trade.
		/// </summary>
		(GameServer.Player, GameServer.Player, string) TradeFriends(PlayerRun run)
		{
			var (a, b, deviceB) = Friends(run);
			// a's single ticket pays for its bronze draw, and b's 300 money pays for its premium
			// draw.
			a.AddItem(2001, 1);
			b.User.money = 300;
			Play(run, Back + Draw(5));
			Play(run, Back + Draw(2), deviceB);
			foreach (var p in new[] { a, b })
			{
				p.LoginDays = 5;
				p.User.game_point = 1000;
			}
			return (a, b, deviceB);
		}

		/// <summary>Picks the club's player in the trade scene's list.</summary>
		static string Pick(PlayerRun run, GameServer.Player player, OwnedFootballer footballer)
		{
			return "tap playerList TapItem " + Listed(run, player, footballer) + "\nwait 2\n";
		}

		// From the Friends scene's trade button a proposes a trade to b (its drawn player and two drinks); b is told, sees
		// the offer and answers with its own drawn player; a is told and confirms: each player goes to the other's inbox with the
		// drinks, and a, who gets the costlier player, pays the difference of the send costs.
		[Fact]
		public void TradeProposedAnsweredAndConfirmedMovesThePlayers()
		{
			var run = new PlayerRun();
			var (a, b, deviceB) = TradeFriends(run);
			OwnedFootballer pa = DrawnOf(a), pb = DrawnOf(b);
			// Premium 300 or 500 minus bronze 100 or 200 is always positive, for example 300 − 100
			// = 200, which a pays.
			int difference = SendCost(run, pb) - SendCost(run, pa);
			a.AddItem(5002, 3);

			string proposed = Play(run, ToTrade + "look\n" + Propose + Pick(run, a, pa) + "tap TradeScene onClickPlayerDeci\nwait 5\n"
				+ "type inputField 2\ntap TradeScene OnClickItemDecide\nwait 5\n" + OkYes);
			Assert.Contains("== scene Trade", proposed);
			Assert.Contains("labelMessage: Masked Riderさんにトレードを申し込みました。", proposed);
			// 3 held minus the 2 offered: items leave when the proposal is made, not when the
			// trade is confirmed.
			Assert.Equal(1, a.Items[5002]);

			string answered = Play(run, ToTrade + "look\ntap SystemDialog OnButtonClickOk\nwait 5\n" + Propose + "look\ntap TradeScene OnClickConfirmOk\nwait 30\n"
				+ Pick(run, b, pb) + "tap TradeScene onClickPlayerDeci\nwait 5\ntap TradeScene OnClickItemDecide\nwait 5\n" + OkYes, deviceB);
			Assert.Contains("labelMessage: Alpha FCさんからトレードの申し込みが届きました。", answered);
			Assert.Contains("footballerNameLabel: " + NameOf(run, pa), answered);
			Assert.Contains("labelMessage: Alpha FCさんに返事をしました。", answered);

			string confirmed = Play(run, ToTrade + "tap SystemDialog OnButtonClickOk\nwait 5\n" + Propose + "look\n" + OkYes);
			Assert.Contains("labelMessage: Masked Riderさんからトレードの返事が届きました。", confirmed);
			Assert.Contains("clubMoneyLabel2: " + difference, confirmed);
			Assert.Contains("labelMessage: Masked Riderさんとのトレードが成立しました。", confirmed);
			Assert.DoesNotContain(pa, a.Footballers);
			Assert.DoesNotContain(pb, b.Footballers);
			Assert.Contains(b.Box.Entries, e => e.Footballer == pa && e.SendUserId == a.Id);
			Assert.Contains(b.Box.Entries, e => e.TargetId == 5002 && e.Cnt == 2);
			Assert.Contains(a.Box.Entries, e => e.Footballer == pb && e.SendUserId == b.Id);
			Assert.Equal(1000 - difference, a.User.game_point);
		}

		// User b answers a's proposal with its player and two drinks, taps the confirmation's cancel but answers no to calling
		// the trade off, then confirms: the answer goes with the drinks shown, which leave b's items.
		[Fact]
		public void AnswerKeptAfterANoToCancelGoesWithItsItems()
		{
			var run = new PlayerRun();
			var (a, b, deviceB) = TradeFriends(run);
			b.AddItem(5002, 3);
			Play(run, ToTrade + Propose + Pick(run, a, DrawnOf(a)) + "tap TradeScene onClickPlayerDeci\nwait 5\ntap TradeScene OnClickItemDecide\nwait 5\n" + OkYes);

			string answered = Play(run, ToTrade + "tap SystemDialog OnButtonClickOk\nwait 5\n" + Propose + "tap TradeScene OnClickConfirmOk\nwait 30\n"
				+ Pick(run, b, DrawnOf(b)) + "tap TradeScene onClickPlayerDeci\nwait 5\ntype inputField 2\ntap TradeScene OnClickItemDecide\nwait 5\n"
				+ "tap TradeScene OnClickConfirmCancel\ntap SystemDialog OnButtonClickNo\nwait 5\n" + OkYes, deviceB);

			Assert.Contains("labelMessage: Alpha FCさんに返事をしました。", answered);
			// 3 held minus the 2 shown in the answer.
			Assert.Equal(1, b.Items[5002]);
		}

		static string NameOf(PlayerRun run, OwnedFootballer footballer)
		{
			Masters.Table pcs = run.Server.Masters["pc_footballers"];
			return pcs.Get(pcs.Find("id", footballer.footballer_id.ToString()), "name");
		}
	
		// The trade balance: a offers a silver-rank player (trade_rate 2; ハヤテ, whom no gacha gives, so placed as drawn); b's answer
		// must hold as many of that rank. The offer says so, the decide button stays hidden while b has picked only a bronze one
		// and shows once a silver one is picked too.
		[Fact]
		public void AnswerMustMatchTheRankOfThePlayersOffered()
		{
			var run = new PlayerRun();
			var (a, b, deviceB) = Friends(run);
			foreach (var p in new[] { a, b })
			{
				p.LoginDays = 5;
				p.User.game_point = 1000;
			}
			a.Footballers.Add(Drawn(run, 107, a.Id));
			b.Footballers.Add(Drawn(run, 105, b.Id));
			b.Footballers.Add(Drawn(run, 107, b.Id));
			Play(run, ToTrade + Propose + "tap playerList TapItem 0\nwait 2\nlook\ntap TradeScene onClickPlayerDeci\nwait 5\ntap TradeScene OnClickItemDecide\nwait 5\n" + OkYes);

			string answer = Play(run, ToTrade + "tap SystemDialog OnButtonClickOk\nwait 5\n" + Propose + "look\ntap TradeScene OnClickConfirmOk\nwait 30\nlook\n"
				+ "tap playerList TapItem 0\nwait 2\nlook\ntap playerList TapItem 1\nwait 2\nlook\n", deviceB);
			// looks[1] is b's first view of the offer, [2] the answer panel before any pick, [3]
			// after the first pick, and [4] after the second.
			string[] looks = answer.Split("scene: Trade");
			Assert.Contains("BottomLabel: トレードの申し込みが届いています。シルバーランクの選手を同じ数だけ出してください。", looks[1]);
			Assert.Contains("playerNoneButton: シルバーランクの選手をあと1人選んでください", looks[2]);
			Assert.Contains("playerNoneButton: シルバーランクの選手をあと1人選んでください", looks[3]);
			Assert.DoesNotContain("playerNoneButton", looks[4]);
		}
	
		// A proposal cancelled by its proposer: back in the trade scene the offer waits for the answer and can be called off;
		// the trade ends, the player is free again and the drinks come back.
		[Fact]
		public void ProposerCancelsTheProposal()
		{
			var run = new PlayerRun();
			var (a, _, _) = TradeFriends(run);
			a.AddItem(5002, 3);

			string output = Play(run, ToTrade + Propose + Pick(run, a, DrawnOf(a)) + "tap TradeScene onClickPlayerDeci\nwait 5\n"
				+ "type inputField 2\ntap TradeScene OnClickItemDecide\nwait 5\n" + OkYes + "tap SystemDialog OnButtonClickOk\nwait 30\n" + Propose + "look\n" + OkYes);

			Assert.Contains("BottomLabel: トレードの返事を待っています。", output);
			Assert.Contains("labelMessage: Masked Riderさんへのトレードの申し込みを取り消しました。", output);
			Assert.False(run.Server.State.Trades.Single().Alive);
			// trade 0 means the player is no longer held by a trade.
			Assert.Equal(0, DrawnOf(a).trade);
			// The 2 offered come back, so the full 3 are held again.
			Assert.Equal(3, a.Items[5002]);
		}

		// The item limits a proposal rests on: more of an item than one trade may carry (limit_item_count) and a count that is not a
		// number each warn on the item panel, and nothing is proposed.
		[Fact]
		public void ItemCountOverTheTradeLimitOrNotANumberWarnsAndProposesNothing()
		{
			var run = new PlayerRun();
			var (a, b, deviceB) = TradeFriends(run);
			// 12 held, so asking for 11 fails only on the trade's limit of 10, not on the stack
			// held.
			a.AddItem(5002, 12);
			var sent = new System.Collections.Concurrent.ConcurrentQueue<string>();
			run.Server.Log = line => sent.Enqueue(line);

			string output = Play(run, ToTrade + Propose + Pick(run, a, DrawnOf(a)) + "tap TradeScene onClickPlayerDeci\nwait 5\n"
				+ "type inputField 11\ntap TradeScene OnClickItemDecide\nwait 5\nlook\ntap SystemDialog OnButtonClickOk\n"
				+ "type inputField x\ntap TradeScene OnClickItemDecide\nwait 5\nlook\n");

			Assert.Contains("labelMessage: 試合ドリンクは1回のトレードで10個まで出せます。", output);
			Assert.Contains("labelMessage: 数を正しく入力してください。", output);
			Assert.DoesNotContain("この内容でトレードを申し込みますか？", output);
			Assert.DoesNotContain(sent, line => line.Contains("propose_trade"));
			Assert.Empty(run.Server.State.Trades);
		}
	
		// The club money a trade rests on: when the proposer, who gets the costlier player, has less club money than the difference
		// at its confirmation, the server refuses and the trade scene shows the warning; nothing changes hands.
		[Fact]
		public void ConfirmingWithTooLittleClubMoneyWarnsAndNothingChangesHands()
		{
			var run = new PlayerRun();
			var (a, b, deviceB) = TradeFriends(run);
			int difference = SendCost(run, DrawnOf(b)) - SendCost(run, DrawnOf(a));
			Play(run, ToTrade + Propose + Pick(run, a, DrawnOf(a)) + "tap TradeScene onClickPlayerDeci\nwait 5\ntap TradeScene OnClickItemDecide\nwait 5\n" + OkYes);
			Play(run, ToTrade + "tap SystemDialog OnButtonClickOk\nwait 5\n" + Propose + "tap TradeScene OnClickConfirmOk\nwait 30\n"
				+ Pick(run, b, DrawnOf(b)) + "tap TradeScene onClickPlayerDeci\nwait 5\ntap TradeScene OnClickItemDecide\nwait 5\n" + OkYes, deviceB);
			// Set only after the answer, so the proposal and the answer go through and only the
			// confirmation meets the shortfall. One below the difference is the smallest amount
			// that is refused.
			a.User.game_point = difference - 1;

			string output = Play(run, ToTrade + "tap SystemDialog OnButtonClickOk\nwait 5\n" + Propose + OkYes);

			Assert.Contains("labelMessage: トレードに参加するクラブマネーがありません。", output);
			Assert.Contains(DrawnOf(a), a.Footballers);
			Assert.Contains(DrawnOf(b), b.Footballers);
			Assert.Equal(difference - 1, a.User.game_point);
			// A refused confirmation leaves the trade open.
			Assert.True(run.Server.State.Trades.Single().Alive);
		}
	}
}
