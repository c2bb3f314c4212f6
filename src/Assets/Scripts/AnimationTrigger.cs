using UnityEngine;

// 必殺技演出でアニメーションを切り替えるトリガー
public class AnimationTrigger : Triggers
{
	// 演出対象の必殺技(SkillTriggerSwitcher で召喚必殺技に差し替えられる)
	public Player.SkillID skillFlag;
}
