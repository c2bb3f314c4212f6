/*
 * Tournament match states, from waiting through playing or rematch to finished outcomes.
 */
namespace Miladex.Bfb.Network
{
	/// <summary>
	/// トーナメントの対戦の状態
	/// </summary>
	public enum MatchState : int
	{
		Waiting = 0,
		Playing = 1,
		PlayingInRematch = 2,
		Won = 3,
		Lost = 4,
		Quit = 5,
		Ended = 6,
	}
}
