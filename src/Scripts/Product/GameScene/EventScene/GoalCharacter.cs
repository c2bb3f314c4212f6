/*
 * Animates a goal celebration: in Awake each of six objects, four model objects and two
 * exclamation marks, gets an iTween path move and an added rotation set by its own group of
 * inspector fields. Start waits until gModel has no iTween component left, pauses 0.2 s, detaches
 * this object from its parent and swings the parent's camera 120 degrees around Y over one second
 * with Interpolator.shakedEaseIn.
 */
using UnityEngine;
using System.Collections;

public class GoalCharacter : MonoBehaviour
{
	public GameObject gModel;
	public GameObject oModel;
	public GameObject aModel;
	public GameObject lModel;
	public GameObject exclamationA;
	public GameObject exclamationB;
	public GameObject light;

	//G
	public string pathG;
	public float speedG;
	public iTween.EaseType easeTypeG;
	public Vector3 rotationG;
	public float rotationTimeG;
	public iTween.EaseType rotationEaseTypeG;

	//O
	public string pathO;
	public float speedO;
	public iTween.EaseType easeTypeO;
	public Vector3 rotationO;
	public float rotationTimeO;
	public iTween.EaseType rotationEaseTypeO;

	//A
	public string pathA;
	public float speedA;
	public iTween.EaseType easeTypeA;
	public Vector3 rotationA;
	public float rotationTimeA;
	public iTween.EaseType rotationEaseTypeA;

	//L
	public string pathL;
	public float speedL;
	public iTween.EaseType easeTypeL;
	public Vector3 rotationL;
	public float rotationTimeL;
	public iTween.EaseType rotationEaseTypeL;

	//ExclamationA
	public string pathEX_A;
	public float speedEX_A;
	public iTween.EaseType easeTypeEX_A;
	public Vector3 rotationEX_A;
	public float rotationTimeEX_A;
	public iTween.EaseType rotationEaseTypeEX_A;

	//ExclamationB
	public string pathEX_B;
	public float speedEX_B;
	public iTween.EaseType easeTypeEX_B;
	public Vector3 rotationEX_B;
	public float rotationTimeEX_B;
	public iTween.EaseType rotationEaseTypeEX_B;

	/// <summary>
	/// Each move follows a named iTweenPath at a given speed, so its duration depends on path
	/// length; movetopath false means iTween adds no leg from the current position to the path's
	/// first node.
	/// </summary>
	private void Awake()
	{
		//アニメーションパスに沿って移動してね
		iTween.MoveTo(gModel, iTween.Hash(
			"path", iTweenPath.GetPath(this.pathG),
			"speed", this.speedG,
			"easetype", this.easeTypeG,
			"movetopath", false
			));

		// The rotation runs alongside the move on the same object, with its own time and ease.
		iTween.RotateAdd(gModel, iTween.Hash(
			"amount", rotationG,
			"time", rotationTimeG,
			"easetype", rotationEaseTypeG
		));

		iTween.MoveTo(oModel, iTween.Hash(
			"path", iTweenPath.GetPath(this.pathO),
			"speed", this.speedO,
			"easetype", this.easeTypeO,
			"movetopath", false
			));

		iTween.RotateAdd(oModel, iTween.Hash(
			"amount", rotationO,
			"time", rotationTimeO,
			"easetype", rotationEaseTypeO
		));

		iTween.MoveTo(aModel, iTween.Hash(
			"path", iTweenPath.GetPath(pathA),
			"speed", this.speedA,
			"easetype", this.easeTypeA,
			"movetopath", false
			));

		iTween.RotateAdd(aModel, iTween.Hash(
			"amount", rotationA,
			"time", rotationTimeA,
			"easetype", rotationEaseTypeA
		));

		iTween.MoveTo(lModel, iTween.Hash(
			"path", iTweenPath.GetPath(this.pathL),
			"speed", this.speedL,
			"easetype", this.easeTypeL,
			"movetopath", false
			));

		iTween.RotateAdd(lModel, iTween.Hash(
			"amount", rotationL,
			"time", rotationTimeL,
			"easetype", rotationEaseTypeL
		));

		//以下、感嘆符
		iTween.MoveTo(exclamationA, iTween.Hash(
			"path", iTweenPath.GetPath(this.pathEX_A),
			"speed", this.speedEX_A,
			"easetype", this.easeTypeEX_A,
			"movetopath", false
			));

		iTween.RotateAdd(exclamationA, iTween.Hash(
			"amount", rotationEX_A,
			"time", rotationTimeEX_A,
			"easetype", rotationEaseTypeEX_A
		));

		iTween.MoveTo(exclamationB, iTween.Hash(
			"path", iTweenPath.GetPath(this.pathEX_B),
			"speed", this.speedEX_B,
			"easetype", this.easeTypeEX_B,
			"movetopath", false
			));

		iTween.RotateAdd(exclamationB, iTween.Hash(
			"amount", rotationEX_B,
			"time", rotationTimeEX_B,
			"easetype", rotationEaseTypeEX_B
		));
	}

	private IEnumerator Start()
	{
		// Only gModel is polled: the wait ends once all its tweens are done, whatever the other
		// objects are doing.
		while (gModel.GetComponent<iTween>() != null)
		{
			yield return 0;
		}

		yield return new WaitForSeconds(0.2f);

		// The camera is taken from the parent before detaching, since this object leaves that
		// hierarchy next.
		var goalCam = transform.parent.gameObject.camera;
		// Detaching keeps this object's world position, so rotating the camera below does not
		// carry it along.
		this.transform.parent = null;
		
		float duration = 1f;
		var pastTime = 0.0f;
		while (true)
		{
			pastTime += Time.deltaTime;
			// Arguments are start 0, end 120 degrees, duration and elapsed time; the loop stops on
			// the first frame pastTime reaches duration, after applying that frame's angle.
			float angle = Interpolator.shakedEaseIn(0f, 120f, duration, pastTime);

			// localRotation is replaced, not added to, so any X or Z tilt the camera had is
			// dropped.
			goalCam.transform.localRotation = Quaternion.Euler(0f, angle, 0f);
			if (pastTime >= duration)
			{
				break;
			}
			yield return 0;
		}
	}
}
