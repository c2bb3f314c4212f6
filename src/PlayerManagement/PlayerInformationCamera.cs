/*
 * Sets this camera's viewport to an area_x by area_y box whose center lies (pos_x, pos_y) from the
 * screen center, in UI-camera units. On screens where CheckGameScreen is true, the box is scaled
 * once by the device aspect relative to 720:480, and updates stop after two frames.
 */
using UnityEngine;

public class PlayerInformationCamera : MonoBehaviour
{
	public float area_x = 400.0f;
	public float area_y = 240.0f;
	public float pos_x  = -230;
	public float pos_y  = -50;
	
	public int isSet; 
	
	void Awake()
	{
		isSet = 0;
	}
	
	void Start()
	{
		this.UpdateSetting();
	}
	void Update()
	{
		this.UpdateSetting();
	}
	
	public void UpdateSetting()
	{
		Rect rect = this.camera.rect;

		float height;
		float width;
		// UIカメラを取得. 解像度計算.
		Camera camera = Utility.CalcUiCameraScreenSize( out width, out height );
		if ( camera == null ) { return; }
		
		float aspectBase = 720.0f / 480.0f;											// ベースのアスペクト比	
		float aspect = ( (float)Screen.width / (float)Screen.height );				// デバイスのアスペクト比
		float aspectRatio = aspect / aspectBase;									// 比率
		
		// iPadかどうか
		if( CameraUtility.CheckGameScreen() )
		{
			if( 0 == isSet )
			{
				area_x *= aspectRatio;
				area_y *= aspectRatio;
				pos_x *= aspectRatio;
				pos_y *= aspectRatio;
			}
			if( 2 <= isSet ) return;
			isSet++;
		}
		
		float w = area_x / width;
		float h = area_y / height;
		
		// With a 720×480 UI size and the defaults, x = (360 - 230 - 200) / 720 ≈ -0.097, y = (240
		// - 50 - 120) / 480 ≈ 0.146, w ≈ 0.556 and h = 0.5.
		float x = ((width / 2.0f + pos_x - (area_x/2.0f)) / width);
		float y = ((height / 2.0f + pos_y - (area_y/2.0f)) / height);
		
		this.camera.rect = new Rect( x, y, w, h );
	}
}
