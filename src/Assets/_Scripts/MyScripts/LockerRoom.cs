/*
 * Spawns the game prefab, builds the opposing team from leagueManager's opponent, and loads the
 * "Blank" level only when a Team component exists.
 */
using UnityEngine;

public class LockerRoom : MonoBehaviour {
	
	public LeagueManager leagueManager;
	public GameObject theGame;
	
	public void GoToLockerRoom()
	{
		GameObject game = (GameObject)Instantiate(theGame, Vector3.zero, Quaternion.identity);
		Team opponentTeam;
		opponentTeam = OpposingTeamManager.InstantiateOpposingTeam(leagueManager.opponent).GetComponent<Team>();
		if(opponentTeam)
		{
			GameStateManager.LoadLevelAndEffect("Blank");
		}
	}
}
