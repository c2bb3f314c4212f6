/*
 * Sums real time since startup over Start and Stop pairs. Stop adds the running span to elapsed,
 * GetElapsed adds the live span while running, and Reset stops and clears.
 */
using System;
using UnityEngine;

/// <summary>
/// 経過時間の計測(起動からの実時間で測る)
/// </summary>
public class StopWatchTimer
{
	private bool isRunning = false;
	private float startTime = 0.0f;
	private TimeSpan elapsed = TimeSpan.Zero;

	/// <summary>
	/// 止めて経過時間を0にする
	/// </summary>
	public void Reset()
	{
		isRunning = false;
		elapsed = TimeSpan.Zero;
	}

	/// <summary>
	/// 計測を開始(再開)する
	/// </summary>
	public void Start()
	{
		// A repeated Start is ignored, so startTime is not moved and running time is not lost.
		if (isRunning)
		{
			return;
		}
		isRunning = true;
		startTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// 計測を止める
	/// </summary>
	public void Stop()
	{
		if (!isRunning)
		{
			return;
		}
		elapsed += TimeSpan.FromSeconds(Time.realtimeSinceStartup - startTime);
		isRunning = false;
	}

	/// <summary>
	/// 経過時間
	/// </summary>
	public TimeSpan GetElapsed()
	{
		if (isRunning)
		{
			return elapsed + TimeSpan.FromSeconds(Time.realtimeSinceStartup - startTime);
		}
		return elapsed;
	}
}
