/*
 * Turns a cut-scene camera toward the ball, the shooter or a target, in Update, LateUpdate or
 * FixedUpdate depending on its flags. With several look-at flags set, they run in the order ball,
 * shooter, target, so in snap mode the last one decides the rotation.
 */
using UnityEngine;


public class CutSceneCamera : MonoBehaviour
{
	public CutScene cutScene;

	public bool lookAtBall;
	public bool lookAtShooter;
	public bool lookAtTarget;

	public GameObject ball;
	private Transform shooter;
	public Transform target;

	public bool isFixed = false;
	public bool IsLateUpdate = false;
	public bool IsSmoothLookAt = false;
	private bool isForceLookAt = false;
	private static readonly float SMOOTH_ROTATE_DAMPING = 5.0f;

	void Awake()
	{
		// shooter stays null if the cut scene has none at Awake time.
		if (cutScene.shooter != null)
		{
			shooter = cutScene.shooter.transform;
		}
	}

	void LateUpdate()
	{
		if (IsLateUpdate)
		{
			// Clears the flag so Update's early return is skipped, reusing Update's logic at
			// LateUpdate time; Unity's own Update call returns at once while the flag is set.
			IsLateUpdate = false;
			Update();
			IsLateUpdate = true;
		}
	}

	void Update()
	{
		if (IsLateUpdate)
		{
			return;
		}

		if (isFixed)
		{
			return;
		}

		if (lookAtBall)
		{
			SmoothLookAt(ball.transform);
		}

		if (lookAtShooter)
		{
			SmoothLookAt(shooter);
		}

		if (lookAtTarget && target != null)
		{
			SmoothLookAt(target);
		}
	}

	void FixedUpdate()
	{
		// FixedUpdate handles only fixed cameras and Update skips them, so each camera is driven
		// by exactly one loop.
		if (isFixed == false)
		{
			return;
		}

		if (lookAtBall)
		{
			SmoothLookAt(ball.transform);
		}

		if (lookAtShooter)
		{
			SmoothLookAt(shooter);
		}

		if (lookAtTarget && target != null)
		{
			SmoothLookAt(target);
		}
	}

	public void ForceLookAt()
	{
		// １フレームのみ、LookAt を強制する
		this.isForceLookAt = true;
	}

	private void SmoothLookAt(Transform targetTrans)
	{
		// The force flag is used up by the first call, so with several look-at flags only the
		// first target snaps and the rest ease.
		bool isForceLookAt = this.isForceLookAt;
		this.isForceLookAt = false;

		if (isForceLookAt == false &&
			IsSmoothLookAt == true)
		{
			// カメラが突っ込むシチュエーションで動作
			var relativePos = Quaternion.LookRotation(targetTrans.position - this.transform.position);
			// Factor is 5 × deltaTime, e.g. about 0.083 at 60 fps, closing roughly 8% of the
			// remaining angle per frame.
			this.transform.rotation = Quaternion.Slerp(this.transform.rotation, relativePos, SMOOTH_ROTATE_DAMPING * Time.deltaTime);
		}
		else
		{
			this.gameObject.transform.LookAt(targetTrans);
		}
	}
}
