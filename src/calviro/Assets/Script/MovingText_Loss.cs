/*
 * Same entrance as the draw text. Once CutScene.progress reaches Level2, checked each frame in
 * WaitForGoSign, the object slides in from startPos and fades in from alpha 0 over alphaTime
 * seconds with easeType. Awake finds the CutScene before Start begins checking.
 */
using UnityEngine;
using System.Collections;

public class MovingText_Loss : MonoBehaviour 
{
	private CutScene cutScene;

	public float alphaTime;
	public iTween.EaseType easeType;
	public Vector3 startPos;

    private bool canStart = false;
	
	// Use this for initialization
	void Awake () 
	{
		cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
			
	}
	
	IEnumerator Start()
	{
        yield return StartCoroutine (WaitForGoSign());
		
		iTween.MoveFrom (gameObject, iTween.Hash("position", startPos, "time", alphaTime, "easetype", easeType));
		iTween.FadeFrom (gameObject, iTween.Hash("alpha",0, "time", alphaTime, "easetype", easeType));
	}
	
	
	void Update () 
	{
		
	}
	  IEnumerator WaitForGoSign ()
	  {
	      while (!canStart)
	      {
	          if (cutScene.progress == CutScene.Progress.Level2)
	          {
	              canStart = true;
	          }
	          yield return null;
	      }
         yield return true;
	  }

}
