/// <summary>
/// 対戦相手の種類
/// </summary>
/// <remarks>
/// UserTeam, NpcTeam, LegendTeamはMiladex.Bfb.Network.OpponentTypeと同じ値
/// </remarks>
public enum OpponentType
{
	UserTeam = 0,		// ユーザーチーム
	NpcTeam = 1,		// NPCチーム
	LegendTeam = 2,		// レジェンドチーム
	Npc = 3,			// NPC
	NpcChallenge = 4,	// NPC(チャレンジ)
}
