/// <summary>
/// チームの役割グループ(Team.roleIndexの添字)
/// </summary>
public enum PlayerPosCategory
{
	Defence = Team.Roles.LastLine,		// 最終ライン
}
