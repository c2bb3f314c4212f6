/*
 * One entry of league match history as received in JSON: who the opponent was, both scores and
 * scorers, and when the match was played. Every field except nothing is public and mutable, and
 * ToString shows them through Utility.ToDefaultString.
 */
using JsonFormatterPlus;
using Network;

/// <summary>
/// リーグの試合履歴("league_match_history")
/// </summary>
[JsonSerializable]
public class LeagueMatchHistory
{
	/// <summary>対戦相手の種類</summary>
	public OpponentType opponent_type;
	/// <summary>対戦相手のID(ユーザーIDまたはNPCクラブID)</summary>
	public int opponent_id;
	/// <summary>対戦相手のクラブ名</summary>
	public string opponent_name;
	/// <summary>対戦相手のエンブレムID</summary>
	public int opponent_emblem_id;
	/// <summary>対戦相手のドメインID</summary>
	public int domain_id;
	/// <summary>自チームの得点</summary>
	public int user_score;
	/// <summary>対戦相手の得点</summary>
	public int opponent_score;
	/// <summary>自チームの得点者</summary>
	public string user_scorer_footballer_name;
	/// <summary>対戦相手の得点者</summary>
	public string opponent_scorer_footballer_name;
	/// <summary>試合日時</summary>
	public string created_at;

	public LeagueMatchHistory() {}

	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}
}
