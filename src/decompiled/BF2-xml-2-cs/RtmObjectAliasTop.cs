/*
 * Holds sixteen public GameObject references, set in the Unity Inspector or by other code, for
 * effects grouped by name as buttons, backgrounds, labels and two standalone effects; the class
 * has no methods, so any behaviour lives in code that reads these fields.
 */
using UnityEngine;
using DataBase;

public class RtmObjectAliasTop : MonoBehaviour
{
	public GameObject Effect_JoinTournament;

	public GameObject Effect_CreateTournament;

	public GameObject Effect_QuickMatch;

	public GameObject Effect_Back;

	public GameObject Effect_Help;

	public GameObject Effect_History;

	public GameObject Effect_Exchange;

	public GameObject Effect_Team;

	public GameObject Effect_BgJoinTournament;

	public GameObject Effect_BgCreateTournament;

	public GameObject Effect_BgQuickMatch;

	public GameObject Effect_LabelJoinTournament;

	public GameObject Effect_LabelCreateTournament;

	public GameObject Effect_LabelQuickMatch;

	public GameObject Effect_Lightning;

	public GameObject Effect_BgEffect;
}
