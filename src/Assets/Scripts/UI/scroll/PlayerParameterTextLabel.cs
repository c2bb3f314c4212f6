/*
 * Shows PlayerInformationText.textData at this component's index, and the player argument is not
 * used.
 */
using UnityEngine;

public class PlayerParameterTextLabel : MonoBehaviour {

	private Label label;

	public PlayerInformationText.labelIndex index;

	public void ShowTheLabel( GameObject player )
	{
		label = GetComponent<Label>();
		label.Text = PlayerInformationText.textData[(int)index];
	}
}
