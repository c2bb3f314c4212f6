using UnityEngine;

/// <summary>
/// 「MISSION COMPLETE」の演出(「MISSION CLEAR」と同じ動きで、表示したまま待つ時間が長い)
/// </summary>
public class T2_MissionComplete : T2_MissionClear {

	public T2_MissionComplete()
	{
		STEP2_WAIT = 2.0f;
	}
}
