/*
 * Intercept variant of SkillEffect. Awake fixes skillID to Intercept. On entry only the
 * initiator's used skill is checked, with no layer switch and no IsValidThisTrigger, before the
 * same wait, skip recheck and spawning.
 */
using System.Collections;
using System.Collections.Generic;

#region Unity lib
using UnityEngine;
#endregion

// インターセプトの演出ギミック
public class SkillEffectForIntercept : SkillEffect
{
	public float ballEffDuration;

	void Awake()
	{
		cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
		skillID = Player.SkillID.Intercept;
	}

	IEnumerator OnTriggerEnter(Collider target)
	{
		if (SceneSkipButton.pushed)
			yield break;
		
		SkillTypeData[] typeData = SkillTypeDataManager.GetDataByLogicSkillId((int)skillID);
		if (typeData == null)
			yield break;
		
		FinishPattern result = cutScene.theResult;
		
		// Any layer or target passes, as long as the initiator skill belongs to Intercept's type
		// data.
		if (!FinishPatternUtil.IsContain(typeData, new int[]{ (int)result.initiaterUsedSkill }))
			yield break;
	
		if (waitTime > 0.0f)
		{
			yield return new WaitForSeconds(waitTime);
		}
		if (SceneSkipButton.pushed)
			yield break;
		
		var effect = Instantiate(effectPrefab, target.gameObject.transform.position, Quaternion.identity) as GameObject;
		
		if (isChildOfTarget)
		{
			effect.transform.parent = target.gameObject.transform;
		}
		// Uses EffectEmitterKai. The target instance gets duration as subDuration, while the ball
		// instance gets ballEffDuration as mainDuration.
		effect.GetComponent<EffectEmitterKai>().subDuration = duration;
		
		if (ballEffect)
		{
			var balleffect = Instantiate(effectPrefab, cutScene.theBall.transform.position, Quaternion.identity) as GameObject;
			balleffect.transform.parent = cutScene.theBall.transform;
			balleffect.GetComponent<EffectEmitterKai>().mainDuration = ballEffDuration;
			balleffect.GetComponent<TrailRenderer>().enabled = true;
		} 
		yield return true;
	}
	
	// Editor用の当たり判定表示
	void OnDrawGizmos()
	{
        Vector3 size = gameObject.GetComponent<BoxCollider>().size;
		Gizmos.color = gizmoColor;
		Gizmos.DrawCube(transform.position, size);
	}
}
