/*
 * Fits cameras to a fixed 960:640 (3:2) game area by shrinking their normalized viewport rect.
 * setupCamera acts only when CheckGameScreen finds the screen narrower than 3:2; it then applies
 * calcAspect to every camera found. calcAspect letterboxes a narrower screen and pillarboxes a
 * wider one, always centring the kept area.
 */
using UnityEngine;
using System;

public class CameraUtility
{
	private const float GAME_SCREEN_WIDTH = 960.0f;
	private const float GAME_SCREEN_HEIGHT = 640.0f;

	// カメラのビューポート領域を設定
	public static void setupCamera() {
		if (CheckGameScreen()) {
			Camera[] cameras = UnityEngine.Object.FindObjectsOfType(typeof(Camera)) as Camera[];
			foreach (Camera camera in cameras) {
				calcAspect(camera);
			}
		}
	}

	// カメラのレターボックスを計算
	public static void calcAspect(Camera pCamera)
	{
		if ( null != pCamera) {
			float orgAspect = GAME_SCREEN_WIDTH / GAME_SCREEN_HEIGHT;
			float currAspect = ((float)Screen.width) / Screen.height;
			float scale = currAspect / orgAspect;
			Rect rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

			// Narrower than 3:2: a 4:3 screen gives 1.333 / 1.5 ≈ 0.889, so the view uses 0.889 of
			// the height starting at y ≈ 0.056.
			if (scale < 1.0f)
			{ 
				rect.x = 0.0f;
				rect.width = 1.0f;
				rect.y = (1.0f - scale) / 2.0f;
				rect.height = scale;
			}
			else
			{ 
				// Wider than 3:2: 16:9 gives 1.778 / 1.5 ≈ 1.185, inverted to ≈ 0.844 of the width
				// starting at x ≈ 0.078.
				scale = 1.0f / scale;
				rect.x = (1.0f - scale) / 2.0f;
				rect.width = scale;
				rect.y = 0.0f;
				rect.height = 1.0f;
			}

			pCamera.rect = rect;	
		}
	}

	// ゲーム表示領域が定義サイズのアスペクトを下回っているか
	public static bool CheckGameScreen() {
		bool result = false;
		float orgAspect = GAME_SCREEN_WIDTH / GAME_SCREEN_HEIGHT;
		float currAspect = ((float)Screen.width) / Screen.height;
		if (currAspect < orgAspect)
		{
			result = true;
		}
		return result;
	}
}
