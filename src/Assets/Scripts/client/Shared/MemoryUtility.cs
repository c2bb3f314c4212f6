using System;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// メモリ・端末まわりの処理
/// </summary>
public static class MemoryUtility
{
	/// <summary>
	/// ガベージコレクションを実行する
	/// </summary>
	public static void SystemGC()
	{
		GC.Collect();
		GC.WaitForPendingFinalizers();
	}

	/// <summary>
	/// 端末のスリープを許可するかどうか
	/// </summary>
	/// <param name="enable">true:スリープする false:スリープしない</param>
	public static void SetDeviceSleep(bool enable)
	{
		Screen.sleepTimeout = enable ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
	}

	/// <summary>
	/// 空きメモリ(KB)
	/// </summary>
	public static ulong GetFreeMemory()
	{
		long available = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
		long used;
		using (Process process = Process.GetCurrentProcess())
		{
			used = process.WorkingSet64;
		}
		long free = available - used;
		return (free > 0) ? (ulong)free / 1024ul : 0ul;
	}

	/// <summary>
	/// 解放可能なメモリ(KB). 区別しない環境では0
	/// </summary>
	public static ulong GetInactiveMemory()
	{
		return 0ul;
	}
}
