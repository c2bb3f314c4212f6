/*
 * A trigger volume for a special-move cut scene. When a collider enters, a coroutine reads the
 * finished result from the CutScene cached in Awake and picks the skill slot by this object's
 * layer. It continues only if that skill is in the type data for skillID and passes
 * IsValidThisTrigger. It then waits, checks the skip button again, and spawns effectPrefab on the
 * target and, optionally, on the ball.
 */
using System.Collections;
using System.Collections.Generic;

#region Unity lib
using UnityEngine;
#endregion

// 必殺技の演出ギミック
public class SkillEffect : MonoBehaviour
{
	/// <summary>
	/// -1 selects the regular skill slots. A value of 0 or more indexes the ex arrays on layers 13
	/// and 15, and it must be below their length.
	/// </summary>
	public int exUsedSkillIndex = -1;
	public Color	gizmoColor;
	public Player.SkillID skillID;
	public bool isChildOfTarget; // エフェクトを当たり判定の子にするかどうか
	public bool ballEffect;	// ボールにもつけるかどうか（必殺技のトレイルに使用）
	/// <summary>
	/// Delay in seconds before spawning; zero or less spawns without waiting.
	/// </summary>
	public float waitTime;
	public float duration;
	public GameObject effectPrefab;
	protected CutScene cutScene;
	public bool secondFreeKicker; // 2人目のフリーキッカーのエフェクト
	public bool secondSprint; // サイドバック2回目のスプリント
	public bool laterFantasicShot;	// ファンタスティック２発目以降のみ発動
	public bool useInitiatorSkillOnShooterLayer;	// 発動系＆選手系の必殺技使用時に発動系を参照して演出を見せる（発動系の方が上位演出になるため）

	void Awake()
	{
		cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
	}

	IEnumerator OnTriggerEnter(Collider target)
	{
		if (SceneSkipButton.pushed)
			yield break;
		
		SkillTypeData[] typeData = SkillTypeDataManager.GetDataByLogicSkillId((int)skillID);
		if (typeData == null)
			yield break;
		
		// Holds the slot chosen when a layer has several candidates. If it stays NULL, no
		// candidate matched and the trigger ends.
		Player.SkillID dispLogicSkillId = Player.SkillID.NULL;
		
		FinishPattern result = cutScene.theResult;
		FinishPattern.PlayerUsedBaseSkill usedBaseSkills = result.usedBaseSkills;
		
		// A layer that matches no case skips every skill check and goes straight to spawning.
		switch (this.gameObject.layer)
		{
		// プレイヤー
		case 13:
			// Slot priority is the second sprint first, then the ex array at exUsedSkillIndex when
			// it is non-empty, and otherwise the initiator's skill.
			if (secondSprint)
			{
				if (!FinishPatternUtil.IsContain(typeData, new int[]{ (int)result.sideBackSecondSprint }))
					yield break;
				if (!IsValidThisTrigger(result.sideBackSecondSprint, usedBaseSkills.sideBackSecondSprint_base))
					yield break;
			}
			else if (this.exUsedSkillIndex >= 0 && result.exInitiatorUsedSkills != null && result.exInitiatorUsedSkills.Length > 0)
			{
				if (!FinishPatternUtil.IsContain(typeData, new int[]{ (int)result.exInitiatorUsedSkills[this.exUsedSkillIndex] }))
					yield break;
				if (!IsValidThisTrigger(result.exInitiatorUsedSkills[this.exUsedSkillIndex], usedBaseSkills.exInitiatorUsedSkills_base[this.exUsedSkillIndex]))
					yield break;
			}
			else
			{
				if (!FinishPatternUtil.IsContain(typeData, new int[]{ (int)result.initiaterUsedSkill }))
					yield break;
				if (!IsValidThisTrigger(result.initiaterUsedSkill, usedBaseSkills.initiaterUsedSkill_base))
					yield break;
			}
			break;
		// プレイヤー（相手より上位）
		case 14:
			if (!FinishPatternUtil.IsContain(typeData, new int[]{ (int)result.initiaterOpponentSkill }))
				yield break;
			if (!IsValidThisTrigger(result.initiaterOpponentSkill, usedBaseSkills.initiaterOpponentSkill_base))
				yield break;
			break;
		// プレイヤー（ラスパス）
		case 15:
			if (this.exUsedSkillIndex >= 0 && result.exLastPasserUsedSkills.Length > 0)
			{
				if (!FinishPatternUtil.IsContain(typeData, new int[]{ (int)result.exLastPasserUsedSkills[this.exUsedSkillIndex] }))
					yield break;
				if (!IsValidThisTrigger(result.exLastPasserUsedSkills[this.exUsedSkillIndex], usedBaseSkills.exLastPasserUsedSkills_base[this.exUsedSkillIndex]))
					yield break;
			}
			else
			{
				// The second skill is checked before the first, so when both belong to this type
				// the second is shown. Both base skills go to IsValidThisTrigger.
				if (FinishPatternUtil.IsContain(typeData, new int[]{ (int)result.lastPasserSecondSkill }))
					dispLogicSkillId = result.lastPasserSecondSkill;
				else if (FinishPatternUtil.IsContain(typeData, new int[]{ (int)result.lastPasserUsedSkill }))
					dispLogicSkillId = result.lastPasserUsedSkill;

				if (dispLogicSkillId == Player.SkillID.NULL)
					yield break;

				if (!IsValidThisTrigger(dispLogicSkillId, usedBaseSkills.lastPasserUsedSkill_base, usedBaseSkills.lastPasserSecondSkill_base))
					yield break;
			}
			break;
		// プレイヤー（ラスパス） 相手より上位
		case 16:
			if (!FinishPatternUtil.IsContain(typeData, new int[]{ (int)result.lastPasserOponentSkill }))
				yield break;
			if (!IsValidThisTrigger(result.lastPasserOponentSkill, usedBaseSkills.lastPasserOponentSkill_base))
				yield break;
			break;
		// プレイヤー（シュートシーン 必殺シュート時）
		case 17:
			// A secondFreeKicker trigger fires only when secondKickersShot is set and the target
			// is that kicker. Any other trigger always fails when secondKickersShot is set,
			// because the second and fourth checks then contradict each other. Otherwise it fails
			// only for the kicker itself.
			if (secondFreeKicker && result.secondKickersShot == false)
				yield break;
			if (result.secondKickersShot && target.gameObject != result.secondFreeKicker)
				yield break;
			if (secondFreeKicker && target.gameObject != result.secondFreeKicker)
				yield break;
			if (!secondFreeKicker && target.gameObject == result.secondFreeKicker)
				yield break;

			if (useInitiatorSkillOnShooterLayer)
			{
				if (!FinishPatternUtil.IsContain(typeData, new int[]{ (int)result.initiaterUsedSkill }))
					yield break;
				if (!IsValidThisTrigger(result.initiaterUsedSkill, usedBaseSkills.initiaterUsedSkill_base))
					yield break;
			}
			else
			{
				// Priority is the third shooter skill, then the second, then the first. All three
				// base skills go to IsValidThisTrigger.
				if (FinishPatternUtil.IsContain(typeData, new int[]{ (int)result.shooterThirdSkill }))
					dispLogicSkillId = result.shooterThirdSkill;
				else if (FinishPatternUtil.IsContain(typeData, new int[]{ (int)result.shooterSecondSkill }))
					dispLogicSkillId = result.shooterSecondSkill;
				else if (FinishPatternUtil.IsContain(typeData, new int[]{ (int)result.shooterUsedSkill }))
					dispLogicSkillId = result.shooterUsedSkill;

				if (dispLogicSkillId == Player.SkillID.NULL)
					yield break;
					
				if (!IsValidThisTrigger(dispLogicSkillId, usedBaseSkills.shooterUsedSkill_base, usedBaseSkills.shooterSecondSkill_base, usedBaseSkills.shooterThirdSkill_base))
					yield break;
			}
			break;
		// プレイヤー（シュートシーン 必殺シュート時）相手より上位
		case 18:
			if (!FinishPatternUtil.IsContain(typeData, new int[]{ (int)result.shooterOpponentSkill }))
				yield break;
			if (!IsValidThisTrigger(result.shooterOpponentSkill, usedBaseSkills.shooterOpponentSkill_base))
				yield break;
			break;
		// プレイヤー（変形シュートシーン 必殺シュート時）
		case 20:
			if (!FinishPatternUtil.IsContain(typeData, new int[]{ (int)result.sideBackSkillInCutInShotScene }))
				yield break;
			if (!IsValidThisTrigger(result.sideBackSkillInCutInShotScene, usedBaseSkills.sideBackSkillInCutInShotScene_base))
				yield break;
			break;
		// キーパー
		case 9:
			if (!FinishPatternUtil.IsContain(typeData, new int[]{ (int)result.keeperSkill }))
				yield break;
			if (!IsValidThisTrigger(result.keeperSkill, usedBaseSkills.keeperSkill_base))
				yield break;
			if (secondFreeKicker && result.secondKickersShot == false)
				yield break;
			break;
		}
	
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
		// The prefab must carry EffectEmitter, plus TrailRenderer when ballEffect is set.
		// Otherwise GetComponent returns null and the assignment throws.
		effect.GetComponent<EffectEmitter>().duration = duration;
		
		if (ballEffect)
		{
			var balleffect = Instantiate(effectPrefab, cutScene.theBall.transform.position, Quaternion.identity) as GameObject;
			balleffect.transform.parent = cutScene.theBall.transform;
			balleffect.GetComponent<EffectEmitter>().duration = duration;
			balleffect.GetComponent<TrailRenderer>().enabled = true;
		} 
		yield return true;
	}
	
	// Editor用の当たり判定表示
	void OnDrawGizmos()
	{
        // Needs a BoxCollider. The cube uses the collider's size at this object's position,
        // ignoring the collider's center and the transform's rotation and scale.
        Vector3 size = gameObject.GetComponent<BoxCollider>().size;
		Gizmos.color = gizmoColor;
		Gizmos.DrawCube(transform.position, size);
	}

	/// <summary>
	/// カットイン中の召喚系のトリガーが直前の必殺技系のトリガーに置き換わったときの処理
	/// </summary>
	private bool IsValidThisTrigger(Player.SkillID currSkillId, params Player.SkillID[] baseSkillIds)
	{
		// For each base skill: NULL entries are skipped outside debug mode, and a non-base skill
		// accepts at once. A base skill accepts when the current skill appears in its type data
		// with is_disp_name 0.
		foreach (Player.SkillID baseSkillId in baseSkillIds)
		{
			if (!this.cutScene.isDebug && baseSkillId == Player.SkillID.NULL)
				continue;
			
			if (!SkillTypeDataManager.IsBaseSkill((int)baseSkillId))
				return true;

			var typeData = SkillTypeDataManager.GetDataByLogicSkillId((int)baseSkillId);
			if (typeData != null)
			{
				SkillTypeData find = null;
				if (FinishPatternUtil.IsContain(typeData, out find, new int[]{ (int)currSkillId }))
				{
					if (find.is_disp_name == 0) // 演出画面表示フラグが無効のときは判定する
						return true;
				}
			}
		}
		// Fallback: accept only if this trigger's own skillID is among the base skills. For
		// example, with bases [NULL, B] and B rejecting the current skill, this passes only when
		// skillID is B or NULL.
		return new List<Player.SkillID>(baseSkillIds).Contains(this.skillID);
	}
}
