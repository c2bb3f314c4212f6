/*
 * Decides at Start whether this object stays active. With FlagKind None nothing changes; with
 * Reverse it is kept only when the effective reverse state equals IsSwitch.
 */
using UnityEngine;

public class CutSceneTriggerSwitcher : MonoBehaviour
{
	public enum Kind
	{
		None = -1,
		Reverse = 0,
	}

	public bool IsSwitch = false;
	public Kind FlagKind = Kind.None;

	private void Start()
	{
		var isCurrActive = this.gameObject.activeSelf;
		var cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;

		if (FlagKind == Kind.Reverse)
		{
			// The state flips for the second half and again when the shown team is not the
			// result's player team; both together cancel out.
			var changeReverseFlag = cutScene.is2ndHalf ^ (cutScene.team != cutScene.theResult.playerTeam);
			// Objects without a CameraTrigger ignore that flip and use reverseFlag alone.
			if(GetComponent<CameraTrigger>()==null)changeReverseFlag = false;
			if ((cutScene.theResult.reverseFlag ^ changeReverseFlag) != IsSwitch)
			{
				// 反転してて、IsSwitch = false
				// 反転してなくて、Is Switch = true
				// 両方ともスキップ
				isCurrActive = false;
			}
		}

		if (this.gameObject.activeSelf != isCurrActive)
		{
			this.gameObject.SetActive(isCurrActive);
		}
	}
}
