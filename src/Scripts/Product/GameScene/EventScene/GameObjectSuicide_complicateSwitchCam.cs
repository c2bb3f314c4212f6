/*
 * Destroys this object at Start by team, half and reverse flag, applying the opposite of
 * GameObjectSuicide_2ndAndNonRev's rule unless isRevrese is set. Without it, the opposing team
 * keeps the object when is2ndHalf differs from reverseFlag and the other team when they match;
 * isRevrese swaps both cases.
 */
using UnityEngine;

public class GameObjectSuicide_complicateSwitchCam : MonoBehaviour
{
	public bool isRevrese;

	private void Start()
	{
		var cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;

		if (isRevrese == false)
		{
			if (cutScene.team == cutScene.opposingTeam)
			{
				if (cutScene.is2ndHalf == cutScene.theResult.reverseFlag)
				{
					Destroy(gameObject);
				}
			}
			else
			{
				if (cutScene.is2ndHalf != cutScene.theResult.reverseFlag)
				{
					Destroy(gameObject);
				}
			}
		}
		else
		{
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
}
