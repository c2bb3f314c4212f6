/*
 * Opponent kinds whose integer values must match the game-side OpponentType for casting.
 */
namespace Miladex.Bfb.Network
{
	/// <summary>
	/// 対戦相手の種類(ゲーム側のOpponentTypeとキャストで行き来する)
	/// </summary>
	public enum OpponentType : int
	{
		UserTeam = 0,
		NpcTeam = 1,
		LegendTeam = 2,
	}
}
