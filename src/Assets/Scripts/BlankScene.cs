using UnityEngine;

public class BlankScene : MonoBehaviour
{
	public void Awake()
	{
		// Frees assets left by the previous scene before the next level loads.
		Resources.UnloadUnusedAssets();
		GameStateManager.LoadLevelAndEffect( "Team" );
		CameraUtility.setupCamera();
	}
	
	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
		
	}
	public void OnDestroy()
	{
	}
}
