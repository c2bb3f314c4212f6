/*
 * Shows a countdown label driven by real time rather than scaled game time. Create instantiates it
 * under an anchor with a colour, an alignment and an optional timeout callback. The object stays
 * inactive until one of the Startup overloads sets the total span and the seconds already elapsed.
 * Each Update adds the real seconds since the previous frame and redraws through SetLeftTime,
 * whose true result fires the timeout callback.
 */
using System;
using UnityEngine;

public class RtmLeftTime : MonoBehaviour
{
	private static readonly float PAST_TIME_LIMIT = 86400f;

	public Label mLabelTime;

	private float mPastTime;

	private float mLastTime;

	private Action mTimeOutCallback;

	private TimeSpan mFixedLeftTime = TimeSpan.Zero;

	private string mCaption = string.Empty;

	private void Awake()
	{
		base.gameObject.SetActive(false);
	}

	private void Start()
	{
		this.mLastTime = Time.realtimeSinceStartup;
	}

	private void Update()
	{
		float num = Time.realtimeSinceStartup - this.mLastTime;
		this.mLastTime = Time.realtimeSinceStartup;
		// Clamped to 0..86400 seconds (one day) so the elapsed total stays bounded.
		this.mPastTime = Mathf.Clamp(this.mPastTime + num, 0f, RtmLeftTime.PAST_TIME_LIMIT);
		if (RtmLeftTime.SetLeftTime(this.mLabelTime, this.mFixedLeftTime, this.mPastTime, this.mCaption) && this.mTimeOutCallback != null)
		{
			this.mTimeOutCallback();
			// Cleared after the call so the timeout fires only once, even though later frames keep
			// reporting zero.
			this.mTimeOutCallback = null;
		}
	}

	public void Startup(DateTime currTime, DateTime endTime, float pastTime, string caption = "")
	{
		base.gameObject.SetActive(true);
		this.mFixedLeftTime = endTime - currTime;
		this.mPastTime = pastTime;
		// Reset so that real time passed before this call is not added on the next Update.
		this.mLastTime = Time.realtimeSinceStartup;
		this.mCaption = caption;
	}

	public void Startup(TimeSpan fixedLeftTime, float pastTime, string caption = "")
	{
		base.gameObject.SetActive(true);
		this.mFixedLeftTime = fixedLeftTime;
		this.mPastTime = pastTime;
		this.mLastTime = Time.realtimeSinceStartup;
		this.mCaption = caption;
	}

	public static RtmLeftTime Create(GameObject prefab, GameObject anchor, Color color, Label.Align align = Label.Align.Center, Action timeOutCallback = null)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(prefab) as GameObject;
		Utility.SetParent(anchor, gameObject);
		RtmLeftTime component = gameObject.GetComponent<RtmLeftTime>();
		component.mLabelTime.textColor = color;
		component.mLabelTime.drawAlign = align;
		component.mTimeOutCallback = timeOutCallback;
		return component;
	}

	public static void Destroy(RtmLeftTime leftTime)
	{
		UnityEngine.Object.Destroy(leftTime.gameObject);
	}

	public static bool SetLeftTime(Label labelTime, TimeSpan fixedLeftTime, float pastTime, string caption = "")
	{
		// Whole elapsed seconds are subtracted, and minutes are Hours*60+Minutes, so whole days
		// are not counted. Example: a fixed span of 300s and pastTime 125.7 give 175s, which is 2
		// minutes 55 seconds and uses the minutes-and-seconds text. Once elapsed time passes 300,
		// both parts go negative and are shown as 0.
		TimeSpan timeSpan = fixedLeftTime.Subtract(new TimeSpan(0, 0, (int)pastTime));
		int num = timeSpan.Hours * 60 + timeSpan.Minutes;
		int num2 = timeSpan.Seconds;
		if (num < 0 || num2 < 0)
		{
			num = 0;
			num2 = 0;
		}
		if (labelTime != null)
		{
			labelTime.Text = caption + string.Format(TextDataManager.Change((num <= 0) ? "C_REALTIME_MATCH_TIME_LEFT_SECOND" : "C_REALTIME_MATCH_TIME_LEFT_MIN_SEC"), num, num2);
		}
		// A zero fixed span never reports timeout, so it acts as having no deadline.
		return !fixedLeftTime.Equals(TimeSpan.Zero) && num <= 0 && num2 <= 0;
	}
}
