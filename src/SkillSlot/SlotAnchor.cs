/*
 * Builds and spins a slot wheel of items arranged in a circle about this object's x axis. iTween
 * drives the free spin, and a coroutine drives the stop. CreateSlot repeats the contents until at
 * least SlotItemMinCount items exist and sizes the circle from SlotItemHeight. It also records the
 * rotation that brings the target item forward and pushes the camera's clip offset back by the
 * radius. StartSlot spins toward TargetDegree; StopSlot cancels that spin and eases into the
 * recorded rotation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SlotAnchor : MonoBehaviour
{
	public int SlotItemHeight = 80;
	public int SlotItemMinCount = 30;
	
	public GameObject SlotItemPrefab = null;
	public GuiCameraClipController SlotCamera = null;
	
	public float Duration = 3.0f;
	public iTween.EaseType EasingType = iTween.EaseType.easeInCirc;
	public float TargetDegree = -360 * 10;
	
	public float StopDuration = 2.0f;
	
	private Quaternion mTargetAngle = Quaternion.identity;
	private Vector3 mOrgPosition = Vector3.zero;
	private Quaternion mOrgRotation = Quaternion.identity;
	private float mOrgCenterOffsetZ;
	
	private int mItemCount;
	
	private void Awake()
	{
		mOrgPosition = transform.localPosition;
		mOrgRotation = transform.localRotation;
		mOrgCenterOffsetZ = SlotCamera.centerOffset.z;
	}
	
	public void CreateSlot(List<SlotItem.Content> itemContents, int targetItemIndex, int textScaleCountDown, int roundCount = 1)
	{
		int itemContentCount = itemContents.Count;
		// An out-of-range target leaves any existing wheel untouched.
		if (targetItemIndex < 0 || targetItemIndex >= itemContentCount)
		{
			return;
		}
		
		DestroySlot();
		
		int _itemContentCount = itemContentCount;
		
		if (SlotItemMinCount > itemContentCount)
		{
			// Contents repeat a whole number of times: 3 contents become 30 items, and 7 contents
			// become 7 × ceil(4.29) = 35.
			itemContentCount *= Mathf.CeilToInt((float) SlotItemMinCount / (float) itemContentCount);
		}
		
		mItemCount = itemContentCount;
		
		// SlotItemHeight times the count is the circumference, and dividing by 2π gives the
		// radius. For example, 30 items of height 80 give 2400 and about 382.
		float radius = SlotItemHeight * itemContentCount;
		float distance = radius / (2 * Mathf.PI);
		
		// With 30 items, each item sits 12 degrees from the next.
		float oneDegree = 360.0f / itemContentCount;
		
		int itemContentIdx = 0;
		
		for (int i = 0; i < itemContentCount; ++i)
		{
            float angle = oneDegree * i;
			
			Quaternion localRotation = Quaternion.Euler(-angle, 0, 0);
			Vector3 offsetPos = localRotation * new Vector3(0, 0, -distance);
			
			Vector3 itemPosition = offsetPos + transform.localPosition;
			
			GameObject item = Instantiate(SlotItemPrefab, itemPosition, Quaternion.identity) as GameObject;
			item.transform.parent = transform;
			item.transform.LookAt(transform);
			if (angle > 90 && angle < 270)
			{
				item.transform.Rotate(0, 0, 180);
			}

			if (i == targetItemIndex)
			{
				// The target is the first copy, because targetItemIndex is below the original
				// content count. With the default negative TargetDegree, the sign makes this
				// Euler(+angle).
				mTargetAngle = Quaternion.Euler(-angle * Mathf.Sign(TargetDegree), 0, 0);
			}
			
			item.GetComponent<SlotItem>().SetContent(itemContents[itemContentIdx], textScaleCountDown);
			itemContentIdx++;
			// The modulo cycles the contents in order, so 3 contents give 0, 1, 2, 0, 1, 2 and so
			// on around the wheel.
			itemContentIdx %= _itemContentCount;
		}

		transform.localPosition = mOrgPosition;
		// The anchor returns to its start and moves distance along its own z, carrying its
		// children. The camera's center offset then drops by the same distance.
		transform.Translate(0, 0, distance);
		
		transform.localRotation = mOrgRotation;
		// The wheel starts turned roundCount item steps from its original rotation.
		transform.Rotate(oneDegree * roundCount, 0, 0);
		
		SlotCamera.centerOffset.z = mOrgCenterOffsetZ - distance;
		SlotCamera.UpdateSetting();
	}

	public void DestroySlot()
	{
		SlotItem[] items = gameObject.GetComponentsInChildren<SlotItem>(true);
		foreach(SlotItem item in items)
		{
			Destroy(item.gameObject);
		}
	}
	
	public void ChangeTargetItem(int targetItemIndex)
	{
		if (mItemCount <= 0)
		{
			return;
		}

		float oneDegree = 360.0f / mItemCount;
		
		// For an index inside the wheel this equals Euler(-oneDegree × index × sign). An index out
		// of range keeps the previous target.
		for (int i = 0; i < mItemCount; ++i)
		{
            float angle = oneDegree * i;
			
			if (i == targetItemIndex)
			{
				mTargetAngle = Quaternion.Euler(-angle * Mathf.Sign(TargetDegree), 0, 0);
				break;
			}
		}
	}

	public void StartSlot(float autoStopAtTime = 0.0f, System.Action stopCallback = null, System.Action stopTriggerCallback = null)
	{
		iTween.RotateTo(gameObject, iTween.Hash(
			"x", TargetDegree,
			"time", Duration,
			"easeType", EasingType,
			"islocal", true
		));
		
		// A positive autoStopAtTime fires the trigger callback and then StopSlot after that many
		// seconds. Otherwise the spin runs until StopSlot is called.
		if (autoStopAtTime > 0.0f)
		{
			StartCoroutine(WaitToCallback(autoStopAtTime, () => {
				if (stopTriggerCallback != null)
				{
					stopTriggerCallback();
				}
				
				StopSlot(stopCallback);
			}));
		}
	}

	public void StopSlot(System.Action stopCallback = null)
	{
		iTween.Stop(gameObject);

		// Quaternion.Slerp takes the shorter arc. Starting 179 degrees short, rather than 180,
		// makes that arc run in the spin's direction.
		Quaternion fromAngle = mTargetAngle * Quaternion.Euler(-179 * Mathf.Sign(TargetDegree), 0, 0);
		StartCoroutine(Rotate(fromAngle, mTargetAngle, StopDuration, stopCallback));
	}
	
	public void PauseSlot(bool isPause)
	{
		if(isPause)
		{
			iTween.Pause(gameObject);
		}
		else
		{
			iTween.Resume(gameObject);
		}
	}
	
	public void ResetSlot()
	{
		iTween.Stop(gameObject);
		transform.localRotation = mOrgRotation;
	}

	private IEnumerator Rotate(Quaternion fromAngle, Quaternion toAngle, float duration, System.Action callback)
	{
		float pastTime = 0.0f;
		while (true)
		{
			pastTime += Time.deltaTime;
			
			// With start 0 and target 1, this gives 1 - (1 - f)^4, where f is elapsed time over
			// duration. Halfway through, that is 0.9375.
			float t = EaseOut(0, 1, duration, pastTime);
			transform.localRotation = Quaternion.Slerp(fromAngle, toAngle, t);
			
			// EaseOut returns exactly the target once the elapsed time reaches the duration, so
			// the loop ends on that frame.
			if (t >= 1.0f)
			{
				break;
			}
			
			yield return 0;
		}
		
		if (callback != null)
		{
			callback();
		}
	}

	private float EaseOut (float startValue, float targetValue, float duration, float timeSinceStart)
	{
		float distanceBetween = startValue;
		if( timeSinceStart > 0 && timeSinceStart < duration )  // safety thing, can't ease before time has elapsed, etc
		{
			float timeSinceStartFrac = timeSinceStart / duration;
			targetValue -= startValue;
			timeSinceStartFrac -= 1;
			targetValue -= startValue;
			distanceBetween = -targetValue * ( timeSinceStartFrac * timeSinceStartFrac * timeSinceStartFrac * timeSinceStartFrac - 1) + startValue;
		}
		else if( timeSinceStart >= duration )
		{
			distanceBetween = targetValue;
		}
		return distanceBetween;
	}

	private IEnumerator WaitToCallback(float waitTime, System.Action callback)
	{
		if (waitTime > 0.0f)
		{
			yield return new WaitForSeconds(waitTime);
		}
		
		callback();
	}
}
