/*
 * Part of FinishPattern that holds the scoring-pattern and parameter ids, several pattern
 * coroutines and the duel math behind them. Each pattern method returns an IEnumerator, either
 * from a shared routine or from a jt or ju object bound to this instance. The PlayerParamSetterAt
 * methods fill offense and defense values for one pattern step by summing CalcPlayerParam results,
 * with tuning keys built from the pattern name, the step number and the parameter. CounterPower,
 * SearchingSpace and InitiateAssist work on the shared lastPasser, initiator and degreesOfSuccess
 * state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class FinishPattern : MonoBehaviour
{
    // 得点パターンのID (Formation.FinishPattern と同じ番号)
    public enum Types
    {
        /// <summary>
        /// The values are set explicitly, so each id keeps its number even if members are
        /// reordered.
        /// </summary>
        LtoC_Cross = 0,
        RtoC_Cross = 1,
        LtoC_EarlyCross = 2,
        RtoC_EarlyCross = 3,
        LtoL_ShortPass = 4,
        RtoR_ShortPass = 5,
        CtoC_Counter = 6,
        CtoC_Through = 7,
        CtoL_OneTwo = 8,
        CtoR_OneTwo = 9,
        CtoC_PostPlay = 10,
        CtoC_Dribble = 11,
        CtoC_Middle = 12,
        L_CornerKick = 13,
        R_CornerKick = 14,
        CtoL_PostPlay = 15,
        CtoR_PostPlay = 16,
        LtoC_CutInShot = 17,
        RtoC_CutInShot = 18,
        LtoL_SideBackAttack = 19,
        RtoR_SideBackAttack = 20,
        CtoL_TwoTopCounter = 21,
        CtoR_TwoTopCounter = 22,
        LtoC_TikiTaka = 23,
        RtoC_TikiTaka = 24,
        C_FreeKick = 25,
        PenaltyKick = 26,
        L_Cutback = 27,
        R_Cutback = 28,
        LtoC_CutInDribble = 29,
        RtoC_CutInDribble = 30,
        C_ShortRangeFreeKick = 31,
    }

    // 選手パラメータのID (FieldPlayer.parameterIDs と同じ番号)
    public enum Param
    {
        /// <summary>
        /// The members take implicit values from 0 in declaration order, LEVEL = 0 through STAMINA
        /// = 11, so inserting a member shifts every later id.
        /// </summary>
        LEVEL,
        EXP,
        SHOT_POWER,
        HEADER,
        SPEED,
        TOUGHNESS,
        AGILITY,
        ASSIST,
        CONTROL,
        DEFENSE,
        TACTICS,
        STAMINA,
    }

    // Team.roleIndex の役割グループ
    enum roleHalf
    {
        ll = 0,
        rr = 1,
        ff_center = 6,
        cb = 13,
        offensiveMidfielder = 20,
    }

    //サイドバック裏狙い（左→左）
    public IEnumerator LtoL_SideBackAttack()
    {
        // ceo links the returned enumerator back to this FinishPattern instance.
        jt pattern = new jt();
        pattern.ceo = this;
        return pattern;
    }

    //サイドバック裏狙い（右→右）
    public IEnumerator RtoR_SideBackAttack()
    {
        ju pattern = new ju();
        pattern.ceu = this;
        return pattern;
    }

    //サイド横断クロス（左→中）
    public IEnumerator LtoC_EarlyCross()
    {
        return FL_CrossLow();
    }

    //サイド横断クロス（右→中）
    public IEnumerator RtoC_EarlyCross()
    {
        return FL_CrossLow_backpass();
    }

    //ポストプレイ（→左）
    public IEnumerator CtoL_PostPlay()
    {
        // These side-specific names forward to shared routines, and the caller gets that routine's
        // enumerator unchanged.
        return LR_PostPlay();
    }

    //ポストプレイ（→右）
    public IEnumerator CtoR_PostPlay()
    {
        return RL_PostPlay();
    }

    //カウンターの勢い。ラストパサーの速さと戦術眼
    public int CounterPower()
    {
        FieldPlayer counterFP = lastPasser.GetComponent<FieldPlayer>();
        int counterTotalParameters = GetParameter(counterFP, (int)FieldPlayer.parameterIDs.Speed)
                                   + GetParameter(counterFP, (int)FieldPlayer.parameterIDs.Tactics);
        // Random.Range with ints excludes the upper bound, so Speed 60 plus Tactics 40 gives a
        // power from 0 to 99. The value is stored in degreesOfSuccess[3] and also returned.
        int power = Random.Range(0, counterTotalParameters);
        degreesOfSuccess[3] = power;
        return power;
    }

    //スペースを見つけられたか。ラストパサーの戦術眼 VS 相手の守備
    public bool SearchingSpace()
    {
        FieldPlayer searcher = lastPasser.GetComponent<FieldPlayer>();
        FieldPlayer marker = initiatorOpponent.GetComponent<FieldPlayer>();
        int mind = GetParameter(searcher, (int)FieldPlayer.parameterIDs.Tactics);
        int defense = GetParameter(marker, (int)FieldPlayer.parameterIDs.Defense);
        // Each side rolls between its own parameter and that parameter times randomAdjuster,
        // truncated to int. For example, Tactics 50 against Defense 60 with randomAdjuster 2 rolls
        // about 50–100 against 60–120.
        int searching = (int)Random.Range(mind, mind * randomAdjuster);
        int covering = (int)Random.Range(defense, defense * randomAdjuster);
        // A tie counts as a failed search, so the marker wins equal rolls. Only the winner of the
        // roll gets EXP.
        if (searching > covering)
        {
            GainEXP(searcher);
            return true;
        }
        GainEXP(marker);
        return false;
    }

    //ラストパサーが起点となる攻撃開始。InitiateAttack をラストパサーで行う
    public bool InitiateAssist(int paramID, Player.SkillID assistSkillID, Player.SkillID opponentSkillID, PlayerParamSetter paramSetCallback)
    {
        GameObject orgInitiator = initiator;
        // InitiateAttack reads initiator, so lastPasser stands in for it during the call. The
        // original is put back afterwards so later steps still see the first initiator.
        initiator = lastPasser;
        bool success = InitiateAttack(paramID, assistSkillID, opponentSkillID, paramSetCallback);
        initiator = orgInitiator;
        return success;
    }

    /// <summary>
    /// Each offense id adds CalcPlayerParam for attacker with the key pattern_ATTACK_n_NAME, and
    /// each defense id adds one for defender with pattern_DEFENSE_n_NAME. For CROSS step 2 the keys
    /// are CROSS_ATTACK_2_ASSIST and CROSS_DEFENSE_2_HEADER. The method always returns true.
    /// </summary>
    private bool PlayerParamSetterAt(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam,
        string pattern, int n, FieldPlayer.parameterIDs[] offense, FieldPlayer.parameterIDs[] defense, string advanceRate)
    {
        float o = 0f, d = 0f;
        foreach (FieldPlayer.parameterIDs id in offense)
        {
            o += CalcPlayerParam(attacker, id, pattern + "_ATTACK_" + n + "_" + ConstName(id));
        }
        foreach (FieldPlayer.parameterIDs id in defense)
        {
            d += CalcPlayerParam(defender, id, pattern + "_DEFENSE_" + n + "_" + ConstName(id));
        }
        // The sums are truncated before the rate is applied: o = 37.8 becomes 37, and a rate of
        // 1.2 then gives (int)44.4 = 44. Only offense is scaled, and a null advanceRate leaves
        // both sums as they are.
        offenseParam = (int)o;
        defenseParam = (int)d;
        if (advanceRate != null)
        {
            // advanceRate is the key of a MatchConstantData entry whose floatValue is the
            // multiplier.
            offenseParam = (int)(offenseParam * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get(advanceRate).floatValue);
        }
        return true;
    }

    private static string ConstName(FieldPlayer.parameterIDs id)
    {
        // Agility maps to FINISH in tuning keys. Every other id uses its enum name in upper case,
        // so Speed gives SPEED.
        return id == FieldPlayer.parameterIDs.Agility ? "FINISH" : id.ToString().ToUpper();
    }

    /// <summary>
    /// Pits the attacker's Agility, under key pattern_SHOT_FINISH, against the keeper's Jump plus
    /// Saving, under pattern_KEEPER_JUMP and pattern_KEEPER_SAVING. The method always returns true.
    /// </summary>
    private bool PlayerParamSetterAtGk(Player attacker, GoalKeeper keeper, out int offenseParam, out int defenseParam, string pattern)
    {
        float offense = CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Agility, pattern + "_SHOT_FINISH");
        float defense = CalcPlayerParamGk(keeper, keeper.Jump, pattern + "_KEEPER_JUMP");
        defense += CalcPlayerParamGk(keeper, keeper.Saving, pattern + "_KEEPER_SAVING");
        offenseParam = (int)offense;
        defenseParam = (int)defense;
        return true;
    }

    /// <summary>
    /// Cross step 1 compares Control plus Speed against Defense, with no advance rate, and leaves
    /// shotType unchanged.
    /// </summary>
    private bool PlayerParamSetterAtLtoC_cross1(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref ShotType shotType)
    {
        return PlayerParamSetterAt(attacker, defender, out offenseParam, out defenseParam, "CROSS", 1,
            new[] { FieldPlayer.parameterIDs.Control, FieldPlayer.parameterIDs.Speed }, new[] { FieldPlayer.parameterIDs.Defense }, null);
    }

    private bool PlayerParamSetterAtLtoC_cross2(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref ShotType shotType)
    {
        return PlayerParamSetterAt(attacker, defender, out offenseParam, out defenseParam, "CROSS", 2,
            new[] { FieldPlayer.parameterIDs.Assist }, new[] { FieldPlayer.parameterIDs.Header }, "LASTPASS_CROSS_OFFENSE_ADVANCE_RATE");
    }

    private bool PlayerParamSetterAtLtoC_cross3(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref ShotType shotType)
    {
        bool result = PlayerParamSetterAt(attacker, defender, out offenseParam, out defenseParam, "CROSS", 3,
            new[] { FieldPlayer.parameterIDs.Header, FieldPlayer.parameterIDs.Agility }, new[] { FieldPlayer.parameterIDs.Header, FieldPlayer.parameterIDs.Defense }, "CANSHOOT_CROSS_OFFENSE_ADVANCE_RATE");
        // This is set after the values are computed. It is the only one of the four cross steps
        // that changes shotType.
        shotType = ShotType.Head;
        return result;
    }

    private bool PlayerParamSetterAtLtoC_cross4(Player attacker, GoalKeeper kepper, out int offenseParam, out int defenseParam, ref ShotType shotType)
    {
        // The keeper step's keys start with CROSS, so the shot uses CROSS_SHOT_FINISH,
        // CROSS_KEEPER_JUMP and CROSS_KEEPER_SAVING.
        return PlayerParamSetterAtGk(attacker, kepper, out offenseParam, out defenseParam, "CROSS");
    }

    private bool PlayerParamSetterAtRtoC_cross1(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref ShotType shotType)
    {
        // The right-side cross steps call the left-side ones, so both sides share the same CROSS
        // keys and the same shotType handling.
        return PlayerParamSetterAtLtoC_cross1(attacker, defender, out offenseParam, out defenseParam, ref shotType);
    }

    private bool PlayerParamSetterAtRtoC_cross2(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref ShotType shotType)
    {
        return PlayerParamSetterAtLtoC_cross2(attacker, defender, out offenseParam, out defenseParam, ref shotType);
    }

    private bool PlayerParamSetterAtRtoC_cross3(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref ShotType shotType)
    {
        return PlayerParamSetterAtLtoC_cross3(attacker, defender, out offenseParam, out defenseParam, ref shotType);
    }

    private bool PlayerParamSetterAtRtoC_cross4(Player attacker, GoalKeeper kepper, out int offenseParam, out int defenseParam, ref ShotType shotType)
    {
        return PlayerParamSetterAtLtoC_cross4(attacker, kepper, out offenseParam, out defenseParam, ref shotType);
    }

    private bool PlayerParamSetterAtL_TwoTop1(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref ShotType shotType)
    {
        // The two-top and tiki-taka steps pass every argument straight through to acq to acw and
        // return their result.
        return acq(attacker, defender, out offenseParam, out defenseParam, ref shotType);
    }

    private bool PlayerParamSetterAtL_TwoTop2(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref ShotType shotType)
    {
        return acr(attacker, defender, out offenseParam, out defenseParam, ref shotType);
    }

    private bool PlayerParamSetterAtL_TwoTop3(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref ShotType shotType)
    {
        return acs(attacker, defender, out offenseParam, out defenseParam, ref shotType);
    }

    private bool PlayerParamSetterAtL_TwoTop4(Player attacker, GoalKeeper kepper, out int offenseParam, out int defenseParam, ref ShotType shotType)
    {
        return act(attacker, kepper, out offenseParam, out defenseParam, ref shotType);
    }

    private bool PlayerParamSetterAtL_TikiTaka5(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref ShotType shotType)
    {
        return acu(attacker, defender, out offenseParam, out defenseParam, ref shotType);
    }

    private bool PlayerParamSetterAtL_TikiTaka6(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref ShotType shotType)
    {
        return acv(attacker, defender, out offenseParam, out defenseParam, ref shotType);
    }

    private bool PlayerParamSetterAtL_TikiTaka7(Player attacker, GoalKeeper kepper, out int offenseParam, out int defenseParam, ref ShotType shotType)
    {
        return acw(attacker, kepper, out offenseParam, out defenseParam, ref shotType);
    }

    private bool PlayerParamSetterAtL_Counter1(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref ShotType shotType)
    {
        return PlayerParamSetterAt(attacker, defender, out offenseParam, out defenseParam, "COUNTER", 1,
            new[] { FieldPlayer.parameterIDs.Speed, FieldPlayer.parameterIDs.Tactics }, new[] { FieldPlayer.parameterIDs.Defense }, null);
    }

    private bool PlayerParamSetterAtL_Counter2(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref ShotType shotType)
    {
        // Step 2 compares Speed plus Assist against Defense plus Speed, so the defender's Speed
        // also counts. The offense total is then scaled by LASTPASS_COUNTER_OFFENSE_ADVANCE_RATE.
        return PlayerParamSetterAt(attacker, defender, out offenseParam, out defenseParam, "COUNTER", 2,
            new[] { FieldPlayer.parameterIDs.Speed, FieldPlayer.parameterIDs.Assist }, new[] { FieldPlayer.parameterIDs.Defense, FieldPlayer.parameterIDs.Speed }, "LASTPASS_COUNTER_OFFENSE_ADVANCE_RATE");
    }

    private bool PlayerParamSetterAtL_CounterPost1(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref ShotType shotType)
    {
        // The COUNTER_POST prefix, as in COUNTER_POST_ATTACK_1_TOUGHNESS, keeps these keys apart
        // from the plain COUNTER ones.
        return PlayerParamSetterAt(attacker, defender, out offenseParam, out defenseParam, "COUNTER_POST", 1,
            new[] { FieldPlayer.parameterIDs.Toughness, FieldPlayer.parameterIDs.Control }, new[] { FieldPlayer.parameterIDs.Defense, FieldPlayer.parameterIDs.Toughness }, null);
    }

    private bool PlayerParamSetterAtL_CounterPost2(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref ShotType shotType)
    {
        return PlayerParamSetterAt(attacker, defender, out offenseParam, out defenseParam, "COUNTER_POST", 2,
            new[] { FieldPlayer.parameterIDs.Assist, FieldPlayer.parameterIDs.Tactics }, new[] { FieldPlayer.parameterIDs.Defense }, "LASTPASS_COUNTER_POST_OFFENSE_ADVANCE_RATE");
    }

    // サイドバック裏狙い（左→左）のコルーチン本体（下の ju と同じ形）
    private sealed partial class jt
    {
        internal int cel;
        internal int cem;
        internal object cen;
        /// <summary>
        /// LtoL_SideBackAttack sets this to the owning FinishPattern right after construction.
        /// </summary>
        internal FinishPattern ceo;
        /// <summary>
        /// This field is static, so one value is shared by every jt instance.
        /// </summary>
        private static FinishPattern.PlayerParamReferer cep;

        /// <summary>
        /// Both Current getters return cen, so generic and non-generic callers see the same value.
        /// DebuggerHidden keeps the debugger from stepping into them.
        /// </summary>
        object System.Collections.Generic.IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return this.cen;
            }
        }

        object System.Collections.IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return this.cen;
            }
        }
    }
}
