/*
 * Keeps the attached camera's viewport rectangle, given as fractions of the screen, in step with
 * camRect. It is applied once at start and again whenever SetCamRect replaces it.
 */
using UnityEngine;

/// <summary>
/// スクロールリストを映すカメラの表示範囲
/// </summary>
public class ScrollListCameraController : MonoBehaviour
{
	public Rect camRect = new Rect(0f, 0f, 1f, 1f);		// 表示範囲(画面比)

	void Start()
	{
		ApplyCamRect();
	}

	/// <summary>
	/// 表示範囲を設定する
	/// </summary>
	public void SetCamRect(float x, float y, float w, float h)
	{
		camRect = new Rect(x, y, w, h);
		ApplyCamRect();
	}

	private void ApplyCamRect()
	{
		if (camera != null)
		{
			camera.rect = camRect;
		}
	}
}
