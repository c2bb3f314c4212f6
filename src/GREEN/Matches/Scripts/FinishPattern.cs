/*
 * Runs the attacking move as a chain of randomized player duels. The Select coroutines first fill
 * the shared role fields (shooter and the opponents who face the initiator, the last passer and
 * the shooter) by highest randomized parameter. Each later selection skips players already placed,
 * so the order of calls matters. InitiateAttack then pits the initiator against initiatorOpponent,
 * LastPass or PostPlayForHighBall pits the last passer against lastPasserOpponent, and skill rolls
 * can override or change each duel. Every step writes its margin into lastPassBonus, which carries
 * over to the next step, and stores it in degreesOfSuccess slots 0 to 3.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class FinishPattern : MonoBehaviour
{
    /// <summary>
    /// Coroutine that fills the shooter field from the attacking side's players of roleID, then
    /// lets the MayaHead, second MayaHead and Overlap skill holders take the role over; on no
    /// result it retries over Team.Roles.All.
    /// </summary>
    public IEnumerator SelectShooter(int roleID, int paramID, bool overlap, bool mayaHead)
    {
        int highest = 0;
        int param = 0, skillRatio = 0;

        // A shooter left over from an earlier selection means the overlap flags from that
        // selection are stale, so they are cleared before anyone is chosen again.
        if (shooter != null)
        { // for 30, 31 pattern.
            defenderOverlapped = false;
            mayaYoshidaOverlapped = false;
            mayaYoshidaOverlapped2 = false;
        }

        // shooter is not reset here, so a shooter from an earlier call stays unless some
        // candidate's randomized value beats highest, which starts at 0.
        foreach (int playerIndex in team.roleIndex[roleID])
        {
            GameObject player = team.fieldPlayers[playerIndex];
            playerParam = player.GetComponent<FieldPlayer>();
            param = GetParameter(playerParam, paramID);
            // Spreads the stat over a range so the top-rated player does not always win, e.g.
            // param 60 with a factor of 1.5 gives a value between 60 and 90.
            param = (int)Random.Range(param, (param * playerSelectRandomFactor));

            // The initiator and the last passer already hold roles in this move, so neither can
            // also be the shooter.
            if (player != initiator && player != lastPasser)
            {
                if (param > highest)
                {
                    highest = param;
                    shooter = player;
                }
                else
                {
                    // Makes sure some eligible player is chosen even when every randomized value
                    // is 0 and never beats highest.
                    if (shooter == null)
                    {
                        shooter = player;
                    }
                }
            }
        }

        // Skill selection with MayaHead
        List<GameObject> skillTestedPlayers = new List<GameObject>();
        // The skill checks run in a fixed priority and stop at the first one that takes the role,
        // so at most one overlap flag is set. The same skillTestedPlayers list goes to each call,
        // so a player tested in one check is skipped in the next. Each check must beat the highest
        // value from the plain selection above.
        if (mayaHead && SelectShooterAboutOverlap(Team.Roles.All, paramID, Player.SkillID.MayaHead, highest, ref skillTestedPlayers))
        {
            mayaYoshidaOverlapped = true;
        }
        else if (mayaHead && SelectShooterAboutOverlap(Team.Roles.LastLine, paramID, Player.SkillID.Sp_MayaHead2, highest, ref skillTestedPlayers))
        {
            mayaYoshidaOverlapped2 = true;
        }
        else if (overlap && SelectShooterAboutOverlap(Team.Roles.LastLine, paramID, Player.SkillID.Overlap, highest, ref skillTestedPlayers))
        {
            defenderOverlapped = true;
        }
        // Skill selection with MayaHead-- End

        if (shooter == null)
        {
            // roleID 20 throws instead of retrying; every other roleID falls back to a search over
            // Team.Roles.All, which runs this whole selection again.
            if (roleID == 20)
            {
                throw new System.Exception("おかしい！");
            }
            else
            {
                yield return StartCoroutine(SelectShooter((int)Team.Roles.All, paramID, overlap, mayaHead));
            }
        }

        // Yields true after a selection, including after a nested retry, so callers can wait on
        // this coroutine as one step.
        yield return true;
    }

    /// <summary>
    /// Gives a player holding overlapSkillId a chance to take the shooter role from the plain pick.
    /// The skill's ratio sets the chance of a roll, and the player's stat plus that ratio,
    /// randomized, must then beat highestParam. Returns true when any player took the role this
    /// way.
    /// </summary>
    private bool SelectShooterAboutOverlap(Team.Roles roleId, int paramId, Player.SkillID overlapSkillId, int highestParam, ref List<GameObject> skillTestedPlayers)
    {
        bool forceOverlap = false;
        // Kept local and raised with each takeover, so a later skill holder must beat the best
        // value seen so far, not just the plain pick.
        int highest = highestParam;
        // ディフェンダー上がってくる
        float overlapSelectRandomFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("OVERLAP_RANDOM_SELECT_FACTOR").floatValue;

        foreach (int playerIndex in team.roleIndex[(int)roleId])
        {
            GameObject player = team.fieldPlayers[playerIndex];
            playerParam = player.GetComponent<FieldPlayer>();

            if (skillTestedPlayers.Contains(player) || player == initiator || player == lastPasser)
            {
                continue;
            }

            // In the two Cross patterns, the Overlap check only counts players who also have a
            // SuperHeader-category skill. Note that this call writes this.skillSet, and the next
            // check writes it again.
            if (overlapSkillId == Player.SkillID.Overlap
                && (FinishPatternID == (int)Formation.FinishPattern.LtoC_Cross
                || FinishPatternID == (int)Formation.FinishPattern.RtoC_Cross)
                // スビロンオーバーラップかどうかチェック
                && !FinishPatternUtil.GetHigherSkillRatios(out this.skillSet, playerParam,
                    Player.SkillID.SuperHeader))
            {
                continue;
            }

            // GetHigherSkillRatios reports through this.skillSet; Value is used below both as the
            // percent chance of the roll and as a bonus to the stat.
            if (!FinishPatternUtil.GetHigherSkillRatios(out this.skillSet, playerParam, overlapSkillId))
            {
                continue;
            }

            // The player is recorded as tested before the roll, so a failed roll still keeps the
            // player out of the next lower-priority skill check.
            skillTestedPlayers.Add(player);

            // Random.Range(0, 100) yields 0 to 99, so ran < Value succeeds in Value percent of
            // rolls; a Value of 30 wins on 30 of 100 outcomes.
            int ran = Random.Range(0, 100);
            if (ran < this.skillSet.Value)
            {
                // E.g. stat 50 plus ratio 30 gives 80, randomized up to 80 times the constant
                // factor; against a plain highest of 85 it takes the role only if the random value
                // exceeds 85.
                int valueToCompare = GetParameter(playerParam, paramId) + this.skillSet.Value;
                valueToCompare = (int)Random.Range(valueToCompare, (valueToCompare * overlapSelectRandomFactor));

                if (highest < valueToCompare)
                {
                    highest = valueToCompare;
                    shooter = player;
                    forceOverlap = true;
                }
                else
                {
                    if (shooter == null)
                    {
                        shooter = player;
                        forceOverlap = true;
                    }
                }
            }
        }

        return forceOverlap;
    }
    /// <summary>
    /// Coroutine that picks initiatorOpponent from the side not equal to team. The optional skillID
    /// adds its ratio to each candidate's stat before the random spread.
    /// </summary>
    public IEnumerator SelectInitiatorOpponent(int roleID, int paramID, Player.SkillID skillID)
    {
        int highest = 0, param = 0, skillRatio = 0;
        Team anotherSide;
        // The opposing side is found by checking whether team is the player's team; any other team
        // is treated as the opposing team's side.
        if (team == playerTeam)
        {
            anotherSide = opposingTeam;
        }
        else
        {
            anotherSide = playerTeam;
        }

        foreach (int playerIndex in anotherSide.roleIndex[roleID])
        {
            GameObject opponent = anotherSide.fieldPlayers[playerIndex];
            playerParam = opponent.GetComponent<FieldPlayer>();
            param = GetParameter(playerParam, paramID);

            // The skill ratio is added as flat stat points, e.g. stat 70 with a 20 ratio competes
            // as 90 before randomizing; skillID NULL skips this.
            if (skillID != Player.SkillID.NULL)
            {
                skillRatio = 0;
                if (FinishPatternUtil.GetHigherSkillRatios(out this.skillSet, playerParam, skillID))
                {
                    skillRatio = this.skillSet.Value;
                }
                if (skillRatio > 0)
                {
                    param += skillRatio;
                }
            }
            param = (int)Random.Range(param, param * playerSelectRandomFactor);
            if (param > highest)
            {
                highest = param;
                initiatorOpponent = opponent;
            }
            else
            {
                // Only fills an empty slot; if none of the candidates beats highest, an
                // initiatorOpponent set earlier is kept.
                if (initiatorOpponent == null)
                {
                    initiatorOpponent = opponent;
                }

            }
        }

        if (initiatorOpponent == null)
        {
            if (roleID == 20)
            {
                throw new System.Exception("おかしい！");
            }
            else
            {
                // The retry over all roles passes SkillID.NULL, so the skill bonus does not apply
                // to the fallback search.
                yield return StartCoroutine(SelectInitiatorOpponent((int)Team.Roles.All, paramID, Player.SkillID.NULL));
            }
        }

        yield return true;
    }

    /// <summary>
    /// Coroutine that picks lastPasserOpponent from the defending side. It relies on
    /// initiatorOpponent having been chosen first so that the same defender is not used twice.
    /// </summary>
    public IEnumerator SelectLastPasserOpponent(int roleID, int paramID)
    {
        int highest = 0, param = 0;
        Team anotherSide;
        if (team == playerTeam)
        {
            anotherSide = opposingTeam;
        }
        else
        {
            anotherSide = playerTeam;
        }
        foreach (int playerIndex in anotherSide.roleIndex[roleID])
        {
            GameObject opponent = anotherSide.fieldPlayers[playerIndex];
            playerParam = opponent.GetComponent<FieldPlayer>();
            param = GetParameter(playerParam, paramID);
            param = (int)Random.Range(param, param * playerSelectRandomFactor);
            // The random draw above runs for every candidate, even the excluded initiatorOpponent,
            // but the result is only used for eligible players.
            if (opponent != initiatorOpponent)
            {
                if (param > highest)
                {
                    highest = param;
                    lastPasserOpponent = opponent;
                }
                else
                {
                    if (lastPasserOpponent == null)
                    {
                        lastPasserOpponent = opponent;
                    }
                }
            }
        }
        if (lastPasserOpponent == null)
        {
            if (roleID == 20)
            {
                throw new System.Exception("おかしい！");
            }
            else
            {
                yield return StartCoroutine(SelectLastPasserOpponent((int)Team.Roles.All, paramID));
            }
        }

        yield return true;
    }

    /// <summary>
    /// Coroutine that picks shooterOpponent from the defending side. It excludes the defenders
    /// already placed against the initiator, the last passer and the other post player, so those
    /// fields should be set before it runs.
    /// </summary>
    public IEnumerator SelectShooterOpponent(int roleID, int paramID)
    {
        int highest = 0, param = 0;
        Team anotherSide;

        if (team == playerTeam)
        {
            anotherSide = opposingTeam;
        }
        else
        {
            anotherSide = playerTeam;
        }

        foreach (int playerIndex in anotherSide.roleIndex[roleID])
        {
            GameObject opponent = anotherSide.fieldPlayers[playerIndex];
            playerParam = opponent.GetComponent<FieldPlayer>();
            param = GetParameter(playerParam, paramID);

            param = (int)Random.Range(param, param * playerSelectRandomFactor);
            if (opponent != initiatorOpponent && opponent != lastPasserOpponent && opponent != anotherPostPlayerOpponent)
            {
                if (param > highest)
                {
                    highest = param;
                    shooterOpponent = opponent;
                }
                else
                {
                    if (shooterOpponent == null)
                    {
                        shooterOpponent = opponent;
                    }
                }
            }

        }

        if (shooterOpponent == null)
        {
            if (roleID == 20)
            {
                throw new System.Exception("おかしい！");
            }
            else
            {
                yield return StartCoroutine(SelectShooterOpponent((int)Team.Roles.All, paramID));
            }
        }

        yield return true;
    }

    /// <summary>
    /// Returns the first field player of the given team, in list order, who is neither
    /// initiatorOpponent nor lastPasserOpponent, or null when every player is one of them. The team
    /// parameter hides the team field inside this method.
    /// </summary>
    public GameObject SelectRamdomOpponent(Team team)
    {
        foreach (GameObject player in team.fieldPlayers)
        {
            if ((player != initiatorOpponent) && (player != lastPasserOpponent))
            {
                return player;
            }
        }
        return null;
    }

    /// <summary>
    /// 開始プレイヤー(攻撃側のボール持ちFW)VS防御側近くにいるMF,DF
    /// </summary>
    public bool InitiateAttack(
        int paramID,
        Player.SkillID initiatorSkillID,
        Player.SkillID opponentSkillID,
        FinishPattern.PlayerParamSetter paramSetCallback = null)
    {
        // The return value is false only when the opponent's Intercept skill fires on a play not
        // already marked as intercepted, and the interceptor is then set. Every other path returns
        // true after moving lastPassBonus and degreesOfSuccess.
        float initiateFactor;
        int skillValue = 0, sParam = 0;
        Player.SkillID 
            skillID = Player.SkillID.NULL,
            reconsideredChasingSkillId = Player.SkillID.Chasing,
            reconsideredIntercepSkillId = Player.SkillID.Intercept;

        FieldPlayer iOpParam = this.initiatorOpponent.GetComponent<FieldPlayer>();
        FieldPlayer iParam = this.initiator.GetComponent<FieldPlayer>();

        bool adjustedSkillForChasing = false;
        bool adjustedSkillForIntercept = false;
        // Keeps the skill ID the caller asked for, because opponentSkillID is replaced below by
        // the variant the player actually holds, and the base ID is what usedBaseSkills records.
        Player.SkillID posibleRecievedOpponentSkillId = opponentSkillID;
        // The Chasing and Intercept flags require an exact match with the requested ID, and the
        // matching reconsidered ID then follows the variant from skillSet.Id.
        if (opponentSkillID != Player.SkillID.NULL)
        {
            // 守備側の設定スキルが実際使用側選択された可能性が高いスキルかどうかを確認
            adjustedSkillForChasing = opponentSkillID == Player.SkillID.Chasing;
            adjustedSkillForIntercept = opponentSkillID == Player.SkillID.Intercept;
            skillValue = 0;
            if (FinishPatternUtil.GetHigherSkillRatios(out this.skillSet, iOpParam, opponentSkillID))
            {
                skillValue = this.skillSet.Value;
                opponentSkillID = this.skillSet.Id;
                if (adjustedSkillForChasing)
                {
                    reconsideredChasingSkillId = this.skillSet.Id;
                }
                else if (adjustedSkillForIntercept)
                {
                    reconsideredIntercepSkillId = this.skillSet.Id;
                }
            }
        }

        // The opponent's skill fires in skillValue percent of rolls; when no skill was requested
        // or the player lacks it, skillValue stays 0 and the roll can never pass.
        int ran = Random.Range(0, 100);
        if (ran < skillValue)
        {
            // A chasing opponent tires the initiator with ChasedAndTired and removes skillValue
            // from the bonus, e.g. a bonus of 10 with a ratio of 25 drops to -15.
            if (adjustedSkillForChasing)
            {
                this.initiaterOpponentSkill = reconsideredChasingSkillId;
                this.usedBaseSkills.initiaterOpponentSkill_base = Player.SkillID.Chasing;
                GainEXP(iOpParam);
                ChasedAndTired(skillValue, iParam);
                lastPassBonus -= skillValue;
            }
            else if (adjustedSkillForIntercept)
            {
                // An Intercept roll on a play already marked as intercepted records nothing and
                // carries on to the intercepted branch below.
                if (isIntercepted == false)
                {
                    this.initiaterOpponentSkill = reconsideredIntercepSkillId;
                    this.usedBaseSkills.initiaterOpponentSkill_base = Player.SkillID.Intercept;
                    interceptor = initiatorOpponent;
                    return false;
                }
            }
            else
            {
                this.initiaterOpponentSkill = opponentSkillID;
                this.usedBaseSkills.initiaterOpponentSkill_base = posibleRecievedOpponentSkillId;
                GainEXP(iOpParam);
                lastPassBonus -= skillValue;
            }
        }

        // On a play already intercepted, the initiator's own skill is credited instead: the
        // intensity of the Intercept variant it used, or of the plain Intercept skill, is added to
        // the bonus, and the duel below is skipped.
        if (isIntercepted)
        {
            reconsideredIntercepSkillId = Player.SkillID.Intercept;
            if (FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.Intercept, this.initiaterUsedSkill))
            {
                reconsideredIntercepSkillId = this.initiaterUsedSkill;
            }
            lastPassBonus += iParam.GetSkillIntensityByLogicID(Player.SkillID.Intercept, reconsideredIntercepSkillId);
            degreesOfSuccess[1] = lastPassBonus;
            return true;
        }

        //トリプルアタック・同時攻撃
        int p;
        int n;
        // In Triple Attack patterns the shooter first contests initiatorOpponent. Its margin is
        // set as degreesOfSuccess[0] and also goes into lastPassBonus before the main initiation
        // duel.
        if ((FinishPatternID == (int)Formation.FinishPattern.LtoC_TripleAttack || FinishPatternID == (int)Formation.FinishPattern.RtoC_TripleAttack))
        {
            FieldPlayer shooterParam = shooter.GetComponent<FieldPlayer>();
            FieldPlayer opponentParam = initiatorOpponent.GetComponent<FieldPlayer>();
            int shooterIntercepting = GetParameter(shooterParam, 5) - GetParameter(opponentParam, 5);
            // The integer Random.Range excludes its upper bound; e.g. shooter 70 against opponent
            // 60 gives a margin of 10, drawn from 10 to 79.
            shooterIntercepting = Random.Range(shooterIntercepting, (shooterIntercepting + GetParameter(shooterParam, 5)));
            if (shooterIntercepting > 0)
            {
                GainEXP(shooterParam);
            }
            else
            {
                GainEXP(opponentParam);
            }

            //ポストプレイ・利き足での半身シュートのチェック
            skillID = Player.SkillID.NULL;
            sParam = 0;
            Player.SkillID reconsideredShootingPositionSkillId = Player.SkillID.NULL;
            // Of PostPlay and TechnicalPass, the skill with the higher ratio is rolled;
            // TechnicalPass replaces PostPlay only when its ratio is strictly greater.
            if (FinishPatternUtil.GetHigherSkillRatios(out this.skillSet, shooterParam, Player.SkillID.PostPlay))
            {
                sParam = this.skillSet.Value;
                reconsideredShootingPositionSkillId = this.skillSet.Id;
                skillID = Player.SkillID.PostPlay;
            }
            if (FinishPatternUtil.GetHigherSkillRatios(out this.skillSet, shooterParam, Player.SkillID.TechnicalPass)
                && sParam < this.skillSet.Value)
            {
                sParam = this.skillSet.Value;
                reconsideredShootingPositionSkillId = this.skillSet.Id;
                skillID = Player.SkillID.TechnicalPass;
            }
            if (sParam > 0)
            {
                ran = Random.Range(0, 100);

                if (ran < sParam)
                {
                    GainEXP(shooterParam);
                    shooterIntercepting += shooterParam.GetSkillIntensityByLogicID(skillID, reconsideredShootingPositionSkillId);
                    shooterThirdSkill = reconsideredShootingPositionSkillId;
                    usedBaseSkills.shooterThirdSkill_base = skillID;
                }
            }
            degreesOfSuccess[0] = shooterIntercepting;
            lastPassBonus += shooterIntercepting;
            initiateFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("TRIPLE_ATTACK_INITIATION_FACTOR").floatValue;
        }
        else
        {
            initiateFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("ATTACK_INITIATION_BASE_FACTOR").floatValue;
        }

        // The opponent defends with its stat at index 9, while the initiator attacks with paramID
        // scaled by the factor that depends on the pattern.
        p = GetParameter(iOpParam, 9);
        n = (int)(GetParameter(iParam, paramID) * initiateFactor);

        // The callback's out parameters replace both n and p completely, and it may also change
        // whichTypeOfShot.
        if (paramSetCallback != null)
        {
            paramSetCallback(iParam, iOpParam, out n, out p, ref this.whichTypeOfShot);
        }
        // Both sides are randomized between their value and that value times randomAdjuster, and
        // the higher draw wins; the winner gets EXP and ReduceFieldPlayerEnergy.
        int initaitionResult = (int)Random.Range(n, (n * FinishPattern.randomAdjuster));
        // Triple Attack already wrote degreesOfSuccess[0] with the shooter's margin, so only the
        // other patterns add the initiator's draw here.
        if (FinishPatternID != (int)Formation.FinishPattern.LtoC_TripleAttack
            && FinishPatternID != (int)Formation.FinishPattern.RtoC_TripleAttack)
        {
            degreesOfSuccess[0] += initaitionResult;
        }

        int initiationOpponentResult = (int)Random.Range(p, (p * FinishPattern.randomAdjuster));
        if (initaitionResult > initiationOpponentResult)
        {
            GainEXP(iParam);
            ReduceFieldPlayerEnergy(iParam);
        }
        else
        {
            GainEXP(iOpParam);
            ReduceFieldPlayerEnergy(iOpParam);
        }

        // The signed margin carries over, e.g. 120 against 90 adds 30 to lastPassBonus, and 90
        // against 120 takes 30 away.
        lastPassBonus += (initaitionResult - initiationOpponentResult);

        degreesOfSuccess[1] = lastPassBonus;

        skillValue = 0;

        // After the duel the initiator may also use a skill. On success, its intensity is added
        // and the method returns at once.
        if (initiatorSkillID != Player.SkillID.NULL)
        {
            skillValue = iParam.GetSkillUseRatioByLogicID(initiatorSkillID);

            ran = Random.Range(0, 100);
            if (ran < skillValue)
            {
                lastPassBonus += iParam.GetSkillIntensityByLogicID(initiatorSkillID, initiatorSkillID);
                initiaterUsedSkill = initiatorSkillID;
                usedBaseSkills.initiaterUsedSkill_base = initiatorSkillID;
                degreesOfSuccess[1] = lastPassBonus;
                GainEXP(iParam);
                return true;
            }

            int baseRatio = FinishPatternUtil.BASE_INTENSITY_RATIO;
            Player.SkillID baseSkillId = initiatorSkillID;
            // When the requested skill does not fire, AnotherInitiatorSkill may offer another
            // skill; baseRatio and baseSkillId come back by ref for the intensity and for the
            // usedBaseSkills record.
            skillID = AnotherInitiatorSkill(initiatorSkillID, iParam, ref baseRatio, ref baseSkillId);

            if (skillID != Player.SkillID.NULL)
            {
                skillValue = iParam.GetSkillUseRatioByLogicID(skillID);
                ran = Random.Range(0, 100);
                if (ran < skillValue)
                {
                    GainEXP(iParam);
                    lastPassBonus += iParam.GetSkillIntensityByLogicID(skillID, baseRatio);
                    initiaterUsedSkill = skillID;
                    usedBaseSkills.initiaterUsedSkill_base = baseSkillId;
                    degreesOfSuccess[1] = lastPassBonus;
                    return true;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// 最後に光るパス
    /// </summary>
    public bool LastPass(
        int paramID,
        int defParamID,
        Player.SkillID logic_skillID,
        Player.SkillID opponentSkillID,
        bool isChasing,
        FinishPattern.PlayerParamSetter paramSetCallback = null,
        FinishPattern.PlayerParamReferer paramRefCallback = null )
    {
        // LastPass contests the last passer against lastPasserOpponent. Pattern-specific rates
        // scale both sides, then skill rolls on each side run (a last-passer skill skips the stat
        // duel), and lastPassBonus ends holding the result, also stored in degreesOfSuccess[3]. It
        // always returns true.
        FieldPlayer oParam = lastPasserOpponent.GetComponent<FieldPlayer>();
        FieldPlayer aParam = lastPasser.GetComponent<FieldPlayer>();

        float defFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LAST_PASS_BASE_DEFENSE_RATE").floatValue;
        float attackFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LAST_PASS_BASE_ATTACK_RATE").floatValue;
        bool willChasing = false;
        bool ourTeamYaocho = false;
        bool oppTeamYaocho = false;
        // isYaocho is checked once, and the result is given to whichever side team matches. A set
        // flag makes that side's skill roll succeed whenever the ratio is above 0.
        if (team == playerTeam)
        {
            ourTeamYaocho = isYaocho();
        }
        else
        {
            oppTeamYaocho = isYaocho();
        }

        // Each pattern check replaces the default rates from the constants table; Triple Attack
        // replaces only the attack rate and keeps the base defense rate.
        if (FinishPatternID == (int)Formation.FinishPattern.LtoC_EarlyCross || FinishPatternID == (int)Formation.FinishPattern.RtoC_EarlyCross)
        {
            attackFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("EARLY_CROSS_ATTACK_RATE").floatValue;
            defFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("EARLY_CROSS_DEFENSE_RATE").floatValue;
        }

        if (FinishPatternID == (int)Formation.FinishPattern.LtoC_WallPass || FinishPatternID == (int)Formation.FinishPattern.RtoC_WallPass)
        {
            attackFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("ONE_TWO_ATTACK_RATE").floatValue;
            defFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("ONE_TWO_DEFENSE_RATE").floatValue;
        }

        if (FinishPatternID == (int)Formation.FinishPattern.RtoC_ThruPass)
        {
            attackFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("THROUGH_PASS_ATTACK_RATE").floatValue;
            defFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("THROUGH_PASS_DEFENSE_RATE").floatValue;
        }

        if (FinishPatternID == (int)Formation.FinishPattern.LtoC_TripleAttack || FinishPatternID == (int)Formation.FinishPattern.RtoC_TripleAttack)
        {
            attackFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("TRIPLE_ATTACK_LAST_PASS_FACTOR").floatValue;
        }

        if (FinishPatternID == (int)Formation.FinishPattern.LtoC_Cross || FinishPatternID == (int)Formation.FinishPattern.RtoC_Cross)
        {
            attackFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CROSS_ATTACK_RATE").floatValue;
            defFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CROSS_DEFENSE_RATE").floatValue;
        }

        if (FinishPatternID == (int)Formation.FinishPattern.LtoC_BackPass || FinishPatternID == (int)Formation.FinishPattern.RtoC_Backpass)
        {
            attackFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CROSS_BACKPASS_ATTACK_RATE").floatValue;
            defFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CROSS_BACKPASS_DEFENSE_RATE").floatValue;
        }

        // Defense is stat 9 plus the scaled defParamID; attack is the scaled paramID plus stat 7
        // plus the carried bonus, e.g. 80 × 1.2 + 40 + 10 = 146.
        int defPlayerParam = GetParameter(oParam, 9) + ((int)(GetParameter(oParam, defParamID) * defFactor));
        int atkPlayerParam = ((int)(GetParameter(aParam, paramID) * attackFactor)) + GetParameter(aParam, 7) + lastPassBonus;

        if (paramSetCallback != null)
        {
            // The out parameters drop the bonus from the stored attack value, so it is added back
            // only when the callback returns true.
            if (paramSetCallback(aParam, oParam, out atkPlayerParam, out defPlayerParam, ref whichTypeOfShot))
            {
                atkPlayerParam += lastPassBonus;
            }
        }
        
        if (paramRefCallback != null)
        {
            // The bonus is removed while paramRefCallback adjusts the values, so the callback sees
            // the raw stats, and it is then added back.
            atkPlayerParam -= lastPassBonus;
            paramRefCallback(ref atkPlayerParam, ref defPlayerParam);
            atkPlayerParam += lastPassBonus;
        }

        // Slot 2 holds the attack value with the bonus, before any skill or random draw.
        degreesOfSuccess[2] = atkPlayerParam;


        Player.SkillID reconsideredChasingSkillId = Player.SkillID.Chasing;
        bool chasingAdjusted = false;

        int intensityRatio = FinishPatternUtil.BASE_INTENSITY_RATIO;
        int ran;
        int ratio;
        int intensity;
        Player.SkillID posibleRecievedOppSkillId = opponentSkillID;

        // The opponent's requested skill is resolved to the variant it holds, with that variant's
        // ratio and intensity ratio. A Chasing-category result turns off the generic chasing check
        // below and marks chasing to apply, unless the roll fails.
        if (opponentSkillID != Player.SkillID.NULL)
        {
            ratio = 0;
            // 守備側の設定スキルが実際使用側選択された可能性が高いスキルかどうかを確認
            if (FinishPatternUtil.GetHigherSkillRatios(out this.skillSet, oParam, opponentSkillID))
            {
                ratio = this.skillSet.Value;
                opponentSkillID = this.skillSet.Id;
                intensityRatio = this.skillSet.IntensityRatio;

                // もし「Chasing」であれば、isChasingをfalseにして、
                // Chasingを発動させる部分を飛ばす。以後、チェイシングの処理をする。
                if (FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.Chasing, opponentSkillID))
                {
                    isChasing = false;
                    chasingAdjusted = true;
                }
            }
            ran = UnityEngine.Random.Range(0, 100);
            if (ran < ratio)
            {
                lastPasserOponentSkill = opponentSkillID;
                usedBaseSkills.lastPasserOponentSkill_base = posibleRecievedOppSkillId;
                reconsideredChasingSkillId = opponentSkillID;
            }
            else
            {
                // A failed roll cancels the chasing mark, so a Chasing skill that does not fire
                // has no effect.
                chasingAdjusted = false;
            }
        }


        //スキルを確かめ乍ら、opponetSkill update をもう一回
        if (isChasing && lastPasserOponentSkill == Player.SkillID.NULL)
        {
            ratio = 0;
            if (FinishPatternUtil.GetHigherSkillRatios(out this.skillSet, oParam, Player.SkillID.Chasing))
            {
                ratio = this.skillSet.Value;     // SkillRatio
                reconsideredChasingSkillId = this.skillSet.Id;
                intensityRatio = this.skillSet.IntensityRatio;
            }
            ran = UnityEngine.Random.Range(0, 100);
            // Setting ran to ratio - 1 makes ran < ratio true for any ratio above 0, which forces
            // chasing for the opposing side when its flag is set.
            if (ratio > 0 && oppTeamYaocho)
            {
                ran = ratio - 1;
            }
            if (ran < ratio)
            {
                willChasing = true;
            }
        }

        ratio = 0;
        intensity = 0;
        int passIntensityRatio = FinishPatternUtil.BASE_INTENSITY_RATIO;
        Player.SkillID reconsideredlogic_skillID = logic_skillID;

        // The last passer's skill ratio and the intensity ratio come from logic_skillID, and a
        // NULL skill leaves ratio at 0, so the roll below cannot pass.
        if (logic_skillID != Player.SkillID.NULL)
        {
            ratio = aParam.GetSkillUseRatioByLogicID(logic_skillID);
            passIntensityRatio = FinishPatternUtil.GetIntensityRatio(logic_skillID, Player.SkillID.NULL);

            //クロスタグテクニカルパスがトリプルシュート状態で利用可能かどうかチェック
            Formation.FinishPattern fPattern = (Formation.FinishPattern)FinishPatternID;
            // In TikiTaka patterns, if the earlier last passer's second skill was in the
            // TechnicalPass category and this passer holds one, ratio 100 makes the skill fire for
            // certain.
            if ((fPattern == Formation.FinishPattern.LtoC_TikiTaka
                || fPattern == Formation.FinishPattern.RtoC_TikiTaka)
                && FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.TechnicalPass, exLastPasserUsedSkills[1])
                && FinishPatternUtil.GetHigherSkillRatios(out this.skillSet, aParam, Player.SkillID.TechnicalPass))
            {

                ratio = 100;
                logic_skillID = this.skillSet.Id;
                passIntensityRatio = this.skillSet.IntensityRatio;
                reconsideredlogic_skillID = Player.SkillID.TechnicalPass;
            }

            // Only when the main skill has no ratio does AnotherLastPasserSkill get a chance; it
            // returns the other skill along with its base ID and intensity ratio by ref.
            if (ratio == 0)
            {
                Player.SkillID reconsideredBaseSkillId = logic_skillID;
                Player.SkillID anotherLastPasserSkill = AnotherLastPasserSkill(logic_skillID, aParam, ref passIntensityRatio, ref reconsideredBaseSkillId);
                if (anotherLastPasserSkill != Player.SkillID.NULL)
                {
                    ratio = aParam.GetSkillUseRatioByLogicID(anotherLastPasserSkill);
                    logic_skillID = anotherLastPasserSkill;
                    reconsideredlogic_skillID = reconsideredBaseSkillId;
                }
            }
        }
        ran = UnityEngine.Random.Range(0, 100);

        // Same forced success as the chasing roll, here for the passer's own side when its flag is
        // set.
        if (ratio > 0 && ourTeamYaocho)
        {
            ran = ratio - 1;
        }
        if (ran < ratio)
        {
            intensity = aParam.GetSkillIntensityByLogicID(logic_skillID, passIntensityRatio);

            lastPasserUsedSkill = logic_skillID;
            usedBaseSkills.lastPasserUsedSkill_base = reconsideredlogic_skillID;
            
            GainEXP(aParam);
            // When the passer's skill fires, the defender's energy is reduced, not the passer's.
            ReduceFieldPlayerEnergy(oParam);

            // A negative carried bonus is dropped rather than added, e.g. a bonus of -20 with
            // attack 100 and intensity 30 becomes 130, while a bonus of 20 becomes 150.
            if (lastPassBonus < 0)
            {
                lastPassBonus =
                    atkPlayerParam
                    + intensity;
            }
            else
            {
                lastPassBonus +=
                    atkPlayerParam
                    + intensity;
            }

            degreesOfSuccess[3] = lastPassBonus;

        }

        // These checks read the lastPasserUsedSkill field, which is set just above when the roll
        // passes.
        bool isAppliedOverlap = FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.Overlap, lastPasserUsedSkill);
        bool isAppliedSprint = FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.Sprint, lastPasserUsedSkill);
        bool isAppliedCounterAttack = FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.CounterAttack, lastPasserUsedSkill);

        // もしラストパサー・オーバーラップが発動しているなら、
        // あらかじめ採択されているChasing/NONE Chasingを無為にする。
        if (isAppliedOverlap || isAppliedSprint || isAppliedCounterAttack)
        {
            willChasing = false;
            chasingAdjusted = false;
            lastPasserOponentSkill = Player.SkillID.NULL;
            usedBaseSkills.lastPasserOponentSkill_base = Player.SkillID.NULL;
        }

        // Chasing tires the last passer by the Chasing intensity. The chasing ID stays in
        // lastPasserOponentSkill, so the duel below also subtracts that skill's intensity.
        if (willChasing || chasingAdjusted)
        {
            lastPasserOponentSkill = reconsideredChasingSkillId;
            usedBaseSkills.lastPasserOponentSkill_base = Player.SkillID.Chasing;
            intensity = oParam.GetSkillIntensityByLogicID(Player.SkillID.Chasing, reconsideredChasingSkillId);
            GainEXP(oParam);
            ChasedAndTired(intensity, aParam);
        }

        // When the passer used a skill, lastPassBonus already holds the skill result and the stat
        // duel is skipped.
        if (lastPasserUsedSkill != Player.SkillID.NULL)
        {
            return true;
        }


        int lastPassOpponentResult;
        int lastPassResult;
        lastPassResult = (int)Random.Range(atkPlayerParam, (atkPlayerParam * randomAdjuster));
        lastPassOpponentResult = (int)Random.Range(defPlayerParam, (defPlayerParam * randomAdjuster));

        if (lastPassResult > lastPassOpponentResult)
        {
            GainEXP(aParam);
            ReduceFieldPlayerEnergy(aParam);
        }
        else
        {
            ReduceFieldPlayerEnergy(oParam);
            GainEXP(oParam);
        }

        // Without an opponent skill, the bonus becomes the plain signed margin and replaces the
        // carried value. With one, the opponent gets extra EXP, the passer loses energy, and the
        // skill's intensity is taken from the margin, e.g. 110 - 95 - 20 = -5.
        if (lastPasserOponentSkill == Player.SkillID.NULL)
        {
            lastPassBonus = lastPassResult - lastPassOpponentResult;
        }
        else
        {
            GainEXP(oParam);
            ReduceFieldPlayerEnergy(aParam);

            intensity = oParam.GetSkillIntensityByLogicID(lastPasserOponentSkill, intensityRatio);

            lastPassBonus = lastPassResult - lastPassOpponentResult - intensity;
        }

        degreesOfSuccess[3] = lastPassBonus;

        return true;
    }


    /// <summary>
    /// PostPlayForHighBall runs a last-pass duel for a high ball with fixed stats: stat 5 weighted
    /// by 1.25 plus stat 6 on the attacking side, and stat 5 plus stat 9 on the defending side. It
    /// always returns true.
    /// </summary>
    public bool PostPlayForHighBall()
    {
        int skilledResult;
        FieldPlayer oParam = lastPasserOpponent.GetComponent<FieldPlayer>();
        FieldPlayer aParam = lastPasser.GetComponent<FieldPlayer>();

        int defPlayerParam = GetParameter(oParam, 5) + GetParameter(oParam, 9);
        // E.g. stat 5 of 40 gives 50, plus stat 6 of 30 is 80; a rate of 1.1 makes 88, and a
        // carried bonus of 12 gives 100.
        int atkPlayerParam = ((int)((float)GetParameter(aParam, 5) * 1.25f)) + GetParameter(aParam, 6);

        atkPlayerParam = (int)(atkPlayerParam * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LASTPASS_POSTPLAY_OFFENSE_ADVANCE_RATE").floatValue);

        atkPlayerParam += lastPassBonus;

        degreesOfSuccess[2] = atkPlayerParam;

        // Both values are randomized up to randomAdjuster times themselves, and the higher draw
        // wins; the winner gets EXP and ReduceFieldPlayerEnergy.
        skilledResult = (int)Random.Range(atkPlayerParam, (atkPlayerParam * randomAdjuster));
        int defResult = (int)Random.Range(defPlayerParam, (defPlayerParam * randomAdjuster));

        if (skilledResult > defResult)
        {
            GainEXP(aParam);
            ReduceFieldPlayerEnergy(aParam);
        }
        else
        {
            ReduceFieldPlayerEnergy(oParam);
            GainEXP(oParam);
        }
        // The margin replaces lastPassBonus instead of adding to it, so the carried bonus affects
        // the result only through the attack value above.
        lastPassBonus = skilledResult - defResult;

        degreesOfSuccess[3] = lastPassBonus;

        return true;
    }
}
