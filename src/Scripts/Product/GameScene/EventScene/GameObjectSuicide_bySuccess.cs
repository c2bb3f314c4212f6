/*
 * Destroys this object at Start when the result's LevelOfSuccess equals successToDie, or, with
 * ReverseTheFlag set, when it differs.
 */
using UnityEngine;

public class GameObjectSuicide_bySuccess : MonoBehaviour
{
	public FinishPattern.Result successToDie;
	public bool ReverseTheFlag;

	private void Start()
	{
		var cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;

		if (ReverseTheFlag == false)
		{
			if (successToDie == cutScene.theResult.LevelOfSuccess)
			{
				Destroy(gameObject);
			}
		}
		else
		{
			if (successToDie != cutScene.theResult.LevelOfSuccess)
			{
				Destroy(gameObject);
			}
		}
	}
}
