/*
 * Holds one row of a cup ranking table, pairing a user with that user's cup results, phase rank,
 * league rank and friend status, all set only through the constructor.
 */
using UMH;
using JsonFormatterPlus;
using Network;

/// <summary>
/// カップのランキング情報
/// </summary>
public class CupRankingInfo
{
	//UserDataクラスを代入する(ボーダー行はnull)
	public UserData user;
	//CupResultInfoクラス
	public CupResultInfo info;
	//フェイズ内順位
	public int phase_ranking;
	//リーグランキング
	public int league_ranking;
	//フレンドステータス
	public int friend_status;


	public CupRankingInfo(UserData _user,CupResultInfo _info,int _phase_rank,int _league_rank,int _status)
	{
		user = _user;
		info = _info;
		phase_ranking = _phase_rank;
		league_ranking = _league_rank;
		friend_status = _status;
	}
}
