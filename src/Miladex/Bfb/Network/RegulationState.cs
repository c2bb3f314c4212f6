/*
 * A room member's progress toward a regulation-compliant team, from untouched to ready.
 */
namespace Miladex.Bfb.Network
{
	/// <summary>
	/// リアルタイム戦の部屋の参加者がレギュレーションに合ったチームを組めているか
	/// </summary>
	public enum RegulationState : int
	{
		Untouched = 0,
		TeamingUp = 1,
		Ready = 2,
	}
}
