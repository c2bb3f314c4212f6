/*
 * Builds a new "Opposing Team" GameObject with a Team component for one of three kinds of
 * opponent: another user's club, an NPC club or a legend club. Each factory copies the club name
 * and emblem from its source data, keeps the source object in a field for that kind, and tags the
 * Team with the matching OpponentType. The NPC and legend factories also set a formation ID.
 */
using UnityEngine;

public class OpposingTeamManager : MonoBehaviour
{
	public TheGame.MatchType matchType;
	
	public static GameObject InstantiateOpposingTeam(OpponentData oppData)
	{
		GameObject opposingTeam = new GameObject("Opposing Team");
		
		Team teamComponent = opposingTeam.AddComponent<Team>();
		teamComponent.teamName = oppData.user.club_name;
		teamComponent.teamSource = oppData;
		
		// User teams get no SelectedFormationID here; only the NPC and legend factories take one
		// as an argument.
		teamComponent.userOrNPC = OpponentType.UserTeam;
		teamComponent.emblermID = oppData.user.emblem_id;
		
		return opposingTeam;
	}
	
	public static GameObject InstantiateNPCTeam(NpcClubData npcData, int formation_id)
	{
		GameObject opposingTeam = new GameObject("Opposing Team");
		
		Team teamComponent = opposingTeam.AddComponent<Team>();
		teamComponent.teamName = npcData.name;
		teamComponent.npcTeamSource = npcData;
		teamComponent.userOrNPC = OpponentType.NpcTeam;
		teamComponent.emblermID = npcData.emblem_id;
		teamComponent.SelectedFormationID = formation_id;

		return opposingTeam;
	}

	public static GameObject InstantiateLegendTeam(LegendClubData legendData
	                                              , int formation_id)
	{
		GameObject opposingTeam = new GameObject("Opposing Team");
		
		Team teamComponent = opposingTeam.AddComponent<Team>();
		teamComponent.teamName = legendData.name;
		teamComponent.legendSource = legendData;
		teamComponent.userOrNPC = OpponentType.LegendTeam;
		teamComponent.emblermID = legendData.emblem_id;
		teamComponent.SelectedFormationID = formation_id;
		
		return opposingTeam;
	}
	
	/// <summary>
	/// Returns the same Team it is given.
	/// </summary>
	public static Team SetOpposingPlayers(Team team)
	{
		return team;
	}
}
