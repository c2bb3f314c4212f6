[JsonSerializable]
public class ActivityData
{
	public int		id;					// ID
	/// <summary>
	/// The from_user_ fields describe the sending user; win, lose and draw are separate counts.
	/// </summary>
	public int		from_user_id;		// ユーザーID
	public int		from_user_domain_id;//ドメインID
	public string	from_user_club_name;// クラブ名
	public int		from_user_level;	// レベル
	public int		from_user_emblem_id;// エンブレムID
	public int		from_user_win;		// 勝数
	public int		from_user_lose;		// 負数
	public int		from_user_draw;		// 分数
	public string	message;			// メッセージ
	public string	created_at;			// 時刻
}
