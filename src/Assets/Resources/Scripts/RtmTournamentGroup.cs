/*
 * Drives the display of one tournament bracket group: the anchor, two "in progress" indicators
 * that grow or shrink with an iTween scale animation, the score panel, the win and lose marks, and
 * the time-left panel. The SetActive... methods pick at most one indicator, and the score panel is
 * shown only by SetDeactiveDoing, once no match is running.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RtmTournamentGroup : MonoBehaviour
{
	/// <summary>
	/// Seconds for an indicator to scale in or out; SetScaleAnim also waits this long before
	/// deactivating a shrunk indicator.
	/// </summary>
	static readonly float SCALE_ANIM_DURATION = 0.5f;
	public GameObject Anchor = null;
	public PackedSprite Doing = null;
	public PackedSprite Doing2 = null;
	public Label Score = null;
	public Label TotalScore = null;
	public PackedSprite Win = null;
	public PackedSprite Lose = null;
	public Label LeftTime = null;
	
	
	void Start()
	{
	}
	
	public bool IsValid
	{
		get{ return Anchor != null; }
	}
	
	public void InitialDeactivate()
	{
		if ( Anchor != null ) Anchor.SetActive(false) ;
		if ( Doing != null ) Doing.gameObject.SetActive(false) ;
		if ( Doing2 != null ) Doing2.gameObject.SetActive(false) ;
	}
	
	public bool ActiveAnchor
	{
		set{ if ( Anchor != null ) Anchor.SetActive(value); }
	}
	
	public void SetActiveWaiting()
	{
		SetScaleAnim(Doing, false);
		SetScaleAnim(Doing2, false);
		Score.transform.parent.gameObject.SetActive(false);
	}
	
	public void SetActiveDoing()
	{
		SetScaleAnim(Doing, true);
		SetScaleAnim(Doing2, false);
		Score.transform.parent.gameObject.SetActive(false);
	}
	
	public void SetActiveDoing2()
	{
		SetScaleAnim(Doing, false);
		SetScaleAnim(Doing2, true);
		Score.transform.parent.gameObject.SetActive(false);
	}
	
	public void SetDeactiveDoing()
	{
		SetScaleAnim(Doing, false);
		SetScaleAnim(Doing2, false);
		Score.transform.parent.gameObject.SetActive(true);
	}
	
	public bool ActiveLeftTime
	{
		get{
			if ( LeftTime != null ) return LeftTime.transform.parent.gameObject.activeSelf ;
			return false ;
		}
		set{
			if ( LeftTime != null ) LeftTime.transform.parent.gameObject.SetActive(value);
		}
	}
	
	public bool ActiveWin
	{
		set{ if ( Win != null ) Win.gameObject.SetActive(value); }
	}
	
	public bool ActiveLose
	{
		set{ if ( Lose != null ) Lose.gameObject.SetActive(value); }
	}
	
	/// <summary>
	/// Does nothing when the sprite is already in the requested state. Otherwise its scale is reset
	/// to one, then it either appears and grows from 0.01 or shrinks to 0.01 and is deactivated
	/// after SCALE_ANIM_DURATION.
	/// </summary>
	private void SetScaleAnim(PackedSprite sprite, bool isActive)
	{
		if ( sprite.gameObject.activeSelf != isActive )
		{
			sprite.gameObject.transform.localScale = Vector3.one ;
			Hashtable arg = iTween.Hash(
					"x", 0.01f, "y", 0.01f, "time", SCALE_ANIM_DURATION, "easeType", iTween.EaseType.easeOutQuint );
			if ( isActive )
			{
				sprite.gameObject.SetActive(true);
				iTween.ScaleFrom(sprite.gameObject, arg);
			}
			else
			{
				iTween.ScaleTo(sprite.gameObject, arg) ;
				WaitToCallback( SCALE_ANIM_DURATION, delegate(){
					sprite.gameObject.SetActive(false) ;		
				});
			}
		}
	}

	public void WaitToCallback(float waitTime, System.Action callback)
	{
		StartCoroutine(coWaitToCallback(waitTime, callback));
	}
	
	private IEnumerator coWaitToCallback(float waitTime, System.Action callback)
	{
		// When the wait is zero or less, no yield happens and the callback runs as soon as the
		// coroutine starts.
		if ( 0 < waitTime ) yield return new WaitForSeconds(waitTime);
		callback();
	}
	
	public void SetScore(int userScore, int opponentScore, bool isVertical, Color color)
	{
		if ( Score != null )
		{
			// For example, 2 and 1 become "2 - 1" on one line, or, when vertical, 2 and 1 on
			// separate lines with a blank line between them.
			Score.Text = string.Format( isVertical ? "{0}\n \n{1}" : "{0} - {1}", userScore, opponentScore ) ;
			// Color.clear means "keep the current color", so only another color replaces it.
			if ( ! Color.clear.Equals(color) )
			{
				Score.textColor = color ;
			}
		}
	}
	
	public void SetScore(string scoreText, Color color)
	{
		if ( Score != null )
		{
			Score.Text = scoreText ;
			if ( ! Color.clear.Equals(color) )
			{
				Score.textColor = color ;
			}
		}
	}
	
	public void SetTotalScore(int totalScore, Color color)
	{
		if ( TotalScore != null )
		{
			TotalScore.Text = string.Format("{0}", totalScore) ;
			if ( ! Color.clear.Equals(color) )
			{
				TotalScore.textColor = color ;
			}
		}
	}
	
	public void SetTotalScore(string scoreText, Color color)
	{
		if ( TotalScore != null )
		{
			TotalScore.Text = scoreText ;
			if ( ! Color.clear.Equals(color) )
			{
				TotalScore.textColor = color ;
			}
		}
	}
}
