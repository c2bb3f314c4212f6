using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class LeagueTests
	{
		const string FirstStart = PlayerRun.FirstStart;
		// From the second start on: close the news, start, menu League, close the league's first guidance dialog.
		internal const string ToLeague = PlayerRun.NextStart + "wait 10\ntap menuList TapItem 1\nwait 30\n"
			+ "tap SystemDialog OnButtonClickOk\nwait 5\n";
		internal const string Match = "tap LeagueManager GoToLockerRoom\nwait 60\ntap GameStartButton StartTheGame\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\n"
			+ "tap GameStartButton StartTheGame\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\ntap SceneSkipButton SkipAll\nwait 100\n"
			+ "tap GameResultScreen HideIt\nwait 60\n";

		// The reports after a league match, each closed: the club level-up's image screen, then up to four dialogs (club, town or
		// stadium, league, footballer level-ups).
		internal const string Reports = "tap ImageScreenForLevelUp OnClickImage\nwait 30\ntap SystemDialog OnButtonClickOk\nwait 10\n"
			+ "tap SystemDialog OnButtonClickOk\nwait 10\ntap SystemDialog OnButtonClickOk\nwait 10\ntap SystemDialog OnButtonClickOk\nwait 10\n";

		readonly ITestOutputHelper log;

		public LeagueTests(ITestOutputHelper log)
		{
			this.log = log;
		}

		/// <summary>A user signed up on its own device, past the tutorials, in the first league with the standing given.</summary>
		static GameServer.Player NewUser(PlayerRun run, string device, string clubName, int win, int lose, int draw)
		{
			run.Start(FirstStart, device);
			GameServer.Player player = run.Server.State.Players.OrderBy(p => p.Id).Last();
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

		// The league screen shows the standing (3 games: 2 won, 1 lost), the points (6 of the 30 for promotion, 8 wins
		// still needed) and, the game not being an NPC turn, another user of the league as the opponent with that user's record;
		// a match is played against it, and back on the league the standing counts it and the 4th game brings the NPC turn
		// (every user_match_cnt + 1 = 4 games; league_npc_matches' second NPC for games 4 to 7).
		[Fact]
		public void LeagueShowsTheStandingMeetsAUserThenTheNpcTurnAfterAMatch()
		{
			var run = new PlayerRun();
			NewUser(run, PlayerRun.NewDevice(), "Beta FC", 1, 0, 1);
			GameServer.Player player = NewUser(run, run.Device, "Alpha FC", 2, 1, 0);
			string output = run.Start(ToLeague + "look\n" + Match + "look\n", null, 240);
			log.WriteLine(output);

			// The last League scene is the one shown after the match; everything before it shows
			// the standing before the match.
			int back = output.LastIndexOf("== scene League", System.StringComparison.Ordinal);
			string before = output.Substring(0, back), after = output.Substring(back);
			Assert.Contains("labelPlayerRecord: 3試合 2勝 1敗 0分", before);
			// 2 wins × 3 + 0 draws = 6.
			Assert.Contains("gamePointsR: 6", before);
			Assert.Contains("neededGamePointsR: 30", before);
			// (30 − 6) / 3 = 8 wins still needed.
			Assert.Contains("neededWinsR: 8", before);
			Assert.Contains("opponentNameLabel: Beta FC", before);
			Assert.Contains("labelOpponentRecord: 2試合 1勝 0敗 1分", before);
			GameServer.Commands.LeagueMatch match = GameServer.Commands.Match.LeagueMatches(player).Single();
			Assert.True(match.Saved);
			Assert.Equal(0, match.OpponentType);
			GameServer.Commands.LeagueMatchState state = GameServer.Commands.Match.State(player, 1);
			Assert.Equal(4, state.win_cnt + state.lose_cnt + state.draw_cnt);
			Assert.Contains(string.Format("labelPlayerRecord: 4試合 {0}勝 {1}敗 {2}分", state.win_cnt, state.lose_cnt, state.draw_cnt), after);
			// A win is worth 3 points and a draw 1.
			Assert.Contains("gamePointsR: " + (state.win_cnt * 3 + state.draw_cnt), after);
			Assert.Contains("opponentNameLabel: シティスターズ", after);
			Assert.Contains("labelOpponentRecord: -試合 -勝 -敗 -分", after);
		}

		// Mission 9: a user of the rookie challenge one win or draw short of the rookie league's promotion_score (29 of 30) opens
		// the mission's panel, whose challenge button leads to the League; a match not lost there moves the club up: the result
		// reports the league-up with the rookie league's award (league_awards: a home shirt), then the clear and its award; the
		// League shows the amateur league with its own empty record. (A lost match leaves it one short: played again from Top.)
		// The rookie challenge's last mission, it completes the challenge: the complete award (challenge_awards) shows and is given.
		[Fact]
		public void PromotionToTheAmateurLeagueClearsMissionNine()
		{
			var run = new PlayerRun();
			// 9 × 3 + 2 = 29 of 30: one win (+3) or one draw (+1) reaches promotion, and a loss
			// stays at 29.
			GameServer.Player player = NewUser(run, run.Device, "Alpha FC", 9, 0, 2);
			player.User.tutorial2.progress = 1;
			// 255 marks missions 1 to 8 as cleared; mission 9 adds bit 256.
			player.User.tutorial2.status = player.User.tutorial2.effect_status = 255;
			// The user may hold none yet, so the baseline defaults to 0.
			int shirts = player.Items.GetValueOrDefault(1001);
			int tickets = player.Items.GetValueOrDefault(2001);
			string output = "";
			// A lost match leaves the club in league 1, so the run is repeated up to five times;
			// the output of the last try is the one checked.
			for (int i = 0; i < 5 && player.User.league_id == 1; i++)
			{
				output = run.Start(PlayerRun.NextStart + "wait 10\ntap menuList TapItem 1\nwait 60\ntap Tutorial2Scene OnClick_Panel9\nlook\n"
					+ "tap Tutorial2Scene OnClickChallengeButton\nwait 30\ntap SystemDialog OnButtonClickOk\nwait 5\n" + Match
					+ "look\n" + Reports + "wait 200\ntap Tutorial2Scene OnClickScreenButton\nwait 60\nlook\n"
					+ "tap SystemDialog OnButtonClickOk\nwait 200\ntap Tutorial2Scene OnClickScreenButton\nwait 100\n"
					+ "tap Tutorial2Scene OnClickScreenButton\nwait 100\nlook\ntap SystemDialog OnButtonClickOk\nwait 60\nlook\n", null, 240);
				log.WriteLine(output);
			}

			Assert.Equal(2, player.User.league_id);
			Assert.Contains("labelMissionName: アマチュアリーグに昇格しよう", output);
			Assert.Contains("labelMessage: ルーキーリーグからアマチュアリーグに昇格しました！", output);
			Assert.Contains("viewLabel: ホームシャツ ×1", output);
			Assert.Equal(shirts + 1, player.Items[1001]);
			Assert.Contains("labelMessage: ミッションクリア！スロットメダル x1を獲得しました。", output);
			Assert.Equal(255 | 256, player.User.tutorial2.status);
			Assert.Equal(1, player.Items[2101]);
			Assert.Contains("labelMessage: チャレンジコンプリート！ブロンズチケット x3を獲得しました。", output);
			Assert.Equal(tickets + 3, player.Items[2001]);
			string league = output.Substring(output.LastIndexOf("scene: League", System.StringComparison.Ordinal));
			Assert.Contains("leagueNameLabel: アマチュアリーグ", league);
			Assert.Contains("labelPlayerRecord: 0試合 0勝 0敗 0分", league);
		}

		// The NPC turn: on a user's turn with no other user in the league, the league meets one of its NPCs instead.
		[Fact]
		public void UserTurnWithNoOtherUserMeetsAnNpc()
		{
			var run = new PlayerRun();
			// The only user in the league, so its turn has no other user to meet.
			NewUser(run, run.Device, "Alpha FC", 1, 0, 0);
			string output = run.Start(ToLeague + "look\n");
			log.WriteLine(output);

			Assert.Contains("labelPlayerRecord: 1試合 1勝 0敗 0分", output);
			// Either of the league's NPCs may come up.
			Assert.Matches("opponentNameLabel: (ルーキーズFC|シティスターズ)", output);
			Assert.Contains("labelOpponentRecord: -試合 -勝 -敗 -分", output);
		}
	}
}
