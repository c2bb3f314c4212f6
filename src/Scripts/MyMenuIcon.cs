using UnityEngine;

// おまつり用メニューアイコン用
public class MenuIcon : MonoBehaviour
{
	public Texture2D windowResources;
	public GameObject windowObject;
	
	// Use this for initialization
	void Awake ()
	{
		// Hidden until SetIcon(true) is called.
		SetIcon( false );
	}
	
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void SetIcon( bool disp )
	{
        if ( !disp )
		{
			windowObject.renderer.enabled = false;
		}
		else
		{
			windowObject.renderer.enabled = true;
			windowObject.renderer.material.mainTexture = windowResources;
			// The fixed 24 by 24 size is applied only when shown.
			windowObject.transform.localScale = new Vector3( 24, 24, 1 );
		}

	}
}
