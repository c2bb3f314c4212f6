/*
 * Runs one-off tutorial guidance as a single persistent manager whose current GuidanceState picks
 * a handler, and each handler reacts to three steps: Start, CallBack and End. Start usually opens
 * a tutorial dialog, or resets the state to NONE when the help flag is already set or the matching
 * challenge guidance id is not active. Closing that dialog calls back into the manager, which runs
 * the CallBack step for whatever state is current at that moment. Other screens call
 * EndGuidanceState to run End, which often chains into the next state. Alongside this, the manager
 * keeps the UI masks, a push icon that follows a button every frame, and a pair of blinking
 * member-change icons. Each flow finishes by either saving a help flag to the server or clearing
 * the challenge id, and then the state returns to NONE.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Network;

/// <summary>
/// GuidanceManager.
/// </summary>
public class GuidanceManager : MonoBehaviour
{

	/// <summary>
	/// The instance.
	/// </summary>
	static private GuidanceManager instance;
	/// <summary>
	/// The state.
	/// </summary>
	private GuidanceState state;
	/// <summary>
	/// The mask target object.
	/// </summary>
	private GameObject maskTargetObject = null;
	/// <summary>
	/// The button the push icon tracks. MaskScreen and SetIcon set it, and ResetMask clears it;
	/// while it and the icon both exist, Update moves the icon to follow it.
	/// </summary>
	private GameObject objectPushButton = null;
	/// <summary>
	/// Inspector prefab for the area mask; ScreenLimit instantiates it at most once into
	/// objectScreenMask and then only moves and resizes that instance until ResetScreenLimit
	/// destroys it.
	/// </summary>
	public GameObject prefabScreenMask;
	private GameObject objectScreenMask = null;
	public GameObject prefabPushIcon;
	/// <summary>
	/// The single push icon instance. SetIcon reuses an existing instance instead of creating
	/// another, so only one push icon is on screen at a time.
	/// </summary>
	private GameObject objectPushIcon = null;
	public GameObject prefabHoldIcon;
	public GameObject prefabReleaseIcon;
	/// <summary>
	/// Both icons are created together by StartMemberChange and destroyed by EndMemberChange.
	/// </summary>
	private GameObject objectHoldIcon = null;
	private GameObject objectReleaseIcon = null;
	/// <summary>
	/// Icon offset from the tracked button, reapplied every frame by UpdatePushIcon; SetIcon sets
	/// (x 0, y 55) for the push icon prefab and (0, 0) otherwise.
	/// </summary>
	private float offsetY = 0f;
	//アイコンにキャラクタに被らない調整
	private float offsetX = 0f;

	//ガイダンス状態の完了後に、メンバーチェンジ「戻す」ボタンのみ使用を許可する
	private bool isMemberChange = false;   //ガイダンス中に点滅するメンバーチェンジか
	/// <summary>
	/// Seconds accumulated since the last blink toggle; ProcMemberChange toggles at 2 and starts
	/// counting again from 0.
	/// </summary>
	private float waitMemberChange = 0;    //切り替えまち
	/// <summary>
	/// Alternates between 0 (hold icon shown) and 1 (release icon shown).
	/// </summary>
	private int cntMemberChange = 0;       //メンバーチェンジ点滅のPos取得対象切替え用
	/// <summary>
	/// The callback.
	/// </summary>
	private CallbackFinish callback;
	/// <summary>
	/// Barcode screen buttons, looked up by name in the CallBack step of BARCODE_PUSH_BUTTON_READ
	/// so that ResetButton can restore their layer and Z later.
	/// </summary>
	private GameObject m_objConfirmButton = null;
	private GameObject m_objInputButton = null;
	/// <summary>
	/// Z captured from the confirm button only; ResetButton writes this same value back to both
	/// buttons.
	/// </summary>
	private float m_fButtonPosZ;

	/// <summary>
	/// Added to the button's Z when placing the push icon, for example a button at Z 50 puts the
	/// icon at Z 40.
	/// </summary>
	readonly float SPACE_BUTTON_TO_ICON = -10f;
	/// <summary>
	/// Stored by StartGuidanceState; when false, the CallBack step of MEMBER_CHANGE_FIRST_DIALOG
	/// and BONUS_POINT_FIRST_DIALOG branches to their "nothing" states instead of showing icons or
	/// masks.
	/// </summary>
	bool canGuidance = true;

	#region call back

	/// <summary>
	/// Called when the guidance has finished.
	/// </summary>
	public delegate void CallbackFinish();

	/// <summary>
	/// The step.
	/// </summary>
	private enum Step
	{
		/// <summary>
		/// The start.
		/// </summary>
		Start,

		/// <summary>
		/// The call back.
		/// </summary>
		CallBack,

		/// <summary>
		/// The end.
		/// </summary>
		End
	}
	#endregion

	/// <summary>
	/// The MANAGER_PREFAB.
	/// </summary>
	static readonly string MANAGER_PREFAB = "Guidance/GuidanceManager";

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake ()
	{
		// A second copy destroys its own GameObject, so the first instance stays registered;
		// Destroy takes effect at the end of the frame.
		if (null != instance) {
			Destroy (this.gameObject);
			return;
		}
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		//(1)ガイダンスダイアログ表示時にアイコン位置補正
		UpdatePushIcon ();
		//(2)メンバーチェンジガイダンス時の点滅
		ProcMemberChange ();

	}

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>The instance.</returns>
	static public GuidanceManager GetInstance ()
	{
		if (null == instance) {
			// Instantiate runs Awake on the new component (for an active prefab), which sets
			// instance, so this same call can return it; if that does not happen the result is
			// null, which the static Easy wrappers check for.
			GameObject prefabGuidanceManager = (GameObject)Resources.Load (MANAGER_PREFAB);
			GameObject.Instantiate (prefabGuidanceManager);
		}
		return instance;
	}

	/// <summary>
	/// Saves the user data.
	/// </summary>
	/// <param name="_user">User.</param>
	/// <param name="_callback">Callback.</param>
	void SaveUserData (UserData _user, Network.Message.Callback _callback)
	{
		// The message carries the callback, which runs once the save request completes, and that
		// is how SaveReadFlag defers its work until the server answers.
		new	MessageSaveUser (_callback, _user).Send ();
	}

	/// <summary>
	/// ガイダンスダイアログ.
	/// </summary>
	/// <param name="_str">ダイアログ文字列</param>
	void GuidanceDialog (string _str)
	{
		// The Ok button routes into CallBackDialogGuidance, which is the only path shown from a
		// Start step's dialog to the CallBack step.
		DialogManager dmanager = DialogManager.Instance;
		dmanager.CallAppliDialog (
			_str,
			SystemDialog.AppearanceType.Tutorial,
			SystemDialog.ButtonType.Ok,
			new Dialog.Callback (CallBackDialogGuidance)
		);
	}

	#region UIボタンにマスク

	/// <summary>
	/// StartUiLimit looks the object up by name and returns it; the returned object becomes the
	/// push icon's anchor.
	/// </summary>
	public bool MaskScreen (string _objectName, bool _icon)
	{
		bool ret = false;

		objectPushButton = DialogManager.Instance.StartUiLimit (_objectName);
		if (_icon) {
			SetPushIcon (objectPushButton);
		}
		return ret;
	}	

	/// <summary>
	/// A null object leaves the current UI limit and the previous anchor untouched.
	/// </summary>
	public bool MaskScreen (GameObject _object, bool _icon)
	{
		bool ret = false;

		if (null != _object) {
			DialogManager.Instance.StartUiLimit (_object);
			objectPushButton = _object;
			if (_icon) {
				SetPushIcon (_object);
			}
		}
		return ret;
	}	

	/// <summary>
	/// Masks only while some guidance state other than NONE is active; IsExec goes through
	/// GetInstance, so this can create the manager.
	/// </summary>
	public static bool MaskScreenIfExec (string _objectName, bool _icon)
	{
		if (IsExec ()) {
			GuidanceManager m = GetInstance ();
			return m.MaskScreen (_objectName, _icon);
		}
		return false;
	}

	/// <summary>
	/// UI全画面マスク解除.
	/// </summary>
	public void ResetMask ()
	{
		// Lifts the button limit and removes the push icon, but leaves any ScreenLimit mask in
		// place; that one is removed only by ResetScreenLimit.
		DialogManager.Instance.EndUiLimit ();
		objectPushButton = null;
		if (null != objectPushIcon) {
			Destroy (objectPushIcon);
			objectPushIcon = null;
		}
	}

	/// <summary>
	/// Skips the call entirely when no guidance is running, so DialogManager.EndUiLimit is not
	/// called.
	/// </summary>
	public static void ResetMaskIfExec ()
	{
		if (IsExec () == false)
			return;

		GuidanceManager m = GetInstance ();
		m.ResetMask ();
	}

	/// <summary>
	/// 全画面のうち指定エリアのPUSHボタンしか使えないようにする.
	/// </summary>
	public void ScreenLimit (Vector3 _pos, float _width, float _height, bool isMaskPosZ = true)
	{
		// The mask is created lazily and then reused. With isMaskPosZ true only X and Y follow
		// _pos and the mask keeps its own Z; with false, Z comes from _pos as well.
		if (null == objectScreenMask)
			objectScreenMask = Instantiate (prefabScreenMask) as GameObject;

		if (isMaskPosZ) {
			objectScreenMask.transform.position =
				new Vector3 (_pos.x, _pos.y, objectScreenMask.transform.position.z);	
		} else {
			objectScreenMask.transform.position =
				new Vector3 (_pos.x, _pos.y, _pos.z);	
		}
		// Width and height are applied only when the mask carries a UIButton; otherwise only the
		// position changes.
		UIButton button = objectScreenMask.GetComponent (typeof(UIButton)) as UIButton;
		if (null != button) {
			button.width = _width;
			button.height = _height;
		}
	}

	/// <summary>
	/// マスク解除.
	/// </summary>
	public void ResetScreenLimit ()
	{
		// Destroys the area mask and clears the reference so the next ScreenLimit creates a fresh
		// one.
		if (null != objectScreenMask) {
			Destroy (objectScreenMask);
			objectScreenMask = null;
		}
	}


	#endregion

	#region ボタン等にPUSHアイコン生成

	/// <summary>
	/// Ignores a null target. The offset is reset on each call and set to (0, 55) only for
	/// prefabPushIcon, so a button at (100, 200, 50) puts the icon at (100, 255, 40).
	/// </summary>
	void SetIcon (GameObject _icon, GameObject _obj, bool _isStandardLayer = false)
	{
		if (_obj != null) {
			objectPushButton = _obj;

			offsetY = 0f;
			offsetX = 0f;

			float x, y;
			x = y = 0f;

			if (null == objectPushIcon)
				objectPushIcon = Instantiate (_icon) as GameObject;

			if (_icon == this.prefabPushIcon) {
				x = 0f;
				y = 55f;
			}
			offsetX = x;
			offsetY = y;
	
			Vector3 pos = objectPushButton.gameObject.transform.position;
			pos.z += SPACE_BUTTON_TO_ICON;
			pos.x += offsetX;
			pos.y += offsetY;

			objectPushIcon.transform.position = pos;

			if (_isStandardLayer) {
				// Only the icon's root object is switched to layer 8; GameObject.layer does not
				// change its children.
				objectPushIcon.layer = 8;
			}
		}
	}
	public void SetPushIcon (GameObject _obj, bool _isStandardLayer = false)
	{
		SetIcon (prefabPushIcon, _obj, _isStandardLayer);
	}

	/// <summary>
	/// Uses the same formula as SetIcon with the stored offsets, so an icon keeps its place
	/// relative to a button that moves after the dialog opens.
	/// </summary>
	private void UpdatePushIcon ()
	{
		//ガイダンスダイアログが出たあとにボタンやメニュー構成によって
		//UIの座標変化に伴った場合を考慮した補正処理
		if (objectPushButton != null && objectPushIcon != null) {
			Vector3 vecIcon = objectPushButton.transform.position;
			vecIcon.z += SPACE_BUTTON_TO_ICON;
			vecIcon.y += offsetY;
			vecIcon.x += offsetX;

			objectPushIcon.transform.position = vecIcon;
		}
	}

	#endregion


	#region メンバーチェンジ ホールドボタン アイコン & 説明 表示

	//(1)座標取得して生成してガイダンス停止
	//->ガイダンス状態進行後
	//(2)常時チェックして点滅させる -> Update
	//(3)戻すボタン押下で破棄 -> EndMemberChange

	bool StartMemberChange (GameObject _hold, GameObject _release)
	{
		// Builds the hold and release icons for one member change. It returns false without doing
		// anything when the icons already exist or when either object is missing or destroyed.
		Vector3 vec;

		// ポジションの位置調整
		//    ・_hold、_releaseともに右上にオフセット
		float WIDTH_OFFSET = 60;
		float HEIGHT_OFFSET = 80;
		// Both icons get a fixed Z instead of one taken from the players: the release icon at 490
		// and the hold icon at 480.
		float LAYER_TOP = 490;		//☆ガイダンスパネルより手前にしないと見えない

		// isMemberChange stays true until EndMemberChange, so repeated calls cannot stack extra
		// icon pairs.
		if (isMemberChange != false) {    //二重生成防止
			return false;
		}
		//(1)二つのオブジェクトがあるかたしかめる
		if (_hold && _release) {
			isMemberChange = true;

			//(2)-1戻すボタン生成
			objectReleaseIcon = Instantiate (prefabReleaseIcon) as GameObject;
			vec = _release.transform.position;
			// Each icon sits 60 to the right of and 80 above its player, for example a release
			// player at (10, 20) gives (70, 100, 490).
			objectReleaseIcon.transform.position =
				new Vector3 (vec.x + WIDTH_OFFSET, vec.y + HEIGHT_OFFSET, LAYER_TOP);

			//(2)-2長押しボタン生成
			objectHoldIcon = Instantiate (prefabHoldIcon) as GameObject;
			vec = _hold.gameObject.transform.position;
			objectHoldIcon.transform.position =
				new Vector3 (vec.x + WIDTH_OFFSET, vec.y + HEIGHT_OFFSET, LAYER_TOP - 10f);

			// Starts in the same visible pairing as cntMemberChange 0: hold shown, release hidden.
			GameStateManager.DeactivateChildren (objectHoldIcon, true);
			GameStateManager.DeactivateChildren (objectReleaseIcon, false);	
			objectHoldIcon.SetActiveRecursively (true);
			objectReleaseIcon.SetActiveRecursively (false);
			waitMemberChange = 0;
			cntMemberChange = 0;
			return true;
		}	
		return false;
	}

	/// <summary>
	/// Called every frame from Update. When 2 seconds have passed, it flips cntMemberChange and
	/// swaps which icon is shown. Tracing from 0: at 2 s the count becomes 1 and the release icon
	/// appears, and at 4 s it becomes 0 and the hold icon returns. Any time beyond 2 s is dropped
	/// when the timer resets.
	/// </summary>
	void ProcMemberChange ()
	{
		if (isMemberChange == false) {
			return;
		}
		// If either icon is destroyed the timer stops advancing, but isMemberChange stays set
		// until EndMemberChange runs.
		if (objectHoldIcon && objectReleaseIcon) {		//NULLだと機能しないので判定追加　☆
			waitMemberChange += Time.deltaTime;
			if (waitMemberChange >= 2f) {		//☆SETTINGへアクセスできないため2秒にする
				waitMemberChange = 0f;
				cntMemberChange = (cntMemberChange + 1) % 2;
				if (cntMemberChange == 0) {
					GameStateManager.DeactivateChildren (objectHoldIcon, true);
					GameStateManager.DeactivateChildren (objectReleaseIcon, false);
					objectHoldIcon.SetActiveRecursively (true);
					objectReleaseIcon.SetActiveRecursively (false);
				} else {
					GameStateManager.DeactivateChildren (objectHoldIcon, false);
					GameStateManager.DeactivateChildren (objectReleaseIcon, true);
					objectHoldIcon.SetActiveRecursively (false);
					objectReleaseIcon.SetActiveRecursively (true);
				}
			}
		}
	}

	/// <summary>
	/// The flag is cleared first so that StartMemberChange can create a new pair afterwards.
	/// </summary>
	void EndMemberChange ()
	{
		isMemberChange = false;
		if (objectHoldIcon != null) {
			Destroy (objectHoldIcon.gameObject);
			objectHoldIcon = null;
		}
		if (objectReleaseIcon != null) {
			Destroy (objectReleaseIcon.gameObject);
			objectReleaseIcon = null;
		}
	}
	#endregion

	/// <summary>
	/// The dialog result is ignored, and the current state field decides the handler, so a state
	/// changed while the dialog was open gets the CallBack instead.
	/// </summary>
	void CallBackDialogGuidance (Dialog _dialog, int _result)
	{
		GuidanceProc (this.state, GuidanceManager.Step.CallBack);
	}

	/// <summary>
	/// Is the read.
	/// </summary>
	/// <returns><c>true</c>, if read is helped, <c>false</c> otherwise.</returns>
	/// <param name="flag">Flag.</param>
	bool IsRead (HelpFlag flag)
	{
		// Missing user data counts as unread, so the first-time dialog is still shown.
		UserData userData = GameStateManager.UserData.Value;
		if (userData == null) {
			return false;
		}
		return userData.IsHelp (flag);
	}

	/// <summary>
	/// Saves the read flag.
	/// </summary>
	/// <param name="flag">Flag.</param>
	/// <param name="_callback">Callback.</param>
	void SaveReadFlag (HelpFlag flag, CallbackFinish _callback = null)
	{
		// The flag is set locally before the save is sent; _callback runs only from the network
		// listener, after the save completes.
		UserData userData = GameStateManager.UserData.Value;

		userData.SetHelp (flag, true);
		Network.Message.Callback listener = (message) => {
			if (null != _callback) {
				_callback ();
			}
			return true;
		};
		SaveUserData (userData, listener);
	}

	#region public

	/// <summary>
	/// 情報取得
	/// </summary>
	/// <returns><c>true</c>, if guidance state was ised, <c>false</c> otherwise.</returns>
	/// <param name="_state">State.</param>
	public bool IsGuidanceState (GuidanceState _state)
	{
		return (this.state == _state);
	}

	/// <summary>Determines if is guidance state easy the specified state.</summary>
	/// <param name="_state">State.</param>
	public static bool IsGuidanceStateEasy (GuidanceState _state)
	{
		// GetInstance may create the manager just to answer; a null instance reads as false.
		GuidanceManager m = GuidanceManager.GetInstance ();
		if (m == null) {
			return false;
		}
		return m.IsGuidanceState (_state);
	}
	/// <summary>
	/// Determines if is exec.
	/// </summary>
	/// <returns><c>true</c>, if exec was ised, <c>false</c> otherwise.</returns>
	public static bool IsExec ()
	{
		// Any state other than NONE counts as running guidance.
		GuidanceManager m = GuidanceManager.GetInstance ();
		if (m == null) {
			return false;
		}
		return !m.IsGuidanceState (GuidanceState.NONE);
	}

	/// <summary>
	/// ガイダンス状態タグセット.
	/// </summary>
	/// <param name="_state">ガイダンス状態</param>
	/// <remarks>
	/// [GuidanceManagerタグ追加方法] 
	/// (1)/Script/Guidance/Def/GuidanceDef.cs　にGuidanceState追加
	/// (2)当ファイルのGuidanceProc()内にcase追記
	/// (3)この関数から各所を下記のように呼び出す設計とする
	/// (3)-（a）StartGuidanceState(GuidanceState.XXXXXX) 
	/// (3)-（b）GuidanceManager.StartGuidanceStateEasy(GuidanceState.XXXXXX) 
	/// whichever is ok.
	/// </remarks>
	public void StartGuidanceState (GuidanceState _state, bool _canGuidance = true, GameObject maskTarget = null)
	{
		// While the short tutorial runs, the call changes nothing and no handler runs.
		if (ShortTutorialManager.IsExec()) return;
		// The fields are stored before dispatch because later steps read them: CallBack reads
		// canGuidance and maskTargetObject, and the dialog callback reads state.
		this.state = _state;
		this.canGuidance = _canGuidance;
		this.maskTargetObject = maskTarget;
		GuidanceProc (_state, GuidanceManager.Step.Start);
	}

	public void StartGuidanceStateWithCallbackFinish (GuidanceState _state, GuidanceManager.CallbackFinish _callback = null)
	{
		// The callback is stored even when StartGuidanceState returns early; among the handlers
		// shown, only BARCODE_FINISH passes it on, and InitializeGuidanceState clears it.
		this.callback = _callback;
		this.StartGuidanceState (_state, true); 
	}
	public void StartGuidanceState ()
	{
		// Replays the Start step for the current state, reusing the stored canGuidance and mask
		// target.
		GuidanceProc (this.state, GuidanceManager.Step.Start);
	}
	/// <summary>
	/// Starts the guidance state easy.
	/// </summary>
	/// <param name="_state">State.</param>
	public static void StartGuidanceStateEasy (GuidanceState _state, bool _canGuidance = true, GameObject maskTarget = null)
	{
		GuidanceManager m = GuidanceManager.GetInstance ();
		if (m != null) {
			m.StartGuidanceState (_state, _canGuidance, maskTarget);
		}
	}

	public static void StartGuidanceStateWithCallbackFinishEasy (GuidanceState _state, GuidanceManager.CallbackFinish _callback = null)
	{
		GuidanceManager m = GuidanceManager.GetInstance ();
		if (m != null) {
			m.StartGuidanceStateWithCallbackFinish (_state, _callback);
		}
	}

	public static void StartGuidanceStateEasy ()
	{
		GuidanceManager m = GuidanceManager.GetInstance ();
		if (m != null) {
			m.StartGuidanceState ();
		}
	}
	/// <summary>
	/// ガイダンス状態タグ解除.
	/// </summary>
	/// <param name="_state">ガイダンス状態</param>
	/// <remarks>
	/// [GuidanceManagerタグ追加方法] 
	/// (1)/Script/Guidance/Def/GuidanceDef.cs　にGuidanceState追加
	/// (2)当ファイルのGuidanceProc()内にcase追記
	/// (3)この関数から各所を下記のように呼び出す設計とする
	/// (3)-（a）EndGuidanceState(GuidanceState.XXXXXX） 
	/// (3)-（b）GuidanceManager.EndGuidanceStateEasy(GuidanceState.XXXXXX） 
	/// </remarks>
	public void EndGuidanceState (GuidanceState _state)
	{
		// An End with no running guidance is dropped. Otherwise the passed state replaces the
		// current one, so End runs for _state even if another state was current.
		if (IsGuidanceState (GuidanceState.NONE))
			return;

		this.state = _state;
		GuidanceProc (_state, GuidanceManager.Step.End);
	}

	/// <summary>
	/// Ends the guidance state easy.
	/// </summary>
	/// <param name="_state">State.</param>
	public static void EndGuidanceStateEasy (GuidanceState _state)
	{
		GuidanceManager m = GuidanceManager.GetInstance ();
		if (m != null) {
			m.EndGuidanceState (_state);
		}
	}


	/// <summary>
	/// Finalizes the first guidance.
	/// </summary>
	/// <param name="flag">Flag.</param>
	/// <param name="_callback">Callback.</param>
	public void FinalizeFirstGuidance (HelpFlag flag, CallbackFinish _callback = null)
	{
		// Both the caller's callback and the state reset wait for the save reply. Until then
		// IsExec stays true, and _callback still sees the finishing state because the reset comes
		// after it.
		SaveReadFlag (flag, () => {
			if (_callback != null) {
				_callback ();
			}
			this.InitializeGuidanceState ();
			});
	}

	/// <summary>
	/// 共通ガイダンス-ボタンロック解除.
	/// </summary>
	public void FinalizeChallengeGuidance (bool flagClear = true)
	{
		// Clearing the challenge id makes later IsChallengeGuidanceId checks fail, so the Start
		// steps of that group only reset the state.
		if(flagClear)
		{
			GameStateManager.InitializeChallengeGuidanceId ();
		}
		this.InitializeGuidanceState ();
	}


	/// <summary>
	/// ガイダンス状態初期化.
	/// </summary>
	void InitializeGuidanceState ()
	{
		// Back to NONE, which IsExec reports as no guidance; the finish callback is dropped as
		// well.
		this.state = GuidanceState.NONE;
		this.callback = null;
	}

	#endregion

	/// <summary>
	/// ガイダンス処理一覧.
	/// </summary>
	/// <param name="_state">State.</param>
	/// <param name="_step">Step.</param>
	/// <remarks>
	/// [GuidanceManagerタグ追加方法] 
	/// (1)/Script/Guidance/Def/GuidanceDef.cs　にGuidanceState追加
	/// (2)ここにcase追記
	/// (3)画面タグに応じた処理をここに記載
	/// effect
	/// MaskScreen	指定ボタンのみタップ可能
	/// ScreenLimit	指定エリア以外タップ禁止
	/// SetPushIcon Pushアイコン追加	
	/// StartMemberChange	メンバーチェンジ追加
	/// </remarks>
	void GuidanceProc (GuidanceState _state, GuidanceManager.Step _step)
	{
		// The user data is read once and passed to every handler. The loop repeats only when a
		// handler returns true, and every handler shown returns false, so each call dispatches
		// once. Handlers that start a new state reenter this method through StartGuidanceState.
		UserData userData = GameStateManager.UserData.Value;
		bool repeat = true;
		while (repeat) {
			repeat = false;
			switch (_state) {

			// ガチャ.
			case GuidanceState.GACHAPON_FIRST_DIALOG:
				repeat = GuidanceProc_GACHAPON_FIRST_DIALOG (_step, userData);
				break;
			// バーコード.
			case GuidanceState.BARCODE_FIRST_DIALOG:
				repeat = GuidanceProc_BARCODE_FIRST_DIALOG (_step, userData);
				break;
			case GuidanceState.BARCODE_PUSH_BUTTON_READ:
				repeat = GuidanceProc_BARCODE_PUSH_BUTTON_READ (_step, userData);
				break;
			case GuidanceState.BARCODE_NEW_FOOTBALLER_EFFECT:
				repeat = GuidanceProc_BARCODE_NEW_FOOTBALLER_EFFECT (_step, userData);
				break;
			case GuidanceState.BARCODE_NEW_FOOTBALLER_INPUT:
				repeat = GuidanceProc_BARCODE_NEW_FOOTBALLER_INPUT (_step, userData);
				break;
			case GuidanceState.BARCODE_EXIST_FOOTBALLER_EFFECT:
				repeat = GuidanceProc_BARCODE_EXIST_FOOTBALLER_EFFECT (_step, userData);
				break;
			case GuidanceState.BARCODE_FINISH:
				repeat = GuidanceProc_BARCODE_FINISH (_step, userData);
				break;
			// メンバーチェンジ
			case GuidanceState.MEMBER_CHANGE_FIRST_DIALOG:
				repeat = GuidanceProc_MEMBER_CHANGE_FIRST_DIALOG (_step, userData);
				break;
			case GuidanceState.MEMBER_CHANGE_PUSH_BUTTON_RETURN:
				repeat = GuidanceProc_MEMBER_CHANGE_PUSH_BUTTON_RETURN (_step, userData);
				break;
			case GuidanceState.MEMBER_CHANGE_NOTHING_BENCH_MEMBER:
				repeat = GuidanceProc_MEMBER_CHANGE_NOTHING_BENCH_MEMBER (_step, userData);
				break;
			// ユニフォーム.
			case GuidanceState.UNIFORM_FIRST_DIALOG:
				repeat = GuidanceProc_UNIFORM_FIRST_DIALOG (_step, userData);
				break;
			case GuidanceState.UNIFORM_CONFIRM:
				repeat = GuidanceProc_UNIFORM_CONFIRM (_step, userData);
				break;
			// エンブレム.
			case GuidanceState.EMBLEM_FIRST_DIALOG:
				repeat = GuidanceProc_EMBLEM_FIRST_DIALOG (_step, userData);
				break;
			case GuidanceState.EMBLEM_CONFIRM:
				repeat = GuidanceProc_EMBLEM_CONFIRM (_step, userData);
				break;
			//
			// リーグ
			case GuidanceState.LEAGUE_FIRST_DIALOG:
				repeat = GuidanceProc_LEAGUE_FIRST_DIALOG (_step, userData);
				break;
			//
			// 戦術特訓
			case GuidanceState.TACTICAL_TRAINING_FIRST_DIALOG:
				repeat = GuidanceProc_TACTICAL_TRAINING_FIRST_DIALOG (_step, userData);
				break;
			//
			// フォーメーション
			case GuidanceState.FORMATION_FIRST_DIALOG:
				repeat = GuidanceProc_FORMATION_FIRST_DIALOG (_step, userData);
				break;
			//
			// 能力
			case GuidanceState.BONUS_POINT_FIRST_DIALOG:
				repeat = GuidanceProc_BONUS_POINT_FIRST_DIALOG (_step, userData);
				break;
			case GuidanceState.BONUS_POINT_NOTHING_POINT:
				repeat = GuidanceProc_BONUS_POINT_NOTHING_POINT (_step, userData);
				break;
			//
			// 自主練
			case GuidanceState.SELF_TRAINING_FIRST_DIALOG:
				repeat = GuidanceProc_SELF_TRAINING_FIRST_DIALOG (_step, userData);
				break;
			//
			// 代表戦.
			case GuidanceState.REPRESENTATION_GAME_FIRST_DIALOG:
				repeat = GuidanceProc_REPRESENTATION_GAME_FIRST_DIALOG (_step, userData);
				break;
			case GuidanceState.RT_QUICK_MATCH_DIALOG:
				repeat = GuidanceProc_RT_QUICK_MATCH_DIALOG (_step, userData);
				break;
			// NONE deliberately does nothing, so stray CallBack or End calls after a reset are
			// harmless here.
			case GuidanceState.NONE:
				break;
			default:
				// Any state without a case fails loudly, so a new state added to GuidanceState
				// needs a case here before it can be started.
				throw new Exception ("wrong guidance state=" + _state);
			}
		}
	}


	/// <summary>
	/// Help-flag pattern: Start shows the dialog only if the flag is unset, and CallBack saves the
	/// flag and then resets the state.
	/// </summary>
	bool GuidanceProc_GACHAPON_FIRST_DIALOG (GuidanceManager.Step _step, UserData _user)
	{
		bool ret = false;

		switch (_step) {
		case GuidanceManager.Step.Start:
			if (IsRead (HelpFlag.Gachapon)) {
				InitializeGuidanceState ();
			} else {
				GuidanceDialog (TextDataManager.Change ("C_GACHA_GUIDANCE_MESSAGE_PUSHBUTTON_FRIENDGACHA"));
			}
			break;
		case GuidanceManager.Step.CallBack:
			FinalizeFirstGuidance (HelpFlag.Gachapon);
			break;
		case GuidanceManager.Step.End:
			break;
		}
		return ret;
	}

	/// <summary>
	/// Guidances the proc_ barcod e_ first_ dialog.
	/// </summary>
	/// <returns><c>true</c>, if proc_ barcod e_ first_ dialog was guidanced, <c>false</c> otherwise.</returns>
	/// <param name="_step">Step.</param>
	/// <param name="_user">User data</param>
	bool GuidanceProc_BARCODE_FIRST_DIALOG (GuidanceManager.Step _step, UserData _user)
	{
		// First step of the barcode chain: after its dialog the CallBack step moves to
		// BARCODE_PUSH_BUTTON_READ.
		bool ret = false;

		switch (_step) {
		case GuidanceManager.Step.Start:
			if (IsRead (HelpFlag.Barcode)) {
				InitializeGuidanceState ();
			} else {
				GuidanceDialog (TextDataManager.Change ("C_BARCODE_GUIDANCE_MESSAGE_START"));
			}
			break;
		case GuidanceManager.Step.CallBack:
			StartGuidanceState (GuidanceState.BARCODE_PUSH_BUTTON_READ);
			break;
		case GuidanceManager.Step.End:
			break;
		}
		return ret;
	}

	bool GuidanceProc_BARCODE_PUSH_BUTTON_READ(GuidanceManager.Step _step, UserData _user)
	{
		bool ret = false;

		switch (_step) {
		case GuidanceManager.Step.Start:
			{
				DialogManager dialogManager = DialogManager.Instance;
				// This dialog has its own callback instead of CallBackDialogGuidance, so the
				// CallBack step of this state runs only through the second dialog opened on result
				// 1.
				SystemDialog dialog = dialogManager.CallAppliDialog (
					                      TextDataManager.Change ("C_BARCODE_GUIDANCE_MESSAGE_BARCODE_SKIP"),
					SystemDialog.AppearanceType.Tutorial,
					SystemDialog.ButtonType.YesNo,
					new Dialog.Callback ((Dialog _dialog, int _result) => {
					// Result 1 opens a second guidance dialog, whose closing runs this state's
					// CallBack step; any other result restores the buttons and ends the whole
					// barcode guidance by saving its help flag.
					if(_result == 1)
					{
						GuidanceDialog( TextDataManager.Change( "C_BARCODE_GUIDANCE_MESSAGE_PUSHBUTTON_READBARCODE" ) );
					}
					else
					{
						ResetButton();	//ガイダンス用ボタンを元に戻す
						FinalizeFirstGuidance( HelpFlag.Barcode );
					}
				  })
				);
				  
			    // The labels are set on the returned dialog after the call, which relies on
			    // CallAppliDialog returning the dialog instance.
			    dialog.SetButtonLabel( SystemDialog.Result.Yes , TextDataManager.Change( "C_TUTORIAL_LABEL_BARCODE_CREATE" ) );
				dialog.SetButtonLabel( SystemDialog.Result.No , TextDataManager.Change( "C_TUTORIAL_LABEL_BARCODE_SKIP" ) );

				break;
			}
		case GuidanceManager.Step.CallBack:
			{
				// Looked up by GameObject name, so renaming either button in the scene breaks this
				// step.
				m_objConfirmButton = GameObject.Find( "ConfirmButton" );
				m_objInputButton = GameObject.Find( "InputButton" );
	
				// 元のZ位置を保持
				m_fButtonPosZ = m_objConfirmButton.transform.position.z;
				
				break;
			}
		case GuidanceManager.Step.End:
			{
				// The buttons are restored before the next state starts, as the existing note says
				// the flow cannot move on with them still masked.
				ResetButton();	//マスクを外さないと次の処理に進めない

				// 次のステップ進行
				StartGuidanceState(GuidanceState.BARCODE_NEW_FOOTBALLER_EFFECT);
				break;
			}
		}
		return ret;
	}

	/// <summary>
	/// バーコード画面用ボタンを元に戻す
	/// </summary>
	void ResetButton()
	{
		// Each button is put back on the "GUI-Standard" layer, children included, and given the
		// saved confirm-button Z; a button that was never found is skipped.
		if ( null != m_objConfirmButton ) {
			m_objConfirmButton.layer = LayerMask.NameToLayer ("GUI-Standard");
			Vector3 vPos = m_objConfirmButton.transform.position;
			vPos.z = m_fButtonPosZ;
			m_objConfirmButton.transform.position = vPos;
			setLayerChild( m_objConfirmButton , m_objConfirmButton.layer );
		} 
		if ( null != m_objInputButton ) {
			m_objInputButton.layer = LayerMask.NameToLayer ("GUI-Standard");
			Vector3 vPos = m_objInputButton.transform.position;
			vPos.z = m_fButtonPosZ;
			m_objInputButton.transform.position = vPos;
			setLayerChild( m_objInputButton , m_objInputButton.layer );
		} 
	}

	// 子レイヤー設定
	void setLayerChild( GameObject objParent , int nLayer )
	{
		// Depth-first: each child's subtree is set before the child itself. The parent's own layer
		// is left to the caller.
		if( null != objParent )
		{
			for( int i = 0; i < objParent.transform.childCount; i++ )
			{
				Transform tranChild = objParent.transform.GetChild( i );
				if( null != tranChild )
				{
					setLayerChild( tranChild.gameObject , nLayer );
					tranChild.gameObject.layer = nLayer;
				}
			} 

		}
	}

	/// <summary>
	/// A pass-through state: only End, sent by the screen after the new-player effect, advances it
	/// to name input.
	/// </summary>
	bool GuidanceProc_BARCODE_NEW_FOOTBALLER_EFFECT (GuidanceManager.Step _step, UserData _user)
	{
		bool ret = false;

		switch (_step) {
		case GuidanceManager.Step.Start:
			break;
		case GuidanceManager.Step.CallBack:
			break;
		case GuidanceManager.Step.End:
			//次のステップ進行
			StartGuidanceState (GuidanceState.BARCODE_NEW_FOOTBALLER_INPUT);
			break;
		}
		return ret;
	}


	/// <summary>
	/// Start explains name entry, CallBack limits taps to "NameField" with a push icon, and End
	/// lifts that limit before moving to the finish dialog.
	/// </summary>
	bool GuidanceProc_BARCODE_NEW_FOOTBALLER_INPUT (GuidanceManager.Step _step, UserData _user)
	{
		bool ret = false;

		switch (_step) {
		case GuidanceManager.Step.Start:
			GuidanceDialog (TextDataManager.Change ("C_BARCODE_GUIDANCE_MESSAGE_INPUT_PLAYERNAME"));
			break;
		case GuidanceManager.Step.CallBack:
			MaskScreen ("NameField", true);
			break;
		case GuidanceManager.Step.End:
			ResetMask ();
			//次のステップ進行
			StartGuidanceState (GuidanceState.BARCODE_FINISH);
			break;
		}
		return ret;
	}

	/// <summary>
	/// Same pass-through as the new-player effect, but it skips name input and goes straight to
	/// BARCODE_FINISH.
	/// </summary>
	bool GuidanceProc_BARCODE_EXIST_FOOTBALLER_EFFECT (GuidanceManager.Step _step, UserData _user)
	{
		bool ret = false;

		switch (_step) {
		case GuidanceManager.Step.Start:
			break;
		case GuidanceManager.Step.CallBack:
			break;
		case GuidanceManager.Step.End:
			//次のステップ進行
			StartGuidanceState (GuidanceState.BARCODE_FINISH);
			break;
		}
		return ret;
	}

	/// <summary>
	/// Either the dialog's CallBack or an external End saves the barcode help flag and fires the
	/// callback stored by StartGuidanceStateWithCallbackFinish. End first lifts any active UI
	/// limit.
	/// </summary>
	bool GuidanceProc_BARCODE_FINISH (GuidanceManager.Step _step, UserData _user)
	{
		bool ret = false;

		switch (_step) {
		case GuidanceManager.Step.Start:
			GuidanceDialog (TextDataManager.Change ("C_BARCODE_GUIDANCE_MESSAGE_END"));
			break;
		case GuidanceManager.Step.CallBack:
			FinalizeFirstGuidance (HelpFlag.Barcode, callback);
			break;

		case GuidanceManager.Step.End:
			if (DialogManager.Instance.IsUiLimit) {
				ResetMask ();
			}
			FinalizeFirstGuidance (HelpFlag.Barcode, callback);
			break;
		}
		return ret;
	}

	/// <summary>
	/// メンバーチェンジ
	/// </summary>
	/// <returns><c>true</c>, if proc_ member change_ first_ dialog was guidanced, <c>false</c> otherwise.</returns>
	/// <param name="_step">Step.</param>
	/// <param name="_user">User data</param>
	bool GuidanceProc_MEMBER_CHANGE_FIRST_DIALOG (GuidanceManager.Step _step, UserData _user)
	{
		// Start shows the dialog and limits taps to a 176 by 84 area at Button_FormationList, with
		// the mask placed 10 lower in Z than the button. End clears that area, removes the icons,
		// and moves on to the return-button step.
		bool ret = false;

		switch (_step) {
		case GuidanceManager.Step.Start:
			if (GameStateManager.IsChallengeGuidanceId (ChallengeGuidanceId.MEMBER_CHANGE)) {
				GuidanceDialog (TextDataManager.Change ("C_MEMBER_CHANGE_GUIDANCE_MESSAGE_MEMBER_CHANGE"));
				GameObject formationList = GameObject.Find ("Button_FormationList");
				ScreenLimit (
					new Vector3 (formationList.transform.position.x, formationList.transform.position.y,
						formationList.transform.position.z - 10), 176, 84, false);					//戦術ボタンだけ使用可能に
			} else {
				InitializeGuidanceState ();
			}
			break;
		case GuidanceManager.Step.CallBack:
			if (canGuidance) {
				// With canGuidance set, a substitute and a matching field player get blinking hold
				// and release icons.
				PrepareMemberChange ();
			} else {
				//選手交代させずに終了
				StartGuidanceState (GuidanceState.MEMBER_CHANGE_NOTHING_BENCH_MEMBER);
			}
			break;
		case GuidanceManager.Step.End:
			ResetScreenLimit ();
			EndMemberChange ();
			//次のステップ進行
			StartGuidanceState (GuidanceState.MEMBER_CHANGE_PUSH_BUTTON_RETURN);
			break;
		}
		return ret;
	}

	void PrepareMemberChange ()
	{
		// Uses the first substitute, and finds objects by the names "Player Team" and the team's
		// components.
		Team playerTeam = GameObject.Find ("Player Team").GetComponent<Team> ();
		Player subPlayer = playerTeam.subPlayers [0].GetComponent<Player> ();
		//ポジションカテゴリからFieldPlayerを取得
		GameObject PlayerObject = GetPlayerObjectWithPosition (playerTeam, (Player.category)subPlayer.positionCategory);
			
		if (PlayerObject != null) {
			StartMemberChange (subPlayer.gameObject, PlayerObject);
		}
	}

	GameObject GetPlayerObjectWithPosition (Team playerTeam, Player.category category)
	{
		// A goalkeeper category maps straight to the team's goalkeeper; if that is null,
		// PrepareMemberChange shows no icons.
		if (category == Player.category.GK) {
			return playerTeam.goalKeeper;
		}
		List<GameObject> targetPlayers = new List<GameObject> (); 
		foreach (GameObject player in playerTeam.fieldPlayers) {
			Player targetPlayer = player.GetComponent<Player> ();
			if (targetPlayer.positionCategory == (int)category) {
				targetPlayers.Add (player);
			}
		}
		int RandomIndex = 0;
		// With no field player in the same category it falls back to any field player.
		// Random.Range with ints excludes the upper bound, so with three matches the index is 0, 1
		// or 2.
		if (targetPlayers.Count == 0) {
			RandomIndex = UnityEngine.Random.Range (0, playerTeam.fieldPlayers.Length);
			return playerTeam.fieldPlayers [RandomIndex];
		} else {	//同一ポジションからFieldPlayerを抽出
			RandomIndex = UnityEngine.Random.Range (0, targetPlayers.Count);
			return targetPlayers [RandomIndex];
		}
	}


	/// <summary>
	/// Points at the return button: CallBack masks everything but "Return Button" with an icon, and
	/// End lifts the mask and clears the member-change challenge.
	/// </summary>
	bool GuidanceProc_MEMBER_CHANGE_PUSH_BUTTON_RETURN (GuidanceManager.Step _step, UserData _user)
	{
		bool ret = false;

		switch (_step) {
		//戻るボタン案内
		case GuidanceManager.Step.Start:
			GuidanceDialog (TextDataManager.Change ("C_MEMBER_CHANGE_GUIDANCE_MESSAGE_PUSHBUTTON_RETURN"));
			break;
		case GuidanceManager.Step.CallBack:
			MaskScreen ("Return Button", true); //☆ボタン名はInspectorのName
			break;
		case GuidanceManager.Step.End:
			ResetMask ();
			FinalizeChallengeGuidance ();
			break;
		}
		return ret;
	}


	/// <summary>
	/// The branch used when no substitution is shown; closing its dialog ends the challenge
	/// guidance.
	/// </summary>
	bool GuidanceProc_MEMBER_CHANGE_NOTHING_BENCH_MEMBER (GuidanceManager.Step _step, UserData _user)
	{
		bool ret = false;

		switch (_step) {
		case GuidanceManager.Step.Start:
			if (GameStateManager.IsChallengeGuidanceId (ChallengeGuidanceId.MEMBER_CHANGE)) {
				GuidanceDialog (TextDataManager.Change ("C_MEMBER_CHANGE_GUIDANCE_MESSAGE_NOTHING_BENCH_MEMBER"));
			} else {
				InitializeGuidanceState ();
			}
			break;
		case GuidanceManager.Step.CallBack:
			FinalizeChallengeGuidance ();
			break;
		case GuidanceManager.Step.End:
			break;
		}
		return ret;
	}


	/// <summary>
	/// Only the dialog: CallBack and End do nothing, so the state stays UNIFORM_FIRST_DIALOG until
	/// the screen starts UNIFORM_CONFIRM or another state.
	/// </summary>
	bool GuidanceProc_UNIFORM_FIRST_DIALOG (GuidanceManager.Step _step, UserData _user)
	{
		bool ret = false;

		switch (_step) {
		case GuidanceManager.Step.Start:
			if (GameStateManager.IsChallengeGuidanceId (ChallengeGuidanceId.UNIFORM)) {
				GuidanceDialog (TextDataManager.Change ("C_UNIFORM_GUIDANCE_MESSAGE_SELECT"));
			} else {
				InitializeGuidanceState ();
			}
			break;
		case GuidanceManager.Step.CallBack:
			break;
		case GuidanceManager.Step.End:
			break;
		}
		return ret;
	}

	/// <summary>
	/// Confirmation dialog; closing it clears the uniform challenge and resets the state.
	/// </summary>
	bool GuidanceProc_UNIFORM_CONFIRM (GuidanceManager.Step _step, UserData _user)
	{
		bool ret = false;

		switch (_step) {
		case GuidanceManager.Step.Start:
			if (GameStateManager.IsChallengeGuidanceId (ChallengeGuidanceId.UNIFORM)) {
				GuidanceDialog (TextDataManager.Change ("C_UNIFORM_GUIDANCE_MESSAGE_CONFIRM"));
			} else {
				InitializeGuidanceState ();
			}
			break;
		case GuidanceManager.Step.CallBack:
			FinalizeChallengeGuidance ();
			break;
		case GuidanceManager.Step.End:
			break;
		}
		return ret;
	}

	/// <summary>
	/// Same shape as the uniform selection step: the state stays until the screen starts
	/// EMBLEM_CONFIRM.
	/// </summary>
	bool GuidanceProc_EMBLEM_FIRST_DIALOG (GuidanceManager.Step _step, UserData _user)
	{
		bool ret = false;

		switch (_step) {
		case GuidanceManager.Step.Start:
			if (GameStateManager.IsChallengeGuidanceId (ChallengeGuidanceId.EMBLEM)) {
				GuidanceDialog (TextDataManager.Change ("C_EMBLEM_GUIDANCE_MESSAGE_SELECT"));
			} else {
				InitializeGuidanceState ();
			}
			break;
		case GuidanceManager.Step.CallBack:
			break;
		case GuidanceManager.Step.End:
			break;
		}
		return ret;
	}

	/// <summary>
	/// Closing the confirmation dialog clears the emblem challenge.
	/// </summary>
	bool GuidanceProc_EMBLEM_CONFIRM (GuidanceManager.Step _step, UserData _user)
	{
		bool ret = false;

		switch (_step) {
		case GuidanceManager.Step.Start:
			if (GameStateManager.IsChallengeGuidanceId (ChallengeGuidanceId.EMBLEM)) {
				GuidanceDialog (TextDataManager.Change ("C_EMBLEM_GUIDANCE_MESSAGE_CONFIRM"));
			} else {
				InitializeGuidanceState ();
			}
			break;
		case GuidanceManager.Step.CallBack:
			FinalizeChallengeGuidance ();
			break;
		case GuidanceManager.Step.End:
			break;
		}
		return ret;
	}

	/// <summary>
	/// Help-flag pattern like gachapon, keyed to HelpFlag.League.
	/// </summary>
	bool GuidanceProc_LEAGUE_FIRST_DIALOG (GuidanceManager.Step _step, UserData _user)
	{
		bool ret = false;

		switch (_step) {
		case GuidanceManager.Step.Start:
			if (IsRead (HelpFlag.League)) {
				InitializeGuidanceState ();
			} else {
				GuidanceDialog (TextDataManager.Change ("C_LEAGUE_GUIDANCE_MESSAGE"));
			}
			break;
		case GuidanceManager.Step.CallBack:
			FinalizeFirstGuidance (HelpFlag.League);
			break;
		case GuidanceManager.Step.End:
			break;
		}
		return ret;
	}

	/// <summary>
	/// Challenge pattern: dialog on Start only while its challenge id is active, and closing it
	/// clears the id and resets the state.
	/// </summary>
	bool GuidanceProc_TACTICAL_TRAINING_FIRST_DIALOG (GuidanceManager.Step _step, UserData _user)
	{
		bool ret = false;

		switch (_step) {
		case GuidanceManager.Step.Start:
			if (GameStateManager.IsChallengeGuidanceId (ChallengeGuidanceId.TACTICAL_TRAINING)) {
				GuidanceDialog (TextDataManager.Change ("C_TACTICAL_TRAINING_GUIDANCE_MESSAGE"));
			} else {
				InitializeGuidanceState ();
			}
			break;
		case GuidanceManager.Step.CallBack:
			FinalizeChallengeGuidance ();
			break;
		case GuidanceManager.Step.End:
			break;
		}
		return ret;
	}

	/// <summary>
	/// Same challenge pattern for formations.
	/// </summary>
	bool GuidanceProc_FORMATION_FIRST_DIALOG (GuidanceManager.Step _step, UserData _user)
	{
		bool ret = false;

		switch (_step) {
		case GuidanceManager.Step.Start:
			if (GameStateManager.IsChallengeGuidanceId (ChallengeGuidanceId.FORMATION)) {
				GuidanceDialog (TextDataManager.Change ("C_FORMATION_GET_GUIDANCE_MESSAGE"));
			} else {
				InitializeGuidanceState ();
			}
			break;
		case GuidanceManager.Step.CallBack:
			FinalizeChallengeGuidance ();
			break;
		case GuidanceManager.Step.End:
			break;
		}
		return ret;
	}

	/// <summary>
	/// CallBack masks the object passed as maskTarget to StartGuidanceState, and does nothing if
	/// none was given. End lifts the mask and clears the challenge.
	/// </summary>
	bool GuidanceProc_BONUS_POINT_FIRST_DIALOG (GuidanceManager.Step _step, UserData _user)
	{
		bool ret = false;

		switch (_step) {
		case GuidanceManager.Step.Start:
			if (GameStateManager.IsChallengeGuidanceId (ChallengeGuidanceId.BONUS_POINT)) {
				GuidanceDialog (TextDataManager.Change ("C_ASSIGN_BONUS_POINT_GUIDANCE_MESSAGE"));
			} else {
				InitializeGuidanceState ();
			}
			break;
		case GuidanceManager.Step.CallBack:
			if (canGuidance) {
				if (this.maskTargetObject != null) {
					MaskScreen (this.maskTargetObject, true); 
				}
			} else {
				// With canGuidance false the flow switches to the no-points explanation instead of
				// masking.
				StartGuidanceState (GuidanceState.BONUS_POINT_NOTHING_POINT);
			}
			break;
		case GuidanceManager.Step.End:
			ResetMask ();
			FinalizeChallengeGuidance ();
			break;
		}
		return ret;
	}

	// 能力_振り分けポイントなし
	bool GuidanceProc_BONUS_POINT_NOTHING_POINT (GuidanceManager.Step _step, UserData _user)
	{
		// Reached from the bonus point dialog; closing its own dialog clears the bonus point
		// challenge.
		bool ret = false;

		switch (_step) {
		case GuidanceManager.Step.Start:
			if (GameStateManager.IsChallengeGuidanceId (ChallengeGuidanceId.BONUS_POINT)) {
				GuidanceDialog (TextDataManager.Change ("C_ASSIGN_BONUS_POINT_GUIDANCE_MESSAGE_NOTHING_POINT"));
			} else {
				InitializeGuidanceState ();
			}
			break;
		case GuidanceManager.Step.CallBack:
			FinalizeChallengeGuidance ();
			break;
		case GuidanceManager.Step.End:
			break;
		}
		return ret;
	}

	// 自主練チャレンジガイダンス
	bool GuidanceProc_SELF_TRAINING_FIRST_DIALOG (GuidanceManager.Step _step, UserData _user)
	{
		// Same challenge pattern, keyed to SELF_TRAINING.
		bool ret = false;

		switch (_step) {
		case GuidanceManager.Step.Start:
			if (GameStateManager.IsChallengeGuidanceId (ChallengeGuidanceId.SELF_TRAINING)) {
				GuidanceDialog (TextDataManager.Change ("C_SELF_TRAINING_GUIDANCE_MESSAGE"));
			} else {
				InitializeGuidanceState ();
			}
			break;
		case GuidanceManager.Step.CallBack:
			FinalizeChallengeGuidance ();
			break;
		case GuidanceManager.Step.End:
			break;
		}
		return ret;
	}

	/// <summary>
	/// Same challenge pattern, keyed to REPRESENTATION_GAME.
	/// </summary>
	bool GuidanceProc_REPRESENTATION_GAME_FIRST_DIALOG (GuidanceManager.Step _step, UserData _user)
	{
		bool ret = false;

		switch (_step) {
		case GuidanceManager.Step.Start:
			if (GameStateManager.IsChallengeGuidanceId (ChallengeGuidanceId.REPRESENTATION_GAME)) {
				GuidanceDialog (TextDataManager.Change ("C_REPRESENTATIONGAME_GUIDANCE_MESSAGE"));
			} else {
				InitializeGuidanceState ();
			}
			break;
		case GuidanceManager.Step.CallBack:
			FinalizeChallengeGuidance ();
			break;
		case GuidanceManager.Step.End:
			break;
		}
		return ret;
	}

	/// <summary>
	/// Same challenge pattern, keyed to RT_QUICK_MATCH.
	/// </summary>
	bool GuidanceProc_RT_QUICK_MATCH_DIALOG (GuidanceManager.Step _step, UserData _user)
	{
		bool ret = false;

		switch (_step) {
		case GuidanceManager.Step.Start:
			if (GameStateManager.IsChallengeGuidanceId (ChallengeGuidanceId.RT_QUICK_MATCH)) {
				GuidanceDialog (TextDataManager.Change ("C_RT_QUICK_MATCH_GUIDANCE_MESSAGE"));
			} else {
				InitializeGuidanceState ();
			}
			break;
		case GuidanceManager.Step.CallBack:
			FinalizeChallengeGuidance ();
			break;
		case GuidanceManager.Step.End:
			break;
		}
		return ret;
	}
}
