/*
 * Fits this camera's viewport rect to a rectangle of area_x by area_y GUI units, centred at
 * centerOffset measured from the screen centre, and sets the camera's local z to minus
 * centerOffset.z. The setting is applied in Start, on demand, or every frame while the update flag
 * is on.
 */
using UnityEngine;

/// <summary>
/// GUI上の矩形に合わせてカメラの描画範囲(rect)を切り取る
/// </summary>
public class GuiCameraClipController : MonoBehaviour
{
	/// <summary>
	/// 切り取る範囲の中心(GUI座標)とカメラの距離
	/// </summary>
	public class CenterPosition
	{
		public float x;		// 中心X
		public float y;		// 中心Y
		public float z;		// カメラの距離

		public CenterPosition( float _x, float _y, float _z )
		{
			x = _x;
			y = _y;
			z = _z;
		}
	}

	public float area_x = 400.0f;					// 切り取る幅(GUI座標)
	public float area_y = 240.0f;					// 切り取る高さ(GUI座標)
	public Vector3 centerOffset = Vector3.zero;		// 中心(GUI座標)、zはカメラの距離

	private bool isUpdateSetting = false;			// 毎フレーム更新するか

	void Start()
	{
		this.UpdateSetting();
	}

	void Update()
	{
		if( isUpdateSetting )
		{
			this.UpdateSetting();
		}
	}

	/// <summary>
	/// 中心を設定して更新する
	/// </summary>
	public void UpdateSetting( CenterPosition _center )
	{
		centerOffset = new Vector3( _center.x, _center.y, _center.z );
		this.UpdateSetting();
	}

	/// <summary>
	/// 毎フレーム更新しているか
	/// </summary>
	public bool getUpdateSetting()
	{
		return isUpdateSetting;
	}

	/// <summary>
	/// 毎フレーム更新するか
	/// </summary>
	public void setUpdateSetting( bool _flag )
	{
		isUpdateSetting = _flag;
	}

	/// <summary>
	/// カメラの描画範囲と距離を更新する
	/// </summary>
	public void UpdateSetting()
	{
		Vector3 pos = this.transform.localPosition;
		// The distance is set before the camera check below, so it changes even when that check
		// returns early.
		this.transform.localPosition = new Vector3( pos.x, pos.y, -centerOffset.z );

		float height;
		float width;
		// UIカメラを取得. 解像度計算.
		Camera uiCamera = Utility.CalcUiCameraScreenSize( out width, out height );
		if ( uiCamera == null || this.camera == null ) { return; }

		// Converts to normalized viewport units. For example, a 960 by 640 UI screen, a 400 by 240
		// area and a zero offset give w 0.417, h 0.375, x (480 - 200) / 960 = 0.292 and y (320 -
		// 120) / 640 = 0.3125.
		float w = area_x / width;
		float h = area_y / height;

		float x = ((width / 2.0f + centerOffset.x - (area_x/2.0f)) / width);
		float y = ((height / 2.0f + centerOffset.y - (area_y/2.0f)) / height);

		this.camera.rect = new Rect( x, y, w, h );
	}
}
