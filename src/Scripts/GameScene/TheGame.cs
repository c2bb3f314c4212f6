/*
 * Simulates one half of a football match from both teams' player stats and reports the finished
 * match to the server, with one path per match type. StartingGame either opens a server
 * transaction (first half) or starts PlayTheGame directly (second half). In the first half the
 * replies charge the cost, build five FinishPattern chances and start PlayTheGame. PlayTheGame
 * splits the chances between the teams, picks a weighted-random finish pattern for each, then
 * plays the first-half scene or sends the save request. Save callbacks refresh GameStateManager,
 * keep the old data in GameResult, and chain EndGameMatch, a team reload and PlayTheGame2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using GameDataEditor;
using DataBase;

using Miladex.Bfb.Network;
using Miladex.Date;
using Miladex.Bfb.UI;

using GameState;
using ACB;


//試合開始時の事前準備
public class TheGame : MonoBehaviour
{
    // DB
    //---------------------------------------------------------
    // 試合の種類
    public MatchType matchType;
    // フィニッシュパターンテーブル
    public FinishPattern finishPatternPreafab;
    //---------------------------------------------------------
    private TeamManager teamManager;
    /// <summary>
    /// Both team references are replaced by GameObject.Find on "Player Team" and "Opposing Team"
    /// whenever a half builds its chances, so any Inspector value is overwritten before the
    /// simulation reads it. The realtime branch of StartingGame looks up opposingTeam earlier,
    /// because the opponent id has to go into the start request.
    /// </summary>
    public Team playerTeam;
    public Team opposingTeam;
    public Formation formation;
    public int playerTeamFormation;
    public int opposingTeamFormation;
    public int CutSceneIndex;
    //試合結果表示場所
    public GameObject GameLog;
    public PlayerGenerator teamData;

    /// <summary>
    /// Number of chances per half that DivideChances hands out; the opposing team gets ChanceTimes
    /// minus the player's share. The Chances array, the loops that create chances and the copies
    /// into GameResult all use a literal 5, so this value and those loops have to stay equal.
    /// </summary>
    public int ChanceTimes = 5;
    /// <summary>
    /// Team totals that DivideChances rebuilds from zero each half. Defense sums the ten field
    /// players' DEFENSE plus twice the keeper's defense, control sums their CONTROL, and power is
    /// control plus defense. Only the two power values feed the possession rate.
    /// </summary>
    public int playerTeamDefense;
    public int playerTeamControl;
    public int opposingTeamDefense;
    public int opposingTeamControl;
    public int playerTeamPower;
    public int opposingTeamPower;
    /// <summary>
    /// Full-game cap on the player's chances, read from a LEVEL_n_MAX_CHANCES_FULL constant.
    /// DivideChances writes it only in the first half or while the short tutorial runs, so a normal
    /// second half keeps the cap chosen in the first half even if possession changes.
    /// </summary>
    public int maxChancesInThisGame;
    /// <summary>
    /// Player chances granted in the first half, after clamping. In the second half DivideChances
    /// adds it to the new count and, when the sum would pass maxChancesInThisGame, cuts the
    /// second-half count to the remainder.
    /// </summary>
    public int firstHalfChanceTimes;

    /// <summary>
    /// One FinishPattern per chance slot, instantiated from finishPatternPreafab when a half starts
    /// with inGame false. DivideChances sets team and TheGoalKeeper, CalculateTheResult sets the
    /// minute and FinishPatternID and runs the pattern, and PlayTheGame stores the references in
    /// GameResult. Because the next half instantiates new objects, the stored first-half ones are
    /// left as they were.
    /// </summary>
    public FinishPattern[] Chances = new FinishPattern[5];
    public int[] CutScenes = new int[5];
    public SpriteText playerTeamPowerValue;
    public SpriteText opposingTeamPowerValue;
    /// <summary>
    /// Switches every half-specific branch. When true, StartingGame sends no start requests,
    /// DivideChances keeps the earlier full-game cap, CalculateTheResult adds 45 to each minute and
    /// skips saving first-half parameters, and PlayTheGame runs the save path instead of the
    /// first-half scene.
    /// </summary>
    public bool is2ndHalf;
    /// <summary>
    /// BGM key passed to Sound.PlayBgm just before the first-half scene and again in PlayTheGame2.
    /// </summary>
    public static readonly string BGM_INGAME = "02_shiai_tyu";
    // ゲーム進行中フラグ
    private bool inGame;

    //--------------------------------------------------
    public int award_win_supporter_cnt;
    public int award_lose_supporter_cnt;
    public int award_draw_supporter_cnt;
    public int award_game_point;
    /// <summary>
    /// Per-result experience amounts. SetSendingExpData and GiveAllMembersEXP copy one of them into
    /// gameEXP according to GameResult.result; a NULL result gives 0.
    /// </summary>
    public int award_win_exp;
    public int award_lose_exp;
    public int award_draw_exp;
    /// <summary>
    /// Result bonus added on top of each player's own EXPinTheGame when experience records are
    /// built. For example, a player with EXPinTheGame 12 after a win with award_win_exp 30 is sent
    /// as 42.
    /// </summary>
    public int gameEXP;
    public int award_finish_exp;
    public int league_award_id;
    public int league_id;
    /// <summary>
    /// Amount passed to CostProcess.StartProcess both in the pre-check before the begin request and
    /// in the charge after the start reply. Training matches also send it as training_point.
    /// </summary>
    public int gameCost;

    // 練習試合情報
    //--------------------------------------------------
    public int trainingMatch_id;
    /// <summary>
    /// Reaches the server only when the ALWAYS_SEND_MATCH_EXP constant is nonzero.
    /// SetSendingExpData then copies it into trainingMatch_EmptyExp, which the training save sends;
    /// otherwise that private field keeps its default of 0.
    /// </summary>
    public int trainingMatch_exp;
    /// <summary>
    /// Sent unchanged as game_point and supporter_cnt in the training save. The stored user data is
    /// updated from the server reply, not from these values.
    /// </summary>
    public int trainingMatch_gamePoint;
    public int trainingMatch_supporters;
    /// <summary>
    /// Server transaction id, set from the begin-transaction reply or, for realtime matches, from
    /// the start reply. It is echoed in the start and save requests. Because this component
    /// persists across scenes, the first-half id is still here when the second half saves.
    /// </summary>
    private string transaction_id;

    //試合ログ表示用
    private SpriteText logText;
    /// <summary>
    /// Experience records for the user's own footballers, built by SetSendingExpData. The league
    /// save always sends them, and the cup save sends them only under a one-day cup regulation. The
    /// other saves send sendingEmptyExpData.
    /// </summary>
    private OwnedFootballerExperienceData[] sendingExpData;
    /// <summary>
    /// Results for helper and legend-helper footballers rated at least 1.0, built by
    /// SetHelperResultData. Only the cup and night cup saves send this array.
    /// </summary>
    private HelperFootballerResultData[] helperResultData;
    //--------------------------------------------------

    //--------------------------------------------------
    private int trainingMatch_EmptyExp;
    //--------------------------------------------------

    //--------------------------------------------------
    public int stadiumID;
    public bool isHomeGame;
    public bool isPractice;
    public int practiceID;
    public string leagueName;

    //--------------------------------------------------
    public int cup_schedule_id;
    /// <summary>
    /// Cup schedule and phase ids sent with the cup start and save requests. The night cup sends
    /// cup_schedule_id as night_cup_schedule_id and sends no phase id.
    /// </summary>
    public int cup_schedule_phase_id;
    /// <summary>
    /// Re-entry guard for StartingGame. It is set true on entry and cleared only by failure
    /// callbacks. After a successful first half, the caller has to clear it before calling
    /// StartingGame for the second half, or that call returns at once.
    /// </summary>
    public bool isStarting;
    public bool isYaocho;
    /// <summary>
    /// Set by a failed save or a failed post-save request. While it is true, a second-half
    /// StartingGame keeps the existing chances, and PlayTheGame skips the simulation but still runs
    /// the save switch. A retry therefore resends the result already held in GameResult instead of
    /// replaying the half.
    /// </summary>
    private bool messageErrorFlag = false;
    // OfficialLeague TrainingMatch RepresentationGame
    private bool isMatchSaved = false;
    //--------------------------------------------------
    public List<CupHelper> cup_helpers = new List<CupHelper>();
    public List<LegendHelper> legend_helpers = new List<LegendHelper>();
    /// <summary>
    /// Zero-length experience list sent by saves that carry no experience: night cup, friend,
    /// legend, realtime and non-one-day cup. SetSendingExpData replaces it with sendingExpData when
    /// ALWAYS_SEND_MATCH_EXP is nonzero.
    /// </summary>
    private OwnedFootballerExperienceData[] sendingEmptyExpData = new OwnedFootballerExperienceData[]{};
    /// <summary>
    /// Dominance value per AttackVsDefensePhase, stored as int and rebuilt by DivideChances each
    /// half. It is sized MAX + 1 = 9, but only indices 0 to 7 are written. ApplyBonusByDominance
    /// reads the phase that matches each finish pattern.
    /// </summary>
    public int[] dominanceInEachPhase;
    /// <summary>
    /// Legend mission record copied from GameStateManager when the legend begin request is sent.
    /// LegendMissionAtMatch appends finish pattern and skill ids to it after every chance and
    /// writes it back. The legend save reads those lists from GameStateManager.
    /// </summary>
    private LegendInfo ledInfo;
    public bool replay;
    //---------------------------------------------------------
    // シーン毎の消える消えないを管理してるスクリプト
    //---------------------------------------------------------
    void Awake()
    {
        // Keeps this component's GameObject alive across scene loads, so the transaction id,
        // first-half chance count, flags and chance objects survive from the first half into the
        // second. ShowResultScreen is where this class destroys it.
        DontDestroyOnLoad(this);
    }
    
    //---------------------------------------------------------
    // 初期処理
    //---------------------------------------------------------
    public void StartingGame()
    {
        // Returns at once while a start is already in progress. This stops a second tap from
        // running the cost check or opening a second transaction, and isStarting stays true after
        // a successful start.
        if(isStarting == true)
            return;

        isStarting = true;

        // TeamManager is looked up again in PlayTheGame before its animation calls. The drag and
        // drop setup here runs only when one exists in the current scene.
        teamManager = FindObjectOfType(typeof(TeamManager)) as TeamManager;
        if(teamManager != null)
        {
            PlayerDragAndDropCtrl.Start(teamManager.gameObject, teamManager.GetComponent<PlayerDragAndDrop>());
        }
        // First half: each match type calls CostProcess.StartProcess with true and sends its
        // begin-transaction request only when that returns true. The reply goes to
        // GetTransactionCallback, which sends the matching start request. When the check returns
        // false, nothing is sent.
        if (is2ndHalf == false)
        {
            // 手数料(コスト)読み込み -----
            switch (matchType)
            {
                case MatchType.OfficialLeague:
                    // League and friendly matches use the Match cost type, cup and night cup use
                    // Cup, legend uses Legend and training uses Training. StartTheGameCallback
                    // charges the same type again with the false flag once the server has accepted
                    // the start.
                    if (CostProcess.StartProcess(CostProcess.CostType.Match, gameCost, true))
                    {
                        var message = new Network.MessageBeginLeagueMatchTransaction(GetTransactionCallback);
                        message.Send();
                    }
                    break;
                case MatchType.TrainingMatch:
                    if (CostProcess.StartProcess(CostProcess.CostType.Training, gameCost, true))
                    {
                        var message = new Network.MessageBeginTrainingMatchTransaction(GetTransactionCallback);
                        message.Send();
                    }
                    break;
                case MatchType.RepresentationGame:
                    if (CostProcess.StartProcess(CostProcess.CostType.Cup, gameCost, true))
                    {
                        var message = new Network.MessageBeginCupMatchTransaction(GetTransactionCallback);
                        message.Send();
                    }
                    break;

                case MatchType.NightRepresentationGame:
                    if (CostProcess.StartProcess(CostProcess.CostType.Cup, gameCost, true))
                    {
                        var message = new Network.MessageBeginNightCupMatchTransaction(GetTransactionCallback);
                        message.Send();
                    }
                    break;

                case MatchType.FriendlyMatch:
                    if (CostProcess.StartProcess(CostProcess.CostType.Match, gameCost, true))
                    {
                        var message = new Network.MessageBeginFriendMatchTransaction(GetTransactionCallback);
                        message.Send();
                    }
                    break;

                case MatchType.LegendMission:
                    if (CostProcess.StartProcess(CostProcess.CostType.Legend, gameCost, true))
                    {
                        var message = new Network.MessageBeginLegendMatchTransaction(GetTransactionCallback);
                        message.Send();
                        // Copies the legend mission record as the request goes out, before any
                        // reply; LegendMissionAtMatch later appends the match's ids to this copy.
                        ledInfo = GameStateManager.LegendInfo.Value;
                    }
                    break;

                case MatchType.RealtimeMatch:
                    // Realtime matches have no begin-transaction step. The start request goes
                    // straight out, and its reply in StartTheGameCallback supplies the transaction
                    // id. A rematch skips both the cost pre-check here and the later charge.
                    if (GameStateManager.IsRealtimeMatchRematch || CostProcess.StartProcess(CostProcess.CostType.Match, gameCost, true))
                    {
                        opposingTeam = GameObject.Find("Opposing Team").GetComponent<Team>();
                        int opponentId = 0;
                        if (opposingTeam.userOrNPC == OpponentType.UserTeam)
                            opponentId = opposingTeam.teamSource.user.id;
                        else
                            opponentId = opposingTeam.npcTeamSource.id;
                        // The local OpponentType is cast by value to the network enum, so the two
                        // enums must keep the same numbering. The id comes from the user source
                        // for a user team and from the NPC source otherwise.
                        var message = new MessageStartRealtimeMatch(StartTheGameCallback, GameStateManager.RealtimeMatchRoomSessionId, (Miladex.Bfb.Network.OpponentType)opposingTeam.userOrNPC, opponentId);
                        message.Send();
                    }
                    break;
            }
        }
        else
        {
            // Second half: no network traffic. After a failed save (messageErrorFlag), the chance
            // objects already filled are kept and PlayTheGame goes straight to the save step.
            if (!messageErrorFlag)
            {
                playerTeam = GameObject.Find("Player Team").GetComponent<Team>();
                opposingTeam = GameObject.Find("Opposing Team").GetComponent<Team>();

                // inGame blocks a second set of chance objects while a half is still running.
                // PlayTheGame sets it back to false at its end, so each half instantiates its own
                // five.
                if (inGame == false)
                {
                    inGame = true;
                    for (int i = 0; i < 5; i++)
                    {
                        Chances[i] = Instantiate(finishPatternPreafab, Vector3.zero, Quaternion.identity) as FinishPattern;
                        Chances[i].ChanceIndex = i;
                        Chances[i].name = "2nd Half Chance " + i;
                        Chances[i].playerTeam = playerTeam;
                        Chances[i].opposingTeam = opposingTeam;
                    }
                }
            }
            // Runs even when messageErrorFlag is set, because PlayTheGame is also where the save
            // is resent.
            StartCoroutine(PlayTheGame());
        }
    }

    //---------------------------------------------------------
    private bool GetTransactionCallback(Network.Message message)
    {
        // On a failed begin-transaction reply, both start guards are cleared so StartingGame can
        // run again from the start button.
        if (!message.IsSuccess)
        {
            isStarting = false;
            GameStateManager.IsStartGame = false;
            return false;
        }

        // Each case casts the reply to the begin message type that was sent for the same
        // matchType, so matchType must not change between the request and this callback. Realtime
        // matches never arrive here because they skip the begin step.
        switch (matchType)
        {
            case MatchType.OfficialLeague:
                var getTransactionIdLeagueMessage = (Network.MessageBeginLeagueMatchTransaction)message;
                transaction_id = getTransactionIdLeagueMessage.TransactionId;
                var parameterLeague = new Network.MessageStartLeagueMatch.SendParameter();
                parameterLeague.transaction_id = transaction_id;
                var leagueMessage = new Network.MessageStartLeagueMatch(StartTheGameCallback, parameterLeague);
                leagueMessage.Send();
                break;
            case MatchType.TrainingMatch:
                var getTransactionIdTrainingMessage = (Network.MessageBeginTrainingMatchTransaction)message;
                transaction_id = getTransactionIdTrainingMessage.TransactionId;
                var parameterTraining = new Network.MessageStartTrainingMatch.SendParameter();
                parameterTraining.transaction_id = transaction_id;
                // Training starts also carry the points spent (gameCost) and which tactical
                // training is being played.
                parameterTraining.training_point = gameCost;
                parameterTraining.tactical_training_id = trainingMatch_id;
                var trainingMessage = new Network.MessageStartTrainingMatch(StartTheGameCallback, parameterTraining);
                trainingMessage.Send();
                break;
            case MatchType.RepresentationGame:
                var getTransactionIdCupMessage = (Network.MessageBeginCupMatchTransaction)message;
                transaction_id = getTransactionIdCupMessage.TransactionId;
                var parameterCup = new Network.MessageStartCupMatch.SendParameter();
                parameterCup.transaction_id = transaction_id;
                parameterCup.cup_schedule_id = cup_schedule_id;
                parameterCup.cup_schedule_phase_id = cup_schedule_phase_id;
                var cupMessage = new Network.MessageStartCupMatch(StartTheGameCallback, parameterCup);
                cupMessage.Send();
                break;
            case MatchType.NightRepresentationGame:
                var getTransactionIdNightCupMessage = (Network.MessageBeginNightCupMatchTransaction)message;
                transaction_id = getTransactionIdNightCupMessage.TransactionId;
                var parameterNightCup = new Network.MessageStartNightCupMatch.SendParameter();
                parameterNightCup.transaction_id = transaction_id;
                // The night cup reuses cup_schedule_id as its schedule id and sends no phase id.
                parameterNightCup.night_cup_schedule_id = cup_schedule_id;
                var nightCupMessage = new Network.MessageStartNightCupMatch(StartTheGameCallback, parameterNightCup);
                nightCupMessage.Send();
                break;
            case MatchType.FriendlyMatch:
                var getTransactionIdFriendMessage = (Network.MessageBeginFriendMatchTransaction)message;
                transaction_id = getTransactionIdFriendMessage.TransactionId;
                var parameterFriend = new Network.MessageStartFriendMatch.SendParameter();
                parameterFriend.transaction_id = transaction_id;
                var friendMessage = new Network.MessageStartFriendMatch(StartTheGameCallback, parameterFriend);
                friendMessage.Send();
                break;
            case MatchType.LegendMission:
                var getTransactionIdLegendMatchMessage = (Network.MessageBeginLegendMatchTransaction)message;
                transaction_id = getTransactionIdLegendMatchMessage.TransactionId;
                var parameterLegendMatch = new Network.MessageStartLegendMatch.SendParameter();

                // Reads the schedule id from GameStateManager's current LegendInfo rather than
                // from ledInfo.
                LegendInfo infoData = GameStateManager.LegendInfo.Value;
                parameterLegendMatch.legend_schedule_id = infoData.legend_schedule_id;

                parameterLegendMatch.transaction_id = transaction_id;
                var legendMatchMessage = new Network.MessageStartLegendMatch(StartTheGameCallback, parameterLegendMatch);
                legendMatchMessage.Send();
                break;
        }

        return true;
    }

    //---------------------------------------------------------
    private bool StartTheGameCallback(Network.Message message)
    {
        // A failed start clears the guards first. Some failures show a warning whose OK returns to
        // the previous screen, and the callback then returns true: a "not open" reply for cup,
        // night cup or legend, or a realtime cup-not-open or tournament-not-found result. Any
        // other failure returns false with no dialog.
        if (!message.IsSuccess)
        {
            isStarting = false;
            GameStateManager.IsStartGame = false;

            if (matchType == MatchType.RepresentationGame)
            {
                var cupMessage = (Network.MessageStartCupMatch)message;
                if (cupMessage.IsNotOpen)
                {
                    DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_ERROR_START_FIRST_HALF_NOT_OPEN"),
                                                           SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
                                                           (_dialog, _result) =>
                                                           {
                                                               ReturnButton.GotoReturn();
                                                           });
                    return true;
                }
            }
            else if (matchType == MatchType.NightRepresentationGame)
            {
                var cupMessage = (Network.MessageStartNightCupMatch)message;
                if (cupMessage.IsNotOpen)
                {
                    DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_NIGHT_CUP_MESSAGE_ERROR_START_FIRST_HALF_NOT_OPEN"),
                                                           SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
                                                           (_dialog, _result) =>
                                                           {
                                                               ReturnButton.GotoReturn();
                                                           });
                    return true;
                }
            }
            else if (matchType == MatchType.LegendMission)
            {
                var legendMatchMessage = (Network.MessageStartLegendMatch)message;
                if (legendMatchMessage.IsNotOpen)
                {
                    DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_LEGEND_MESSAGE_ERROR_START_FIRST_HALF_NOT_OPEN"),
                                                           SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
                                                           (_dialog, _result) =>
                                                           {
                                                               // Stores 0 as the legend schedule id. The next
                                                               // legend start request reads this id from
                                                               // GameStateManager, so it will not send the closed
                                                               // schedule again.
                                                               LegendInfo infoData = GameStateManager.LegendInfo.Value;
                                                               infoData.legend_schedule_id = 0;
                                                               GameStateManager.LegendInfo.UpdateData(infoData);
                                                               ReturnButton.GotoReturn();
                                                           });
                    return true;
                }
            }
            else if (matchType == MatchType.RealtimeMatch)
            {
                MessageStartRealtimeMatch startMessage = (MessageStartRealtimeMatch)message;
                if (startMessage.ResultCode == MessageStartRealtimeMatch.Result.ErrorCupNotOpen)
                {
                    DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_WARNING_TIME_OVER"),
                                                           SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
                                                           (_dialog, _result) =>
                                                           {
                                                               ReturnButton.GotoReturn();
                                                           });
                    return true;
                }
                else if (startMessage.ResultCode == MessageStartRealtimeMatch.Result.ErrorTournamentNotFound)
                {
                    DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_TOURNAMENT_BROKEN_MESSAGE"),
                                                           SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
                                                           (_dialog, _result) =>
                                                           {
                                                               ReturnButton.GotoReturn();
                                                           });
                    // Clears the realtime room session id, so the next realtime start reads null
                    // instead of this room's id.
                    GameStateManager.SetRealtimeMatchRoomSessionId(null);
                    return true;
                }
            }

            return false;
        }

        // Successful start: the cost is charged with the false flag for the same cost type as the
        // pre-check. A false result throws, which ends the callback before GameResult is reset or
        // any chance is built.
        bool isCostReduced = true;
        switch (matchType)
        {
            case MatchType.OfficialLeague:
                isCostReduced = CostProcess.StartProcess(CostProcess.CostType.Match, gameCost, false);
                break;
            case MatchType.TrainingMatch:
                isCostReduced = CostProcess.StartProcess(CostProcess.CostType.Training, gameCost, false);
                break;
            case MatchType.RepresentationGame:
                isCostReduced = CostProcess.StartProcess(CostProcess.CostType.Cup, gameCost, false);
                break;
            case MatchType.NightRepresentationGame:
                isCostReduced = CostProcess.StartProcess(CostProcess.CostType.Cup, gameCost, false);
                break;
            case MatchType.FriendlyMatch:
                isCostReduced = CostProcess.StartProcess(CostProcess.CostType.Match, gameCost, false);
                break;
            case MatchType.LegendMission:
                isCostReduced = CostProcess.StartProcess(CostProcess.CostType.Legend, gameCost, false);
                break;
            case MatchType.RealtimeMatch:
                {
                    MessageStartRealtimeMatch startMessage = (MessageStartRealtimeMatch)message;
                    // Realtime matches take their transaction id from the start response instead
                    // of a begin-transaction reply.
                    transaction_id = startMessage.Response.transaction_id;

                    // リアルタイムマッチの再戦回数を増やした際にはマッチ開始のレスポンスを受け取る前に再戦する必要があるため、マッチ開始にコストは不要。
                    if (!GameStateManager.IsRealtimeMatchRematch)
                    {
                        isCostReduced = CostProcess.StartProcess(CostProcess.CostType.Match, gameCost, false);
                    }
                    else
                    {
                        isCostReduced = true;
                    }
                }
                break;
        }
        if (!isCostReduced)
        {
            throw new System.Exception("wrong cost in game");
        }

        // Clears the static match results only at the first-half start. The second half never
        // reaches this callback, so first-half results and scores carry into the final result.
        GameResult.ResetThemAll();

        playerTeam = GameObject.Find("Player Team").GetComponent<Team>();
        opposingTeam = GameObject.Find("Opposing Team").GetComponent<Team>();

        if (inGame == false)
        {
            inGame = true;
            for (int i = 0; i < 5; i++)
            {
                Chances[i] = Instantiate(finishPatternPreafab, Vector3.zero, Quaternion.identity) as FinishPattern;
                Chances[i].ChanceIndex = i;
                Chances[i].name = "1st Half Chance " + i;
                Chances[i].playerTeam = playerTeam;
                Chances[i].opposingTeam = opposingTeam;
            }
        }

        // Starts the simulation as a coroutine on this persistent object; the callback returns
        // true before the half has been played.
        StartCoroutine(PlayTheGame());

        return true;
    }

    //---------------------------------------------------------
    private IEnumerator PlayTheGame()
    {
        // Order matters here. DivideChances must run before CalculateTheResult because it sets
        // each chance's attacking team, and ResetRatings gives starters still rated 0 their
        // default ratings before any chance is played. The first-half scene path and the save path
        // then depend on is2ndHalf.
        int i = 0;
        if (!messageErrorFlag)
        {
            yield return StartCoroutine(DivideChances());
            yield return StartCoroutine(ResetRatings());

            while (i < 5)
            {
                // The five chances run one after another; each waits for the previous pattern
                // coroutine to finish.
                yield return StartCoroutine(CalculateTheResult(i));
                i++;
            }
        }
        // 今回追加
        teamManager = FindObjectOfType(typeof(TeamManager)) as TeamManager;

        if (!is2ndHalf)
        {
            // First half: the team animations are reset and the cut scene is prepared before the
            // chances are published to GameResult and the scene starts.
            yield return StartCoroutine(teamManager.ResetAnimationState());
            yield return StartCoroutine(teamManager.ReadyForCutScene());

            // 前半のみ、そうすれば、フィードバックはフルタイム付近ですることができます。
            i = 0;
            while (i < 5)
            {
                // Stores references to this half's chance objects. The second half instantiates
                // new ones, so these stay intact for the final result.
                GameResult.FirstHalfResults[i] = Chances[i];
                i++;
            }

            CutScene.isGoalScene = false;
            Sound.PlayBgm(BGM_INGAME);
            // IsStartGame is cleared once the whole half has been simulated, just before the scene
            // plays.
            GameStateManager.IsStartGame = false;
            yield return StartCoroutine(LoadMotionScene.PlayTheScene());
        }
        else
        {
            i = 0;
            while (i < 5)
            {
                GameResult.SecondHalfResults[i] = Chances[i];
                i++;
            }
            // The overall result is computed only after both halves' chances are in GameResult.
            GameResult.opponentName = opposingTeam.teamName;
            GameResult.result = GameResult.GetResult();
            // SaveRatings fills GameResult's rating table first. Then the experience and helper
            // arrays that the save requests below send are built.
            yield return StartCoroutine(SaveRatings());
            ///////////////////////////////////////////
            yield return StartCoroutine(SetSendingExpData());
            yield return StartCoroutine(SetHelperResultData());
            switch (matchType)
            {
                case MatchType.OfficialLeague:
                    // During the short tutorial no league save is sent. PlayTheGame2 is started
                    // without waiting, and the closing scene plays directly.
                    if (ShortTutorialManager.IsExec())
                    {
                        StartCoroutine(PlayTheGame2());
                        break;
                    }

                    // 2重セーブを防ぐ処理
                    if (isMatchSaved)
                    {
                        // A previous save already succeeded and only a later step failed, so the
                        // save is skipped and the post-save chain runs again. Every match type
                        // below uses this check.
                        EndGameMatch();
                        break;
                    }

                    // リーグ戦
                    {
                        var sendParam = new Network.MessageSaveLeagueMatch.SendParameter();
                        sendParam.transaction_id = transaction_id;
                        // The opponent type is sent as is, and the id comes from the user or NPC
                        // source to match it.
                        sendParam.opponent_type = opposingTeam.userOrNPC;
                        if (opposingTeam.userOrNPC == OpponentType.UserTeam)
                            sendParam.opponent_id = opposingTeam.teamSource.user.id;
                        else
                            sendParam.opponent_id = opposingTeam.npcTeamSource.id;
                        sendParam.user_score = GameResult.playerTeamScore;
                        sendParam.opponent_score = GameResult.opposingTeamScore;
                        sendParam.user_scorer_footballer_id = GameResult.user_scorer_footballer_id;
                        sendParam.user_scorer_footballer_name = GameResult.user_scorer_footballer_name;
                        sendParam.opponent_scorer_footballer_id = GameResult.opponent_scorer_footballer_id;
                        sendParam.opponent_scorer_footballer_name = GameResult.opponent_scorer_footballer_name;
                        // League saves always send the full experience records.
                        sendParam.experiences = sendingExpData;
                        sendParam.user_scorer_footballer_list = GameResult.playerTeamsScoreresList;
                        sendParam.opponent_scorer_footballer_list = GameResult.opposingTeamsScoreresList;

                        var message = new Network.MessageSaveLeagueMatch(SaveLeagueMatchCallBack, sendParam);
                        message.Send();
                    }


                    break;
                case MatchType.TrainingMatch:
                    // 2重セーブを防ぐ処理
                    if (isMatchSaved)
                    {
                        EndGameMatch();
                        break;
                    }

                    // 練習試合
                    var sendParamT = new Network.MessageSaveTrainingMatch.SendParameter();
                    sendParamT.transaction_id = transaction_id;
                    sendParamT.tactical_training_id = trainingMatch_id;
                    // 経験値に関してはディフォルト設定
                    sendParamT.experience = trainingMatch_EmptyExp;
                    sendParamT.game_point = trainingMatch_gamePoint;
                    sendParamT.supporter_cnt = trainingMatch_supporters;
                    sendParamT.user_scorer_footballer_list = GameResult.playerTeamsScoreresList;
                    sendParamT.opponent_scorer_footballer_list = GameResult.opposingTeamsScoreresList;

                    // Maps the local result to the training message's result. A NULL result
                    // matches no case and leaves the field at its default.
                    switch (GameResult.result)
                    {
                        case GameResult.Result.WIN:
                            sendParamT.result = Network.MessageSaveTrainingMatch.Result.Win;
                            break;
                        case GameResult.Result.Loss:
                            sendParamT.result = Network.MessageSaveTrainingMatch.Result.Lose;
                            break;
                        case GameResult.Result.Draw:
                            sendParamT.result = Network.MessageSaveTrainingMatch.Result.Draw;
                            break;
                    }

                    var messageT = new Network.MessageSaveTrainingMatch(SaveTrainingMatchCallBack, sendParamT);
                    messageT.Send();
                    break;
                case MatchType.RepresentationGame:
                    // 2重セーブを防ぐ処理
                    if (isMatchSaved)
                    {
                        EndGameMatch();
                        break;
                    }

                    // カップ戦
                    {
                        var sendParamR = new Network.MessageSaveCupMatch.SendParameter();
                        sendParamR.transaction_id = transaction_id;
                        sendParamR.cup_schedule_id = cup_schedule_id;
                        sendParamR.cup_schedule_phase_id = cup_schedule_phase_id;
                        // Cup opponents are always read from the user source.
                        sendParamR.opponent_id = opposingTeam.teamSource.user.id;
                        sendParamR.user_score = GameResult.playerTeamScore;
                        sendParamR.opponent_score = GameResult.opposingTeamScore;
                        sendParamR.user_scorer_footballer_id = GameResult.user_scorer_footballer_id;
                        sendParamR.user_scorer_footballer_name = GameResult.user_scorer_footballer_name;
                        sendParamR.opponent_scorer_footballer_id = GameResult.opponent_scorer_footballer_id;
                        sendParamR.opponent_scorer_footballer_name = GameResult.opponent_scorer_footballer_name;
                        bool isOnedayCup = false;
                        // One-day cup detection goes from the schedule row to its regulation row.
                        // If either row is missing, the flag stays false and the empty experience
                        // list is sent.
                        CupScheduleData scheduleData = DataBase.ManagerBase	<
	CupScheduleDataManager, CupScheduleData >.Get (cup_schedule_id);
                        if (scheduleData != null)
                        {
                            CupRegulationData regulationData = DataBase.ManagerBase	<
	CupRegulationDataManager, CupRegulationData >.Get (scheduleData.cup_regulation_id);
                            if (regulationData != null)
                            {
                                isOnedayCup = regulationData.IsOnedayCup;
                            }
                        }
                        sendParamR.experiences = isOnedayCup ? sendingExpData : sendingEmptyExpData;
                        sendParamR.helpers = helperResultData;
                        sendParamR.user_scorer_footballer_list = GameResult.playerTeamsScoreresList;
                        sendParamR.opponent_scorer_footballer_list = GameResult.opposingTeamsScoreresList;

                        var messageR = new Network.MessageSaveCupMatch(SaveCupMatchCallBack, sendParamR);
                        messageR.Send();
                    }
                    break;
                case MatchType.NightRepresentationGame:
                    // 2重セーブを防ぐ処理
                    if (isMatchSaved)
                    {
                        EndGameMatch();
                        break;
                    }

                    // カップ戦
                    {
                        var sendParamR = new Network.MessageSaveNightCupMatch.SendParameter();
                        sendParamR.transaction_id = transaction_id;
                        sendParamR.night_cup_schedule_id = cup_schedule_id;
                        sendParamR.opponent_id = opposingTeam.teamSource.user.id;
                        sendParamR.user_score = GameResult.playerTeamScore;
                        sendParamR.opponent_score = GameResult.opposingTeamScore;
                        sendParamR.user_scorer_footballer_id = GameResult.user_scorer_footballer_id;
                        sendParamR.user_scorer_footballer_name = GameResult.user_scorer_footballer_name;
                        sendParamR.opponent_scorer_footballer_id = GameResult.opponent_scorer_footballer_id;
                        sendParamR.opponent_scorer_footballer_name = GameResult.opponent_scorer_footballer_name;
                        sendParamR.experiences = sendingEmptyExpData;
                        sendParamR.helpers = helperResultData;
                        sendParamR.user_scorer_footballer_list = GameResult.playerTeamsScoreresList;
                        sendParamR.opponent_scorer_footballer_list = GameResult.opposingTeamsScoreresList;

                        var messageR = new Network.MessageSaveNightCupMatch(SaveNightCupMatchCallBack, sendParamR);
                        messageR.Send();
                    }
                    break;
                case MatchType.FriendlyMatch:
                    // 2重セーブを防ぐ処理
                    if (isMatchSaved)
                    {
                        EndGameMatch();
                        break;
                    }

                    // フレンドバトル
                    {
                        var sendParam = new Network.MessageSaveFriendMatch.SendParameter();
                        sendParam.transaction_id = transaction_id;
                        sendParam.opponent_type = opposingTeam.userOrNPC;
                        if (opposingTeam.userOrNPC == OpponentType.UserTeam)
                            sendParam.opponent_id = opposingTeam.teamSource.user.id;
                        else
                            sendParam.opponent_id = opposingTeam.npcTeamSource.id;
                        sendParam.user_score = GameResult.playerTeamScore;
                        sendParam.opponent_score = GameResult.opposingTeamScore;
                        sendParam.user_scorer_footballer_id = GameResult.user_scorer_footballer_id;
                        sendParam.user_scorer_footballer_name = GameResult.user_scorer_footballer_name;
                        sendParam.opponent_scorer_footballer_id = GameResult.opponent_scorer_footballer_id;
                        sendParam.opponent_scorer_footballer_name = GameResult.opponent_scorer_footballer_name;
                        // Friend matches send the empty experience list unless
                        // ALWAYS_SEND_MATCH_EXP has replaced it.
                        sendParam.experiences = sendingEmptyExpData;
                        sendParam.user_scorer_footballer_list = GameResult.playerTeamsScoreresList;
                        sendParam.opponent_scorer_footballer_list = GameResult.opposingTeamsScoreresList;

                        var message = new Network.MessageSaveFriendMatch(SaveFriendMatchCallBack, sendParam);
                        message.Send();
                    }


                    break;

                case MatchType.LegendMission:

                    // 2重セーブを防ぐ処理
                    if (isMatchSaved)
                    {
                        EndGameMatch();
                        break;
                    }
                    {

                        // The final scores are written into this LegendInfo value before
                        // GetMissionResultHash is called. The finish pattern and skill id lists
                        // sent below are the ones LegendMissionAtMatch stored in GameStateManager
                        // during the match.
                        LegendInfo infoData = GameStateManager.LegendInfo.Value;
                        var sendParam = new Network.MessageSaveLegendMatch.SendParameter();
                        infoData.user_score = GameResult.playerTeamScore;
                        infoData.opponent_score = GameResult.opposingTeamScore;

                        sendParam.transaction_id = transaction_id;
                        //ここに、レジェンドマッチのトランザクションを送る
                        sendParam.legend_schedule_id = infoData.legend_schedule_id;
                        sendParam.legend_mission_result = infoData.GetMissionResultHash();
                        sendParam.formation_id = infoData.formation_id;
                        sendParam.rarity_sum = infoData.rarity_sum;
                        sendParam.finish_pattern_ids = infoData.finish_pattern_ids;
                        sendParam.skill_ids = infoData.skill_ids;
                        sendParam.user_score = infoData.user_score;
                        sendParam.opponent_score = infoData.opponent_score;
                        sendParam.experiences = sendingEmptyExpData;
                        sendParam.legend_level = infoData.legend_level;
                        sendParam.user_scorer_footballer_list = GameResult.playerTeamsScoreresList;
                        sendParam.opponent_scorer_footballer_list = GameResult.opposingTeamsScoreresList;

                        var message = new Network.MessageSaveLegendMatch(SaveLegendMatchCallBack, sendParam);
                        message.Send();
                    }
                    break;

                case MatchType.RealtimeMatch:
                    {
                        // 2重セーブを防ぐ処理
                        if (isMatchSaved)
                        {
                            EndGameMatch();
                            break;
                        }
                        // The realtime message takes a List, so the experience array is copied
                        // into one.
                        List<OwnedFootballerExperienceData> newSendingEmptyExpData = new List<OwnedFootballerExperienceData>(sendingEmptyExpData);
                        int opponentId;
                        if (opposingTeam.userOrNPC == OpponentType.UserTeam)
                            opponentId = opposingTeam.teamSource.user.id;
                        else
                            opponentId = opposingTeam.npcTeamSource.id;
                        var message = new MessageSaveRealtimeMatch(SaveRealtimeMatchCallBack,
                                                                   transaction_id,
                                                                   GameStateManager.RealtimeMatchRoomSessionId,
                                                                   (Miladex.Bfb.Network.OpponentType)opposingTeam.userOrNPC,
                                                                   opponentId,
                                                                   GameResult.playerTeamScore,
                                                                   GameResult.opposingTeamScore,
                                                                   (int)GameResult.user_scorer_footballer_id,
                                                                   GameResult.user_scorer_footballer_name,
                                                                   (int)GameResult.opponent_scorer_footballer_id,
                                                                   GameResult.opponent_scorer_footballer_name,
                                                                   newSendingEmptyExpData,
                                                                   GameResult.playerTeamsScoreresList,
                                                                   GameResult.opposingTeamsScoreresList);
                        message.Send();
                    }
                    break;
            }

        }

        // Clearing inGame lets the next half instantiate fresh chance objects. It is cleared as
        // soon as the request has been sent, without waiting for the save reply.
        inGame = false;
        yield return true;
    }

    /// <summary>
    /// Only a connection error starts the start-button limiter; other error types leave the button
    /// as it is.
    /// </summary>
    private void LimitMatchStartButton(Network.Message message)
    {
        if (message.ErrorType == Network.ErrorType.Connect)
        {
            // 試合開始ボタンを2分間利用できないように
            MatchStartUiLimiter.Startup();
        }
    }

    /// <summary>
    /// A failed league save clears the guards and sets messageErrorFlag, so the next second-half
    /// start skips the simulation and resends this save. On success, the league state, history,
    /// user data and owned footballers are replaced. The old copies go to GameResult next to the
    /// new ones.
    /// </summary>
    private bool SaveLeagueMatchCallBack(Network.Message message)
    {
        if (!message.IsSuccess)
        {
            isStarting = false;
            messageErrorFlag = true;
            GameStateManager.IsStartGame = false;

            LimitMatchStartButton(message);

            return false;
        }

        var leagueMatchMessage = (Network.MessageSaveLeagueMatch)message;
        LeagueMatchState newLeagueMatchState = leagueMatchMessage.State;
        // League state is keyed by the league_id the server returned.
        GameStateManager.LeagueMatchState.Value[newLeagueMatchState.league_id] = newLeagueMatchState;

        // History
        LeagueMatchHistory NewLeagueMatchHistory = leagueMatchMessage.History;
        // Each history entry is inserted at index 0, so the newest match stays first.
        GameStateManager.LeagueMatchHistory.Value.Insert(0, NewLeagueMatchHistory);

        //Result
        UserData oldUserData = GameStateManager.UserData.Value;
        UserData newUserData = leagueMatchMessage.UserData;
        // TutorialV2変更
        oldUserData.tutorial2.CopyFrom(newUserData.tutorial2);

        // Tutorial handling: the new tutorial2 values were copied into the old object, the new
        // user data is stored, and then the old object, now holding the new values, is put back.
        // The stored tutorial2 therefore keeps its original object with updated contents.
        GameStateManager.UserData.UpdateData(newUserData);

        GameStateManager.UserData.Value.tutorial2 = oldUserData.tutorial2;
        GameResult.oldUserData = oldUserData;
        GameResult.newUserData = newUserData;
        GameStateManager.SetInvitedNum(newUserData.friend_invited_count);
        GameStateManager.SetInboxNum(newUserData.user_box_cnt);

        // The old dictionary reference is read before UpdateData replaces it, so GameResult can
        // hold both the old and the new sets.
        Dictionary<long, OwnedFootballerData> oldOwnedFootballerData = GameStateManager.OwnedFootballerData.Value;
        Dictionary<long, OwnedFootballerData> newOwnedFootballerData = leagueMatchMessage.OwnedFootballers;
        GameStateManager.OwnedFootballerData.UpdateData(newOwnedFootballerData);
        GameResult.oldOwnedFootballerData = oldOwnedFootballerData;
        GameResult.newOwnedFootballerData = newOwnedFootballerData;

        EndGameMatch();

        return true;
    }

    //---------------------------------------------------------
    private bool SaveFriendMatchCallBack(Network.Message message)
    {
        // Same failure handling and data swap as the league callback, without league state or
        // history.
        if (!message.IsSuccess)
        {
            isStarting = false;
            messageErrorFlag = true;
            GameStateManager.IsStartGame = false;

            LimitMatchStartButton(message);

            return false;
        }

        var friendMatchMessage = (Network.MessageSaveFriendMatch)message;
        UserData oldUserData = GameStateManager.UserData.Value;
        UserData newUserData = friendMatchMessage.UserData;
        // TutorialV2変更
        oldUserData.tutorial2.CopyFrom(newUserData.tutorial2);

        GameStateManager.UserData.UpdateData(newUserData);

        GameStateManager.UserData.Value.tutorial2 = oldUserData.tutorial2;
        GameResult.oldUserData = oldUserData;
        GameResult.newUserData = newUserData;
        GameStateManager.SetInvitedNum(newUserData.friend_invited_count);
        GameStateManager.SetInboxNum(newUserData.user_box_cnt);

        Dictionary<long, OwnedFootballerData> oldOwnedFootballerData = GameStateManager.OwnedFootballerData.Value;
        Dictionary<long, OwnedFootballerData> newOwnedFootballerData = friendMatchMessage.OwnedFootballers;
        GameStateManager.OwnedFootballerData.UpdateData(newOwnedFootballerData);
        GameResult.oldOwnedFootballerData = oldOwnedFootballerData;
        GameResult.newOwnedFootballerData = newOwnedFootballerData;

        EndGameMatch();

        return true;
    }

    //---------------------------------------------------------
    private IEnumerator PlayTheGame2()
    {
        // Closing step after the post-save chain or the tutorial shortcut. It marks the game
        // finished and starts the cut scene for the first second-half chance's finish pattern
        // without waiting for it. The motion scene plays first only during the short tutorial.
        yield return StartCoroutine(teamManager.ResetAnimationState());
        yield return StartCoroutine(teamManager.ReadyForCutScene());

        // 今回追加
        CutScene.isGoalScene = false;

        GameResult.isGameFinished = true;
        Sound.PlayBgm(BGM_INGAME);
        GameStateManager.IsStartGame = false;
        //カットシーン(ゴールシーン)
        if (ShortTutorialManager.IsExec())
        {
            yield return StartCoroutine(LoadMotionScene.PlayTheScene());
        }
        StartCoroutine(CutScene.PlayTheScene(GameResult.SecondHalfResults[0].FinishPatternID));
    }

    //---------------------------------------------------------
    private bool SaveTrainingMatchCallBack(Network.Message message)
    {
        // Training save: stores the returned training state under its id and swaps user and
        // footballer data like the other callbacks. It also unlocks each training id the server
        // lists as next, and records the training's formation on a win.
        if (!message.IsSuccess)
        {
            isStarting = false;
            messageErrorFlag = true;
            GameStateManager.IsStartGame = false;

            LimitMatchStartButton(message);

            return false;
        }

        var trainingMatchMessage = (Network.MessageSaveTrainingMatch)message;

        // TrainingState
        var state = trainingMatchMessage.State;
        // Training state is keyed by the tactical_training_id in the server reply.
        GameStateManager.TrainingTeamState.Value[state.tactical_training_id] = state;

        // Result
        UserData oldUserData = GameStateManager.UserData.Value;
        UserData newUserData = trainingMatchMessage.UserData;
        // TutorialV2変更
        oldUserData.tutorial2.CopyFrom(newUserData.tutorial2);
        GameResult.oldUserData = oldUserData;
        GameResult.newUserData = newUserData;
        GameStateManager.UserData.UpdateData(newUserData);
        // userDataの、Tutorialの部分は、oldを使用しましょう
        GameStateManager.UserData.Value.tutorial2 = oldUserData.tutorial2;
        GameStateManager.SetInvitedNum(newUserData.friend_invited_count);
        GameStateManager.SetInboxNum(newUserData.user_box_cnt);

        Dictionary<long, OwnedFootballerData> oldOwnedFootballerData = GameStateManager.OwnedFootballerData.Value;
        Dictionary<long, OwnedFootballerData> newOwnedFootballerData = trainingMatchMessage.OwnedFootballers;
        GameStateManager.OwnedFootballerData.UpdateData(newOwnedFootballerData);
        GameResult.oldOwnedFootballerData = oldOwnedFootballerData;
        GameResult.newOwnedFootballerData = newOwnedFootballerData;

        // Next Thema
        List<int> nextTraining = trainingMatchMessage.NextTraining;
        foreach (int trainingId in nextTraining)
        {
            // Each listed training id is looked up in TrainingTeamState and only its status
            // changes, to Unlock.
            GameStateManager.TrainingTeamState.Value[trainingId].status = TrainingTeamState.Status.Unlock;
        }

        // 新フォーメーションの開放
        if (GameResult.result == GameResult.Result.WIN)
        {
            TacticalTrainingData trainingMaster = DataBase.ManagerBase	<
	TacticalTrainingDataManager, TacticalTrainingData >.Get (state.tactical_training_id);
            int newFormationId = trainingMaster.formation_id;
            if (GameStateManager.FomationData.Value.IndexOf(newFormationId) < 0)
                GameStateManager.FomationData.Value.Add(newFormationId);
            GameResult.newFormationId = newFormationId;
            GameResult.getNewFormation = true;
        }

        EndGameMatch();

        return true;
    }

    /// <summary>
    /// A "not open" failure is treated as a finished match. GameResult.isCupNotOpen is set, the
    /// data refresh is skipped and EndGameMatch still runs. Any other failure clears the guards,
    /// sets messageErrorFlag and returns false.
    /// </summary>
    private bool SaveCupMatchCallBack(Network.Message message)
    {
        if (!message.IsSuccess)
        {
            if (matchType == MatchType.RepresentationGame)
            {
                Network.MessageSaveCupMatch cupMessage = (Network.MessageSaveCupMatch)message;
                if (cupMessage.IsNotOpen)
                    GameResult.isCupNotOpen = true;
            }
            if (!GameResult.isCupNotOpen)
            {
                isStarting = false;
                messageErrorFlag = true;
                GameStateManager.IsStartGame = false;

                LimitMatchStartButton(message);

                return false;
            }
        }

        if (!GameResult.isCupNotOpen)
        {
            var cupMatchMessage = (Network.MessageSaveCupMatch)message;
            UserData oldUserData = GameStateManager.UserData.Value;
            UserData newUserData = cupMatchMessage.UserData;
            // TutorialV2変更
            oldUserData.tutorial2.CopyFrom(newUserData.tutorial2);
            GameStateManager.UserData.UpdateData(newUserData);

            GameResult.oldUserData = oldUserData;
            GameResult.newUserData = newUserData;
            GameStateManager.UserData.Value.tutorial2 = oldUserData.tutorial2;
            GameStateManager.SetInvitedNum(newUserData.friend_invited_count);
            GameStateManager.SetInboxNum(newUserData.user_box_cnt);

            Dictionary<long, OwnedFootballerData> oldOwnedFootballerData = GameStateManager.OwnedFootballerData.Value;
            Dictionary<long, OwnedFootballerData> newOwnedFootballerData = cupMatchMessage.OwnedFootballers;
            GameStateManager.OwnedFootballerData.UpdateData(newOwnedFootballerData);
            GameResult.oldOwnedFootballerData = oldOwnedFootballerData;
            GameResult.newOwnedFootballerData = newOwnedFootballerData;
        }

        EndGameMatch();

        return true;
    }

    /// <summary>
    /// Same flow as the cup callback, for the night cup. Here the new user data replaces the stored
    /// one whole, tutorial2 included.
    /// </summary>
    private bool SaveNightCupMatchCallBack(Network.Message message)
    {
        if (!message.IsSuccess)
        {
            if (matchType == MatchType.NightRepresentationGame)
            {
                Network.MessageSaveNightCupMatch cupMessage = (Network.MessageSaveNightCupMatch)message;
                if (cupMessage.IsNotOpen)
                    GameResult.isCupNotOpen = true;
            }

            if (!GameResult.isCupNotOpen)
            {
                isStarting = false;
                GameStateManager.IsStartGame = false;
                messageErrorFlag = true;

                LimitMatchStartButton(message);

                return false;
            }
        }

        if (!GameResult.isCupNotOpen)
        {
            var cupMatchMessage = (Network.MessageSaveNightCupMatch)message;
            UserData oldUserData = GameStateManager.UserData.Value;
            UserData newUserData = cupMatchMessage.UserData;
            GameStateManager.UserData.UpdateData(newUserData);

            GameResult.oldUserData = oldUserData;
            GameResult.newUserData = newUserData;

            GameStateManager.SetInvitedNum(newUserData.friend_invited_count);
            GameStateManager.SetInboxNum(newUserData.user_box_cnt);

            Dictionary<long, OwnedFootballerData> oldOwnedFootballerData = GameStateManager.OwnedFootballerData.Value;
            Dictionary<long, OwnedFootballerData> newOwnedFootballerData = cupMatchMessage.OwnedFootballers;
            GameStateManager.OwnedFootballerData.UpdateData(newOwnedFootballerData);
            GameResult.oldOwnedFootballerData = oldOwnedFootballerData;
            GameResult.newOwnedFootballerData = newOwnedFootballerData;
        }
        EndGameMatch();

        return true;
    }
    //---------------------------------------------------------
    private bool SaveLegendMatchCallBack(Network.Message message)
    {
        // The failure branch is entered only when matchType is LegendMission. A legend "not open"
        // failure then follows the cup callbacks' path: no data refresh, and EndGameMatch still
        // runs.
        if (!message.IsSuccess && matchType == MatchType.LegendMission)
        {
            Network.MessageSaveLegendMatch cupMessage = (Network.MessageSaveLegendMatch)message;
            if (cupMessage.IsNotOpen)
                GameResult.isCupNotOpen = true;

            if (!GameResult.isCupNotOpen)
            {
                isStarting = false;
                messageErrorFlag = true;
                GameStateManager.IsStartGame = false;

                LimitMatchStartButton(message);

                return false;
            }
        }

        if (!GameResult.isCupNotOpen)
        {
            var cupMatchMessage = (Network.MessageSaveLegendMatch)message;
            UserData oldUserData = GameStateManager.UserData.Value;
            UserData newUserData = cupMatchMessage.UserData;
            GameStateManager.UserData.UpdateData(newUserData);

            GameResult.oldUserData = oldUserData;
            GameResult.newUserData = newUserData;

            GameStateManager.SetInvitedNum(newUserData.friend_invited_count);
            GameStateManager.SetInboxNum(newUserData.user_box_cnt);

            Dictionary<long, OwnedFootballerData> oldOwnedFootballerData = GameStateManager.OwnedFootballerData.Value;
            Dictionary<long, OwnedFootballerData> newOwnedFootballerData = cupMatchMessage.OwnedFootballers;
            GameStateManager.OwnedFootballerData.UpdateData(newOwnedFootballerData);
            GameResult.oldOwnedFootballerData = oldOwnedFootballerData;
            GameResult.newOwnedFootballerData = newOwnedFootballerData;

        }

        EndGameMatch();

        return true;
    }
    //---------------------------------------------------------
    private bool SaveRealtimeMatchCallBack(Network.Message message)
    {
        MessageSaveRealtimeMatch realtimeMatchMessage = (MessageSaveRealtimeMatch)message;

        // The cheating flag is reset on every reply and is set again only for the cheating error
        // code.
        GameStateManager.RealtimeMatchIsCheatUser = false;
        if (!message.IsSuccess)
        {
            // Cup-not-open and cheating errors both count as a closed cup, so the match ends
            // through EndGameMatch without a data refresh.
            if (realtimeMatchMessage.ResultCode == MessageSaveRealtimeMatch.Result.ErrorCupNotOpen)
            {
                GameResult.isCupNotOpen = true;
            }
            else if(realtimeMatchMessage.ResultCode == MessageSaveRealtimeMatch.Result.ErrorIsCheatingUserOfRealtimeMatch)
            {
                GameResult.isCupNotOpen = true;
                GameStateManager.RealtimeMatchIsCheatUser = true;
            }
            else if (realtimeMatchMessage.ResultCode == MessageSaveRealtimeMatch.Result.ErrorTournamentNotFound)
            {
                GameResult.isCupNotOpen = true;
                // A missing tournament shows a warning that returns to the previous screen. The
                // room id and guards are cleared, and the callback stops without calling
                // EndGameMatch.
                DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_TOURNAMENT_BROKEN_MESSAGE"),
                                                       SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
                                                       (_dialog, _result) =>
                                                       {
                                                           ReturnButton.GotoReturn();
                                                       });
                GameStateManager.SetRealtimeMatchRoomSessionId(null);
                isStarting = false;
                messageErrorFlag = true;
                GameStateManager.IsStartGame = false;
                return true;
            }
            else if(message.ErrorType != Network.ErrorType.Connect)
            {
                // For other errors that are not connection errors, the room session id is dropped.
                // A connection error keeps it, so a retried save still names the same room.
                GameStateManager.SetRealtimeMatchRoomSessionId(null);
            }

            // Errors not treated as a closed cup clear the guards, set messageErrorFlag and return
            // false, so the save can be retried.
            if (!GameResult.isCupNotOpen)
            {
                isStarting = false;
                messageErrorFlag = true;
                GameStateManager.IsStartGame = false;

                LimitMatchStartButton(message);

                return false;
            }
        }

        if (!GameResult.isCupNotOpen)
        {
            UserData oldUserData = GameStateManager.UserData.Value;
            // Realtime replies carry the user and footballer data inside Response.
            UserData newUserData = realtimeMatchMessage.Response.user;
            // TutorialV2変更
            oldUserData.tutorial2.CopyFrom(newUserData.tutorial2);
            GameStateManager.UserData.UpdateData(newUserData);

            GameResult.oldUserData = oldUserData;
            GameResult.newUserData = newUserData;
            GameStateManager.UserData.Value.tutorial2 = oldUserData.tutorial2;
            GameStateManager.SetInvitedNum(newUserData.friend_invited_count);
            GameStateManager.SetInboxNum(newUserData.user_box_cnt);

            Dictionary<long, OwnedFootballerData> oldOwnedFootballerData = GameStateManager.OwnedFootballerData.Value;
            Dictionary<long, OwnedFootballerData> newOwnedFootballerData = realtimeMatchMessage.Response.OwnedFootballers();
            GameStateManager.OwnedFootballerData.UpdateData(newOwnedFootballerData);
            GameResult.oldOwnedFootballerData = oldOwnedFootballerData;
            GameResult.newOwnedFootballerData = newOwnedFootballerData;
        }

        EndGameMatch();

        return true;
    }
    //---------------------------------------------------------
    /*---------------------------------------------
	このメソッドではチャンスの数を設定します(５つまで)
	チャンス一つに付きチームが攻撃する組み合わせを決めます
	  ---------------------------------------------
	 */
    private IEnumerator DivideChances()
    {
        // Works in three steps. Team power sets the possession level and the chance caps. Eight
        // role-group duels fill dominanceInEachPhase, and the first six can each add a player
        // chance. The clamped count then decides how many of the five slots the player attacks in.
        int controlTotal = 0;
        int defenseTotal = 0;


        // Rebuilt each half, so dominance from the first half does not carry into the second.
        dominanceInEachPhase = new int[(int)AttackVsDefensePhase.MAX + 1];
        //一時的なローカル変数
        int playerTeamChanceTimes = 1;

        // The team totals are fields, so they are zeroed here to keep values from piling up across
        // halves.
        playerTeamPower = 0;
        opposingTeamPower = 0;
        playerTeamDefense = 0;
        opposingTeamDefense = 0;
        playerTeamControl = 0;
        opposingTeamControl = 0;

        float possessionRate = 0.0f;
        int maxChancesInThisHalf = 0;

        //Calculate the chances in each phase
        //enemy(defensivePower/controlPower)
        for (int i = 0; i < 10; i++)
        {
            // Reads field player slots 0 to 9 on each team and the separate goalKeeper object.
            FieldPlayer fieldPlayer = opposingTeam.fieldPlayers[i].GetComponent<FieldPlayer>();
            opposingTeamDefense += FinishPattern.GetParameter(fieldPlayer, (int)FinishPattern.Param.DEFENSE);
            opposingTeamControl += FinishPattern.GetParameter(fieldPlayer, (int)FinishPattern.Param.CONTROL);
        }

        GoalKeeper keeper = opposingTeam.goalKeeper.GetComponent<GoalKeeper>();
        opposingTeamDefense += FinishPattern.GKParam(keeper, keeper.Defense) * 2;//GK defense counts twice
        //player(defensivePower/controlPower)
        for (int i = 0; i < 10; i++)
        {
            FieldPlayer fieldPlayer = playerTeam.fieldPlayers[i].GetComponent<FieldPlayer>();
            playerTeamDefense += FinishPattern.GetParameter(fieldPlayer, (int)FinishPattern.Param.DEFENSE);
            playerTeamControl += FinishPattern.GetParameter(fieldPlayer, (int)FinishPattern.Param.CONTROL);
        }

        keeper = playerTeam.goalKeeper.GetComponent<GoalKeeper>();
        playerTeamDefense += FinishPattern.GKParam(keeper, keeper.Defense) * 2;

        playerTeamPower = playerTeamControl + playerTeamDefense;
        opposingTeamPower = opposingTeamControl + opposingTeamDefense;

        // Player share of the combined power. For example, 600 against 400 gives 0.6. If both
        // powers are 0, the division gives NaN, every threshold comparison below is false, and
        // level 1 applies.
        possessionRate = (float)playerTeamPower / (float)(playerTeamPower + opposingTeamPower);

        // The full-game cap is written in the first half, and in every half during the short
        // tutorial. Otherwise the second half keeps the first half's cap.
        bool isSetMaxChances = false;
        if (!is2ndHalf)
        {
            isSetMaxChances = true;
        }
        if (ShortTutorialManager.IsExec())
        {
            isSetMaxChances = true;
        }
        // Levels are tested from the POSSESSION_LEVEL_7 threshold downward, and the first one
        // exceeded sets the half cap. Levels 7, 6 and 5 also raise the player's starting chance
        // count from 1 to 2.
        if (possessionRate > DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POSSESSION_LEVEL_7").floatValue)     //most powerful team
        {
            maxChancesInThisHalf = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_7_MAX_CHANCES_HALF").intValue;
            if (isSetMaxChances)
            {
                maxChancesInThisGame = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_7_MAX_CHANCES_FULL").intValue;
            }
            playerTeamChanceTimes++;
        }
        else if (possessionRate > DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POSSESSION_LEVEL_6").floatValue)     //2nd most powerful team
        {
            maxChancesInThisHalf = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_6_MAX_CHANCES_HALF").intValue;
            if (isSetMaxChances)
            {
                maxChancesInThisGame = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_6_MAX_CHANCES_FULL").intValue;
            }
            playerTeamChanceTimes++;
        }
        else if (possessionRate > DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POSSESSION_LEVEL_5").floatValue)     //3rd most powerful team
        {
            maxChancesInThisHalf = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_5_MAX_CHANCES_HALF").intValue;
            if (isSetMaxChances)
            {
                maxChancesInThisGame = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_5_MAX_CHANCES_FULL").intValue;
            }
            playerTeamChanceTimes++;
        }
        else if (possessionRate > DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POSSESSION_LEVEL_4").floatValue)     //equal/stronger than the enemy
        {
            maxChancesInThisHalf = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_4_MAX_CHANCES_HALF").intValue;
            if (isSetMaxChances)
            {
                maxChancesInThisGame = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_4_MAX_CHANCES_FULL").intValue;
            }
        }
        else if (possessionRate > DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POSSESSION_LEVEL_3").floatValue)     //a little weaker than the enemy
        {
            maxChancesInThisHalf = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_3_MAX_CHANCES_HALF").intValue;
            if (isSetMaxChances)
            {
                maxChancesInThisGame = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_3_MAX_CHANCES_FULL").intValue;
            }
        }
        else if (possessionRate > DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POSSESSION_LEVEL_2").floatValue)
        {
            maxChancesInThisHalf = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_2_MAX_CHANCES_HALF").intValue;
            if (isSetMaxChances)
            {
                maxChancesInThisGame = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_2_MAX_CHANCES_FULL").intValue;
            }
        }
        else
        {
            maxChancesInThisHalf = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_1_MAX_CHANCES_HALF").intValue;
            if (isSetMaxChances)
            {
                maxChancesInThisGame = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEVEL_1_MAX_CHANCES_FULL").intValue;
            }
        }

        // Phase 1 : given choice to playerTeam
        foreach (int i in playerTeam.roleIndex[(int)Team.RoleGroupIndex.LastLine])
        {
            GameObject player = playerTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            controlTotal += FinishPattern.GetParameter(playerParam, (int)FinishPattern.Param.CONTROL);
        }

        foreach (int i in opposingTeam.roleIndex[(int)Team.RoleGroupIndex.Front])
        {
            GameObject player = opposingTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            defenseTotal += FinishPattern.GetParameter(playerParam, (int)FinishPattern.Param.DEFENSE);
        }

        //degree of influence
        controlTotal = (int)(controlTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("BUILD_UP_LASTLINE_FACTOR").floatValue);
        defenseTotal = (int)(defenseTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("BUILD_UP_FW_FACTOR").floatValue);

        // Build-up duel: the player's LastLine control against the opponent's Front defense, each
        // scaled by a factor and truncated to int. For example, 120 × 0.5 = 60 against 80 × 0.6 =
        // 48 with a threshold of 10 gives Player (60 > 58), which adds a chance while below the
        // half cap. The Opponent case needs the defense ahead by more than FORE_CHECK_THRESHOLD,
        // and anything between is Even.
        if (controlTotal > defenseTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("BUILD_UP_THRESHOLD").intValue)
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.BuildUp] = (int)Dominance.Player;
            if (playerTeamChanceTimes < maxChancesInThisHalf)
            {
                playerTeamChanceTimes++;
            }
        }
        else if (controlTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FORE_CHECK_THRESHOLD").intValue < defenseTotal)
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.BuildUp] = (int)Dominance.Opponent;
        }
        else
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.BuildUp] = (int)Dominance.Even;
        }

        // Totals are reset between duels because each phase sums different role groups.
        controlTotal = 0;
        defenseTotal = 0;

        // Phase 2 : given the advantage to Enemy
        foreach (int i in playerTeam.roleIndex[(int)Team.RoleGroupIndex.Front])
        {
            GameObject player = playerTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            defenseTotal += FinishPattern.GetParameter(playerParam, (int)FinishPattern.Param.DEFENSE);
        }

        foreach (int i in opposingTeam.roleIndex[(int)Team.RoleGroupIndex.LastLine])
        {
            GameObject player = opposingTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            controlTotal += FinishPattern.GetParameter(playerParam, (int)FinishPattern.Param.CONTROL);
        }

        //degree of influence
        defenseTotal = (int)(defenseTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FORE_CHECK_FW_FACTOR").floatValue);
        controlTotal = (int)(controlTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FORE_CHECK_LASTLINE_FACTOR").floatValue);

        // Fore-check duel from the player's pressing side: the player's Front defense against the
        // opponent's LastLine control. Player dominance needs a lead above FORE_CHECK_THRESHOLD
        // and adds a chance below the cap.
        if (defenseTotal > controlTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FORE_CHECK_THRESHOLD").intValue)
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.ForwardCheck] = (int)Dominance.Player;
            if (playerTeamChanceTimes < maxChancesInThisHalf)
            {
                playerTeamChanceTimes++;
            }
        }
        else if (controlTotal > defenseTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("BUILD_UP_THRESHOLD").intValue)
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.ForwardCheck] = (int)Dominance.Opponent;
        }
        else
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.ForwardCheck] = (int)Dominance.Even;
        }


        controlTotal = 0;
        defenseTotal = 0;

        // Phase 3 : given the advantage to playerTeam
        foreach (int i in playerTeam.roleIndex[(int)Team.RoleGroupIndex.CenterAttack])
        {
            GameObject player = playerTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            controlTotal += FinishPattern.GetParameter(playerParam, (int)FinishPattern.Param.CONTROL);
        }

        foreach (int i in opposingTeam.roleIndex[(int)Team.RoleGroupIndex.CenterPress])
        {
            GameObject player = opposingTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            defenseTotal += FinishPattern.GetParameter(playerParam, (int)FinishPattern.Param.DEFENSE);
        }

        controlTotal = (int)(controlTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MID_CONTROL_CONTROL_FACTOR").floatValue);
        defenseTotal = (int)(defenseTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MID_CONTROL_PRESS_FACTOR").floatValue);

        // Middle control duel: the player's CenterAttack control against the opponent's
        // CenterPress defense, each scaled by its own factor.
        if (controlTotal > defenseTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MID_CONTROL_THRESHOLD").intValue)
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.MiddleControl] = (int)Dominance.Player;
            if (playerTeamChanceTimes < maxChancesInThisHalf)
            {
                playerTeamChanceTimes++;
            }
        }
        else if (defenseTotal > controlTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MID_PRESSURE_THRESHOLD").intValue)
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.MiddleControl] = (int)Dominance.Opponent;
        }
        else
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.MiddleControl] = (int)Dominance.Even;
        }

        controlTotal = 0;
        defenseTotal = 0;

        // Phase 4 : given the advantage to playerTeam
        foreach (int i in playerTeam.roleIndex[(int)Team.RoleGroupIndex.CenterPress])
        {
            GameObject player = playerTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            defenseTotal += FinishPattern.GetParameter(playerParam, (int)FinishPattern.Param.DEFENSE);
        }

        foreach (int i in opposingTeam.roleIndex[(int)Team.RoleGroupIndex.CenterAttack])
        {
            GameObject player = opposingTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            controlTotal += FinishPattern.GetParameter(playerParam, (int)FinishPattern.Param.CONTROL);
        }

        defenseTotal = (int)(defenseTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MID_PRESSURE_PRESS_FACTOR").floatValue);
        controlTotal = (int)(controlTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MID_PRESSURE_CONTROL_FACTOR").floatValue);

        // Middle pressure duel: the player's CenterPress defense against the opponent's
        // CenterAttack control. Player dominance adds a chance below the cap.
        if (defenseTotal > controlTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MID_PRESSURE_THRESHOLD").intValue)
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.MiddlePressure] = (int)Dominance.Player;
            if (playerTeamChanceTimes < maxChancesInThisHalf)
            {
                playerTeamChanceTimes++;
            }
        }
        else if (controlTotal > defenseTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MID_CONTROL_THRESHOLD").intValue)
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.MiddlePressure] = (int)Dominance.Opponent;
        }
        else
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.MiddlePressure] = (int)Dominance.Even;
        }

        controlTotal = 0;
        defenseTotal = 0;

        // Phase 5 : given to playerTeam
        foreach (int i in playerTeam.roleIndex[(int)Team.RoleGroupIndex.Left])
        {
            GameObject player = playerTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            // Flank duels sum each player's CONTROL and DEFENSE together. This one pairs the
            // player's Left group with the opponent's Right group.
            controlTotal += FinishPattern.GetParameter(playerParam, (int)FinishPattern.Param.CONTROL) + FinishPattern.GetParameter(playerParam, (int)FinishPattern.Param.DEFENSE);
        }

        foreach (int i in opposingTeam.roleIndex[(int)Team.RoleGroupIndex.Right])
        {
            GameObject player = opposingTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            defenseTotal += FinishPattern.GetParameter(playerParam, (int)FinishPattern.Param.CONTROL) + FinishPattern.GetParameter(playerParam, (int)FinishPattern.Param.DEFENSE);
        }

        controlTotal = (int)(controlTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEFT_CONTROL_CONTROL_FACTOR").floatValue);
        defenseTotal = (int)(defenseTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEFT_CONTROL_DEFENSE_FACTOR").floatValue);

        // The left flank goes to the player above LEFT_CONTROL_THRESHOLD, adding a chance below
        // the cap. It goes to the opponent above RIGHT_CONTROL_THRESHOLD.
        if (controlTotal > defenseTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEFT_CONTROL_THRESHOLD").intValue)
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.LeftSideControl] = (int)Dominance.Player;
            if (playerTeamChanceTimes < maxChancesInThisHalf)
            {
                playerTeamChanceTimes++;
            }
        }
        else if (defenseTotal > controlTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("RIGHT_CONTROL_THRESHOLD").intValue)
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.LeftSideControl] = (int)Dominance.Opponent;
        }
        else
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.LeftSideControl] = (int)Dominance.Even;
        }

        controlTotal = 0;
        defenseTotal = 0;

        // Phase 6 : given to playerTeam
        foreach (int i in playerTeam.roleIndex[(int)Team.RoleGroupIndex.Right])
        {
            GameObject player = playerTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            controlTotal += FinishPattern.GetParameter(playerParam, (int)FinishPattern.Param.CONTROL) + FinishPattern.GetParameter(playerParam, (int)FinishPattern.Param.DEFENSE);
        }

        foreach (int i in opposingTeam.roleIndex[(int)Team.RoleGroupIndex.Left])
        {
            GameObject player = opposingTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            defenseTotal += FinishPattern.GetParameter(playerParam, (int)FinishPattern.Param.CONTROL) + FinishPattern.GetParameter(playerParam, (int)FinishPattern.Param.DEFENSE);
        }

        controlTotal = (int)(controlTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("RIGHT_CONTROL_CONTROL_FACTOR").floatValue);
        defenseTotal = (int)(defenseTotal * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("RIGHT_CONTROL_DEFENSE_FACTOR").floatValue);

        // Mirror of the left flank: the player's Right group against the opponent's Left group.
        if (controlTotal > defenseTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("RIGHT_CONTROL_THRESHOLD").intValue)
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.RightSideControl] = (int)Dominance.Player;
            if (playerTeamChanceTimes < maxChancesInThisHalf)
            {
                playerTeamChanceTimes++;
            }
        }
        else if (defenseTotal > controlTotal + DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("LEFT_CONTROL_THRESHOLD").intValue)
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.RightSideControl] = (int)Dominance.Opponent;
        }
        else
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.RightSideControl] = (int)Dominance.Even;
        }

        controlTotal = 0;
        defenseTotal = 0;

        // Phase 7 : given to playerTeam
        foreach (int i in playerTeam.roleIndex[(int)Team.RoleGroupIndex.LeftWing])
        {
            GameObject player = playerTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            // The speed duels use raw SPEED sums with no factor or margin and never add a chance.
            // A tie counts as Opponent.
            controlTotal += FinishPattern.GetParameter(playerParam, (int)FinishPattern.Param.SPEED);
        }
        foreach (int i in opposingTeam.roleIndex[(int)Team.RoleGroupIndex.RightWing])
        {
            GameObject player = opposingTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            defenseTotal += FinishPattern.GetParameter(playerParam, (int)FinishPattern.Param.SPEED);
        }

        if (controlTotal > defenseTotal)
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.LeftSideSpeed] = (int)Dominance.Player;
        }
        else
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.LeftSideSpeed] = (int)Dominance.Opponent;
        }

        controlTotal = 0;
        defenseTotal = 0;

        // Phase 8 : given to playerTeam
        foreach (int i in playerTeam.roleIndex[(int)Team.RoleGroupIndex.RightWing])
        {
            GameObject player = playerTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            controlTotal += FinishPattern.GetParameter(playerParam, (int)FinishPattern.Param.SPEED);
        }
        foreach (int i in opposingTeam.roleIndex[(int)Team.RoleGroupIndex.LeftWing])
        {
            GameObject player = opposingTeam.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            defenseTotal += FinishPattern.GetParameter(playerParam, (int)FinishPattern.Param.SPEED);
        }

        if (controlTotal > defenseTotal)
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.RightSideSpeed] = (int)Dominance.Player;
        }
        else
        {
            dominanceInEachPhase[(int)AttackVsDefensePhase.RightSideSpeed] = (int)Dominance.Opponent;
        }

        if (playerTeamChanceTimes == 0)     //playerTeam can't produce any chances during this game.
        {
            playerTeamChanceTimes = 1;
        }
        // First half: the count is capped at the half maximum. If it falls short of that cap by
        // more than MAX_DIFF_IN_CHANCE_TIMES_HALF, CHANCE_TIMES_OFFSET is added. For example, with
        // cap 4, count 1, max diff 2 and offset 1, 4 - 1 = 3 > 2, so the count becomes 2.
        if (!is2ndHalf)
        {
            if (playerTeamChanceTimes > maxChancesInThisHalf)
            {
                playerTeamChanceTimes = maxChancesInThisHalf;
            }
            else if (maxChancesInThisHalf - playerTeamChanceTimes > DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MAX_DIFF_IN_CHANCE_TIMES_HALF").intValue)
            {
                playerTeamChanceTimes += DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CHANCE_TIMES_OFFSET").intValue;
            }
            firstHalfChanceTimes = playerTeamChanceTimes;
        }
        else
        {
            // Second half: both halves together are held to the full-game cap. For example, cap 6
            // with 4 first-half chances cuts a second-half count of 3 to 2. A large shortfall
            // against the cap adds the offset instead.
            if (firstHalfChanceTimes + playerTeamChanceTimes > maxChancesInThisGame)
            {
                playerTeamChanceTimes = maxChancesInThisGame - firstHalfChanceTimes;
            }
            else if (maxChancesInThisGame - (firstHalfChanceTimes + playerTeamChanceTimes) > DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MAX_DIFF_IN_CHANCES_TIMES_FULL").intValue)
            {
                playerTeamChanceTimes += DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CHANCE_TIMES_OFFSET").intValue;
            }
        }
        // Fills the slots in order. A slot goes to the player on a coin flip below 0.5, or when
        // the opponent's quota is used up, provided player chances remain; otherwise it goes to
        // the opponent. For example, with pct 3, oct 2 and flips 0.7, 0.2, 0.9, the first three
        // slots go opponent, player, opponent. oct is then 0, so the last two slots go to the
        // player.
        int i2 = 0;
        int pct = playerTeamChanceTimes;
        int oct = ChanceTimes - pct;
        while (i2 < ChanceTimes)
        {
            float r = Random.value;
            if (r < 0.5f || oct == 0)
            {
                if (pct != 0)
                {
                    // The attacking team shoots at the other side's keeper.
                    Chances[i2].team = playerTeam;
                    Chances[i2].TheGoalKeeper = opposingTeam.goalKeeper;
                    pct--;
                    i2++;
                    continue;
                }
            }
            Chances[i2].team = opposingTeam;
            Chances[i2].TheGoalKeeper = playerTeam.goalKeeper;
            oct--;
            i2++;
        }
        yield return null;
    }

    /// <summary>
    /// Adds a constant per CenterSideAttack player according to their highest Dribbling skill
    /// level, 1 to 4; other levels add nothing. The sum is then capped at
    /// DRIBBLE_PRIORITY_THRESHOLD. For example, levels 2 and 3 worth 5 and 8 with a cap of 10
    /// return 10.
    /// </summary>
    private int ApplyDribblerBonus(Team team)
    {
        int bonus = 0;
        foreach (int i in team.roleIndex[(int)Team.RoleGroupIndex.CenterSideAttack])
        {
            GameObject player = team.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            int level = 0;
            FinishPatternUtil.SKillSet tmp;
            if (FinishPatternUtil.GetHigherSkillLevels(out tmp, playerParam, Player.SkillID.Dribbling))
            {
                level = tmp.Value;
            }
            if (level > 0)
            {
                switch (level)
                {
                    case 1:
                        bonus += DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLE_PRIORITY_BONUS_1").intValue;
                        break;

                    case 2:
                        bonus += DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLE_PRIORITY_BONUS_2").intValue;
                        break;

                    case 3:
                        bonus += DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLE_PRIORITY_BONUS_3").intValue;
                        break;

                    case 4:
                        bonus += DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLE_PRIORITY_BONUS_4").intValue;
                        break;
                }
            }
        }
        if (bonus > DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLE_PRIORITY_THRESHOLD").intValue)
        {
            bonus = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLE_PRIORITY_THRESHOLD").intValue;
        }
        return bonus;
    }

    /// <summary>
    /// Same scheme for PostPlay skill on the CenterForward group, capped at
    /// POST_PLAY_PRIORITY_THRESHOLD. CalculateTheResult calls it three times and adds the result to
    /// three post-play patterns.
    /// </summary>
    private int ApplyPostPlayBonus(Team team)
    {
        int bonus = 0;
        foreach (int i in team.roleIndex[(int)Team.RoleGroupIndex.CenterForward])
        {
            GameObject player = team.fieldPlayers[i];
            FieldPlayer playerParam = player.GetComponent<FieldPlayer>();
            int level = 0;
            FinishPatternUtil.SKillSet tmp;
            if (FinishPatternUtil.GetHigherSkillLevels(out tmp, playerParam, Player.SkillID.PostPlay))
            {
                level = tmp.Value;
            }
            if (level > 0)
            {
                switch (level)
                {
                    case 1:
                        bonus += DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POST_PLAY_PRIORITY_BONUS_1").intValue;
                        break;

                    case 2:
                        bonus += DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POST_PLAY_PRIORITY_BONUS_2").intValue;
                        break;

                    case 3:
                        bonus += DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POST_PLAY_PRIORITY_BONUS_3").intValue;
                        break;

                    case 4:
                        bonus += DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POST_PLAY_PRIORITY_BONUS_4").intValue;
                        break;
                }
            }
        }
        if (bonus > DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POST_PLAY_PRIORITY_THRESHOLD").intValue)
        {
            bonus = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("POST_PLAY_PRIORITY_THRESHOLD").intValue;
        }
        return bonus;
    }

    /// <summary>
    /// Returns ADDITIONAL_PRIORITY_BY_DOMINANCE when the phase favours the attacking side: Player
    /// dominance for playerTeam, Opponent dominance for the other team. Even, or a phase won by the
    /// defending side, gives 0.
    /// </summary>
    private int ApplyBonusByDominance(int phase_id, Team team)
    {
        int dominanceBonus = 0;
        if (team == playerTeam)
        {
            if (dominanceInEachPhase[(int)phase_id] == (int)Dominance.Player)
            {
                dominanceBonus = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("ADDITIONAL_PRIORITY_BY_DOMINANCE").intValue;
            }
        }
        else
        {
            if (dominanceInEachPhase[(int)phase_id] == (int)Dominance.Opponent)
            {
                dominanceBonus = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("ADDITIONAL_PRIORITY_BY_DOMINANCE").intValue;
            }
        }
        return dominanceBonus;
    }

    //---------------------------------------------------------
    //試合のチャンスは選手の能力を参照し表示するファイナルパターンを決める。
    //それぞれのチャンスは二つに場合分けされる
    //---------------------------------------------------------
    private IEnumerator CalculateTheResult(int index)
    {

        //選択されたタクティクスの合計からランダムにパターンが決定
        int total = 0;
        // Chooses one finish pattern for a chance by weighted random, then runs that pattern. The
        // weights come from the attacking team's formation row, plus skill bonuses and
        // phase-dominance bonuses.
        int priority = 0;
        int finishPatternID = 0;
        int i = 0;
        // The attacking team was fixed by DivideChances. Its formation and skills drive the choice
        // below.
        Team team = Chances[index].team;

        //各チャンスの時間を代入
        Chances[index].whenItHappend = Random.Range(9 * index, 9 * (index + 1));//e.g) 1st chance:0-9, 2nd chance:9-18, 3th chance:18-27, 4th chance:27-36, 5th chance:36-45
        // Random.Range with ints excludes the upper bound, so chance 0 gets a minute from 0 to 8
        // and chance 4 one from 36 to 44. The second half shifts these by 45, for example 81 to
        // 89.
        if (is2ndHalf)
            Chances[index].whenItHappend += 45;

        /****************** 後半から追加 ******************/
        if (!is2ndHalf)
        {
            // First half only: both teams save their parameters and tactical points before each
            // chance runs.
            yield return StartCoroutine(playerTeam.SaveParametersAndTacticalPointsInFirstHalf());
            yield return StartCoroutine(opposingTeam.SaveParametersAndTacticalPointsInFirstHalf());
        }
        /********************** ここまで **********************/

        int L = Formation.finishPattarnPriority[team.SelectedFormationID].Length;
        // The formation's priority row is copied, so the bonuses below change only this chance's
        // weights and leave the shared Formation table unchanged.
        int[] theTactics = new int[L];
        while (i < L)
        {
            theTactics[i] = Formation.finishPattarnPriority[team.SelectedFormationID][i];
            i++;
        }
        i = 0;


        // Skill bonuses apply to whichever team attacks; the post-play bonus is computed afresh
        // for each of its three patterns.
        theTactics[(int)FinishPattern.Types.CtoC_Dribble] += ApplyDribblerBonus(team);
        theTactics[(int)FinishPattern.Types.CtoC_PostPlay] += ApplyPostPlayBonus(team);
        theTactics[(int)FinishPattern.Types.CtoL_PostPlay] += ApplyPostPlayBonus(team);
        theTactics[(int)FinishPattern.Types.CtoR_PostPlay] += ApplyPostPlayBonus(team);
        /****************** 後半から追加 ******************/
        if (team == playerTeam)
        {
            // Player attacks read the phases the player contested in its own attacking duels; for
            // example, through balls and tiki-taka read MiddleControl.
            theTactics[(int)FinishPattern.Types.CtoC_Through] += ApplyBonusByDominance((int)AttackVsDefensePhase.MiddleControl, team);
            theTactics[(int)FinishPattern.Types.CtoL_OneTwo] += ApplyBonusByDominance((int)AttackVsDefensePhase.ForwardCheck, team);
            theTactics[(int)FinishPattern.Types.CtoR_OneTwo] += ApplyBonusByDominance((int)AttackVsDefensePhase.ForwardCheck, team);
            theTactics[(int)FinishPattern.Types.LtoL_ShortPass] += ApplyBonusByDominance((int)AttackVsDefensePhase.LeftSideControl, team);
            theTactics[(int)FinishPattern.Types.RtoR_ShortPass] += ApplyBonusByDominance((int)AttackVsDefensePhase.RightSideControl, team);
            theTactics[(int)FinishPattern.Types.L_CornerKick] += ApplyBonusByDominance((int)AttackVsDefensePhase.LeftSideControl, team);
            theTactics[(int)FinishPattern.Types.R_CornerKick] += ApplyBonusByDominance((int)AttackVsDefensePhase.RightSideControl, team);
            theTactics[(int)FinishPattern.Types.LtoC_Cross] += ApplyBonusByDominance((int)AttackVsDefensePhase.LeftSideSpeed, team);
            theTactics[(int)FinishPattern.Types.RtoC_Cross] += ApplyBonusByDominance((int)AttackVsDefensePhase.RightSideSpeed, team);
            theTactics[(int)FinishPattern.Types.CtoL_TwoTopCounter] += ApplyBonusByDominance((int)AttackVsDefensePhase.MiddleControl, team);
            theTactics[(int)FinishPattern.Types.CtoR_TwoTopCounter] += ApplyBonusByDominance((int)AttackVsDefensePhase.MiddleControl, team);
            theTactics[(int)FinishPattern.Types.LtoC_TikiTaka] += ApplyBonusByDominance((int)AttackVsDefensePhase.MiddleControl, team);
            theTactics[(int)FinishPattern.Types.RtoC_TikiTaka] += ApplyBonusByDominance((int)AttackVsDefensePhase.MiddleControl, team);
        }
        else
        {
            // Opponent attacks read the mirrored phase where the opponent's matching group was
            // compared. For example, the opponent's LtoL_ShortPass reads RightSideControl, where
            // the opponent's Left group faced the player's Right group.
            theTactics[(int)FinishPattern.Types.CtoC_Through] += ApplyBonusByDominance((int)AttackVsDefensePhase.MiddlePressure, team);
            theTactics[(int)FinishPattern.Types.CtoL_OneTwo] += ApplyBonusByDominance((int)AttackVsDefensePhase.BuildUp, team);
            theTactics[(int)FinishPattern.Types.CtoR_OneTwo] += ApplyBonusByDominance((int)AttackVsDefensePhase.BuildUp, team);
            theTactics[(int)FinishPattern.Types.LtoL_ShortPass] += ApplyBonusByDominance((int)AttackVsDefensePhase.RightSideControl, team);
            theTactics[(int)FinishPattern.Types.RtoR_ShortPass] += ApplyBonusByDominance((int)AttackVsDefensePhase.LeftSideControl, team);
            theTactics[(int)FinishPattern.Types.L_CornerKick] += ApplyBonusByDominance((int)AttackVsDefensePhase.RightSideControl, team);
            theTactics[(int)FinishPattern.Types.R_CornerKick] += ApplyBonusByDominance((int)AttackVsDefensePhase.LeftSideControl, team);
            theTactics[(int)FinishPattern.Types.LtoC_Cross] += ApplyBonusByDominance((int)AttackVsDefensePhase.RightSideSpeed, team);
            theTactics[(int)FinishPattern.Types.RtoC_Cross] += ApplyBonusByDominance((int)AttackVsDefensePhase.LeftSideSpeed, team);
            theTactics[(int)FinishPattern.Types.CtoL_TwoTopCounter] += ApplyBonusByDominance((int)AttackVsDefensePhase.MiddlePressure, team);
            theTactics[(int)FinishPattern.Types.CtoR_TwoTopCounter] += ApplyBonusByDominance((int)AttackVsDefensePhase.MiddlePressure, team);
            theTactics[(int)FinishPattern.Types.LtoC_TikiTaka] += ApplyBonusByDominance((int)AttackVsDefensePhase.MiddlePressure, team);
            theTactics[(int)FinishPattern.Types.RtoC_TikiTaka] += ApplyBonusByDominance((int)AttackVsDefensePhase.MiddlePressure, team);
        }
        /********************** ここまで **********************/
        while (i < L)
        {
            // Sums every weight to get the range of the random draw.
            total += theTactics[i];
            i++;
        }
        i = 0;
        //fin=final
        total = Random.Range(0, total);
        // Weighted pick: the first index whose running sum exceeds the random value wins. For
        // example, weights 3, 0, 5, 2 give a total of 10; a draw of 4 passes 3 and 3, then 8 > 4
        // picks index 2. A pattern with weight 0 can never be picked.
        while (i < L)
        {
            priority += theTactics[i];
            if (priority > total)
            {
                finishPatternID = i;
                Chances[index].FinishPatternID = i;
                break;
            }
            i++;
        }
        // Runs the chosen pattern's coroutine on this chance object and waits for it. The chance's
        // goal and skill fields are therefore filled before the legend tracking below reads them.
        switch (finishPatternID)
        {
            case (int)FinishPattern.Types.CtoL_OneTwo:
                {
                    yield return StartCoroutine(Chances[index].CtoL_OneTwo());
                    break;
                }
            case (int)FinishPattern.Types.CtoR_OneTwo:
                {
                    yield return StartCoroutine(Chances[index].CtoR_OneTwo());
                    break;
                }
            case (int)FinishPattern.Types.LtoC_Cross:
                {
                    yield return StartCoroutine(Chances[index].LtoC_Cross());
                    break;
                }
            case (int)FinishPattern.Types.RtoC_Cross:
                {
                    yield return StartCoroutine(Chances[index].RtoC_Cross());
                    break;
                }
            case (int)FinishPattern.Types.LtoC_EarlyCross:
                {
                    yield return StartCoroutine(Chances[index].LtoC_EarlyCross());
                    break;
                }
            case (int)FinishPattern.Types.RtoC_EarlyCross:
                {
                    yield return StartCoroutine(Chances[index].RtoC_EarlyCross());
                    break;
                }
            case (int)FinishPattern.Types.LtoL_ShortPass:
                {
                    yield return StartCoroutine(Chances[index].LtoL_ShortPass());
                    break;
                }
            case (int)FinishPattern.Types.RtoR_ShortPass:
                {
                    yield return StartCoroutine(Chances[index].RtoR_ShortPass());
                    break;
                }
            case (int)FinishPattern.Types.CtoC_Counter:
                {
                    yield return StartCoroutine(Chances[index].CtoC_Counter());
                    break;
                }
            case (int)FinishPattern.Types.CtoC_Through:
                {
                    yield return StartCoroutine(Chances[index].CtoC_Through());
                    break;
                }
            case (int)FinishPattern.Types.CtoC_Middle:
                {
                    yield return StartCoroutine(Chances[index].CtoC_Middle());
                    break;
                }
            case (int)FinishPattern.Types.CtoC_PostPlay:
                {
                    yield return StartCoroutine(Chances[index].CtoC_PostPlay());
                    break;
                }
            case (int)FinishPattern.Types.CtoC_Dribble:
                {
                    yield return StartCoroutine(Chances[index].CtoC_Dribble());
                    break;
                }
            case (int)FinishPattern.Types.L_CornerKick:
                {
                    yield return StartCoroutine(Chances[index].L_CornerKick());
                    break;
                }
            case (int)FinishPattern.Types.R_CornerKick:
                {
                    yield return StartCoroutine(Chances[index].R_CornerKick());
                    break;
                }
            case (int)FinishPattern.Types.CtoL_PostPlay:
                {
                    yield return StartCoroutine(Chances[index].CtoL_PostPlay());
                    break;
                }
            case (int)FinishPattern.Types.CtoR_PostPlay:
                {
                    yield return StartCoroutine(Chances[index].CtoR_PostPlay());
                    break;
                }
            case (int)FinishPattern.Types.LtoC_CutInShot:
                {
                    yield return StartCoroutine(Chances[index].LtoC_CutInShot());
                    break;
                }
            case (int)FinishPattern.Types.RtoC_CutInShot:
                {
                    yield return StartCoroutine(Chances[index].RtoC_CutInShot());
                    break;
                }
            case (int)FinishPattern.Types.LtoL_SideBackAttack:
                {
                    yield return StartCoroutine(Chances[index].LtoL_SideBackAttack());
                    break;
                }
            case (int)FinishPattern.Types.RtoR_SideBackAttack:
                {
                    yield return StartCoroutine(Chances[index].RtoR_SideBackAttack());
                    break;
                }
            case (int)FinishPattern.Types.CtoL_TwoTopCounter:
                {
                    yield return StartCoroutine(Chances[index].CtoL_TwoTopCounter());
                    break;
                }
            case (int)FinishPattern.Types.CtoR_TwoTopCounter:
                {
                    yield return StartCoroutine(Chances[index].CtoR_TwoTopCounter());
                    break;
                }
            case (int)FinishPattern.Types.LtoC_TikiTaka:
                {
                    yield return StartCoroutine(Chances[index].LtoC_TikiTaka());
                    break;
                }
            case (int)FinishPattern.Types.RtoC_TikiTaka:
                {
                    yield return StartCoroutine(Chances[index].RtoC_TikiTaka());
                    break;
                }
        }

        //Legend Mission
        if (GameStateManager.IsEnableLegendMission() && matchType == MatchType.LegendMission)
        {
            // Legend tracking runs only for legend matches while legend missions are enabled.
            LegendMissionAtMatch(Chances[index]);
        }
    }


    /*******************   レジェンドミッション処理    *************************/

    private int LegendClearElement(int result_flag) {

        return result_flag;

    }

    /// <summary>
    /// Compares a mission number with a skill id by subtracting 2100; for example, mission 2105
    /// matches the skill whose value is 5.
    /// </summary>
    private bool LegendMissionIsEqualSkill(int mission_no, Player.SkillID skill_id)
    {
        return (mission_no - 2100) == (int)skill_id;
    }

    // レジェンドミッション
    private enum ConstLegendMissionFinishIDNo {
        /// <summary>
        /// Ids recorded into ledInfo.finish_pattern_ids and sent with the legend save. Numbering
        /// starts at 1 and follows declaration order, so inserting or reordering members changes
        /// the ids sent.
        /// </summary>
        Cross_Head=1,EarlyCross_Head,ShortPass,Counter,Through,OneTwo,C_PostPlay,Dribble,Middleshoot,CornerKick,FreeKick,PenaltyKick,
        Cross_Kick,EarlyCross_Kick,Cross_backpass,CutInDribble,ShortRangeFK,LR_PostPlay,CutInShot,SideBackAttack,TwoTopCounter,
        TikiTaka
    }

    /// <summary>
    /// Records one chance into the legend mission lists: a finish pattern id for each goal the user
    /// scores, and the skill ids used on either side of the chance.
    /// </summary>
    private void LegendMissionAtMatch(FinishPattern finish_pattern)
    {
        // The pattern's playerTeam is the user's team, so this is true when the user attacked on
        // this chance.
        bool isPlayerTeam = finish_pattern.team == finish_pattern.playerTeam;

        if (isPlayerTeam)
        {
            // A scored penalty is recorded as PenaltyKick whatever the pattern was. Otherwise only
            // a goaled chance is mapped, and left and right variants share one id; for example,
            // CtoL_OneTwo and CtoR_OneTwo both record OneTwo.
            if (finish_pattern.result_PK == FinishPattern.Result.Goaled)
            { 
                // PKならDB無視
                ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.PenaltyKick);
            }
            else if (finish_pattern.LevelOfSuccess == FinishPattern.Result.Goaled)
            {
                switch (finish_pattern.FinishPatternID)
                {
                    case (int)FinishPattern.Types.CtoL_OneTwo:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.OneTwo);
                        break;
                    case (int)FinishPattern.Types.CtoR_OneTwo:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.OneTwo);
                        break;
                    case (int)FinishPattern.Types.LtoC_Cross:
                        // Crosses split by shot type: a DirectShot records the kick id, and
                        // anything else records the header id.
                        if (finish_pattern.whichTypeOfShot == FinishPattern.ShotType.DirectShot)
                        {
                            ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.Cross_Kick);
                        }
                        else
                        {
                            ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.Cross_Head);
                        }
                        break;
                    case (int)FinishPattern.Types.RtoC_Cross:
                        if (finish_pattern.whichTypeOfShot == FinishPattern.ShotType.DirectShot)
                        {
                            ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.Cross_Kick);
                        }
                        else
                        {
                            ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.Cross_Head);
                        }
                        break;
                    case (int)FinishPattern.Types.LtoC_EarlyCross:
                        if (finish_pattern.whichTypeOfShot == FinishPattern.ShotType.DirectShot)
                        {
                            ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.EarlyCross_Kick);
                        }
                        else
                        {
                            ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.EarlyCross_Head);
                        }
                        break;
                    case (int)FinishPattern.Types.RtoC_EarlyCross:
                        if (finish_pattern.whichTypeOfShot == FinishPattern.ShotType.DirectShot)
                        {
                            ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.EarlyCross_Kick);
                        }
                        else
                        {
                            ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.EarlyCross_Head);
                        }
                        break;
                    case (int)FinishPattern.Types.LtoL_ShortPass:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.ShortPass);
                        break;
                    case (int)FinishPattern.Types.RtoR_ShortPass:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.ShortPass);
                        break;
                    case (int)FinishPattern.Types.CtoC_Counter:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.Counter);
                        break;
                    case (int)FinishPattern.Types.CtoC_Through:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.Through);
                        break;
                    case (int)FinishPattern.Types.CtoC_Middle:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.Middleshoot);
                        break;
                    case (int)FinishPattern.Types.CtoC_PostPlay:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.C_PostPlay);
                        break;
                    case (int)FinishPattern.Types.CtoC_Dribble:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.Dribble);
                        break;
                    case (int)FinishPattern.Types.L_CornerKick:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.CornerKick);
                        break;
                    case (int)FinishPattern.Types.R_CornerKick:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.CornerKick);
                        break;
                    case (int)FinishPattern.Types.C_FreeKick:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.FreeKick);
                        break;
                    case (int)FinishPattern.Types.L_Cutback:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.Cross_backpass);
                        break;
                    case (int)FinishPattern.Types.R_Cutback:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.Cross_backpass);
                        break;
                    case (int)FinishPattern.Types.LtoC_CutInDribble:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.CutInDribble);
                        break;
                    case (int)FinishPattern.Types.RtoC_CutInDribble:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.CutInDribble);
                        break;
                    case (int)FinishPattern.Types.C_ShortRangeFreeKick:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.ShortRangeFK);
                        break;
                    case (int)FinishPattern.Types.CtoL_PostPlay:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.LR_PostPlay);
                        break;
                    case (int)FinishPattern.Types.CtoR_PostPlay:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.LR_PostPlay);
                        break;
                    case (int)FinishPattern.Types.LtoC_CutInShot:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.CutInShot);
                        break;
                    case (int)FinishPattern.Types.RtoC_CutInShot:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.CutInShot);
                        break;
                    case (int)FinishPattern.Types.LtoL_SideBackAttack:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.SideBackAttack);
                        break;
                    case (int)FinishPattern.Types.RtoR_SideBackAttack:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.SideBackAttack);
                        break;
                    case (int)FinishPattern.Types.CtoL_TwoTopCounter:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.TwoTopCounter);
                        break;
                    case (int)FinishPattern.Types.CtoR_TwoTopCounter:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.TwoTopCounter);
                        break;
                    case (int)FinishPattern.Types.LtoC_TikiTaka:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.TikiTaka);
                        break;
                    case (int)FinishPattern.Types.RtoC_TikiTaka:
                        ledInfo.finish_pattern_ids.Add((int)ConstLegendMissionFinishIDNo.TikiTaka);
                        break;
                }
            }
        }

        
        // Skill ids are recorded for attacking and defending chances alike. The user's attacking
        // skills are recorded when the user attacks, and the defending-side skill fields when the
        // opponent attacks. Only nonzero ids are added, and repeats are not filtered.
        if (isPlayerTeam)
        {
            //簡易版(攻撃のみ)
            if (finish_pattern.initiaterUsedSkill > 0)
            {
                ledInfo.skill_ids.Add((int)finish_pattern.initiaterUsedSkill);
            }
            if (finish_pattern.lastPasserUsedSkill > 0)
            {
                ledInfo.skill_ids.Add((int)finish_pattern.lastPasserUsedSkill);
            }
            if (finish_pattern.lastPasserSecondSkill > 0)
            {
                ledInfo.skill_ids.Add((int)finish_pattern.lastPasserSecondSkill);
            }
            if (finish_pattern.shooterUsedSkill > 0)
            {
                ledInfo.skill_ids.Add((int)finish_pattern.shooterUsedSkill);
            }
            if (finish_pattern.shooterSecondSkill > 0)
            {
                ledInfo.skill_ids.Add((int)finish_pattern.shooterSecondSkill);
            }
            if (finish_pattern.shooterThirdSkill > 0)
            {
                ledInfo.skill_ids.Add((int)finish_pattern.shooterThirdSkill);
            }
            if (finish_pattern.sideBackSecondSprint > 0)
            {
                ledInfo.skill_ids.Add((int)finish_pattern.sideBackSecondSprint);
            }
            // The extra skill arrays may be null; zero entries inside them are skipped.
            if (finish_pattern.exInitiatorUsedSkills != null)
            {
                foreach (Player.SkillID exSkilId in finish_pattern.exInitiatorUsedSkills)
                {
                    if ((int)exSkilId != 0)
                    {
                        ledInfo.skill_ids.Add((int)exSkilId);
                    }
                }
            }
            if (finish_pattern.exLastPasserUsedSkills != null)
            {
                foreach (Player.SkillID exSkilId in finish_pattern.exLastPasserUsedSkills)
                {
                    if ((int)exSkilId != 0)
                    {
                        ledInfo.skill_ids.Add((int)exSkilId);
                    }
                }
            }
        }
        else
        {
            // 自チームのディフェンス側
            if (finish_pattern.initiaterOpponentSkill > 0)
            {
                ledInfo.skill_ids.Add((int)finish_pattern.initiaterOpponentSkill);
            }
            if (finish_pattern.lastPasserOponentSkill > 0)
            {
                ledInfo.skill_ids.Add((int)finish_pattern.lastPasserOponentSkill);
            }
            if (finish_pattern.shooterOpponentSkill > 0)
            {
                ledInfo.skill_ids.Add((int)finish_pattern.shooterOpponentSkill);
            }
            if (finish_pattern.keeperSkill > 0)
            {
                ledInfo.skill_ids.Add((int)finish_pattern.keeperSkill);
            }
            if (finish_pattern.sideBackSkillInCutInShotScene > 0)
            {
                ledInfo.skill_ids.Add((int)finish_pattern.sideBackSkillInCutInShotScene);
            }
        }

        // Written back after every chance, so GameStateManager holds the running lists when the
        // legend save reads them.
        GameStateManager.LegendInfo.UpdateData(ledInfo);
    }

    /*******************    レジェンドミッション処理終わり    *************************/
    //---------------------------------------------------------
    private IEnumerator SelectCenteringPattern(Side side)
    {
        yield return true;
    }

    public void ShowResultScreen()
    {
        // Resets both teams and destroys this persistent object, which ends the state kept across
        // halves.
        playerTeam.ResetTeamAndPlayers();
        opposingTeam.ResetTeamAndPlayers();
        Destroy(gameObject);
    }

    //String Output
    public void ShowMessage(string message)
    {
    }

    //---------------------------------------------------------
    private IEnumerator GiveAllMembersEXP()
    {
        // Adds the result bonus into EXPinTheGame for the keeper, every non-null field player and
        // each substitute. A substitute is checked for FieldPlayer first and GoalKeeper second.
        switch (GameResult.result)
        {
            case GameResult.Result.WIN:
                gameEXP = award_win_exp;
                break;
            case GameResult.Result.Loss:
                gameEXP = award_lose_exp;
                break;
            case GameResult.Result.Draw:
                gameEXP = award_draw_exp;
                break;
            case GameResult.Result.NULL:
                gameEXP = 0;
                break;
            default:
                break;
        }
        playerTeam.goalKeeper.GetComponent<GoalKeeper>().EXPinTheGame += gameEXP;
        foreach (GameObject player in playerTeam.fieldPlayers)
        {
            if (player != null)
            {
                player.GetComponent<FieldPlayer>().EXPinTheGame += gameEXP;
            }

        }
        foreach (GameObject player in playerTeam.subPlayers)
        {
            if (player != null)
            {
                FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer>();
                if (fieldPlayer)
                {
                    fieldPlayer.EXPinTheGame += gameEXP;
                }
                else
                {
                    GoalKeeper keeper = player.GetComponent<GoalKeeper>();
                    if (keeper)
                    {
                        keeper.EXPinTheGame += gameEXP;
                    }
                }
            }
        }
        yield return true;
    }

    private IEnumerator SetSendingExpData()
    {
        // Builds one experience record per own footballer. Helpers and legend helpers are skipped,
        // and each record's experience is EXPinTheGame plus gameEXP. The keeper is handled first,
        // then field players, then substitutes.
        switch (GameResult.result)
        {
            case GameResult.Result.WIN:
                gameEXP = award_win_exp;
                break;
            case GameResult.Result.Loss:
                gameEXP = award_lose_exp;
                break;
            case GameResult.Result.Draw:
                gameEXP = award_draw_exp;
                break;
            case GameResult.Result.NULL:
                gameEXP = 0;
                break;
            default:
                break;
        }
        List<OwnedFootballerExperienceData> expDatas = new List<OwnedFootballerExperienceData>();
        GoalKeeper keeper = playerTeam.goalKeeper.GetComponent<GoalKeeper>();
        if (keeper.IsHelper)
        {
        }
        else if (keeper.IsLegendHelper)
        {
            //IsLegendHelper：レジェンドミッションの助っ人とフラグ
        }
        else
        {
            OwnedFootballerExperienceData data = new OwnedFootballerExperienceData();
            // user_footballer_id is taken from NumberInTheClub.
            data.user_footballer_id = keeper.NumberInTheClub;
            data.experience = keeper.EXPinTheGame + gameEXP;
            expDatas.Add(data);
        }

        foreach (GameObject player in playerTeam.fieldPlayers)
        {
            if (player != null)
            {
                FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer>();
                if (fieldPlayer.IsHelper)
                {
                    continue;
                }
                else if (fieldPlayer.IsLegendHelper)
                {
                    continue;
                }

                OwnedFootballerExperienceData data = new OwnedFootballerExperienceData();
                data.user_footballer_id = fieldPlayer.NumberInTheClub;
                data.experience = fieldPlayer.EXPinTheGame + gameEXP;
                expDatas.Add(data);
            }
        }

        foreach (GameObject player in playerTeam.subPlayers)
        {
            if (player != null)
            {
                OwnedFootballerExperienceData data = new OwnedFootballerExperienceData();
                FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer>();
                if (fieldPlayer != null)
                {
                    if (fieldPlayer.IsHelper)
                    {
                        continue;
                    }
                    else if (fieldPlayer.IsLegendHelper)
                    {
                        continue;
                    }

                    data.user_footballer_id = fieldPlayer.NumberInTheClub;
                    data.experience = fieldPlayer.EXPinTheGame + gameEXP;
                }
                else
                {
                    keeper = player.GetComponent<GoalKeeper>();
                    if (keeper != null)
                    {
                        if (keeper.IsHelper)
                        {
                            continue;
                        }
                        else if (keeper.IsLegendHelper)
                        {
                            continue;
                        }

                        data.user_footballer_id = keeper.NumberInTheClub;
                        data.experience = keeper.EXPinTheGame + gameEXP;
                    }
                }
                expDatas.Add(data);
            }
        }

        sendingExpData = expDatas.ToArray();

        //------------------------------------
        // ツール
        //------------------------------------
        GameConstantData constData = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ALWAYS_SEND_MATCH_EXP");
        // When the ALWAYS_SEND_MATCH_EXP constant exists and is nonzero, the saves that normally
        // send no experience send these records as well, and the training save sends
        // trainingMatch_exp.
        if (constData != null && constData.intValue != 0)
        {
            sendingEmptyExpData = sendingExpData;
            trainingMatch_EmptyExp = trainingMatch_exp;
        }
        //------------------------------------
        // ツールここまで
        //------------------------------------
        yield return true;
    }

    private IEnumerator SetHelperResultData()
    {
        List<HelperFootballerResultData> resultDatas = new List<HelperFootballerResultData>();
        // The keeper, every non-null field player and every non-null substitute are passed to
        // AddHelperResultData, which keeps only rated helpers.
        Player player = playerTeam.goalKeeper.GetComponent<Player>();
        AddHelperResultData(ref resultDatas, player);

        foreach (GameObject p in playerTeam.fieldPlayers)
        {
            if (p != null)
            {
                player = p.GetComponent<Player>();
                AddHelperResultData(ref resultDatas, player);
            }
        }

        foreach (GameObject p in playerTeam.subPlayers)
        {
            if (p != null)
            {
                player = p.GetComponent<Player>();
                AddHelperResultData(ref resultDatas, player);
            }
        }

        helperResultData = resultDatas.ToArray();

        yield return true;
    }

    private void AddHelperResultData(ref List<HelperFootballerResultData> datas, Player player)
    {
        // The user's own footballers return here; only helpers and legend helpers are reported.
        if (!player.IsHelper && !player.IsLegendHelper)
        {
            return;
        }

        // 試合に出場しメインプレイヤーとして活動にしていなかったら助っ人召喚しないように
        if (player.ratingOnThePlay < 1.0f)
        {
            // For example, a substitute whose rating is still 0 is skipped, while a starter given
            // 3.5 by ResetRatings passes.
            return;
        }

        if (player.IsHelper) {
            // CupHelper and LegendHelper both supply the user id, footballer type and footballer
            // id; the player's score is sent with them.
            CupHelper helper = player.helperData;
			HelperFootballerResultData data = new HelperFootballerResultData(helper.user.id, helper.footballer_type, helper.footballer_id, player.score);
            datas.Add(data);
        } else if (player.IsLegendHelper) {
			LegendHelper helper = player.legend_helperData;
			HelperFootballerResultData data = new HelperFootballerResultData(helper.user.id, helper.footballer_type, helper.footballer_id, player.score);
            datas.Add(data);
        }
    }

    private IEnumerator SaveRatings()
    {
        // Fills GameResult's table: slot 0 is the keeper, slots 1 to 10 the field players and
        // slots 11 to 15 the substitutes. A win adds 0.5 and a clean sheet adds another 0.5 to
        // keepers only. For example, a keeper at 6.0 after a 1-0 win gets 7.0, and a field player
        // at 6.0 gets 6.5.
        string playerName = playerTeam.goalKeeper.name;
        float rating = playerTeam.goalKeeper.GetComponent<GoalKeeper>().ratingOnThePlay;
        if (GameResult.result == GameResult.Result.WIN)
        {
            rating += 0.5f;
        }
        if (GameResult.opposingTeamScore == 0)
        {
            rating += 0.5f;
        }
        GameResult.playerTeamMembers[0] = playerName;
        GameResult.playerTeamRatings[0] = rating;
        int i = 0;
        GameObject player;
        FieldPlayer fieldPlayer;
        while (i < 10)
        {
            player = playerTeam.fieldPlayers[i];
            if (player != null)
            {
                playerName = player.name;
                fieldPlayer = player.GetComponent<FieldPlayer>();
                if (fieldPlayer != null)
                {
                    rating = fieldPlayer.ratingOnThePlay;
                    if (GameResult.result == GameResult.Result.WIN)
                    {
                        rating += 0.5f;
                    }
                    GameResult.playerTeamMembers[i + 1] = playerName;
                    GameResult.playerTeamRatings[i + 1] = rating;
                }
            }
            i++;
        }

        i = 0;
        while (i < 5)
        {
            player = playerTeam.subPlayers[i];
            if (player != null)
            {
                playerName = player.name;
                fieldPlayer = player.GetComponent<FieldPlayer>();
                if (fieldPlayer != null)
                {
                    rating = fieldPlayer.ratingOnThePlay;
                    // A substitute still at 0 keeps 0 with no bonus, so unused players stay
                    // unrated.
                    if (rating != 0.0f)
                    {
                        if (GameResult.result == GameResult.Result.WIN)
                        {
                            rating += 0.5f;
                        }
                    }
                    GameResult.playerTeamMembers[i + 11] = playerName;
                    GameResult.playerTeamRatings[i + 11] = rating;
                }
                else
                {
                    // A substitute without a FieldPlayer is read as a goalkeeper.
                    rating = player.GetComponent<GoalKeeper>().ratingOnThePlay;
                    if (rating != 0.0f)
                    {
                        if (GameResult.result == GameResult.Result.WIN)
                        {
                            rating += 0.5f;
                        }
                        if (GameResult.opposingTeamScore == 0)
                        {
                            rating += 0.5f;
                        }
                    }
                    GameResult.playerTeamMembers[i + 11] = playerName;
                    GameResult.playerTeamRatings[i + 11] = rating;
                }
            }
            i++;
        }

        yield return true;
    }

    private IEnumerator ResetRatings()
    {
        // Gives the keeper 4.5 and each field player 3.5 only while their rating is still 0. The
        // second half therefore keeps the ratings from the first, and substitutes are left
        // untouched.
        if (playerTeam.goalKeeper.GetComponent<GoalKeeper>().ratingOnThePlay == 0.0f)
        {
            playerTeam.goalKeeper.GetComponent<GoalKeeper>().ratingOnThePlay = 4.5f;
        }
        foreach (GameObject player in playerTeam.fieldPlayers)
        {
            if (player != null)
            {
                if (player.GetComponent<FieldPlayer>().ratingOnThePlay == 0.0f)
                {
                    player.GetComponent<FieldPlayer>().ratingOnThePlay = 3.5f;
                }
            }
        }
        yield return true;
    }

    //---------------------------------------------------------
    public void EndGameMatch()
    {
        // Marked as saved before the trade notify goes out. If this chain fails, a retry skips the
        // save and calls EndGameMatch again.
        isMatchSaved = true;
        var message = new Network.MessageTradeNotify(CallEndGameMatch, 0);
        message.Send();
    }
    private bool CallEndGameMatch(Network.Message message)
    {
        // A failed post-save request takes the same error path as a failed save, so the next
        // second-half start retries from here.
        if (!message.IsSuccess)
        {
            isStarting = false;
            messageErrorFlag = true;
            GameStateManager.IsStartGame = false;

            LimitMatchStartButton(message);

            return false;
        }

        Network.MessageTradeNotify tradeNotifyMessage = (Network.MessageTradeNotify)message;

        // Sets the trade icon from this reply, then requests the user team.
        if (tradeNotifyMessage.IsTradeIcon())
        {
            GameStateManager.SetTradeIcon(true);
        }
        else
        {
            GameStateManager.SetTradeIcon(false);
        }

        //トレードアイコンをゲーム終了直後に操作するために試合結果表示に移行する直前にTradeNotifyAPIを呼ぶ
        var getMessage = new Network.MessageGetUserTeam(CallGetUserTeam, null);
        getMessage.Send();

        return true;
    }

    private bool CallGetUserTeam(Network.Message message)
    {
        if (!message.IsSuccess)
        {
            isStarting = false;
            messageErrorFlag = true;
            GameStateManager.IsStartGame = false;

            LimitMatchStartButton(message);

            return false;
        }

        var getUserTeamMessage = (Network.MessageGetUserTeam)message;

        // Reloads the owned footballers and team data from the server and runs AfterSetup on the
        // stored team before starting the closing scene.
        GameStateManager.OwnedFootballerDataReSetup(getUserTeamMessage.OwnedFootballers);

        GameStateManager.TeamData.UpdateData(getUserTeamMessage.TeamData);
        TeamData newTeamData = GameStateManager.TeamData.Value;
        newTeamData.AfterSetup();

        StartCoroutine(PlayTheGame2());

        return true;
    }

    //---------------------------------------------------------
    // 勢力列挙
    //---------------------------------------------------------
    public enum Dominance
    {
        /// <summary>
        /// Stored as ints in dominanceInEachPhase: Player or Opponent won a duel, or it was Even.
        /// </summary>
        Player = 0,
        Opponent = 1,
        Even = 2
    }
    //---------------------------------------------------------
    public enum AttackVsDefensePhase
    {
        /// <summary>
        /// Indexes dominanceInEachPhase. MAX only sizes that array and is not itself a phase.
        /// </summary>
        BuildUp = 0,
        ForwardCheck = 1,
        MiddleControl = 2,
        MiddlePressure = 3,
        LeftSideControl = 4,
        RightSideControl = 5,
        LeftSideSpeed = 6,
        RightSideSpeed = 7,
        MAX = 8
    }
    //---------------------------------------------------------
    // 試合の種類
    //---------------------------------------------------------
    public enum MatchType
    {
        /// <summary>
        /// Chooses the cost type, the request and response types, and the callbacks used in
        /// StartingGame, GetTransactionCallback, StartTheGameCallback and PlayTheGame.
        /// </summary>
        TrainingMatch,
        OfficialLeague,
        FriendlyMatch,
        SelectedMatch,
        RepresentationGame,
        NightRepresentationGame,
        LegendMission,
        RealtimeMatch
    }

    public enum Side
    {
        Left,
        Right
    }
}
