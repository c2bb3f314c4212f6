/// <summary>
/// レジェンドミッションのサークル(周回)毎の成績
/// </summary>
public class LegendCircleResult
{
	public int legend_circle_id;	//サークルID
	public int circle_number;		//サークル番号
	public int legend_level;		//レジェンドレベル
	public int item_id;				//報酬アイテムID(なしは0)
	public int entry_viewed;		//参加演出を見たか
	public int result_viewed;		//結果を見たか
	public int sloat_flag;			//スロット状態(1:スロット報酬未受け取り 2:サークル完了)
	public int goal_diff;			//得失差
	public int win;					//勝ち数
	public int lose;				//負け数
	public int draw;				//引き分け数
}
