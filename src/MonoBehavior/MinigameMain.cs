/*
 * Runs a timed tap-the-ball training minigame, then turns its score into experience, saves it to
 * the server and hands the outcome to the "SelfTraining" scene. Other code fills the static
 * properties before this scene loads, and the game reads them during play and when saving. Update
 * advances a frame-counted mode machine: INIT_DATA on its first frame sets up and moves to MAIN.
 * MAIN plays a countdown, then a play phase in which MinigameMainMode reads one tap per frame and
 * BallProc moves, judges and removes the balls, then a finish screen. SEND_DATA sends a
 * MessageMiniGameSaveState and fills a MinigameResult, and END stores that result and loads the
 * next scene.
 */
using UnityEngine;
using System;
using DataBase;

public class MinigameMain : MonoBehaviour
{
	#region CONST DEFINE

	/// <summary>
	/// Top-level mode ids held in m_nMode and m_nNextMode; MiniGameMainProc dispatches on them and
	/// ChangeModeProc switches between them.
	/// </summary>
	private const int MODE_NONE = -1;
	private const int MODE_INIT_DATA = 0;
	private const int MODE_PREPARE = 1;
	private const int MODE_MAIN = 2;
	private const int MODE_RESULT = 3;
	private const int MODE_SEND_DATA = 4;
	private const int MODE_END = 5;

	/// <summary>
	/// Per-ball slot states. NONE marks a free slot that StartBall may reuse. BALL is in flight and
	/// can be tapped. HIT and MISS are judged and play out until the ball leaves the play area.
	/// </summary>
	private const int BALL_ST_NONE = -1;
	private const int BALL_ST_BALL = 0;
	private const int BALL_ST_OJAMA = 1;
	private const int BALL_ST_HIT = 2;
	private const int BALL_ST_MISS = 3;

	/// <summary>
	/// Length in seconds of the window over which CheckFps counts frames before starting a new
	/// count.
	/// </summary>
	private const float s_fINTERVAL = 0.5f;

	private delegate void CallbackSendAfter();
	private CallbackSendAfter callbackSendAfter = null;

	#endregion // CONST DEFINE

	#region PARAM_TRANSFER

	//トレーニング
	private static MessageMiniGameTransactionState.SendParameter sendParameterTransaction;
	public static MessageMiniGameTransactionState.SendParameter SendParameterTransaction {
		get {return sendParameterTransaction;}
		set {sendParameterTransaction = value;}
	}

	//スタート
	public static MessageMiniGameStartState.SendParameter sendParameterStart;
	public static MessageMiniGameStartState.SendParameter SendParameterStart {
		get {return sendParameterStart;}
		set {sendParameterStart = value;}
	}

	//結果
	private static MessageMiniGameSaveState.SendParameter sendParameterSave;
	public static MessageMiniGameSaveState.SendParameter SendParameterSave {
		get {return sendParameterSave;}
		set {sendParameterSave = value;}
	}
	private static string s_strTransactionId;
	static public string TransactionId {
		get {return s_strTransactionId;}
		set {s_strTransactionId = value;}
	}

	/// <summary>
	/// -1 is the default, and Clean restores it; the save request sends this value as
	/// user_footballer_id.
	/// </summary>
	public static int s_nPlayerId = -1;
	static public int PlayerId {
		get {return s_nPlayerId;}
		set {s_nPlayerId = value;}
	}

	/// <summary>
	/// Level of the player before the game; the save callback subtracts it from the server's new
	/// level to get levelupCnt.
	/// </summary>
	public static int s_nPlayerLevel = 1;
	static public int PlayerLevel {
		get {return s_nPlayerLevel;}
		set {s_nPlayerLevel = value;}
	}

	public static IndividualTrainingData s_TrainingData;
	public static IndividualTrainingData TrainingData {
		get {return s_TrainingData;}
		set {s_TrainingData = value;}
	}

	public static int s_nUserParamCurExp;
	static public int CurExp {
		get {return s_nUserParamCurExp;}
		set {s_nUserParamCurExp = value;}
	}
	public static int s_nUserParamNextExp = 100;
	static public int NextExp {
		get {return s_nUserParamNextExp;}
		set {s_nUserParamNextExp = value;}
	}

	public static OwnedFootballerData m_Player;
	static public OwnedFootballerData Player {
		get {return m_Player;}
		set {m_Player = value;}
	}

	public static int s_nGetExpMin;
	static public int GetExpMin {
		get {return s_nGetExpMin;}
		set {s_nGetExpMin = value;}
	}
	public static int s_nGetExpMax;
	static public int GetExpMax {
		get {return s_nGetExpMax;}
		set {s_nGetExpMax = value;}
	}

	public static float s_nCoefficientExp;
	static public float CoefficientExp {
		get {return s_nCoefficientExp;}
		set {s_nCoefficientExp = value;}
	}

	public static int s_nExpUp;
	static public int ExpUp {
		get {return s_nExpUp;}
		set {s_nExpUp = value;}
	}

	/// <summary>
	/// Sets the per-instance ball array sizes through field initializers. Those arrays are built
	/// when the component is created, so changing this value afterwards does not resize an existing
	/// instance.
	/// </summary>
	private static int s_nInitBallNum = 2;

	/// <summary>
	/// Resets the transaction id, player id, level, the two exp values, the player and the ball
	/// count, and re-enables the shared UI input. TrainingData, the exp bounds, CoefficientExp,
	/// ExpUp and the send parameters keep their values. NextExp becomes 0 here, not its initial
	/// 100.
	/// </summary>
	public static void Clean() {
		s_strTransactionId = null;

		s_nPlayerId = -1;
		s_nPlayerLevel = 1;
		s_nUserParamCurExp = 0;
		s_nUserParamNextExp = 0;
		m_Player = null;
		s_nInitBallNum = 2;

		SimpleButton.Enable = true;
		CoverFlowList.Enable = true;
		Sound.AudioListner = false;
	}
	#endregion // PARAM_TRANSFER

	#region VAR
	//ミニゲーム用パラメータ
	public UIPanelManager m_uiPanelManager;
	/// <summary>
	/// Ring index of the next slot StartBall tries, plus totals of balls scored (Excellent or Good)
	/// and balls launched. MinigameMainMode resets both totals when play starts.
	/// </summary>
	private int m_nBallIndex;
	private int m_nHitBallCount;
	private int m_nFlyBallCount;


	private GameObject m_objBallPoint;
	/// <summary>
	/// Pending judgement for the latest tapped ball. It is a single shared value, so the ball
	/// removed next is scored with whatever judgement was set last.
	/// </summary>
	private enum REQ_BALL_POINT
	{	// enum型継承が制限された
		NONE	= 0,
		EX		= 1,
		GOOD	= 2,
		MISS	= 3,
	};
	private REQ_BALL_POINT m_nRequestBallPoint;
	/// <summary>
	/// Frames left before the result popup is destroyed and the next ball is launched; BallProc
	/// counts it down once per frame.
	/// </summary>
	private int m_nCurDispBallPointCount;

	public GameObject m_objTarget;
	public Renderer m_GoalTouchArea;
	/// <summary>
	/// Cached once in Start; BallProc tests the tap's world point against it to decide whether a
	/// Good is allowed.
	/// </summary>
	private Bounds m_GoalBounds;
	/// <summary>
	/// Aim point chosen by StartBall. BallProc moves the target marker here and uses it as the
	/// destination of hit shots.
	/// </summary>
	private Vector3 m_vTargetPos;
	public GameObject m_objBallPrefub;
	public GameObject m_objHitPerticlePrefub;
	public GameObject m_objExcellentPerticlePrefub;
	public GameObject m_objGoodPerticlePrefub;
	public GameObject m_objGoodPrefub;
	public GameObject m_objExcellentPrefub;
	public GameObject m_objMissPrefub;
	public GameObject m_objCount3;
	public GameObject m_objCount2;
	public GameObject m_objCount1;
	public GameObject m_objStart;
	public GameObject m_objFinish;
	public Camera m_camDef;
	private int m_nBallNum = s_nInitBallNum;
	private int[] m_nBallState = new int[s_nInitBallNum];
	private int[] m_nBallCount = new int[s_nInitBallNum];
	/// <summary>
	/// Per-slot velocity (x, y, z) in world units per second, and rotation data: three axis
	/// components plus an angle in degrees that BallProc grows every frame.
	/// </summary>
	private float[,] m_fBallSpeed = new float[s_nInitBallNum, 3];
	private float[,] m_fBallRot = new float[s_nInitBallNum, 4];
	private GameObject[] m_objBall = new GameObject[s_nInitBallNum];
	private int m_nScorePoint;
	private int m_nResultPoint;
	private int m_nCount;
	private int m_nSubCount;
	/// <summary>
	/// Remaining play time in milliseconds. SetTimerWindow displays it and the play phase counts it
	/// down.
	/// </summary>
	private float m_fTimer;
	private float m_fOldTime;
	/// <summary>
	/// True only during a frame whose tap landed inside m_GoalBounds; a frame without a tap clears
	/// it.
	/// </summary>
	private bool m_bGaolTouch;
	private float m_fOldFpsTime;
	private int m_nFrame;

	public GameObject[] timeObject;
	public Texture2D[] timeCountTexture;
	public GameObject[] scoreObject;
	public Texture2D[] scoreCountTexture;

	/// <summary>
	/// Range in world units for picking the aim point at depth m_fTargetZ.
	/// </summary>
	public readonly float m_fTargetMinX = -1200.0f;
	public readonly float m_fTargetMaxX = 1200.0f;
	public readonly float m_fTargetMinY = -100.0f;
	public readonly float m_fTargetMaxY = 100.0f;
	public readonly float m_fTargetZ = 6200.0f;
	/// <summary>
	/// Edges of the play area at ball depth. Balls start on one edge, and BallProc removes them
	/// once they pass any edge.
	/// </summary>
	public readonly float m_fLeft = -1500.0f;
	public readonly float m_fTop = -800.0f;
	public readonly float m_fRight = 1500.0f;
	public readonly float m_fBottom = 800.0f;
	/// <summary>
	/// Frames the Excellent, Good or Miss popup stays up; at 30 frames per second that is about one
	/// second.
	/// </summary>
	public readonly int m_nDispBallPointCount = 30;

	/// <summary>
	/// Multiplies ball times and speeds; Start sets it to 4.
	/// </summary>
	private float m_fGameSpeed = 10.0f;
	/// <summary>
	/// Base time unit for a ball. StartBall draws flight frames from [T, 2T) times game speed, and
	/// hit shots cover their distance in T divided by game speed seconds (2 / 4 = 0.5 s).
	/// </summary>
	public float m_fUserParamBallT = 2.0f;
	public float m_fUserParamTimeLimit = 30.0f;
	public int m_nExcellentPoint = 5;
	public int m_nGoodPoint = 1;
	/// <summary>
	/// Radii in world units, compared squared in BallProc. A tap within 150 of a ball can give
	/// Excellent, within 250 Good, and within 300 Miss. The tap must also be within 600 of the
	/// target marker for Excellent.
	/// </summary>
	public readonly float m_fExcellentDist = 150.0f;
	public readonly float m_fGoodDist = 250.0f;
	public readonly float m_fBadDist = 300.0f;
	public readonly float m_fInTargetDist = 600.0f;

	private readonly string BGM_READY_GAME = "03_shiai_jyunbi";
	private readonly string BGM_MINIGAME = "02_shiai_tyu";
	private readonly string SE_SHOOT = "22_shoot";
	private readonly string SE_COUNT_DOWN = "23_countdown";
	private readonly string SE_START = "24_start";
	private readonly string SE_EXCELLENT = "30_excellent";
	private readonly string SE_GOOD = "31_good";
	private readonly string SE_MISS = "25_miss";

	//シーケンス用パラメータ
	private int m_nMode = MODE_NONE;
	/// <summary>
	/// The next mode takes effect only at the end of the frame, in ChangeModeProc.
	/// </summary>
	private int m_nNextMode = MODE_NONE;
	private int m_nSubMode = MODE_NONE;

	/// <summary>
	/// Depth at which balls fly and at which taps are projected for ball hit tests.
	/// </summary>
	private float m_fBallZ = 750.0f;

	/// <summary>
	/// Filled during SEND_DATA and handed to the next scene in END.
	/// </summary>
	private MinigameResult gameresult = new MinigameResult();

	#endregion // VAR

	/// <summary>
	/// Counts frames and restarts the count every s_fINTERVAL seconds of real time. The first call
	/// only records the start time.
	/// </summary>
	void CheckFps ()
	{
		if (m_fOldFpsTime == 0.0f) {
			m_fOldFpsTime = Time.realtimeSinceStartup;
			return;
		}

		m_nFrame++;
		float fDelta = Time.realtimeSinceStartup - m_fOldFpsTime;
		if (fDelta >= s_fINTERVAL) {
			m_fOldFpsTime = Time.realtimeSinceStartup;
			m_nFrame = 0;
		}
	}

	void Awake()
	{
		GameStateManager.SetUseFullScreen ( true );
		CameraUtility.setupCamera();
	}

	// Use this for initialization
	void Start ()
	{
		// On any scene change, turns off the listener flag and swaps back to the default BGM.
		GameStateManager.OnChangeScene = (GameScene next) => {
			Sound.AudioListner = false;
			Sound.StopBgm();
			Sound.PlayBgm(GameStateManager.DEFAULT_BGM_PLAY);
			return true;
		};
		SimpleButton.Enable = true;
		CoverFlowList.Enable = true;

		// Bounds is a struct, so this is a snapshot; later moves of the goal area are not
		// reflected.
		m_GoalBounds = m_GoalTouchArea.bounds;

		// Overrides the field initializer of 10; speeds and flight frames are scaled by 4.
		m_fGameSpeed = 4.0f;
		m_nExcellentPoint = GameConstantDataManager.Get("SELF_TRANING_EXCELLENT_POINT").intValue;
		m_nGoodPoint = GameConstantDataManager.Get("SELF_TRANING_GOOD_POINT").intValue;

		Sound.AudioListner = false;

		m_uiPanelManager.BringIn( 0 );

		m_nMode = MODE_INIT_DATA;
		m_nNextMode = MODE_INIT_DATA;
		m_nCount = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		CheckFps();

		MiniGameMainProc ();
	}

	//--------------------------------------
	private void MiniGameMainProc ()
	{
		// Runs the current mode's handler, then applies any requested mode change. Each handler
		// sees m_nCount == 0 exactly on its first frame in a mode.
		switch ( m_nMode ) {
		case MODE_INIT_DATA:
			MinigameInitMode();
			break;
		case MODE_PREPARE:
			MinigamePrepareMode();
			break;
		case MODE_MAIN:
			MinigameMainMode();
			break;
		case MODE_RESULT:
			MinigameResultMode();
			break;
		case MODE_SEND_DATA:
			MinigameSendDataMode();
			break;
		case MODE_END:
			MinigameEndMode();
			break;
		}

		ChangeModeProc ();

		return;
	}

	/// <summary>
	/// Only records the request, so the current mode's handler finishes its frame before the
	/// switch.
	/// </summary>
	private void ChangeMode(int nMode)
	{
		m_nNextMode = nMode;
	}

	/// <summary>
	/// m_nCount counts frames spent in the current mode and goes back to 0 when a new mode takes
	/// over, so the next handler's first-frame block runs.
	/// </summary>
	private void ChangeModeProc()
	{
		m_nCount++;
		if ( m_nNextMode != m_nMode ) {
			m_nMode = m_nNextMode;
			m_nCount = 0;
		}
		return;
	}

	//---------------------------------
	private void MinigameInitMode ()
	{
		if ( m_nCount == 0 ) {
			m_uiPanelManager.BringIn( 0 );
			InitBall ();
			Sound.PlayBgm (BGM_READY_GAME);
			// Goes straight to MAIN on the first frame.
			ChangeMode ( MODE_MAIN );
		}
		return;
	}
	/// <summary>
	/// Public entry that requests MAIN; the switch happens at the end of the frame.
	/// </summary>
	public void PushMinigameStart () 
	{
		ChangeMode ( MODE_MAIN );
	}
	//--------------------------------------
	private void MinigamePrepareMode ()
	{
		// Sets up on entry and shows UI panel 1; it stays in this mode until something calls
		// ChangeMode.
		if ( m_nCount == 0 ) {
			InitBall ();
			Sound.PlayBgm (BGM_READY_GAME);

			m_uiPanelManager.BringIn( 1 );
		}
		return;
	}

	/// <summary>
	/// Frees every slot and destroys the ball objects and the popup. Unity's Destroy takes no
	/// action when the reference is null.
	/// </summary>
	private void InitBall()
	{
		for ( int i = 0; i < m_nBallNum; i++ ) {
			m_nBallCount[i] = 0;
			m_nBallState[i] = BALL_ST_NONE;
			UnityEngine.Object.Destroy( m_objBall[i] );
		}
		UnityEngine.Object.Destroy( m_objBallPoint );
	}

	private void StartBall ()
	{
		int i = m_nBallIndex;

		// Launches only when the slot at the ring index is free, but the index advances either
		// way. With 2 slots, a call while slot 0 is busy just moves on to slot 1 for the next
		// call.
		if ( m_nBallState[i] == BALL_ST_NONE ) {
			m_nBallCount[i] = 0;
			m_nBallState[i] = BALL_ST_NONE;
			// Flight length in frames, kept in m_nBallCount. With T = 2 and speed 4, fRandT lies
			// in [8, 16) and the count becomes 9 to 16.
			float fRandT = UnityEngine.Random.Range( m_fUserParamBallT, m_fUserParamBallT * 2.0f ) * m_fGameSpeed;
			m_nBallCount[i] = (int)(fRandT + 1.0f);
			if ( fRandT <= 0.1f ) {
				fRandT = 0.1f;
			}
			// Float range [0, 3.9) truncated to int gives 0 to 3, one per start edge.
			int nRandStart = (int)UnityEngine.Random.Range( 0.0f, 3.9f );
			float x0 = 0, y0 = 0, x1 = 0, y1 = 0;
			float tx = 0, ty = 0;
			float fCenter = (m_fLeft + m_fRight) * 0.5f;
			switch ( nRandStart ) {
				default:
				case 0:		// up
					x0 = UnityEngine.Random.Range( m_fLeft, m_fRight );
					y0 = m_fTop;
					x1 = UnityEngine.Random.Range( m_fLeft, m_fRight );
					y1 = m_fBottom;
					break;
				case 1:		// down
					x0 = UnityEngine.Random.Range( m_fLeft, m_fRight );
					y0 = m_fBottom;
					x1 = UnityEngine.Random.Range( m_fLeft, m_fRight );
					y1 = m_fTop;
					break;
				case 2:		// left
					x0 = m_fLeft;
					y0 = UnityEngine.Random.Range( m_fTop, m_fBottom );
					x1 = m_fRight;
					y1 = UnityEngine.Random.Range( m_fTop, m_fBottom );
					break;
				case 3:		// right
					x0 = m_fRight;
					y0 = UnityEngine.Random.Range( m_fTop, m_fBottom );
					x1 = m_fLeft;
					y1 = UnityEngine.Random.Range( m_fTop, m_fBottom );
					break;
			}
			// The aim point is taken on the opposite half from the start x, so the ball crosses
			// the screen. Starting at x0 = -900 (left of center 0), tx is drawn from [0, 1200).
			if ( x0 < fCenter ) {
				tx = UnityEngine.Random.Range( fCenter, m_fTargetMaxX );
			} else {
				tx = UnityEngine.Random.Range( m_fTargetMinX, fCenter );
			}

			//3D空間における位置計算
			float fRate = m_fBallZ / m_fTargetZ;

			// Replaces the random end point with the aim point scaled from target depth to ball
			// depth. fRate = 750 / 6200 ≈ 0.121, so tx = 1000 gives x1 ≈ 121. ty stays 0, so y1 is
			// 0.
			x1 = tx * fRate;
			y1 = ty * fRate;

			m_vTargetPos.x = tx;
			m_vTargetPos.y = UnityEngine.Random.Range( m_fTargetMinY, m_fTargetMaxY );
			m_vTargetPos.z = m_fTargetZ;
			float dx = x1 - x0;
			float dy = y1 - y0;
			float dl = UnityEngine.Mathf.Sqrt( dx*dx + dy*dy );
			// Velocity is the unit direction from start to end times baseSpeed, times a random
			// factor in [0.75, 1], times game speed. baseSpeed 100 gives 300 to 400 units per
			// second.
			float s = baseSpeed * UnityEngine.Random.Range( 0.75f, 1.0f );
			m_fBallSpeed[i,0] = dx/dl * s * m_fGameSpeed;
			m_fBallSpeed[i,1] = dy/dl * s * m_fGameSpeed;
			m_fBallSpeed[i,2] = 0.0f;

			// Random axis and angle for the ball's spin; BallProc adds to the angle each frame.
			m_fBallRot[i,0] = UnityEngine.Random.Range( 0.0f, 90.0f );
			m_fBallRot[i,1] = UnityEngine.Random.Range( 0.0f, 90.0f );
			m_fBallRot[i,2] = UnityEngine.Random.Range( 0.0f, 90.0f );
			m_fBallRot[i,3] = UnityEngine.Random.Range( 0.0f, 90.0f );
			Quaternion rot = Quaternion.AngleAxis( m_fBallRot[i,3], new Vector3( m_fBallRot[i,0], m_fBallRot[i,1], m_fBallRot[i,2] ) );
			m_nBallState[i] = BALL_ST_BALL;
			m_objBall[i] = (GameObject)Instantiate(
				m_objBallPrefub, new Vector3( x0, y0, m_fBallZ ), rot );

			m_nFlyBallCount++;
		}
		// Advances the ring index so launches alternate slots.
		i++;
		if ( i >= m_nBallNum ) {
			i = 0;
		}
		m_nBallIndex = i;
	}

	private void BallProc ( Vector3 vTouch, bool bTouch )
	{
		// Default tap point is at ball depth. With no tap it is only a placeholder, because
		// distances are checked only when bTouch is true.
		vTouch.z = m_fBallZ;
		Vector3 vTouchWorld = vTouch;		// ボール位置の場合
		Vector3 vTargetPos = m_objTarget.transform.position;
		bool bExitBall = false;
		bool bTargetArea = false;

		// タッチ位置がターゲットエリア内か？
		if ( bTouch ) {
			// Projects the tap at target depth to test it against the target marker and the goal
			// bounds, then projects again at ball depth for the per-ball distance checks.
			vTouch.z = m_fTargetZ;
			vTouchWorld = m_camDef.ScreenToWorldPoint( vTouch );
			float fDX = vTargetPos.x - vTouchWorld.x;
			float fDY = vTargetPos.y - vTouchWorld.y;
			float fDist = fDX * fDX + fDY * fDY;
			float fInTargetDist = m_fInTargetDist * m_fInTargetDist;
			if ( fDist < fInTargetDist ) {
				bTargetArea = true;
			}
			if ( m_GoalBounds.Contains( vTouchWorld ) ) {
				m_bGaolTouch = true;
			}
			vTouch.z = m_fBallZ;
			vTouchWorld = m_camDef.ScreenToWorldPoint( vTouch );
		} else {
			m_bGaolTouch = false;
		}

		// Moves each active ball by velocity times deltaTime, judges a tap against balls still in
		// flight, then counts down and removes balls that have left the area.
		for ( int i = 0; i < m_nBallNum; i++ ) {
			if ( m_nBallState[i] != BALL_ST_NONE ) {
				if ( m_objBall[i] )
				{
					bExitBall = true;
					Vector3 vBall = m_objBall[i].transform.position;
					float fRotSpeed = 2.0f;
					vBall.x += m_fBallSpeed[i,0] * UnityEngine.Time.deltaTime;
					vBall.y += m_fBallSpeed[i,1] * UnityEngine.Time.deltaTime;
					// Judged balls spin faster. A hit ball also moves in z toward the goal. A
					// missed ball creeps one unit in z per frame and speeds up in x and y by 5%
					// per frame.
					if ( m_nBallState[i] == BALL_ST_HIT ) {
						fRotSpeed = 30.0f;
						vBall.z += m_fBallSpeed[i,2] * UnityEngine.Time.deltaTime;
					} else if ( m_nBallState[i] == BALL_ST_MISS ) {
						fRotSpeed = 30.0f;
						vBall.z += 1.0f;
						m_fBallSpeed[i,0] *= 1.05f;
						m_fBallSpeed[i,1] *= 1.05f;
					} else if ( bTouch ) {
						float fDX = vBall.x - vTouchWorld.x;
						float fDY = vBall.y - vTouchWorld.y;
						float fDist = fDX * fDX + fDY * fDY;
						float fGoodDist = m_fGoodDist * m_fGoodDist;
						float fExcellentDist = m_fExcellentDist * m_fExcellentDist;
						float fBadDist = m_fBadDist * m_fBadDist;
						bool bHit = false;

						// Excellent shot: velocity is the aim point divided by T times game speed,
						// so every 0.5 s the ball moves by a vector equal to m_vTargetPos.
						if ( fDist < fExcellentDist && bTargetArea ) {
							if ( m_nBallState[i] == BALL_ST_BALL ) {
								m_nRequestBallPoint = REQ_BALL_POINT.EX;
								bHit = true;
							} else if ( m_nBallState[i] == BALL_ST_OJAMA ) {
								m_nRequestBallPoint = REQ_BALL_POINT.MISS;
							}
							m_nBallState[i] = BALL_ST_HIT;
							float vT = m_fUserParamBallT;	// 落下するまでの時間[sec]
							m_fBallSpeed[i,0] = m_vTargetPos.x / vT * m_fGameSpeed;	// GameSpeedの分だけ必要速度が増加する。
							m_fBallSpeed[i,1] = m_vTargetPos.y / vT * m_fGameSpeed;	// GameSpeedの分だけ必要速度が増加する。
							m_fBallSpeed[i,2] = m_vTargetPos.z / vT * m_fGameSpeed;	// GameSpeedの分だけ必要速度が増加する。
						} else if ( fDist < fGoodDist && m_bGaolTouch ) {
							if ( m_nBallState[i] == BALL_ST_BALL ) {
								m_nRequestBallPoint = REQ_BALL_POINT.GOOD;
								bHit = true;
							} else if ( m_nBallState[i] == BALL_ST_OJAMA ) {
								m_nRequestBallPoint = REQ_BALL_POINT.MISS;
							}
							m_nBallState[i] = BALL_ST_HIT;
							// ランダムで決まったポイントに着弾するようにする。
							float fRange = UnityEngine.Random.Range( 400.0f, 800.0f );
							// Good shot lands on a circle of random radius r in [400, 800) around
							// the aim point. For r = 500 and dx = 300, dy = ±400. The int
							// Range(-10, 10) gives -10 to 9, and 11 of those 20 values pick the
							// negative root.
							float fDeltaX = UnityEngine.Random.Range( -fRange, fRange );
							float fDeltaY = fRange * fRange - fDeltaX * fDeltaX;
							if ( fDeltaY > 0.0f ) {
								int nRand = UnityEngine.Random.Range( -10, 10 );
								fDeltaY = UnityEngine.Mathf.Sqrt( fDeltaY );
								if ( nRand <= 0 ) {
									fDeltaY = -fDeltaY;
								}
							}
							fDeltaX += m_vTargetPos.x;
							fDeltaY += m_vTargetPos.y;
							float vT = m_fUserParamBallT;	// 落下するまでの時間[sec]
							m_fBallSpeed[i,0] = fDeltaX / vT * m_fGameSpeed;	// GameSpeedの分だけ必要速度が増加する。
							m_fBallSpeed[i,1] = fDeltaY / vT * m_fGameSpeed;	// GameSpeedの分だけ必要速度が増加する。
							m_fBallSpeed[i,2] = m_vTargetPos.z / vT * m_fGameSpeed;	// GameSpeedの分だけ必要速度が増加する。
						} else if ( fDist < fBadDist ) {
							m_nRequestBallPoint = REQ_BALL_POINT.MISS;
							m_nBallState[i] = BALL_ST_MISS;
							float fSpeedTmp = m_fBallSpeed[i,0];
							m_fBallSpeed[i,0] = m_fBallSpeed[i,1];
							if ( fSpeedTmp < 0.0f ) {
								fSpeedTmp = -fSpeedTmp;
							}
							m_fBallSpeed[i,1] = fSpeedTmp;
						}

						if ( bHit ) {
							Instantiate ( m_objHitPerticlePrefub, m_objBall[i].transform.position, Quaternion.identity );
							//use touch se
							Sound.PlaySe (SE_SHOOT);
						}
					}
					// update ball
					m_objBall[i].transform.position = vBall;
					m_fBallRot[i,3] += fRotSpeed;
					m_objBall[i].transform.rotation =
						Quaternion.AngleAxis( m_fBallRot[i,3], new Vector3( m_fBallRot[i,0], m_fBallRot[i,1], m_fBallRot[i,2] ) );
				}
				// The countdown is frame-based. With T = 2, removal is allowed only after the
				// count drops below 1, which is 9 to 16 frames after launch.
				m_nBallCount[i]--;
				Vector3 vBall2 = m_objBall[i].transform.position;
				// A ball is removed once it leaves the x/y area or comes within 1000 of target
				// depth (z ≥ 5200).
				if ( m_nBallCount[i] < (m_fUserParamBallT * 0.5f) ) {
					if (
						vBall2.x < m_fLeft || vBall2.x > m_fRight ||
						vBall2.y < m_fTop || vBall2.y > m_fBottom ||
						vBall2.z >= m_fTargetZ-1000
						)
					{
						// A judged ball shows the popup and scores by the shared judgement:
						// Excellent adds m_nExcellentPoint, Good adds m_nGoodPoint, and Miss adds
						// nothing.
						if ( m_nBallState[i] == BALL_ST_HIT ||
							 m_nBallState[i] == BALL_ST_MISS )
						{
							DestroyObject (m_objBallPoint);
							Quaternion rot = Quaternion.AngleAxis (90, new Vector3 (1,0,0));
							Quaternion rot2 = Quaternion.AngleAxis (180, new Vector3 (0,0,1));
							Vector3 pos = new Vector3(0,0,1);
							m_nCurDispBallPointCount = m_nDispBallPointCount;
							if ( m_nRequestBallPoint == REQ_BALL_POINT.EX ) {
								m_objBallPoint = (GameObject)Instantiate(m_objExcellentPrefub, pos, rot*rot2);
								m_nScorePoint += m_nExcellentPoint;
								m_nHitBallCount++;
								excellentCnt++;
								Instantiate ( m_objExcellentPerticlePrefub, new Vector3(vBall2.x, vBall2.y, m_fTargetZ-500), Quaternion.identity );
								Sound.PlaySe (SE_EXCELLENT);
							} else if ( m_nRequestBallPoint == REQ_BALL_POINT.GOOD ) {
								m_objBallPoint = (GameObject)Instantiate(m_objGoodPrefub, pos, rot*rot2);
								m_nScorePoint += m_nGoodPoint;
								m_nHitBallCount++;
								goodCnt++;
								Instantiate ( m_objGoodPerticlePrefub, new Vector3(vBall2.x, vBall2.y, m_fTargetZ-500), Quaternion.identity );
								Sound.PlaySe (SE_GOOD);
							} else if ( m_nRequestBallPoint == REQ_BALL_POINT.MISS ) {
								m_objBallPoint = (GameObject)Instantiate(m_objMissPrefub, pos, rot*rot2);
								missCnt++;
								Sound.PlaySe (SE_MISS);
							}
						} else {
							// A ball that left without being judged launches the next ball at
							// once; judged balls wait for the popup countdown.
							StartBall ();
						}
						// Frees the slot so StartBall can reuse it.
						m_nBallState[i] = BALL_ST_NONE;
						UnityEngine.Object.Destroy( m_objBall[i] );
					}
				}
			}
		}

		// ターゲットの表示非表示
		if ( bExitBall ) {
			// The target marker is shown only while at least one active slot still has a ball
			// object.
			m_objTarget.SetActive( true );
			m_objTarget.transform.localPosition = m_vTargetPos;
		} else {
			m_objTarget.SetActive( false );
		}

		// ボールヒットエフェクトの有効化
		if ( m_nCurDispBallPointCount > 0 ) {
			// When the popup's frame count reaches zero, the popup is removed, the judgement is
			// cleared and the next ball is launched.
			m_nCurDispBallPointCount--;
			if ( m_nCurDispBallPointCount <= 0 ) {
				DestroyObject (m_objBallPoint);
				m_nRequestBallPoint = REQ_BALL_POINT.NONE;
				StartBall ();
			}
		}

		return;
	}

	//---------------------------
	int excellentCnt = 0;
	int goodCnt = 0;
	int missCnt = 0;
	int baseSpeed = 0;
	float wait;

	/// <summary>
	/// Sub-modes: 0 to 3 are the "3", "2", "1" and start cues, about one second each. 4 is play and
	/// 5 is the finish screen. m_nSubCount counts frames in the current sub-mode.
	/// </summary>
	private void MinigameMainMode()
	{
		if ( m_nCount == 0 ) {
			m_nHitBallCount = 0;
			m_nFlyBallCount = 0;
			GameStateManager.SetUseFullScreen(true);
			Sound.PlayBgm (BGM_MINIGAME);
			m_uiPanelManager.BringIn( 2 );

			m_nCount = 0;
			m_nSubMode = 0;
			m_nSubCount = 0;
			baseSpeed = 100;

			// Without TrainingData, the inspector time limit and a base speed of 100 are used.
			if(TrainingData != null)
			{

				m_fUserParamTimeLimit = (float)TrainingData.timelimit;
				baseSpeed = TrainingData.speed;
			}
			// Timer is kept in milliseconds: a 30 s limit starts at 30000.
			m_fTimer = m_fUserParamTimeLimit * 1000f;
			m_objCount3.SetActive (false);
			m_objCount2.SetActive (false);
			m_objCount1.SetActive (false);
			m_objStart.SetActive (false);
			m_objFinish.SetActive (false);
			wait = 0f;
		}

		// nPrevMode holds the sub-mode for the next frame; the bookkeeping at the end of this
		// method compares it with m_nSubMode.
		int nPrevMode = m_nSubMode;
		switch ( nPrevMode )
		{
		case 0:	// Count3
		case 1:	// Count2
		case 2:	// Count1
		case 3:	// Start
			if ( m_nSubCount == 0 ) {
				if ( nPrevMode == 0 ) {
					m_objCount3.SetActive (true);
					Sound.PlaySe (SE_COUNT_DOWN);
				} else if ( nPrevMode == 1 ) {
					m_objCount2.SetActive (true);
					Sound.PlaySe (SE_COUNT_DOWN);
				} else if ( nPrevMode == 2 ) {
					m_objCount1.SetActive (true);
					Sound.PlaySe (SE_COUNT_DOWN);
				} else if ( nPrevMode == 3 ) {
					m_objStart.SetActive (true);
					Sound.PlaySe (SE_START);
				}
			}

			// Cues advance on accumulated deltaTime, not on frames, so frame rate does not change
			// their length.
			wait += Time.deltaTime;
			if ( wait > 1f ) {
				if ( nPrevMode == 0 ) {
					m_objCount3.SetActive (false);
				}
				if ( nPrevMode == 1 ) {
					m_objCount2.SetActive (false);
				}
				if ( nPrevMode == 2 ) {
					m_objCount1.SetActive (false);
				}
				if ( nPrevMode == 3 ) {
					m_objStart.SetActive (false);
					// The first ball is launched when the start cue is hidden.
					StartBall ();
				}
				++nPrevMode;
				wait = 0f;
			}
			break;
		case 4:
			if ( m_nSubCount == 0 ) {
				// Stores the real-time reference on the first play frame, so the time spent in the
				// countdown is not charged to the timer.
				m_fOldTime = UnityEngine.Time.realtimeSinceStartup;
			}
			Vector3 vTouch = new Vector3( 0, 0, 0 );
			bool bTouch = false;
			// A mouse press that frame wins; otherwise the first touch in Began phase is used.
			// Only one tap is handled per frame.
			if ( UnityEngine.Input.GetMouseButtonDown( 0 ) ) {
				vTouch = UnityEngine.Input.mousePosition;
				bTouch = true;
			} else {
				int nNumTouch = UnityEngine.Input.touchCount;
				for ( int i = 0; i < nNumTouch; ++i ) {
					UnityEngine.Touch tTouch = UnityEngine.Input.GetTouch( i );
					if ( tTouch.phase == UnityEngine.TouchPhase.Began ) {
						vTouch = tTouch.position;
						bTouch = true;
						break;
					}
				}
			}
			BallProc ( vTouch, bTouch );
			float fTime = Time.realtimeSinceStartup;
			// Real-time delta in milliseconds. A gap of 5000 ms or more, such as after a suspend,
			// is ignored so the timer does not jump.
			float fDelta = (fTime - m_fOldTime) * 1000.0f;
			m_fOldTime = fTime;
			if ( fDelta < 5000 ) {
				m_fTimer -= fDelta;
			}
			// Clamps the timer to 0, clears all balls and moves to the finish screen.
			if ( m_fTimer <= 0.0f ) {
				m_fTimer = 0.0f;
				InitBall ();
				++nPrevMode;
				Sound.PlaySe (SE_START);
			}
			break;
		case 5:
			// On entry shows Finish and destroys any ball objects that remain; SEND_DATA is
			// requested after 5 s.
			if ( m_nSubCount == 0 ) {
				m_objFinish.SetActive (true);
				for ( int i = 0; i < m_nBallNum; i++ ) {
					UnityEngine.Object.Destroy( m_objBall[i] );
				}
				UnityEngine.Object.Destroy( m_objBallPoint );
				wait = 0f;
			}

			wait += Time.deltaTime;
			if(wait > 5f)
				ChangeMode ( MODE_SEND_DATA );


			break;
		default:
			break;
		}

		SetScoreWindow (m_nScorePoint);
		SetTimerWindow ((int)m_fTimer);

		// さぶまかー
		if ( m_nSubMode == nPrevMode ) {
			// m_nSubCount is back to 0 on the first frame of a new sub-mode, which is what each
			// sub-mode's entry block checks.
			m_nSubCount++;
		} else {
			m_nSubCount = 0;
		}
		m_nSubMode = nPrevMode;
	}

	void SetTimerWindow(int _time)
	{
		// Turns milliseconds into two digit pairs: whole seconds and hundredths. 12345 gives 12
		// and 34. Each digit indexes timeCountTexture.
		int _min = _time / 1000;
		int _sec = (_time / 10) % 100;
		int number;
		number = (_min/10);
		timeObject[0].GetComponent<Renderer>().material.mainTexture = timeCountTexture[number];
		number = (_min%10);
		timeObject[1].GetComponent<Renderer>().material.mainTexture = timeCountTexture[number];
		number = (_sec/10);
		timeObject[2].GetComponent<Renderer>().material.mainTexture = timeCountTexture[number];
		number = (_sec%10);
		timeObject[3].GetComponent<Renderer>().material.mainTexture = timeCountTexture[number];
	}

	void SetScoreWindow(int _score)
	{	
		
		// Ones digit is always drawn, and higher digits are shown only once the score reaches
		// them. 347 shows 3, 4, 7 with the thousands digit hidden. Scores of 10000 or more show
		// their last four digits.
		int _score2 = _score;
		scoreObject[0].GetComponent<Renderer>().material.mainTexture = scoreCountTexture[_score2%10];
		
		if(_score >= 10)
		{
			_score2 /= 10;
			scoreObject[1].GetComponent<Renderer>().enabled = true;
			scoreObject[1].GetComponent<Renderer>().material.mainTexture = scoreCountTexture[_score2 % 10];
		}
		else
		{
			scoreObject[1].GetComponent<Renderer>().enabled = false;
		}

		if(_score >= 100)
		{
			_score2 /= 10;
			scoreObject[2].GetComponent<Renderer>().enabled = true;
			scoreObject[2].GetComponent<Renderer>().material.mainTexture = scoreCountTexture[_score2 % 10];
		}
		else
		{
			scoreObject[2].GetComponent<Renderer>().enabled = false;
		}

		if(_score >= 1000)
		{
			_score2 /= 10;
			scoreObject[3].GetComponent<Renderer>().enabled = true;
			scoreObject[3].GetComponent<Renderer>().material.mainTexture = scoreCountTexture[_score2 % 10];
		}
		else
		{
			scoreObject[3].GetComponent<Renderer>().enabled = false;
		}
	}

	//---------------------------
	private void MinigameResultMode()
	{
		return;
	}
	//---------------------------
	private void MinigameSendDataMode()
	{
		// Runs only on the first frame of SEND_DATA; the server callback then moves the game on.
		if ( m_nCount == 0 ) {
			m_nResultPoint = GetMiniGameExp();

			// Without a transaction id, no request is sent and the game goes straight to END.
			if(TransactionId != null)
			{
				sendParameterSave.transaction_id = TransactionId;
				sendParameterSave.user_footballer_id = PlayerId;
				sendParameterSave.experience = m_nResultPoint;
				sendParameterSave.coefficient_point = (int)CoefficientExp;

				gameresult.clubLevelupCnt = 0;
				gameresult.supporterCnt = 0;

				// Exp multiplier is 1 unless the tutorial is done and a double-exp campaign is
				// active today. In that case the campaign's target_id is used, for example 2 to
				// double getExp.
				ExpUp = 1;
				if(GameStateManager.UserData.Value.IsCompletedTutorial()) {
					var today = GameStateManager.GetCurrentTime();
					if(CampaginSchedulesDataManager.IsExpDouble(today)) {
						int id = GameConstantDataManager.Get("CAMPAIGN_TYPE_EXP_UP").intValue;
						CampaginSchedulesData c = CampaginSchedulesDataManager.GetSchduleData(today, id);
						if(c != null) {
							ExpUp = c.target_id;
						}
					}
				}
				// The first lambda handles the server reply, and OnCallbackErrorDialog handles
				// transport errors.
				new MessageMiniGameSaveState(
					sendParameterSave,
					(Network.Message message) => {
					MessageMiniGameSaveState res = (MessageMiniGameSaveState)message;

					// On success the send parameters are replaced with a fresh object, and the
					// user data and the matching owned footballer are updated from the reply.
					if(message.IsSuccess) {
						sendParameterSave = new MessageMiniGameSaveState.SendParameter();
						UserData u = GameStateManager.UserData.Value;
						if(u != null && res.MyData != null) {
							// Copies the server's tutorial2 values into the existing local object,
							// then puts that object back after UpdateData. The local instance is
							// kept but holds the server's values.
							Tutorial2State t2 = u.tutorial2;
							t2.CopyFrom(res.MyData.tutorial2);
							// Club level gain is the reply's level minus the level held before
							// UpdateData. The supporter count is read for that earlier level and
							// scaled by the coefficient.
							gameresult.clubLevelupCnt = res.MyData.level - u.level;
							gameresult.supporterCnt = ClubLevelDataManager.Get(u.level).individual_training_supporter_cnt * (int)CoefficientExp;
							GameStateManager.UserData.UpdateData(res.MyData);
							GameStateManager.UserData.Value.tutorial2 = t2;
						}
						// Finds the owned footballer with the reply's id and copies its level
						// fields. The result is filled and END is requested only when a match is
						// found.
						OwnedFootballerData of = res.OwnedFootballer;
						var id = of.id;
						var us = GameStateManager.OwnedFootballerData.Value;
						if(us != null) {
							foreach(var u2 in us) {
								OwnedFootballerData of2 = u2.Value;
								if(of2.id == id) {
									of2.bonus_point = of.bonus_point;
									of2.level = of.level;
									of2.level_experience = of.level_experience;
									of2.SetupMyTeam();
									of2.levelData.AfterSetup();
									gameresult.ownedData = of;
									gameresult.levelupCnt = of2.level - s_nPlayerLevel;
									gameresult.score = m_nScorePoint;
									gameresult.getExp = m_nResultPoint * ExpUp;
									gameresult.excellentCnt = excellentCnt;
									gameresult.goodCnt = goodCnt;
									// In both branches END is requested; when the coefficient
									// differs from the training scene's value, that value is
									// overwritten first.
									if(CoefficientExp != SelfTrainingScene.trainingVal)
									{
										SelfTrainingScene.trainingVal = (int)CoefficientExp;
										ChangeMode(MODE_END);
									}
									else
									{
										ChangeMode(MODE_END);
									}

									return true;
								}
							}
						}
					}
					else {
						if(res.IsInvalidTransaction) {
							return false;
						}
						else if(res.IsConficientUpOutOfPeriod) {
							// Coefficient campaign outside its period: the coefficient falls back
							// to the current campaign's target_id, or otherwise to the game
							// constant.
							var c = CampaginSchedulesDataManager.GetSelfTraningCoefficientUpData(GameStateManager.GetCurrentTime());
							if(c != null) {
								CoefficientExp = c.target_id;
							}
							else {
								CoefficientExp = GameConstantDataManager.Get("SELF_TRANING_COEFFICIENT_POINT").intValue;
							}
							// Sets the frame count back to 0, the value at which this mode's send
							// block runs.
							m_nCount = 0;
							return true;
						}
					}
					return false;
				}, OnCallbackErrorDialog
				).Send();
			} else {
				ChangeMode(MODE_END);
			}
		}
	}

	/// <summary>
	/// On a connection error the same message is sent again and true is returned; any other error
	/// returns false.
	/// </summary>
	private bool OnCallbackErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status){
		if(error == Network.ErrorType.Connect){
			message.Send();
			return true;
		}
		return false;
	}
	private void MinigameEndMode()
	{
		// Hands the result to the next scene once, on the first frame of END.
		if ( m_nCount == 0 ) {
			GameStateManager.SceneDeliveryData = gameresult;
			ReturnSelfTrainingScene();
		}
	}

	private int GetMiniGameExp()
	{
		int getExp = 0;
		// Exp per score point is exp_per_save times the coefficient, or 0 with no TrainingData.
		// Score 12, exp_per_save 3 and coefficient 2 give 72. With no scored hit the result is 0
		// whatever the score.
		float exp = (TrainingData != null ? TrainingData.exp_per_save : 0f) * CoefficientExp;
	
		if(m_nHitBallCount > 0)
		{
			getExp = (int)((m_nScorePoint) * exp);
		}

		return getExp;
	}

	/// <summary>
	/// Resets audio to the default BGM before loading the "SelfTraining" scene.
	/// </summary>
	private void ReturnSelfTrainingScene()
	{
		Sound.AudioListner = false;
		Sound.StopBgm();
		Sound.PlayBgm(GameStateManager.DEFAULT_BGM_PLAY);
		GameStateManager.LoadLevelAndEffect("SelfTraining");
	}
}
