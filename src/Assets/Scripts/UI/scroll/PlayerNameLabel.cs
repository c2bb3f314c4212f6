/*
 * Writes the player GameObject's name into the Label on this same object.
 */
using UnityEngine;

public class PlayerNameLabel : MonoBehaviour {

	Label nameLabel;
	
	//	プレイヤーの名前
	public string playerName;
	
	
	
	public void UpdatePlayerName( GameObject player ) {
		nameLabel = GetComponent<Label>();
		nameLabel.Text = player.name;
	}
}
