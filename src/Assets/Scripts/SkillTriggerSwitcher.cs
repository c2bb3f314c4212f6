/*
 * At Awake, walks triggerElements once. A box flagged isDestroy is destroyed; otherwise a non-NULL
 * replaceSkillId is written into the box's trigger component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 召喚必殺技のスキルを切り替えるスクリプト
/// </summary>
public class SkillTriggerSwitcher : MonoBehaviour
{
	[Serializable]
	public class Element
	{
		public GameObject triggerBox;
		public bool isDestroy; // 召喚必殺技で削除されるか
		public Player.SkillID replaceSkillId;
	};
	
	public List<Element> triggerElements = new List<Element>();
	
	void Awake()
	{
		foreach (var element in this.triggerElements)
		{
			if (element == null)
				continue;
			else if (element.isDestroy)
				Destroy(element.triggerBox);
			else if (element.replaceSkillId != Player.SkillID.NULL)
			{
				var skillEffect = element.triggerBox.GetComponent<SkillEffect>();
				var showParamEffect = element.triggerBox.GetComponent<ShowParameterTriggerKai>();
				var moveTrigger = element.triggerBox.GetComponent<MoveTrigger>();
				var animTrigger = element.triggerBox.GetComponent<AnimationTrigger>();
				
				// Only the first component found gets the id, checked in this order.
				// GetComponent<SkillEffect> also finds subclasses such as SkillEffectForIntercept.
				if (skillEffect != null)
					skillEffect.skillID = element.replaceSkillId;
				else if (showParamEffect != null)
					showParamEffect.skillID = element.replaceSkillId;
				else if (moveTrigger != null)
					moveTrigger.skillFlag = element.replaceSkillId;
				else if (animTrigger != null)
					animTrigger.skillFlag = element.replaceSkillId;
			}
		}
	}
}
