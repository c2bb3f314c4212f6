/*
 * Reveals one tournament bracket line by shrinking its up-side or down-side mask objects, either
 * animated one after another or all at once. The optional callback runs after the last mask is
 * done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class RtmTournamentLineMask : MonoBehaviour
{	
	public GameObject[] UpMasks = null;
	public GameObject[] DownMasks = null;
	
	private bool isProgressed = false;
	
	public const float PROGRESS_DURATION = 0.2f;
	
	/// <summary>
	/// Returns false once a previous call has finished. A duration of exactly 0 sets the scales at
	/// once; any other duration animates.
	/// </summary>
	public bool ProgressMask(bool isUpMask, float duration = PROGRESS_DURATION, System.Action callback = null)
	{
		if ( ! this.isProgressed ) 
		{
			if ( duration == 0 )
			{
				this.ProgressMaskDirect((isUpMask)? this.UpMasks : this.DownMasks, callback);
			}
			else 
			{
				StartCoroutine(this.ProgressMask((isUpMask)? this.UpMasks : this.DownMasks, duration, callback));
			}
			return true ;
		}
		return false ;
	}
	
	private IEnumerator ProgressMask(GameObject[] masks, float duration, Action callback)
	{
		Hashtable param = iTween.Hash("y", 0.01f, "time", duration, "easeType", iTween.EaseType.easeInQuad );
		
		for ( int index = 0; index < masks.Length; ++ index )
		{
			iTween.ScaleTo(masks[index], param);
			while ( masks[index].GetComponent<iTween>() != null ) yield return 0 ;
		}
		this.isProgressed = true ;
		if ( callback != null ) callback();
	}
	
	private void ProgressMaskDirect(GameObject[] masks, Action callback)
	{
		for ( int index = 0; index < masks.Length; ++ index )
		{
			// Unlike the animated path, which shrinks only y, this shrinks both x and y to 0.01.
			masks[index].transform.localScale = new Vector3(0.01f, 0.01f, 1);
		}
		this.isProgressed = true ;
		if ( callback != null ) callback();
	}
}
