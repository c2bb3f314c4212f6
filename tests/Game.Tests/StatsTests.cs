using System.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	/// <summary>
	/// A league match's record, history, titles and rankings as the club info screen shows them.
	/// </summary>
	public class StatsTests
	{
		const string FirstStart = PlayerRun.FirstStart;
		const string ToLeague = LeagueTests.ToLeague;
		const string Match = LeagueTests.Match;

		readonly ITestOutputHelper log;

		public StatsTests(ITestOutputHelper log)
		{
			this.log = log;
		}

		// After a league match, the menu's club info (Home, the 11th entry for a user past the tutorials at the legend's
		// level) shows the record (games, wins, win %, points) and the match in the history; tapping it shows the opponent's
		// details; the title window lists the user's titles, and choosing one and OK saves it on the server and shows it. Its
		// dispatched player is asked for without an exception (none dispatched). On the next start, Top and the club info show the
		// league rankings: second nationwide behind a user of another hometown with three wins, first in the user's hometown.
		[Fact]
		public void StatsShowTheRecordAndHistoryAndTheChosenTitleIsSaved()
		{
			var run = new PlayerRun();
			// A separate device, so this start makes a second user to rank against.
			run.Start(FirstStart, PlayerRun.NewDevice());
			GameServer.Player other = run.Server.State.Players.Single();
			run.Start(FirstStart);
			// The user for the rest of the test is the one made on this device.
			GameServer.Player player = run.Server.State.Players.Single(p => p != other);
			// A different hometown means the other user counts nationwide but not in this user's
			// area.
			other.User.hometown_id = player.User.hometown_id + 1;
			// Three wins put the other user ahead nationwide, so this user is second there and
			// first at home.
			GameServer.Commands.Match.State(other, other.User.league_id).win_cnt = 3;
			player.User.tutorial = -1;
			player.User.tutorial2.progress = 2;
			player.User.level = 5;
			// A second title besides 称号なし, so the list's item 1 is this one.
			player.Legend.Nicknames.Add(new GameServer.Nickname { id = 5, nickname = "ストライカー", updated_at = "2024-04-01 10:00:00" });
			string output = run.Start(ToLeague + Match + "tap menuList TapItem 11\nwait 30\nlook\ntap ST_HistoryListGenerator TapItem 0\nwait 30\nlook\n"
				+ "tap StatsScene OnClickLegendTitle\nwait 30\nlook\ntap LegendTitleLIstGenerator TapItem 1\nwait 5\ntap StatsScene OnClickLegendButtonOK\nwait 30\nlook\n", null, 240);
			log.WriteLine(output);

			GameServer.Commands.LeagueMatch match = GameServer.Commands.Match.LeagueMatches(player).Single();
			string opponent = System.Text.RegularExpressions.Regex.Match(output, "opponentNameLabel: (.+)").Groups[1].Value;
			// Only the output from Home on is checked, so earlier scenes cannot satisfy the
			// asserts.
			string home = output.Substring(output.IndexOf("== scene Home", System.StringComparison.Ordinal));
			Assert.DoesNotContain("== dialog SystemDialog", home);
			Assert.Contains("valueMachCount: 1", home);
			// League points: 3 for a win, 1 for a draw, 0 for a loss.
			Assert.Contains("valueRankingPoint: " + (match.UserScore > match.OpponentScore ? 3 : match.UserScore == match.OpponentScore ? 1 : 0), home);
			Assert.Contains("valueOpponentTeam: " + opponent, home);
			Assert.Contains("valuePoint_My: " + match.UserScore, home);
			Assert.Contains("labelName: " + opponent, home);
			Assert.Contains("m_title: 称号なし", home);
			Assert.Contains("m_title: ストライカー", home);
			Assert.Equal("ストライカー", player.User.nickname);
			Assert.Equal(5, player.User.user_nickname_id);
			// The nickname is checked on the last Home look, the one after OK.
			Assert.Contains("m_nickNameLabel: ストライカー", home.Substring(home.LastIndexOf("scene: Home", System.StringComparison.Ordinal)));
			Assert.DoesNotContain("Exception", home);

			string next = run.Start(PlayerRun.NextStart + "look\ntap menuList TapItem 11\nwait 30\nlook\n");
			log.WriteLine(next);
			// Two matches: one on Top and one on the club info, each first in the area and second
			// nationwide.
			Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(next, "valueLeagueRankingArea: 1位\n  valueLeagueRankingCountry: 2位\n").Count);
		}
	}
}
