/*
 * Ends a cut scene when a collider enters this trigger: it checks the scene's result against an
 * optional filter, waits, fades to black, then starts the CutScene coroutine that fits the
 * outcome. The static SceneSkipButton.pushed flag is shared with other code, and once it is set
 * later entries skip the ending sequence.
 */
using System.Collections;
using UnityEngine;

public class EndTrigger : MonoBehaviour
{
	public float waitTime;
	public Color gizmoColor;
	private CutScene cutScene;

	public FinishPattern.Result levelOfSuccess;
	public bool ignoreLevelOfSuccess = true;

	private void Awake()
	{
		cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
	}

	private IEnumerator OnTriggerEnter(Collider target)
	{
		// With ignoreLevelOfSuccess false, only a trigger whose levelOfSuccess matches the scene's
		// result goes on.
		if (ignoreLevelOfSuccess == false &&
			cutScene.levelOfSuccess != levelOfSuccess)
		{
			yield break;
		}
		
		if(waitTime > 0)yield return new WaitForSeconds(waitTime);

		if (SceneSkipButton.pushed == false)
		{
			// シーンエンドコルーチンが起動したら、フラグを折る
			SceneSkipButton.pushed = true;

			cutScene.blackScreen.FadeOut();
			// Waits the fade time plus 0.15 s, e.g. a 0.5 s fade gives 0.65 s, before any
			// follow-up coroutine runs.
			yield return new WaitForSeconds(cutScene.blackScreen.fadeOutTime + 0.15f);

			// Foul and FoulNearPenaltyArea derive from CutScene, so these checks find which
			// subclass the cut scene is and run its free kick first.
			if (cutScene.GetComponent<FoulNearPenaltyArea>() != null)
			{
				yield return StartCoroutine(cutScene.ShortRangeFK());
			}

			if (cutScene.GetComponent<Foul>() != null)
			{
				yield return StartCoroutine(cutScene.LongRangeFK());
			}

			if (cutScene.levelOfSuccess == FinishPattern.Result.Goaled)
			{
				// ゴール時の Finish のトリガが複数回踏まれるのを防ぐ。
				if (CutScene.isGoalScene == false)
				{
					yield return StartCoroutine(cutScene.RunningAfterGoal());
				}
				else
				{
					yield return StartCoroutine(cutScene.GoToNextScene());
				}
			}
			else if (cutScene.levelOfSuccess == FinishPattern.Result.Fauled)
			{
				if (CutScene.isGoalScene == false)
				{
					//反則時
					yield return StartCoroutine(cutScene.StartPK());
				}
				else
				{
					yield return StartCoroutine(cutScene.GoToNextScene());
				}
			}
			else
			{
				yield return StartCoroutine(cutScene.GoToNextScene());
			}
		}
	}

	private void OnDrawGizmos()
	{
		Vector3 triggerZoneSize = gameObject.GetComponent<BoxCollider>().size;
		Gizmos.color = gizmoColor;
		Gizmos.DrawCube(transform.position, triggerZoneSize);
	}
}
