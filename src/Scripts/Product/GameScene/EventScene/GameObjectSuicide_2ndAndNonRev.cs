/*
 * Destroys this object at Start: for the opposing team it survives only when is2ndHalf equals
 * reverseFlag, for the other team only when they differ.
 */
using UnityEngine;

public class GameObjectSuicide_2ndAndNonRev : MonoBehaviour
{
	public bool secondAndNonRevToLive;

	private void Start()
	{
		var cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;

		if (cutScene.team == cutScene.opposingTeam)
		{
			if (cutScene.is2ndHalf != cutScene.theResult.reverseFlag)
			{
				Destroy(gameObject);
			}
		}
		else
		{
			if (cutScene.is2ndHalf == cutScene.theResult.reverseFlag)
			{
				Destroy(gameObject);
			}
		}
	}
}
