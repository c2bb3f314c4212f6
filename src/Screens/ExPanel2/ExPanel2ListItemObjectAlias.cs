using UnityEngine;
using DataBase;

/// <summary>
/// Looked up on each cloned frame by SetData; LimitedIcon is hidden by zero scale.
/// </summary>
public class ExPanel2ListItemObjectAlias : MonoBehaviour 
{	
	public Label            labelNoticeText;
	public Label            labelRestCount;
	public PackedSprite			LimitedIcon;
}
