/*
 * Chooses substitute skill variants for the last passer, the shooter and the keeper, picks between
 * a cut-in dribble, a retreat or the plain play, turns player parameters into offense/defense
 * pairs for the duel stages, and drives one cross attack as a stepwise coroutine. Every
 * FinishPatternUtil lookup writes into the shared skillSet field, so its Id, Value and
 * IntensityRatio must be read before the next lookup. FinishPatternID selects branches throughout,
 * and the coroutine can change it mid-attack. The coroutine fills the role fields (initiator,
 * lastPasser, shooter and their opponents) before SelectCutIn, LastPass, CanShoot and vsKeeper
 * read them.
 */
using System;
using System.Collections;
using UnityEngine;
using DataBase;
using System.Collections.Generic;

public partial class FinishPattern : MonoBehaviour
{
	/// <summary>
	/// Holds the base logic skill behind each concrete skill a role used, so later steps can tell
	/// which family a variant came from. Being Serializable lets Unity serialize it and show it in
	/// the inspector.
	/// </summary>
	[Serializable]
	public class PlayerUsedBaseSkill
	{
		public Player.SkillID initiaterUsedSkill_base;

		public Player.SkillID initiaterOpponentSkill_base;

		public Player.SkillID lastPasserUsedSkill_base;

		public Player.SkillID lastPasserSecondSkill_base;

		public Player.SkillID lastPasserOponentSkill_base;

		public Player.SkillID shooterUsedSkill_base;

		public Player.SkillID shooterSecondSkill_base;

		public Player.SkillID shooterThirdSkill_base;

		public Player.SkillID shooterOpponentSkill_base;

		public Player.SkillID sideBackSecondSprint_base;

		public Player.SkillID sideBackSkillInCutInShotScene_base;

		public Player.SkillID keeperSkill_base;

		/// <summary>
		/// Per-player lists for initiator and last-passer skills beyond the single slot above.
		/// </summary>
		public Player.SkillID[] exInitiatorUsedSkills_base;

		public Player.SkillID[] exLastPasserUsedSkills_base;
	}

	/// <summary>
	/// Maps the last passer's main skill to the highest-level variant the player owns and returns
	/// its Id, or Player.SkillID.NULL if nothing fits. intensityRatio and usedBaseSkill are written
	/// only by a branch that recorded a candidate. For cross backpass patterns with Overlap, a
	/// Dribble-group skill is reported as its own base. Unlike the shooter and keeper versions, no
	/// skill is excluded here.
	/// </summary>
	private Player.SkillID AnotherLastPasserSkill(Player.SkillID mainSkill, FieldPlayer thisPlayer, ref int intensityRatio, ref Player.SkillID usedBaseSkill)
	{
		// On corner kicks TechnicalKick competes with PinpointCross, and with >= it wins a tie:
		// PinpointCross level 3 and TechnicalKick level 3 returns the TechnicalKick variant.
		if (mainSkill == Player.SkillID.PinpointCross)
		{
			int bestLevel = 0;
			Player.SkillID bestSkill = Player.SkillID.NULL;
			if (FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.PinpointCross))
			{
				bestLevel = skillSet.Value;
				bestSkill = skillSet.Id;
				intensityRatio = skillSet.IntensityRatio;
				usedBaseSkill = Player.SkillID.PinpointCross;
			}
			if (FinishPatternUtil.IsEqual((Formation.FinishPattern)FinishPatternID, Formation.FinishPattern.L_CornerKick, Formation.FinishPattern.R_CornerKick) && FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.TechnicalKick) && skillSet.Value >= bestLevel)
			{
				bestLevel = skillSet.Value;
				bestSkill = skillSet.Id;
				intensityRatio = skillSet.IntensityRatio;
				usedBaseSkill = Player.SkillID.TechnicalKick;
			}
			// A level of 0 means no usable variant, so control falls through and ends at NULL
			// unless a later branch matches.
			if (bestLevel > 0)
			{
				return bestSkill;
			}
		}
		// Same tie rule as above, but TechnicalPass competes only on the short-pass patterns.
		if (mainSkill == Player.SkillID.KillerPass)
		{
			int bestLevel = 0;
			Player.SkillID bestSkill = Player.SkillID.NULL;
			if (FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.KillerPass))
			{
				bestLevel = skillSet.Value;
				bestSkill = skillSet.Id;
				intensityRatio = skillSet.IntensityRatio;
				usedBaseSkill = Player.SkillID.KillerPass;
			}
			if (FinishPatternUtil.IsEqual((Formation.FinishPattern)FinishPatternID, Formation.FinishPattern.LtoL_ShortPass, Formation.FinishPattern.RtoR_ShortPass) && FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.TechnicalPass) && skillSet.Value >= bestLevel)
			{
				bestLevel = skillSet.Value;
				bestSkill = skillSet.Id;
				intensityRatio = skillSet.IntensityRatio;
				usedBaseSkill = Player.SkillID.TechnicalPass;
			}
			if (bestLevel > 0)
			{
				return bestSkill;
			}
		}
		if (mainSkill == Player.SkillID.PostPlay && FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.PostPlay))
		{
			intensityRatio = skillSet.IntensityRatio;
			usedBaseSkill = Player.SkillID.PostPlay;
			return skillSet.Id;
		}
		if (mainSkill == Player.SkillID.CutInDribble && FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.CutInDribble))
		{
			intensityRatio = skillSet.IntensityRatio;
			usedBaseSkill = Player.SkillID.CutInDribble;
			return skillSet.Id;
		}
		// On the four cross patterns Sprint is tried first. Only the backpass variants then try
		// the Dribble group, and Overlap itself is the last resort.
		if (mainSkill == Player.SkillID.Overlap)
		{
			Formation.FinishPattern finishPattern = (Formation.FinishPattern)FinishPatternID;
			if (FinishPatternUtil.IsEqual(finishPattern, Formation.FinishPattern.LtoC_Cross, Formation.FinishPattern.RtoC_Cross, Formation.FinishPattern.LtoC_Cross_backpass, Formation.FinishPattern.RtoC_Cross_backpass))
			{
				if (FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.Sprint))
				{
					intensityRatio = skillSet.IntensityRatio;
					usedBaseSkill = Player.SkillID.Sprint;
					return skillSet.Id;
				}
				if (FinishPatternUtil.IsEqual(finishPattern, Formation.FinishPattern.LtoC_Cross_backpass, Formation.FinishPattern.RtoC_Cross_backpass) && FinishPatternUtil.GetHigherSkillLevelsInGroup(out skillSet, thisPlayer, SkillGroupCategory.Dribble))
				{
					// A group hit returns a concrete Dribble-group skill, so its base is looked up
					// to get the matching intensity ratio.
					Player.SkillID baseLogicSkillIdInGroup = FinishPatternUtil.GetBaseLogicSkillIdInGroup(SkillGroupCategory.Dribble, skillSet.Id);
					intensityRatio = FinishPatternUtil.GetIntensityRatio(baseLogicSkillIdInGroup, skillSet.Id);
					usedBaseSkill = skillSet.Id;
					return skillSet.Id;
				}
			}
			if (FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.Overlap))
			{
				intensityRatio = skillSet.IntensityRatio;
				usedBaseSkill = Player.SkillID.Overlap;
				return skillSet.Id;
			}
		}
		if (mainSkill == Player.SkillID.CounterAttack && FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.CounterAttack))
		{
			intensityRatio = skillSet.IntensityRatio;
			usedBaseSkill = Player.SkillID.CounterAttack;
			return skillSet.Id;
		}
		if (mainSkill == Player.SkillID.TechnicalPass && FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.TechnicalPass))
		{
			intensityRatio = skillSet.IntensityRatio;
			usedBaseSkill = Player.SkillID.TechnicalPass;
			return skillSet.Id;
		}
		return Player.SkillID.NULL;
	}

	/// <summary>
	/// Finds a stronger or equal variant of the shooter's main skill, never returning
	/// exceptedSkill, and gives back its Id or NULL. Every candidate must reach mainSkillLevel, the
	/// level of the main skill itself. A variant at level 4 against a main level of 5 is therefore
	/// rejected.
	/// </summary>
	private Player.SkillID AnotherShooterSkill(Player.SkillID mainShooterSkill, Player.SkillID exceptedSkill, Player thisPlayer, ref int intensityRatio, ref Player.SkillID usedBaseSkill)
	{
		int mainSkillLevel = thisPlayer.GetSkillLevelByLogicID(mainShooterSkill);
		if (mainShooterSkill == Player.SkillID.ControlShot && FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.ControlShot, exceptedSkill) && skillSet.Value >= mainSkillLevel)
		{
			intensityRatio = skillSet.IntensityRatio;
			usedBaseSkill = Player.SkillID.ControlShot;
			return skillSet.Id;
		}
		if (mainShooterSkill == Player.SkillID.CutInShot && FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.CutInShot, exceptedSkill) && skillSet.Value >= mainSkillLevel)
		{
			intensityRatio = skillSet.IntensityRatio;
			usedBaseSkill = Player.SkillID.CutInShot;
			return skillSet.Id;
		}
		// DirectShot falls back to ControlShot except on the two-top counter patterns, where only
		// DirectShot variants count.
		if (mainShooterSkill == Player.SkillID.DirectShot)
		{
			if (FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.DirectShot, exceptedSkill) && skillSet.Value >= mainSkillLevel)
			{
				intensityRatio = skillSet.IntensityRatio;
				usedBaseSkill = Player.SkillID.DirectShot;
				return skillSet.Id;
			}
			Formation.FinishPattern finishPattern = (Formation.FinishPattern)FinishPatternID;
			if (!FinishPatternUtil.IsEqual(finishPattern, Formation.FinishPattern.CtoL_TwoTopCounter, Formation.FinishPattern.CtoR_TwoTopCounter) && FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.ControlShot, exceptedSkill) && skillSet.Value >= mainSkillLevel)
			{
				intensityRatio = skillSet.IntensityRatio;
				usedBaseSkill = Player.SkillID.ControlShot;
				return skillSet.Id;
			}
		}
		if (mainShooterSkill == Player.SkillID.Dribbling && FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.Dribbling, exceptedSkill) && skillSet.Value >= mainSkillLevel)
		{
			intensityRatio = skillSet.IntensityRatio;
			usedBaseSkill = Player.SkillID.Dribbling;
			return skillSet.Id;
		}
		if (mainShooterSkill == Player.SkillID.Fantasista)
		{
			// Read before the checks because the counter branch and the final fallback both
			// compare against the player's plain Fantasista level.
			int fantasistaLevel = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.Fantasista);
			if (FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.Fantasista, Player.SkillID.Fantasista, exceptedSkill) && skillSet.Value >= mainSkillLevel)
			{
				intensityRatio = skillSet.IntensityRatio;
				usedBaseSkill = Player.SkillID.Fantasista;
				return skillSet.Id;
			}
			// Only on CtoC_Counter do CounterAttack and Sprint compete, and each must reach both
			// mainSkillLevel and fantasistaLevel. Sprint needs a strictly higher level, so a tie
			// keeps CounterAttack. For example, CounterAttack 4 and Sprint 4 returns the
			// CounterAttack variant.
			if (FinishPatternUtil.IsEqual((Formation.FinishPattern)FinishPatternID, Formation.FinishPattern.CtoC_Counter))
			{
				int bestLevel = 0;
				Player.SkillID bestSkill = Player.SkillID.NULL;
				if (FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.CounterAttack, exceptedSkill) && skillSet.Value >= mainSkillLevel && skillSet.Value >= fantasistaLevel)
				{
					bestLevel = skillSet.Value;
					bestSkill = skillSet.Id;
					intensityRatio = skillSet.IntensityRatio;
					usedBaseSkill = Player.SkillID.CounterAttack;
				}
				if (FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.Sprint, exceptedSkill) && skillSet.Value >= mainSkillLevel && skillSet.Value >= fantasistaLevel && skillSet.Value > bestLevel)
				{
					bestLevel = skillSet.Value;
					bestSkill = skillSet.Id;
					intensityRatio = skillSet.IntensityRatio;
					usedBaseSkill = Player.SkillID.Sprint;
				}
				if (bestLevel > 0)
				{
					return bestSkill;
				}
			}
			// Fallback to plain Fantasista, whose intensity comes from GetIntensityRatio with NULL
			// as the concrete variant.
			if (fantasistaLevel > mainSkillLevel)
			{
				intensityRatio = FinishPatternUtil.GetIntensityRatio(Player.SkillID.Fantasista, Player.SkillID.NULL);
				usedBaseSkill = Player.SkillID.Fantasista;
				return Player.SkillID.Fantasista;
			}
		}
		// Dribbling reaches this group search both when its own branch above found nothing and
		// directly. CutInDribble is handled only here, and the two base skills plus exceptedSkill
		// are passed to the group lookup.
		bool isDribbling = mainShooterSkill == Player.SkillID.Dribbling;
		bool isCutInDribble = mainShooterSkill == Player.SkillID.CutInDribble;
		if (isDribbling || isCutInDribble)
		{
			if (FinishPatternUtil.GetHigherSkillLevelsInGroup(out skillSet, thisPlayer, SkillGroupCategory.Dribble, Player.SkillID.Dribbling, Player.SkillID.CutInDribble, exceptedSkill) && skillSet.Value >= mainSkillLevel)
			{
				Player.SkillID baseLogicSkillIdInGroup = FinishPatternUtil.GetBaseLogicSkillIdInGroup(SkillGroupCategory.Dribble, skillSet.Id);
				intensityRatio = FinishPatternUtil.GetIntensityRatio(baseLogicSkillIdInGroup, skillSet.Id);
				usedBaseSkill = skillSet.Id;
				return skillSet.Id;
			}
		}
		if (mainShooterSkill == Player.SkillID.CounterAttack && FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.CounterAttack, exceptedSkill) && skillSet.Value >= mainSkillLevel)
		{
			intensityRatio = skillSet.IntensityRatio;
			usedBaseSkill = Player.SkillID.CounterAttack;
			return skillSet.Id;
		}
		return Player.SkillID.NULL;
	}

	/// <summary>
	/// Handles only PunchingSave; any other main keeper skill returns NULL. The exclusion is passed
	/// only to the PunchingSave lookup, and SuperSaving wins a level tie. The best level must be
	/// above 0 and at least the main skill's level. For example, main 3, PunchingSave variant 2 and
	/// SuperSaving 3 returns the SuperSaving variant.
	/// </summary>
	private Player.SkillID AnotherKeeperSkill(Player.SkillID mainKeeperSkill, Player.SkillID exceptedSkill, GoalKeeper thisKeeper, ref int skillIntensityRatio, ref Player.SkillID usedBaseSkill)
	{
		if (mainKeeperSkill == Player.SkillID.PunchingSave)
		{
			int mainSkillLevel = thisKeeper.GetSkillLevelByLogicID(mainKeeperSkill);
			int bestLevel = 0;
			Player.SkillID bestSkill = Player.SkillID.NULL;
			if (FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisKeeper, Player.SkillID.PunchingSave, exceptedSkill))
			{
				bestLevel = skillSet.Value;
				bestSkill = skillSet.Id;
				skillIntensityRatio = skillSet.IntensityRatio;
				usedBaseSkill = Player.SkillID.PunchingSave;
			}
			if (FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisKeeper, Player.SkillID.SuperSaving) && skillSet.Value >= bestLevel)
			{
				bestLevel = skillSet.Value;
				bestSkill = skillSet.Id;
				skillIntensityRatio = skillSet.IntensityRatio;
				usedBaseSkill = Player.SkillID.SuperSaving;
			}
			if (bestLevel > 0 && bestLevel >= mainSkillLevel)
			{
				return bestSkill;
			}
		}
		return Player.SkillID.NULL;
	}

	/// <summary>
	/// Rolls whether the cross turns into a cut-in dribble, a retreat (backpass) or neither.
	/// Cross-type skills on the ball holder and the central receiver lower both chances, and
	/// dribble skills across the chosen side raise the cut-in chance.
	/// </summary>
	private FinishPattern.CutInOrRetreat SelectCutIn(FieldPlayer ballHolder, FieldPlayer receiverInCenter, FieldPlayer defenderInCenter, FinishPattern.Side leftOrRight)
	{
		int cutInBaseRate = 0;
		// Patterns 0 and 1 and patterns 2 and 3 use different base rates. Any other pattern ID
		// keeps a base of 0.
		if (FinishPatternID == 0 || FinishPatternID == 1)
		{
			cutInBaseRate = ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SELECT_CUTIN_DRIBBLE_BASE_RATE_IN_CROSS").intValue;
		}
		else if (FinishPatternID == 2 || FinishPatternID == 3)
		{
			cutInBaseRate = ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SELECT_CUTIN_DRIBBLE_BASE_RATE_IN_EARLY_CROSS").intValue;
		}
		int retreatBaseRate = ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SELECT_RETREAT_BASE_RATE").intValue;
		int dribbleRatioSum = 0;
		int roleSide = 0;
		int killerPassRatio = GetTotalRatio(ballHolder, Player.SkillID.KillerPass);
		int pinpointCrossRatio = GetTotalRatio(ballHolder, Player.SkillID.PinpointCross);
		int directShotRatio = GetTotalRatio(receiverInCenter, Player.SkillID.DirectShot);
		int superHeaderRatio = GetTotalRatio(receiverInCenter, Player.SkillID.SuperHeader);
		// A random draw from the defender's parameter minus one from the receiver's, so it can be
		// negative and then lowers both chances.
		int parameterDifference = UnityEngine.Random.Range(0, GetParameter(defenderInCenter, 9)) - UnityEngine.Random.Range(0, GetParameter(receiverInCenter, 6));
		// Unity's integer Random.Range excludes the maximum, so the roll is 0 to 99 and compares
		// directly against a percentage.
		int roll = UnityEngine.Random.Range(0, 100);
		if (leftOrRight == FinishPattern.Side.Left)
		{
			roleSide = 0;
		}
		else if (leftOrRight == FinishPattern.Side.Right)
		{
			roleSide = 1;
		}
		// Any side other than Left or Right keeps role list 0.
		int cutInRateMax = ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SELECT_CUTIN_DRIBBLE_RATE_MAX").intValue;
		int cutInRate = 0;
		// Sums the Dribble-group ratios of every field player in that side's role list.
		foreach (int playerIndex in team.roleIndex[roleSide])
		{
			GameObject playerObject = team.fieldPlayers[playerIndex];
			FieldPlayer fieldPlayer = playerObject.GetComponent<FieldPlayer>();
			dribbleRatioSum += FinishPatternUtil.GetTotalRatioInGroup(fieldPlayer, SkillGroupCategory.Dribble);
		}
		// For example, difference 5, dribble sum 20, base 30, cross 10, direct shot 0 and header 5
		// give 40. After capping at the max, a roll of 0 to 39 chooses the cut-in.
		cutInRate = parameterDifference + dribbleRatioSum + cutInBaseRate - pinpointCrossRatio - directShotRatio - superHeaderRatio;
		if (cutInRate > cutInRateMax)
		{
			cutInRate = cutInRateMax;
		}
		if (roll < cutInRate)
		{
			return FinishPattern.CutInOrRetreat.CutInDribble;
		}
		// The early-cross patterns 2 and 3 never retreat. A failed cut-in roll means the plain
		// play continues.
		if (FinishPatternID == 2 || FinishPatternID == 3)
		{
			return FinishPattern.CutInOrRetreat.No;
		}
		roll = UnityEngine.Random.Range(0, 100);
		// This threshold has no cap, uses KillerPass instead of the dribble sum, and is drawn with
		// a fresh roll.
		if (roll < parameterDifference + killerPassRatio + retreatBaseRate - pinpointCrossRatio - directShotRatio - superHeaderRatio)
		{
			return FinishPattern.CutInOrRetreat.Retreat;
		}
		return FinishPattern.CutInOrRetreat.No;
	}

	/// <summary>
	/// Adds up the ratios of every variant the lookup returns for the logic skill. It returns 0
	/// when the player has none.
	/// </summary>
	private int GetTotalRatio(Player player, Player.SkillID logicSkillId)
	{
		int total = 0;
		if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, player, logicSkillId))
		{
			for (int i = 0; i < skillSet.Count; i++)
			{
				total += skillSet.Values(i);
			}
		}
		return total;
	}

	/// <summary>
	/// Same as GetTotalRatio, but it sums skill levels instead of ratios.
	/// </summary>
	private int GetTotalLevel(Player player, Player.SkillID logicSkillId)
	{
		int total = 0;
		if (FinishPatternUtil.GetHigherSkillLevels(out skillSet, player, logicSkillId))
		{
			for (int i = 0; i < skillSet.Count; i++)
			{
				total += skillSet.Values(i);
			}
		}
		return total;
	}

	/// <summary>
	/// The duel helpers below share one shape. Each weights player parameters by the named match
	/// constants through CalcPlayerParam and truncates the sums to int. The bool is returned as is;
	/// this one returns false, and it leaves shotType unchanged.
	/// </summary>
	private bool acq(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref FinishPattern.ShotType shotType)
	{
		float offense = CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Control, "TWOTOP_COUNTER_ATTACK_1_CONTROL");
		offense += CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Assist, "TWOTOP_COUNTER_ATTACK_1_ASSIST");
		float defense = CalcPlayerParam(defender, FieldPlayer.parameterIDs.Defense, "TWOTOP_COUNTER_DEFENSE_1_DEFENSE");
		offenseParam = (int)offense;
		defenseParam = (int)defense;
		return false;
	}

	private bool acr(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref FinishPattern.ShotType shotType)
	{
		float offense = CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Speed, "TWOTOP_COUNTER_ATTACK_2_SPEED");
		offense += CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Assist, "TWOTOP_COUNTER_ATTACK_2_ASSIST");
		float defense = CalcPlayerParam(defender, FieldPlayer.parameterIDs.Defense, "TWOTOP_COUNTER_DEFENSE_2_DEFENSE");
		defense += CalcPlayerParam(defender, FieldPlayer.parameterIDs.Speed, "TWOTOP_COUNTER_DEFENSE_2_SPEED");
		offenseParam = (int)offense;
		defenseParam = (int)defense;
		// The advance rate is applied after truncation and truncated again. For example, 57.8
		// becomes 57, and 57 × 1.2 = 68.4 becomes 68.
		offenseParam = (int)((float)offenseParam * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LASTPASS_TWOTOP_COUNTER_OFFENSE_ADVANCE_RATE").floatValue);
		return true;
	}

	private bool acs(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref FinishPattern.ShotType shotType)
	{
		float offense = CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Speed, "TWOTOP_COUNTER_ATTACK_3_SPEED");
		offense += CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Agility, "TWOTOP_COUNTER_ATTACK_3_FINISH");
		float defense = CalcPlayerParam(defender, FieldPlayer.parameterIDs.Defense, "TWOTOP_COUNTER_DEFENSE_3_DEFENSE");
		defense += CalcPlayerParam(defender, FieldPlayer.parameterIDs.Speed, "TWOTOP_COUNTER_DEFENSE_3_SPEED");
		offenseParam = (int)offense;
		defenseParam = (int)defense;
		// The shot type is forced to Kick before the advance rate is applied.
		shotType = FinishPattern.ShotType.Kick;
		offenseParam = (int)((float)offenseParam * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CANSHOOT_TWOTOP_COUNTER_OFFENSE_ADVANCE_RATE").floatValue);
		return true;
	}

	/// <summary>
	/// The keeper's defense adds weighted Jump and Saving values through CalcPlayerParamGk.
	/// </summary>
	private bool act(Player attacker, GoalKeeper kepper, out int offenseParam, out int defenseParam, ref FinishPattern.ShotType shotType)
	{
		float offense = CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Agility, "TWOTOP_COUNTER_SHOT_FINISH");
		float defense = CalcPlayerParamGk(kepper, kepper.Jump, "TWOTOP_COUNTER_KEEPER_JUMP");
		defense += CalcPlayerParamGk(kepper, kepper.Saving, "TWOTOP_COUNTER_KEEPER_SAVING");
		offenseParam = (int)offense;
		defenseParam = (int)defense;
		return true;
	}

	private bool acu(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref FinishPattern.ShotType shotType)
	{
		float offense = CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Assist, "TIKI_TAKA_ATTACK_5_ASSIST");
		offense += CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Control, "TIKI_TAKA_ATTACK_5_CONTROL");
		float defense = CalcPlayerParam(defender, FieldPlayer.parameterIDs.Defense, "TIKI_TAKA_DEFENSE_5_DEFENSE");
		offenseParam = (int)offense;
		defenseParam = (int)defense;
		return true;
	}

	private bool acv(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref FinishPattern.ShotType shotType)
	{
		float offense = CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Control, "TIKI_TAKA_ATTACK_6_CONTROL");
		offense += CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Agility, "TIKI_TAKA_ATTACK_6_FINISH");
		float defense = CalcPlayerParam(defender, FieldPlayer.parameterIDs.Defense, "TIKI_TAKA_DEFENSE_6_DEFENSE");
		offenseParam = (int)offense;
		defenseParam = (int)defense;
		// Like the two-top third stage, this stage fixes the shot type to Kick.
		shotType = FinishPattern.ShotType.Kick;
		return true;
	}

	private bool acw(Player attacker, GoalKeeper kepper, out int offenseParam, out int defenseParam, ref FinishPattern.ShotType shotType)
	{
		// Only the keeper's Saving is weighed here, without Jump.
		float offense = CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Agility, "TIKI_TAKA_SHOT_FINISH");
		float defense = CalcPlayerParamGk(kepper, kepper.Saving, "TIKI_TAKA_KEEPER_SAVING");
		offenseParam = (int)offense;
		defenseParam = (int)defense;
		return true;
	}

	/// <summary>
	/// Runs the left-side cross attack step by step. Each step starts a sub-coroutine on the owning
	/// FinishPattern (bzd) and yields it, so Unity waits for it to finish before the next MoveNext.
	/// bzb holds the step number and bzc the value yielded.
	/// </summary>
	private sealed class im : IEnumerator, IDisposable, IEnumerator<object>
	{
		internal Player.SkillID byy;

		internal FieldPlayer byz;

		internal FinishPattern.CutInOrRetreat bza;

		internal int bzb;

		internal object bzc;

		internal FinishPattern bzd;

		/// <summary>
		/// Static and created lazily, so one delegate is shared by all instances. It reads the
		/// match constant on every call, so changed constant data still takes effect.
		/// </summary>
		private static FinishPattern.PlayerParamReferer bze;

		private static FinishPattern.PlayerParamReferer bzf;

		object IEnumerator<object>.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return bzc;
			}
		}

		object IEnumerator.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return bzc;
			}
		}

		public bool MoveNext()
		{
			// The state is set to -1 before the work, so a call that throws, or any later call
			// after the end, falls to default and returns false.
			uint state = (uint)bzb;
			bzb = -1;
			switch (state)
			{
			// Role selection runs in a fixed order: initiator, its opponent (who may intercept),
			// last passer, its opponent, shooter, then the shooter's opponent. Later steps read
			// these fields.
			case 0u:
				bzc = bzd.StartCoroutine(bzd.SelectItitiator(2, 8));
				bzb = 1;
				return true;
			case 1u:
				bzc = bzd.StartCoroutine(bzd.SelectInitiatorOpponent(9, 9, Player.SkillID.Intercept));
				bzb = 2;
				return true;
			case 2u:
				bzc = bzd.StartCoroutine(bzd.SelectLastPasser(0, 4));
				bzb = 3;
				return true;
			case 3u:
				bzc = bzd.StartCoroutine(bzd.SelectLastPasserOpponent(11, 4));
				bzb = 4;
				return true;
			case 4u:
				bzc = bzd.StartCoroutine(bzd.SelectShooter(3, 6, true, true));
				bzb = 5;
				return true;
			case 5u:
				bzc = bzd.StartCoroutine(bzd.SelectShooterOpponent(12, 9));
				bzb = 6;
				return true;
			case 6u:
			{
				// On an interception the interceptor becomes the initiator, with its highest-ratio
				// Intercept variant as the used skill. It still goes on to InitiateAttack below.
				if (bzd.isIntercepted)
				{
					bzd.initiator = bzd.interceptor;
					byy = Player.SkillID.Intercept;
					byz = bzd.initiator.GetComponent<FieldPlayer>();
					if (FinishPatternUtil.GetHigherSkillRatios(out bzd.skillSet, byz, Player.SkillID.Intercept))
					{
						byy = bzd.skillSet.Id;
					}
					bzd.initiaterUsedSkill = byy;
					bzd.usedBaseSkills.initiaterUsedSkill_base = Player.SkillID.Intercept;
					bzd.initiaterOpponentSkill = Player.SkillID.NULL;
					bzd.usedBaseSkills.initiaterOpponentSkill_base = Player.SkillID.NULL;
				}
				else
				{
					bza = bzd.SelectCutIn(bzd.lastPasser.GetComponent<FieldPlayer>(), bzd.shooter.GetComponent<FieldPlayer>(), bzd.shooterOpponent.GetComponent<FieldPlayer>(), FinishPattern.Side.Left);
					// The cut-in and retreat paths leave states 7 and 8, which have no case. After
					// that sub-flow is yielded, the next MoveNext ends the enumeration.
					if (bza == FinishPattern.CutInOrRetreat.CutInDribble)
					{
						bzc = bzd.StartCoroutine(bzd.LtoC_CutInDribble());
						bzb = 7;
						return true;
					}
					if (bza == FinishPattern.CutInOrRetreat.Retreat)
					{
						bzc = bzd.StartCoroutine(bzd.LtoC_Cross_backpass());
						bzb = 8;
						return true;
					}
				}
				// A failed start yields the interception sequence and moves to state 9, which also
				// has no case and ends the run.
				bzd.didSuccess = bzd.InitiateAttack(8, Player.SkillID.Regista, Player.SkillID.Intercept, null);
				if (!bzd.didSuccess)
				{
					bzc = bzd.StartCoroutine(bzd.Intercepted(1));
					bzb = 9;
					return true;
				}
				int passerBasicSkillIndex = 4;
				int opponentSkillIndex = 4;
				int stage = 2;
				int targetRate = 41;
				bool isIncludeAnotherSkills = true;
				if (bze == null)
				{
					bze = delegate(ref int offenseParam, ref int defenseParam)
					{
						offenseParam = (int)((float)offenseParam * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LASTPASS_CROSS_OFFENSE_ADVANCE_RATE").floatValue);
					};
				}
				// The integer literals above are cast to Player.SkillID to fill LastPass's
				// parameters. bze scales the passer's offense by the cross advance rate.
				bzd.didSuccess = bzd.LastPass(passerBasicSkillIndex, opponentSkillIndex, (Player.SkillID)stage, (Player.SkillID)targetRate, isIncludeAnotherSkills, null, bze);
				if (!bzd.didSuccess)
				{
					bzd.LevelOfSuccess = FinishPattern.Result.AssistFailed;
				}
				else
				{
					// Here didSuccess means a foul was called. The pattern ID is switched and the
					// left free kick is played instead of the shot.
					bzd.didSuccess = bzd.isFauled(bzd.lastPasser, bzd.lastPasserOpponent, 4, 4);
					if (bzd.didSuccess)
					{
						bzd.FinishPatternID = 25;
						bzc = bzd.StartCoroutine(bzd.L_FreeKick());
						bzb = 10;
						return true;
					}
					int typeOfShoot = 7;
					int shooterBasicSkillIndex = 9;
					int anotherSideStrikerSkillIndex = 0;
					int shooterIndex = 5;
					bool isShooterIncludeAnotherSkills = false;
					if (bzf == null)
					{
						bzf = delegate(ref int offenseParam, ref int defenseParam)
						{
							offenseParam = (int)((float)offenseParam * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CANSHOOT_CROSS_OFFENSE_ADVANCE_RATE").floatValue);
						};
					}
					bzd.didSuccess = bzd.CanShoot((FinishPattern.ShotType)typeOfShoot, (Player.SkillID)shooterBasicSkillIndex, (Player.SkillID)anotherSideStrikerSkillIndex, (Player.SkillID)shooterIndex, isShooterIncludeAnotherSkills, null, bzf);
					// The other forward is chosen after the shot type is known: the right side for
					// a direct shot and the left for a header. Other shot types choose none.
					if (bzd.whichTypeOfShot == FinishPattern.ShotType.DirectShot)
					{
						bzd.anotherSideStriker = bzd.SelectAnotherSideForward(FinishPattern.Side.Right);
					}
					else if (bzd.whichTypeOfShot == FinishPattern.ShotType.Head)
					{
						bzd.anotherSideStriker = bzd.SelectAnotherSideForward(FinishPattern.Side.Left);
					}
					if (!bzd.didSuccess)
					{
						bzd.LevelOfSuccess = FinishPattern.Result.ShotFailed;
					}
					else
					{
						// The keeper may answer with a PunchingSave variant. A goal yields the
						// Goal sequence, and state 11 then records Goaled.
						bzd.didSuccess = bzd.vsKeeper(bzd.whichTypeOfShot, Player.SkillID.NULL, Player.SkillID.PunchingSave, null);
						if (bzd.didSuccess)
						{
							bzc = bzd.StartCoroutine(bzd.Goal());
							bzb = 11;
							return true;
						}
						bzd.LevelOfSuccess = FinishPattern.Result.ShotSaved;
					}
				}
				// Failed outcomes already set LevelOfSuccess. Yielding true once ends at state 12
				// on the following call.
				bzc = true;
				bzb = 12;
				return true;
			}
			case 11u:
				bzd.LevelOfSuccess = FinishPattern.Result.Goaled;
				bzc = true;
				bzb = 12;
				return true;
			case 12u:
				bzb = -1;
				return false;
			default:
				return false;
			}
		}

		[System.Diagnostics.DebuggerHidden]
		public void Dispose()
		{
			// Setting -1 makes every later MoveNext hit default and return false.
			bzb = -1;
		}

		[System.Diagnostics.DebuggerHidden]
		public void Reset()
		{
			throw new NotSupportedException();
		}
	}

	private sealed partial class io : IEnumerator, IDisposable, IEnumerator<object>
	{
		/// <summary>
		/// These fields mirror the enumerator above: bzl is read as the step state and bzm as the
		/// value Current returns.
		/// </summary>
		internal Player.SkillID bzi;

		internal FieldPlayer bzj;

		internal FinishPattern.CutInOrRetreat bzk;

		internal int bzl;

		internal object bzm;

		internal FinishPattern bzn;

		private static FinishPattern.PlayerParamReferer bzo;

		private static FinishPattern.PlayerParamReferer bzp;

		object IEnumerator<object>.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return bzm;
			}
		}

		object IEnumerator.Current
		{
			[System.Diagnostics.DebuggerHidden]
			get
			{
				return bzm;
			}
		}
	}
}
