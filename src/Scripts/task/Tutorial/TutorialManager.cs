/*
 * Runs a step-by-step tutorial as a state machine over the tutorial state stored in UserData,
 * showing dialogs, limiting input to one UI object and pointing at it with an icon. Outside code
 * uses the static Easy/IfExec helpers, which create a single manager from a Resources prefab when
 * none exists. StartTutorial runs the current state's Start phase, the OK button of each tutorial
 * dialog re-enters with Step.CallBack, and game code reports a finished action through
 * EndTutorialState with Step.End. Each per-state handler either moves the state forward and saves
 * it to the server, restarting after the save succeeds, or returns true so TutorialProc handles
 * the new state in the same call. Update keeps the pointing icon on its target and blinks the
 * hold/release icons of the member-change step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// Phase passed to every per-state handler: Start when a state begins, CallBack when a tutorial
	/// dialog's OK is pressed, End when game code reports the action done, and CreateClub from the
	/// second dialog of the CREATECLUB state.
	/// </summary>
	public enum Step
	{
		Start,
		CallBack,
		End,
		CreateClub,
	}
	
	/// <summary>
	/// Resources path that GetInstance instantiates when no manager exists yet.
	/// </summary>
	private static readonly string MANAGER_PREFAB = "Tutorial/TutorialManager";
	
	/// <summary>
	/// Set by the first Awake; any later copy destroys itself, so all static helpers share this one
	/// object.
	/// </summary>
	private static TutorialManager instance;
	
	private GameScene nowScene;
	
	/// <summary>
	/// Object the pointing icon follows every frame in Update; set by MaskScreen and SetIcon and
	/// cleared by ResetMask.
	/// </summary>
	private GameObject objectPushButton;
	//プレハブ
	public GameObject prefabScreenMask;
	private GameObject objectScreenMask;
	public GameObject prefabPushIcon;
	/// <summary>
	/// Added to the target's z, so the icon always sits 10 units lower in z than the object it
	/// points at.
	/// </summary>
	private const float SPACE_BUTTON_TO_ICON = -10f;
	private GameObject objectPushIcon;
	public GameObject prefabHoldIcon;
	private GameObject objectHoldIcon;
	public GameObject prefabReleaseIcon;
	private GameObject objectReleaseIcon;
	public GameObject prefabMatchIcon;
	public ImageScreenMask prefabImageScreen;
	private ImageScreenMask objectImageScreen;
	public ImageScreenForTutorialFinish prefabImageScreenFinish;
	private ImageScreenForTutorialFinish objectImageScreenFinish;
	
	/// <summary>
	/// Per-prefab offsets chosen in SetIcon; Update reapplies them every frame so the icon keeps
	/// its place while the target moves.
	/// </summary>
	private float offsetY;
	private float offsetX;
	
	/// <summary>
	/// Blink state for the member-change icons: the flag stops StartMemberChange from running
	/// twice, the float collects seconds and the counter alternates between 0 and 1.
	/// </summary>
	private bool isMemberChange;
	private float waitMemberChange;
	private int cntMemberChange;

	// ボタンのレイヤー、Zの位置を保存しておく
	private GameObject m_objConfirmButton;
	private GameObject m_objInputButton;
	/// <summary>
	/// One z value written back to both saved buttons by resetButton.
	/// </summary>
	private float m_fButtonPosZ;
	
	void Awake()
	{
		// Keeps the first instance; a duplicate removes its own GameObject before it can replace
		// the singleton.
		if (instance != null)
		{
			Destroy(this.gameObject);
			return;
		}
		instance = this;
	}
	
	void Start()
	{
	}
	
	void Update()
	{
		//アイコンの座標更新(ボタンの動きに基づく)
		if(objectPushButton != null && objectPushIcon != null)
		{
			// Worked example: a button at (100, 200, 0) with the push icon (offset 0, 55) puts the
			// icon at (100, 255, -10).
			Vector3 pos = objectPushButton.transform.position;
			pos.z += SPACE_BUTTON_TO_ICON;
			pos.y += this.offsetY;
			pos.x += this.offsetX;
			objectPushIcon.transform.position = pos;
		}
		// Runs every frame but only acts while a member-change blink is active.
		ProcMemberChange();
	}
	
	public static TutorialManager GetInstance()
	{
		if (instance == null)
		{
			// Instantiate runs the new object's Awake, which sets instance, so the return below
			// already sees the new manager; callers still null-check the result.
			UnityEngine.Object prefab = Resources.Load(MANAGER_PREFAB);
			GameObject.Instantiate(prefab);
		}
		return instance;
	}
	
	public bool IsTutorialState(TutorialState _state)
	{
		// Without loaded user data every state check answers false.
		UserData userData = GameStateManager.UserData.Value;
		if (userData == null)
		{
			return false;
		}
		return (userData.GetTutorial() == _state);		
	}
	
	public static bool IsTutorialStateEasy(TutorialState _state)
	{
		TutorialManager tutorial = GetInstance();
		if (tutorial == null)
		{
			return false;
		}
		return tutorial.IsTutorialState(_state);
	}
	
	/// <summary>
	/// True while user data exists and its state is anything other than COMPLETION; false when no
	/// user data is loaded.
	/// </summary>
	public static bool IsExec()
	{
		TutorialManager tutorial = GetInstance();
		if (tutorial == null)
		{
			return false;
		}
		return !tutorial.IsTutorialState(TutorialState.COMPLETION);
	}
	
	/// <summary>
	/// Sends the whole user record to the server; the success callback runs on a response and the
	/// error delegate on failure, its bool result going back to the message layer.
	/// </summary>
	private void SaveUserData(UserData _user, Network.Message.Callback _callback, Network.Message.CallbackErrorDialog _callbackErrorDialog)
	{
		Network.MessageSaveUser message = new Network.MessageSaveUser(_callback, _user, _callbackErrorDialog);
		message.Send();
	}
	
	private void SaveUserData(UserData _user, Network.Message.Callback _callback)
	{
		// Default error handling: on a connection error the message is marked successful and the
		// success callback runs, so the tutorial goes on as if the save worked; other errors, or a
		// null callback, return false.
		SaveUserData(_user, _callback, delegate(Network.Message message, Network.ErrorType error, Network.StatusCode status) {
			if (error == Network.ErrorType.Connect)
			{
				if (_callback != null)
				{
					message.IsSuccess = true;// failedになるとtrueになってしまうので仕方なく使う
					_callback(message);
					return true;
				}
			}
			return false;
		});
	}
	
	/// <summary>
	/// On a connection error the user's state is set back to _errorStep and, when _callStart is
	/// true, the tutorial restarts there, so that step's dialog appears again and the player can
	/// retry.
	/// </summary>
	private void SaveUserDataWithErrorStep(UserData _user, Network.Message.Callback _callback, TutorialState _errorStep, bool _callStart)
	{
		SaveUserData(_user, _callback, delegate(Network.Message message, Network.ErrorType error, Network.StatusCode status) {
			if (error == Network.ErrorType.Connect)
			{
				_user.SetTutorial(_errorStep);
				if (_callStart)
				{
					StartTutorial();
				}
				return true;
			}
			return false;
		});
	}
	
	/// <summary>
	/// Every dialog shown here routes its OK to CallBackDialogTutorial, which is how a Start phase
	/// leads to the same state's CallBack phase.
	/// </summary>
	private void TutorialDialog(string _str)
	{
		DialogManager manager = DialogManager.Instance;
		manager.CallAppliDialog(_str, SystemDialog.AppearanceType.Tutorial, SystemDialog.ButtonType.Ok, CallBackDialogTutorial);
	}
	
	public bool MaskScreen(string _objectName, bool _icon)
	{
		bool isUiLimit = false;
		
		//オブジェクトを特定して制限をかける
		objectPushButton = DialogManager.Instance.StartUiLimit(_objectName);
		// The icon's target is the object DialogManager returned for the name, and the same object
		// is kept for Update to follow.
		if (_icon)
		{
			SetPushIcon(objectPushButton);
		}
		return isUiLimit;
	}
	
	public bool MaskScreen(GameObject _object, bool _icon)
	{
		bool isUiLimit = false;
		
		// A null object leaves the current limit, target and icon as they are.
		if(_object != null){
			DialogManager mgr = DialogManager.Instance;
			mgr.StartUiLimit(_object);
			objectPushButton = _object;
			if (_icon)
			{
				SetPushIcon(_object);
			}
		}
		
		return isUiLimit;
	}
	
	/// <summary>
	/// 画面制限
	/// </summary>
	/// <param name="_objectName">Object name.</param>
	public static bool MaskScreenIfExec(string _objectName, bool _icon)
	{
		// Outside the tutorial nothing is masked and false is returned.
		if (IsExec())
		{
			TutorialManager tutorial = TutorialManager.GetInstance();
			return tutorial.MaskScreen(_objectName, _icon);
		}
		return false;
	}
	
	/// <summary>
	/// Ends the DialogManager limit and removes the push icon; the ScreenLimit mask and the
	/// hold/release icons are removed by their own methods.
	/// </summary>
	public void ResetMask()
	{
		//画面制限の解除
		DialogManager mgr = DialogManager.Instance;
		mgr.EndUiLimit();
		objectPushButton = null;
		if (objectPushIcon != null)
		{
			Destroy(objectPushIcon);
			objectPushIcon = null;
		}
	}
	
	public static void ResetMaskIfExec()
	{
		// Does nothing once the tutorial state is COMPLETION or no user data is loaded.
		if (IsExec())
		{
			TutorialManager tutorial = TutorialManager.GetInstance();
			tutorial.ResetMask();
		}
	}
	
	
	/// <summary>
	/// ダイアログや操作の制限ではなく、画面そのものの押下を制限する
	/// </summary>
	/// <param name="_pos">制限位置</param>
	/// <param name="_width">制限横幅</param>
	/// <param name="_height">制限縦幅</param>
	public void ScreenLimit(Vector3 _pos, float _width, float _height)
	{
		// The mask is created once and reused; later calls only move and resize it, keeping its
		// own z.
		if (objectScreenMask == null)
		{
			objectScreenMask = UnityEngine.Object.Instantiate(prefabScreenMask) as GameObject;
		}
		objectScreenMask.transform.position = new Vector3(_pos.x, _pos.y, objectScreenMask.transform.position.z);
		// Size is set through the UIButton on the mask; without that component the mask is only
		// moved.
		UIButton button = objectScreenMask.GetComponent(typeof(UIButton)) as UIButton;
		if (button != null)
		{
			button.width = _width;
			button.height = _height;
		}
	}
	
	public void ResetScreenLimit()
	{
		// Undoes ScreenLimit; with no mask present it does nothing.
		if(objectScreenMask != null)
		{
			Destroy(objectScreenMask);
			objectScreenMask = null;
		}
	}
	
	public void SetIcon(GameObject _icon, GameObject _obj, bool _isStandardLayer = false)
	{
		// A null target, for example a failed name lookup, leaves everything unchanged.
		if(_obj != null)
		{
			objectPushButton = _obj;
			
			offsetY = 0f;
			offsetX = 0f;
			float offsetPushX = 0f;
			float offsetPushY = 0f;
			
			// Only one icon object exists for every prefab; if one is already shown, a call with a
			// different prefab moves the existing icon instead of replacing it.
			if (objectPushIcon == null)
			{
				objectPushIcon = UnityEngine.Object.Instantiate(_icon) as GameObject;
			}

			// Push icon sits 55 above the target, match icon 2 left and 7 up; any other prefab
			// gets no offset.
			if (_icon == prefabPushIcon)
			{
				offsetPushX = 0f;
				offsetPushY = 55f;
			}
			else if (_icon == prefabMatchIcon)
			{
				offsetPushX = -2f;
				offsetPushY = 7f;
			}
			offsetX = offsetPushX;
			offsetY = offsetPushY;
			
			Vector3 pos = objectPushButton.gameObject.transform.position;
			pos.z += SPACE_BUTTON_TO_ICON;
			pos.x += offsetX;
			pos.y += offsetY;
			objectPushIcon.transform.position = pos;
			
			// Only on request is the icon put on layer 8; otherwise it keeps the prefab's layer.
			if(_isStandardLayer){
				objectPushIcon.layer = 8;
			}
		}
	}
	
	public void SetIcon(GameObject _icon, string _objName, bool _isStandardLayer = false)
	{
		// GameObject.Find returns null when no active object has this name, and the overload then
		// does nothing.
		GameObject obj = GameObject.Find(_objName);
		SetIcon(_icon, obj, _isStandardLayer);
	}
	
	/// <summary>
	/// Hand icons sit 60 right and 80 up from each player, at a fixed z of 490 for release and 480
	/// for hold. Returns false and creates nothing if a change is already running or either object
	/// is missing.
	/// </summary>
	private bool StartMemberChange(GameObject _hold, GameObject _release)
	{
		Vector3 pos;
		float x = 60f;
		float y = 80f;
		float z = 490f;
		
		if(!isMemberChange && _hold && _release)
		{
			isMemberChange = true;
			
			//手アイコン2種、ボタン2つ用意して交互に点滅させて

			objectReleaseIcon = GameObject.Instantiate(prefabReleaseIcon) as GameObject;
			pos = _release.transform.position;
			objectReleaseIcon.transform.position = new Vector3(pos.x + x, pos.y + y, z);

			objectHoldIcon = GameObject.Instantiate(prefabHoldIcon) as GameObject;
			pos = _hold.gameObject.transform.position;
			objectHoldIcon.transform.position = new Vector3(pos.x + x, pos.y + y, z - 10f);

			// Starts in phase 0, hold shown and release hidden, which matches cntMemberChange = 0
			// in ProcMemberChange.
			GameStateManager.DeactivateChildren(objectHoldIcon, true);
			GameStateManager.DeactivateChildren(objectReleaseIcon, false);
			objectHoldIcon.SetActiveRecursively(true);
			objectReleaseIcon.SetActiveRecursively(false);

			waitMemberChange = 0f;
			cntMemberChange = 0;
			return true;
		}
		return false;
	}
	
	public void SetPushIcon(string _objName, bool _isStandardLayer = false)
	{
		SetIcon(prefabPushIcon, _objName, _isStandardLayer);
	}
	
	public void SetPushIcon(GameObject _obj, bool _isStandardLayer = false)
	{
		SetIcon(prefabPushIcon, _obj, _isStandardLayer);
	}
	
	/// <summary>
	/// 制限したボタンの上にマッチアイコンを表示して
	/// </summary>
	/// <param name="_objName">Object name.</param>
	/// <param name="_isStandardLayer">If set to <c>true</c> aisStandard layer.</param>
	public void SetMatchIcon(string _objName, bool _isStandardLayer = false)
	{
		SetIcon(prefabMatchIcon, _objName, _isStandardLayer);
	}

	private void EndMemberChange()
	{
		// Clearing the flag stops ProcMemberChange even if an icon was already destroyed
		// elsewhere.
		isMemberChange = false;
		
		if(objectHoldIcon != null)
		{
			Destroy(objectHoldIcon.gameObject);
			objectHoldIcon = null;
		}
		
		if(objectReleaseIcon != null)
		{
			Destroy(objectReleaseIcon.gameObject);
			objectReleaseIcon = null;
		}
	}
	
	private void ProcMemberChange()
	{
		// Every 2 seconds the counter flips between 0 and 1: 0 shows the hold icon, 1 the release
		// icon. Example: after 2 s the release icon shows, after 4 s the hold icon again.
		if(isMemberChange && objectHoldIcon && objectReleaseIcon)
		{
			waitMemberChange += Time.deltaTime;
			if (waitMemberChange >= 2f)
			{
				// Set to zero rather than lowered by 2, so any time beyond 2 seconds in that frame
				// is dropped.
				waitMemberChange = 0f;
				cntMemberChange = (cntMemberChange + 1) % 2;
				if (cntMemberChange == 0)
				{
					GameStateManager.DeactivateChildren(objectHoldIcon, true);
					GameStateManager.DeactivateChildren(objectReleaseIcon, false);
					objectHoldIcon.SetActiveRecursively(true);
					objectReleaseIcon.SetActiveRecursively(false);
				}
				else
				{
					GameStateManager.DeactivateChildren(objectHoldIcon, false);
					GameStateManager.DeactivateChildren(objectReleaseIcon, true);
					objectHoldIcon.SetActiveRecursively(false);
					objectReleaseIcon.SetActiveRecursively(true);
				}
			}
		}
	}

	public void StartTutorial()
	{
		// Does nothing without user data or after completion; otherwise runs the stored state's
		// Start phase.
		UserData userData = GameStateManager.UserData.Value;
		if (userData == null)
		{
			return;
		}
		if (userData.IsCompletedTutorial())
		{
			return;
		}
		TutorialProc(userData.GetTutorial(), TutorialManager.Step.Start);
	}
	
	public static void StartTutorialEasy()
	{
		TutorialManager tutorialManager = TutorialManager.GetInstance();
		if (tutorialManager != null)
		{
			tutorialManager.StartTutorial();
		}
	}
	
	public void EndTutorialState(TutorialState _state)
	{
		// Runs the End phase of the state passed in, which may differ from the stored one; several
		// handlers check the stored state before acting.
		UserData userData = GameStateManager.UserData.Value;
		if (userData == null)
		{
			return;
		}
		if (userData.IsCompletedTutorial())
		{
			return;
		}
		TutorialProc(_state, TutorialManager.Step.End);
	}
	
	public static void EndTutorialStateEasy(TutorialState _state)
	{
		TutorialManager tutorialManager = TutorialManager.GetInstance();
		if (tutorialManager != null)
		{
			tutorialManager.EndTutorialState(_state);
		}
	}
	
	private void CallBackDialogTutorial(Dialog _dialog, int _result)
	{
		// Re-reads the stored state because earlier phases may have changed it after the dialog
		// opened.
		UserData userData = GameStateManager.UserData.Value;
		if (userData == null)
		{
			return;
		}
		TutorialProc(userData.GetTutorial(), TutorialManager.Step.CallBack);
	}
	
	public void TutorialProc(TutorialState _state, Step _step)
	{
		// Not null-checked here; StartTutorial, EndTutorialState, CreateEndTutorialState and the
		// dialog callback check it before calling.
		UserData user = GameStateManager.UserData.Value;
		
		// First pass uses _state; when a handler returns true it has already stored a new state,
		// so the next pass reads it back from user and runs it with the same step. Example: Start
		// on TOP_PUSH_ICON_GACHAPON inside the Gachapon scene stores GACHAPON_PUSH_BUTTON_PREMIUM
		// and returns true, and the second pass shows the premium dialog.
		for (bool first = true; true; )
		{
			if (first)
			{
				first = false;
			}
			else
			{
				_state = user.GetTutorial();
			}
			// Refreshed on every pass because handlers branch on the scene.
			nowScene = GameStateManager.Scene;
			switch (_state)
			{
			// Any state not listed throws and ends the loop with an exception.
			default:
				throw new System.Exception("wrong tutorial state=" + _state);
			case TutorialState.COMPLETION:
				break;
			
			case TutorialState.START:
				if (TutorialProc_START(_step, user))
				{
					continue;
				}
				break;
			
			case TutorialState.TOP_PUSH_ICON_GACHAPON:
				if (TutorialProc_TOP_PUSH_ICON_GACHAPON(_step, user))
				{
					continue;
				}
				break;
			
			case TutorialState.GACHAPON_PUSH_BUTTON_PREMIUM:
				if (TutorialProc_GACHAPON_PUSH_BUTTON_PREMIUM(_step, user))
				{
					continue;
				}
				break;
			case TutorialState.GACHAPON_PUSH_BUTTON_PLAY:
				if (TutorialProc_GACHAPON_PUSH_BUTTON_PLAY(_step, user))
				{
					continue;
				}
				break;
			case TutorialState.GACHAPON_PLAY_RESULT:
				if (TutorialProc_GACHAPON_PLAY_RESULT(_step, user))
				{
					continue;
				}
				break;
			
			case TutorialState.TOP_PUSH_ICON_TRAINING:
				if (TutorialProc_TOP_PUSH_ICON_TRAINING(_step, user))
				{
					continue;
				}
				break;
			
			// All four training sub-states share one handler, which gets the state to pick its
			// message.
			case TutorialState.TRAINING_PUSH_BUTTON_TRAINING1:
			case TutorialState.TRAINING_PUSH_BUTTON_TRAINING2:
			case TutorialState.TRAINING_PUSH_BUTTON_TRAINING3:
			case TutorialState.TRAINING_PUSH_BUTTON_TRAINING_WAIT:
				if (TutorialProc_TRAINING_PUSH_BUTTON_TRAINING(_step, user, _state))
				{
					continue;
				}
				break;
			case TutorialState.TRAINING_PUSH_BUTTON_MATCH:
				if (TutorialProc_TRAINING_PUSH_BUTTON_MATCH(_step, user))
				{
					continue;
				}
				break;
			
			case TutorialState.TRAINING_STARTING_MEMBER_CHANGE:
				if (TutorialProc_TRAINING_STARTING_MEMBER_CHANGE(_step, user))
				{
					continue;
				}
				break;
			
			case TutorialState.TRAINING_MATCH_PUSH_BUTTON_START:
				if (TutorialProc_TRAINING_MATCH_PUSH_BUTTON_START(_step, user))
				{
					continue;
				}
				break;
			case TutorialState.TRAINING_FINISH:
				if (TutorialProc_TRAINING_FINISH(_step, user))
				{
					continue;
				}
				break;
			
			case TutorialState.TOP_PUSH_ICON_BARCODE:
				if (TutorialProc_TOP_PUSH_ICON_BARCODE(_step, user))
				{
					continue;
				}
				break;
			
			case TutorialState.BARCODE_PUSH_BUTTON_READ:
				if (TutorialProc_BARCODE_PUSH_BUTTON_READ(_step, user))
				{
					continue;
				}
				break;

			case TutorialState.BARCODE_NEW_FOOTBALLER_EFFECT:
				if (TutorialProc_BARCODE_NEW_FOOTBALLER_EFFECT(_step, user))
				{
					continue;
				}
				break;
			case TutorialState.BARCODE_NEW_FOOTBALLER_INPUT:
				if (TutorialProc_BARCODE_NEW_FOOTBALLER_INPUT(_step, user))
				{
					continue;
				}
				break;
			case TutorialState.BARCODE_EXIST_FOOTBALLER_EFFECT:
				if (TutorialProc_BARCODE_EXIST_FOOTBALLER_EFFECT(_step, user))
				{
					continue;
				}
				break;
				
			case TutorialState.BARCODE_FINISH:
				if (TutorialProc_BARCODE_FINISH(_step, user))
				{
					continue;
				}
				break;
			case TutorialState.CREATECLUB:
				if (TutorialProc_NEXT_CREATECLUB(_step, user))
				{
					continue;
				}
				break;
			case TutorialState.TUTORIAL_FINISH:
				if (TutorialProc_TUTORIAL_FINISH(_step, user))
				{
					continue;
				}
				break;
			}
			// Reached when a handler returned false or the state is COMPLETION; this ends the
			// loop.
			break;
		}
	}

	// チュートリアル開始時
	private bool TutorialProc_START(Step _step, UserData _user)
	{
		bool isContinue = false;
		switch (_step)
		{
		case Step.Start:
			TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_START_TUTORIAL"));
			break;
		case Step.CallBack:
			// Stored locally before the save; after a successful save StartTutorial shows the
			// gacha menu prompt.
			_user.SetTutorial(TutorialState.TOP_PUSH_ICON_GACHAPON);
			SaveUserData(_user, delegate(Network.Message message) {
				if (message.IsSuccess)
				{
					StartTutorial();
					return true;
				}
				return false;
			});
			break;
		case Step.End:
			break;
		}
		return isContinue;
	}
	
	
	private bool TutorialProc_TOP_PUSH_ICON_GACHAPON(Step _step, UserData _user)
	{
		bool isContinue = false;
		switch (_step)
		{
		case Step.Start:
			// Skips the gacha part when money is below the INIT_BFB_POINT constant; for example,
			// money 50 against a constant of 100 jumps to TOP_PUSH_ICON_TRAINING in the same call.
			int nMoney = GameStateManager.UserData.Value.money;
			int nBFBPoint = DataBase.ManagerBase<GameConstantDataManager
					, GameConstantData>.Get("INIT_BFB_POINT").intValue;
			if (nMoney < nBFBPoint)
			{	// チュートリアルが終わる前に、ポイントを枯渇してしまっていたら、以下チュートリアルは飛ばす
				_user.SetTutorial(TutorialState.TOP_PUSH_ICON_TRAINING);
				isContinue = true;
			}
			else if (this.nowScene == GameScene.Gachapon)
			{
				//ガチャに戻されたならプレミアムガチャから
				_user.SetTutorial(TutorialState.GACHAPON_PUSH_BUTTON_PREMIUM);
				isContinue = true;
			}
			else
			{
				TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_SELECTMENU_GACHA"));
			}
			break;
		case Step.CallBack:
			//ここで制限掛けて
			MaskScreen("TopMenuListItemGacha", true);
			break;
		case Step.End:
			break;
		}
		return isContinue;
	}
	
	
	private bool TutorialProc_GACHAPON_PUSH_BUTTON_PREMIUM(Step _step, UserData _user)
	{
		bool isContinue = false;
		switch (_step)
		{
		case Step.Start:
			//情報を表示「プレミアムガチャを引こう」
			if (this.nowScene == GameScene.Gachapon)
			{
				// Only inside the gacha scene; elsewhere the state falls back to the menu prompt
				// in the same call.
				TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_PUSHBUTTON_PREMIUMGACHA"));
			}
			else
			{
				//ガチャ以外にいるならガチャアイコンを押すように促して
				_user.SetTutorial(TutorialState.TOP_PUSH_ICON_GACHAPON);
				isContinue = true;
			}
			break;
		case Step.CallBack:
			//ここで制限掛けて
			MaskScreen(GachaScene.getButtonNameForTutorial(), true);
			break;
		case Step.End:
			// The next state is set and started without a save; the saved state still points at
			// this step until a later save.
			ResetMask();
			_user.SetTutorial(TutorialState.GACHAPON_PUSH_BUTTON_PLAY);
			StartTutorial();
			break;
		}
		return isContinue;
	}
	
	private bool TutorialProc_GACHAPON_PUSH_BUTTON_PLAY(Step _step, UserData _user)
	{
		bool isContinue = false;
		switch (_step)
		{
		case Step.Start:
			if (nowScene == GameScene.Gachapon)
			{
				TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_PUSHBUTTON_GACHA"));
			}
			else
			{
				//ガチャ以外にいるならガチャアイコンを押すように促して
				_user.SetTutorial(TutorialState.TOP_PUSH_ICON_GACHAPON);
				isContinue = true;
			}
			break;
		case Step.CallBack:
			MaskScreen(GachaScene.getButtonNameForTutorial(), true);
			break;
		case Step.End:
			// The server receives TOP_PUSH_ICON_TRAINING, but after a successful save the local
			// state becomes GACHAPON_PLAY_RESULT, so the result screen can show its dialog while
			// the saved progress already points at training.
			_user.SetTutorial(TutorialState.TOP_PUSH_ICON_TRAINING);
			SaveUserData(_user, delegate(Network.Message message) {
				if (message.IsSuccess)
				{
					_user.SetTutorial(TutorialState.GACHAPON_PLAY_RESULT);
					return true;
				}
				return false;
			});
			break;
		}
		return isContinue;
	}
	
	private bool TutorialProc_GACHAPON_PLAY_RESULT(Step _step, UserData _user)
	{
		bool isContinue = false;
		switch (_step)
		{
		case Step.Start:
			break;
		case Step.CallBack:
			// Saved again and started, which leads to the training menu prompt.
			_user.SetTutorial(TutorialState.TOP_PUSH_ICON_TRAINING);
			SaveUserData(_user, delegate(Network.Message message) {
				if (message.IsSuccess)
				{
					StartTutorial();
					return true;
				}
				return false;
			});
			break;
		case Step.End:
			// Shows the end-of-gacha dialog only while the local-only result state set after the
			// play save is still active.
			if (_user.GetTutorial() == TutorialState.GACHAPON_PLAY_RESULT)
			{
				TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_END_GACHA"));
			}
			break;
		}
		return isContinue;
	}
	
	
	private bool TutorialProc_TOP_PUSH_ICON_TRAINING(Step _step, UserData _user)
	{
		bool isContinue = false;
		switch (_step)
		{
		case Step.Start:
			if (this.nowScene == GameScene.Training)
			{
				// Entering training directly restarts training at TRAINING1; the Start runs after
				// the save, not through the loop, so isContinue stays false.
				_user.SetTutorial(TutorialState.TRAINING_PUSH_BUTTON_TRAINING1);
				//練習に戻ってきたならはじめから
				SaveUserData(_user, delegate(Network.Message message) {
					if (message.IsSuccess)
					{
						StartTutorial();
						return true;
					}
					return false;
				});
			}
			else
			{
				//練習アイコンを押すように促して
				TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_SELECTMENU_TRAINING"));
			}
			break;
		case Step.CallBack:
			//ここで制限掛けて
			MaskScreen("TopMenuListItemTraining", true);
			break;
		case Step.End:
			break;
		}
		return isContinue;
	}
	
	private bool TutorialProc_TRAINING_PUSH_BUTTON_TRAINING(Step _step, UserData _user, TutorialState _state)
	{
		bool isContinue = false;
		switch (_step)
		{
		case Step.Start:
			if (this.nowScene == GameScene.Training)
			{
				// Current tactical training id, its data and its team state decide whether the
				// training steps are still needed.
				int difficultId = GameStateManager.UserData.Value.tactical_training_id;
				int easyId = DataBase.ManagerBase<GameConstantDataManager
					, GameConstantData>.Get("INIT_TACTICAL_TRAINING_ID").intValue;
				TacticalTrainingData nst = DataBase.ManagerBase<TacticalTrainingDataManager
					, TacticalTrainingData>.Get(difficultId);
				Dictionary<int, TrainingTeamState> states = GameStateManager.TrainingTeamState.Value;
				// The dictionary needs an entry for the current training id; the indexer throws
				// otherwise.
				TrainingTeamState state = states[difficultId];
				TrainingTeamState.Status status = state.status;
				int sCnt = state.supporter_cnt;
				int tCnt = nst.target_point;
				// Progress as supporters over target, for example 12 of 10 gives 1.2.
				float rate = (float)sCnt / (float)tCnt;
				// Any training other than the initial one goes straight to the scouting step.
				if (difficultId != easyId)
				{//まだスカウト状況に依存して仲間になった時の処理をクLブしてないのでゴリ押し
					//次にスカウトアイコンを押させる
					_user.SetTutorial(TutorialState.TOP_PUSH_ICON_BARCODE);
					isContinue = true;
				}
				else
				{
					switch (status)
					{
					case TrainingTeamState.Status.Unlock:
						// Unlocked with rate at or above 1.0 goes to the match button; Master goes
						// to scouting; other statuses stay in the training steps.
						if (rate >= 1.0f)
						{
							_user.SetTutorial(TutorialState.TRAINING_PUSH_BUTTON_MATCH);
							isContinue = true;
						}
						break;
					case TrainingTeamState.Status.Master:
						_user.SetTutorial(TutorialState.TOP_PUSH_ICON_BARCODE);
						isContinue = true;
						break;
					}
				}
				// A jump found above is saved and started after the save succeeds instead of in
				// this loop, so isContinue is set back to false.
				if (isContinue)
				{
					//ユーザ更新
					SaveUserData(_user, delegate(Network.Message message) {
						if (message.IsSuccess)
						{
							StartTutorial();
							return true;
						}
						return false;
					});
					isContinue = false;
					break;
				}
				switch (_user.GetTutorial())
				{
					case TutorialState.TRAINING_PUSH_BUTTON_TRAINING1:
						TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_HELP_TRAINING1"));
						break;
					case TutorialState.TRAINING_PUSH_BUTTON_TRAINING2:
						TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_HELP_TRAINING2"));
						break;
					case TutorialState.TRAINING_PUSH_BUTTON_TRAINING3:
						TutorialDialog(string.Format(
							TextDataManager.Change("C_TUTORIAL_MESSAGE_HELP_TRAINING3")
							, nst.name));
						break;
					// The wait state shows no dialog, so no OK callback follows and the start
					// button is masked right here.
					case TutorialState.TRAINING_PUSH_BUTTON_TRAINING_WAIT:
						//ここで制限掛けて
						MaskScreen("StartTrainingButton", true);
						break;
				}
			}
			else
			{
				//練習以外にいるなら練習アイコンを押すように促して
				_user.SetTutorial(TutorialState.TOP_PUSH_ICON_TRAINING);
				isContinue = true;
			}
			break;
		case Step.CallBack:
			//ここで制限掛けて
			MaskScreen("StartTrainingButton", true);
			break;
		// Each finished training moves TRAINING1 to 2 to 3 to WAIT, saves and restarts; finishing
		// in WAIT restarts without a save and masks the button again until the Start checks above
		// move on.
		case Step.End:
			ResetMask();
			bool save = false;
			switch (_user.GetTutorial())
			{
				case TutorialState.TRAINING_PUSH_BUTTON_TRAINING1:
					_user.SetTutorial(TutorialState.TRAINING_PUSH_BUTTON_TRAINING2);
					save = true;
					break;
				case TutorialState.TRAINING_PUSH_BUTTON_TRAINING2:
					_user.SetTutorial(TutorialState.TRAINING_PUSH_BUTTON_TRAINING3);
					save = true;
					break;
				case TutorialState.TRAINING_PUSH_BUTTON_TRAINING3:
					_user.SetTutorial(TutorialState.TRAINING_PUSH_BUTTON_TRAINING_WAIT);
					save = true;
					break;
				case TutorialState.TRAINING_PUSH_BUTTON_TRAINING_WAIT:
					break;
			}
			if (save)
			{
				//ユーザ更新
				SaveUserData(_user, delegate(Network.Message message) {
					if (message.IsSuccess)
					{
						StartTutorial();
						return true;
					}
					return false;
				});
			}
			else
			{
				StartTutorial();
			}
			break;
		}
		return isContinue;
	}
	
	private bool TutorialProc_TRAINING_PUSH_BUTTON_MATCH(Step _step, UserData _user)
	{
		bool isContinue = false;
		switch (_step)
		{
		case Step.Start:
			if (this.nowScene == GameScene.Training)
			{
				TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_PUSHBUTTON_TRAININGMATCH"));
			}
			else
			{
				//練習に戻されたなら
				_user.SetTutorial(TutorialState.TOP_PUSH_ICON_TRAINING);
				isContinue = true;
			}
			break;
		case Step.CallBack:
			//ここで制限掛けて
			MaskScreen("StartGameButton", true);
			break;
		case Step.End:
			ResetMask();
			// Saved, but nothing here starts the next state; its Start runs only when
			// StartTutorial or TutorialProc is called again.
			_user.SetTutorial(TutorialState.TRAINING_STARTING_MEMBER_CHANGE);
			SaveUserData(_user, delegate(Network.Message message) {
				if (message.IsSuccess)
				{
					return true;
				}
				return false;
			});
			break;
		}
		return isContinue;
	}
	
	private bool TutorialProc_TRAINING_STARTING_MEMBER_CHANGE(Step _step, UserData _user)
	{
		bool isContinue = false;
		switch (_step)
		{
		case Step.Start:
			//補欠ぺいが選手を押して外すように表示
			//前半だけ処理が飛んでくるので
			if (this.nowScene == GameScene.Training)
			{
				TheGame game = FindObjectOfType(typeof(TheGame)) as TheGame;
				// Dialog and a 960 by 85 screen mask over the object named Bar appear only in the
				// first half; in the second half Start shows nothing.
				if(!game.is2ndHalf)
				{
					TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_CHANGE_BENCHMENBER"));
					GameObject bar = GameObject.Find("Bar");
					ScreenLimit(bar.transform.position, 960f, 85f);
				}
			}
			else
			{
				_user.SetTutorial(TutorialState.TOP_PUSH_ICON_TRAINING);
				isContinue = true;
			}
			break;
		case Step.CallBack:
			//ここで制限掛けて
			TheGame theGame = FindObjectOfType(typeof(TheGame)) as TheGame;
			if(!theGame.is2ndHalf)
			{
				Team playerTeam = GameObject.Find("Player Team").GetComponent<Team>();
				// Second bench player is the one to bring in.
				Player member = playerTeam.subPlayers[1].GetComponent<Player>();
				GameObject release = null;
				// Field player to take out by the bench player's position: DF index 2, MF index 5,
				// FW index 9, GK the goalkeeper; any other value leaves release null and no icons
				// are shown.
				switch (member.positionCategory)
				{
				case (int)Player.category.DF:
					release = playerTeam.fieldPlayers[2];
					break;
				case (int)Player.category.FW:
					release = playerTeam.fieldPlayers[9];
					break;
				case (int)Player.category.MF:
					release = playerTeam.fieldPlayers[5];
					break;
				case (int)Player.category.GK:
					release = playerTeam.goalKeeper;
					break;
				}
				if (release)
				{
					StartMemberChange(member.gameObject, release);
				}
			}
			break;
		case Step.End:
			// Acts only while the stored state is still member change, so a repeated End does
			// nothing.
			if (_user.GetTutorial() == TutorialState.TRAINING_STARTING_MEMBER_CHANGE)
			{
				_user.SetTutorial(TutorialState.TRAINING_MATCH_PUSH_BUTTON_START);
				SaveUserData(_user, delegate(Network.Message message) {
					if (message.IsSuccess)
					{
						//画面タップ制限解除
						ResetScreenLimit();
						StartTutorial();
						return true;
					}
					return false;
				});
				EndMemberChange();
			}
			break;
		}
		return isContinue;
	}
	
	//スタメンスタートボタンの制限
	private bool TutorialProc_TRAINING_MATCH_PUSH_BUTTON_START(Step _step, UserData _user)
	{
		// First half thanks the player for the change; second half shows the halftime dialog and
		// masks the screen to the Return Button's size.
		bool isContinue = false;
		switch (_step)
		{
		case Step.Start:
			//「メンバー交代お疲れ様」-＞#{selectedMemberName}が#{selectedMemberPos}になりました
			if (this.nowScene == GameScene.Training)
			{
				TheGame theGame = FindObjectOfType(typeof(TheGame)) as TheGame;
				if(!theGame.is2ndHalf)
				{
					TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_END_MEMBERCHANGE"));
				}
				else
				{
					TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_MATCH_HALFTIME"));
					
					GameObject objReturn = GameObject.Find("Return Button");
					UIButton btnEnd = objReturn.GetComponent(typeof(UIButton)) as UIButton;
					ScreenLimit(objReturn.transform.position, btnEnd.width, btnEnd.height);
				}
			}
			else
			{
				_user.SetTutorial(TutorialState.TOP_PUSH_ICON_TRAINING);
				isContinue = true;
			}
			break;
		case Step.CallBack:
			//ここで制限掛けて
			TheGame newGame = FindObjectOfType(typeof(TheGame)) as TheGame;
			if (newGame != null)
			{
				// The start button is masked only in the first half; in the second half the screen
				// mask from Start stays in place.
				if(!newGame.is2ndHalf)
				{
					MaskScreen("Game Start Button", true);
				}
			}
			break;
		case Step.End:
			// Stored locally and started without a save; TRAINING_FINISH saves the next state from
			// its CallBack.
			_user.SetTutorial(TutorialState.TRAINING_FINISH);
			StartTutorial();
			break;
		}
		return isContinue;
	}

	private bool TutorialProc_TRAINING_FINISH(Step _step, UserData _user)
	{
		bool isContinue = false;
		switch (_step)
		{
		case Step.Start:
			TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_END_TRAINING"));
			break;
		case Step.CallBack:
			_user.SetTutorial(TutorialState.TOP_PUSH_ICON_BARCODE);
			SaveUserData(_user, delegate(Network.Message message) {
				if (message.IsSuccess)
				{
					StartTutorial();
					return true;
				}
				return false;
			});
			break;
		case Step.End:
			// End removes the mask, then takes the same save-and-restart path as CallBack.
			ResetMask();
			goto case Step.CallBack;
		}
		return isContinue;
	}
	
	
	private bool TutorialProc_TOP_PUSH_ICON_BARCODE(Step _step, UserData _user)
	{
		bool isContinue = false;
		switch (_step)
		{
		case Step.Start:
			//スカウトアイコンを表示
			if (this.nowScene == GameScene.Barcode)
			{
				//スカウトに戻されたなら
				_user.SetTutorial(TutorialState.BARCODE_PUSH_BUTTON_READ);
				isContinue = true;
			}
			else
			{
				//スカウトアイコンを押すように促して
				_user.SetTutorial(TutorialState.TOP_PUSH_ICON_BARCODE);
				TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_SELECTMENU_BARCODE"));
			}
			break;
		case Step.CallBack:
			//ここで制限掛けて
			MaskScreen("TopMenuListItemBarcode", true);
			break;
		case Step.End:
			break;
		}
		return isContinue;
	}
	
	private bool TutorialProc_BARCODE_PUSH_BUTTON_READ(Step _step, UserData _user)
	{
		bool isContinue = false;
		switch (_step)
		{
		case Step.Start:
			if (this.nowScene == GameScene.Barcode)
			{
				//バーコードリーダー起動ボタン説明
				string key;
				key = "C_TUTORIAL_MESSAGE_PUSHBUTTON_READBARCODE_IOS";	// iOS用
				key = "C_TUTORIAL_MESSAGE_PUSHBUTTON_READBARCODE_ANDROID";	// Android用はバーコードリーダー使用せず
				TutorialDialog(TextDataManager.Change(key));
			}
			else
			{
				//スカウトアイコンを押すように促して
				_user.SetTutorial(TutorialState.TOP_PUSH_ICON_BARCODE);
				isContinue = true;
			}
			break;
		case Step.CallBack:
			//スキップ
			_user.SetTutorial(TutorialState.CREATECLUB);
			SaveUserData(_user, delegate(Network.Message message) {
				if (message.IsSuccess)
				{
					StartTutorial();
					return true;
				}
				return false;
			});
			break;
		case Step.End:
			break;
		}
		return isContinue;
	}
	
	// ボタンのレイヤー、Z位置を戻す
	private void resetButton()
	{
		// Puts both saved buttons back on the GUI-Standard layer with the stored z, then gives
		// every descendant the same layer.
		if( m_objConfirmButton != null )
		{
			m_objConfirmButton.layer = LayerMask.NameToLayer( "GUI-Standard" );
			Vector3 pos = m_objConfirmButton.transform.position;
			pos.z = m_fButtonPosZ;
			m_objConfirmButton.transform.position = pos;
			setLayerChild( m_objConfirmButton, m_objConfirmButton.layer );
		}

		if( m_objInputButton != null )
		{
			m_objInputButton.layer = LayerMask.NameToLayer( "GUI-Standard" );
			Vector3 pos = m_objInputButton.transform.position;
			pos.z = m_fButtonPosZ;
			m_objInputButton.transform.position = pos;
			setLayerChild( m_objInputButton, m_objInputButton.layer );
		}
	}
	
	// 子供全てのレイヤーを書き換える( -1 自身 )
	private void setLayerChild( GameObject objParent, int nLayer )
	{
		// Depth-first over all descendants; objParent's own layer is not touched, which is why
		// resetButton sets it first.
		if( objParent != null )
		{
			// 現在のコンポーネントレイヤー付け替え
			for( int i=0; i<objParent.transform.childCount; i++ )
			{
				Transform trChild = objParent.transform.GetChild( i );
				if( trChild != null )
				{
					setLayerChild( trChild.gameObject, nLayer );

					// レイヤー設定
					trChild.gameObject.layer = nLayer;
				}
			}
		}
	}
	
	private bool TutorialProc_BARCODE_NEW_FOOTBALLER_EFFECT(Step _step, UserData _user)
	{
		bool isContinue = false;
		switch (_step)
		{
		case Step.Start:
			// Inside the barcode scene Start shows nothing; the effect plays without a dialog.
			if (this.nowScene == GameScene.Barcode)
			{
			}
			else
			{
				//スカウトに戻されたなら
				_user.SetTutorial(TutorialState.TOP_PUSH_ICON_BARCODE);
				isContinue = true;
			}
			break;
		case Step.CallBack:
			break;
		case Step.End:
			// Set locally and started without a save; the naming step saves once the name is
			// entered.
			_user.SetTutorial(TutorialState.BARCODE_NEW_FOOTBALLER_INPUT);
			StartTutorial();
			break;
		}
		return isContinue;
	}
	
	private bool TutorialProc_BARCODE_NEW_FOOTBALLER_INPUT(Step _step, UserData _user)
	{
		bool isContinue = false;
		switch (_step)
		{
		case Step.Start:
			//「選手に名前をつけましょう」，
			if (this.nowScene == GameScene.Barcode)
			{
				TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_INPUT_PLAYERNAME"));
			}
			else
			{
				_user.SetTutorial(TutorialState.TOP_PUSH_ICON_BARCODE);
				isContinue = true;
			}
			break;
		case Step.CallBack:
			//ここで制限掛けて
			MaskScreen("NameField", true);
			break;
		case Step.End:
			//ここで制限外して
			ResetMask();
			//終了を表示
			_user.SetTutorial(TutorialState.BARCODE_FINISH);
			SaveUserData(_user, delegate(Network.Message message) {
				if (message.IsSuccess)
				{
					StartTutorial();
					return true;
				}
				return false;
			});
			break;
		}
		return isContinue;
	}
	
	
	private bool TutorialProc_BARCODE_EXIST_FOOTBALLER_EFFECT(Step _step, UserData _user)
	{
		bool isContinue = false;
		switch (_step)
		{
		case Step.Start:
			if (this.nowScene == GameScene.Barcode)
			{
			}
			else
			{
				//スカウトに戻されたなら
				_user.SetTutorial(TutorialState.TOP_PUSH_ICON_BARCODE);
				isContinue = true;
			}
			break;
		case Step.CallBack:
			break;
		case Step.End:
			//終了を表示
			_user.SetTutorial(TutorialState.BARCODE_FINISH);
			SaveUserData(_user, delegate(Network.Message message) {
				if (message.IsSuccess)
				{
					StartTutorial();
					return true;
				}
				return false;
			});
			break;
		}
		return isContinue;
	}
	
	private bool TutorialProc_BARCODE_FINISH(Step _step, UserData _user)
	{
		bool isContinue = false;
		switch (_step)
		{
		case Step.Start:
			//「次はクラブを創設してみよう」=>バーコードページのみに入ったときのコールバックに戻る
			if (this.nowScene == GameScene.Barcode)
			{
				TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_END_BARCODE"));
			}
			else
			{
				// Outside the barcode scene it moves to CREATECLUB in the same call without
				// saving.
				_user.SetTutorial(TutorialState.CREATECLUB);
				isContinue = true;
			}
			break;
		case Step.CallBack:
			_user.SetTutorial(TutorialState.CREATECLUB);
			SaveUserData(_user, delegate(Network.Message message) {
				if (message.IsSuccess)
				{
					StartTutorial();
					return true;
				}
				return false;
			});
			break;
		case Step.End:
			// End removes the mask and then follows the CallBack save.
			ResetMask();
			goto case Step.CallBack;
		}
		return isContinue;
	}
	
	private bool TutorialProc_TUTORIAL_FINISH(Step _step, UserData _user)
	{
		bool isContinue = false;
		switch (_step)
		{
		case Step.Start:
			// チュートリアル終了
			TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_END_TUTORIAL"));
			break;
		case Step.CallBack:
			//ユーザ更新
			_user.SetTutorial(TutorialState.COMPLETION);
			SaveUserDataWithErrorStep(
				_user, delegate(Network.Message _msg) {
					if (_msg.IsSuccess)
					{
						// On success the finish image screen is shown; its end calls
						// CallbackImageEndTutorial, which leads to the top scene.
						objectImageScreenFinish = GameObject.Instantiate(
								prefabImageScreenFinish) as ImageScreenForTutorialFinish;
						objectImageScreenFinish.SetStart(CallbackImageEndTutorial);
						FoxPlugin.sendLtv(639);
						// 基幹メニュー表示可能
						GameStateManager.SetEnableScrollMenuBar(true);
						return true;
					}
					return false;
				}, TutorialState.TUTORIAL_FINISH, true
			);
			break;
		case Step.End:
			break;
		}
		return isContinue;
	}
	
	//チュートリアル全終了
	public void CallbackImageEndTutorial(ImageScreenForTutorialFinish instance)
	{
		// The field check makes any second call do nothing, so the top scene is loaded only once.
		if (objectImageScreenFinish != null)
		{
			Destroy(objectImageScreenFinish.gameObject);
			objectImageScreenFinish = null;
			//終了後はトップへ
			GameStateManager.GotoScene(GameScene.Top, true);
		}
	}
	
	public void TutorialProc_FirstMatch()
	{
		// Image screen is created first; when the local tutorial bundle cannot be loaded, no image
		// or callback is set on it.
		objectImageScreen = GameObject.Instantiate(prefabImageScreen) as ImageScreenMask;
		AssetBundle localBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(
				AssetBundleData.Type.TUTORIAL.GetLabel());
		if (localBundle != null)
		{
			objectImageScreen.SetImage(
				AssetBundleDownloader.Load(localBundle, "uiTutorialStill_2", typeof(Texture2D)) as Texture2D,
				CallbackImageFirstMatch);
			// Frees the bundle and unused assets once the texture has been handed to the screen.
			AssetBundleLoader.UnLoadCurrentAssetBundle();
			localBundle = null;
			Resources.UnloadUnusedAssets();
			MemoryUtility.SystemGC();
		}
	}
	
	//マッチ初回説明終了
	public void CallbackImageFirstMatch()
	{
		// Saves the user data without changing the tutorial state.
		if (objectImageScreen != null)
		{
			Destroy(objectImageScreen.gameObject);
			objectImageScreen = null;
			//ユーザ更新
			UserData userData = GameStateManager.UserData.Value;
			SaveUserData(userData, delegate(Network.Message message) {
				if (message.IsSuccess)
				{
					return true;
				}
				return false;
			});
		}
	}

	
	
	public static void TutorialProc_FirstTeam(bool fromButton)
	{
		TutorialManager tm = TutorialManager.GetInstance();
		if (tm == null)
		{
			return;
		}
		//ユーザ更新
		UserData user = GameStateManager.UserData.Value;
		// From a button the help is always shown and nothing is saved; otherwise it is shown once,
		// the flag set before the dialog and saved after OK.
		if (!fromButton)
		{
			if (user.IsHelp(HelpFlag.Team))
			{
				return;
			}
			// Set before the dialog opens, so a second call before OK already sees the flag and
			// returns.
			user.SetHelp(HelpFlag.Team, true);
		}

		DialogManager manager = DialogManager.Instance;
		manager.CallAppliDialog(TextDataManager.Change(
			 "C_TUTORIAL_TEAM_MESSAGE_FIRST_HELP")
			 , SystemDialog.AppearanceType.Tutorial, SystemDialog.ButtonType.Ok,
			  delegate (Dialog _dialog, int _result)
		{
			if (!fromButton)
			{
				tm.SaveUserData(user, delegate(Network.Message message) {
					if (message.IsSuccess)
					{
						return true;
					}
					return false;
				});
			}
		});
	}
	
	public static void TutorialProc_FirstPrepareGame_RepresentationGame()
	{
		TutorialManager tm = TutorialManager.GetInstance();
		if (tm == null)
		{
			return;
		}
		//ユーザ更新
		UserData user = GameStateManager.UserData.Value;
		// Shown once per user: the flag is set locally at once and sent to the server after OK.
		if (user.IsHelp(HelpFlag.PrepareGame_RepresentationGame))
		{
			return;
		}
		user.SetHelp(HelpFlag.PrepareGame_RepresentationGame, true);

		DialogManager manager = DialogManager.Instance;
		manager.CallAppliDialog(TextDataManager.Change(
			 "C_TUTORIAL_PREPAREGAME_REPRESENTATIONGAME_MESSAGE_FIRST_HELP")
			 , SystemDialog.AppearanceType.Tutorial, SystemDialog.ButtonType.Ok,
			  delegate (Dialog _dialog, int _result)
		{
			tm.SaveUserData(user, delegate(Network.Message message) {
				if (message.IsSuccess)
				{
					return true;
				}
				return false;
			});
		});
	}
	
	
	
	
	
	
	
	/// <summary>
	/// Same dialog as TutorialDialog, but OK runs the stored state with Step.CreateClub.
	/// </summary>
	private void TutorialDialog2(string _str)
	{
		DialogManager manager = DialogManager.Instance;
		manager.CallAppliDialog(_str, SystemDialog.AppearanceType.Tutorial, SystemDialog.ButtonType.Ok, CallBackDialogTutorial2);
	}
	
	private void CallBackDialogTutorial2(Dialog _dialog, int _result)
	{
		UserData userData = GameStateManager.UserData.Value;
		if (userData == null)
		{
			return;
		}
		TutorialProc(userData.GetTutorial(), TutorialManager.Step.CreateClub);
	}
	
	private bool TutorialProc_NEXT_CREATECLUB(Step _step, UserData _user)
	{
		bool isContinue = false;
		switch (_step)
		{
		// Three dialogs in a row: Start shows the end message through TutorialDialog2, its OK
		// gives CreateClub, which shows the next message, and that OK gives CallBack, which loads
		// the CreateClub level. The state stays CREATECLUB throughout.
		case Step.Start:
			TutorialDialog2(TextDataManager.Change("C_TUTORIAL_MESSAGE_END_TUTORIAL"));
			break;
		case Step.CreateClub:
			TutorialDialog(TextDataManager.Change("C_TUTORIAL_MESSAGE_NEXT_CREATECLUB"));
			break;
		case Step.CallBack:
			GameStateManager.LoadLevelAndEffect("CreateClub");
			break;
		case Step.End:
			break;
		}
		return isContinue;
	}
	
	
		// もう一回はじめからチュートリアルを始めるパターン
	public void CreateEndTutorialState(TutorialState _state)
	{
		// Runs the CallBack phase of the given state directly, skipping its Start dialog; for
		// example TUTORIAL_FINISH goes straight to saving COMPLETION.
		UserData userData = GameStateManager.UserData.Value;
		if (userData == null)
		{
			return;
		}
		if (userData.IsCompletedTutorial())
		{
			return;
		}
		TutorialProc(_state, TutorialManager.Step.CallBack);
	}
	
	public static void CreateEndTutorialStateEasy(TutorialState _state)
	{
		// Static form that does nothing if no manager could be created.
		TutorialManager tutorialManager = TutorialManager.GetInstance();
		if (tutorialManager != null)
		{
			tutorialManager.CreateEndTutorialState(_state);
		}
	}
}
