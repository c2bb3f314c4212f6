/*
 * Keeps this object only when the result's reverseFlag equals ReverseFlagBeToLive, and destroys it
 * at Start otherwise.
 */
using UnityEngine;

public class GameObjectSuicide_byReverseFlag : MonoBehaviour
{
	public bool ReverseFlagBeToLive;

	private void Start()
	{
		var cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;

		if (ReverseFlagBeToLive == cutScene.theResult.reverseFlag)
		{
			return;
		}

		Destroy(gameObject);
	}
}
