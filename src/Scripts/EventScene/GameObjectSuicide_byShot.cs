/*
 * Destroys this object at Start unless the cut scene's shot type equals shotTypeToLive; with
 * excludeSelectedShotType set the test is inverted.
 */
using UnityEngine;

public class GameObjectSuicide_byShot : MonoBehaviour
{
	public FinishPattern.ShotType shotTypeToLive;
	public bool excludeSelectedShotType;

	private void Start()
	{
		var cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;

		if (excludeSelectedShotType == false)
		{
			if (shotTypeToLive != cutScene.theResult.whichTypeOfShot)
			{
				Destroy(gameObject);
			}
		}
		else
		{
			if (shotTypeToLive == cutScene.theResult.whichTypeOfShot)
			{
				Destroy(gameObject);
			}
		}
	}
}
