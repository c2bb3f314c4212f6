/*
 * Shows a number from 0 to 999 as digit sprites on a backing window sized to the digit count.
 * SetNumber clamps the value and caches it. It then picks one of three window textures and widths,
 * and places up to three digit objects around the window's position. Awake shows 0, which hides
 * everything.
 */
using UnityEngine;

// おまつり用BOF数メニューアイコン用
public class MenuNum : MonoBehaviour
{
	public GameObject num1Object;
	public GameObject num2Object;
	public GameObject num3Object;
	public GameObject window3Object;
	public Texture2D[] numberResources = new Texture2D[ 10 ];
	public Texture2D[] windowResources = new Texture2D[ 3 ];
	
	/// <summary>
	/// Upper clamp, matching the three digit objects.
	/// </summary>
	readonly int MAX_VALUE = 999;
	
	/// <summary>
	/// Starts at -1 so the SetNumber(0) call in Awake differs from the cache and hides the objects.
	/// </summary>
	private int num = -1;
	
// Use this for initialization
	void Awake ()
	{
		SetNumber( 0 );
	}
	
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

    public void SetNumber( int _num )
	{
		// Repeating the last value does nothing. The cache holds the clamped value, so a value
		// outside the range is reapplied on each call.
		if ( num != _num )
		{
			num = _num;
			if ( num < 0 )
			{
				num = 0;
			}
			else if ( num > MAX_VALUE )
			{
				num = MAX_VALUE;
			}
			
			// Zero hides the window and all digits rather than drawing "0".
			if ( num == 0 )
			{
				window3Object.renderer.enabled = false;
				num1Object.renderer.enabled = false;
				num2Object.renderer.enabled = false;
				num3Object.renderer.enabled = false;
			}
			else if ( num < 10 )
			{
				window3Object.renderer.enabled = true;
				window3Object.renderer.material.mainTexture = windowResources[ 0 ];
				window3Object.transform.localScale = new Vector3( 24, 24, 1 );
				
				num1Object.renderer.enabled = true;
				// num1 always shows the ones digit, num2 the tens and num3 the hundreds.
				num1Object.renderer.material.mainTexture = numberResources[ num ];
				// Digits sit at -0.1 z from the window. The x offsets spread them around its
				// centre, for example 57 gives 7 at +5 and 5 at -5 on a width of 32.
				num1Object.transform.position = window3Object.transform.position + new Vector3( 0, 0, -0.1f );
				
				num2Object.renderer.enabled = false;
	
				num3Object.renderer.enabled = false;
			}
			else if ( num < 100 )
			{
				window3Object.renderer.enabled = true;
				window3Object.renderer.material.mainTexture = windowResources[ 1 ];
				window3Object.transform.localScale = new Vector3( 32, 24, 1 );
				
				num1Object.renderer.enabled = true;
				num1Object.renderer.material.mainTexture = numberResources[ num % 10 ];
				num1Object.transform.position = window3Object.transform.position + new Vector3( 5, 0, -0.1f );
				
				num2Object.renderer.enabled = true;
				num2Object.renderer.material.mainTexture = numberResources[ num / 10 ];
				
				num2Object.transform.position = window3Object.transform.position;
				num2Object.transform.position = window3Object.transform.position + new Vector3( -5, 0, -0.1f );
				
				num3Object.renderer.enabled = false;
			}
			else
			{
				window3Object.renderer.enabled = true;
				window3Object.renderer.material.mainTexture = windowResources[ 2 ];
				window3Object.transform.localScale = new Vector3( 40, 24, 1 );
				
				num1Object.renderer.enabled = true;
				num1Object.renderer.material.mainTexture = numberResources[ num % 10 ];
				num1Object.transform.position = window3Object.transform.position + new Vector3( 10, 0, -0.1f );

				num2Object.renderer.enabled = true;
				num2Object.renderer.material.mainTexture = numberResources[ ( num / 10 ) % 10 ];
				num2Object.transform.position = window3Object.transform.position;
				num2Object.transform.position = window3Object.transform.position + new Vector3( 0, 0, -0.1f );

				num3Object.renderer.enabled = true;
				num3Object.renderer.material.mainTexture = numberResources[ num / 100 ];
				num3Object.transform.position = window3Object.transform.position;
				num3Object.transform.position = window3Object.transform.position + new Vector3( -10, 0, -0.1f );
			}
		}
    }
}
