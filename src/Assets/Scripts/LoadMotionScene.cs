/*
 * Awake loads the avatar motions and, unless the short tutorial is running, starts the cut scene
 * for the first first-half result's finish pattern, which needs at least one result.
 */
using UnityEngine;

using System.Collections;

public class LoadMotionScene : MonoBehaviour
{
	public void Awake()
	{
		PlayerAvatar.AvatarController.LoadMotion2();

		if( !ShortTutorialManager.IsExec() ){
			StartCoroutine( CutScene.PlayTheScene( GameResult.FirstHalfResults[ 0 ].FinishPatternID ) );
		}

		CameraUtility.setupCamera();
	}

	public void OnDestroy()
	{
	}

	// Use this for initialization
	public void Start ()
	{
		
	}
	
	// Update is called once per frame
	public void Update ()
	{

	}

	/// <summary>
	/// Turns device sleep off, then loads the LoadMotion scene.
	/// </summary>
	public static IEnumerator PlayTheScene()
	{
		MemoryUtility.SetDeviceSleep( false );

		Application.LoadLevel( "LoadMotion" );
		yield return true;
	}
}
