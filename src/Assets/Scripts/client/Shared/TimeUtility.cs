/*
 * Calls a callback after a given number of frames through a coroutine on the passed MonoBehaviour,
 * and returns that Coroutine so it can be stopped.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 時間まわりの処理
/// </summary>
public static class TimeUtility
{
	/// <summary>
	/// 指定フレーム後にコールバックを呼ぶ
	/// </summary>
	/// <param name="mb">コルーチンを動かすスクリプト</param>
	/// <param name="frame">待つフレーム数</param>
	/// <param name="callback">コールバック</param>
	public static Coroutine FrameToCallback(MonoBehaviour mb, int frame, Action callback)
	{
		return mb.StartCoroutine(FrameToCallbackProcess(frame, callback));
	}

	private static IEnumerator FrameToCallbackProcess(int frame, Action callback)
	{
		// With frame 0 or less, the callback runs inside StartCoroutine itself.
		for (int i = 0; i < frame; ++i)
		{
			yield return null;
		}
		if (callback != null)
		{
			callback();
		}
	}
}
