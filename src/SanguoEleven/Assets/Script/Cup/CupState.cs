/*
 * Plain data for one cup stage row shown by CupGameStatePanel; rank uses -2 for not entered, -1
 * for win by default and 0 for out of rank.
 */
using UnityEngine;

public class CupState
{
	public string name;
	public int rank;
	public string state;
	public string state2;
	public int schedule_id;
	public int phase_number;
}
