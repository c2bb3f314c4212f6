/// <summary>
/// プレイ画面の対戦の場
/// </summary>
public class PlayPageDataCenter
{
	/// <summary>
	/// 対戦の場の種類(CostProcess.CostType の Match / Cup / Legend に対応)
	/// </summary>
	public enum ArenaType
	{
		ARENA_TYPE__LEAGUE = 0,		// リーグ
		ARENA_TYPE__PLAYER_CUP,		// カップ
		ARENA_TYPE__LEGEND,			// レジェンド
	}
}
