/*
 * Drives a full-screen color overlay used for fades. Awake scales the object up to cover larger
 * screens and finds the scene's CutScene. Start fades in, optionally after the cut scene reaches
 * the chosen progress stage and after waitTime seconds. FadeIn and FadeOut tween the object's
 * color with iTween to the configured colors over the configured times.
 */
using UnityEngine;
using System.Collections;

public class ScreenFadeInOut : MonoBehaviour
{
	// 操作対象となるCutSceneクラス
	public CutScene cutScene = null;

	// フェード操作に掛かる時間、単位はsec
	public float fadeInTime = 1.0f;
	public float fadeOutTime = 1.0f;
	
	// フェード操作で移行する目標カラー
	public Color fadeInColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);	// 0.0fなどといった値はシーン材に登録されているBlackScreenの初期値とおんなじにしてあります
	public Color fadeOutColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
	
	// フェードイン、フェードアウトを行わない場合
	public bool useFlag;						// Notでfalseの場合はここを閉じておく
	public CutScene.Progress whenStart;		// カットシーンの経過状況によって切り替える場合はこのパラメータもいじる
	private bool canStart = false;
	
	// flagを使わずに待ち時間を取りたい場合に有効
	public float waitTime = 0f;
	
	void Awake()
	{
		// Each factor is the screen size over a 960x640 base, floored at 1; the smaller factor is
		// used and then multiplied by 1.5. Example: 1920x1080 gives 2 and 1.6875, so x and y scale
		// by 1.6875 × 1.5 = 2.53125.
		float xFactor = Screen.width / 960f;
		if( xFactor < 1f )
		{
			xFactor = 1f;
		}

		float yFactor = Screen.height / 640f;
		if( yFactor < 1f )
		{
			yFactor = 1f;
		}
		
		float scaleFactor = xFactor;
		if( scaleFactor > yFactor )
		{
			scaleFactor = yFactor;
		}

		// 画面の高さがライン幅未満の場合は、scaleFactorが 1 になるので、引き延ばしをスケールレートに沿う形で特殊に
		// scaleFactor *= 1.5f するようにしておく
		scaleFactor *= 1.5f;

		Vector3 localScale = gameObject.transform.localScale;
		localScale.x *= scaleFactor;
		localScale.y *= scaleFactor;
		localScale.z *= 1f;
		gameObject.transform.localScale = localScale;
		
		cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
	}
	
	IEnumerator Start()
	{
		if( useFlag == true )
		{
			yield return StartCoroutine( WaitForGoSign() );
			canStart = false;
		}
		
		if( waitTime > 0f )
		{
			yield return new WaitForSeconds( waitTime );
		}
		
		FadeIn();
	}
	
	void Update()
	{
	
	}
	
	/************************************************
	フェード操作用関数を用意しておくので、好きに呼んで下さい
	************************************************/
	public void FadeIn()
	{
		iTween.ColorTo( gameObject, fadeInColor, fadeInTime );
	}
	
	public void FadeOut()
	{
		iTween.ColorTo( gameObject, fadeOutColor, fadeOutTime );
	}
	
	IEnumerator WaitForGoSign()
	{
		while( canStart == false )
		{
			// Tests for equality once per frame, and the wait ends one frame after progress equals
			// whenStart.
			if( cutScene.progress == whenStart )
			{
				canStart = true;
			}
			yield return null;
		}
		
		yield return true;
	}
}
