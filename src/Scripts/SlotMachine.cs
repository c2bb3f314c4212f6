/*
 * Runs a lever-driven slot machine. Setup fills the reel through SlotAnchor, stores the target
 * index and the callbacks, and shows the pulsing arrow. A downward drag on the lever disables it
 * and plays the lever swing. Halfway through the swing the reel and the white fade effect start,
 * and when the reel stops the exit effect starts. Each effect is spawned under EffectAnchor with
 * this object as its button listener. Clean(true) resets the machine for another spin, while
 * Clean(false) also destroys the slot.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class SlotMachine : MonoBehaviour
{
	public SlotAnchor SlotAnchor;

	public UIButton LeverButton;
	public GameObject LeverArmRoot;
	public GameObject LeverArrow;

	public GameObject EffectAnchor;

	public GameObject Effect_StartTo;
	public GameObject Effect_FadeOutToIn;
	public GameObject Effect_FadeIn;
	public GameObject Effect_StopToExit;

	public string DestoryTweenName = "EnergyBall";
	public float LeverDragThhreshold = 0.7f;
	public float RotateTime = 2.0f;
	public float WhiteOutDelay = 1.2f;

	bool mIsLeverEnabled = true;
	SlotEffectEmitter mEffect_StartTo = null;
	SlotEffectEmitter mEffect_FadeOutToIn = null;
	int mTargetItemIndex = -1;
	System.Action mOnClickTouchToExitCallback;
	System.Action mStartCallback;

	void Awake()
	{
	}

	public void Setup(List<SlotItem.Content> itemContents, int targetItemIndex, int textScaleCountDown, System.Action exitCallback, System.Action startCallback = null)
	{
		// 타겟 아이템의 위치를 기억해둔다
		mTargetItemIndex = targetItemIndex;

		SlotAnchor.CreateSlot(itemContents, targetItemIndex, textScaleCountDown, 1);
		mIsLeverEnabled = true;

		AnimateLeverArrow(true);

		mOnClickTouchToExitCallback = exitCallback;
		mStartCallback = startCallback;
	}

	public void ManualStop()
	{
		// Runs only when RotateTime is 0 and a fade-in prefab is assigned; otherwise the call does
		// nothing.
		if (RotateTime == 0 && Effect_FadeIn != null)
		{
			StartEffect(Effect_FadeIn, 0, (effEmitter) =>
			{
				if (mEffect_FadeOutToIn != null)
				{
					Destroy(mEffect_FadeOutToIn.gameObject);
					mEffect_FadeOutToIn = null;
				}

				// 뱅글뱅글 돌기 정지
				DeleteEnergyBall();

				// The exit effect starts only after the reel reports that it has stopped.
				SlotAnchor.StopSlot(() =>
				{
					StartEffect(Effect_StopToExit);
				});
			});
		}
	}

	public void Clean(bool isActive = false)
	{
		SlotAnchor.ResetSlot();
		SlotEffectEmitter[] effs = EffectAnchor.GetComponentsInChildren<SlotEffectEmitter>();
		foreach (SlotEffectEmitter eff in effs)
		{
			Destroy(eff.gameObject);
		}

		// Apart from Setup, this is the only path that re-enables the lever for another pull.
		if (isActive)
		{
			mIsLeverEnabled = true;
			AnimateLeverArrow(true);
		}
		else
		{
		SlotAnchor.DestroySlot();
		}
	}

	public void Pause(bool isPause)
	{
		SlotAnchor.PauseSlot(isPause);
	}

	public void ChangeTargetItem(int targetItemIndex)
	{
		// Stores the new index and passes it on in one expression, so TargetItemIndex always
		// matches what SlotAnchor received.
		SlotAnchor.ChangeTargetItem(mTargetItemIndex = targetItemIndex);
	}

	public int TargetItemIndex
	{
		get { return mTargetItemIndex; }
	}

	// 레버 화살표
	void AnimateLeverArrow(bool isStart)
	{
		// Stopping existing tweens first keeps repeated calls from stacking fade loops.
		iTween.Stop(LeverArrow);
		LeverArrow.SetActive(isStart);

		if (isStart)
		{
			// Sets alpha to 1 at once, then fades from 0 to 1 over one second on a loop, which
			// makes the arrow pulse.
			iTween.FadeUpdate(LeverArrow, 1.0f, 0.0f);

			iTween.FadeFrom(LeverArrow, iTween.Hash(
				"a", 0,
				"time", 1.0f,
				"easeType", iTween.EaseType.easeOutCirc,
				"loopType", iTween.LoopType.loop));
		}
	}

	void OnLeverButtonDrag()
	{
		if (!mIsLeverEnabled)
		{
			return;
		}

		POINTER_INFO ptr = new POINTER_INFO();
		UIManager.instance.GetPointer(LeverButton, ref ptr);

		// 레버가 내려가는 방향의 벡터구하기
		float dot = Vector3.Dot(Vector3.down, ptr.inputDelta.normalized);

		// The drag counts only when it points within about 45.6 degrees of straight down (cos
		// 45.6° ≈ 0.7 at the default threshold) and ptr.isTap is set.
		if (dot > LeverDragThhreshold && ptr.isTap)
		{
			// 조건을 만족하면 리버 돌아가기
			mIsLeverEnabled = false;
			// mIsLeverEnabled is already false at this point, so later drag events return early
			// and one pull starts one spin.
			AnimateLeverArrow(false);

			StartCoroutine(StartLeverAnim(() =>
			{
				// 슬롯머신 동작하기
				SlotAnchor.StartSlot(RotateTime, () =>
				{
					// 정지 시점에 동작하는 이펙트
					StartEffect(Effect_StopToExit);
				}, () =>
				{
					// 일정 시간이 지나면 꺼지기
					DeleteEnergyBall();
				});

				// 슬롯머신이 돌아가는 동시에 머신의 창구를 보면, 하얀이펙트가 진행되고 정지되면 꺼으면서 화살표 나오기
				StartEffect(Effect_FadeOutToIn, WhiteOutDelay, (effEmitter) =>
				{
					mEffect_FadeOutToIn = effEmitter;
				});
			}));

			// 배경 소리 재생
			if (mStartCallback != null)
			{
				mStartCallback();
			}
		}
	}

	IEnumerator StartLeverAnim(System.Action triggerCallback)
	{
		// 에너지 효과구체
		StartEffect(Effect_StartTo, 0, (effEmitter) =>
		{
			mEffect_StartTo = effEmitter;
		});

		// Worked swing: over 0.6 seconds the angle runs from 0 to 360 degrees, so cos goes 1, -1,
		// 1. The button's y is orig + 80·cos − 80, which dips 160 units at 180 degrees and then
		// returns. The arm dips 20 in y, 6 in x and 0.6 in y scale the same way.
		float duration = 0.3f * 2;
		float pastTime = 0;

		Vector3 buttonPos = LeverButton.transform.localPosition;
		float orgButtonPosY = buttonPos.y;
		float radiusButtonPos = 80;

		Vector3 armRootPos = LeverArmRoot.transform.localPosition;
		float orgArmRootPosY = armRootPos.y;
		float orgArmRootPosX = armRootPos.x;
		float radiusArmRootPosY = 10;
		float radiusArmRootPosX = 3;

		Vector3 armRootScl = LeverArmRoot.transform.localScale;
		float orgArmRootSclY = armRootScl.y;
		float radiusArmRootScl = 0.3f;

		bool isCallbacked = false;

		// 레버 버튼
		Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);

		while (true)
		{
			pastTime += Time.deltaTime;

			// 시간에 해당하는 각도(도)를 구한다
			float degree = Mathf.Lerp(0.0f, 360.0f, pastTime / duration);

			// 버튼의 위치 설정
			float cosVal = Mathf.Cos(Mathf.Deg2Rad * degree);
			buttonPos.y = cosVal * radiusButtonPos - radiusButtonPos + orgButtonPosY;
			LeverButton.transform.localPosition = buttonPos;

			// 레버팔
			armRootPos.y = cosVal * radiusArmRootPosY - radiusArmRootPosY + orgArmRootPosY;
			armRootPos.x = cosVal * radiusArmRootPosX - radiusArmRootPosX + orgArmRootPosX;
			armRootScl.y = cosVal * radiusArmRootScl - radiusArmRootScl + orgArmRootSclY;
			LeverArmRoot.transform.localPosition = armRootPos;
			LeverArmRoot.transform.localScale = armRootScl;

			// 각도가 180°가 지나면 동영상 시작(반바퀴째에 한번만)
			if (degree > 180.0f && !isCallbacked)
			{
				// The trigger fires once, on the first frame past 180 degrees (about 0.3 seconds
				// in), when the lever is at its lowest.
				isCallbacked = true;

				if (triggerCallback != null)
				{
					triggerCallback();
				}
			}

			// 종료조건 검사
			if (pastTime >= duration)
			{
				break;
			}

			yield return 0;
		}
	}

	void DeleteEnergyBall()
	{
		// Switching the looping tweens to no loop lets the energy ball finish its current cycle on
		// its own. The reference is then cleared, so a second call does nothing.
		if (mEffect_StartTo != null)
		{
			Transform[] trans = mEffect_StartTo.GetComponentsInChildren<Transform>();
			foreach (Transform tran in trans)
			{
				if (tran.name.Contains(DestoryTweenName))
				{
					iTween[] itweens = tran.GetComponents<iTween>();
					foreach (iTween itween in itweens)
					{
						itween.loopType = iTween.LoopType.none;
					}
				}
			}

			mEffect_StartTo = null;
		}
	}

	void StartEffect(GameObject effectPrefab, float delay = 0, System.Action<SlotEffectEmitter> createCallback = null)
	{
		// With a delay of 0 the coroutine reaches no yield, so the prefab is created at once,
		// inside StartCoroutine.
		StartCoroutine(WaitToCallback(delay, () =>
		{
			GameObject effObj = Instantiate(effectPrefab) as GameObject;
			Utility.SetParent(EffectAnchor, effObj);

			SlotEffectEmitter effEmitter = effObj.GetComponent<SlotEffectEmitter>();
			if (effEmitter != null)
			{
				// The listener is set right after Instantiate, before the emitter's Start
				// coroutine runs, so the emitter's buttons are pointed at this object.
				effEmitter.SetButtonEventListener(this);

				if (createCallback != null)
				{
					createCallback(effEmitter);
				}
			}
		}));
	}

	IEnumerator WaitToCallback(float waitTime, System.Action callback)
	{
		if (waitTime > 0)
		{
			yield return new WaitForSeconds(waitTime);
		}
		callback();
	}

	void OnClickTouchToExit()
	{
		// Forwards to the exit callback passed to Setup; does nothing if none was given.
		if (mOnClickTouchToExitCallback != null)
		{
			mOnClickTouchToExitCallback();
		}
	}
}
