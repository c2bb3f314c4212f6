/*
 * Holds the inspector-set layout of a tournament bracket: the group views, the line masks, the
 * team plate offset and margin, and the number of vertical entries, all exposed through read-only
 * properties.
 */
using UnityEngine;
using System.Collections.Generic;

public class RtmTournamentGroups : MonoBehaviour
{
	public int mVerticalCount;
	public List<RtmTournamentGroup> mGroups = new List<RtmTournamentGroup> ();
	public List<RtmTournamentLineMask> mMasks = new List<RtmTournamentLineMask> ();
	public GameObject mLineBackground = null ;
	public Vector2 mTeamPlateOffset = Vector2.zero;
	public Vector2 mTeamPlateMargin = Vector2.zero;
	
	public List<RtmTournamentGroup> Groups{ get{ return mGroups; } }
	public List<RtmTournamentLineMask> Masks{ get{ return mMasks; } }
	public Vector2 TeamPlateOffset{ get{ return mTeamPlateOffset; } }
	public Vector2 TeamPlateMargin{ get{ return mTeamPlateMargin; } }
	public int VerticalCount{ get{ return mVerticalCount; } }
	
	/// <summary>
	/// Returns the parent of the line background, so mLineBackground must be assigned.
	/// </summary>
	public GameObject TournamentLines { get{ return this.mLineBackground.transform.parent.gameObject; } }
	
}
