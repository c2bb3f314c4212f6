/*
 * A result-list row: label arrays indexed by the LEFT and RIGHT constants.
 */
using UnityEngine;


public class GameResultScreenListItem : UIListItem
{
	public static readonly int LEFT = 0;
	public static readonly int RIGHT = 1;
	public static readonly int KIND = 2;

	public GameObject[] baseAnchor;
	public Label[] viewName;
	public Label[] viewValue;
}
