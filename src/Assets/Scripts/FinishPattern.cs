/*
 * Decides how an attacking pattern finishes. vsKeeper picks and rolls shooter and keeper skills,
 * then compares energy-scaled ability values weighted by match constants, to decide whether the
 * shot scores. It reads and writes shared partial-class state such as shooter, team,
 * TheGoalKeeper, skillSet, shooterUsedSkill, usedBaseSkills and degreesOfSuccess, which earlier
 * pattern steps fill and later steps read. On a save, vsKeeper may set keeperBreakingPower and
 * keeperToughness, which BreakTheKeeper consumes afterwards, while Goal writes a scored goal into
 * GameResult. The remaining helpers scale parameters by current energy, drain energy, grant rating
 * and experience, choose shot types and secondary skills, and restart play for the other side
 * after an interception.
 */
using UnityEngine;
using System.Collections;

using Asyncoroutine;
using System.Xml.XPath;
using ManagerSceneMiscConfigs;
using GameConfigs;
using CsvDataLoad;
using DataBase;
using I2.Loc;

/// <summary>
/// 得点パターン
/// サブにメソッドを持たせず一つのクラスにしたことで、各パターンの流れが一目でつかめる
/// </summary>
public partial class FinishPattern : MonoBehaviour
{
    /// <summary>
    /// Shooter vs Keeper
    /// </summary>
    /// <returns>得点ならtrue</returns>
    public bool vsKeeper(ShotType shotType, Player.SkillID logic_skillID, Player.SkillID keeperMainSkillID, PlayerParamSetterGk paramSetCallback = null)
    {

        // keeperSkill starts as the formation's keeper skill and is later replaced by a
        // higher-level variant if the keeper owns one; keeperMainSkillID keeps the original for
        // AnotherKeeperSkill.
        var keeperSkill = keeperMainSkillID;
        Player.SkillID anotherKeeperSkill = Player.SkillID.NULL;
        Player.SkillID mainShooterSkill = logic_skillID;
        int shooterUseRatio, keeperUseRatio;
        int shooterBonus = 0;
        // When set, these flags from isYaocho force rolls and outcomes: opponentWillGetEnergy
        // makes shooter skills fire and the shot score, and keeperWillGetEnergy makes keeper
        // skills fire and the shot get saved.
        bool opponentWillGetEnergy = false, keeperWillGetEnergy = false;
        bool ratioOverride = false;

        // The keeper always belongs to the side not attacking. The isYaocho flag is only consulted
        // for a player-team shot while the player team has not scored yet, and for every
        // opposing-team shot.
        if (team == playerTeam)
        {
            TheGoalKeeper = opposingTeam.goalKeeper;
            if (GameResult.playerTeamScore == 0)
            {
                opponentWillGetEnergy = isYaocho();
            }
        }
        else
        {
            TheGoalKeeper = playerTeam.goalKeeper;
            keeperWillGetEnergy = isYaocho();
        }
        var shooterParam = 0;
        var keeperParam = 0;

        // When a second free kicker takes the shot, that player replaces shooter for every later
        // parameter, energy and EXP step.
        var keeper = TheGoalKeeper.GetComponent<GoalKeeper>();
        var finalShooter = shooter.GetComponent<Player>();
        if (secondKickersShot)
            finalShooter = secondFreeKicker.GetComponent<Player>();

        // Energy is drained before any parameter is read, so the shot itself is computed with the
        // reduced energy ratio.
        ReduceFieldPlayerEnergy(finalShooter);

        var shooterSkillIntensity = FinishPatternUtil.BASE_INTENSITY_RATIO;
        Player.SkillID shooterMainSkillID = logic_skillID;
        // The intensity ratio follows the chosen skill through every override below and is passed
        // to GetSkillIntensityByLogicID when a skill fires.
        shooterSkillIntensity = FinishPatternUtil.GetIntensityRatio(logic_skillID);


        // Sp_Top is swapped for the shooter's strongest owned Sp_Top variant. If none is owned,
        // both logic and main skill become NULL, which sends control to the branch without a fixed
        // main skill further down.
        if (logic_skillID == Player.SkillID.Sp_Top)
        {
            //シュートのギフト必須スキルを反転TOPに置き換える
            //置き換えたスキルにより威力、usedSkill_baseの値 が変化するので反転TOPで置き換える
            if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, finalShooter, Player.SkillID.Sp_Top, Player.SkillID.Sp_Top))
            {
                logic_skillID = skillSet.Id;
                shooterSkillIntensity = skillSet.IntensityRatio;
                shooterMainSkillID = Player.SkillID.Sp_Top;
            }
            else
            {
                //反転トップスキルを持っていない場合は、基礎スキルなしのためNULLにする
                logic_skillID = Player.SkillID.NULL;
                shooterMainSkillID = Player.SkillID.NULL;
            }
            mainShooterSkill = logic_skillID;

        }

        //センタリングでマヤさん、ハゲガン
        bool isMayaHead = FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.MayaHead, shooterUsedSkill);
        bool isSpMayaHead2 = FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.Sp_MayaHead2, shooterUsedSkill);
        // A centering that used a MayaHead or Sp_MayaHead2 category skill scores outright, with no
        // roll and no keeper contest; degreesOfSuccess[5] becomes lastPassBonus plus that skill's
        // intensity.
        if (isMayaHead || isSpMayaHead2)
        {
            shooterParam = finalShooter.GetSkillIntensityByLogicID(isSpMayaHead2 ? Player.SkillID.Sp_MayaHead2 : Player.SkillID.MayaHead, shooterUsedSkill);
            GainEXP(finalShooter);
            degreesOfSuccess[5] = lastPassBonus + shooterParam;

            return true;
        }

        // In the two cut-in shot patterns, a CutInDribble category skill already used by the
        // shooter also scores outright, but unlike the MayaHead case no EXP is granted.
        if (FinishPatternID == (int)Formation.FinishPattern.CutInShot_Left || FinishPatternID == (int)Formation.FinishPattern.CutInShot_Right)
        {
            //カットインシュート、カットインドリブルDFあり時のハゲガンシュート
            if (FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.CutInDribble, shooterUsedSkill))
            {
                shooterParam = finalShooter.GetSkillIntensityByLogicID(Player.SkillID.CutInDribble, shooterUsedSkill);
                degreesOfSuccess[5] = lastPassBonus + shooterParam;

                return true;
            }
        }


        // A fixed main skill exists here, so its use ratio becomes the base chance, in percent
        // against a 0–99 dice.
        if (mainShooterSkill != Player.SkillID.NULL)
        {
            shooterUseRatio = finalShooter.GetSkillUseRatioByLogicID(mainShooterSkill);

            // A skill already used earlier in the play raises the chance by half, truncated: 40
            // becomes 60, 25 becomes 37.
            if (shooterUsedSkill != Player.SkillID.NULL)
            {
                // 相方がスキル使用している場合は使用率1.5倍
                shooterUseRatio = (int)(shooterUseRatio * 1.5f);
            }

            /*
               10ショットにおいて、
               より威力の高いスキルがあるか、もしくは取得しているかさがす。
               ここを通るのは、状況で確定になるメインスキル
               （たとえばゴール前カットインならカットインシュート、アーリークロスならスピンレス）がある場合
            */
            Player.SkillID overridingCandidate = Player.SkillID.NULL;
            if (mainShooterSkill == Player.SkillID.SpinlessShot)
            {
                overridingCandidate = Player.SkillID.SpinlessShot;
            }
            else
            if (mainShooterSkill == Player.SkillID.TechnicalKick)
            {
                overridingCandidate = Player.SkillID.TechnicalKick;
            }
            else
            if (mainShooterSkill == Player.SkillID.SuperHeader)
            {
                //スーパーヘッド
                overridingCandidate = Player.SkillID.SuperHeader;
            }

            // An override applies only if the shooter owns a higher variant of the candidate whose
            // use ratio is at least the current, possibly boosted, ratio. skillSet is a shared
            // field that every GetHigher call overwrites, so it is read immediately.
            if (overridingCandidate != Player.SkillID.NULL)
            {
                //上書き候補スキルがあったかつ、メインスキルマックスレベルより高いかつ、威力強化前で使用率が高いの３条件満たす場合は優先
                if ((FinishPatternUtil.GetHigherSkillRatios(out skillSet, finalShooter, overridingCandidate, mainShooterSkill))
                && skillSet.Value >= shooterUseRatio)
                {
                    shooterUseRatio = skillSet.Value;
                    mainShooterSkill = skillSet.Id;
                    shooterSkillIntensity = skillSet.IntensityRatio;
                    shooterMainSkillID = overridingCandidate;
                }
            }
        }
        else
        {
            //ただしパターンの場合は、
            //その状況では必ず使用するメインスキルがない。
            //ここを通るのはヘッド単独（ここでスーパーヘッドを特別扱いすべし）、PKならDF（後で変える）
            shooterUseRatio = 0;
            // With no fixed main skill, headers only consider SuperHeader variants. A direct shot
            // makes DirectShot the main and logic skill even before ownership is checked. Other
            // shot types keep NULL and a zero ratio.
            Player.SkillID overridingCandidate = Player.SkillID.NULL;
            switch (shotType)
            {
                case ShotType.Head:
                case ShotType.DivingHead:
                    overridingCandidate = Player.SkillID.SuperHeader;
                    //スーパーヘッドのみここでは上書き候補扱い
                    break;
                case ShotType.DirectShot:
                    overridingCandidate = Player.SkillID.DirectShot;
                    logic_skillID = mainShooterSkill = overridingCandidate;
                    shooterSkillIntensity = FinishPatternUtil.GetIntensityRatio(Player.SkillID.DirectShot);
                    break;
            }

            // When a variant is found it replaces the main skill along with its intensity, and
            // shooterMainSkillID records the base skill for usedBaseSkills.
            if (overridingCandidate != Player.SkillID.NULL &&
                FinishPatternUtil.GetHigherSkillRatios(out skillSet, finalShooter, overridingCandidate))
            {
                //ここのスーパーヘッド、ダイレクトシュートは上書き候補ではなく、必須スキルとして確定したので
                //スーパーヘッドなしでLtoCなどになることはないのでスーパーヘッド専用分岐は存在しない
                mainShooterSkill = skillSet.Id;
                shooterSkillIntensity = skillSet.IntensityRatio;
                shooterMainSkillID = overridingCandidate;
            }

            if (mainShooterSkill != Player.SkillID.NULL)
            {
                shooterUseRatio = finalShooter.GetSkillUseRatioByLogicID(mainShooterSkill);
            }

        }
        // Unity's integer Random.Range excludes the maximum, so dice is 0–99 and the skill fires
        // with probability ratio percent. When opponentWillGetEnergy is set and the ratio is
        // positive, forcing dice to ratio − 1 guarantees the skill fires, e.g. ratio 30 gives dice
        // 29 < 30.
        var dice = Random.Range(0, 100);
        //状況固定でそのスキルが確定
        if (shooterUseRatio > 0 && opponentWillGetEnergy)
        {
            dice = (shooterUseRatio - 1);
        }

        // A skill the shooter already used counts as fired with no roll if it belongs to the
        // ExclusiveShoot group and the group entry is not limited for the current FinishPatternID;
        // entries limited for this pattern are skipped.
        if (shooterUsedSkill != Player.SkillID.NULL &&
            FinishPatternUtil.GetSkillSetInGroup(out skillSet, SkillGroupCategory.ExclusiveShoot))
        {
            ratioOverride = false;
            for (var i = 0; i < skillSet.Count; i++)
            {
                var group = skillSet.Datas<SkillGroupData>(i);
                if (group.IsLimitFinishPattern(FinishPatternID))
                {
                    //タグ制限で使用不可
                    continue;
                }

                if (shooterUsedSkill == skillSet.Ids(i))
                {
                    ratioOverride = true;
                    break;
                }
            }
        }

        // An exclusive skill keeps its earlier intensity ratio, shooterSkillIntensityRatio,
        // instead of the one chosen in this method.
        if (ratioOverride)
        {
            shooterBonus = finalShooter.GetSkillIntensityByLogicID(shooterUsedSkill, shooterSkillIntensityRatio);
            GainEXP(finalShooter);
            degreesOfSuccess[5] = lastPassBonus + shooterBonus;
        }
        else
        if (dice < shooterUseRatio)
        {
            // The rolled main skill fired, and from here on ratioOverride means some shooter skill
            // was applied.
            shooterBonus = finalShooter.GetSkillIntensityByLogicID(mainShooterSkill, shooterSkillIntensity);
            // The previously used skill and its base shift into the second-skill slots before the
            // new one is stored, so both the id and base pairs stay aligned.
            if (shooterUsedSkill != Player.SkillID.NULL)
            {
                shooterSecondSkill = shooterUsedSkill;
                usedBaseSkills.shooterSecondSkill_base = usedBaseSkills.shooterUsedSkill_base;
            }
            shooterUsedSkill = mainShooterSkill;
            usedBaseSkills.shooterUsedSkill_base = shooterMainSkillID;
            shooterSkillIntensityRatio = shooterSkillIntensity;
            GainEXP(finalShooter);
            degreesOfSuccess[5] = lastPassBonus + shooterBonus;
            ratioOverride = true;
        }
        // Cleared so the second chance below computes its own ratio and cannot reuse the first
        // one.
        shooterUseRatio = 0;

        // Second chance: a different shooter skill from AnotherShooterSkill can still fire. Its
        // chance is only the amount by which its use ratio exceeds the main skill's, e.g. 55 − 40
        // gives 15 percent; a zero or negative difference never fires, since dice is never below
        // 0.
        if (!ratioOverride)
        {
            //使用率が足りなくてどちらも決まらなかった場合、ここでスキルのレベル差を見て
            //レベル差が有効な時だけ シュートスキルがメインスキルを上書きする可能性は残っている
            var formationShooterSkill = logic_skillID;
            // The ref arguments let AnotherShooterSkill update the intensity ratio and the
            // formation base skill that are stored if this skill fires.
            anotherKeeperSkill = AnotherShooterSkill(logic_skillID, mainShooterSkill, finalShooter, ref shooterSkillIntensity, ref formationShooterSkill);
            if (anotherKeeperSkill != Player.SkillID.NULL && mainShooterSkill != Player.SkillID.NULL)
            {

                shooterUseRatio = finalShooter.GetSkillUseRatioByLogicID(anotherKeeperSkill) - finalShooter.GetSkillUseRatioByLogicID(mainShooterSkill);
                shooterMainSkillID = formationShooterSkill;
                dice = Random.Range(0, 100);
                if (shooterUseRatio > 0 && opponentWillGetEnergy)
                {
                    dice = (shooterUseRatio - 1);
                }

                if (dice < shooterUseRatio)
                {
                    shooterBonus = finalShooter.GetSkillIntensityByLogicID(anotherKeeperSkill, shooterSkillIntensity);
                    if (shooterUsedSkill != Player.SkillID.NULL)
                    {
                        shooterSecondSkill = shooterUsedSkill;
                        usedBaseSkills.shooterSecondSkill_base = usedBaseSkills.shooterUsedSkill_base;
                    }
                    shooterUsedSkill = anotherKeeperSkill;
                    usedBaseSkills.shooterUsedSkill_base = shooterMainSkillID;
                    shooterSkillIntensityRatio = shooterSkillIntensity;
                    GainEXP(finalShooter);
                    degreesOfSuccess[5] = lastPassBonus + shooterBonus;
                    ratioOverride = true;
                }
            }
        }
        // Once a shooter skill has fired, the shot scores immediately unless the keeper's skill is
        // a PunchingSave category skill and the fired skill belongs to the PunchingBeat group.
        if (ratioOverride)
        {
            //すかしスキルでキーパーの間を抜くスキルかどうか
            if (BeatTheKeeperSkill(shooterUsedSkill, keeperSkill))
            {
                return true;
            }
        }

        // Each shot type mixes energy-scaled field parameters with match-constant factors; in
        // GetParameter, 2 is shot power, 3 header, 5 toughness, 6 agility and 8 control. Only free
        // kicks, PKs and short-range free kicks leave out lastPassBonus. Any shot type without a
        // case leaves both values at 0.
        switch (shotType)
        {
            case ShotType.Kick:
                // Example for Kick: shot power 80 with factor 1.5 plus agility 40 plus bonus 5
                // gives 165, with each factor product truncated before adding.
                shooterParam = (int)(GetParameter(finalShooter, 2) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("KICK_GOAL_KICK_FACTOR").floatValue) + GetParameter(finalShooter, 6) + lastPassBonus;
                keeperParam = GKParam(keeper, keeper.Saving) + (int)(GKParam(keeper, keeper.Jump) * savingRate);
                break;
            case ShotType.Head:
                shooterParam = (int)(GetParameter(finalShooter, 3) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("HEADER_GOAL_HEADER_FACTOR").floatValue) + (int)(GetParameter(finalShooter, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("HEADER_GOAL_AGILITY_FACTOR").floatValue) + lastPassBonus;
                keeperParam = GKParam(keeper, keeper.Saving) + (int)(GKParam(keeper, keeper.Jump) * savingRate);
                break;
            case ShotType.DivingHead:
                shooterParam = (int)(GetParameter(finalShooter, 3) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIVING_HEADER_GOAL_HEADER_FACTOR").floatValue) + (int)(GetParameter(finalShooter, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIVING_HEADER_GOAL_AGILITY_FACTOR").floatValue) + lastPassBonus;
                keeperParam = GKParam(keeper, keeper.Saving) + (int)(GKParam(keeper, keeper.Jump) * savingRate);
                break;
            case ShotType.DirectShot:
                shooterParam = (int)(GetParameter(finalShooter, 2) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIRECT_SHOT_GOAL_KICK_FACTOR").floatValue) + (int)(GetParameter(finalShooter, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIRECT_SHOT_GOAL_AGILITY_FACTOR").floatValue) + lastPassBonus;
                keeperParam = GKParam(keeper, keeper.Saving) + (int)(GKParam(keeper, keeper.Jump) * savingRate);
                break;
            case ShotType.ControlShot:
                shooterParam = (int)(GetParameter(finalShooter, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CONTROL_SHOT_GOAL_AGILITY_FACTOR").floatValue) + lastPassBonus;
                keeperParam = GKParam(keeper, keeper.Saving) + (int)(GKParam(keeper, keeper.Defense) * savingRate);
                break;
            case ShotType.OneOnOne:
                shooterParam = (int)(GetParameter(finalShooter, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("ONE_ON_ONE_GOAL_AGILITY_FACTOR").floatValue) + lastPassBonus;
                keeperParam = GKParam(keeper, keeper.Saving) + (int)(GKParam(keeper, keeper.Defense) * savingRate);
                break;
            // A goalkeeper taking a free kick would read 0 from the field-player GetParameter
            // overload, so its toughness goes through CalcPlayerParamGk instead.
            case ShotType.FreeKick:
                if (finalShooter is GoalKeeper)
                {
                    GoalKeeper gk = (GoalKeeper)finalShooter;
                    shooterParam = (int)CalcPlayerParamGk(gk, gk.Toughness, "FK_GOAL_GK_TOUGHNESS_FACTOR");
                }
                else
                {
                    shooterParam = (int)(GetParameter(finalShooter, 2) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FK_GOAL_KICK_FACTOR").floatValue)
                              + (int)(GetParameter(finalShooter, 8) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FK_GOAL_CONTROL_FACTOR").floatValue)
                              + (int)(GetParameter(finalShooter, 5) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FK_GOAL_TOUGHNESS_FACTOR").floatValue);
                }

                keeperParam = GKParam(keeper, keeper.Saving) + (int)(GKParam(keeper, keeper.Toughness) * savingRate);
                break;
            case ShotType.PK:
                shooterParam = (int)(GetParameter(finalShooter, 6) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("PK_GOAL_AGILITY_FACTOR").floatValue)
                          + (int)(GetParameter(finalShooter, 8) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("PK_GOAL_CONTROL_FACTOR").floatValue)
                          + (int)(GetParameter(finalShooter, 5) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("PK_GOAL_TOUGHNESS_FACTOR").floatValue);
                // The PK keeper value does not use savingRate: saving is scaled by the PK constant
                // and toughness is added in full.
                keeperParam = (int)(GKParam(keeper, keeper.Saving) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("PK_SAVING_FACTOR").floatValue) + GKParam(keeper, keeper.Toughness);
                break;
            case ShotType.ShortRangeFK:
                shooterParam = (int)(GetParameter(finalShooter, 2) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SHORTRANGE_FK_KICK_FACTOR").floatValue)
                          + (int)(GetParameter(finalShooter, 8) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SHORTRANGE_FK_CONTROL_FACTOR").floatValue)
                          + (int)(GetParameter(finalShooter, 5) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SHORTRANGE_FK_TOUGHNESS_FACTOR").floatValue);
                keeperParam = GKParam(keeper, keeper.Saving) + (int)(GKParam(keeper, keeper.Toughness) * savingRate);
                break;
        }

        // The callback's out values replace both computed parameters entirely. lastPassBonus is
        // added back only when the callback returns true, and it may also change whichTypeOfShot.
        if (paramSetCallback != null)
        {
            if (paramSetCallback(finalShooter, keeper, out shooterParam, out keeperParam, ref whichTypeOfShot))
            {
                shooterParam += lastPassBonus;
            }
        }

        // Saved for BreakTheKeeper, which only drains the keeper when the breaking power exceeds
        // this energy-scaled toughness.
        keeperToughness = GKParam(keeper, keeper.Toughness);

        // Without a fired shooter skill, the success degree is just the raw shooter parameter, not
        // including any skill intensity.
        if (!ratioOverride)
        {
            degreesOfSuccess[5] = shooterParam;
        }

        keeperUseRatio = 0;
        var keeperFormationSkill = keeperSkill;
        var keeperSkillIntensity = FinishPatternUtil.GetIntensityRatio(keeperSkill);
        // The keeper's chance comes only from an owned higher variant of its formation skill.
        // Without one the ratio stays 0, and a 0 ratio can never fire, since dice is never below
        // 0.
        if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, keeper, keeperSkill))
        {
            keeperUseRatio = skillSet.Value;
            keeperSkill = skillSet.Id;
            keeperSkillIntensity = skillSet.IntensityRatio;

        }

        dice = Random.Range(0, 100);

        // Forcing dice to ratio − 1 makes the keeper skill certain, mirroring the shooter-side
        // forcing above.
        if (keeperUseRatio > 0 && keeperWillGetEnergy)
        {
            dice = (keeperUseRatio - 1);
        }

        // A fired keeper skill saves the shot even if a shooter skill fired earlier;
        // degreesOfSuccess[6] records the shooter value minus keeper skill intensity plus keeper
        // parameter.
        if (dice < keeperUseRatio)
        {
            this.keeperSkill = keeperSkill;
            usedBaseSkills.keeperSkill_base = keeperFormationSkill;
            this.GainEXP(keeper);

            this.degreesOfSuccess[6] = shooterParam - (keeper.GetSkillIntensityByLogicID(keeperSkill, keeperSkillIntensity) + keeperParam);
            return false;
        }


        keeperUseRatio = 0;
        var formationKeeperSkill = keeperMainSkillID;
        // The alternate keeper skill is tested against the fired shooter skill before its own
        // roll, so a beaten alternate skill still yields a goal.
        anotherKeeperSkill = AnotherKeeperSkill(keeperMainSkillID, keeperSkill, keeper, ref keeperSkillIntensity, ref formationKeeperSkill);
        if (anotherKeeperSkill != Player.SkillID.NULL)
        {
            if (ratioOverride && BeatTheKeeperSkill(shooterUsedSkill, anotherKeeperSkill))
            {
                return true;
            }

            // As on the shooter side, only the excess use ratio over the current keeper skill
            // counts, e.g. 50 − 30 gives 20 percent.
            keeperUseRatio = keeper.GetSkillUseRatioByLogicID(anotherKeeperSkill) - keeper.GetSkillUseRatioByLogicID(keeperSkill);
            keeperFormationSkill = formationKeeperSkill;
            dice = Random.Range(0, 100);

            if (dice < keeperUseRatio)
            {
                this.keeperSkill = anotherKeeperSkill;
                usedBaseSkills.keeperSkill_base = keeperFormationSkill;
                this.GainEXP(keeper);

                this.degreesOfSuccess[6] = shooterParam - (keeper.GetSkillIntensityByLogicID(anotherKeeperSkill, keeperSkillIntensity) + keeperParam);
                return false;
            }
        }
        else
        {
            // With no alternate keeper skill, a fired shooter skill is enough to score.
            if (ratioOverride)
            {
                return true;
            }
        }

        // Both flags bypass the parameter comparison: the shooter scores or the keeper saves
        // regardless of values, and the keeper case records the negative keeper parameter as the
        // degree.
        if (opponentWillGetEnergy)
        {
            this.GainEXP(finalShooter);
            return true;
        }
        else
            if (keeperWillGetEnergy)
        {
            this.GainEXP(keeper);
            this.degreesOfSuccess[6] = -keeperParam;
            return false;
        }

        // A keeper value strictly above the shooter value always saves; equal values fall through
        // to the random contest.
        if (keeperParam > shooterParam)
        {
            this.GainEXP(keeper);
            this.ReduceGoalKeeperEnergy(keeper);
            this.degreesOfSuccess[6] = shooterParam - keeperParam;
            return false;
        }

        // The margin must beat a random draw in keeperParam/2 to keeperParam − 1. Example: shooter
        // 100 against keeper 60 gives margin 40 against 30–59, so only draws 30–39 score, 10 of
        // 30.
        dice = shooterParam - keeperParam;
        int specialDice = Random.Range(keeperParam / 2, keeperParam);
        if (dice > specialDice)
        {
            // This is a second drain for the same shooter, on top of the one at the start of
            // vsKeeper.
            this.ReduceFieldPlayerEnergy(finalShooter);
            this.GainEXP(finalShooter);
            return true;
        }
        {
            // Only this save path sets keeperBreakingPower, from the shooter value times a
            // constant, for BreakTheKeeper to use later.
            keeperBreakingPower = (int)(shooterParam * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("KEEPER_BREAKING_FACTOR").floatValue);
            this.GainEXP(keeper);
            this.ReduceGoalKeeperEnergy(keeper);
            this.degreesOfSuccess[6] = dice - specialDice;
            return false;
        }

    }

    /// <summary>
    /// A foul is only possible when the attacker's weighted parameter plus toughness beats the
    /// defender's; otherwise it returns false with no roll. Both players must carry FieldPlayer
    /// components.
    /// </summary>
    private bool isFauled(GameObject player, GameObject opponent, int paramID, int defParamID)
    {
        FieldPlayer pl = player.GetComponent<FieldPlayer>();
        FieldPlayer opp = opponent.GetComponent<FieldPlayer>();
        int plGoalCalcValue = (int)(GetParameter(pl, paramID) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FAUL_ATK_PARAM_FACTOR").floatValue) + (int)(GetParameter(pl, 5) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FAUL_TOUGHNESS_FACTOR").floatValue);
        int oppGoalCalcValue = (int)(GetParameter(opp, defParamID) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FAUL_DEF_PARAM_FACTOR").floatValue) + (int)(GetParameter(opp, 5) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FAUL_TOUGHNESS_FACTOR").floatValue);
        int faulProb;
        if (plGoalCalcValue > oppGoalCalcValue)
        {
            // The chance is the difference plus lastPassBonus, clamped to the MAX_FAUL_RATE and
            // MIN_FAUL_RATE constants. Example: 70 against 50 with bonus 5 gives 25, then a 0–99
            // dice under 25 means a foul.
            faulProb = plGoalCalcValue - oppGoalCalcValue + lastPassBonus;
            if (faulProb > DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MAX_FAUL_RATE").intValue)
                faulProb = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MAX_FAUL_RATE").intValue;
            if (faulProb < DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MIN_FAUL_RATE").intValue)
                faulProb = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MIN_FAUL_RATE").intValue;
            int dice = Random.Range(0, 100);
            if (dice < faulProb) return true;
        }
        return false;
    }

    /// <summary>
    /// The scorer follows the same second-free-kicker substitution as vsKeeper, and if the last
    /// passer used a CutInShot category skill, the goal is credited to that passer instead.
    /// </summary>
    public IEnumerator Goal()
    {
        GameObject finalShooter = shooter;
        if (secondKickersShot)
        {
            finalShooter = secondFreeKicker;
        }
        if (FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.CutInShot, lastPasserUsedSkill))
        {
            finalShooter = lastPasser;
        }
        var finalShooter2 = finalShooter.GetComponent<Player>();
        finalShooter2.score++;
        if (team == playerTeam)
        {
            GameResult.playerTeamScore++;
            // Only the first goal of each side fills the headline scorer id and name.
            if (GameResult.playerTeamScore == 1)
            {
                GameResult.user_scorer_footballer_id = finalShooter2.NumberInTheClub;
                GameResult.user_scorer_footballer_name = finalShooter.name;
            }
            // Scorer and time arrays are indexed by score − 1, so the first goal goes to index 0;
            // the arrays must be long enough for every goal scored.
            GameResult.playerTeamsScoreres[GameResult.playerTeamScore - 1] = finalShooter.name;
            GameResult.playerTeamScoredTime[GameResult.playerTeamScore - 1] = whenItHappend;
            finalShooter.GetComponent<Player>().ratingOnThePlay += DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("GOAL_RATING_BONUS").floatValue;
            GameResult.playerTeamsScoreresList.Add(finalShooter2.NumberInTheClub);
        }
        else
        {
            GameResult.opposingTeamScore++;
            if (GameResult.opposingTeamScore == 1)
            {
                // A zero club number falls back to npcID for the headline id, but the scorer list
                // below still adds NumberInTheClub.
                if (finalShooter2.NumberInTheClub != 0)
                {
                    GameResult.opponent_scorer_footballer_id = finalShooter2.NumberInTheClub;
                    GameResult.opponent_scorer_footballer_name = finalShooter.name;
                }
                else
                {
                    GameResult.opponent_scorer_footballer_id = finalShooter2.npcID;
                    GameResult.opponent_scorer_footballer_name = finalShooter.name;
                }
            }
            GameResult.opposingTeamsScoreres[GameResult.opposingTeamScore - 1] = finalShooter.name;
            GameResult.opposingTeamScoredTime[GameResult.opposingTeamScore - 1] = whenItHappend;
            GameResult.opposingTeamsScoreresList.Add(finalShooter2.NumberInTheClub);
        }
        yield return true;
    }

    /// <summary>
    /// Non-field players such as goalkeepers yield 0, which is why callers handle keepers through
    /// GKParam or CalcPlayerParamGk.
    /// </summary>
    private static int GetParameter(Player player, int paramID)
    {
        if (player is FieldPlayer)
        {
            return GetParameter((FieldPlayer)player, paramID);
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Each id maps to a stat plus its bonus, except 10, Tactics, which has no bonus; any other id
    /// throws.
    /// </summary>
    public static int GetParameter(FieldPlayer player, int paramID)
    {
        int value = 0;
        switch (paramID)
        {
            case 6: value = player.Agility + player.AgilityBonus; break;
            case 7: value = player.Assist + player.AssistBonus; break;
            case 8: value = player.Control + player.ControlBonus; break;
            case 9: value = player.Defense + player.DefenseBonus; break;
            case 3: value = player.Header + player.HeaderBonus; break;
            case 2: value = player.ShotPower + player.ShotBonus; break;
            case 4: value = player.Speed + player.SpeedBonus; break;
            case 5: value = player.Toughness + player.ToughnessBonus; break;
            case 10: value = player.Tactics; break;
            case 11: value = player.Stamina + player.StaminaBonus; break;
            default: throw new System.Exception("wrong paramID=" + paramID);
        }
        // The value scales with remaining energy and is truncated: 80 at energy 50 of 100 gives
        // 40.
        value = (int)(value * (player.Energy / (float)player.MaxEnergy));
        return value;
    }

    /// <summary>
    /// Same energy scaling as GetParameter, applied to whichever keeper stat the caller passes.
    /// </summary>
    public static int GKParam(GoalKeeper keeper, int param)
    {
        param = (int)(param * (keeper.Energy / (float)keeper.MaxEnergy));
        return param;
    }

    /// <summary>
    /// Anything that is not a FieldPlayer is cast to GoalKeeper, so other Player subclasses would
    /// throw here.
    /// </summary>
    public void ReduceFieldPlayerEnergy(Player player)
    {
        if (player is FieldPlayer)
        {
            ReduceFieldPlayerEnergy((FieldPlayer)player);
        }
        else
        {
            ReduceGoalKeeperEnergy((GoalKeeper)player);
        }
    }

    public void ReduceFieldPlayerEnergy(FieldPlayer player)
    {
        // The drain is integer division of the non-stamina total by stamina plus bonus: total 500
        // with stamina 50 drains 450 / 50 = 9. The divisor must not be zero, and energy never
        // drops below 1.
        int energyReduction = ((player.Total - (player.Stamina + player.StaminaBonus)) / (player.Stamina + player.StaminaBonus));
        player.Energy -= energyReduction;
        if (player.Energy < 1)
        {
            player.Energy = 1;
        }
    }

    public void ReduceGoalKeeperEnergy(GoalKeeper keeper)
    {
        // The drain is the sum of the four keeper stats doubled, divided by stamina: 240 × 2 / 60
        // = 8, with a floor of 1 energy.
        int energyReduction = ((keeper.Jump + keeper.Saving + keeper.Toughness + keeper.Defense) * 2 / keeper.Stamina);
        keeper.Energy -= energyReduction;
        if (keeper.Energy < 1)
        {
            keeper.Energy = 1;
        }
    }

    /// <summary>
    /// Rating rises by a constant but is capped at 10, while EXP gains the current exp value with
    /// no cap.
    /// </summary>
    public void GainEXP(Player player)
    {
        player.ratingOnThePlay += DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("PLAYER_RATING_BONUS").floatValue;
        if (player.ratingOnThePlay >= 10f) player.ratingOnThePlay = 10f;
        player.EXPinTheGame += exp;
    }

    private bool theLastChance(Team team)
    {
        return false;
    }

    /// <summary>
    /// Like the field-player drain but adds skillIntensity, and divides only by base Stamina,
    /// without the bonus.
    /// </summary>
    private void ChasedAndTired(int skillIntensity, FieldPlayer player)
    {
        int energyReduction = (player.Total - (player.Stamina + player.StaminaBonus)) / player.Stamina + skillIntensity;
        player.Energy -= energyReduction;
        if (player.Energy < 1)
        {
            player.Energy = 1;
        }
    }

    /// <summary>
    /// Clears every participant and overlap flag before the pattern restarts, so the new attack
    /// cannot reuse the old shooter or passers.
    /// </summary>
    private IEnumerator Intercepted(int newID)
    {
        FinishPattern callable = this;
        initiator = initiatorOpponent = null;
        lastPasser = lastPasserOpponent = null;
        shooter = shooterOpponent = null;
        defenderOverlapped = false;
        mayaYoshidaOverlapped = false;
        mayaYoshidaOverlapped2 = false;
        reverseFlag = false;
        isIntercepted = true;
        FinishPatternID = newID;
        // Possession flips: the former attackers' keeper becomes the one to beat.
        if (team == playerTeam)
        {
            team = opposingTeam;
            TheGoalKeeper = playerTeam.goalKeeper;
        }
        else
        if (team == opposingTeam)
        {
            team = playerTeam;
            TheGoalKeeper = opposingTeam.goalKeeper;
        }

        switch (newID)
        {
            case (int)Formation.FinishPattern.LtoC_Cross:
                yield return StartCoroutine(callable.LtoC_Cross());
                break;
            case (int)Formation.FinishPattern.RtoC_Cross:
                yield return StartCoroutine(callable.RtoC_Cross());
                break;
            case (int)Formation.FinishPattern.BehindLtoC_Cross:
                // Behind crosses pick a side at 50/50 and rewrite FinishPatternID so later checks
                // see the actual cross pattern that runs.
                int behindCrossDice = Random.Range(0, 100);
                if (behindCrossDice < 50)
                {
                    FinishPatternID = (int)Formation.FinishPattern.LtoC_Cross;
                    yield return StartCoroutine(callable.LtoC_Cross());
                }
                else
                {
                    FinishPatternID = (int)Formation.FinishPattern.RtoC_Cross;
                    yield return StartCoroutine(callable.RtoC_Cross());
                }
                break;
            default:
                break;
        }
        yield return true;
    }

    /// <summary>
    /// Needs keeperBreakingPower and keeperToughness from vsKeeper's save path, so it must run
    /// after vsKeeper.
    /// </summary>
    private IEnumerator BreakTheKeeper()
    {
        var keeper = TheGoalKeeper.GetComponent<GoalKeeper>();
        // The stored power becomes a random value from 0 to power inclusive, since Unity's integer
        // Range excludes its maximum.
        if (keeperBreakingPower > 0)
        {
            keeperBreakingPower = Random.Range(0, keeperBreakingPower + 1);
        }
        // Energy drops by the rolled power only when it exceeds the keeper's energy-scaled
        // toughness, with a floor of 1.
        if (keeperToughness < keeperBreakingPower)
        {
            keeper.Energy -= keeperBreakingPower;
            if (keeper.Energy < 1)
            {
                keeper.Energy = 1;
            }
        }
        yield return (true);
    }


    /// <summary>
    /// Requires a TheGame object in the scene; the result sets the flags that force outcomes in
    /// vsKeeper.
    /// </summary>
    private bool isYaocho()
    {
        var game = FindObjectOfType(typeof(TheGame)) as TheGame;
        return (game.isYaocho);
    }

    /// <summary>
    /// DivingHead maps to plain Head here, and Counter becomes OneOnOne. The mixed types resolve
    /// through HeadOrKick into a header type or DirectShot, and any unlisted type becomes Kick.
    /// </summary>
    private ShotType SelectShotType(ShotType shotType, FieldPlayer attacker)
    {
        switch (shotType)
        {
            case ShotType.Counter: return ShotType.OneOnOne;
            case ShotType.Kick: return ShotType.Kick;
            case ShotType.Head: return ShotType.Head;
            case ShotType.DivingHead: return ShotType.Head;
            case ShotType.ControlShot: return ShotType.ControlShot;
            case ShotType.KickOrHead:
                if (HeadOrKick(attacker)) return ShotType.Head; else return ShotType.DirectShot;
            case ShotType.DiveToCross:
                if (HeadOrKick(attacker)) return ShotType.DivingHead; else return ShotType.DirectShot;
            default: return ShotType.Kick;
        }
    }

    /// <summary>
    /// Header skill level is the combined total of SuperHeader and MayaHead, and it is compared
    /// against the best owned DirectShot variant level.
    /// </summary>
    private bool HeadOrKick(FieldPlayer attacker)
    {
        int headLevel = 0;
        int normalShotLevel = 0;

        headLevel += GetTotalLevel(attacker, Player.SkillID.SuperHeader);
        headLevel += GetTotalLevel(attacker, Player.SkillID.MayaHead);

        if (FinishPatternUtil.GetHigherSkillLevels(out skillSet, attacker, Player.SkillID.DirectShot))
        {
            normalShotLevel = skillSet.Value;
        }


        //ヘッドレベルが一つでも高かったらヘッド時高スキルレベルが拮抗していたらヘッド時高能力値
        if (headLevel == normalShotLevel)
        {
            // On equal levels, energy-scaled header (3) must strictly beat shot power (2); for
            // example levels 3 against 3 with header 70 and shot 65 choose a header.
            if (GetParameter(attacker, 3) > GetParameter(attacker, 2)) return true;
        }
        else if (headLevel > normalShotLevel) return true;

        return false;
    }
    /// <summary>
    /// Left uses roleIndex[0] and Right uses roleIndex[1]; any other side uses roleIndex[20].
    /// </summary>
    private GameObject SelectAnotherSideForward(Side side)
    {
        GameObject anotherForward = null;
        int highestShotPower = 0;
        int currentShotPower = 0;
        int number = 20;
        switch (side)
        {
            case Side.Left: number = 0; break;
            case Side.Right: number = 1; break;
        }
        foreach (int index in team.roleIndex[number])
        {
            GameObject candidate = team.fieldPlayers[index];
            FieldPlayer candidate_player;
            // Candidates exclude the initiator, last passer and shooter.
            if (candidate != initiator && candidate != lastPasser && candidate != shooter)
            {
                candidate_player = candidate.GetComponent<FieldPlayer>();
                currentShotPower = GetParameter(candidate_player, 6);
                // Each candidate's energy-scaled agility, read through GetParameter id 6, is
                // randomized up to playerSelectRandomFactor times itself, and the highest wins. If
                // no candidate scores above 0, null is returned.
                currentShotPower = (int)Random.Range((float)currentShotPower, currentShotPower * playerSelectRandomFactor);
                if (currentShotPower > highestShotPower)
                {
                    highestShotPower = currentShotPower;
                    anotherForward = candidate;
                }
                else if (candidate == null) anotherForward = candidate;
            }
        }
        return anotherForward;
    }

    /// <summary>
    /// Returns false only when the keeper skill is a PunchingSave category skill and the shooter
    /// skill appears in the PunchingBeat group, skipping entries limited for the current pattern;
    /// every other combination returns true.
    /// </summary>
    private bool BeatTheKeeperSkill(Player.SkillID shooterSkill, Player.SkillID keeperSkill)
    {
        if (FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.PunchingSave, keeperSkill) &&
        FinishPatternUtil.GetSkillSetInGroup(out skillSet, SkillGroupCategory.PunchingBeat))
        {
            for (var i = 0; i < skillSet.Count; i++)
            {
                var group = skillSet.Datas<SkillGroupData>(i);
                if (group.IsLimitFinishPattern(FinishPatternID))
                {
                    //タグ制限で使用不可
                    continue;
                }

                if (shooterSkill == skillSet.Ids(i))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// For Regista, candidates are checked in order: higher Regista variants first, then on
    /// short-pass patterns Dribbling then TechnicalPass, or on one-two patterns TechnicalPass.
    /// Because each later check uses &gt;=, a later candidate wins ties.
    /// </summary>
    private Player.SkillID AnotherInitiatorSkill(Player.SkillID mainInitiatorSkill, FieldPlayer thisPlayer, ref int intensityRatio, ref Player.SkillID usedBaseSkill)
    {
        var mainSkillLevel = thisPlayer.GetSkillLevelByLogicID(mainInitiatorSkill);
        if (mainInitiatorSkill == Player.SkillID.Regista)
        {
            var highestLevel = 0;
            var theHighestChoice = Player.SkillID.NULL;
            if (FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.Regista, mainInitiatorSkill))
            {
                highestLevel = skillSet.Value;
                theHighestChoice = skillSet.Id;
                intensityRatio = skillSet.IntensityRatio;
                usedBaseSkill = Player.SkillID.Regista;
            }

            if (FinishPatternUtil.IsEqual((Formation.FinishPattern)FinishPatternID, Formation.FinishPattern.LtoL_ShortPass, Formation.FinishPattern.RtoR_ShortPass))
            {

                if (FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.Dribbling) &&
                               skillSet.Value >= highestLevel)
                {
                    highestLevel = skillSet.Value;
                    theHighestChoice = skillSet.Id;
                    intensityRatio = skillSet.IntensityRatio;
                    usedBaseSkill = Player.SkillID.Dribbling;
                }

                if (FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.TechnicalPass) &&
                         skillSet.Value >= highestLevel)
                {
                    highestLevel = skillSet.Value;
                    theHighestChoice = skillSet.Id;
                    intensityRatio = skillSet.IntensityRatio;
                    usedBaseSkill = Player.SkillID.TechnicalPass;
                }

            }
            else
            if (FinishPatternUtil.IsEqual((Formation.FinishPattern)FinishPatternID, Formation.FinishPattern.CtoL_OneTwo, Formation.FinishPattern.CtoR_OneTwo))
            {
                if (FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.TechnicalPass) &&
                   skillSet.Value >= highestLevel)
                {
                    highestLevel = skillSet.Value;
                    theHighestChoice = skillSet.Id;
                    intensityRatio = skillSet.IntensityRatio;
                    usedBaseSkill = Player.SkillID.TechnicalPass;
                }
            }

            // The best candidate must have a level above 0 and at least the main skill's level.
            // Otherwise NULL is returned, even though intensityRatio and usedBaseSkill may already
            // have been written.
            if (highestLevel > 0 && highestLevel >= mainSkillLevel)
            {
                return theHighestChoice;
            }
        }

        // For TechnicalPass, any owned higher TechnicalPass variant is returned along with its
        // intensity ratio, without a level comparison.
        if (mainInitiatorSkill == Player.SkillID.TechnicalPass)
        {
            if (FinishPatternUtil.GetHigherSkillLevels(out skillSet, thisPlayer, Player.SkillID.TechnicalPass, mainInitiatorSkill))
            {
                intensityRatio = skillSet.IntensityRatio;
                usedBaseSkill = Player.SkillID.TechnicalPass;
                return skillSet.Id;
            }
        }

        return Player.SkillID.NULL;
    }
}
