/*
 * Declares the stages, outcomes, sides and shot kinds for FinishPattern's attack resolution, the
 * delegate shapes for producing or adjusting offense and defense values, and two enumerators that
 * step through one scripted attack. Each MoveNext starts the next coroutine on the owning
 * FinishPattern and yields its handle. The steps select the initiator, last passer and shooter
 * with their opponents, then run the side-back duel, the centre-half pass and the off-the-ball
 * move. A final shot check writes didSuccess and LevelOfSuccess on the owner. The two enumerators
 * differ only in player slots, selector arguments and side.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using ClassDefine;
using DataBase;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class FinishPattern : MonoBehaviour
{
    public enum AttackingProcess
    {
        Start,
        Initiate, //イニシエイト 
        Attacking,
        LastPass,
        Receiving,
        Shot,
        Failed,
    }

    /// <summary>
    /// Outcome recorded in LevelOfSuccess. The enumerators below set only ShotFailed, ShotSaved and
    /// Goaled.
    /// </summary>
    public enum Result
    {
        InitiateFailed,
        AssistFailed,
        KeeperCaughtLastPass,
        ShotFailed,
        ShotSaved,
        Goaled,
        Fauled,
        Offside,
        AirBallShoot,
        ShotPassingWide,
        ShotOffTheTarget,
        ShotblockedByDefenders,
        PK
    }

    public enum Side
    {
        Left, Right, Center
    }

    public enum ShotType
    {
        Kick,
        Head,
        DiveToCross,		//orgainal for 2:1 cross
        DivingHead,
        DirectShot,		//orgainal for 15m prackick
        ControlShot,	//orgainal for 10m prackick 
        Counter,		//orgainal for kingpass
        KickOrHead,		//orgainal for 2:1 cross
        FreeKick,
        PK,
        OneOnOne,
        ShortRangeFK,
        TechnicalKick,
        TrickShot,
        Tricky,
        CrossKick,
        Spurt,
        Sp_Top,
        Cross,
        CutInEnd,
        CutInCounter,
        Cutback,
        Through,
        /// <summary>
        /// The value -1 keeps None apart from Kick at 0 and the other kinds numbered upward from
        /// it.
        /// </summary>
        None = -1,
    }

    enum CutInOrRetreat
    {
        No,
        CutInDribble,
        Retreat
    }

    #region delegates

    /// <summary>
    /// Fills both values through out parameters and reports success as a bool. shotType is passed
    /// by ref so the setter can change the kind of shot.
    /// </summary>
    public delegate bool PlayerParamSetter(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref ShotType shotType);
    public delegate bool PlayerParamSetterGk(Player attacker, GoalKeeper kepper, out int offenseParam, out int defenseParam, ref ShotType shotType);

    /// <summary>
    /// Takes both values by ref so an adjuster can rewrite them in place. SideBackAttackScene is
    /// the adjuster passed to CanShoot here.
    /// </summary>
    public delegate void PlayerParamReferer(ref int offenseParam, ref int defenseParam);

    #endregion

    private sealed partial class jt : System.Collections.IEnumerator, System.IDisposable, System.Collections.Generic.IEnumerator<object>
    {
        /// <summary>
        /// Each call resumes at the step stored in cem, starts the next coroutine, stores its
        /// handle in cen and returns true. Run under Unity's coroutine scheduler, yielding that
        /// handle waits until the nested routine finishes.
        /// </summary>
        public bool MoveNext()
        {
            uint num = (uint)this.cem;
            // Marking the state -1 before the step runs means a call after the end, or after a
            // step that threw, casts to 4294967295, matches no case and returns false.
            this.cem = -1;
            switch (num)
            {
                case 0u:
                    this.cel = this.ceo.team.roleIndex[13].Length;
                    // When the group at roleIndex[13] has exactly four members, the initiator is
                    // fixed to fieldPlayers[2] without a coroutine. Otherwise SelectItitiator
                    // picks one and the enumerator resumes at state 1.
                    if (this.cel != 4)
                    {
                        this.cen = this.ceo.StartCoroutine(this.ceo.SelectItitiator(10, 4));
                        this.cem = 1;
                        return true;
                    }
                    this.ceo.initiator = this.ceo.team.fieldPlayers[2];
                    // Both initiator paths break out to the shared step after the switch, which
                    // starts the opponent initiator selection.
                    break;
                case 1u:
                    break;
                case 2u:
                    // States 2 to 8 each start one coroutine and advance the state by one, so the
                    // selections and duels run strictly in this order.
                    this.cen = this.ceo.StartCoroutine(this.ceo.SelectLastPasser(2, 8));
                    this.cem = 3;
                    return true;
                case 3u:
                    this.cen = this.ceo.StartCoroutine(this.ceo.SelectLastPasserOpponent(9, 9));
                    this.cem = 4;
                    return true;
                case 4u:
                    this.cen = this.ceo.StartCoroutine(this.ceo.SelectShooter(4, 8, false, false));
                    this.cem = 5;
                    return true;
                case 5u:
                    this.cen = this.ceo.StartCoroutine(this.ceo.SelectShooterOpponentInSideBackAttackSecene(FinishPattern.Side.Right));
                    this.cem = 6;
                    return true;
                case 6u:
                    this.cen = this.ceo.StartCoroutine(this.ceo.SideBackVsForward());
                    this.cem = 7;
                    return true;
                case 7u:
                    this.cen = this.ceo.StartCoroutine(this.ceo.CenterHalfPass());
                    this.cem = 8;
                    return true;
                case 8u:
                    this.cen = this.ceo.StartCoroutine(this.ceo.SideBackOffTheBall());
                    this.cem = 9;
                    return true;
                case 9u:
                    {
                        FinishPattern.ShotType shotType = FinishPattern.ShotType.Kick;
                        Player.SkillID offensiveSkillLogicId = Player.SkillID.NULL;
                        Player.SkillID defensiveSkillLogicId = Player.SkillID.Snipe;
                        Player.SkillID goalkeeperSkillLogicId = Player.SkillID.ControlShot;
                        bool forceSuccess = false;
                        // The adjuster delegate is created on first use and reused on later runs.
                        if (cep == null)
                        {
                            cep = new FinishPattern.PlayerParamReferer(SideBackAttackScene);
                        }
                        // CanShoot receives the SideBackAttackScene adjuster, which changes only
                        // the offense value.
                        this.ceo.didSuccess = this.ceo.CanShoot(shotType, offensiveSkillLogicId, defensiveSkillLogicId, goalkeeperSkillLogicId, forceSuccess, null, cep);
                        if (!this.ceo.didSuccess)
                        {
                            this.ceo.LevelOfSuccess = FinishPattern.Result.ShotFailed;
                            // Yielding true rather than a coroutine handle only pauses until the
                            // next call, where state 11 ends the enumerator.
                            this.cen = true;
                            this.cem = 11;
                            return true;
                        }
                        // Reached only when the shot got past the defense. vsKeeper then decides
                        // between a save and a goal.
                        this.ceo.didSuccess = this.ceo.vsKeeper(FinishPattern.ShotType.Kick, Player.SkillID.ControlShot, Player.SkillID.PunchingSave, null);
                        if (!this.ceo.didSuccess)
                        {
                            this.ceo.LevelOfSuccess = FinishPattern.Result.ShotSaved;
                            this.cen = true;
                            this.cem = 11;
                            return true;
                        }
                        // LevelOfSuccess becomes Goaled only at state 10, after the Goal coroutine
                        // has been yielded.
                        this.cen = this.ceo.StartCoroutine(this.ceo.Goal());
                        this.cem = 10;
                        return true;
                    }
                case 10u:
                    this.ceo.LevelOfSuccess = FinishPattern.Result.Goaled;
                    this.cen = true;
                    this.cem = 11;
                    return true;
                case 11u:
                    this.cem = -1;
                    return false;
                default:
                    return false;
            }
            // Shared step, reached from state 0 or state 1 once an initiator exists.
            this.cen = this.ceo.StartCoroutine(this.ceo.SelectInitiatorOpponent(5, 4, Player.SkillID.NULL));
            this.cem = 2;
            return true;
        }

        [DebuggerHidden]
        public void Dispose()
        {
            // After disposal, any later MoveNext returns false.
            this.cem = -1;
        }

        [DebuggerHidden]
        public void Reset()
        {
            // The enumerator cannot be rewound; a new instance is needed to run the attack again.
            throw new NotSupportedException();
        }

        private static void SideBackAttackScene(ref int offenseParam, ref int defenseParam)
        {
            // Multiplies only the offense value by a match constant and truncates the result. With
            // a rate of 1.25, 81 becomes 101.25 and then 101. defenseParam is left unchanged.
            offenseParam = (int)((float)offenseParam * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CANSHOOT_SIDEBACK_ATTACK_OFFENSE_ADVANCE_RATE").floatValue);
        }
    }

    /// <summary>
    /// Runs the same step sequence as the enumerator above, with different player slots, selector
    /// arguments and side, and it also sets reverseFlag.
    /// </summary>
    private sealed class ju : System.Collections.IEnumerator, System.IDisposable, System.Collections.Generic.IEnumerator<object>
    {
        /// <summary>
        /// Size of the roleIndex[13] group, read in state 0.
        /// </summary>
        internal int roleCount;
        /// <summary>
        /// Resume point for MoveNext; -1 means finished or in the middle of a step.
        /// </summary>
        internal int state;
        /// <summary>
        /// Last yielded value: either a coroutine handle or true.
        /// </summary>
        internal object current;
        /// <summary>
        /// The owning FinishPattern, whose coroutines and result fields every step uses.
        /// </summary>
        internal FinishPattern ceu;
        /// <summary>
        /// Static, so all ju instances share one adjuster instance.
        /// </summary>
        private static FinishPattern.PlayerParamReferer sideBackAttackSceneReferer;

        public ju()
        {
        }

        object System.Collections.Generic.IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        object System.Collections.IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        public bool MoveNext()
        {
            uint num = (uint)this.state;
            this.state = -1;
            switch (num)
            {
                case 0u:
                    // Set first, before any selection coroutine starts. This step is absent from
                    // the other enumerator.
                    this.ceu.reverseFlag = true;
                    this.roleCount = this.ceu.team.roleIndex[13].Length;
                    if (this.roleCount != 4)
                    {
                        this.current = this.ceu.StartCoroutine(this.ceu.SelectItitiator(11, 4));
                        this.state = 1;
                        return true;
                    }
                    // Uses fieldPlayers[3] here, where the other enumerator uses fieldPlayers[2].
                    this.ceu.initiator = this.ceu.team.fieldPlayers[3];
                    break;
                case 1u:
                    break;
                case 2u:
                    this.current = this.ceu.StartCoroutine(this.ceu.SelectLastPasser(2, 8));
                    this.state = 3;
                    return true;
                case 3u:
                    this.current = this.ceu.StartCoroutine(this.ceu.SelectLastPasserOpponent(9, 9));
                    this.state = 4;
                    return true;
                case 4u:
                    this.current = this.ceu.StartCoroutine(this.ceu.SelectShooter(5, 8, false, false));
                    this.state = 5;
                    return true;
                case 5u:
                    // Passes Left here, where the other enumerator passes Right. The SelectShooter
                    // call above also uses 5 instead of 4.
                    this.current = this.ceu.StartCoroutine(this.ceu.SelectShooterOpponentInSideBackAttackSecene(FinishPattern.Side.Left));
                    this.state = 6;
                    return true;
                case 6u:
                    this.current = this.ceu.StartCoroutine(this.ceu.SideBackVsForward());
                    this.state = 7;
                    return true;
                case 7u:
                    this.current = this.ceu.StartCoroutine(this.ceu.CenterHalfPass());
                    this.state = 8;
                    return true;
                case 8u:
                    this.current = this.ceu.StartCoroutine(this.ceu.SideBackOffTheBall());
                    this.state = 9;
                    return true;
                case 9u:
                    {
                        FinishPattern.ShotType shotType = FinishPattern.ShotType.Kick;
                        Player.SkillID offensiveSkillLogicId = Player.SkillID.NULL;
                        Player.SkillID defensiveSkillLogicId = Player.SkillID.Snipe;
                        Player.SkillID goalkeeperSkillLogicId = Player.SkillID.ControlShot;
                        bool forceSuccess = false;
                        if (sideBackAttackSceneReferer == null)
                        {
                            sideBackAttackSceneReferer = new FinishPattern.PlayerParamReferer(SideBackAttackScene);
                        }
                        this.ceu.didSuccess = this.ceu.CanShoot(shotType, offensiveSkillLogicId, defensiveSkillLogicId, goalkeeperSkillLogicId, forceSuccess, null, sideBackAttackSceneReferer);
                        if (!this.ceu.didSuccess)
                        {
                            this.ceu.LevelOfSuccess = FinishPattern.Result.ShotFailed;
                            this.current = true;
                            this.state = 11;
                            return true;
                        }
                        this.ceu.didSuccess = this.ceu.vsKeeper(FinishPattern.ShotType.Kick, Player.SkillID.ControlShot, Player.SkillID.PunchingSave, null);
                        if (!this.ceu.didSuccess)
                        {
                            this.ceu.LevelOfSuccess = FinishPattern.Result.ShotSaved;
                            this.current = true;
                            this.state = 11;
                            return true;
                        }
                        this.current = this.ceu.StartCoroutine(this.ceu.Goal());
                        this.state = 10;
                        return true;
                    }
                case 10u:
                    this.ceu.LevelOfSuccess = FinishPattern.Result.Goaled;
                    this.current = true;
                    this.state = 11;
                    return true;
                case 11u:
                    this.state = -1;
                    return false;
                default:
                    return false;
            }
            // Selector arguments are 4, 4 here, against 5, 4 in the other enumerator.
            this.current = this.ceu.StartCoroutine(this.ceu.SelectInitiatorOpponent(4, 4, Player.SkillID.NULL));
            this.state = 2;
            return true;
        }

        [DebuggerHidden]
        public void Dispose()
        {
            this.state = -1;
        }

        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }

        private static void SideBackAttackScene(ref int offenseParam, ref int defenseParam)
        {
            // Applies the same scaling as the other enumerator's adjuster, reading the constant
            // again on every call.
            offenseParam = (int)((float)offenseParam * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CANSHOOT_SIDEBACK_ATTACK_OFFENSE_ADVANCE_RATE").floatValue);
        }
    }
}
