/*
 * Handles the cut-scene buttons for skipping the current scene, skipping all scenes and replaying.
 * Each entry point accepts a press only while the static pushed flag is false and the linked
 * CutScene does not have canNotSkip set. It then sets pushed, disables its UIButton and starts a
 * coroutine that fades out, waits the fade time plus 0.15 seconds and hands control to a CutScene
 * coroutine. Because pushed is static, one press blocks every button until an Awake resets it, and
 * ShowParameterTrigger reads it to stop reacting.
 */
using UnityEngine;
using System.Collections;

public class SceneSkipButton : MonoBehaviour
{
	// このスクリプトが入っているUIButtonを押したかどうか
	public static bool pushed = false;

	// 対象のカットシーンが入っているGameObjectを登録しておく
	public CutScene cutScene = null;

	void Awake()
	{
		// Reset on each load, since a static value would otherwise keep the previous scene's
		// press.
		pushed = false;
	}

	public void ButtonPushed()
	{
		if( pushed == false && cutScene.canNotSkip == false )
		{
			pushed = true;
			
			GetComponent<UIButton>().enabled = false;
			
			StartCoroutine(SkipThisScene());
		}
	}

	public void SkipAll()
	{

		if( pushed == false && cutScene.canNotSkip == false ) {

			pushed = true;
			
			GetComponent<UIButton>().enabled = false;

			StartCoroutine(SkipAllScenes());
		}
	}
	
	IEnumerator SkipThisScene()
	{
		cutScene.blackScreen.FadeOut();	// フェードアウトで今このシーンを終わらせることを表現
		yield return new WaitForSeconds( cutScene.blackScreen.fadeOutTime + 0.15f );

		// Each foul component on the scene object first runs its matching free-kick coroutine. If
		// both are present, both run, short range first.
		if( cutScene.gameObject.GetComponent<FoulNearPenaltyArea>() != null )
		{
			yield return StartCoroutine( cutScene.ShortRangeFK() );
		}

		if( cutScene.gameObject.GetComponent<Foul>() != null )
		{
			yield return StartCoroutine( cutScene.LongRangeFK() );
		}

		// A goaled or fouled outcome chains into the goal run or the PK only when this is not
		// already a goal scene. Every other case moves on to the next scene.
		if( cutScene.levelOfSuccess == FinishPattern.Result.Goaled )
		{
			if( CutScene.isGoalScene == false )
			{
				yield return StartCoroutine( cutScene.RunningAfterGoal() );
			}
			else
			{
				yield return StartCoroutine( cutScene.GoToNextScene() );
			}
		}
		else
		if( cutScene.levelOfSuccess == FinishPattern.Result.Fauled )
		{
			if( CutScene.isGoalScene == false )
			{
				yield return StartCoroutine( cutScene.StartPK() );
			}
			else
			{
				yield return StartCoroutine( cutScene.GoToNextScene() );
			}
		}
		else
		{
			yield return StartCoroutine( cutScene.GoToNextScene() );
		}
	}

	IEnumerator SkipAllScenes()
	{
		cutScene.blackScreen.FadeOut();
		yield return new WaitForSeconds( cutScene.blackScreen.fadeOutTime + 0.15f );	// フェードアウトで今このシーンを終わらせることを表現

		yield return StartCoroutine( cutScene.SkipAllScenes() );
	}
	
	IEnumerator EndResultScene()
	{
		// On a result scene, the ShowingScore object is destroyed before the replay starts.
		if( cutScene.isResultScene == true )
		{
			ShowingScore scoreObject = FindObjectOfType(typeof(ShowingScore)) as ShowingScore;
			Destroy( scoreObject.gameObject );
			scoreObject = null;
		}
		yield return true;
	}
	
	public void ReplayButtonPushed()
	{
		if( pushed == false && cutScene.canNotSkip == false )
		{
			pushed = true;
			
			GetComponent<UIButton>().enabled = false;
			
			StartCoroutine(ReplayAllScenes());
		}
	}
	
	IEnumerator ReplayAllScenes()
	{
		cutScene.blackScreen.FadeOut();
		yield return new WaitForSeconds( cutScene.blackScreen.fadeOutTime + 0.15f );	// フェードアウトで今このシーンを終わらせることを表現
		yield return StartCoroutine( EndResultScene() );	// 結果画面を終わらせる
		yield return StartCoroutine( cutScene.Replay() );
		
		yield return true;
	}
}
