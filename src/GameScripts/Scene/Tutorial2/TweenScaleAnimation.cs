/*
 * Scales its object from the from-values to the to-values with a single iTween.ScaleTo, started in
 * Start and restartable through Resume.
 */
using UnityEngine;

//--------------------------------------------------------------
// iTween によるスケールアニメーション
// 付けたオブジェクトを from から to へ拡縮する(Start で開始)
public class TweenScaleAnimation : MonoBehaviour
{
	public float	fromX = 1 ;
	public float	fromY = 1 ;
	public float	fromZ = 1 ;
	public float	toX = 1 ;
	public float	toY = 1 ;
	public float	toZ = 1 ;
	public float	time = 1 ;
	public float	delay = 0 ;
	public iTween.LoopType	loopType = iTween.LoopType.none ;
	public iTween.EaseType	easeType = iTween.EaseType.linear ;

	void Start()
	{
		Play() ;
	}

	//--------------------------------------------------------------
	// 再開(iTween.Stop() などで止められていたら最初からやり直す)
	public void Resume()
	{
		// A nonzero count means tweens remain on this object, such as paused ones, so they
		// continue; with none left the animation restarts from the beginning.
		if( iTween.Count( gameObject ) > 0 ){
			iTween.Resume( gameObject ) ;
		}
		else {
			Play() ;
		}
	}

	void Play()
	{
		// Snapping to the start scale first makes each Play begin at the from-values.
		transform.localScale = new Vector3( fromX, fromY, fromZ ) ;
		iTween.ScaleTo( gameObject, iTween.Hash(
			"scale", new Vector3( toX, toY, toZ ),
			"time", time,
			"delay", delay,
			"looptype", loopType,
			"easetype", easeType
			) ) ;
	}
}
