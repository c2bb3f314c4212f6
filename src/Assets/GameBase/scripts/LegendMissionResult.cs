/// <summary>
/// レジェンドミッションのミッション毎の成績
/// </summary>
public class LegendMissionResult
{
	public int legend_circle_id;	//サークルID
	public int legend_mission_id;	//ミッションID
	public int circle_number;		//サークル番号
	public int mission_number;		//ミッション番号
	public int challenge_cnt;		//挑戦回数
	public int success_cnt;			//成功回数
}
