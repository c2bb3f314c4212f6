/*
 * Runs a tutorial challenge board with two levels of nine challenges each. Cleared challenges are
 * tracked as bits in the user's tutorial2 status, and challenges whose effect has been shown are
 * tracked as bits in effect_status. StartScene, StartClearAction, StartClearActionWithClearBits
 * and StartCompleteAction store a callback, reset the masks and step counters, and raise one mode
 * flag. From then on, Update calls one step machine per frame. In each machine, actionStep picks
 * the stage, action_cnt == 0 marks a stage's first frame, and wait accumulates seconds. Dialog,
 * effect and network callbacks move the machine on by setting actionStep and zeroing action_cnt.
 * InitialNewChallenge must run before SetupPanel and the panel handlers, because it sets level and
 * repoints objectPanel to freshly loaded panel objects.
 */
using System;
using UnityEngine;
using System.Collections;

public class Tutorial2Scene : MonoBehaviour
{


	/// <summary>
	/// The result value is 0 at both places in this class that invoke the callback.
	/// </summary>
	public delegate void Callback( int _result ) ;
	/// <summary>
	/// Set by each Start method. It is invoked when a YOUNG complete sequence ends or when the
	/// close button is pressed outside level-up. StartScene(null) clears it during the
	/// rookie-to-young transition.
	/// </summary>
	private Callback callback ;

	public static readonly string PREFAB_PATH = "Tutorial2/Tutorial2Manager";

	/// <summary>
	/// Prefix for every Resources.Load in InitialNewChallenge, so "BG_Rookie" loads from
	/// "Tutorial2/BG_Rookie".
	/// </summary>
	private const string PATH_PREFAB = "Tutorial2/" ;

	/// <summary>
	/// START grows the opening masks. END clears isFade on the following frame, so the active mode
	/// only starts after one extra frame.
	/// </summary>
	private enum FADE_STEP
	{
		NONE,
		START,
		END
	};
	private FADE_STEP fadeStep ;

	/// <summary>
	/// Shared by all three step machines, and each value means something different depending on
	/// which Proc method is running.
	/// </summary>
	private enum STEP
	{
		NONE,
		START,
		STEP1,
		STEP2,
		STEP3,
		STEP4,
		STEP5,
		STEP6,
		STEP7,
		END,
	};
	/// <summary>
	/// Every Start method resets it to START. Proc methods and asynchronous callbacks (dialogs,
	/// effects, saves) change it afterwards.
	/// </summary>
	private STEP actionStep ;

	/// <summary>
	/// Moved along an iTween path during a clear. objectBall2 copies its scale and rotation as an
	/// offset shadow.
	/// </summary>
	public GameObject		objectBall ;
	public GameObject		imageBall ;
	public GameObject		objectBall2 ;
	public GameObject		imageBall2 ;
	public GameObject		objectCrash ;
	public GameObject		imageCrash ;
	/// <summary>
	/// Full-screen overlay, grown in by ProcFade and then faded out by alpha. Its colour is set to
	/// black by each Start method and to orange in clear STEP3.
	/// </summary>
	public GameObject		objectMask ;
	/// <summary>
	/// Lower half of the opening fade. OpenMissionInfo later reuses it as the dim layer behind the
	/// mission info window.
	/// </summary>
	public GameObject		objectMask2 ;
	/// <summary>
	/// Blinking tap prompt for the clear and complete sequences. objctTouchScreen2 is the prompt
	/// blinked during the first-visit intro.
	/// </summary>
	public GameObject		objctTouchScreen ;
	public GameObject		objctTouchScreen2 ;

	/// <summary>
	/// Each effect prefab is paired with a live instance field. The instance is non-null only while
	/// its effect plays and is destroyed and nulled when it ends.
	/// </summary>
	public T2_MissionClear	prefabMissionClear ;
	private T2_MissionClear		objectMissionClear = null;
	public T2_PanelBreak	prefabPanelBreak ;
	private T2_PanelBreak		objectPanelBreak = null ;

	public T2_MissionComplete	prefabMissionComplete ;
	private T2_MissionComplete	objectMissionComplete = null ;

	/// <summary>
	/// Indexed 1..9 by panel number, so each array needs at least ten entries. InitialNewChallenge
	/// overwrites entries 1..9 with children of the loaded panels object.
	/// </summary>
	public GameObject[]		objectPanel ;
	/// <summary>
	/// Indexed by clear_no; StartClearAction flattens the chosen path's node depths before the ball
	/// uses it.
	/// </summary>
	public iTweenPath[]		path_Ball ;
	/// <summary>
	/// For YOUNG, InitialNewChallenge rebinds entries 1..9 to OnClick_Panel10..18.
	/// </summary>
	public LabelButton[]	buttonPanel ;

	/// <summary>
	/// Mode flag for ProcCompleteAction. StartClearAction also raises it to mark that, after the
	/// clear awards are saved, the flow should continue into the complete sequence.
	/// </summary>
	bool isComplete = false ;
	/// <summary>
	/// True when the complete sequence follows directly from a clear, so ProcCompleteAction skips
	/// its mask fade.
	/// </summary>
	bool isCleared = false ;

	/// <summary>
	/// Seconds the two opening masks take to meet and cover the screen.
	/// </summary>
	float FADE_START_WAIT = 0.6f ;

	/// <summary>
	/// Update tests these flags in a fixed order, so a raised isFade always runs before the other
	/// modes.
	/// </summary>
	bool isFade ;
	bool isNormal ;
	bool isClearAction ;
	/// <summary>
	/// Panel number 1..9 being broken. For YOUNG, the challenge number is clear_no + 9.
	/// </summary>
	int clear_no ;
	/// <summary>
	/// True when the first-visit intro should be shown before the board.
	/// </summary>
	bool isStart ;
	/// <summary>
	/// Frames since the current step was entered; 0 means the step's first frame has not run yet.
	/// </summary>
	int	action_cnt ;
	float wait ;
	/// <summary>
	/// BEGINNER is an alias with the same value as ROOKIE (0).
	/// </summary>
	public enum LEVEL {
		ROOKIE = 0 ,
		YOUNG ,
		BEGINNER = ROOKIE ,
	}
	public void Awake()
	{
	}
	public void Start()
	{
	}
	
	/// <summary>
	/// The first raised flag wins. When no flag is raised, for example after the complete sequence
	/// hands control back through the callback, nothing runs.
	/// </summary>
	public void Update()
	{
		if( isFade ){
			ProcFade() ;
		}
		else if( isNormal ){
			ProcNormal() ;
		}
		else if( isClearAction ){
			ProcClearAction() ;
		}
		else if( isComplete ){
			ProcCompleteAction() ;
		}
	}
	
	public void OnDestroy()
	{
	}

	//--------------------------------------------------------------
	// TOP画面
	public bool StartScene( Callback _callback )
	{
		// Opens the board in normal mode behind a fade: the black mask is shown, the tap prompt
		// and crash effect are hidden, and the step machine is reset to START. Always returns
		// true.
		callback = _callback ;
		objectMask.renderer.material.color = Color.black ;
		GameStateManager.DeactivateChildren( objectMask, true ) ;
		GameStateManager.DeactivateChildren( objctTouchScreen, false ) ;
		GameStateManager.DeactivateChildren( objectCrash, false ) ;
		objectMask.SetActiveRecursively( true) ;
		objctTouchScreen.SetActiveRecursively( false) ;
		objectCrash.SetActiveRecursively( false) ;
		// Stops any running tween so a ball path from an earlier clear cannot keep moving.
		iTween.Stop();
		action_cnt = 0 ;
		this.actionStep = STEP.START ;
		isNormal = true ;
		isClearAction = false ;
		isStart = false ;

		// The intro plays when progress is 0, when progress is 1 with both status words still 0,
		// or right after a level-up. When the user is null, no intro plays.
		UserData userData = GameStateManager.UserData.Value ;
		if( userData != null ){
			if( userData.tutorial2.progress == 0 ){
				isStart = true ;
			}
			else if( userData.tutorial2.progress == 1 &&
			         userData.tutorial2.status == 0 &&
			         userData.tutorial2.effect_status == 0 ){
					isStart = true ;
			}
			else if( isLevelUp ){
				isStart = true ;
			}
		}

		// ProcNormal does not start until ProcFade reaches END, because Update checks isFade
		// first.
		isFade = true ;
		fadeStep = FADE_STEP.START ;

		return true ;
	}

	//--------------------------------------------------------------
	// チャレンジクリア時
	// ※初期化してから次の処理へ
	public bool StartClearAction( int _no, Callback _callback, bool inner = false )
	{
		// Maps challenge numbers 1..18 onto panel numbers 1..9. For example, _no 12 gives (11 % 9)
		// + 1 = 3, so young challenge 12 breaks panel 3.
		clear_no = ( ( _no - 1 ) % 9 ) + 1 ;

		// Must happen here because StartClearActionWithClearBits assigns clearBits only after this
		// call returns.
		clearBits = 0 ;

		// InitialNewChallenge instantiates a new set of level objects on every call. The inner
		// path is reached from a dialog after ProcNormal has already run it, so it is skipped
		// there.
		if( !inner ){
			// チャレンジステータスを最新に
			InitialNewChallenge() ;
		}

		callback = _callback ;

		// 玉の軌道調整
		if( path_Ball[ clear_no ] != null ){
			// Every node of the selected path is moved to a depth 10 units below this object's z,
			// so the ball flies at one depth whatever depth the path was authored at.
			float base_z = gameObject.transform.position.z - 10 ;
			for( int idx = 0 ; idx < path_Ball[ clear_no ].nodeCount ; idx++ ){
				Vector3 pos = path_Ball[ clear_no ].nodes[ idx ] ;
				pos.z = base_z ;
				path_Ball[ clear_no ].nodes[ idx ] = pos ;
			}
		}

		objectMask.renderer.material.color = Color.black ;
		GameStateManager.DeactivateChildren( objectMask, true ) ;
		GameStateManager.DeactivateChildren( objctTouchScreen, false ) ;
		GameStateManager.DeactivateChildren( objectCrash, false ) ;
		objectMask.SetActiveRecursively( true) ;
		objctTouchScreen.SetActiveRecursively( false) ;
		objectCrash.SetActiveRecursively( false) ;
		// SetupPanel hides panels whose status bit is set, and this one's bit is already set. It
		// is re-shown afterwards so there is a panel to break.
		SetupPanel() ;
		GameStateManager.DeactivateChildren( objectPanel[ clear_no ], true ) ;
		objectPanel[ clear_no ].SetActiveRecursively( true) ;
		iTween.Stop();
		action_cnt = 0 ;
		this.actionStep = STEP.START ;
		isClearAction = true ;
		isNormal = false ;
		isComplete = false ;

		// Enters complete mode after the awards if the user data reports completion. It also does
		// so when all nine rookie bits (511) are set in status but effect_status is still below
		// 511; for example, status 511 with effect_status 255 gives true.
		UserData userData = GameStateManager.UserData.Value ;
		if( userData != null ){
			// 全クリア状態になっているか
			isComplete = userData.tutorial2.IsComplete() ;
			if( !isComplete ) {
				int statusCompleteStatus = GetRookieCompleteStatus() ;
				isComplete =
					( userData.tutorial2.status == statusCompleteStatus ) &&
					( userData.tutorial2.effect_status < statusCompleteStatus ) ;
			}
		}

		isFade = true ;
		fadeStep = FADE_STEP.START ;

		// Already on the board, so the fade is skipped and the board's mask, buttons, assistant
		// and bar are hidden at once.
		if( inner ){
			// 無理やるので、フェード終了状態で
			isFade = false ;

			GameStateManager.DeactivateChildren( objectMask, false ) ;
			objectMask.SetActiveRecursively( false ) ;
			GameStateManager.DeactivateChildren( panelButtons.gameObject, false ) ;
			panelButtons.gameObject.SetActiveRecursively( false ) ;
			objectsNormal.transform.FindChild( "Assistant" ).gameObject.SetActiveRecursively( false ) ;
			barChallenge.SetActiveRecursively( false ) ;

		}

		return true ;
	}

	//--------------------------------------------------------------
	// チャレンジクリア時
	// ※チャレンジステータスがあるので、初期化せずに次の処理へ
	public bool StartClearActionWithClearBits( int bits, Callback _callback, bool inner = false )
	{
		// bits holds one bit per cleared challenge, with bit 0 for challenge 1 and up to 18 bits.
		// An empty mask returns false and starts nothing.
		if( bits == 0 ){
			return false ;
		}

		// Finds the highest set bit. Bits 1 and 3 (value 0b1010) give max 4, and a set bit 11
		// gives 12, which breaks panel 3.
		int max = 0 ;
		for( int i = 0 ; i < 18 ; ++i ){
			if( ( bits & ( 1 << i ) )  != 0 ){
				max = i + 1 ;
			}
		}

		StartClearAction( max, _callback, inner ) ;
		// Assigned after StartClearAction, which zeroes it. ShowClearAward later ORs every bit
		// here into effect_status, so several clears are recorded with a single animation.
		clearBits = bits ;

		return true ;
	}

	//--------------------------------------------------------------
	// チャレンジ全クリア時
	// ※初期化してから次の処理へ
	public bool StartCompleteAction( Callback _callback )
	{
		// Goes straight into complete mode with a fade. isCleared is false here, so
		// ProcCompleteAction fades the mask rather than skipping it.
		callback = _callback ;
		InitialNewChallenge() ;
		objectMask.renderer.material.color = Color.black ;
		GameStateManager.DeactivateChildren( objectMask, true ) ;
		GameStateManager.DeactivateChildren( objctTouchScreen, false ) ;
		GameStateManager.DeactivateChildren( objectCrash, false ) ;
		objectMask.SetActiveRecursively( true) ;
		objctTouchScreen.SetActiveRecursively( false) ;
		objectCrash.SetActiveRecursively( false) ;
		SetupPanel() ;
		iTween.Stop();
		action_cnt = 0 ;
		this.actionStep = STEP.START ;
		isClearAction = false ;
		isNormal = false ;
		isComplete = true ;
		isCleared = false ;

		isFade = true ;
		fadeStep = FADE_STEP.START ;

		return true ;
	}

	// ロッキー向けチャレンジコンプリートのステータス
	public static int GetRookieCompleteStatus(){
		// 2^9 - 1 = 511: the lower nine bits, one per rookie challenge.
		return (int)System.Math.Pow( 2, 9 ) - 1 ;
	}

	// ヤング向けチャレンジコンプリートのステータス
	public static int GetYoungCompleteStatus(){
		// 2^18 - 1 = 262143: all eighteen challenge bits across both levels.
		return (int)System.Math.Pow( 2, 18 ) - 1 ;
	}

	/// <summary>
	/// Compares the status words as integers, not bit by bit. YOUNG needs both status and
	/// effect_status to be at least 511; a null user gives ROOKIE.
	/// </summary>
	public static LEVEL CheckLevel()
	{
		UserData userData = GameStateManager.UserData.Value ;
		if( userData != null ){
			int overStatus = GetRookieCompleteStatus() ;
			if( overStatus <= userData.tutorial2.status &&
				overStatus <= userData.tutorial2.effect_status ){
				return LEVEL.YOUNG ;
			}
		}
		return LEVEL.ROOKIE ;
	}

	/// <summary>
	/// On the first call, adds a ping-pong scale tween from the saved scale to 521 x 85. Later
	/// calls resume the existing component. Only the award object loaded for the current level is
	/// non-null.
	/// </summary>
	void CompleteAwardsObOb(){
		if( object_CompleteAwards1 != null ){
			TweenScaleAnimation animation = object_CompleteAwards1.GetComponent< TweenScaleAnimation >() ;
			if( animation == null ){
				animation = object_CompleteAwards1.AddComponent< TweenScaleAnimation >() ;
				animation.fromX = object_CompleteAwards1_localScale.x ;
				animation.fromY = object_CompleteAwards1_localScale.y ;
				animation.fromZ = object_CompleteAwards1_localScale.z ;
				animation.toX = 521 ;
				animation.toY = 85 ;
				animation.toZ = 1 ;
				animation.time = 0.6f ;
				animation.delay = 0 ;
				animation.loopType = iTween.LoopType.pingPong ;
				animation.easeType = iTween.EaseType.linear ;
			}
			else {
				animation.Resume() ;
			}
		}

		if( object_CompleteAwards2 != null ){
			TweenScaleAnimation animation = object_CompleteAwards2.GetComponent< TweenScaleAnimation >() ;
			if( animation == null ){
				animation = object_CompleteAwards2.AddComponent< TweenScaleAnimation >() ;
				animation.fromX = object_CompleteAwards2_localScale.x ;
				animation.fromY = object_CompleteAwards2_localScale.y ;
				animation.fromZ = object_CompleteAwards2_localScale.z ;
				animation.toX = 521 ;
				animation.toY = 85 ;
				animation.toZ = 1 ;
				animation.time = 0.6f ;
				animation.delay = 0 ;
				animation.loopType = iTween.LoopType.pingPong ;
				animation.easeType = iTween.EaseType.linear ;
			}
			else {
				animation.Resume() ;
			}
		}
	}

	/// <summary>
	/// Pulses the lowest uncleared panel between its saved scale and 1.04. nextPanelNo 0 means
	/// SetupPanel found no uncleared panel, so nothing pulses.
	/// </summary>
	void MissionPanelObOb(){
		if( 0 < nextPanelNo ){
			TweenScaleAnimation animation = objectPanel[ nextPanelNo ].GetComponent< TweenScaleAnimation >() ;
			if( animation == null ){
				animation = objectPanel[ nextPanelNo ].AddComponent< TweenScaleAnimation >() ;
				animation.fromX = object_Panel_localScale.x ;
				animation.fromY = object_Panel_localScale.y ;
				animation.fromZ = object_Panel_localScale.z ;
				animation.toX = 1.04f ;
				animation.toY = 1.04f ;
				animation.toZ = 1 ;
				animation.time = 0.5f ;
				animation.delay = 0 ;
				animation.loopType = iTween.LoopType.pingPong ;
				animation.easeType = iTween.EaseType.linear ;
			}
			else {
				animation.Resume() ;
			}
		}
	}

	//--------------------------------------------------------------
	// 初期化
	void InitialNewChallenge()
	{
		// Chooses the level, loads its prefabs under the container objects, repoints objectPanel
		// to the new panels, hides the built-in placeholders, and swaps in prefab buttons. Callers
		// run it before SetupPanel, which reads level and objectPanel.
		GameObject object_new_panels = null ;
		
		// チャレンジ難易度チェック
		level = CheckLevel() ;
		// The rookie objects are kept in fields so that a later call after level-up can hide them.
		if( level == LEVEL.ROOKIE ){
			// 個別オブジェクトの読み込み
			object_CompleteAwards1 = Instantiate( Resources.Load( PATH_PREFAB + "CompleteAwards1" ) ) as GameObject ;
			object_CompleteAwards1.transform.parent = objectsBase.transform ;
			object_CompleteAwards1_localScale = object_CompleteAwards1.transform.localScale ;
			object_Window_Start1 = Instantiate( Resources.Load( PATH_PREFAB + "Window_Start1" ) ) as GameObject ;
			object_Window_Start1.transform.parent = objectsStart.transform ;
			object_BG_Rookie = Instantiate( Resources.Load( PATH_PREFAB + "BG_Rookie" ) ) as GameObject ;
			object_BG_Rookie.transform.parent = objectsBase.transform ;
			object_First_Panels = Instantiate( Resources.Load( PATH_PREFAB + "First_Panels" ) ) as GameObject ;
			object_new_panels = object_First_Panels ;
			object_Bar_Challenge_Rookie = Instantiate( Resources.Load( PATH_PREFAB + "Bar_Challenge_Rookie" ) ) as GameObject ;
			object_Bar_Challenge_Rookie.transform.parent = objectsNormal.transform ;
			barChallenge = object_Bar_Challenge_Rookie ;
			object_AssistantMessage_Rookie = Instantiate( Resources.Load( PATH_PREFAB + "AssistantMessage_Rookie" ) ) as GameObject ;
			object_AssistantMessage_Rookie.transform.parent = objectsStart.transform.FindChild( "Assistant" ) ;
		}
		else if( level == LEVEL.YOUNG ){
			// 個別オブジェクトの読み込み
			object_CompleteAwards2 = Instantiate( Resources.Load( PATH_PREFAB + "CompleteAwards2" ) ) as GameObject ;
			object_CompleteAwards2.transform.parent = objectsBase.transform ;
			object_CompleteAwards2_localScale = object_CompleteAwards2.transform.localScale ;
			GameObject object1 = Instantiate( Resources.Load( PATH_PREFAB + "Window_Start2" ) ) as GameObject ;
			object1.transform.parent = objectsStart.transform ;
			GameObject object2 = Instantiate( Resources.Load( PATH_PREFAB + "BG_Young" ) ) as GameObject ;
			object2.transform.parent = objectsBase.transform ;
			object_new_panels = Instantiate( Resources.Load( PATH_PREFAB + "Second_Panels" ) ) as GameObject ;
			// ハンドラ
			for( int idx = 1 ; idx <= 9 ; idx++ ){
				// 難易度の変更
				buttonPanel[ idx ].GetComponent< LabelButton >().scriptWithMethodToInvoke = this ;
				// Panel button idx calls OnClick_Panel(idx + 9) by name. For example, idx 3
				// invokes OnClick_Panel12, which opens challenge 12.
				buttonPanel[ idx ].GetComponent< LabelButton >().methodToInvoke = "OnClick_Panel" + ( idx + 9 ) ;
			}
			// バー
			barChallenge = Instantiate( Resources.Load( PATH_PREFAB + "Bar_Challenge_Young" ) ) as GameObject ;
			barChallenge.transform.parent = objectsNormal.transform ;

			Transform local ;
			// The built-in assistant image in each of the three containers is hidden. A young
			// assistant is placed at its local position.
			objectsInfo.transform.FindChild( "Assistant" ).FindChild( "Image_Assistant" ).gameObject.SetActiveRecursively( false ) ;
			objectsNormal.transform.FindChild( "Assistant" ).FindChild( "Image_Assistant" ).gameObject.SetActiveRecursively( false ) ;
			objectsStart.transform.FindChild( "Assistant" ).FindChild( "Image_Assistant" ).gameObject.SetActiveRecursively( false ) ;
			// 情報アシスタント
			GameObject object_assistant = Instantiate( Resources.Load( PATH_PREFAB + "Assistant_Young" ) ) as GameObject ;
			object_assistant.transform.parent = objectsInfo.transform.FindChild( "Assistant" ) ;
			local = objectsInfo.transform.FindChild( "Assistant" ).FindChild( "Image_Assistant" ) ;
			object_assistant.transform.localPosition = new Vector3( local.localPosition.x, local.localPosition.y, local.localPosition.z ) ;
			// 報酬アシスタント
			GameObject object_assistant2 = Instantiate( Resources.Load( PATH_PREFAB + "Assistant_Young" ) ) as GameObject ;
			object_assistant2.transform.parent = objectsNormal.transform.FindChild( "Assistant" ) ;
			local = objectsNormal.transform.FindChild( "Assistant" ).FindChild( "Image_Assistant" ) ;
			object_assistant2.transform.localPosition = new Vector3( local.localPosition.x, local.localPosition.y, local.localPosition.z ) ;
			// The reward assistant is scaled uniformly so its height matches the built-in image. A
			// built-in y scale of 200 against a prefab y of 100 gives 2 on all axes.
			float scale = local.localScale.y / object_assistant2.transform.localScale.y ;
			object_assistant2.transform.localScale = new Vector3( object_assistant2.transform.localScale.x * scale, object_assistant2.transform.localScale.y * scale, object_assistant2.transform.localScale.z * scale ) ;
			// 開始アシスタント
			GameObject object_assistant3 = Instantiate( Resources.Load( PATH_PREFAB + "Assistant_Young" ) ) as GameObject ;
			object_assistant3.transform.parent = objectsStart.transform.FindChild( "Assistant" ) ;
			local = objectsStart.transform.FindChild( "Assistant" ).FindChild( "Image_Assistant" ) ;
			object_assistant3.transform.localPosition = new Vector3( local.localPosition.x, local.localPosition.y, local.localPosition.z ) ;
			GameObject object_message = Instantiate( Resources.Load( PATH_PREFAB + "AssistantMessage_Young" ) ) as GameObject ;
			object_message.transform.parent = objectsStart.transform.FindChild( "Assistant" ) ;

		}
		// CheckLevel returns only ROOKIE or YOUNG, so one of the branches above has set
		// object_new_panels.
		object_new_panels.transform.parent = objectsBase.transform ;

		// Each panels prefab must contain children named T2_Panel1 to T2_Panel9.
		for( int i = 1 ; i <= 9 ; i++ ){
			// パネル
			objectPanel[ i ] = object_new_panels.transform.FindChild( "T2_Panel"+i ).gameObject ;
		}
		// Used by MissionPanelObOb as the pulse's starting scale.
		object_Panel_localScale = objectPanel[ 1 ].transform.localScale ;
		
		// インスタンスの生成に成功したら古いのは削除
		if( isLevelUp ){
			// The rookie objects from the earlier call are deactivated, not destroyed, and remain
			// under their parents.
			object_BG_Rookie.SetActiveRecursively( false ) ;
			object_CompleteAwards1.SetActiveRecursively( false ) ;
			GameStateManager.DeactivateChildren( object_First_Panels, false ) ;
			object_First_Panels.SetActiveRecursively( false ) ;
			object_AssistantMessage_Rookie.SetActiveRecursively( false ) ;
			object_Bar_Challenge_Rookie.SetActiveRecursively( false ) ;
			object_Window_Start1.SetActiveRecursively( false ) ;
		}
		// チャレンジ情報
		Transform local2 ;
		local2 = objectsInfo.transform.FindChild( "T2_Window_Mission" ) ;
		// The info windows and touch area are placed at fixed heights to fit the replacement boxes
		// loaded below.
		local2.localPosition = new Vector3( local2.localPosition.x, 118.0F , local2.localPosition.z ) ;
		local2 = objectsInfo.transform.FindChild( "T2_Window_Awards" ) ;
		local2.localPosition = new Vector3( local2.localPosition.x, -150.0F , local2.localPosition.z ) ;
		objectsStart.transform.FindChild( "T2_Window_Start" ).gameObject.SetActiveRecursively( false ) ;
		objectsBase.transform.FindChild( "BG" ).gameObject.SetActiveRecursively( false ) ;
		objectsBase.transform.FindChild( "Panels" ).gameObject.SetActiveRecursively( false ) ;
		local2 = objectsStart.transform.FindChild( "TouchScreen" ) ;
		local2.localPosition = new Vector3( local2.localPosition.x, 10.0F , local2.localPosition.z ) ;
		objectsNormal.transform.FindChild( "T2_Bar_Challenge" ).gameObject.SetActiveRecursively( false ) ;
		{
			// Only this renderer is disabled, so the window's child labels stay visible over the
			// replacement box.
			objectsInfo.transform.FindChild( "T2_Window_Mission" ).renderer.enabled = false ;
			GameObject obj = Instantiate( Resources.Load( PATH_PREFAB + "mission_box2" ) ) as GameObject ;
			obj.transform.parent = objectsInfo.transform ;
		}
		{
			objectsInfo.transform.FindChild( "T2_Window_Awards" ).renderer.enabled = false ;
			GameObject obj = Instantiate( Resources.Load( PATH_PREFAB + "reward_box2" ) ) as GameObject ;
			obj.transform.parent = objectsInfo.transform ;
		}
		// チャレンジ一覧の閉じるボタン
		{
			// Instantiate names the copy with a "(Clone)" suffix, so the FindChild lookup below
			// finds only the old button, and that one is destroyed.
			GameObject obj = Instantiate( Resources.Load( PATH_PREFAB + "Button_Close" ) ) as GameObject ;
			obj.transform.parent = objectsNormal.transform.FindChild( "Buttons" ) ;
			obj.GetComponent< LabelButton >().scriptWithMethodToInvoke = this ;
			obj.GetComponent< LabelButton >().methodToInvoke = "OnClick_Close" ;
			if( objectsNormal.transform.FindChild( "Buttons" ).FindChild( "Button_Close" ) != null ){ 
				Destroy( objectsNormal.transform.FindChild( "Buttons" ).FindChild( "Button_Close" ).gameObject ) ;
			}
		}
		// チャレンジ情報の閉じるボタン
		{
			GameObject obj = Instantiate( Resources.Load( PATH_PREFAB + "Button_Close" ) ) as GameObject ;
			obj.transform.parent = objectsInfo.transform ;
			obj.GetComponent< LabelButton >().scriptWithMethodToInvoke = this ;
			obj.GetComponent< LabelButton >().methodToInvoke = "OnClickChallengeBackButton" ;
			if( objectsInfo.transform.FindChild( "Button_Close" ) != null ){ 
				Destroy( objectsInfo.transform.FindChild( "Button_Close" ).gameObject ) ;
			}
		}
		// チャレンジ情報のチャレンジボタン
		{
			// methodToInvoke is not assigned here, so the prefab's own setting decides the
			// handler. buttonChallenge is repointed so OpenMissionInfo toggles the new button.
			GameObject obj = Instantiate( Resources.Load( PATH_PREFAB + "Button_Challenge" ) ) as GameObject ;
			obj.transform.parent = objectsInfo.transform ;
			obj.GetComponent< LabelButton >().scriptWithMethodToInvoke = this ;
			if( objectsInfo.transform.FindChild( "Button_Challenge" ) != null ){ 
				Destroy( objectsInfo.transform.FindChild( "Button_Challenge" ).gameObject ) ;
			}
			// チャレンジボタン
			buttonChallenge = obj.GetComponent< LabelButton >() ;
		}
		// クリア報酬ラベル
		{
			objectsInfo.transform.FindChild( "T2_Window_Awards" ).FindChild( "Label_MissionClear" ).GetComponent< Label >().textId = "C_TUTORIAL2_LABEL_CHALLENGE_CLEAR" ;
			objectsInfo.transform.FindChild( "T2_Window_Awards" ).FindChild( "Label_MissionComplete" ).GetComponent< Label >().textId = "C_TUTORIAL2_LABEL_CHALLENGE_COMPLETE" ;
		}
	}

	//--------------------------------------------------------------
	// フェード処理
	void ProcFade()
	{
		// The first frame collapses both masks to zero height at the top and bottom screen edges.
		// Each later frame grows them by height = 640 * wait / 0.6, so wait 0.3 gives 320 and each
		// mask covers half the screen.
		float	deltaTime = Time.deltaTime ;

		switch( this.fadeStep ){
		case FADE_STEP.START:
			// 初回
			if( action_cnt == 0 ){
				objectMask.transform.localScale = new Vector3( SCREEN_W, 0, 1 ) ;
				objectMask2.transform.localScale = new Vector3( SCREEN_W, 0.0F, 1 ) ;
				objectMask.transform.position = new Vector3( 0, ( SCREEN_H / 2 ), objectMask.transform.position.z ) ;
				objectMask2.transform.position = new Vector3( 0, -( SCREEN_H / 2 ), objectMask2.transform.position.z ) ;
				// レイヤー変更
				objectMask.layer = this.gameObject.layer ;
				objectMask2.layer = this.gameObject.layer ;
				// 初期化
				wait = 0 ;
			}
			else {
				wait += deltaTime ;
				// When time is up, the top mask is recentred at full screen size and the bottom
				// one is hidden.
				if( wait >= FADE_START_WAIT ){
					// 終了
					objectMask.transform.position = new Vector3( 0, 0, objectMask.transform.position.z ) ;
					objectMask.transform.localScale = new Vector3( SCREEN_W, SCREEN_H, 1 ) ;
					// ダミーマスクは不要
					GameStateManager.DeactivateChildren( objectMask2, false ) ;
					objectMask2.SetActiveRecursively( false ) ;
					// 次のステップへ
					fadeStep = FADE_STEP.END ;
					action_cnt = 0 ;
					return ;
				}
				else {
					float	objectMaskHeight = ( SCREEN_H * ( wait / FADE_START_WAIT ) ) ;
					// 960 is the same value as SCREEN_W.
					objectMask.transform.localScale = new Vector3( 960f, objectMaskHeight, 1 ) ;
					objectMask2.transform.localScale = new Vector3( 960f, objectMaskHeight, 1 ) ;
				}
			}
			action_cnt++ ;
			break ;
		case FADE_STEP.END:
			isFade = false ;
			break ;
		}

	}

	//--------------------------------------------------------------
	// 通常処理
	void ProcNormal()
	{
		// START loads the level, lays out the panels and fades the black mask out. The board then
		// goes to STEP1 for the intro or to STEP2 otherwise. Later stages wait for taps or save
		// callbacks.
		float	deltaTime = Time.deltaTime ;
		
		switch( this.actionStep ){
		case STEP.START:
			// 初回
			if( action_cnt == 0 ){
				InitialNewChallenge() ;
				SetupPanel() ;

				Utility.SetLayerRecursively( objectsBase, this.gameObject.layer ) ;
				// During the fade, the intro keeps its prompt hidden, and the board keeps its
				// panel buttons hidden.
				if( isStart ){
					GameStateManager.DeactivateChildren( objctTouchScreen2, false ) ;
					objctTouchScreen2.SetActiveRecursively( false ) ;
					Utility.SetLayerRecursively( objectsStart, this.gameObject.layer ) ;
				}
				else {
					GameStateManager.DeactivateChildren( panelButtons.gameObject, false ) ;
					panelButtons.gameObject.SetActiveRecursively( false ) ;
					Utility.SetLayerRecursively( objectsNormal, this.gameObject.layer ) ;
				}
				wait = 0 ;
			}
			else {
				wait += deltaTime ;
				if( wait >= START_WAIT ){
					// 終了
					GameStateManager.DeactivateChildren( this.objectMask, false ) ;
					GameStateManager.DeactivateChildren( this.panelButtons.gameObject, true ) ;
					this.objectMask.SetActiveRecursively( false ) ;
					this.panelButtons.gameObject.SetActiveRecursively( true ) ;
					this.actionStep = ( isStart ? STEP.STEP1 : STEP.STEP2 ) ;
					action_cnt = 0 ;
					return ;
				}
				else {
					Color	maskColor = this.objectMask.renderer.material.color ;
					// Alpha falls linearly from 1 to 0 over START_WAIT (0.5 s). For example, wait
					// 0.2 gives (0.5 - 0.2) / 0.5 = 0.6.
					maskColor.a = ( START_WAIT - wait ) / START_WAIT ;
					this.objectMask.renderer.material.color = maskColor ;
				}
			}
			action_cnt++ ;
			break ;
		// The prompt is shown for the first half of each 2-second cycle. Zeroing action_cnt at 2 s
		// re-runs the first-frame branch and restarts the cycle, until OnClickScreenButton's save
		// moves on to STEP2.
		case STEP.STEP1:
			// 初回
			if( action_cnt == 0 ){
				GameStateManager.DeactivateChildren( objctTouchScreen2, true ) ;
				objctTouchScreen2.SetActiveRecursively( true ) ;

				wait = 0 ;
			}
			else {
				wait += deltaTime ;
				if( wait >= STEP4_WAIT ){
					// ステップ終了
					action_cnt = 0 ;
					return ;
				}
				else {
					GameStateManager.DeactivateChildren( this.objctTouchScreen2, ( wait < ( STEP4_WAIT / 2 ) ) ) ;
					this.objctTouchScreen2.SetActiveRecursively( ( wait < ( STEP4_WAIT / 2 ) ) ) ;
				}
			}
			action_cnt++ ;
			break ;
		case STEP.STEP2:
			// 初回
			if( action_cnt == 0 ){
				UserData userData = GameStateManager.UserData.Value ;
				// Checks bit 0, challenge 1. While it is unset and progress is 1, the
				// team-established save is sent; its callback moves to END.
				if( ( userData.tutorial2.status & ( 1 << ( 1 - 1 ) ) ) == 0 ){
					if( userData.tutorial2.progress == 1 ){
						SaveTeamEstablished();
					}
				}

				// コンプリート時アニメーション
				CompleteAwardsObOb() ;
				// 次のパネルをアニメーション
				MissionPanelObOb() ;
			}
			else {
			}
			action_cnt++ ;
			break ;
		case STEP.STEP3:
			// 初回
			if( action_cnt == 0 ){
			}
			else {
			}
			action_cnt++ ;
			break ;
		case STEP.STEP4:
			// 初回
			if( action_cnt == 0 ){
			}
			else {
			}
			action_cnt++ ;
			break ;
		case STEP.STEP5:
			// 初回
			if( action_cnt == 0 ){
			}
			else {
			}
			action_cnt++ ;
			break ;
		case STEP.END:
			// 初回
			if( action_cnt == 0 ){
			}
			action_cnt++ ;
			break ;
		}
	}
	
	/// <summary>
	/// Sends the save. The response is handled by CallbackSaveTeamEstablished.
	/// </summary>
	private void SaveTeamEstablished(){
		new Network.MessageSaveTeamEstablished( 
		                                       new Network.Message.Callback( CallbackSaveTeamEstablished )).Send() ;
	}
	
	private bool CallbackSaveTeamEstablished( Network.Message message ){
		if( message.IsSuccess == false){
			//設計上ありえない
			return false ;	
		}
		// On success, the local user and tutorial data are replaced with the server's. If
		// challenge 1 now counts as cleared, the guidance dialog opens. ProcNormal then idles in
		// END.
		Network.MessageSaveTeamEstablished msg = (Network.MessageSaveTeamEstablished)message ;
		
		//ユーザーを更新
		GameStateManager.UpdateUserAndTutorial2Data( msg.UserData );
		
		if( GameStateManager.UserData.Value.tutorial2.IsClear( 1 ) )
		{
			ShowFirstChallengeClearDialog();
		}
		
		actionStep = STEP.END;
		action_cnt = 0 ; 
		return true;
	}
	
	private void ShowFirstChallengeClearDialog()
	{
		// Pressing OK runs StartClearAction with inner set, switching straight into the clear
		// animation for challenge 1 on the already-built board.
		string message = TextDataManager.Change( "C_CHALLENGE_GUIDANCE_MESSAGE" ) ;
		DialogManager.Instance.CallAppliDialog( message, SystemDialog.AppearanceType.Infomation,
		                                       SystemDialog.ButtonType.Ok,
		                                       delegate( Dialog _dialog, int _result ) {
			//マイチャレンジ説明の所に飛ぶ
			StartClearAction( 1 , callback, true ) ;
		}
		, 0 ) ; 
	}

	/// <summary>
	/// A panel stays visible while its bit is clear. ROOKIE reads bits 0..8 and YOUNG reads bits
	/// 9..17. nextPanelNo becomes the lowest visible panel. A null user leaves the panels and
	/// nextPanelNo untouched.
	/// </summary>
	void SetupPanel()
	{
		UserData userData = GameStateManager.UserData.Value ;
		if( userData != null ){
			int status = userData.tutorial2.status ;

			// 次のパネルオブジェクトを格納
			// 存在しない or 値が入っていない場合、最終報酬パネルのみ表示
			nextPanelNo = 0 ;
			for( int no = 1 ; no <= 9 ; no++ ){
				if( level == LEVEL.ROOKIE ){
					// クリアした値かどうかIDをビットに変換する
					bool flag = ( ( status & ( 1 << ( (no - 1) & 31 ) ) ) == 0 ) ;
					GameStateManager.DeactivateChildren( objectPanel[ no ], flag ) ;
					objectPanel[ no ].SetActiveRecursively( flag ) ;
					// 次のパネルオブジェクトを格納 配列、ビット、トリガーが1つずれているので直す
					if( nextPanelNo == 0 && flag ){
						nextPanelNo = no ;
					}
				}
				else if( level == LEVEL.YOUNG ){
					// クリアした値かどうかIDをビットに変換する
					bool flag = ( ( status >> 9 & ( 1 << ( (no - 1) & 31 ) ) ) == 0 ) ;
					GameStateManager.DeactivateChildren( objectPanel[ no ], flag ) ;
					objectPanel[ no ].SetActiveRecursively( flag ) ;
					// 次のパネルオブジェクトを格納 配列、ビット、トリガーが1つずれているので直す
					if( nextPanelNo == 0 && flag ){
						nextPanelNo = no ;
					}
				}

				// ※クリアしたパネルは非アクティブにしているので、エフェクト系はアクティブでないと制御できない
				if( !objectPanel[ no ].active && buttonPanel[ no ] != null ){
				}
			}
		}
	}
	
	/// <summary>
	/// _no is 1..18. The board is hidden, objectMask2 is placed just behind the info window as a
	/// 0.3-alpha dim, and the window is filled with the challenge's texts and award icons.
	/// </summary>
	void OpenMissionInfo( int _no )
	{
		GameStateManager.DeactivateChildren( objectsNormal, false ) ;
		objectsNormal.SetActiveRecursively( false ) ;
		
		selectMissionNo = _no ;

		// 黒マスクの巨大化
		objectMask2.transform.localScale = new Vector3( SCREEN_W, SCREEN_H, 1 ) ;
		objectMask2.renderer.material.color = new Color( 0.0F, 0.0F, 0.0F, BALL_DEFAULT_ALPHA ) ;
		objectMask2.transform.position = objectsInfo.transform.position + new Vector3( 0, 0, 0.1F ) ;
		GameStateManager.DeactivateChildren( objectMask2, true ) ;
		objectMask2.SetActiveRecursively( true ) ;
		
		// 表示
		ChallengeEventData data = null ;
		ChallengeData data2 = null ;
		if( level == LEVEL.ROOKIE ){
			data = ChallengeEventDataManager.GetEvent( 1, selectMissionNo ) ;
			data2 = ChallengeDataManager.GetEvent( 1 ) ;
		}
		else if( level == LEVEL.YOUNG ){
			// Young event numbers are per level: challenge 12 looks up event 3 of level 2.
			data = ChallengeEventDataManager.GetEvent( 2, selectMissionNo-9 ) ;
			data2 = ChallengeDataManager.GetEvent( 2 ) ;
		}
		labelAwardName1.Text = data.award_name ;
		labelAwardName2.Text = data2.award_name ;
		ItemData item = null ;
		// The icon field is parsed as an integer item id before lookup.
		item = DataBase.ManagerBase< ItemDataManager, ItemData >.Get( int.Parse( data.icon ) ) ;
		if( item != null ){
			imageAward1.renderer.material.mainTexture = item.LoadIcon() ;
		}
		item = DataBase.ManagerBase< ItemDataManager, ItemData >.Get( int.Parse( data2.icon ) ) ;
		if( item != null ){
			imageAward2.renderer.material.mainTexture = item.LoadIcon() ;
		}
		AssetBundleLoader.UnLoadCurrentAssetBundle() ;
		labelMissionName.Text = data.name ;
		labelMissionInfo.Text = data.description ;
		GameStateManager.DeactivateChildren( objectsInfo, true ) ;
		objectsInfo.SetActiveRecursively( true ) ;
		
		// 一旦チャレンジ中であった場合、ボタンは非アクティブに
		UserData userData = GameStateManager.UserData.Value ;
		if( userData != null ){
			int status = userData.tutorial2.status ;

			// クリアした値かどうかIDをビットに変換する
			bool flag = ( ( status & ( 1 << ( (selectMissionNo - 1) & 31 ) ) ) == 0 ) ;
			GameStateManager.DeactivateChildren( buttonChallenge.gameObject, flag ) ;
			buttonChallenge.gameObject.SetActiveRecursively( flag ) ;
		}
		// クリア報酬は非表示に
		objectsInfo.transform.FindChild( "T2_Window_Awards" ).FindChild( "Img_Award2" ).gameObject.SetActiveRecursively( false ) ;
		objectsInfo.transform.FindChild( "T2_Window_Awards" ).FindChild( "Label_Award2" ).gameObject.SetActiveRecursively( false ) ;
		objectsInfo.transform.FindChild( "T2_Window_Awards" ).FindChild( "Label_AwardName2" ).gameObject.SetActiveRecursively( false ) ;
		objectsInfo.transform.FindChild( "T2_Window_Awards" ).FindChild( "Label_MissionComplete" ).gameObject.SetActiveRecursively( false ) ;
		if( level == LEVEL.YOUNG ){
			objectsInfo.transform.FindChild( "Assistant" ).FindChild( "Image_Assistant" ).gameObject.SetActiveRecursively( false ) ;
		}
		// The layer is set only when it differs, which saves a recursive pass on repeat openings.
		if( objectsInfo.layer != this.gameObject.layer ){
			Utility.SetLayerRecursively( objectsInfo, this.gameObject.layer ) ;
		}
		
		// 使わなくなったテクスチャをリソース上から開放する
		Resources.UnloadUnusedAssets();
	}
	
	//--------------------------------------------------------------
	// クリア演出処理
	void ProcClearAction()
	{
		// START fades the mask. STEP1 flies the ball along its path, STEP2 breaks the panel, STEP3
		// plays the clear effect, STEP4 blinks the tap prompt, STEP5/STEP6 show award dialogs, and
		// END returns to the board.
		float	deltaTime = Time.deltaTime ;

		switch( this.actionStep ){
		case STEP.START:
			// 初回
			if( action_cnt == 0 ){
				Utility.SetLayerRecursively( objectsBase, this.gameObject.layer ) ;
				Utility.SetLayerRecursively( objectsClear, this.gameObject.layer ) ;

				wait = 0 ;
			}
			else {
				wait += deltaTime ;
				if( wait >= START_WAIT ){
					// 終了
					GameStateManager.DeactivateChildren( this.objectMask, false ) ;
					this.objectMask.SetActiveRecursively( false ) ;
					this.actionStep = STEP.STEP1 ;
					action_cnt = 0 ;
					return ;
				}
				else {
					Color	maskColor = this.objectMask.renderer.material.color ;
					maskColor.a = ( START_WAIT - wait ) / START_WAIT ;
					this.objectMask.renderer.material.color = maskColor ;
				}
			}
			action_cnt++ ;
			break ;
		case STEP.STEP1:
			// 初回
			if( action_cnt == 0 ){
				rotZ = 0.0F ;
				// The path is looked up by name, so a path named "Path_Ball" plus the panel number
				// must exist.
				iTween.MoveTo( objectBall, iTween.Hash( "path", iTweenPath.GetPath( "Path_Ball" + clear_no ), "time", STEP1_WAIT, "easeType", iTween.EaseType.linear, "movetopath", false, "orienttopath", false ) ) ;
				wait = 0 ;
			}
			else {
				wait += deltaTime ;
				if( wait >= STEP1_WAIT ){
					// ステップ終了
					this.actionStep = STEP.STEP2 ;
					action_cnt = 0 ;
					return ;
				}
				else {
					// Scale shrinks from 1 to 0.2 over 0.4 s. For example, wait 0.2 gives (0.4 -
					// 0.16) / 0.4 = 0.6.
					float	cut = ( STEP1_WAIT - wait * 0.8F ) / STEP1_WAIT ;
					objectBall.transform.localScale = new Vector3( cut, cut, 1 ) ;
					objectBall.transform.localRotation = Quaternion.Euler( 0, 0, rotZ ) ;
					// 1440 degrees per second is four turns a second, wrapped to stay under 360.
					rotZ += 1440.0F * deltaTime ;
					if( rotZ >= 360.0F ){
						rotZ -= 360.0F ;
					}
					objectBall2.transform.localScale = objectBall.transform.localScale ;
					objectBall2.transform.localRotation = objectBall.transform.localRotation ;
					// The shadow sits 50 * cut down and left of the ball, so it closes in as the
					// ball shrinks.
					objectBall2.transform.position = objectBall.transform.position + new Vector3( 50.0F * cut * -1, 50.0F * cut * -1, 1 ) ;
				}
			}
			action_cnt++ ;
			break ;
		case STEP.STEP2:
			// 初回
			if( action_cnt == 0 ){
				GameStateManager.DeactivateChildren( objectPanel[ clear_no ], false ) ;
				GameStateManager.DeactivateChildren( objectBall2, false ) ;
				this.objectPanel[ clear_no ].SetActiveRecursively( false ) ;
				objectBall2.SetActiveRecursively( false ) ;
				
				objectCrash.transform.position = objectBall.transform.position + new Vector3( 0, 0, 0.1F ) ;
				float cut = CRASH_DEFAULT_SCALE ;
				objectCrash.transform.localScale = new Vector3( cut, cut, 1 ) ;
				GameStateManager.DeactivateChildren( objectCrash, true ) ;
				objectCrash.SetActiveRecursively( true ) ;
				
				// The break effect reports completion through CallBackPnaelBreak, which nulls
				// objectPanelBreak.
				objectPanelBreak = Instantiate( prefabPanelBreak, objectCrash.transform.position, Quaternion.identity ) as T2_PanelBreak ;
				if( objectPanelBreak != null ){
					objectPanelBreak.gameObject.transform.parent = this.transform ;
					objectPanelBreak.gameObject.transform.position = this.transform.position ;
					objectPanelBreak.StartAction( objectCrash, CallBackPnaelBreak ) ;
				}
				
				this.wait = 0.0F ;
			}
			else {
				wait += deltaTime ;
				if( wait >= STEP2_WAIT ){
					// ステップ終了
					GameStateManager.DeactivateChildren( objectBall, false ) ;
					GameStateManager.DeactivateChildren( objectBall2, false ) ;
					GameStateManager.DeactivateChildren( objectCrash, false ) ;
					objectBall.SetActiveRecursively( false ) ;
					objectBall2.SetActiveRecursively( false ) ;
					objectCrash.SetActiveRecursively( false ) ;
					
					// STEP3 starts only after the break effect has been destroyed. If the prefab
					// failed to instantiate, the field is already null and the step moves on at
					// once.
					if( objectPanelBreak == null ){
						this.actionStep = STEP.STEP3 ;
						action_cnt = 0 ;
						return ;
					}
				}
				else {
					Color	ballColor = imageBall.renderer.material.color ;
					// Ball alpha fades from 0.3 to 0 over 0.3 s; the shadow uses 70% of that.
					ballColor.a = ( this.STEP2_WAIT - this.wait ) / this.STEP2_WAIT * BALL_DEFAULT_ALPHA ;
					imageBall.renderer.material.color = ballColor ;
					ballColor.a *= 0.7F ;
					imageBall2.renderer.material.color = ballColor ;
					
					if( action_cnt > 1 ){
						Color	crashColor = imageCrash.renderer.material.color ;
						crashColor.a = ( this.STEP2_WAIT - this.wait ) / this.STEP2_WAIT * CRASH_DEFAULT_ALPHA ;
						imageCrash.renderer.material.color = crashColor ;
						
						// The crash image grows from 0.6 to 1.4 (0.6 + 0.8) while its alpha falls
						// from 1 to 0.
						float cut = CRASH_DEFAULT_SCALE + ( this.wait / this.STEP2_WAIT ) * CRASH_SUB_SCALE ;
						objectCrash.transform.localScale = new Vector3( cut, cut, 1 ) ;
					}
					
					
				}
			}
			action_cnt++ ;
			break ;
		case STEP.STEP3:
			// 初回
			if( action_cnt == 0 ){
				objectMask.renderer.material.color = new Color( 1.0F, 0.4F, 0.0F, 0.1F ) ;
				GameStateManager.DeactivateChildren( this.objectMask, true ) ;
				this.objectMask.SetActiveRecursively( true ) ;
				
				objectMissionClear = Instantiate( prefabMissionClear ) as T2_MissionClear ;
				if( objectMissionClear != null ){
					objectMissionClear.gameObject.transform.parent = this.transform ;
					objectMissionClear.gameObject.transform.position = this.transform.position + new Vector3( 0, 0, -50 ) ;
					// STEP3 idles until the effect's callback sets STEP4.
					objectMissionClear.StartAction( CallBackMissionClear ) ;
				}
				
				this.wait = 0.0F ;
			}
			else {
			}
			action_cnt++ ;
			break ;
		case STEP.STEP4:
			// 初回
			if( action_cnt == 0 ){
				this.wait = 0 ;

				GameStateManager.DeactivateChildren( objctTouchScreen, false ) ;
				this.objctTouchScreen.SetActiveRecursively( false ) ;

			}
			else {
				wait += deltaTime ;
				if( wait >= STEP4_WAIT ){
					// ステップ終了
					action_cnt = 0 ;
					return ;
				}
				else {
					// This blink is the reverse of the intro's: hidden for the first second, shown
					// for the second, restarting every 2 s until a tap sets STEP5.
					GameStateManager.DeactivateChildren( this.objctTouchScreen, ( wait > ( STEP4_WAIT / 2 ) ) ) ;
					this.objctTouchScreen.SetActiveRecursively( ( wait > ( STEP4_WAIT / 2 ) ) ) ;
				}
			}

			action_cnt++ ;
			break ;
		case STEP.STEP5:
			// 初回
			if( action_cnt == 0 ){
				this.wait = 0 ;
				
				GameStateManager.DeactivateChildren( objctTouchScreen, false ) ;
				this.objctTouchScreen.SetActiveRecursively( false ) ;

				// Award dialogs are chained through their OK callbacks. STEP6 only waits for the
				// last one's save to set END or restart in complete mode.
				StartShowClearAwards() ;

				this.actionStep = STEP.STEP6 ;
				action_cnt = 0 ;
				return ;
			}
			else {
				wait += deltaTime ;
			}
			action_cnt++ ;
			break ;
		case STEP.STEP6:
			// 初回
			if( action_cnt == 0 ){
				this.wait = 0 ;

			}
			else {
				wait += deltaTime ;
			}
			action_cnt++ ;
			break ;
		case STEP.END:
			// 初回
			if( action_cnt == 0 ){
				iTween.Stop() ;
				// ChangeNormal clears isClearAction, so this machine stops being called after this
				// frame.
				ChangeNormal() ;
			}
			action_cnt++ ;
			break ;
		default:
			break ;
		}
	}
	
	/// <summary>
	/// Acts only in clear mode. actionStep stays END, which ProcNormal treats as idle. Afterwards,
	/// the board is rebuilt from current status, so the broken panel stays hidden and the pulse
	/// moves to the next panel.
	/// </summary>
	void ChangeNormal()
	{
		if( isClearAction ){
			// 状態切り替え
			isNormal = true ;
			isClearAction = false ;
			
			// 元に戻す
			if( this.objectMissionClear != null ){
				Destroy( this.objectMissionClear.gameObject ) ;
				this.objectMissionClear = null ;
			}
			
			GameStateManager.DeactivateChildren( this.objectMask, false ) ;
			GameStateManager.DeactivateChildren( this.objectsClear, false ) ;
			GameStateManager.DeactivateChildren( this.objectsNormal, true ) ;
			this.objectMask.SetActiveRecursively( false ) ;
			this.objectsClear.SetActiveRecursively( false ) ;
			this.objectsNormal.SetActiveRecursively( true ) ;
			
			SetupPanel() ;

			GameStateManager.DeactivateChildren( panelButtons.gameObject, true ) ;
			panelButtons.gameObject.SetActiveRecursively( true ) ;

			Utility.SetLayerRecursively( objectsNormal, this.gameObject.layer ) ;
			if( level == LEVEL.YOUNG ){
				objectsNormal.transform.FindChild( "Assistant" ).FindChild( "Image_Assistant" ).gameObject.SetActiveRecursively( false ) ;
			}
			// コンプリート時アニメーション
			CompleteAwardsObOb() ;
			// 次のパネルをアニメーション
			MissionPanelObOb() ;
		}

	}

	void CallBackPnaelBreak( int _result )
	{
		// Clearing the field is what lets ProcClearAction STEP2 move on to STEP3.
		if( objectPanelBreak != null ){
			Destroy( objectPanelBreak.gameObject ) ;
			objectPanelBreak = null ;
		}
	}
	
	void CallBackMissionClear( int _result )
	{
		// Moves to the blinking tap prompt.
		actionStep = STEP.STEP4 ;
		action_cnt = 0 ;
	}

	void StartShowClearAwards()
	{
		if( level == LEVEL.ROOKIE ){
			// Awards are looked up by level and clear_no (1..9), not by the 1..18 challenge
			// number.
			missionAward = ChallengeEventAwardDataManager.GetAwards( 1, clear_no ) ;
		}
		else if( level == LEVEL.YOUNG ){
			missionAward = ChallengeEventAwardDataManager.GetAwards( 2, clear_no ) ;
		}
		award_index = 0 ;

		ShowClearAward() ;
	}
	
	/// <summary>
	/// Shows one award dialog, and its OK chains to the next. Friend points read "name 50pt" and
	/// other items read "name x3". An unknown item gives an empty name and no image. The list must
	/// hold at least one award, since index 0 is read.
	/// </summary>
	void ShowClearAward()
	{
		string	word_itemNameCount = string.Empty ;
		string word_itemImage = string.Empty ;
		
		ItemData item = DataBase.ManagerBase< ItemDataManager, ItemData >.Get( missionAward[ award_index ].item_id ) ; 
		if( item != null ){
			word_itemNameCount = item.name ;
			if( item.category_id == ItemCategoryId.FRIEND_POINT ){
				word_itemNameCount += " " + missionAward[ award_index ].cnt + "pt" ;
			}
			else {
				word_itemNameCount +=
					" x" +
					missionAward[ award_index ].cnt ;
			}
			
			word_itemImage =
				SystemDialog.CODE_ITEM_IMAGE_START +
				item.id +
				SystemDialog.CODE_ITEM_IMAGE_END ;
		}
		
		//初回
		string	message = string.Empty ;
		// The first award uses the 2A text and every later one uses 2B.
		if( award_index == 0 ){
			message = string.Format( TextDataManager.Change( "C_TUTORIAL2_MESSAGE_GET_CLEAR_AWARD_2A" ), word_itemNameCount ) ;
		}
		else {
			message = string.Format( TextDataManager.Change( "C_TUTORIAL2_MESSAGE_GET_CLEAR_AWARD_2B" ), word_itemNameCount ) ;
		}
		message += word_itemImage ;

		DialogManager.Instance.CallAppliDialog( message, SystemDialog.AppearanceType.Present,
		                                       SystemDialog.ButtonType.Ok,
		                                       delegate( Dialog _dialog, int _result ) {
				
				++award_index ;
				// 全報酬を拾ったか
				if( award_index >= missionAward.Length ){
					// チャレンジステータスの更新
					UserData userData = GameStateManager.UserData.Value ;
					if( userData != null ){
						// The shown-effect bit for this challenge is set. For YOUNG it is offset
						// by 9, so clear_no 3 sets bit 11.
						userData.tutorial2.effect_status |= ( 1 << ( ( clear_no - 1 + ( level == LEVEL.YOUNG ? 9 : 0 ) ) & 31 ) ) ;
						if( clearBits != 0 ){
							userData.tutorial2.effect_status |= clearBits ;
							clearBits = 0 ;
						}

						// セーブ後、報酬を反映
						new Network.MessageSaveUser(
							delegate( Network.Message saveMessage ) {
								if( saveMessage.IsSuccess ){

									// When the rookie set just became complete, the clear effect
									// is removed and the flow switches into ProcCompleteAction
									// with isCleared set, skipping its fade. Otherwise, END
									// returns to the board.
									if( this.isComplete ){
										if( objectMissionClear != null ){
											Destroy( objectMissionClear.gameObject ) ;
											objectMissionClear = null ;
										}
										
										actionStep = STEP.START ;
										isCleared = true ;
										isClearAction = false ;
									}
									else {
										actionStep = STEP.END ;
									}
									action_cnt = 0 ;
									return true ;
								}
								// A failed save leaves the step unchanged, so the flow stays in
								// STEP6. CallBackError decides on retries.
								return false ;

							}, userData, CallBackError ).Send() ;
					}
				}
				else {
					// 次の報酬へ
					ShowClearAward() ;
				}
			}
			, 0 ) ; 
	}
	
	//--------------------------------------------------------------
	// コンプリート処理
	void ProcCompleteAction()
	{
		// START fades the mask, or skips the fade after a clear. STEP1 plays the complete effect,
		// STEP2 blinks the prompt, STEP3 shows awards, STEP4 shows the briefing, and END either
		// levels up or calls back.
		float	deltaTime = Time.deltaTime ;
		
		switch( this.actionStep ){
		case STEP.START:
			// 初回
			if( action_cnt == 0 ){
				Utility.SetLayerRecursively( objectsBase, this.gameObject.layer ) ;
				wait = 0 ;

				// クリア流れから来たとき
				if( isCleared ){
					GameStateManager.DeactivateChildren( this.objectMask, false ) ;
					this.objectMask.SetActiveRecursively( false ) ;

					this.actionStep = STEP.STEP1 ;
					action_cnt = 0 ;
					return ;
				}
			}
			else {
				wait += deltaTime ;
				if( wait >= START_WAIT ){
					// 終了
					GameStateManager.DeactivateChildren( this.objectMask, false ) ;
					this.objectMask.SetActiveRecursively( false ) ;
					this.actionStep = STEP.STEP1 ;
					action_cnt = 0 ;
					return ;
				}
				else {
					Color	maskColor = this.objectMask.renderer.material.color ;
					maskColor.a = ( START_WAIT - wait ) / START_WAIT ;
					this.objectMask.renderer.material.color = maskColor ;
				}
			}
			action_cnt++ ;
			break ;
		case STEP.STEP1:
			// 初回
			if( action_cnt == 0 ){
				wait = 0 ;
				objectMissionComplete = Instantiate( prefabMissionComplete ) as T2_MissionComplete ;

				if( objectMissionComplete != null ){
					objectMissionComplete.gameObject.transform.parent = this.transform ;
					// The effect's callback sets STEP2.
					objectMissionComplete.gameObject.transform.position = this.transform.position + new Vector3( 0, 0, -2 ) ;
					objectMissionComplete.StartAction( CallBackMissionComplete ) ;
				}
			}
			else {
			}

			action_cnt++ ;
			break ;
		case STEP.STEP2:
			// 初回
			if( action_cnt == 0 ){
				wait = 0 ;

				Utility.SetLayerRecursively( objctTouchScreen, this.gameObject.layer ) ;
				GameStateManager.DeactivateChildren( this.objctTouchScreen, false ) ;
				this.objctTouchScreen.SetActiveRecursively( false ) ;

				
			}
			else {
				wait += deltaTime ;
				// No return follows this reset, so action_cnt ends at 1 and the first-frame branch
				// does not rerun. wait keeps growing, so the prompt blinks once and then stays
				// shown until a tap sets STEP3.
				if( wait >= STEP6_WAIT ){
					// ステップ終了
					action_cnt = 0 ;
				}
				else {
					GameStateManager.DeactivateChildren( this.objctTouchScreen, ( wait > ( STEP6_WAIT / 2 ) ) ) ;
					this.objctTouchScreen.SetActiveRecursively( ( wait > ( STEP6_WAIT / 2 ) ) ) ;
				}
			}
			action_cnt++ ;
			break ;
		case STEP.STEP3:
			// 初回
			if( action_cnt == 0 ){
				wait = 0 ;
				
				GameStateManager.DeactivateChildren( objctTouchScreen, false ) ;
				this.objctTouchScreen.SetActiveRecursively( false ) ;
				
				StartShowCompleteAwards() ;
			}
			else {
				wait += deltaTime ;
			}
			action_cnt++ ;
			break ;
		case STEP.STEP4:
			// 初回
			if( action_cnt == 0 ){
				wait = 0 ;

				// ブリーフィング
				StartShowCompleteBriefingMessage() ;
			}
			else {
				wait += deltaTime ;
			}
			action_cnt++ ;
			break ;
		case STEP.END:
			// 初回
			if( action_cnt == 0 ){
				iTween.Stop() ;

				// After ROOKIE completion, every flag is reset and StartScene rebuilds the board.
				// CheckLevel then yields YOUNG, since both status words are at least 511.
				if( level == LEVEL.ROOKIE ){
					// 再設定
					isComplete = false ;
					isCleared = false ;
					isFade = false ;
					isNormal = false ;
					isClearAction = false ;
					isStart = false ;
					isLevelUp = true ;

					GameObject.Destroy( objectMissionComplete.gameObject ) ;
					objectMissionComplete = null ;
					Resources.UnloadUnusedAssets() ;

					// A null callback means OnClick_Close later destroys this object instead of
					// calling back.
					StartScene( null ) ;
				}
				else if( callback != null ){
					callback( 0 ) ;
				}
			}
			action_cnt++ ;
			break ;
		default:
			break ;
		}
	}
	
	void CallBackMissionComplete( int _result )
	{
		// Starts the tap-prompt blink.
		actionStep = STEP.STEP2 ;
		action_cnt = 0 ;
	}

	void StartShowCompleteBriefingMessage()
	{
		// One briefing line is queued per level. The list is cleared only after the last dialog
		// closes.
		if( level == LEVEL.ROOKIE ){
			briefingMessage.Add( TextDataManager.Change( "C_TUTORIAL2_MESSAGE_BRIEFING_ROOKIE_1" ) ) ;
		}
		else if( level == LEVEL.YOUNG ){
			briefingMessage.Add( TextDataManager.Change( "C_TUTORIAL2_MESSAGE_BRIEFING_YOUNG_1" ) ) ;
		}
		briefing_index = 0 ;

		ShowCompleteBriefingMessage() ;
	}
	
	void ShowCompleteBriefingMessage()
	{
		DialogManager.Instance.CallAppliDialog( ( string )briefingMessage[ briefing_index ], SystemDialog.AppearanceType.Infomation,
		                                       SystemDialog.ButtonType.Ok,
		                                       delegate( Dialog _dialog, int _result ) {

				++briefing_index ;
				// After the last message, END either rebuilds the board as YOUNG or hands control
				// back.
				if( briefingMessage.Count <= briefing_index ){
					briefingMessage.Clear() ;

					this.actionStep = STEP.END ;
					this.action_cnt = 0 ;
				}
				else {
					ShowCompleteBriefingMessage() ;
				}
			}
			, 0 ) ; 
	}

	void StartShowCompleteAwards()
	{
		if( level == LEVEL.ROOKIE ){
			// Complete awards are per level: 1 for ROOKIE, 2 for YOUNG.
			challengeAward = ChallengeAwardDataManager.GetAwards( 1 ) ;
		}
		else if( level == LEVEL.YOUNG ){
			challengeAward = ChallengeAwardDataManager.GetAwards( 2 ) ;
		}

		award_index = 0 ;
		
		ShowCompleteAward() ;
	}
	
	/// <summary>
	/// Uses the same text format as ShowClearAward, with the 2A/2B complete texts.
	/// </summary>
	void ShowCompleteAward()
	{
		string	word_itemNameCount = string.Empty ;
		string word_itemImage = string.Empty ;
		
		ItemData item = DataBase.ManagerBase< ItemDataManager, ItemData >.Get( challengeAward[ award_index ].item_id ) ; 
		if( item != null ){
			word_itemNameCount = item.name ;
			if( item.category_id == ItemCategoryId.FRIEND_POINT ){
				word_itemNameCount += " " + challengeAward[ award_index ].cnt + "pt" ;
			}
			else {
				word_itemNameCount +=
					" x" +
					challengeAward[ award_index ].cnt ;
			}
			
			word_itemImage =
				SystemDialog.CODE_ITEM_IMAGE_START +
					item.id +
					SystemDialog.CODE_ITEM_IMAGE_END ;
		}
		
		//初回
		string	message = string.Empty ;
		if( award_index == 0 ){
			message = string.Format( TextDataManager.Change( "C_TUTORIAL2_MESSAGE_GET_COMPLETE_AWARD_2A" ), word_itemNameCount ) ;
		}
		else {
			message = string.Format( TextDataManager.Change( "C_TUTORIAL2_MESSAGE_GET_COMPLETE_AWARD_2B" ), word_itemNameCount ) ;
		}
		message += word_itemImage ;
		
		DialogManager.Instance.CallAppliDialog( message, SystemDialog.AppearanceType.Present,
		                                       SystemDialog.ButtonType.Ok,
		                                       delegate( Dialog _dialog, int _result ) {
				
				++award_index ;
				// 全報酬を拾ったか
				if( award_index >= challengeAward.Length ){
					
					// ROOKIE goes straight to the briefing. YOUNG first saves progress 2 and goes
					// on only if the save succeeds.
					if( level == LEVEL.ROOKIE ){
						actionStep = STEP.STEP4 ;
						action_cnt = 0 ;
					}
					else if( level == LEVEL.YOUNG ){
						UserData userData = GameStateManager.UserData.Value ;
						if( userData != null ){
							// ギルド編成済み
							userData.tutorial2.progress = 2 ;

							// セーブ後、演出に遷移
							new Network.MessageSaveUser(
								delegate( Network.Message saveMessage ) {
									if( saveMessage.IsSuccess ){
										actionStep = STEP.STEP4 ;
										action_cnt = 0 ;
										
										// bi2logging
										FoxPlugin.sendLtv( 641 );
										return true ;
									}
									return false ;
									
								}, userData, CallBackError ).Send() ;
						}
					}
				}
				else {
					// 次の報酬へ
					ShowCompleteAward() ;
				}
			}
			, 0 ) ; 
	}

	//--------------------------------------------------------------
	// 黒マスク演出 / ひたすらタップで進行
	void OnClickScreenButton()
	{
		// Taps are ignored while fading and in any step not named below.
		if( isFade ){
		}
		else if( isClearAction ){
			// Clear mode is tested before complete mode because StartClearAction can raise both,
			// with isComplete marking the follow-up.
			if( this.actionStep == STEP.STEP4 ){
				actionStep = STEP.STEP5 ;
				action_cnt = 0 ;
			}
		}
		else if( isComplete ){
			if( this.actionStep == STEP.STEP2 ){
				actionStep = STEP.STEP3 ;
				action_cnt = 0 ;
			}
		}
		else if( isStart ){
			// In the intro, a tap saves progress 1. Only on success is the intro layer hidden and
			// the board's STEP2 started.
			if( this.actionStep == STEP.STEP1 ){
				// セーブ後、演出に遷移
				UserData userData = GameStateManager.UserData.Value ;
				if( userData != null ){
					// ギルド編成済み
					userData.tutorial2.progress = 1 ;
					
					new Network.MessageSaveUser(
						delegate( Network.Message message ) {
							if( message.IsSuccess ){
								isStart = false ;
								GameStateManager.DeactivateChildren( objectsStart, false ) ;
								objectsStart.SetActiveRecursively( false ) ;
								
								Utility.SetLayerRecursively( objectsNormal, this.gameObject.layer ) ;
								
								actionStep = STEP.STEP2 ;
								action_cnt = 0 ;
								return true ;
							}
							return false ;
							
						}, userData, CallBackError ).Send() ;
				}
			}
		}
	}

	/// <summary>
	/// Invoked by name through LabelButton.methodToInvoke. Numbers 10..18 are the names
	/// InitialNewChallenge assigns for YOUNG.
	/// </summary>
	void OnClick_Panel1() {
		OpenMissionInfo( 1 ) ;
	}
	void OnClick_Panel2() {
		OpenMissionInfo( 2 ) ;
	}
	void OnClick_Panel3() {
		OpenMissionInfo( 3 ) ;
	}
	void OnClick_Panel4() {
		OpenMissionInfo( 4 ) ;
	}
	void OnClick_Panel5() {
		OpenMissionInfo( 5 ) ;
	}
	void OnClick_Panel6() {
		OpenMissionInfo( 6 ) ;
	}
	void OnClick_Panel7() {
		OpenMissionInfo( 7 ) ;
	}
	void OnClick_Panel8() {
		OpenMissionInfo( 8 ) ;
	}
	void OnClick_Panel9() {
		OpenMissionInfo( 9 ) ;
	}
	void OnClick_Panel10() {
		OpenMissionInfo( 10 ) ;
	}
	void OnClick_Panel11() {
		OpenMissionInfo( 11 ) ;
	}
	void OnClick_Panel12() {
		OpenMissionInfo( 12 ) ;
	}
	void OnClick_Panel13() {
		OpenMissionInfo( 13 ) ;
	}
	void OnClick_Panel14() {
		OpenMissionInfo( 14 ) ;
	}
	void OnClick_Panel15() {
		OpenMissionInfo( 15 ) ;
	}
	void OnClick_Panel16() {
		OpenMissionInfo( 16 ) ;
	}
	void OnClick_Panel17() {
		OpenMissionInfo( 17 ) ;
	}
	void OnClick_Panel18() {
		OpenMissionInfo( 18 ) ;
	}

	// 閉じる
	void OnClick_Close() {
		// After level-up, no callback is stored, so the board removes itself.
		if( isLevelUp ){
			Destroy( base.gameObject ) ;
			Resources.UnloadUnusedAssets();
		}
		else if( callback != null ){
			callback( 0 ) ;
		}
	}

	// チャレンジへの遷点
	void OnClickChallengeButton() {

		// Indexes the jump table by the 1..18 challenge number set in OpenMissionInfo. Entry 0 is
		// a placeholder.
		GameScene gotoScene = JUMP_LIST[ selectMissionNo ] ;

		// Entering the representation game from another scene with the strict inbox check off
		// clears IsGetUserBoxCheckItems.
		if( ( GameStateManager.Scene != GameScene.RepresentationGame  )
			&& ( gotoScene == GameScene.RepresentationGame ) 
			&& ( GameStateManager.IsCupRegulationInboxCheckStrict == false ) ){	
			GameStateManager.IsGetUserBoxCheckItems = false ;
		}

		GameStateManager.RequestChallengeGuidance = GUIDANCE_ID[ selectMissionNo ] ;
		// For a different scene, a ReturnButton in the scene handles the move when one exists;
		// otherwise the menu bar does.
		if( GameStateManager.Scene != gotoScene ){
			ReturnButton _return = ( ReturnButton )FindObjectOfType( typeof( ReturnButton ) ) ;
			if( _return != null ){
				_return.RetunCheck( gotoScene ) ;
			}
			else {
				GameStateManager.GotoSceneFromMenuBar( gotoScene ) ;
			}
		}
		else {
			if( Application.loadedLevelName.Equals( GameScene.Team.GetLabel() ) ){
				if( gotoScene != GameScene.Team ){
					ReturnButton _return = ( ReturnButton )FindObjectOfType( typeof( ReturnButton ) ) ;
					if( _return != null ){
						_return.RetunCheck( GameScene.Kind ) ;
					}
					else {
						GameStateManager.GotoSceneFromMenuBar( gotoScene ) ;
					}
				}
			}
			else {
				// The current scene is also the target, so ChallengeBlank is passed along with it.
				GameStateManager.GotoSceneFromMenuBar( GameScene.ChallengeBlank, gotoScene ) ;
			}
		}
	}
	/// <summary>
	/// Reverses OpenMissionInfo: the dim and info window are hidden and the board is shown again.
	/// The young assistant's built-in image is re-hidden after reactivation.
	/// </summary>
	void OnClickChallengeBackButton() {
		GameStateManager.DeactivateChildren( objectMask2, false ) ;
		GameStateManager.DeactivateChildren( objectsInfo, false ) ;
		GameStateManager.DeactivateChildren( objectsNormal, true ) ;
		objectMask2.SetActiveRecursively( false ) ;
		objectsInfo.SetActiveRecursively( false ) ;
		objectsNormal.SetActiveRecursively( true ) ;
		if( level == LEVEL.YOUNG ){
			objectsNormal.transform.FindChild( "Assistant" ).FindChild( "Image_Assistant" ).gameObject.SetActiveRecursively( false ) ;
		}

	}

	bool CallBackError( Network.Message _msg, Network.ErrorType _error, Network.StatusCode _status ) 
	{
		// Only connection errors are retried, and with the same message object.
		if( _error == Network.ErrorType.Connect )
		{			
			_msg.Send();
			return true;//リトライフラグが返ったら_msg.Send()すること。（new したらFoxのエラーコールになるから。）
		}
		return false ;
	}



	//以下Inspector

	public LabelButton			buttonChallenge ;
	/// <summary>
	/// The labels and images below are filled by OpenMissionInfo.
	/// </summary>
	public Label				labelAwardName1 ;
	public Label				labelAwardName2 ;
	public GameObject			imageAward1 ;
	public GameObject			imageAward2 ;
	public Label				labelMissionName ;
	public Label				labelMissionInfo ;
	/// <summary>
	/// Parent for the background, panels and award objects that InitialNewChallenge loads.
	/// </summary>
	public GameObject			objectsBase ;
	public GameObject			objectsClear ;
	/// <summary>
	/// Board UI shown in normal mode; hidden while the info window is open.
	/// </summary>
	public GameObject			objectsNormal ;
	public GameObject			objectsInfo ;
	public GameObject			objectsStart ;
	public GameObject			objectsComplete ;
	public GameObject 			panelButtons ;
	/// <summary>
	/// Points at the current level's challenge bar prefab instance.
	/// </summary>
	private GameObject			barChallenge ;

	/// <summary>
	/// Screen size in the units the masks are scaled in.
	/// </summary>
	float SCREEN_W = 960.0F ;
	float SCREEN_H = 640.0F ;
	

	/// <summary>
	/// Seconds for the black mask to fade out in each mode.
	/// </summary>
	private float START_WAIT = 0.5F ;
	private float STEP1_WAIT = 0.4F ;
	private float STEP2_WAIT = 0.3F ;
	/// <summary>
	/// Blink period for the intro prompt and the clear-mode prompt; the prompt changes state at
	/// half of it.
	/// </summary>
	private float STEP4_WAIT = 2.0F ;
	/// <summary>
	/// Blink period for the complete-mode prompt.
	/// </summary>
	private float STEP6_WAIT = 2.0F ;

	/// <summary>
	/// Also used as the alpha of the dim behind the mission info window.
	/// </summary>
	private float BALL_DEFAULT_ALPHA = 0.3F ;
	private float CRASH_DEFAULT_ALPHA = 1.0F ;
	private float CRASH_DEFAULT_SCALE = 0.6F ;
	/// <summary>
	/// How much the crash effect grows over STEP2_WAIT.
	/// </summary>
	private float CRASH_SUB_SCALE = 0.8F ;

	float rotZ ;

	/// <summary>
	/// -1 until a panel is opened; it indexes JUMP_LIST and GUIDANCE_ID.
	/// </summary>
	int selectMissionNo = -1 ;

	/// <summary>
	/// Assigned only by InitialNewChallenge.
	/// </summary>
	LEVEL level ;
	bool isLevelUp ;
	/// <summary>
	/// Extra cleared bits to add to effect_status after the awards are shown.
	/// </summary>
	int clearBits ;
	/// <summary>
	/// Rookie objects are kept so they can be hidden after level-up.
	/// </summary>
	GameObject object_CompleteAwards1 = null ;
	GameObject object_CompleteAwards2 = null ;
	GameObject object_Window_Start1 = null ;
	GameObject object_BG_Rookie = null ;
	GameObject object_First_Panels = null ;
	GameObject object_Bar_Challenge_Rookie = null ;
	GameObject object_AssistantMessage_Rookie = null ;

	/// <summary>
	/// Lowest uncleared panel number from SetupPanel; 0 when none.
	/// </summary>
	int nextPanelNo = 0 ;
	/// <summary>
	/// Defaults are replaced by the loaded award objects' real scales.
	/// </summary>
	Vector3 object_CompleteAwards1_localScale = new Vector3( 541, 87, 1 ) ;
	Vector3 object_CompleteAwards2_localScale = new Vector3( 541, 87, 1 ) ;
	Vector3 object_Panel_localScale = new Vector3( 1, 1, 1 ) ;

	// ロッキー向け報酬データ 科目ID毎
	private ChallengeAwardData[] challengeAward ;

	// チャレンジイベント報酬データ チャレンジ＋番号毎
	private ChallengeEventAwardData[] missionAward ;

	// クリア報酬表示時の識別
	int award_index ;

	// ブリーフィング表示時の識別
	int briefing_index ;

	// ブリーフィングのキャッシュ
	ArrayList briefingMessage = new ArrayList() ;

	// 遷移先
	GameScene[] JUMP_LIST = new GameScene[ 19 ] { 
		GameScene.Kind,	///ダミー
		GameScene.Kind,	//人数の項目登録
		GameScene.Inbox,	//inbox
		GameScene.Gachapon, //ガチャ
		GameScene.SelfTraining,	//セルフトレーニングを1回
		GameScene.Team,		//メンバー変更、フレンド申請ボタンを押す
		GameScene.Inventory,		//ユニフォーム購入
		GameScene.Inventory,		//エンブレム購入
		GameScene.League,	//歓迎メッセージ
		GameScene.League,	//リーグ俯瞰
		GameScene.Training, //戦術練習を1回
		GameScene.Training,	//フォメ変更
		GameScene.Team,		//ボーナスポイント
		GameScene.RealtimeMatch,//クイックマッチ
		GameScene.Friends,	//フレンド一覧
		GameScene.Friends,	//エールの送信
		GameScene.RepresentationGame,	//代表戦参加
		GameScene.RepresentationGame,	//代表戦参加
		GameScene.RepresentationGame	//代表戦参加
    };
	// 説明へ飛ぶ / mission_no
	private ChallengeGuidanceId[] GUIDANCE_ID = new ChallengeGuidanceId[ 19 ] { 
		ChallengeGuidanceId.NONE,	///ダミー
		ChallengeGuidanceId.NONE,	//人数の項目登録
		ChallengeGuidanceId.LOGIN_BONUS,	//inbox
		ChallengeGuidanceId.NONE,	//ガチャ
		ChallengeGuidanceId.SELF_TRAINING,	//セルフトレーニングを1回
		ChallengeGuidanceId.MEMBER_CHANGE,	//メンバー変更、フレンド申請ボタンを押す
		ChallengeGuidanceId.UNIFORM,	//ユニフォーム購入
		ChallengeGuidanceId.EMBLEM, //エンブレム購入
		ChallengeGuidanceId.NONE,	//歓迎メッセージ
		ChallengeGuidanceId.NONE,	//リーグ俯瞰
		ChallengeGuidanceId.TACTICAL_TRAINING,	//戦術練習を1回
		ChallengeGuidanceId.FORMATION,	//フォメ変更
		ChallengeGuidanceId.BONUS_POINT,	//ボーナスポイント
		ChallengeGuidanceId.RT_QUICK_MATCH,	//クイックマッチ
		ChallengeGuidanceId.NONE,	//フレンド一覧
		ChallengeGuidanceId.NONE,	//エールの送信
		ChallengeGuidanceId.REPRESENTATION_GAME,	//代表戦参加
		ChallengeGuidanceId.NONE,	//代表戦参加
		ChallengeGuidanceId.NONE	//代表戦参加
    };

}
