using JsonFormatterPlus;
using Network;

/// <summary>
/// フレンドのカップ参加状況("cup_info")
/// </summary>
[JsonSerializable]
public class FriendCupInfo
{
	public string club_name;		//クラブ名
	public int emblem_id;			//エンブレムID
	public int domain_id;			//ドメインID
	public int level;				//クラブレベル
	public int formation_id;		//フォーメーションID
	public int hometown_id;			//ホームタウンID
	public int area_id;				//エリアID
	public int block_id;			//ブロックID
	public int region_id;			//地域ID
	public int phase;				//参加しているフェイズ番号
	public int current_phase;		//開催中のフェイズ番号
	public int regulation_id;		//レギュレーションID
	public int league_ranking;		//出身地でのリーグランク
	public int point;				//勝ち点
	public int goal_diff;			//得失差
	public int? ranking;			//順位(未確定はnull)
	public int? win;				//勝ち数
	public int? lose;				//負け数
	public int? draw;				//引き分け数
	public string updated_at;		//更新日時

	public FriendCupInfo() {}

	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}
}
