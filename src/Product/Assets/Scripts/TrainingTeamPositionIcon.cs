/*
 * Shows a position icon texture and resizes the object to the texture's pixel size whenever a
 * different position is assigned.
 */
using UnityEngine;

/// <summary>
/// チーム戦術のポジションアイコン表示
/// </summary>
public class TrainingTeamPositionIcon : MonoBehaviour
{
	private FootballerPositionType position;
	
	public FootballerPositionType Position {
		get {
			return position;
		}
		set {
			// Assigning the value already held, including the enum's default on a new icon, does
			// not redraw.
			if (position != value) {
				position = value;
				UpdateView();
			}
		}
	}
	
	public void Awake()
	{
	}
	
	public void UpdateView()
	{
		Texture icon = CommonFootballerData.LoadPositionIcon(Position, null);
		renderer.material.mainTexture = icon;
		if (icon != null) {
			// For example, a 32 by 48 texture gives a scale of (32, 48, 1); without a texture the
			// previous scale stays.
			transform.localScale = new Vector3(icon.width, icon.height, 1f);
		}
	}
}
