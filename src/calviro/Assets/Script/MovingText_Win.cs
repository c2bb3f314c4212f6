/*
 * Once CutScene.progress reaches Level2, checked once per frame by WaitForGoSign, iTween scales
 * the object from x 2.96 and y 0.47 back to its current scale over scalingTime seconds. Awake
 * finds the CutScene before Start begins checking.
 */
using UnityEngine;
using System.Collections;

public class MovingText_Win : MonoBehaviour 
{
	private CutScene cutScene;

	public float scalingTime;
	public iTween.EaseType easeType;
	
    private bool canStart = false;	
	
	// Use this for initialization
	void Awake () 
	{
		cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
			
	}
	
	IEnumerator Start()
	{
        yield return StartCoroutine (WaitForGoSign());
		
		iTween.ScaleFrom (gameObject, iTween.Hash("x", 2.96f, "y", 0.47f, "time", scalingTime, "easetype", easeType));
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
