using UnityEngine;

public class TeamHelpButton : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	/// <summary>
	/// Button handler that passes true to the first-team tutorial step.
	/// </summary>
	public void buttonPushed(){
		TutorialManager.TutorialProc_FirstTeam(true);
	}
}
