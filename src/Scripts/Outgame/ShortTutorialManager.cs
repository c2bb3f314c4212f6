/*
 * Runs a short tutorial as a state machine keyed by the ShortTutorialState stored on the user
 * data. StartTutorial (Step.Start), the OK button of each tutorial dialog (Step.CallBack) and
 * EndTutorialState calls from other screens (Step.End) all enter TutorialProc, which hands the
 * step to the handler for the state. Handlers change the shared state, often save it to the
 * server, and call StartTutorial from the save callback to begin the next state; a handler
 * returning true makes TutorialProc run the newly set state at once. Around that flow the class
 * limits touches to a highlighted object with a pointer icon that follows it each frame, sets up a
 * match against an NPC team, tracks three gacha plays through the play history, and on completion
 * checks asset bundle downloads and the user policy agreement. One instance exists, created from a
 * Resources prefab on first use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Network;

/// <summary>
/// ミニチュートリアルの管理
/// </summary>
public class ShortTutorialManager : MonoBehaviour
{
	// シーン間でやりとりするオブジェクトがDestroyされないように名前を付ける
	public static readonly string COVER_OBJECT_NAME = "GamePurposeDummy";

	/// <summary>
	/// Resources path of the prefab that GetInstance instantiates when no manager exists; the
	/// prefab's Awake registers itself as the instance.
	/// </summary>
	static readonly string MANAGER_PREFAB = "Tutorial/ShortTutorialManager";

	/// <summary>
	/// Set by the first Awake; later copies destroy themselves, so static helpers reach a single
	/// manager.
	/// </summary>
	private static ShortTutorialManager instance;

	/// <summary>
	/// Refreshed from GameStateManager.Scene on each pass of TutorialProc; handlers and the
	/// asynchronous gacha history callback compare it with GameScene.Gachapon to choose between
	/// prompting and falling back.
	/// </summary>
	private GameScene nowScene;

	/// <summary>
	/// 囲うオブジェクト
	/// </summary>
	GameObject objectPushButton;

	/// <summary>
	/// スクリーンロックのプレハブ
	/// </summary>
	public GameObject prefabScreenMask;

	/// <summary>
	/// Screen mask instance, created lazily by ScreenLimit and destroyed by ResetScreenLimit, so at
	/// most one exists.
	/// </summary>
	GameObject objectScreenMask;

	/// <summary>
	/// 囲うオブジェクト上のプッシュアイコンプレハブ
	/// </summary>
	public GameObject prefabPushIcon;

	/// <summary>
	/// The single icon instance for both the push and the match prefab. SetIcon instantiates only
	/// when this is null, so a different prefab takes effect only after ResetMask destroys the old
	/// icon.
	/// </summary>
	GameObject objectPushIcon;

	/// <summary>
	/// 囲うオブジェクト上のマッチアイコンプレハブ
	/// </summary>
	public GameObject prefabMatchIcon;

	/// <summary>
	/// スクリーン画像
	/// </summary>
	ImageScreenMask objectImageScreen;

	/// <summary>
	/// 試合目的プレハブ
	/// </summary>
	public ImageScreenForGamePurpose prefabImageScreenPurpose;

	/// <summary>
	/// Non-null only while the purpose image is shown; CallbackImageGamePurpose uses it as a guard
	/// so its transition into the match runs once.
	/// </summary>
	ImageScreenForGamePurpose objectImageScreenPurpose;

	/// <summary>
	/// カバープレハブ
	/// </summary>
	public GameObject prefabPurposeDummy;

	/// <summary>
	/// 囲うアイコンとの距離
	/// </summary>
	readonly float SPACE_BUTTON_TO_ICON = -10.0f;

	/// <summary>
	/// 対戦オブジェクト
	/// </summary>
	public GameObject theGame;

	/// <summary>
	/// Vertical offset from the highlighted object, chosen in SetIcon per prefab (55 push, 7 match,
	/// 0 otherwise) and reapplied every frame in Update.
	/// </summary>
	float offsetY;

	/// <summary>
	/// Horizontal offset chosen in SetIcon (0 push, -2 match, 0 otherwise).
	/// </summary>
	float offsetX;

	/// <summary>
	/// ガチャ履歴
	/// </summary>
	private Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> gachaHistories;

	/// <summary>
	/// Start comes from StartTutorial, CallBack from closing a tutorial or error dialog, and End
	/// from EndTutorialState when another screen reports that the prompted action has happened.
	/// </summary>
	public enum Step
	{
		Start,
		CallBack,
		End,
	}

	/// <summary>
	/// Values 0 to 2 are used directly as array indexes in TutorialProc_GACHAPON_PUSH_BUTTON_PLAY,
	/// so their order must match those tables.
	/// </summary>
	public enum GachaType {
		NONE = -1,	// 未定義
		DF = 0,	// DF
		MF = 1,	// MF
		FW = 2,	// FW
		COMPLETION = 3,	// 完了
	}

	// Use this for initialization
	void Awake()
	{
		// Keeps the first registered instance; any later copy destroys its own GameObject and
		// leaves instance unchanged.
		if ( instance != null ) {
			Destroy( gameObject );
			return;
		}
		instance = this;
	}

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		// Same position formula as SetIcon, rerun each frame so the icon tracks the object if it
		// moves. Example: push icon, object at (100, 50, 0) gives (100, 105, -10).
		if ( objectPushButton != null) {
			if ( objectPushIcon != null ) {
				Vector3 pos = objectPushButton.gameObject.transform.position;
				pos.z += SPACE_BUTTON_TO_ICON;
				pos.y += offsetY;
				pos.x += offsetX;
				objectPushIcon.transform.position = pos;
			}
		}
	}


	/// <summary>
	/// インスタンス取得
	/// </summary>
	/// <returns></returns>
	public static ShortTutorialManager GetInstance()
	{
		// Instantiating an active prefab runs Awake immediately, which sets instance, so the
		// return below already sees the new manager; callers still check for null.
		if ( instance == null ) {
			UnityEngine.Object prefab = Resources.Load(MANAGER_PREFAB);
			Instantiate(prefab);
		}
		return instance;
	}

	/// <summary>
	/// Returns false when no user data is loaded; otherwise compares with the stored state.
	/// </summary>
	public bool IsTutorialState(ShortTutorialState _state)
	{
		UserData user = GameStateManager.UserData.Value;
		if ( user == null ) return false;
		return user.GetShortTutorial() == _state;
	}

	public static bool IsTutorialStateEasy(ShortTutorialState _state)
	{
		ShortTutorialManager manager = GetInstance();
		if ( manager == null ) return false;
		return manager.IsTutorialState(_state);
	}

	/// <summary>
	/// True only when the manager and user data both exist and the tutorial is not completed;
	/// calling it may create the manager as a side effect.
	/// </summary>
	public static bool IsExec()
	{
		ShortTutorialManager manager = GetInstance();
		if ( manager == null ) return false;
		UserData user = GameStateManager.UserData.Value;
		if ( user == null ) return false;
		return !user.IsCompletedTutorial();
	}

	/// <summary>
	///     ユーザ情報をセーブします.
	/// </summary>
	/// <param name="_user">ユーザ情報</param>
	/// <param name="_callback">新規登録後のコールバック</param>
	/// <param name="_callbackErrorDialog">新規登録失敗時のコールバック</param>
	private void SaveUserData(UserData _user, Network.Message.Callback _callback, Network.Message.CallbackErrorDialog _callbackErrorDialog)
	{
		// The message carries both callbacks; success goes to _callback and errors to
		// _callbackErrorDialog.
		var msg = new Network.MessageSaveUser(_callback, _user, _callbackErrorDialog);
		msg.Send();
	}

	/// <summary>
	/// Used by every state handler. A Connect error is treated as a success: the message is marked
	/// successful and the normal callback runs, so the tutorial keeps moving offline. Other errors
	/// return false and are not handled here.
	/// </summary>
	private void SaveUserData(UserData _user, Network.Message.Callback _callback)
	{
		SaveUserData(
			_user,
			_callback,
			(msg, error, status) =>
			{
				if(error == Network.ErrorType.Connect && _callback != null) {
					msg.IsSuccess = true;
					_callback(msg);
					return true;
				}
				return false;
			}
		);
	}

	/// <summary>
	///     指定の短縮チュートリアル状態をセーブします.
	/// </summary>
	/// <param name="_user">ユーザ情報</param>
	/// <param name="_callback">新規登録後のコールバック</param>
	/// <param name="_errorStep">新規登録失敗時の登録するべき状態</param>
	/// <param name="_callStart">新規登録失敗時 短縮チュートリアルを開始する</param>
	private void SaveUserDataWithErrorStep(UserData _user, Network.Message.Callback _callback, ShortTutorialState _errorStep, bool _callStart)
	{
		// On a Connect error the success callback is not called; instead the local state is set to
		// _errorStep and, if _callStart, the tutorial restarts from it. Example: CompleteTutorial
		// passes SUMMARY and true, so a connection failure shows the SUMMARY dialog again.
		SaveUserData(
			_user,
			_callback,
			(msg, error, status) =>
			{
				if(error == Network.ErrorType.Connect) {
					_user.SetShortTutorial(_errorStep);
					if ( _callStart ) StartTutorial();
					return true;
				}
				return false;
			}
		);
	}

	/// <summary>
	/// Closing this dialog runs CallBackDialogTutorial, which re-enters TutorialProc with
	/// Step.CallBack; this is how each prompt moves its state forward.
	/// </summary>
	private void TutorialDialog(string _str)
	{
		DialogManager manager = DialogManager.Instance;
		manager.CallAppliDialog(_str,
		                       SystemDialog.AppearanceType.Tutorial,
		                       SystemDialog.ButtonType.Ok,
		                       new Dialog.Callback(CallBackDialogTutorial));
	}

	/// <summary>
	/// Shares the tutorial callback, so OK on the error dialog also produces Step.CallBack for the
	/// stored state.
	/// </summary>
	private void TutorialErrorDialog(string _str)
	{
		DialogManager manager = DialogManager.Instance;
		manager.CallSystemDialog(_str,
		                       SystemDialog.AppearanceType.Error,
		                       SystemDialog.ButtonType.Ok,
		                       new Dialog.Callback(CallBackDialogTutorial));
	}

	/// <summary>
	/// 画面をロックする
	/// </summary>
	/// <param name="_objectName">タッチを有効にする名前</param>
	public bool MaskScreen( string _objectName, bool _icon )
	{
		// Passes the name to DialogManager.StartUiLimit and keeps the object it returns as the
		// target that Update makes the icon follow.
		bool ret = false;

		// 有効なオブジェクトを設定しておく
		objectPushButton = DialogManager.Instance.StartUiLimit( _objectName );
		// SetPushIcon goes through SetIcon, which assigns objectPushButton again to the same
		// object.
		if ( _icon ) SetPushIcon(objectPushButton, false);

		return ret;
	}

	/// <summary>
	/// スクリーンロック
	/// </summary>
	/// <param name="_object"></param>
	/// <param name="_icon"></param>
	/// <returns></returns>
	public bool MaskScreen(GameObject _object, bool _icon)
	{
		bool ret = false;
		// With a null object nothing is limited and the previous target and icon stay as they
		// were.
		if ( _object != null ) {
			DialogManager.Instance.StartUiLimit( _object );
			// 有効なオブジェクトを設定しておく
			objectPushButton = _object;
			if ( _icon ) SetPushIcon(_object, false);
		}
		return ret;
	}

	/// <summary>
	/// 画面ロックを解除する
	/// </summary>
	public void ResetMask()
	{
		// Ends the touch limit, stops Update from moving the icon and destroys it, so the next
		// SetIcon creates a fresh icon from whichever prefab it receives.
		DialogManager.Instance.EndUiLimit();
		objectPushButton = null;
		if ( objectPushIcon != null ) {
			Destroy( objectPushIcon );
			objectPushIcon = null;
		}
	}

	/// <summary>
	/// スクリーンを制限する
	/// </summary>
	/// <param name="_pos"></param>
	/// <param name="_width"></param>
	/// <param name="_height"></param>
	public void ScreenLimit( Vector3 _pos, float _width, float _height )
	{
		// Reuses the existing mask, so repeated calls only move and resize it.
		if ( objectScreenMask == null ) {
			objectScreenMask = Instantiate( prefabScreenMask ) as GameObject;
		}

		// Keeps the mask's own z so only x and y follow _pos and its depth stays unchanged.
		objectScreenMask.transform.position = new Vector3( _pos.x, _pos.y, objectScreenMask.transform.position.z );
		// Size is applied through the UIButton component; without one only the position changes.
		UIButton button = objectScreenMask.GetComponent( typeof(UIButton) ) as UIButton;
		if ( button != null ) {
			button.width = _width;
			button.height = _height;
		}
	}

	/// <summary>
	/// スクリーンロックを解除する
	/// </summary>
	public void ResetScreenLimit()
	{
		// Does nothing when no mask exists.
		if ( objectScreenMask != null ) {
			Destroy( objectScreenMask );
			objectScreenMask = null;
		}
	}

	/// <summary>
	/// 囲った先頭にアイコンを張り付ける
	/// </summary>
	/// <param name="_obj"></param>
	/// <param name="_isStandardLayer">defaultをほおっておく</param>
	private void SetIcon(GameObject _icon, GameObject _obj, bool _isStandardLayer=false)
	{
		// A null object leaves target, offsets and icon untouched.
		if ( _obj != null ) {
			objectPushButton = _obj;
			offsetY = 0.0f;
			offsetX = 0.0f;
			float offx, offy;
			offx = offy = 0.0f;

			// アイコンを生成
			if ( objectPushIcon == null ) {
				objectPushIcon = Instantiate( _icon ) as GameObject;
			}

			// The offset is picked by comparing prefab references. Example: push icon on an object
			// at (10, 20, 5) is placed at (10, 75, -5).
			if (_icon == prefabPushIcon)
			{
				offx = 0f;
				offy = 55f;
			}
			else if (_icon == prefabMatchIcon) {
				offx = -2f;
				offy = 7f;
			}

			offsetX = offx;
			offsetY = offy;

			// ポジション指定
			Vector3 pos = objectPushButton.gameObject.transform.position;
			pos.z += SPACE_BUTTON_TO_ICON;
			pos.x += offsetX;
			pos.y += offsetY;
			objectPushIcon.transform.position = pos;
			
			// 囲うボタンがDefault以外の場合は前に出した方が良さそうだ…
			if ( _isStandardLayer ) {
				// The layer is changed only when the flag is set; the calls in this class pass
				// false.
				objectPushIcon.layer = 8;
			}
		}
	}

	/// <summary>
	/// 囲った先頭に押して欲しいアイコンを張り付ける
	/// </summary>
	/// <param name="_obj"></param>
	/// <param name="_isStandardLayer">defaultをほおっておく</param>
	public void SetPushIcon(GameObject _obj, bool _isStandardLayer=false)
	{
		// Places the push prefab on _obj using its fixed offset of 55 upward.
		SetIcon( prefabPushIcon, _obj, _isStandardLayer );
	}

	/// <summary>
	/// 短縮チュートリアルを開始します.
	/// </summary>
	/// <remarks>
	/// 条件が揃えばPURPOSE状態から開始します.
	/// </remarks>
	public void StartTutorial()
	{
		// Does nothing without user data or after completion; otherwise runs Step.Start for the
		// stored state. Save callbacks call this to begin the next state once the server has
		// accepted it.
		UserData userData = GameStateManager.UserData.Value;
		if(userData == null) { return; }
		// チュートリアルが実行済みならリターン
		if(userData.IsCompletedTutorial()) { return; }
		// 各情報に依存しないロジック到達時はコールバック到達時点のユーザの状態を参照すれば良い
		// 各情報に依存するロジック到達時点において、依存する処理が未完了ならリターンする
		TutorialProc(userData.GetShortTutorial(), Step.Start);
	}

	/// <summary>
	///     短縮チュートリアルを開始します.
	/// </summary>
	/// <remarks>
	///     条件が揃えばPURPOSE状態から開始します.
	/// </remarks>
	public static void StartTutorialEasy()
	{
		// Static shortcut that creates the manager when needed.
		ShortTutorialManager manager = GetInstance();
		if ( manager == null ) return;
		manager.StartTutorial();
	}

	/// <summary>
	/// Unlike StartTutorial this uses the passed state for the first pass, so a screen can report
	/// the end of a specific state; later loop passes read the stored state.
	/// </summary>
	public void EndTutorialState(ShortTutorialState _state)
	{
		UserData userData = GameStateManager.UserData.Value;
		if(userData == null) { return; }
		// チュートリアルが実行済みならリターン
		if(userData.IsCompletedTutorial()) { return; }
		// 各情報に依存しないロジック到達時はコールバック到達時点のユーザの状態を参照すれば良い
		// 各情報に依存するロジック到達時点において、依存する処理が未完了ならリターンする
		TutorialProc(_state, Step.End);
	}

	/// <summary>
	/// Static shortcut for EndTutorialState.
	/// </summary>
	public static void EndTutorialStateEasy(ShortTutorialState _state)
	{
		ShortTutorialManager manager = GetInstance();
		if ( manager == null ) return;
		manager.EndTutorialState(_state);
	}

	/// <summary>
	/// Reads the stored state when the dialog closes, so a state changed while the dialog was open
	/// routes the CallBack to the new state's handler.
	/// </summary>
	private void CallBackDialogTutorial(Dialog _dialog, int _result)
	{
		UserData user = GameStateManager.UserData.Value;
		if(user == null) { return; }
		TutorialProc(user.GetShortTutorial(), Step.CallBack);
	}

	/// <summary>
	/// アセットバンドルのダウンロードを一時停止 (主に画面の描画に影響のある処理を待つ為)
	/// </summary>
	private void SuspendAssetBundleDownload()
	{
		// Paired with ResumeAssetBundleDownload: MATCH_START suspends and MATCH_END resumes; the
		// gacha play End suspends and the gacha result End resumes.
		AssetBundleLoader.Instance.Suspend();
	}

	/// <summary>
	/// アセットバンドルのダウンロードを再開
	/// </summary>
	private void ResumeAssetBundleDownload()
	{
		// Also resumed by CheckUsuallyAssetBundleDownloaded when downloads remain.
		AssetBundleLoader.Instance.Resume();
	}

	/// <summary>
	/// 短縮チュートリアルフローの処理
	/// </summary>
	public void TutorialProc(ShortTutorialState _state, Step _step)
	{
		UserData user = GameStateManager.UserData.Value;
		// コールバックにて、状態を先送りしている関係上、サーバーからの取得情報を利用しつつ進める
		for(bool isFirst = true; true; isFirst = false) {
			if(!isFirst) {
				_state = user.GetShortTutorial();
			}
			// 状態を取得する
			this.nowScene = GameStateManager.Scene;
			switch(_state) {
				case ShortTutorialState.CREATECLUB:
					if(TutorialProc_NEXT_CREATECLUB(_step, user)) continue;
					break;
				case ShortTutorialState.START:
					if(TutorialProc_START(_step, user)) continue;
					break;
				case ShortTutorialState.PURPOSE:
					if(TutorialProc_PURPOSE(_step, user)) continue;
					break;
				case ShortTutorialState.MATCH_PUSH_BUTTON_START:
					if(TutorialProc_MATCH_PUSH_BUTTON_START(_step, user)) continue;
					break;
				case ShortTutorialState.MATCH_START:
					if(TutorialProc_MATCH_START(_step, user)) continue;
					break;
				case ShortTutorialState.MATCH_END:
					if(TutorialProc_MATCH_END(_step, user)) continue;
					break;
				case ShortTutorialState.SUMMARY:
					if(TutorialProc_SUMMARY(_step, user)) continue;
					break;
				case ShortTutorialState.TOP_PUSH_ICON_GACHAPON:
					if(TutorialProc_TOP_PUSH_ICON_GACHAPON(_step, user)) continue;
					break;
				case ShortTutorialState.TOP_PUSH_ICON_GACHAPON_ERROR:
					if(TutorialProc_TOP_PUSH_ICON_GACHAPON_ERROR(_step, user)) continue;
					break;
				case ShortTutorialState.GACHAPON_PUSH_BUTTON_PREMIUM:
					if(TutorialProc_GACHAPON_PUSH_BUTTON_PREMIUM(_step, user)) continue;
					break;
				// All three share one handler, which derives DF, MF or FW from the stored state.
				case ShortTutorialState.GACHAPON_PUSH_BUTTON_PLAY_DF:
				case ShortTutorialState.GACHAPON_PUSH_BUTTON_PLAY_MF:
				case ShortTutorialState.GACHAPON_PUSH_BUTTON_PLAY_FW:
					if(TutorialProc_GACHAPON_PUSH_BUTTON_PLAY(_step, user)) continue;
					break;
				case ShortTutorialState.GACHAPON_EFFECT_DF:
				case ShortTutorialState.GACHAPON_EFFECT_MF:
				case ShortTutorialState.GACHAPON_EFFECT_FW:
					if(TutorialProc_GACHAPON_EFFECT(_step, user)) continue;
					break;
				case ShortTutorialState.GACHAPON_PLAY_RESULT_DF:
				case ShortTutorialState.GACHAPON_PLAY_RESULT_MF:
				case ShortTutorialState.GACHAPON_PLAY_RESULT_FW:
					if(TutorialProc_GACHAPON_PLAY_RESULT(_step, user)) continue;
					break;
				// Any state without a case throws, so each new state needs a case here.
				default:
					throw new System.Exception("wrong tutorial state=" + _state);
			}
			// Reached when the handler returns false; ends the loop.
			break;
		}
	}

	/// <summary>
	/// 試合目的ショートチュートリアル処理
	/// </summary>
	/// <returns></returns>
	private bool TutorialProc_START(Step _step, UserData _user)
	{
		// Moves to PURPOSE and saves; only after the save succeeds does StartTutorial run PURPOSE.
		// CallBack and End do nothing.
		bool next = false;
		switch ( _step )
		{
			case Step.Start:
				// トップ画面(login画面復帰時など)でのみ遷移する
				_user.SetShortTutorial(ShortTutorialState.PURPOSE);
				// The state is set locally before the save, so it reads PURPOSE even when the save
				// fails; a failure returns false and the tutorial does not continue.
				SaveUserData(_user, delegate(Network.Message message){
					if (message.IsSuccess) {
						// TOP画面へ移行しているのでここに戻ってきた場合はTOP画面
						StartTutorial();
						return true;
					}
					return false;
				});
				break;

			case Step.CallBack:
				break;

			case Step.End:
				break;
		}
		return next;
	}

	/// <summary>
	/// 試合目的ショートチュートリアル処理
	/// </summary>
	/// <returns></returns>
	private bool TutorialProc_PURPOSE(Step _step, UserData _user)
	{
		// Hides the lower menu and shows the purpose image, whose end calls
		// CallbackImageGamePurpose; that callback, not a step, advances the state.
		bool next = false;
		switch ( _step )
		{
			case Step.Start:
				// 試合目的画像表示
				ScreenCover.GetInstance().SetVisible(false);	// 下部のメニューを非表示にする
				objectImageScreenPurpose = Instantiate( prefabImageScreenPurpose ) as ImageScreenForGamePurpose;
				objectImageScreenPurpose.SetStart( CallbackImageGamePurpose );
				break;

			case Step.CallBack:
				break;

			case Step.End:
				break;
		}
		return next;
	}

	/// <summary>
	/// 目的の画像呼び出し
	/// </summary>
	public void CallbackImageGamePurpose(ImageScreenForGamePurpose instance)
	{
		// The menu is shown again even when the guard below fails.
		ScreenCover.GetInstance().SetVisible(true);	// 非表示にしていた下部メニューを表示にする
		// Guard against running the transition twice for one image.
		if ( objectImageScreenPurpose != null ) {
			Destroy( objectImageScreenPurpose.gameObject);
			objectImageScreenPurpose = null;

			// カバーオブジェクト
			GameObject coverObject = (GameObject)Instantiate( prefabPurposeDummy );
			// Named with COVER_OBJECT_NAME and kept across scene loads.
			coverObject.name = COVER_OBJECT_NAME;
			// 遷移して切り替わりの間もDestroyされないように
			DontDestroyOnLoad( coverObject );

			// Builds match data and loads the Blank level before the state changes.
			TransitionMatch();

			UserData user = GameStateManager.UserData.Value;
			// Set locally only; the next save happens in the End step of MATCH_PUSH_BUTTON_START,
			// which stores MATCH_START.
			user.SetShortTutorial( ShortTutorialState.MATCH_PUSH_BUTTON_START );
		}
	}

	/// <summary>
	/// 試合へ遷移
	/// </summary>
	private void TransitionMatch()
	{
		// マッチ用のデータ作る
		GenerateMatchDatas();
		// Match data is created first, then the Blank level loads; the later handlers find the
		// TheGame object with FindObjectOfType.
		GameStateManager.LoadLevelAndEffect("Blank");

		// 対戦開始ボタン会場へ(プレハブ生成なので非同期待ち
	}

	/// <summary>
	/// 対戦に必要なデータを生成する
	/// </summary>
	private void GenerateMatchDatas()
	{
		// Reads league_id directly from the user data with no null check.
		int seleced_leagueID = GameStateManager.UserData.Value.league_id;	//リーグIDはここ

		// The match object is spawned at the origin from the theGame prefab.
		GameObject obj = Instantiate( theGame, Vector3.zero, Quaternion.identity ) as GameObject;
		TheGame matchGame = obj.GetComponent<TheGame>();
		// ゲームにかかるコスト
		matchGame.gameCost = 0;
		matchGame.matchType = TheGame.MatchType.OfficialLeague;
		matchGame.isHomeGame = true;
		matchGame.stadiumID = 4;
		matchGame.isYaocho = true;

		// 対戦情報の生成
		matchGame.league_id = seleced_leagueID;
		matchGame.is2ndHalf = true;

		// Builds the opponent from the same league id.
		GenerateOpponentTeamData(seleced_leagueID);
	}

	/// <summary>
	///		対戦相手データの生成。
	/// </summary>
	/// <param name="leagueID"></param>
	private void GenerateOpponentTeamData(int leagueID)
	{
		// Loads the NPC match table on demand when it holds no entries.
		if (LeagueNpcMatchDataManager.Count == 0)
		{
			LeagueNpcMatchDataManager.Instance.Load();
		}

		// スタジアムID 4番はチュートリアル用
		var list = LeagueNpcMatchDataManager.MakeList(leagueID);

		// Only the first list entry is used; an empty list makes the index access throw.
		var key = 0;
		var opponentClubID = list[key].npc_club_id;
		// The passed formation id is one less than the stored value, e.g. 3 becomes 2.
		var formationID = list[key].formation_id - 1;

		var matchClubData = NpcClubDataManager.Get(opponentClubID);

		// Reset runs only after the needed values have been copied out of the list entry.
		if (LeagueNpcMatchDataManager.IsExistInstance)
		{
			LeagueNpcMatchDataManager.Instance.Reset();
		}


		// 国エンブレムIDをセットする。
		GameResult.opponentEmblemID = matchClubData.emblem_id;
		// The opponent emblem comes from the club data while the domain id is fixed at 0.
		GameResult.opponentDomainID = 0;

		// 対戦相手のクラブデータを生成。
		Team team = OpposingTeamManager.InstantiateNPCTeam(matchClubData, formationID).GetComponent<Team>();
	}


	/// <summary>
	/// 試合開始ボタンが押された
	/// </summary>
	/// <returns></returns>
	private bool TutorialProc_MATCH_PUSH_BUTTON_START(Step _step, UserData _user)
	{
		// Start shows the intro dialog. Its OK gives CallBack, which highlights "Game Start
		// Button" only when a TheGame exists. End, reported after the button press, advances to
		// MATCH_START and saves.
		bool next = false;
		switch ( _step )
		{
			case Step.Start:
				// テキストダイアログ表示する
				TutorialDialog( TextDataManager.Change("C_SHORT_TUTORIAL_MESSAGE_START_TUTORIAL") );
				break;

			case Step.CallBack:
				// キック対戦ボタンを囲う
				TheGame localGame = FindObjectOfType( typeof(TheGame) ) as TheGame;
				// Without a match object nothing is highlighted and the tutorial waits.
				if ( localGame != null ) {
					MaskScreen( "Game Start Button", true );
				}
				break;

			case Step.End:
				// After the save succeeds, StartTutorial runs MATCH_START Start, which begins the
				// match.
				_user.SetShortTutorial( ShortTutorialState.MATCH_START );
				SaveUserData(_user, delegate(Network.Message message) {
					if (message.IsSuccess) {
						StartTutorial();
						return true;
					}
					return false;
				});

				break;
		}
		return next;
	}

	/// <summary>
	/// 試合開始する
	/// </summary>
	/// <returns></returns>
	private bool TutorialProc_MATCH_START(Step _step, UserData _user)
	{
		// Start kicks off the match, or rebuilds it when no TheGame exists; End advances to
		// MATCH_END and saves.
		bool next = false;
		switch ( _step )
		{
			case Step.Start:
				// 試合へ移行する
				{
					TheGame match_game = FindObjectOfType( typeof(TheGame) ) as TheGame;
					// The match is rebuilt and the state is set back one step, so the flow resumes
					// from the start button prompt.
					if ( match_game == null ) {
						// もし 試合会場にいない場合(アプリを落としたあと、再度アプリを立ち上げた時など)は会場へ移動する
						TransitionMatch();
						// 試合へ移行する前にこの状態へ戻しておく。
						_user.SetShortTutorial( ShortTutorialState.MATCH_PUSH_BUTTON_START );
					} else {
						// ボタンの出現処理中にアセットバンドル DLが走ると、不具合を誘発しかねないので
						// ここでアセットバンドルダウンロード処理を一時停止します. (Matchを抜けたら再開して下さい)
						SuspendAssetBundleDownload();

						// キック開始
						match_game.StartingGame();
					}
				}
				break;

			case Step.CallBack:
				// 何もしない
				break;

			case Step.End:
				// Saved so a restart resumes at the result stage; on success MATCH_END Start runs.
				_user.SetShortTutorial( ShortTutorialState.MATCH_END );
				SaveUserData(_user, delegate(Network.Message message) {
					if (message.IsSuccess) {
						StartTutorial();
						return true;
					}
					return false;
				});
				break;
		}
		return next;
	}

	/// <summary>
	/// 試合が終了した
	/// </summary>
	/// <returns></returns>
	private bool TutorialProc_MATCH_END(Step _step, UserData _user)
	{
		// Start shows the end-of-match dialog only on the result screen; elsewhere it jumps
		// straight to the gacha prompt.
		bool next = false;
		switch ( _step )
		{
			case Step.Start:
				// ここでは出来ない
				GameResultScreen screen = FindObjectOfType( typeof(GameResultScreen) ) as GameResultScreen;
				if ( screen != null ) {
					// ここで出来る…
					ResumeAssetBundleDownload();	// ボタンの選択肢が表示されるので、ダウンロードを再開させる

					// テキストダイアログ表示
					TutorialDialog( TextDataManager.Change("C_SHORT_TUTORIAL_MESSAGE_END_MATCH") );
				} else {
					// メニューバーを使用して遷移したのでOK
					// ショート
					_user.SetShortTutorial( ShortTutorialState.TOP_PUSH_ICON_GACHAPON );
					// Makes TutorialProc run TOP_PUSH_ICON_GACHAPON Start in the same call.
					next = true;
				}
				break;

			case Step.CallBack:
				// 遷移ボタンを押した
				// 試合終了画面のMatchResult遷移画面へ(この中で次の状態に落として大丈夫)
				// ここに戻ってきた時点で退場処理は終了してるはず
				// 一旦このまま放置してメニューバー遷移時に遷移するようにする
				_user.SetShortTutorial( ShortTutorialState.TOP_PUSH_ICON_GACHAPON );
				StartTutorial();
				break;

			case Step.End:
				break;
		}
		return next;
	}


	/// <summary>
	/// メニューバーのガチャランプを光らせる
	/// </summary>
	/// <returns></returns>
	private bool TutorialProc_TOP_PUSH_ICON_GACHAPON(Step _step, UserData _user)
	{
		// Start fetches gacha histories and branches on the response; CallBack, reached when the
		// menu dialog closes, highlights the gacha menu item.
		bool next = false;
		switch ( _step )
		{
			case Step.Start:
				// Cleared so GetNextGachaTypeForGachaHistories returns NONE until a response
				// arrives.
				gachaHistories = null;

				//ガチャ一覧を取得
				new MessageGetGachaPlayHistories(
					(Message response) => {
						MessageGetGachaPlayHistories message = (MessageGetGachaPlayHistories)response;
						if (message.IsSuccess) {
							gachaHistories = message.GachaHistories;
							if (gachaHistories != null) {
								// When all three entries already exist the gacha part is skipped
								// and the flow goes to CREATECLUB.
								GachaType gachaType = GetNextGachaTypeForGachaHistories();
								if (gachaType == GachaType.COMPLETION) {
									_user.SetShortTutorial(ShortTutorialState.CREATECLUB);
									StartTutorial();
									return true;
								}
							}
							// シーンの状態によって行動が異なる
							if (nowScene == GameScene.Gachapon) {
								_user.SetShortTutorial(ShortTutorialState.GACHAPON_PUSH_BUTTON_PREMIUM);
								StartTutorial();
							} else {
								TutorialDialog(TextDataManager.Change("C_SHORT_TUTORIAL_MESSAGE_SELECTMENU_GACHA"));
							}
						} else {
							// ガチャ一覧取得失敗の場合
							_user.SetShortTutorial(ShortTutorialState.TOP_PUSH_ICON_GACHAPON_ERROR);
							StartTutorial();
						}
						// The callback returns true in every branch, failure included.
						return true;
					}
				).Send();

				break;

			case Step.CallBack:
				// テキスト呼び出し終了 と同時にガチャボタンを囲う
				MaskScreen( "TopMenuListItemGacha", true );
				break;

			case Step.End:
				break;
		}
		return next;
	}


	/// <summary>
	/// メニューバーのガチャランプを光らせるのエラー
	/// </summary>
	/// <returns>OK:true, NG:false</returns>
	private bool TutorialProc_TOP_PUSH_ICON_GACHAPON_ERROR(Step _step, UserData _user)
	{
		// Shows an error dialog; its OK sets TOP_PUSH_ICON_GACHAPON again and restarts, refetching
		// the histories. This repeats until a fetch succeeds.
		bool next = false;
		switch ( _step )
		{
			case Step.Start:
				TutorialErrorDialog( TextDataManager.Change("C_SHORT_TUTORIAL_MESSAGE_TOP_PUSH_ICON_GACHAPON_ERROR") );
				break;

			case Step.CallBack:
				// リトライを押された場合は再度メニューバーを先光らせ依頼をする
				_user.SetShortTutorial( ShortTutorialState.TOP_PUSH_ICON_GACHAPON );
				StartTutorial();
				break;

			case Step.End:
				break;
		}
		return next;
	}


	/// <summary>
	/// 次の対象のGachaTypeを取得する。
	/// </summary>
	/// <returns>GachaType</returns>
	private GachaType GetNextGachaTypeForGachaHistories() {
		// Checks keys 300, 301 and 302 in order and returns the first missing one's type.
		// Examples: {300} gives MF; {301} gives DF; all three give COMPLETION; null gives NONE.
		if (gachaHistories == null) {
			return GachaType.NONE;
		}
		if (!(gachaHistories.ContainsKey(300))) {
			return GachaType.DF;
		} else if (!(gachaHistories.ContainsKey(301))) {
			return GachaType.MF;
		} else if (!(gachaHistories.ContainsKey(302))) {
			return GachaType.FW;
		} else {
			return GachaType.COMPLETION;
		}

	}


	/// <summary>
	/// プレミアムガチャボタンを押してねメッセージ
	/// </summary>
	/// <returns>OK:true, NG:false</returns>
	private bool TutorialProc_GACHAPON_PUSH_BUTTON_PREMIUM(Step _step, UserData _user)
	{
		// Start prompts only inside the gacha scene, otherwise falls back; CallBack highlights the
		// gacha button; End picks the first play state from the histories.
		bool next = false;
		switch ( _step )
		{
			case Step.Start:
				if ( nowScene == GameScene.Gachapon ) {
					// ガチャシーン上(シーン移行直後でない)場合、プッシュを促す
					TutorialDialog( TextDataManager.Change("C_SHORT_TUTORIAL_MESSAGE_PUSHBUTTON_PREMIUMGACHA") );
				} else {
					// シーン移行後
					// ガチャランプが強調表示中に別のシーンに遷移した
					// もう一回ガチャランプしないといけない為、短縮チュートリアルガチャランプステータス
					// TOP_PUSH_ICON_GACHAPON へ戻す
					_user.SetShortTutorial( ShortTutorialState.TOP_PUSH_ICON_GACHAPON );
					next = true;
				}
				break;

			case Step.CallBack:
				// ガチャボタンを囲う
				MaskScreen( GachaScene.getButtonNameForTutorial(), true );
				break;

			case Step.End:
				// 次の状態を構築
				ResetMask();

				{
					// NONE and DF both keep this DF default.
					ShortTutorialState state = ShortTutorialState.GACHAPON_PUSH_BUTTON_PLAY_DF;

					GachaType nextGachaType = GetNextGachaTypeForGachaHistories();
					switch (nextGachaType) {
						case GachaType.NONE:
						case GachaType.DF:
							break;
						case GachaType.MF: { state = ShortTutorialState.GACHAPON_PUSH_BUTTON_PLAY_MF; break; }
						case GachaType.FW: { state = ShortTutorialState.GACHAPON_PUSH_BUTTON_PLAY_FW; break; }
						case GachaType.COMPLETION: { state = ShortTutorialState.CREATECLUB; break; }
					}
					// Not saved here; StartTutorial runs the chosen play state's Start.
					_user.SetShortTutorial( state );
					StartTutorial();
				}
				break;
		}
		return next;
	}

	/// <summary>
	/// 進行状態からガチャタイプを取得する
	/// </summary>
	/// <returns></returns>
	public static GachaType GetGachaTypeForProgressStatus()
	{
		// States outside 100 to 122 give NONE. Otherwise integer division maps ranges: 100 gives
		// 10 - 10 = 0 (DF), 111 gives 11 - 10 = 1 (MF), 122 gives 12 - 10 = 2 (FW).
		UserData user = GameStateManager.UserData.Value;
		ShortTutorialState nowstate = user.GetShortTutorial();
		if ( (int)nowstate < 100 || (int)nowstate > 122 ) {
			return GachaType.NONE;
		}
		return (GachaType)( (int)nowstate / 10 - 10 );
	}


	/// <summary>
	/// ガチャ残り回数チェック
	/// </summary>
	public static int GetGachaRestCountForProgressStatus()
	{
		// Maps the stored state to remaining plays: up to 100 gives 3, 101 to 110 gives 2, 111 to
		// 120 gives 1, above 120 gives 0. Example: 105 sets chk to 1 and returns 2. The user data
		// is not null-checked.
		UserData user = GameStateManager.UserData.Value;
		ShortTutorialState nowstate = user.GetShortTutorial();
		int work = (int)nowstate;
		int chk = 0;

		if ( work <= 100 ) {	// 0 OR 1回目
			chk = 0;
		}
		else if ( work > 100 && work <= 110 ) {	// 2回目
			chk = 1;
		}
		else if ( work > 110 && work <= 120 ) {	// 3回目
			chk = 2;
		}
		else {
			chk = 3;
		}
		return 3-chk;
	}

	/// <summary>
	/// ガチャボタンを押してねメッセージ
	/// </summary>
	/// <returns>OK:true, NG:false</returns>
	private bool TutorialProc_GACHAPON_PUSH_BUTTON_PLAY(Step _step, UserData _user)
	{
		// The three tables are indexed by the type derived from the stored state. Example: an MF
		// state uses index 1, so the prompt text is the END_GACHA_DF entry, End stores
		// GACHAPON_EFFECT_MF, and after a successful save the state becomes
		// GACHAPON_PLAY_RESULT_MF.
		bool next = false;
		string[] strlist = { "C_SHORT_TUTORIAL_MESSAGE_PUSHBUTTON_GACHA",
		                     "C_SHORT_TUTORIAL_MESSAGE_END_GACHA_DF",
			                 "C_SHORT_TUTORIAL_MESSAGE_END_GACHA_MF"
							 };
		ShortTutorialState[] strNext = { ShortTutorialState.GACHAPON_EFFECT_DF,
		                                 ShortTutorialState.GACHAPON_EFFECT_MF,
										 ShortTutorialState.GACHAPON_EFFECT_FW
										 };
		ShortTutorialState[] NEXT_STATE_TBL = { ShortTutorialState.GACHAPON_PLAY_RESULT_DF,
		                                        ShortTutorialState.GACHAPON_PLAY_RESULT_MF,
										        ShortTutorialState.GACHAPON_PLAY_RESULT_FW
										        };
		// Computed once before the switch from the stored state, not from the passed one.
		GachaType gachaType = GetGachaTypeForProgressStatus();
		switch ( _step )
		{
			case Step.Start:
				if ( nowScene == GameScene.Gachapon ) {
					// ガチャシーン上(シーン移行直後でない)場合、プッシュを促す
					TutorialDialog( TextDataManager.Change(strlist[(int)gachaType]) );
				} else {
					// シーン移行後
					// ガチャランプが強調表示中に別のシーンに遷移した
					// もう一回ガチャランプしないといけない為、短縮チュートリアルガチャランプステータス
					// TOP_PUSH_ICON_GACHAPON へ戻す
					_user.SetShortTutorial( ShortTutorialState.TOP_PUSH_ICON_GACHAPON );
					next = true;
				}
				break;

			case Step.CallBack:
				// ガチャボタンを囲う
				MaskScreen( GachaScene.getButtonNameForTutorial(), true );
				break;

			case Step.End:
				SuspendAssetBundleDownload(); 		// ガチャ演出開始. 余計な処理が走らないよう、一時停止
				// The effect state is what gets saved; if the app stops during the effect, the
				// EFFECT handler restarts from the histories.
				_user.SetShortTutorial(strNext[(int)gachaType]);
				SaveUserData(_user, delegate(Message message) {
					if(message.IsSuccess) {
						// Set locally only, without StartTutorial; the result screen later reports
						// End for this state.
						_user.SetShortTutorial(NEXT_STATE_TBL[(int)gachaType]);
						return true;
					}
					return false;
				});
				break;
		}
		return next;
	}


	/// <summary>
	/// ガチャ演出
	/// </summary>
	/// <returns></returns>
	private bool TutorialProc_GACHAPON_EFFECT(Step _step, UserData _user)
	{
		// Start sends the flow back to the gacha prompt and loops, so progress is worked out again
		// from the server histories.
		bool next = false;
		switch ( _step )
		{
			case Step.Start:
				// ここは一旦無視
				_user.SetShortTutorial( ShortTutorialState.TOP_PUSH_ICON_GACHAPON );
				next = true;
				break;

			case Step.CallBack:
				break;

			case Step.End:
				break;
		}
		return next;
	}


	/// <summary>
	/// ガチャ結果呼び出しが終わった時点
	/// </summary>
	/// <returns></returns>
	private bool TutorialProc_GACHAPON_PLAY_RESULT(Step _step, UserData _user)
	{
		// End (result screen reached) resumes downloads and shows the dialog for the stored state;
		// its OK gives CallBack, which moves to the next play or, after FW, to CREATECLUB. Start
		// does nothing.
		bool next = false;
		
		// Read from the user data because the three result states share this handler.
		ShortTutorialState state = _user.GetShortTutorial();
		switch ( _step )
		{
			case Step.Start:
				break;

			case Step.CallBack:
				if ( state == ShortTutorialState.GACHAPON_PLAY_RESULT_DF ) {
					// 2回目
					MaskScreen( GachaScene.getButtonNameForTutorial(), true );
					// Not saved and no StartTutorial; the next button press reports End for the MF
					// play state.
					_user.SetShortTutorial( ShortTutorialState.GACHAPON_PUSH_BUTTON_PLAY_MF );
				} else if ( state == ShortTutorialState.GACHAPON_PLAY_RESULT_MF ) {
					// 3回目
					MaskScreen( GachaScene.getButtonNameForTutorial(), true );
					_user.SetShortTutorial( ShortTutorialState.GACHAPON_PUSH_BUTTON_PLAY_FW );
				} else if ( state == ShortTutorialState.GACHAPON_PLAY_RESULT_FW ) {
					// ３回終わった
					_user.SetShortTutorial( ShortTutorialState.CREATECLUB );

					// Only the last result is saved before restarting, so CREATECLUB Start follows
					// immediately.
					SaveUserData(_user, delegate(Message message) {
						if(message.IsSuccess) {
							StartTutorial();
							return true;
						}
						return false;
					});
				}
				break;

			case Step.End:
				// ガチャの結果画面できたので、アセットバンドルダウンロードを再開させる.
				ResumeAssetBundleDownload();

				// テキストダイアログ表示
				if ( state == ShortTutorialState.GACHAPON_PLAY_RESULT_DF ) {
					// 2回目
					TutorialDialog( TextDataManager.Change("C_SHORT_TUTORIAL_MESSAGE_END_GACHA_DF") );
				} else if ( state == ShortTutorialState.GACHAPON_PLAY_RESULT_MF ) {
					// 3回目
					TutorialDialog( TextDataManager.Change("C_SHORT_TUTORIAL_MESSAGE_END_GACHA_MF") );
				} else if ( state == ShortTutorialState.GACHAPON_PLAY_RESULT_FW ) {
					// ３回終わった
					TutorialDialog( TextDataManager.Change("C_SHORT_TUTORIAL_MESSAGE_END_GACHA_FW") );
				}
				break;
		}
		return next;
	}
	
	/// <summary>
	/// クラブを作ってね
	/// </summary>
	/// <returns></returns>
	private bool TutorialProc_NEXT_CREATECLUB(Step _step, UserData _user)
	{
		// Start shows a dialog; its OK loads the CreateClub scene; End, reported once the club is
		// created, moves to SUMMARY and saves.
		bool next = false;

		switch(_step) {
			case Step.Start:
				// 流れ的にはここからCreateClubに直接遷移するはずだが
				// シーン付近の状態なのでOKボタンを押してもらってから遷移させるイメージ
				TutorialDialog( TextDataManager.Change("C_SHORT_TUTORIAL_MESSAGE_NEXT_CREATECLUB") );
				break;

			case Step.CallBack:
				GameStateManager.LoadLevelAndEffect("CreateClub");
				break;

			case Step.End:
				// 保存が終わったらCREATECLUBが終了した状態遷移へ動かす
				_user.SetShortTutorial(ShortTutorialState.SUMMARY);
				SaveUserData(_user, delegate(Message message) {
					if(message.IsSuccess) {
						StartTutorial();
						return true;
					}
					return false;
					}
				);
				break;
		}

		return next;
	}

	/// <summary>
	/// コングラトミニチュートリアル終了へ
	/// </summary>
	private bool TutorialProc_SUMMARY(Step _step, UserData _user)
	{
		// Start shows the closing dialog; its OK completes the tutorial.
		bool next = false;

		switch(_step) {
			case Step.Start:
				TutorialDialog( TextDataManager.Change("C_SHORT_TUTORIAL_MESSAGE_END_TUTORIAL") );
				break;

			case Step.CallBack:
				CompleteTutorial();
				break;

			case Step.End:
				break;
		}

		return next;
	}

	/// <summary>
	/// 短縮チュートリアルを完了させます. 
	/// （このメソッドは修正する可能性が有る為、安易に使用しないで下さい)
	/// </summary>
	private void CompleteTutorial()
	{
		// Completion is set locally and saved; on a Connect error the state returns to SUMMARY and
		// the tutorial restarts so the save is retried.
		UserData userData = GameStateManager.UserData.Value;
		userData.SetShortTutorialCompletion();
		SaveUserDataWithErrorStep(userData, delegate(Message _msg){
			if(_msg.IsSuccess) {
				// スクロールメニューの起動許可
				GameStateManager.SetEnableScrollMenuBar(true);
				// すべてのアセットバンドルのダウンロードが完了済みなら、TOPへ. チュートリアルはTOPへ遷移している前提
				if(CheckUsuallyAssetBundleDownloaded()) {
					// When downloads are still pending ShowUserPolicy is not called here, and the
					// download dialog opened by the check stays up.
					ShowUserPolicy();
				}
				return true;
			}
			return false;
		}, ShortTutorialState.SUMMARY, true);
	}

	/// <summary>
	/// 通常のアセットバンドルはダウンロードされているか
	/// </summary>
	/// <returns>現在のフラグを返却 (まだダウンロードが残っているならfalse)</returns>
	private bool CheckUsuallyAssetBundleDownloaded()
	{
		// Returns false only when the status is DOWNLOADING and at least one download remains; in
		// that case it resumes a suspended loader, opens the progress dialog and sets the status
		// to DOWNLOADED_TO_TOP. In every other case it returns true.
		AssetBundleDownloader downloader = AssetBundleDownloader.Instance();
		if(GameStateManager.UABDownloadStatusFlag == GameStateManager.DownloadStatus.DOWNLOADING && 1 <= downloader.GetRemainingUABDownload()) {
			// ロードが一時停止状態ならダウンロードを再開させる
			if(AssetBundleLoader.Instance.IsSuspend()) {
				AssetBundleLoader.Instance.Resume();
			}
			// 不具合対策 dl中常に表示（200は適当に find bug :: #18716
			DownloadProgress.OpenDownloadingDialog(200f);

			// ファストラインでダウンロードするようにしたので、key名は現状維持とする. DOWNLOADED_TO_TOP
			GameStateManager.UABDownloadStatusFlag = GameStateManager.DownloadStatus.DOWNLOADED_TO_TOP;
			return false;
		}
		return true;
	}

	/// <summary>
	/// With fromButton false the help is shown once: the flag is checked, set locally and saved
	/// after OK. With fromButton true the dialog always shows and nothing is saved.
	/// </summary>
	public static void TutorialProc_FirstTeam(bool fromButton)
	{
		ShortTutorialManager tm = GetInstance();
		if ( tm == null ) return;
		UserData user = GameStateManager.UserData.Value;
		if (fromButton == false) {
			if (user.IsHelp(HelpFlag.Team)) {
				return;
			}
			user.SetHelp (HelpFlag.Team, true);
		}
		DialogManager manager = DialogManager.Instance;
		manager.CallAppliDialog(TextDataManager.Change("C_TUTORIAL_TEAM_MESSAGE_FIRST_HELP"),
                                   SystemDialog.AppearanceType.Tutorial,
                                   SystemDialog.ButtonType.Ok,
                                   new Dialog.Callback( (Dialog _dialog, int _result)=>{
                                   // The flag set before the dialog is saved only after the player
                                   // closes it.
                                   if (fromButton == false) {
                                   tm.SaveUserData(user, delegate(Network.Message message) {
											if (message.IsSuccess) {
                                   				return true;
                                   }
										return false;
                                   	});
                                   }
                                   	return;
                                   }
                                  ));
	}

	/// <summary>
	/// One-time help: returns when the flag is already set, otherwise sets it, shows the dialog and
	/// saves after OK.
	/// </summary>
	public static void TutorialProc_FirstPrepareGame_RepresentationGame()
	{
		ShortTutorialManager tm = GetInstance();
		if ( tm == null ) return;
		UserData user = GameStateManager.UserData.Value;
		if (user.IsHelp(HelpFlag.PrepareGame_RepresentationGame)) {
			return;
		}
		user.SetHelp( (HelpFlag.PrepareGame_RepresentationGame), true);
		
		DialogManager manager = DialogManager.Instance;
		manager.CallAppliDialog(TextDataManager.Change("C_TUTORIAL_PREPAREGAME_REPRESENTATIONGAME_MESSAGE_FIRST_HELP"),
		                                      SystemDialog.AppearanceType.Tutorial,
		                                      SystemDialog.ButtonType.Ok,
		                                      new Dialog.Callback( (Dialog _dialog, int _result)=>{
			// The save result only decides the callback's return value; nothing else follows it.
			tm.SaveUserData(user, delegate(Network.Message message) {
				if (message.IsSuccess) {
					return true;
				}
				return false;
			});
			return;
		}
		                                                         ));
	}

	/// <summary>
	/// ユーザー規約の画面を表示するか、サーバから通信エラー文言を受けた場合は、トップへ遷移をするか
	/// </summary>
	public void ShowUserPolicy()
	{
		// A non-zero use_agreement skips the policy and goes to Top; zero shows the policy window,
		// whose result goes to CallbackUserPolicyResult.
		UserData userData = GameStateManager.UserData.Value;
		if (userData == null) { return; }

		// 規約画面を表示するかしないか。
		if (userData.use_agreement != 0)
		{
			// メニューバーの指定場所まで戻しスクロールせず、かつ、メニューバーの強調表示を無効にし、トップに遷移
			GameStateManager.ResetMenuBarInitScroll();
			GameStateManager.GotoScene(GameScene.Top, true);
			return;
		}

		// ユーザーポリシー文章を取得.
		string warningMessage = TextDataManager.Change("C_USER_POLICY_DIALOG_WARNING_TITLE_BACK");
		// 規約アグリーメント表示
		UserPolicyManager.GetInstance().Show(CallbackUserPolicyResult, warningMessage);
	}

	/// <summary>
	/// 規約アグリーメント結果を受け取る.
	/// </summary>
	/// <param name="_result">ユーザ法令・規約ウィンドウ操作結果.</param>
	private void CallbackUserPolicyResult(Login_UserPolicyWindow.CallbackResult _result)
	{
		// 「次へ」が押されたら
		if(_result == Login_UserPolicyWindow.CallbackResult.NEXT)
		{
			// 規約同意フラグを更新する.
			UserPolicyManager manager = UserPolicyManager.GetInstance();
			// The window is closed before the agreement flag is saved; any other result returns to
			// login.
			manager.Close();
			manager.SaveFlag(CallbackSaveUseAgreement, true);
		}else{
			// ログイン画面へ遷移する.
			GameStateManager.GotoLogin();
		}
	}

	/// <summary>
	/// 規約アグリーメント同意フラグ更新結果を受け取る.
	/// </summary>
	/// <param name="message"></param>
	/// <returns>true:正常. / false:  サーバー文言表示中.</returns>
	private bool CallbackSaveUseAgreement(Network.Message message)
	{
		// 更新失敗時は処理を行わない.
		if(message.IsSuccess == false) { return false; }

		// Second link of the chain flag save, log save, move to Top; each link stops and returns
		// false on failure.
		UserPolicyManager policyManager = UserPolicyManager.GetInstance();

		policyManager.SaveLog(CallbackSaveUseAgreement2, true);
		return true;
	}

	private bool CallbackSaveUseAgreement2(Network.Message message)
	{
		// 更新失敗時は処理を行わない.
		if(message.IsSuccess == false) { return false; }

		// Same move to Top as the early return in ShowUserPolicy.
		GameStateManager.ResetMenuBarInitScroll();
		GameStateManager.GotoScene(GameScene.Top, true);
		return true;
	}

}
