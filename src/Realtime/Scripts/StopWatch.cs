/*
 * Keeps named real-time stopwatches in a static dictionary, each on its own GameObject that is
 * kept across scene loads. Start creates or reuses the entry for an id and zeroes it. LateUpdate
 * adds real seconds each frame, capped at 86400. LapTime reads the total, and Stop removes and
 * destroys the entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StopWatch : MonoBehaviour
{
	private static Dictionary<string, StopWatch> sStopWatchList = new Dictionary<string, StopWatch>();

	private static readonly float PAST_TIME_LIMIT = 86400f;

	private float mPastTime;

	private float mLastTime;

	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		this.mLastTime = Time.realtimeSinceStartup;
	}

	private void LateUpdate()
	{
		float num = Time.realtimeSinceStartup - this.mLastTime;
		this.mLastTime = Time.realtimeSinceStartup;
		this.mPastTime = Mathf.Clamp(this.mPastTime + num, 0f, StopWatch.PAST_TIME_LIMIT);
	}

	public static void Start(string id)
	{
		StopWatch stopWatch;
		if (!StopWatch.sStopWatchList.TryGetValue(id, out stopWatch))
		{
			GameObject gameObject = new GameObject(string.Format("StopWatch({0})", id));
			stopWatch = gameObject.AddComponent<StopWatch>();
			StopWatch.sStopWatchList.Add(id, stopWatch);
		}
		stopWatch.mPastTime = 0f;
		stopWatch.mLastTime = Time.realtimeSinceStartup;
	}

	public static void Stop(string id)
	{
		StopWatch stopWatch;
		if (StopWatch.sStopWatchList.TryGetValue(id, out stopWatch))
		{
			StopWatch.sStopWatchList.Remove(id);
			UnityEngine.Object.Destroy(stopWatch.gameObject);
		}
	}

	public static float LapTime(string id, bool isUpdate = true)
	{
		StopWatch stopWatch;
		if (StopWatch.sStopWatchList.TryGetValue(id, out stopWatch))
		{
			if (isUpdate)
			{
				// Brings the total up to this moment when it is read mid-frame; the later
				// LateUpdate then adds only the rest of the frame.
				stopWatch.LateUpdate();
			}
			return stopWatch.mPastTime;
		}
		return 0f;
	}
}
