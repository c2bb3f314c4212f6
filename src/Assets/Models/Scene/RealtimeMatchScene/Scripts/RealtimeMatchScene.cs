/*
 * Drives the real-time tournament match scene. Awake loads master data, resets regulation state
 * and asks the server for the user's team; if a room session id is stored, it then asks for that
 * room's state, which picks the first panel. Start polls mIsMessaging until those replies are in,
 * plays the match result screen if a game has just finished, and then brings in the first panel.
 * Room details are held in one InfoDescription that the panels share, while its session id and
 * left time live in GameStateManager. Other helpers give delayed callbacks, color-overlay flashes,
 * item icons, local bet-item stock and community account linking.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Miladex.Bfb.Network;
using LobiCore;

public class RealtimeMatchScene : MonoBehaviour
{
    /// <summary>
    /// Each id is cast to int and passed to UIPanelManager.BringIn, so reordering these members
    /// changes which panel each id brings in.
    /// </summary>
    public enum PanelId
    {
        Panel_Top,
        Panel_Regulation,
        Panel_BetItem,
        Panel_KeyInput,
        Panel_RoomBrowser,
        Panel_Room,
        Panel_Tournament,
        Panel_Match,
    }

    // トーナメントの進捗フェーズ(current_phase)
    public enum PhaseType
    {
        FirstPhase = 1,
        SecondPhase = 2,
    }

    /// <summary>
    /// Key for the StopWatch started in Awake.
    /// </summary>
    public static readonly string SW_ID_REALTIME_MATCH = "RealtimeMatch";

    /// <summary>
    /// These static fields live outside the scene instance, so their values stay across scene loads
    /// until assigned again.
    /// </summary>
    public static string WinTeamName;
    public static string WinRoomName;
    public static int CampaignId;
    public static int UserCampaignProgress;
    /// <summary>
    /// Set back to true in each Awake, and set to false only when the user-team request reports
    /// that the real-time match service is unavailable.
    /// </summary>
    public static bool isTournamentOpen = true;
    /// <summary>
    /// Assigned only when a campaign's success flag is Yes; this class does not reset it, so an
    /// earlier text can remain.
    /// </summary>
    public static string CampaignSuccessText = string.Empty;
    public static int SelectedRoomBrowserButtonId;
    /// <summary>
    /// Item id read from the constant data in Awake; MsgGetUserTeam sets the local stack of this
    /// item to the server's rtcoin_cnt.
    /// </summary>
    public static int BetItemID;

    /// <summary>
    /// Defaults to Panel_Top, the first enum member, unless the room-info reply in Awake picks
    /// Panel_Room or Panel_Tournament.
    /// </summary>
    PanelId m1stPanelId;

    public InfoDescription InfoDesc
    {
        get { return mInfoDesc; }
    }

    public class InfoDescription
    {
        public bool isRoomOwner;
        public string roomKey;
        public string realRoomName;
        public int teamCount;
        public RegulationType regulationType;
        public bool isOwnerEntry;
        public bool isTeamEntry;
        public string regulationName;
        public int matchCost;
        public int  betItemCount;
        List<BrowsableRoom> rrowsableRoom = new List<BrowsableRoom>();
        /// <summary>
        /// Filled by SetTournamentInfos with 15 fixtures: indices 0-7 are the first-phase
        /// positions, 8-11 the second phase, 12-13 the third and 14 the fourth.
        /// </summary>
        public List<TournamentFixture> tournamentInfos = new List<TournamentFixture>();
		/// <summary>
		/// Copied as the raw is_private_room value from the room-info reply.
		/// </summary>
		public int isPrivate;

		public OpponentType opponentType;
		public OpponentData opponentUser;
		public NpcClubData opponentNpc;
        public int npcFormationId;

		public bool isTournamentResultMode = false;
        public bool isPrologue;

        /// <summary>
        /// Reading parses roomKey with int.Parse, so it throws while the key is still the empty
        /// default. Writing pads to seven digits, e.g. 123 becomes "0000123".
        /// </summary>
        public int IntRoomKey
        {
            get { return int.Parse(roomKey); }
            set { roomKey = string.Format("{0:D7}", value); }
        }

        public string roomName
        {
            get { return realRoomName; }
            // A null name is stored as an empty string, so roomName never returns null.
            set { realRoomName = value == null ? string.Empty : value; }
        }

        /// <summary>
        /// Counts user-team fixtures in the eight first-phase slots only and multiplies by the
        /// per-team bet; e.g. a bet of 3 with 5 user teams gives 15. Needs at least eight entries
        /// in tournamentInfos, which SetTournamentInfos provides; with fewer, the indexer throws.
        /// </summary>
        public int BetItemTotalCount
        {
            get
            {
                int count = 0;
                for (int n = 0; n < 8; n++)
                {
                    if ((tournamentInfos[n] != null) && ((OpponentType)tournamentInfos[n].opponent_type == OpponentType.UserTeam))
                    {
                        count++;
                    }
                }
                return betItemCount * count;
            }
        }

        /// <summary>
        /// Backed by GameStateManager rather than a field, so the session id outlives this scene
        /// and is seen by anything else that reads it there.
        /// </summary>
        public string roomSessionId
        {
            get { return GameStateManager.RealtimeMatchRoomSessionId; }
            set { GameStateManager.SetRealtimeMatchRoomSessionId(value); }
        }

        public System.TimeSpan fixedLeftTime
        {
            get { return GameStateManager.RealtimeMatchFixedLeftTime; }
            set { GameStateManager.RealtimeMatchFixedLeftTime = value; }
        }
    };
    /// <summary>
    /// Starting values match those InitializeInfoDescription restores later.
    /// </summary>
    InfoDescription mInfoDesc = new InfoDescription()
    {
        roomKey         = string.Empty,
        roomName        = string.Empty,
        teamCount       = 4,
        regulationType  = RegulationType.Unlimited,
        regulationName  = "無制限",
        isOwnerEntry = true,
    };

    /// <summary>
    /// Set to NonExistent at the start of each MsgGetRoomInfo and replaced only by a successful
    /// reply, so failed requests leave it NonExistent.
    /// </summary>
    TournamentState mTournamentState;
    public UIPanelManager mPanelManager;
    public UIPanelManager PanelManager
    {
        get { return mPanelManager; }
    }
    public bool IsCurrentPanel(UIPanel panel)
    {
        return (mPanelManager.CurrentPanel == panel);
    }

    /// <summary>
    /// Holds at most one callback per panel; BringIn looks it up after each switch.
    /// </summary>
    Dictionary<PanelId, System.Action<UIPanelBase>> mBringCallbackFuncs = new Dictionary<PanelId, System.Action<UIPanelBase>>();

    bool mIsMessaging;
    UIPanelBase mPrevPanel;

    /// <summary>
    /// The first callback registered for a panel wins; later calls for the same id are ignored
    /// rather than replacing it.
    /// </summary>
    public void SetBringCallback(PanelId panelId, System.Action<UIPanelBase> callback)
    {
        if (!mBringCallbackFuncs.ContainsKey(panelId))
        {
            mBringCallbackFuncs.Add(panelId, callback);
        }
    }
    
    /// <summary>
    /// The current panel is saved before switching, so PrevPanel returns the one shown before this
    /// call. The registered callback then gets the panel that is current after the switch.
    /// </summary>
    public void BringIn(PanelId panelId)
    {
        mPrevPanel = mPanelManager.CurrentPanel;
        mPanelManager.BringIn((int)panelId);

        if (mBringCallbackFuncs.ContainsKey(panelId))
        {
            UIPanelBase panel = mPanelManager.CurrentPanel;
            mBringCallbackFuncs[panelId].Invoke(panel);
        }
    }

    public UIPanelBase PrevPanel { get { return mPrevPanel; } }

    /// <summary>
    /// Counts how many times teamCount halves before reaching 1: 2 gives 1, 4 gives 2, 8 gives 3. A
    /// value that is not a power of two rounds down, e.g. 6 gives 2. Values of 1 or less give 0,
    /// and 16 or more give 4 or more; both are logged and fall back to 1.
    /// </summary>
    public static TournamentType ConvTeamCount2TournamentType(int teamCount)
    {
        int n = 0;
        while (teamCount > 1)
        {
            teamCount >>= 1;
            n++;
        }
        if ((n < 1) || (n > 3))
        {
            Debug.LogError(string.Format("TournamentType Error: {0}, {1}", n, teamCount));
            n = 1;
        }
        return (TournamentType)n;
    }

    /// <summary>
    /// Inverse of ConvTeamCount2TournamentType: 2 raised to the type value, e.g. 3 gives 8. Any
    /// result other than 2, 4 or 8 is logged and falls back to 2.
    /// </summary>
    public static int ConvTournamentType2TeamCount(TournamentType tournamentType)
    {
        int count = (int)Mathf.Pow(2, (int)tournamentType);
        if ((count != 2) && (count != 4) && (count != 8))
        {
            Debug.LogError(string.Format("TeamCount Error: {0}, {1}", count, (int)tournamentType));
            count = 2;
        }
        return count;
    }

    /// <summary>
    /// Resets only the room and regulation fields; tournamentInfos, isTeamEntry, isPrivate, the
    /// opponent fields and the session id keep their values.
    /// </summary>
    public void InitializeInfoDescription()
    {
        mInfoDesc.isRoomOwner = false;
        mInfoDesc.roomKey = string.Empty;
        mInfoDesc.roomName = string.Empty;
        mInfoDesc.teamCount = 4;
        mInfoDesc.regulationType = RegulationType.Unlimited;
        mInfoDesc.regulationName = "無制限";
        mInfoDesc.matchCost = 0;
        mInfoDesc.betItemCount = 0;
        mInfoDesc.isOwnerEntry = true;
        mInfoDesc.isTournamentResultMode = false;
        mInfoDesc.isPrologue = false;
    }

    /// <summary>
    /// The list is cleared first, so repeated calls replace the fixtures instead of appending.
    /// Insertion order fixes the index layout that BetItemTotalCount relies on for its first eight
    /// entries.
    /// </summary>
    public void SetTournamentInfos(TournamentArrangement arrangement)
    {
        List<TournamentFixture> tournamentInfos = mInfoDesc.tournamentInfos;
        tournamentInfos.Clear();
        tournamentInfos.Add(arrangement.phase_1_position_1_user_info);
        tournamentInfos.Add(arrangement.phase_1_position_2_user_info);
        tournamentInfos.Add(arrangement.phase_1_position_3_user_info);
        tournamentInfos.Add(arrangement.phase_1_position_4_user_info);
        tournamentInfos.Add(arrangement.phase_1_position_5_user_info);
        tournamentInfos.Add(arrangement.phase_1_position_6_user_info);
        tournamentInfos.Add(arrangement.phase_1_position_7_user_info);
        tournamentInfos.Add(arrangement.phase_1_position_8_user_info);
        tournamentInfos.Add(arrangement.phase_2_position_1_user_info);
        tournamentInfos.Add(arrangement.phase_2_position_2_user_info);
        tournamentInfos.Add(arrangement.phase_2_position_3_user_info);
        tournamentInfos.Add(arrangement.phase_2_position_4_user_info);
        tournamentInfos.Add(arrangement.phase_3_position_1_user_info);
        tournamentInfos.Add(arrangement.phase_3_position_2_user_info);
        tournamentInfos.Add(arrangement.phase_4_position_1_user_info);
    }

    /// <summary>
    /// Looks up the bet-item master row for this regulation and bet count; returns 0 when there is
    /// no such row.
    /// </summary>
    public static int CalcMatchCostByBetItemCount(RegulationType regulationType, int betItemCount)
    {
        RealtimeMatchBetItemsData data = RealtimeMatchBetItemsDataManager.GetBetItemDataFromBetItemCnt(regulationType, betItemCount);
        if (data == null)
        {
            return 0;
        }
        return data.match_point_cost;
    }

    /// <summary>
    /// Moves the local stack to newCount by adding or removing the difference; e.g. holding 5 with
    /// newCount 2 removes 3. Equal counts change nothing. Returns the stack read again after the
    /// change.
    /// </summary>
    public static int ModifyItemStack(int itemId, int newCount)
    {
        int count = GameStateManager.HaveItemStack(itemId);

        if (count < newCount)
        {
            GameStateManager.IncItemStack(itemId, newCount - count);
        }
        else if (newCount < count)
        {
            GameStateManager.DecItemStack(itemId, count - newCount);
        }
        return GameStateManager.HaveItemStack(itemId);
    }

    public GameResultScreen mResultPrefab;
    public GameObject mBgEffect;
    public GameObject mDebugErrorDialogPrefab;
    bool mIsMatchResultActive;

    /// <summary>
    /// Write-only switch: WaitMatchResult keeps Start waiting while this is true, so the result
    /// screen must set it to false to let the scene continue.
    /// </summary>
    public bool isOpenResult
    {
        set { mIsMatchResultActive = value; }
    }

    /// <summary>
    /// Master data is loaded only when empty here and reset in OnDestroy. Network replies arrive
    /// later, so Start relies on mIsMessaging rather than on this method having finished.
    /// </summary>
    void Awake()
    {
        MemoryUtility.SystemGC();

        GameStateManager.SetScreenForRepresentationGame(false);

        CameraUtility.setupCamera();

        // フリー対戦マスターデータ取得API叩いた時に空だと弾かれると思うので、ここで参照しておく.
        BetItemID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("REALTIME_MATCH_BET_ITEM_ID").intValue;

        // フリー対戦はプレイヤーランクマッチ（掛け金０）と同じ扱いのため、数量を０に設定しておく.
        GameStateManager.RealtimeMatchRegulationInfo.bet_item_cnt = 0;

        // Regulation state from a previous visit is cleared before any panel can read it.
        GameStateManager.ClearTournamentRegulation();

        if (RealtimeMatchBetItemsDataManager.Count == 0)
        {
            RealtimeMatchBetItemsDataManager.Instance.Load();
        }
        if (LeagueNpcMatchDataManager.Count == 0)
        {
            LeagueNpcMatchDataManager.Instance.Load();
        }

        StopWatch.Start(SW_ID_REALTIME_MATCH);
        // Start spins while this is true; each request clears it only on its success path.
        mIsMessaging = true;
        isTournamentOpen = true;

        MsgGetUserTeam(
            (isSuccess) =>
            {
                if (isSuccess)
                {
                    mIsMessaging = false;

                    // The room is queried only when a session id from an earlier room is stored;
                    // otherwise m1stPanelId stays Panel_Top.
                    if (!string.IsNullOrEmpty(mInfoDesc.roomSessionId))
                    {
                        mIsMessaging = true;
                        MsgGetRoomInfo((_isSuccess, isAfterDialog) =>
                        {
                            if (_isSuccess)
                            {
                                mIsMessaging = false;

                                // A running or ended tournament opens the tournament panel; an
                                // ended one that the user won also switches the panel into result
                                // mode.
                                if ((mTournamentState == TournamentState.InProgress) || (mTournamentState == TournamentState.Ended))
                                {
                                    m1stPanelId = PanelId.Panel_Tournament;

                                    if (mTournamentState == TournamentState.Ended)
                                    {
                                        if (GameResult.isVictory)
                                        {
											mInfoDesc.isTournamentResultMode = true;
                                        }
                                    }
                                }
                                else if (mTournamentState == TournamentState.Preparing)
                                {
                                    m1stPanelId = PanelId.Panel_Room;
                                }
                                else
                                {
                                    // Any other state, such as NonExistent, clears the stored
                                    // session id, so Start brings in Panel_Top instead.
                                    GameStateManager.SetRealtimeMatchRoomSessionId(null);
                                }
                            }
                            else
                            {
                                // isAfterDialog is true only when ConnectErrorHandler reports a
                                // connection error, in which case the scene returns to Top.
                                if (isAfterDialog)
                                {
                                    GameStateManager.GotoScene(GameScene.Top);
                                }
                            }
                        });
                    }
                }
            }
        );
    }

    /// <summary>
    /// Releases the master data loaded in Awake; the instance check keeps Reset from running on a
    /// manager that was never created.
    /// </summary>
    void OnDestroy()
    {
        if (RealtimeMatchBetItemsDataManager.IsExistInstance)
        {
            RealtimeMatchBetItemsDataManager.Instance.Reset();
        }
        if (LeagueNpcMatchDataManager.IsExistInstance)
        {
            LeagueNpcMatchDataManager.Instance.Reset();
        }
    }

    /// <summary>
    /// Coroutine entry; it first waits for the Awake requests so m1stPanelId and the room state are
    /// final.
    /// </summary>
    IEnumerator Start()
    {
        while (mIsMessaging)
        {
            yield return 0;
        }

        bool isMatchResult = false;
        mIsMatchResultActive = false;
        // When a game has just finished, the result flag is raised before the request is sent, so
        // WaitMatchResult waits even before the server replies.
        if (GameResult.isGameFinished)
        {
            isMatchResult = true;
            mIsMatchResultActive = true;
            StartMatchResult();
        }

        // Returns once isOpenResult has been set to false, or at once when no result is shown.
        yield return StartCoroutine(WaitMatchResult());

        // After a result with no room session left, there is no room to return to, so the scene
        // goes to Top.
        if (isMatchResult && (mInfoDesc.roomSessionId == null))
        {
            GameStateManager.GotoScene(GameScene.Top);
        }
        else
        {
            if (mInfoDesc.roomSessionId != null)
            {
                if ((m1stPanelId == PanelId.Panel_Room) || (m1stPanelId == PanelId.Panel_Tournament))
                {
                    // The room and tournament panels need the tournament regulation, so the panel
                    // is brought in only inside this request's success callback. yield break then
                    // skips the immediate BringIn below.
                    new MessageGetRealtimeMatchRegulation(
                                                          /* callback = */ (message) =>
                                                          {
                                                              MessageGetRealtimeMatchRegulation msg = (MessageGetRealtimeMatchRegulation)message;
                                                              if (!message.IsSuccess)
                                                              {
                                                                  return false;
                                                              }

                                                              GameStateManager.RealtimeMatchTournamentRegulation = msg.Response.tournament_regulation;

                                                              BringIn(m1stPanelId);
                                                              return true;
                                                          },
                                                          /* callback_with_error = */ OnCallbackErrorDialog,
                                                          /* room_session_id = */ mInfoDesc.roomSessionId
                                                          ).Send();
                    yield break;
                }
            }

            // Reached for Panel_Top, or when no session id is stored; the panel appears at once
            // without a request.
            BringIn(m1stPanelId);
        }
    }

    /// <summary>
    /// Asks the server to apply the tournament results; on success the background effect is hidden
    /// and the result screen prefab is created. On failure nothing is shown, and
    /// mIsMatchResultActive stays true.
    /// </summary>
    void StartMatchResult()
    {
        // 大会終了結果取得.
        new MessageReflectTournamentResults(
              /* Message.Callback = */ (message) =>
              {
                  MessageReflectTournamentResults msg = (MessageReflectTournamentResults)message;
                  if (!message.IsSuccess)
                  {
                      return false;
                  }

                  SetBgEffectActive(false);
                  Instantiate(mResultPrefab);

                  return true;
              },
              /* room_session_id= */ mInfoDesc.roomSessionId
              )
        .Send();
    }

    /// <summary>
    /// The flag is captured before waiting so the background effect is turned back on only when a
    /// result screen was actually shown.
    /// </summary>
    IEnumerator WaitMatchResult()
    {
        bool isResult = mIsMatchResultActive;

        while (mIsMatchResultActive)
        {
            yield return null;
        }

        if (isResult)
        {
            SetBgEffectActive(true);
        }

        yield return true;
    }

    public void SetBgEffectActive(bool isActive)
    {
        mBgEffect.SetActive(isActive);
    }

    /// <summary>
    /// Connection errors send the scene to Top and return true; every other error returns false.
    /// </summary>
    bool OnCallbackErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status)
    {
        if (error == Network.ErrorType.Connect)
        {
            GameStateManager.GotoScene(GameScene.Top);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Because a Unity coroutine runs until its first yield, a waitTime of zero or less runs the
    /// callback within this call.
    /// </summary>
    public void WaitToCallback(float waitTime, System.Action callback)
    {
        StartCoroutine(coWaitToCallback(waitTime, callback));
    }

    IEnumerator coWaitToCallback(float waitTime, System.Action callback)
    {
        if (waitTime > 0.0f)
        {
            yield return new WaitForSeconds(waitTime);
        }
        callback.Invoke();
    }

    /// <summary>
    /// Zero runs the callback at once; a negative count also runs it at once, since the coroutine's
    /// loop condition is already false.
    /// </summary>
    public void FrameToCallback(int waitFrame, System.Action callback)
    {
        if (waitFrame == 0)
        {
            callback.Invoke();
            return;
        }

        StartCoroutine(coFrameToCallback(waitFrame, callback));
    }

    IEnumerator coFrameToCallback(int waitFrame, System.Action callback)
    {
        // E.g. at frame 100 with waitFrame 2, endFrame is 102 and the callback runs in the first
        // resumed frame where frameCount reaches 102.
        int endFrame = Time.frameCount + waitFrame;

        while (endFrame > Time.frameCount)
        {
            yield return 0;
        }
        callback.Invoke();
    }

    /// <summary>
    /// StopAllCoroutines ends every coroutine on this behaviour, not only pending callbacks,
    /// including Start or WaitMatchResult if they are still running.
    /// </summary>
    public void StopCallback()
    {
        StopAllCoroutines();
    }

    public Material mColorOverlayMat;
    /// <summary>
    /// Clones the object under the same parent with the same local position and rotation, then
    /// moves it by depthOffset along its own z axis. It gets its own copy of the overlay material
    /// carrying the source texture. The clone's children are destroyed so only its own renderer
    /// remains. With isFlushAnim, alpha tweens to 0 over animTime and iTweenAutoDestroy is added;
    /// otherwise the caller must remove the overlay. The source must have a parent and a renderer.
    /// </summary>
    public GameObject CreateColorOverlay(GameObject gameObj, float depthOffset = -20.0f, bool isFlushAnim = true, float animTime = 0.3f)
    {
        Transform trans = gameObj.transform;
        GameObject overlay = Instantiate(gameObj) as GameObject;
        Utility.SetParent(trans.parent.gameObject, overlay);
        overlay.transform.localPosition = trans.localPosition;
        overlay.transform.localRotation = trans.localRotation;
        overlay.transform.Translate(0.0f, 0.0f, depthOffset);
        overlay.renderer.material = Instantiate(mColorOverlayMat) as Material;
        overlay.renderer.material.mainTexture = gameObj.renderer.material.mainTexture;
        Transform[] children = overlay.GetComponentsInChildren<Transform>(true);
        foreach (var child in children)
        {
            if (!child.Equals(overlay.transform))
            {
                // Destroy is deferred to the end of the frame, so the children still exist when
                // this method returns.
                Destroy(child.gameObject);
            }
        }
        if (isFlushAnim)
        {
            iTween.ColorTo(overlay, iTween.Hash("a", 0.0f, "time", animTime));
            overlay.AddComponent<iTweenAutoDestroy>();
        }
        return overlay;
    }
    /// <summary>
    /// Convenience overload that uses the component's GameObject.
    /// </summary>
    public GameObject CreateColorOverlay(Component component, float depthOffset = -20.0f, bool isFlushAnim = true, float animTime = 0.3f)
    {
        return CreateColorOverlay(component.gameObject, depthOffset, isFlushAnim, animTime);
    }

    /// <summary>
    /// The callback gets (success, afterDialog); afterDialog is true only on a connection error
    /// reported through ConnectErrorHandler.
    /// </summary>
    private void MsgGetRoomInfo(System.Action<bool, bool> callback)
    {
        mTournamentState = TournamentState.NonExistent;

        new Miladex.Bfb.Network.MessageGetRealtimeMatchRoomInfo(
                                                               /* callback = */ (message) =>
                                                               {
                                                                   MessageGetRealtimeMatchRoomInfo msg = (MessageGetRealtimeMatchRoomInfo)message;
                                                                   bool isSucceed = msg.IsSuccess;

                                                                   if (isSucceed)
                                                                   {
                                                                       mTournamentState = msg.Response.tournament_state;
                                                                       if (mTournamentState != TournamentState.NonExistent)
                                                                       {
																	       // Only the value 1 marks ownership.
																	       mInfoDesc.isRoomOwner = msg.Response.is_room_owner == 1 ? true : false;
                                                                           // Standard rooms store their numeric key as seven
                                                                           // digits; quick-match rooms have none; other room
                                                                           // types keep the previous key.
                                                                           if (msg.Response.room_type == RoomType.Standard)
                                                                           {
                                                                               mInfoDesc.IntRoomKey = msg.Response.room_key;
                                                                           }
                                                                           else if (msg.Response.room_type == RoomType.QuickMatch)
                                                                           {
                                                                               mInfoDesc.roomKey = string.Empty;
                                                                           }
																           mInfoDesc.roomName        = msg.Response.room_name;
																           mInfoDesc.regulationName  = msg.Response.regulation_name;
                                                                           mInfoDesc.betItemCount    = msg.Response.bet_item_cnt;
																           // E.g. a tournament_type of 3 becomes 8 teams.
																           mInfoDesc.teamCount       = ConvTournamentType2TeamCount(msg.Response.tournament_type);
																           mInfoDesc.regulationType  = msg.Response.regulation_type;
																           // Derived from master data, so it must come after
																           // regulationType and betItemCount are assigned.
																           mInfoDesc.matchCost       = CalcMatchCostByBetItemCount(mInfoDesc.regulationType, mInfoDesc.betItemCount);
																           mInfoDesc.isPrivate       = msg.Response.is_private_room;

																           // True when the logged-in user's id matches the user
																           // in any of the eight entry positions; empty
																           // positions are skipped.
																           bool isOwner = false;
																           int userId = GameStateManager.UserData.Value.id;
																           RoomEntries entries = msg.Response.room_entries;
																           if ((entries.position_1 != null) && (entries.position_1.user.id == userId))
																           {
																             isOwner = true;
																           }
																           else if ((entries.position_2 != null) && (entries.position_2.user.id == userId))
																           {
																             isOwner = true;
																           }
																           else if ((entries.position_3 != null) && (entries.position_3.user.id == userId))
																           {
																             isOwner = true;
																           }
																           else if ((entries.position_4 != null) && (entries.position_4.user.id == userId))
																           {
																             isOwner = true;
																           }
																           else if ((entries.position_5 != null) && (entries.position_5.user.id == userId))
																           {
																             isOwner = true;
																           }
																           else if ((entries.position_6 != null) && (entries.position_6.user.id == userId))
																           {
																             isOwner = true;
																           }
																           else if ((entries.position_7 != null) && (entries.position_7.user.id == userId))
																           {
																             isOwner = true;
																           }
																           else if ((entries.position_8 != null) && (entries.position_8.user.id == userId))
																           {
																             isOwner = true;
																           }
																           mInfoDesc.isOwnerEntry = isOwner;
                                                                       }
                                                                       else
                                                                       {
                                                                           // The room no longer exists: a warning is shown, but
                                                                           // isSucceed stays true, so Awake's callback reaches
                                                                           // the branch that clears the session id.
                                                                           DialogManager dialogManager = DialogManager.Instance;
																           dialogManager.CallAppliDialog(
                                                                               TextDataManager.Change("C_REALTIME_MATCH_ROOM_BROKEN_MESSAGE"),
                                                                               SystemDialog.AppearanceType.Warning,
                                                                               SystemDialog.ButtonType.Ok,
                                                                               (dialog, result) =>
                                                                               {
                                                                               },
                                                                               0.0f
                                                                               );
                                                                       }
                                                                   }
                                                                   else
                                                                   {
                                                                       // Known error codes are shown as warnings and
                                                                       // counted as success. The state stays NonExistent,
                                                                       // so Awake continues as if no room existed.
                                                                       if (ShowGetRoomInfoErrorDialog(msg))
                                                                       {
                                                                           isSucceed = true;
                                                                       }
                                                                   }

                                                                   // Both paths here report afterDialog as false; only
                                                                   // the error callback below passes true.
                                                                   callback.Invoke(isSucceed, false);
                                                                   return isSucceed;
                                                               },
                                                               /* error = */ (message, error, status) =>
                                                               {
                                                                   return ConnectErrorHandler(message, error, callback);
                                                               },
                                                               /* room_session_id = */ mInfoDesc.roomSessionId
                                                               ).Send();
    }

    /// <summary>
    /// Maps three result codes to warning text keys. A matching code shows a dialog, clears the
    /// session id and returns true; any other code shows nothing and returns false. With
    /// isBringInTop, pressing OK resets the room info and returns to Panel_Top.
    /// </summary>
    public bool ShowGetRoomInfoErrorDialog(MessageGetRealtimeMatchRoomInfo msg, bool isBringInTop = false)
    {
        Dictionary<MessageGetRealtimeMatchRoomInfo.Result, string> errors = new Dictionary<MessageGetRealtimeMatchRoomInfo.Result, string>
            {
                { MessageGetRealtimeMatchRoomInfo.Result.ErrorNotToJoinTournament      , "C_REALTIME_MATCH_ROOM_NOT_TO_JOIN_TOURNAMENT_WARNING" },
                { MessageGetRealtimeMatchRoomInfo.Result.ErrorKickedFromRealtimeRoomByRoomOwner, "C_REALTIME_MATCH_ROOM_KICKED_WARNING" },
                { MessageGetRealtimeMatchRoomInfo.Result.ErrorUnusedRoomExpired        , "C_REALTIME_MATCH_ROOM_EXPIRED_WARNING" },
            };
        string szTextKey;
        if (errors.TryGetValue(msg.ResultCode, out szTextKey))
        {
            DialogManager.Instance.CallAppliDialog(
                TextDataManager.Change(szTextKey),
                SystemDialog.AppearanceType.Warning,
                SystemDialog.ButtonType.Ok,
                (dialog, result) =>
                {
                    if (isBringInTop)
                    {
                        InitializeInfoDescription();
                        BringIn(PanelId.Panel_Top);
                    }
                },
                0.0f
                );

            // Cleared as soon as the dialog is requested, not when OK is pressed.
            GameStateManager.SetRealtimeMatchRoomSessionId(null);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The saved team is cleared first so a failed request leaves no stale team data; the optional
    /// callback gets the success result.
    /// </summary>
    public void MsgGetUserTeam(System.Action<bool> callback = null)
    {
        GameStateManager.SaveRealtimeMatchTeamData(null);

        new MessageGetRealtimeMatchUserTeam(
            /* Message.Callback = */ (message) =>
            {
                MessageGetRealtimeMatchUserTeam msg = (MessageGetRealtimeMatchUserTeam)message;
                bool isSucceed = message.IsSuccess;

                if (isSucceed)
                {
                    GameStateManager.SaveRealtimeMatchTeamData(msg.Response.user_team);
                    mInfoDesc.isTeamEntry = GameStateManager.IsRealtimeMatchDeckSignUp();

                    // The server's coin count becomes the local stack of the bet item, e.g. a
                    // stack of 4 with rtcoin_cnt 7 gains 3.
                    ModifyItemStack(BetItemID, msg.Response.rtcoin_cnt);

                    // キャンペーン情報保持.
                    CampaignId = msg.Response.campaign_id;
                    // A campaign id of 0 or less means no campaign; progress and success text then
                    // keep their earlier values.
                    if (0 < CampaignId)
                    {
                        UserCampaignProgress = msg.Response.user_campaign_progress;

                        // 達成判定がＯＫの場合.
                        if (msg.Response.campaign_success_flag == (int)IsFlag.Yes)
                        {
                            RealtimeMatchCampaignSchedulesData data = RealtimeMatchCampaignSchedulesDataManager.Get(CampaignId);

                            // スケジュールマスタに登録されている達成文を貰っておく.
                            CampaignSuccessText = data.campaign_success_text;
                        }
                    }
                }
                else if (msg.ResultCode == MessageGetRealtimeMatchUserTeam.Result.ErrorRealtimeMatchServiceUnavailable)
                {
                    // An unavailable service is reported as success with isTournamentOpen false,
                    // so Awake still finishes its setup instead of stalling.
                    isTournamentOpen = false;
                    isSucceed = true;
                }

                if (callback != null)
                {
                    callback.Invoke(isSucceed);
                }
                return isSucceed;
            },
            /* room_session_id = */ mInfoDesc.roomSessionId
            )
        .Send();
    }

    /// <summary>
    /// Connection errors go to callback(false, true) and count as handled. Other errors are handled
    /// only while the debug menu is enabled, through a debug dialog showing the received HTML;
    /// otherwise this returns false.
    /// </summary>
    public bool ConnectErrorHandler(Network.Message message, Network.ErrorType error, System.Action<bool, bool> callback)
    {
        if (error == Network.ErrorType.Connect)
        {
            callback.Invoke(false, true);
            return true;
        }

        if (DebugMenuScene.isEnabled)
        {
            RtmDebugErrorDialog.Show(mDebugErrorDialogPrefab, message.ReceivedHtml, (isRestart) =>
            {
                if (isRestart)
                {
                    GameStateManager.GotoLogin();
                }
                else
                {
                    // タイトルに戻る前にとりあえず入室している部屋から退席しておく
                    new MessageLeaveRealtimeMatchRoom(
                          /* callback = */ (_message) =>
                          {
                              MessageLeaveRealtimeMatchRoom msg = (MessageLeaveRealtimeMatchRoom)_message;
                              if (msg.IsSuccess)
                              {
                                  GameStateManager.SetRealtimeMatchRoomSessionId(null);
                                  GameStateManager.GotoScene(GameScene.Top);
                              }
                              return msg.IsSuccess;
                          },
                          /* error = */ (_message, _error, status) =>
                          {
                              // The nested error path reuses this handler with an empty callback,
                              // so a further non-connection error can open the debug dialog again.
                              return ConnectErrorHandler(_message, _error, (isSuccess, isAfterDialog) => { });
                          },
                          /* room_session_id = */ GameStateManager.RealtimeMatchRoomSessionId
                          )
                          .Send();
                }
            });
            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads the item's icon into the renderer's material and unloads the current asset bundle
    /// right after. Returns false and leaves the texture unchanged when the item has no data.
    /// </summary>
    public bool SetItemImage(MeshRenderer renderer, int itemId)
    {
        ItemData itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(itemId);
        if (itemData != null)
        {
            renderer.material.mainTexture = itemData.LoadIcon();
            AssetBundleLoader.UnLoadCurrentAssetBundle();
            return true;
        }
        return false;
    }

    /// <summary>
    /// When not yet linked, a Yes/No dialog asks first; Yes sets the link flag and opens the
    /// community, and dialogCallback gets the answer. The return value is read while the dialog is
    /// still open, before any answer.
    /// </summary>
    public static bool StartLobi(System.Action<bool> dialogCallback = null)
    {
        if (!GameStateManager.isLinkedLobi)
        {
            string text = TextDataManager.Change("C_OPTION_MESSAGE_CONFIRM_LINK_LOBI_IOS");
            text = TextDataManager.Change("C_OPTION_MESSAGE_CONFIRM_LINK_LOBI_ANDROID");
            DialogManager dialogManager = DialogManager.Instance;
            dialogManager.CallAppliDialog(
                text,
                SystemDialog.AppearanceType.Confirm,
                SystemDialog.ButtonType.YesNo,
                (dialog, result) =>
                {
                    bool isYes = (result == (int)SystemDialog.Result.Yes);
                    if (isYes)
                    {
                        GameStateManager.isLinkedLobi = true;
                        LobiCommunityBridge utility = new LobiCommunityBridge();
                        utility.officialCommunityHandler();
                    }

                    if (dialogCallback != null)
                    {
                        dialogCallback(isYes);
                    }
                },
                0.0f
                );
        }
        else
        {
            // Already linked: the community opens directly with no dialog, and dialogCallback is
            // not called.
            LobiCommunityBridge utility = new LobiCommunityBridge();
            utility.officialCommunityHandler();
        }
        return GameStateManager.isLinkedLobi;
    }
}
