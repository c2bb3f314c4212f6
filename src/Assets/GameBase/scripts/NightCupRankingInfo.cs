/*
 * Bundles a user, that user's night cup result record, phase and league rankings, and a friend
 * status. The constructor stores the given references without copying them.
 */
using UMH;
using JsonFormatterPlus;
using Network;

/// <summary>
/// ナイトカップのランキング情報
/// </summary>
public class NightCupRankingInfo
{
	//UserDataクラスを代入する
	public UserData user;
	//NightCupResultInfoクラス
	public NightCupResultInfo info;
	//フェイズ内順位
	public int phase_ranking;
	//リーグランキング
	public int league_ranking;
	//フレンドステータス
	public int friend_status;
	
	
	public NightCupRankingInfo(UserData _user,NightCupResultInfo _info,int _phase_rank,int _league_rank,int _status)
	{
		user = _user;
		info = _info;
		phase_ranking = _phase_rank;
		league_ranking = _league_rank;
		friend_status = _status;
	}
}
