/*
 * Groups seven filter-button sprite sets, one for each rarity level from 1 to 7, in a single
 * component.
 */
using UnityEngine;

public class RarityFilterToggleObjectAlias : MonoBehaviour {
    public FilterButtonObjectAlias rarity7; //レアリティ7
    public FilterButtonObjectAlias rarity6; //レアリティ6
	public FilterButtonObjectAlias rarity5; //レアリティ5
	public FilterButtonObjectAlias rarity4; //レアリティ4
	public FilterButtonObjectAlias rarity3; //レアリティ3
	public FilterButtonObjectAlias rarity2; //レアリティ2
	public FilterButtonObjectAlias rarity1; //レアリティ1
}
