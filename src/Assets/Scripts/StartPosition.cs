/*
 * Draws a one-unit gizmo cube in gizmoColor at this object's position.
 */
using UnityEngine;

// 必殺技の開始場所
public class StartPosition : MonoBehaviour
{
	public Color	gizmoColor;

	// Editor用の当たり判定表示
	void OnDrawGizmos()
	{
		Gizmos.color = gizmoColor;
		Gizmos.DrawCube(transform.position, new Vector3(1.0f, 1.0f, 1.0f));
	}
}
