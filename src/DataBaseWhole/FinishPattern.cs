/*
 * Chooses the players for set pieces and for side and cut-in attacks, and resolves the duels
 * between them for the FinishPattern component. Each Select coroutine scores the members of one
 * role group in team.roleIndex from weighted stats, skill use ratios and a random spread. It
 * writes the winner into shared fields such as shooter, lastPasser, initiator or secondFreeKicker.
 * SelectItitiator, SelectLastPasser and SelectCornerKicker skip players already held in those
 * fields, so the order in which the selectors run decides who is excluded. The duel methods
 * compare randomized attack and defence totals, roll skills, award EXP and drain energy, and carry
 * the running margin between steps in lastPassBonus, with snapshots in degreesOfSuccess.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DataBase;
using LogicActiveSkill = Player.SkillID;
using MatchConstant = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>;

public partial class FinishPattern : MonoBehaviour
{
    /// <summary>
    /// Resolves a cut-in attack in three stages and returns whether it gets through: a pass against
    /// defender and assister, a speed race against the side back, then the shooter against
    /// shooterOpponent. lastPassBonus collects the margins of the first two stages and feeds the
    /// third stage's attack base. It is replaced by the stage-three margin on every exit.
    /// </summary>
    public bool CutInShot()
    {
        // In every stage defenseParam is built from the attacking player and feeds rnd1, while
        // offenseParam is built from the opposing side and feeds rnd2, so rnd1 > rnd2 means the
        // attacker wins.
        int offenseParam;
        int defenseParam;
        FieldPlayer offender = initiator.GetComponent<FieldPlayer>();
        FieldPlayer defender = initiatorOpponent.GetComponent<FieldPlayer>();
        FieldPlayer assister = lastPasserOpponent.GetComponent<FieldPlayer>();
        // Each term is scaled and truncated to int on its own; for instance parameter 9 values of
        // 80 and 60 with ratios of 0.5 give 40 + 30 = 70.
        offenseParam = (int)(GetParameter(defender, 9) * MatchConstant.Get("CUTIN_SHOT_DEFENSE_RATIO_1").floatValue)
                     + (int)(GetParameter(assister, 9) * MatchConstant.Get("CUTIN_SHOT_DEFENSE_RATIO_2").floatValue);
        defenseParam = (int)(GetParameter(offender, 8) * MatchConstant.Get("CUTIN_SHOT_CONTROL_RATIO_1").floatValue);
        // Each roll lies between the base value and that value times randomAdjuster, so a higher
        // base moves the whole range up; degreesOfSuccess[0] keeps the attacker's raw roll.
        int rnd1 = (int)UnityEngine.Random.Range(defenseParam, defenseParam * randomAdjuster);
        degreesOfSuccess[0] = rnd1;
        int rnd2 = (int)UnityEngine.Random.Range(offenseParam, offenseParam * randomAdjuster);
        // A tie goes to the defending pair, and the losing side gets neither EXP nor energy loss.
        if (rnd1 > rnd2)
        {
            GainEXP(offender);
            ReduceFieldPlayerEnergy(offender);
        }
        else
        {
            GainEXP(defender);
            ReduceFieldPlayerEnergy(defender);
            GainEXP(assister);
            ReduceFieldPlayerEnergy(assister);
        }
        // The margin is added rather than assigned, so any lastPassBonus left by earlier steps
        // carries into this stage and on into stage three.
        this.lastPassBonus += (rnd1 - rnd2);
        degreesOfSuccess[1] = this.lastPassBonus;

        // Stage two rebinds offender to shooter and races parameter 4 of shooter against parameter
        // 4 of sideBackInCutInShotScene, each scaled by its own constant.
        offender = shooter.GetComponent<FieldPlayer>();
        FieldPlayer spriteer = sideBackInCutInShotScene.GetComponent<FieldPlayer>();
        offenseParam = (int)(GetParameter(spriteer, 4) * MatchConstant.Get("CUTIN_SHOT_DEF_SPEED_RATIO").floatValue);
        defenseParam = (int)(GetParameter(offender, 4) * MatchConstant.Get("CUTIN_SHOT_ATK_SPEED_RATIO").floatValue);
        rnd1 = (int)UnityEngine.Random.Range(defenseParam, defenseParam * randomAdjuster);
        // This snapshot holds the running margin plus the shooter's roll before any skill bonus is
        // added to rnd1.
        degreesOfSuccess[2] = this.lastPassBonus + rnd1;
        rnd2 = (int)UnityEngine.Random.Range(offenseParam, offenseParam * randomAdjuster);
        bool triggerCutInShot = false;
        bool triggerDribbleLockOn = false;
        LogicActiveSkill shooterSkillID = LogicActiveSkill.CutInShot;
        int shooterSkillRatio = FinishPatternUtil.BASE_INTENSITY_RATIO;
        int percentage = 0;
        // The shooter first tries its best CutInShot skill; when the lookup returns false,
        // percentage stays 0 and the roll below is skipped.
        if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, offender, Player.SkillID.CutInShot))
        {
            percentage = skillSet.Value;
            shooterSkillID = skillSet.Id;
            shooterSkillRatio = skillSet.IntensityRatio;
        }
        int intensity = 0;
        if (percentage > 0)
        {
            // Range(0, 100) with int arguments yields 0 to 99, so with percentage 30 the draws 0
            // to 29 trigger, a 30 in 100 chance. Success also sets triggerDribbleLockOn, which
            // switches off the stage-three defence.
            intensity = UnityEngine.Random.Range(0, 100);
            if (intensity < percentage)
            {
                triggerCutInShot = true;
                triggerDribbleLockOn = true;
                shooterUsedSkill = shooterSkillID;
                usedBaseSkills.shooterUsedSkill_base = LogicActiveSkill.CutInShot;
                this.shooterSkillIntensityRatio = shooterSkillRatio;
            }
        }
        // Only when the CutInShot roll does not fire does the shooter get a second chance with its
        // best Dribble-group skill (Dribbling by default); this path records the skill but leaves
        // triggerDribbleLockOn false.
        if (!triggerCutInShot)
        {
            shooterSkillID = LogicActiveSkill.Dribbling;
            if (FinishPatternUtil.GetHigherSkillLevelsInGroup(out skillSet, offender, SkillGroupCategory.Dribble))
            {
                shooterSkillID = skillSet.Id;
            }
            // The intensity ratio is taken relative to the group's base skill, while the chance
            // comes from the chosen skill's own use ratio.
            LogicActiveSkill baseSkillIDInGroup = FinishPatternUtil.GetBaseLogicSkillIdInGroup(SkillGroupCategory.Dribble, shooterSkillID);
            shooterSkillRatio = FinishPatternUtil.GetIntensityRatio(baseSkillIDInGroup, shooterSkillID);
            percentage = offender.GetSkillUseRatioByLogicID(shooterSkillID);
            intensity = UnityEngine.Random.Range(0, 100);
            if (intensity < percentage)
            {
                triggerCutInShot = true;
                shooterUsedSkill = shooterSkillID;
                usedBaseSkills.shooterUsedSkill_base = shooterSkillID;
                this.shooterSkillIntensityRatio = shooterSkillRatio;
            }
        }
        if (triggerCutInShot)
        {
            // The skill intensity joins the shooter's roll only after degreesOfSuccess[2] was
            // written, so that snapshot leaves it out.
            rnd1 += offender.GetSkillIntensityByLogicID(shooterSkillID, shooterSkillRatio);
            GainEXP(offender);
        }

        bool triggerOverlap = false;
        percentage = 0;
        // The side back's Sprint roll is drawn on every call; with no ratio found percentage stays
        // 0, no draw is below 0, and skillSet is not read.
        if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, spriteer, Player.SkillID.Sprint))
        {
            percentage = skillSet.Value;
        }
        intensity = UnityEngine.Random.Range(0, 100);
        if (intensity < percentage)
        {
            triggerOverlap = true;
            sideBackSkillInCutInShotScene = skillSet.Id;
            usedBaseSkills.sideBackSkillInCutInShotScene_base = LogicActiveSkill.Sprint;
            GainEXP(spriteer);
            rnd2 += spriteer.GetSkillIntensityByLogicID(skillSet.Id, skillSet.IntensityRatio);
        }
        // Stage two's margin is added on top of stage one's, so a shooter who lost stage one can
        // still end ahead by winning here by more.
        this.lastPassBonus += (rnd1 - rnd2);
        degreesOfSuccess[3] = this.lastPassBonus;


        // The stage winner always gains EXP, but loses energy only if it did not just fire a
        // skill; a skill user who wins therefore gains EXP twice in this stage.
        if (rnd1 > rnd2)
        {
            GainEXP(offender);
            if (!triggerCutInShot)
            {
                ReduceFieldPlayerEnergy(offender);
            }
        }
        else
        {
            GainEXP(spriteer);
            if (!triggerOverlap)
            {
                ReduceFieldPlayerEnergy(spriteer);
            }
        }

        // Stage three sets parameter 8 of the shooter plus the running lastPassBonus against
        // parameter 9 of shooterOpponent; a negative bonus lowers the shooter's base and so its
        // whole roll range.
        defender = shooterOpponent.GetComponent<FieldPlayer>();
        offenseParam = (int)(GetParameter(defender, 9) * MatchConstant.Get("CUTIN_SHOT_DEFENSE_RATIO_3").floatValue);
        defenseParam = (int)(GetParameter(offender, 8) * MatchConstant.Get("CUTIN_SHOT_CONTROL_RATIO_2").floatValue) + this.lastPassBonus;
        rnd1 = (int)UnityEngine.Random.Range(defenseParam, defenseParam * randomAdjuster);
        rnd2 = (int)UnityEngine.Random.Range(offenseParam, offenseParam * randomAdjuster);

        percentage = 0;
        // The DefenseCovering lookup runs on every call, but its roll is made only when
        // triggerDribbleLockOn is false.
        if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, defender, Player.SkillID.DefenseCovering))
        {
            percentage = skillSet.Value;
        }
        if (!triggerDribbleLockOn)
        {
            intensity = UnityEngine.Random.Range(0, 100);
            // A successful covering roll ends the attack at once with false, whatever the rolls;
            // the skill intensity is added to rnd2 before the margin is stored.
            if (intensity < percentage)
            {
                GainEXP(defender);
                rnd2 += defender.GetSkillIntensityByLogicID(skillSet.Id, skillSet.IntensityRatio);
                this.lastPassBonus = rnd1 - rnd2;
                shooterOpponentSkill = skillSet.Id;
                usedBaseSkills.shooterOpponentSkill_base = LogicActiveSkill.DefenseCovering;
                return false;
            }
        }

        // Without lock-on the defender wins only on a strictly greater roll, so a tie lets the
        // attack through; with lock-on the method reaches true whatever the rolls.
        if (!triggerDribbleLockOn)
        {
            if (rnd2 > rnd1)
            {
                this.lastPassBonus = rnd1 - rnd2;
                return false;
            }
        }

        // Every exit replaces lastPassBonus with the stage-three margin, but only this successful
        // path stores it in degreesOfSuccess[4].
        this.lastPassBonus = rnd1 - rnd2;
        degreesOfSuccess[4] = this.lastPassBonus;
        return true;
    }

    /// <summary>
    /// サイドバックvsFW (＋ラストパス)
    /// </summary>
    /// <returns></returns>
    private IEnumerator SideBackVsForward()
    {
        // Races parameter 4 of initiator against parameter 4 of initiatorOpponent; the winner
        // gains EXP and loses energy, and a tie goes to initiatorOpponent.
        FieldPlayer sideBack = initiator.GetComponent<FieldPlayer>();
        FieldPlayer forward = initiatorOpponent.GetComponent<FieldPlayer>();
        int offenseParam = (int)(GetParameter(sideBack, 4) * MatchConstant.Get("SIDEBACK_INITIAL_SPEED_RATIO").floatValue);
        int defenseParam = (int)(GetParameter(forward, 4) * MatchConstant.Get("FW_INITIAL_SPEED_RATIO").floatValue);
        int rand = (int)UnityEngine.Random.Range(offenseParam, offenseParam * randomAdjuster);
        int rand2 = (int)UnityEngine.Random.Range(defenseParam, defenseParam * randomAdjuster);
        if (rand > rand2)
        {
            GainEXP(sideBack);
            ReduceFieldPlayerEnergy(sideBack);
        }
        else
        {
            ReduceFieldPlayerEnergy(forward);
            GainEXP(forward);
        }
        // Assigned, not added, so this duel starts a fresh margin; rolls of 55 and 40 give 15.
        this.lastPassBonus = rand - rand2;
        int percentage = 0;
        if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, sideBack, Player.SkillID.Sprint))
        {
            percentage = skillSet.Value;
        }
        // A successful Sprint roll stores the skill in initiaterUsedSkill, and SideBackOffTheBall
        // later checks that field to reuse the sprint without a new roll.
        int intensity = UnityEngine.Random.Range(0, 100);
        if (intensity < percentage)
        {
            initiaterUsedSkill = skillSet.Id;
            usedBaseSkills.initiaterUsedSkill_base = Player.SkillID.Sprint;
            this.lastPassBonus += sideBack.GetSkillIntensityByLogicID(skillSet.Id, skillSet.IntensityRatio);
            GainEXP(sideBack);
        }
        // Unlike the CutInShot snapshots, this one already includes the Sprint bonus.
        degreesOfSuccess[1] = this.lastPassBonus;
        yield return true;
    }

    /// <summary>
    /// センターハーフとのラストパス
    /// </summary>
    /// <returns></returns>
    public IEnumerator CenterHalfPass()
    {
        // lastPasser attacks with parameter 8 plus the margin carried in lastPassBonus against
        // parameter 9 of lastPasserOpponent; a value of 50 at ratio 1.0 with a carried bonus of 15
        // gives a base of 65.
        FieldPlayer defender = lastPasserOpponent.GetComponent<FieldPlayer>();
        FieldPlayer attacker = lastPasser.GetComponent<FieldPlayer>();
        float defenseRatio = MatchConstant.Get("DH_DEFENSE_RATIO_IN_SIDE_ATTACK").floatValue;
        float attackRatio = MatchConstant.Get("CH_CONTROL_RATIO_IN_SIDE_ATTACK").floatValue;
        int defenseParam = (int)(GetParameter(defender, 9) * defenseRatio);
        int offenseParam = (int)(GetParameter(attacker, 8) * attackRatio) + lastPassBonus;
        int rand = (int)UnityEngine.Random.Range(offenseParam, offenseParam * randomAdjuster);
        int rand2 = (int)UnityEngine.Random.Range(defenseParam, defenseParam * randomAdjuster);
        // A tie goes to the defender.
        if (rand > rand2)
        {
            GainEXP(attacker);
            ReduceFieldPlayerEnergy(attacker);
        }
        else
        {
            ReduceFieldPlayerEnergy(defender);
            GainEXP(defender);
        }
        // The new margin overwrites lastPassBonus, so the earlier bonus survives only through the
        // attack base above.
        this.lastPassBonus = rand - rand2;
        degreesOfSuccess[2] = this.lastPassBonus;
        // The TechnicalPass result is added after degreesOfSuccess[2] is written, so the snapshot
        // leaves it out.
        this.lastPassBonus += TestAndEmitSkill(attacker, defender, LogicActiveSkill.TechnicalPass, ref lastPasserUsedSkill, ref usedBaseSkills.lastPasserUsedSkill_base, false);
        
        yield return true;
    }

    /// <summary>
    /// Adds the initiator's off-the-ball run to lastPassBonus in three parts: a sprint or overlap
    /// bonus, a scaled mix of parameter 7 and a random draw based on parameter 4, and a
    /// TechnicalPass skill result.
    /// </summary>
    public IEnumerator SideBackOffTheBall()
    {
        // ExpandUsedSkills runs before exInitiatorUsedSkills[0] is passed by ref at the end of
        // this method.
        ExpandUsedSkills(1, ref exInitiatorUsedSkills, ref usedBaseSkills.exInitiatorUsedSkills_base);
        FieldPlayer crosser = initiator.GetComponent<FieldPlayer>();
        int speed = GetParameter(crosser, 4);
        int assist = GetParameter(crosser, 7);
        // If the initiator's earlier skill is in the Sprint category, its intensity is added again
        // with no new roll and no extra EXP.
        if (FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.Sprint, initiaterUsedSkill)) {
            sideBackSecondSprint = initiaterUsedSkill;
            usedBaseSkills.sideBackSecondSprint_base = Player.SkillID.Sprint;
            lastPassBonus += crosser.GetSkillIntensityByLogicID(Player.SkillID.Sprint, initiaterUsedSkill);
        }
        else {
            int percentage = 0;
            if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, crosser, Player.SkillID.Sprint))
            {
                percentage = skillSet.Value;
            }
            // One draw serves both checks; Overlap is tried only when the Sprint ratio is 0, so a
            // Sprint ratio whose roll fails does not fall through to Overlap.
            int intensity = UnityEngine.Random.Range(0, 100);
            if (percentage == 0) {
                percentage = 0;
                if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, crosser, Player.SkillID.Overlap))
                {
                    percentage = skillSet.Value;
                }
                if (intensity < percentage) {
                    sideBackSecondSprint = skillSet.Id;
                    usedBaseSkills.sideBackSecondSprint_base = Player.SkillID.Overlap;
                    lastPassBonus += crosser.GetSkillIntensityByLogicID(skillSet.Id,skillSet.IntensityRatio);
                    GainEXP(crosser);
                }
            }
            else if (intensity < percentage) {
                sideBackSecondSprint = skillSet.Id;
                usedBaseSkills.sideBackSecondSprint_base = Player.SkillID.Sprint;
                lastPassBonus += crosser.GetSkillIntensityByLogicID(skillSet.Id, skillSet.IntensityRatio);
                GainEXP(crosser);
            }
        }
        // The random part uses the int overload of Range, whose upper bound is exclusive: a scaled
        // speed of 40 with a bound of 60 yields 40 to 59, and a bound equal to speed yields speed
        // itself.
        speed = (int)((float)speed * MatchConstant.Get("SIDEBACK_SPEED_RATIO").floatValue);
        int offenseParam = (int)((float)assist * MatchConstant.Get("SIDEBACK_ASSIST_RATIO").floatValue) + UnityEngine.Random.Range(speed, (int)((float)speed * randomAdjuster));
        // Only the share set by the advance rate reaches lastPassBonus; a total of 100 at a rate
        // of 0.3 adds 30.
        lastPassBonus += (int)((float)offenseParam * MatchConstant.Get("LASTPASS_SIDEBACK_ATTACK_OFFENSE_ADVANCE_RATE").floatValue);
        degreesOfSuccess[3] = lastPassBonus;
        // This step has no opponent, so null is passed in the defender's place.
        lastPassBonus += TestAndEmitSkill(crosser, null, Player.SkillID.TechnicalPass, ref exInitiatorUsedSkills[0], ref usedBaseSkills.exInitiatorUsedSkills_base[0], false);
        
        yield return true;
    }

    /// <summary>
    /// AB側のクロスに合わせて裏を取った選手を決める
    /// </summary>
    /// <param name="side"></param>
    /// <returns></returns>
    public IEnumerator SelectShooterOpponentInSideBackAttackSecene(Side side)
    {
        // Defenders come from the team that is not team: opposingTeam when team is playerTeam,
        // otherwise playerTeam.
        Team anotherSide = null;

        if (team == playerTeam)
        {
            anotherSide = opposingTeam;
        }
        else
        {
            anotherSide = playerTeam;
        }

        // The number of roleHalf.cb entries picks a fixed index mapping into fieldPlayers; with 3
        // entries on Left, shooterOpponent is index 2 and the cut-scene defenders A and B are
        // indices 0 and 1.
        int cbNum = anotherSide.roleIndex[(int)roleHalf.cb].Length;
        if (side == Side.Left)
        {
            // With 3 entries defenderCinCutScene is left untouched, and with any count other than
            // 3 or 4 no field is set, so each keeps its earlier value.
            if (cbNum == 3) {
                shooterOpponent = anotherSide.fieldPlayers[2];
                defenderAinCutScene = anotherSide.fieldPlayers[0];
                defenderBinCutScene = anotherSide.fieldPlayers[1];
			}
			else if(cbNum == 4)
			{
				shooterOpponent = anotherSide.fieldPlayers[1];
				defenderAinCutScene = anotherSide.fieldPlayers[2];
				defenderBinCutScene = anotherSide.fieldPlayers[0];
				defenderCinCutScene = anotherSide.fieldPlayers[3];
			}
        }

        else if (side == Side.Right)
        {
            if( cbNum == 3 ){
				shooterOpponent = anotherSide.fieldPlayers[0];
				defenderAinCutScene = anotherSide.fieldPlayers[2];
				defenderBinCutScene = anotherSide.fieldPlayers[1];
			}
			else if(cbNum == 4)
			{
				shooterOpponent = anotherSide.fieldPlayers[0];
				defenderAinCutScene = anotherSide.fieldPlayers[3];
				defenderBinCutScene = anotherSide.fieldPlayers[1];
				defenderCinCutScene = anotherSide.fieldPlayers[2];
			}
        }
        yield return true;
    }

    /// <summary>
    /// Picks shooter from the offensiveMidfielder group by parameters 6, 4 and 8, each scaled by
    /// its constant, plus the Dribbling ratio when it is positive.
    /// </summary>
    public IEnumerator SelectDribbler()
    {
        int percentage = 0;
        int highest = 0;
        int param = 0;
        foreach (var role_id in team.roleIndex[(int)roleHalf.offensiveMidfielder])
        {
            GameObject player = team.fieldPlayers[role_id];
            playerParam = player.GetComponent<FieldPlayer>();
            param = (int)((float)GetParameter(playerParam, 6) * MatchConstant.Get("DRIBBLER_SELECT_AGILITY_FACTOR").floatValue)
                  + (int)((float)GetParameter(playerParam, 4) * MatchConstant.Get("DRIBBLER_SELECT_SPEED_FACTOR").floatValue)
                  + (int)((float)GetParameter(playerParam, 8) * MatchConstant.Get("DRIBBLER_SELECT_CONTROL_FACTOR").floatValue);

            percentage = 0;
            if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, playerParam, Player.SkillID.Dribbling))
            {
                percentage = skillSet.Value;
            }
            if (percentage > 0)
            {
                param += percentage;
            }

            // The score is spread between itself and itself times playerSelectRandomFactor, so a
            // stronger base usually, but not always, wins.
            param = (int)UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
            // highest starts at 0, so a candidate must score above 0 and must beat earlier ones
            // strictly, which keeps the first on a tie. If nobody scores above 0, the first player
            // visited is taken only when shooter is null; otherwise the earlier shooter stays.
            if (param > highest)
            {
                highest = param;
                shooter = player;
            }
            else
            {
                if (shooter == null) { shooter = player; }
            }
        }
        yield return true;
    }

    /// <summary>
    /// Works like SelectDribbler over the roleHalf.ll or roleHalf.rr group; any other Side leaves
    /// side at 0 and uses roleIndex[0].
    /// </summary>
    public IEnumerator SelectCutInDribbler(Side leftOrRight)
    {
        int percentage = 0;
        int subPercentage = 0;
        int highest = 0;
        int param = 0;
        int side = 0;
        if (leftOrRight == Side.Left)
        {
            side = (int)roleHalf.ll;
        }

        else if (leftOrRight == Side.Right)
        {
            side = (int)roleHalf.rr;
        }

        foreach (var role_id in team.roleIndex[side])
        {
            GameObject player = team.fieldPlayers[role_id];
            playerParam = player.GetComponent<FieldPlayer>();
            param = (int)((float)GetParameter(playerParam, 6) * MatchConstant.Get("DRIBBLER_SELECT_AGILITY_FACTOR").floatValue)
                  + (int)((float)GetParameter(playerParam, 4) * MatchConstant.Get("DRIBBLER_SELECT_SPEED_FACTOR").floatValue)
                  + (int)((float)GetParameter(playerParam, 8) * MatchConstant.Get("DRIBBLER_SELECT_CONTROL_FACTOR").floatValue);
            percentage = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.CutInDribble);
            subPercentage = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.Dribbling);
            int dribbleMasterRatio = FinishPatternUtil.GetTotalRatioInGroup(
                playerParam,
                SkillGroupCategory.Dribble,
                Player.SkillID.Dribbling, Player.SkillID.CutInDribble
                );
            // Adds the CutInDribble ratio, 60 percent of the Dribbling ratio truncated, and the
            // group total; a base of 120 with ratios 20 and 30 and a group total of 10 gives 120 +
            // 20 + 18 + 10 = 168.
            param += percentage + (int)(subPercentage * 0.6f) + dribbleMasterRatio;
            param = (int)UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
            if (param > highest)
            {
                highest = param;
                shooter = player;
            }
            else
            {
                if (shooter == null) { shooter = player; }
            }
        }
        yield return true;
    }

    /// <summary>
    /// コーナーキック実行者の選定
    /// </summary>
    /// <param name="roleID"></param>
    /// <returns></returns>
    public IEnumerator SelectCornerKicker(int roleID)
    {
        int percentage = 0;
        int highest = 0;
        int param = 0;
        // Chooses lastPasser from group roleID and skips whoever is in shooter, so running it
        // after the shooter is chosen keeps the two apart.
        foreach (var role_id in team.roleIndex[roleID])
        {
            GameObject player = team.fieldPlayers[role_id];
            if (player != shooter)
            {
                playerParam = player.GetComponent<FieldPlayer>();
                param = (int)((float)GetParameter(playerParam, 8) * MatchConstant.Get("CK_SELECT_CONTROL_FACTOR").floatValue)
                       + (int)((float)GetParameter(playerParam, 2) * MatchConstant.Get("CK_SELECT_KICK_FACTOR").floatValue)
                       + (int)((float)GetParameter(playerParam, 7) * MatchConstant.Get("CK_SELECT_ASSIST_FACTOR").floatValue);
                percentage = 0;
                if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, playerParam, Player.SkillID.PinpointCross))
                {
                    percentage = skillSet.Value;
                }
                // The higher of the PinpointCross and TechnicalKick ratios is used; the >= lets
                // TechnicalKick win a tie, where both give the same value anyway.
                if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, playerParam, Player.SkillID.TechnicalKick) &&
                    skillSet.Value >= percentage)
                {
                    percentage = skillSet.Value;
                }
                if (percentage > 0)
                {
                    param += percentage;
                }
                param = (int)UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
                if (param > highest)
                {
                    highest = param;
                    lastPasser = player;
                }
                else
                {
                    if (lastPasser == null) { lastPasser = player; }
                }
            }
        }
        yield return true;
    }

    /// <summary>
    /// FK実行者の選定
    /// </summary>
    /// <returns></returns>
    public IEnumerator SelectFreeKicker()
    {
        int percentage = 0;
        int highest = 0;
        int param = 0;
        // Scores parameters 8, 2 and 5 plus the SpinlessShot ratio, then lets the goalkeeper
        // challenge the winner.
        foreach (var role_id in team.roleIndex[(int)roleHalf.offensiveMidfielder])
        {
            GameObject player = team.fieldPlayers[role_id];
            playerParam = player.GetComponent<FieldPlayer>();
            param = (int)((float)GetParameter(playerParam, 8) * MatchConstant.Get("FK_SELECT_CONTROL_FACTOR").floatValue)
                   + (int)((float)GetParameter(playerParam, 2) * MatchConstant.Get("FK_SELECT_KICK_FACTOR").floatValue)
                   + (int)((float)GetParameter(playerParam, 5) * MatchConstant.Get("FK_SELECT_TOUGHNESS_FACTOR").floatValue);
            percentage = 0;
            if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, playerParam, Player.SkillID.SpinlessShot))
            {
                percentage = skillSet.Value;
            }
            if (percentage > 0)
            {
                param += percentage;
            }

            param = (int)UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
            if (param > highest)
            {
                highest = param;
                shooter = player;
            }
            else
            {
                if (shooter == null) { shooter = player; }
            }
        }
        // The keeper is compared with the winner's randomized score, and isKeeperFk is true only
        // when the keeper replaces shooter.
        isKeeperFk = SelectFreeKickerGk(highest, ref shooter);
        yield return true;
    }

    /// <summary>
    /// The first pass picks shooter with the short-range constants and the TechnicalKick ratio; the
    /// second pass picks secondFreeKicker.
    /// </summary>
    public IEnumerator SelectTwoFreeKickers()
    {
        int percentage = 0;
        int highest = 0;
        int param = 0;
        GameObject player = null;
        foreach (var role_id in team.roleIndex[(int)roleHalf.offensiveMidfielder])
        {
            player = team.fieldPlayers[role_id];
            playerParam = player.GetComponent<FieldPlayer>();
            param = (int)((float)GetParameter(playerParam, 8) * MatchConstant.Get("SHORTRANGE_FK_CONTROL_FACTOR").floatValue)
                  + (int)((float)GetParameter(playerParam, 2) * MatchConstant.Get("SHORTRANGE_FK_KICK_FACTOR").floatValue)
                  + (int)((float)GetParameter(playerParam, 5) * MatchConstant.Get("SHORTRANGE_FK_TOUGHNESS_FACTOR").floatValue);
            percentage = 0;
            if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, playerParam, Player.SkillID.TechnicalKick))
            {
                percentage = skillSet.Value;
            }
            if (percentage > 0)
            {
                param += percentage;
            }
            param = (int)UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
            if (param > highest)
            {
                highest = param;
                shooter = player;
            }
            else
            {
                if (shooter == null) { shooter = player; }
            }
        }
        // The second pass rescans the same group with the normal free-kick constants and the
        // SpinlessShot ratio, and skips shooter when taking the top spot.
        highest = 0;
        param = 0;
        foreach (var role_id in team.roleIndex[(int)roleHalf.offensiveMidfielder])
        {
            player = team.fieldPlayers[role_id];
            playerParam = player.GetComponent<FieldPlayer>();
            param = (int)((float)GetParameter(playerParam, 8) * MatchConstant.Get("FK_SELECT_CONTROL_FACTOR").floatValue)
                  + (int)((float)GetParameter(playerParam, 2) * MatchConstant.Get("FK_SELECT_KICK_FACTOR").floatValue)
                  + (int)((float)GetParameter(playerParam, 5) * MatchConstant.Get("FK_SELECT_TOUGHNESS_FACTOR").floatValue);
            percentage = 0;
            if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, playerParam, Player.SkillID.SpinlessShot))
            {
                percentage = skillSet.Value;
            }
            if (percentage > 0)
            {
                param += percentage;
            }
            param = (int)UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
            if (param > highest && shooter != player)
            {
                highest = param;
                secondFreeKicker = player;
            }
            else
            {
                if (secondFreeKicker == null) { secondFreeKicker = player; }
            }
        }


        // The keeper may take the second kick instead, and this result is the value isKeeperFk
        // keeps.
        isKeeperFk = SelectFreeKickerGk(highest, ref secondFreeKicker);
        yield return true;
    }

    /// <summary>
    /// Replaces kicker with the goalkeeper only if the keeper has a SpinlessShot ratio and its
    /// randomized score strictly beats highestParam. That score is Toughness passed through
    /// CalcPlayerParamGk plus the ratio. On a tie, or without the skill, kicker is unchanged and
    /// false is returned.
    /// </summary>
    private bool SelectFreeKickerGk(int highestParam, ref GameObject kicker)
    {
        bool result = false;
        GoalKeeper param = team.goalKeeper.GetComponent<GoalKeeper>();
        if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, param, Player.SkillID.SpinlessShot))
        {
            int rand = (int)CalcPlayerParamGk(param, param.Toughness, "FK_SELECT_GK_TOUGHNESS_FACTOR")
                                  + skillSet.Value;
            rand = (int)UnityEngine.Random.Range(rand, rand * playerSelectRandomFactor);
            if (rand > highestParam)
            {
                kicker = team.goalKeeper;
                result = true;
            }
            else
            {
                Debug.LogWarning(string.Empty);
            }
        }
        return result;
    }

    /// <summary>
    /// Scores parameters 8, 6 and 5 plus the Sp_Top ratio, and writes each new leader into both
    /// shooter and shooter_PK so they stay in step.
    /// </summary>
    public IEnumerator SelectPenaltyKicker()
    {
        int highest = 0;
        int param = 0;
        int percentage = 0;
        foreach (var role_id in team.roleIndex[(int)roleHalf.offensiveMidfielder])
        {
            GameObject player = team.fieldPlayers[role_id];
            playerParam = player.GetComponent<FieldPlayer>();
            param = (int)((float)GetParameter(playerParam, 8) * MatchConstant.Get("PK_SELECT_CONTROL_FACTOR").floatValue)
                   + (int)((float)GetParameter(playerParam, 6) * MatchConstant.Get("PK_SELECT_AGILITY_FACTOR").floatValue)
                   + (int)((float)GetParameter(playerParam, 5) * MatchConstant.Get("PK_SELECT_TOUGHNESS_FACTOR").floatValue);
            percentage = 0;
            if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, playerParam, Player.SkillID.Sp_Top, Player.SkillID.Sp_Top))
            {
                percentage = skillSet.Value;
            }
            if (percentage > 0)
            {
                param += percentage;
            }
            param = (int)UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
            if (param > highest)
            {
                highest = param;
                shooter = player;
                shooter_PK = player;
            }
            else
            {
                // shooter_PK is set on this path only together with a null shooter; if shooter
                // already held someone and nobody scored above 0, shooter_PK keeps its old value.
                if (shooter == null)
                {
                    shooter = player;
                    shooter_PK = player;
                }
            }
        }
        yield return true;
    }

    /// <summary>
    /// Picks lastPasser from the ff_center group by parameter 5 alone, randomized, and does not
    /// skip shooter.
    /// </summary>
    public IEnumerator SelectPostPlayer()
    {
        int highest = 0;
        int param = 0;
        foreach (var role_id in team.roleIndex[(int)roleHalf.ff_center])
        {
            GameObject player = team.fieldPlayers[role_id];
            playerParam = player.GetComponent<FieldPlayer>();
            param = GetParameter(playerParam, 5);
            param = (int)UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
            if (param > highest)
            {
                highest = param;
                lastPasser = player;
            }
            else
            {
                if (lastPasser == null) { lastPasser = player; }
            }
        }
        yield return true;
    }

    /// <summary>
    /// The opposing team is found as in SelectShooterOpponentInSideBackAttackSecene; only
    /// fieldPlayers indices 0 and 1 are used, swapped by side, and any side other than Left takes
    /// the second mapping.
    /// </summary>
    public IEnumerator SelectPostPlayerOpponents(Side side)
    {
        Team anotherSide = null;

        if (team == playerTeam)
        {
            anotherSide = opposingTeam;
        }
        else
        {
            anotherSide = playerTeam;
        }

        if (side == Side.Left)
        {
            lastPasserOpponent = anotherSide.fieldPlayers[0];			// サイドバック
            anotherPostPlayerOpponent = anotherSide.fieldPlayers[1];		// FW
        }
        else
        {
            lastPasserOpponent = anotherSide.fieldPlayers[1];			// FW
            anotherPostPlayerOpponent = anotherSide.fieldPlayers[0];	// サイドバック
        }
        yield return true;
    }

    /// <summary>
    /// Picks initiator from group roleID by parameter paramID and skips lastPasser and shooter, so
    /// those must be chosen first to be excluded.
    /// </summary>
    public IEnumerator SelectItitiator(int roleID, int paramID)
    {
        int highest = 0;
        int param = 0;
        foreach (var role_id in team.roleIndex[roleID])
        {
            GameObject player = team.fieldPlayers[role_id];
            if (player != lastPasser && player != shooter)
            {
                playerParam = player.GetComponent<FieldPlayer>();
                param = GetParameter(playerParam, paramID);
                param = (int)UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
                if (param > highest)
                {
                    highest = param;
                    initiator = player;
                }
                else
                {
                    if (initiator == null) { initiator = player; }
                }
            }
        }
        // initiator is not cleared at the start, so a value left from an earlier call is kept and
        // blocks this fallback. Otherwise an empty or fully excluded group retries in
        // offensiveMidfielder and waits for the nested coroutine. If offensiveMidfielder itself
        // yields nobody, an exception is thrown, which also prevents endless retries.
        if (initiator == null)
        {
            if (roleID == (int)roleHalf.offensiveMidfielder)
            {
                throw new Exception("おかしい！");
            }

            yield return StartCoroutine(SelectItitiator((int)roleHalf.offensiveMidfielder, paramID));

        }
        yield return true;
    }

    /// <summary>
    /// Mirrors SelectItitiator for lastPasser, skipping shooter and initiator.
    /// </summary>
    public IEnumerator SelectLastPasser(int roleID, int paramID)
    {
        int highest = 0;
        int param = 0;
        foreach (var role_id in team.roleIndex[roleID])
        {
            GameObject player = team.fieldPlayers[role_id];
            if (player != shooter && player != initiator)
            {
                playerParam = player.GetComponent<FieldPlayer>();
                param = GetParameter(playerParam, paramID);
                param = (int)UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
                if (param > highest)
                {
                    highest = param;
                    lastPasser = player;
                }
                else
                {
                    if (lastPasser == null) { lastPasser = player; }
                }
            }
        }
        // As in SelectItitiator, the fallback runs only when lastPasser is still null, retries
        // once in offensiveMidfielder and throws if that group yields nobody.
        if (lastPasser == null)
        {
            if (roleID == (int)roleHalf.offensiveMidfielder)
            {
                throw new Exception("おかしい！");
            }
            yield return StartCoroutine(SelectLastPasser((int)roleHalf.offensiveMidfielder, paramID));
        }
        yield return true;

    }
}
