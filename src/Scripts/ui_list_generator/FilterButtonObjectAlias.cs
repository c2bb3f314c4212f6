/*
 * Holds references to a filter button's off, on and opponent sprites.
 */
using UnityEngine;

public class FilterButtonObjectAlias : MonoBehaviour {
	
	public PackedSprite filterOffImage;
	public PackedSprite filterOnImage;
	public PackedSprite opponentImage;
}
