/*
 * Holds one league's win, loss and draw counts as a JSON-serializable record, printed through
 * Utility.ToDefaultString.
 */
using JsonFormatterPlus;
using Network;

/// <summary>
/// リーグ毎の戦績("league_match_stats")
/// </summary>
[JsonSerializable]
public class LeagueMatchState
{
	/// <summary>リーグID</summary>
	public readonly int league_id;
	/// <summary>勝ち数</summary>
	public int win_cnt;
	/// <summary>負け数</summary>
	public int lose_cnt;
	/// <summary>引き分け数</summary>
	public int draw_cnt;

	/// <summary>
	/// Leaves league_id and every count at zero; league_id is readonly, so in code only a
	/// constructor can set it.
	/// </summary>
	public LeagueMatchState() {}

	/// <summary>
	/// まだ試合をしていないリーグの戦績
	/// </summary>
	public LeagueMatchState(int league_id)
	{
		this.league_id = league_id;
	}

	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}
}
