/*
 * Handles the replay button. A press is accepted once, and only while the cut scene allows
 * skipping and skip has not been pressed. Then the button is disabled, the screen fades to black,
 * the result score display is removed in the result scene, and cutScene.Replay runs.
 */
using UnityEngine;
using System.Collections;

public class ReplayButton : MonoBehaviour 
{
	public CutScene cutScene;
	/// <summary>
	/// Static, so every ReplayButton shares it. Awake resets it, and nothing here clears it after a
	/// press.
	/// </summary>
	public static bool pushed = false;
	void Awake()
	{
		pushed = false;
	}
	
	public void ButtonPushed()
	{
		if(!pushed && !cutScene.canNotSkip && !SceneSkipButton.pushed)
		{
			pushed = true;
			gameObject.GetComponent<UIButton>().enabled = false;
			StartCoroutine(ReplayAllScenes());
		}
	}
	

	IEnumerator ReplayAllScenes()
	{
		cutScene.blackScreen.FadeOut();
		// Waits 0.15 s longer than the fade so the screen is fully black before the scene is torn
		// down.
		yield return new WaitForSeconds(cutScene.blackScreen.fadeOutTime + 0.15f);
		
		//	#9094	 ŒW”“‚³‚Ý‚Ì’l‚ªdraw‚Ìƒtƒ‰ƒO‚ðÁ‚µ‚È‚¢‚æ‚¤ˆ—‰ÁŒ¸—L‚è‚·‚ê‚ÎŽ©“®“I‚É‰Š‡“““‚³‚Ý‚Ì’l‚Í‰Šú‰»‚³‚ê‚é 
		yield return StartCoroutine(EndResultScene());		

		//	#6911u‚à‚¤ˆê“xŒ©‚év‚ðš‚¹‚éƒŠƒvƒŒƒCƒV[ƒN‚ð‚ ‚Ì•ûŽ®@‚±‚ÌŒãƒŠƒvƒŒƒCŽž‚ÌƒV[ƒ“‰ðÁ‚ð‚¨‚±‚È‚¤
		yield return StartCoroutine(cutScene.Replay());
		yield return true;
	}
	
	IEnumerator EndResultScene()
	{
		if(cutScene.isResultScene){
			ShowingScore scoreObject = FindObjectOfType(typeof(ShowingScore)) as ShowingScore;
		    Destroy(scoreObject.gameObject);
			scoreObject = null;
		}

		yield return true;
	}
}
