/*
 * Holds the notice label, remaining-count label and limit icon of one list frame.
 */
using UnityEngine;
using DataBase;

public class ExPanel1ListItemObjectAlias : MonoBehaviour 
{	
	public Label            labelNoticeText;
	public Label            labelRestCount;
	public PackedSprite			LimitedIcon;
}
