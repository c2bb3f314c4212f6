/// <summary>
/// チームの役割グループ(Team.roleIndexの添字)
/// </summary>
public enum PlayerPosCategory
{
	Defence = 0,		// 最終ライン
}
