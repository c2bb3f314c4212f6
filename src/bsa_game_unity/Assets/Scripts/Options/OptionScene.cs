/*
 * Runs the options screen. On Start it shows the in-game buttons only during a game session and
 * hides the hometown and domain panels. When SceneDeliveryData holds 1 or 2 it opens the domain or
 * phrase editor straight away. Every button handler checks IsBusy and then sets isPushButton,
 * which works as a single lock until a close callback or a panel close clears it, so only one
 * window or request runs at a time. Phrase and hometown edits send changed UserData through
 * MessageSaveUser and apply the server's reply, while a domain change saves the chosen domain and
 * returns to login.
 */
using UnityEngine;
using Network;

/// <summary>
/// オプション(設定)画面
/// タイトルの「オプション」、メニューバーの「設定」(GameScene.Config)から開く
/// SceneDeliveryData 1:ディビジョン(ドメイン)変更 2:クラブのフレーズ変更 を最初に開く
/// </summary>
public class OptionScene : MonoBehaviour
{
	/// <summary>
	/// These are the values Start looks for in SceneDeliveryData. They act only when the value is a
	/// boxed int and the player is in game.
	/// </summary>
	public const int DELIVERY_DOMAIN = 1;			// ステータスバーのディビジョン変更
	public const int DELIVERY_COMMUNITY = 2;		// トップのコミュニティ(フレーズ)

	public OP_OptionSetView			optionSetView;		// BGM / SE / フレームレート
	public OP_NotificationView		notificationView;	// 通知時間帯
	public OP_HelpView				helpView;			// ヘルプ
	public OP_CreditView			creditView;			// クレジット
	public OP_DeviceChangeView		deviceChangeView;	// 機種変更パスワード
	public OP_FitnessView			fitnessView;		// 歩数計
	public TP_ChangeCommentView		changeCommentView;	// クラブのフレーズ
	public NewsView					newsView;

	public GameObject				hometownView;		// ホームタウン変更
	public Choice					areaChoice;
	public Choice					townChoice;
	public Label					labelHometown;

	public GameObject				domainView;			// ドメイン変更
	public ScrollList				domainList;

	public GameObject				inGameButtons;		// ゲーム中だけのボタン(ホームタウン、フレーズ、ドメイン、機種変更)

	/// <summary>
	/// One lock shared by all handlers. It is set when a window, panel or request starts, and
	/// cleared by CallbackCloseWindow, the save callbacks and the panel close methods. While it is
	/// true, IsBusy makes the other buttons do nothing.
	/// </summary>
	private bool					isPushButton = false;
	private int						areaId = 0;
	private int						hometownId = 0;

	/// <summary>
	/// 招待を受理できるか(アプリケーション状態の invitation_enable_flag)
	/// </summary>
	public static bool IsEnableInvite()
	{
		return GameStateManager.IsEnableInvite;
	}

	void Awake()
	{
		CameraUtility.setupCamera();
	}

	void Start()
	{
		bool inGame = GameStateManager.IsInGame;
		GameStateManager.SetGameBarVisible(inGame, inGame);

		// Each panel gets both DeactivateChildren and SetActiveRecursively with the same flag. The
		// hometown and domain panels start hidden whatever the game state.
		GameStateManager.DeactivateChildren(inGameButtons, inGame);
		inGameButtons.SetActiveRecursively(inGame);
		GameStateManager.DeactivateChildren(hometownView, false);
		hometownView.SetActiveRecursively(false);
		GameStateManager.DeactivateChildren(domainView, false);
		domainView.SetActiveRecursively(false);

		if (inGame) {
			UpdateHometownLabel();

			object delivery = GameStateManager.SceneDeliveryData;
			// The delivery value is cleared as soon as it is read, so it opens a window on this
			// one scene load only.
			GameStateManager.SceneDeliveryData = null;
			if (delivery is int) {
				// Any other int does nothing. Both targets recheck IsBusy and IsInGame. These
				// checks pass here unless the news view or a modal dialog is already open.
				switch ((int)delivery) {
				case DELIVERY_DOMAIN:
					OnButtonClickDomain();
					break;
				case DELIVERY_COMMUNITY:
					OnButtonClickComment();
					break;
				}
			}
		}
	}

	void Update()
	{
	}

	/// <summary>
	/// True while this screen's lock is held, while the news view is open, or while DialogManager
	/// has a modal dialog.
	/// </summary>
	private bool IsBusy()
	{
		if (isPushButton) {
			return true;
		}
		if (newsView != null && newsView.IsOpen()) {
			return true;
		}
		return DialogManager.Instance.IsModal;
	}

	/// <summary>
	/// Shared close callback for the simple option windows. The result is ignored and only the lock
	/// is released.
	/// </summary>
	public void CallbackCloseWindow(int _result)
	{
		isPushButton = false;
	}

	#region ボタン

	// 「サウンド・フレームレート」
	public void OnButtonClickSound()
	{
		if (IsBusy()) {
			return;
		}
		isPushButton = true;
		optionSetView.OpendWindow(CallbackCloseWindow);
	}

	// 「通知設定」
	public void OnButtonClickNotification()
	{
		if (IsBusy()) {
			return;
		}
		isPushButton = true;
		notificationView.OpendWindow(CallbackCloseWindow);
	}

	// 「ヘルプ」
	public void OnButtonClickHelp()
	{
		if (IsBusy()) {
			return;
		}
		isPushButton = true;
		helpView.OpendWindow(CallbackCloseWindow);
	}

	// 「クレジット」
	public void OnButtonClickCredit()
	{
		if (IsBusy()) {
			return;
		}
		isPushButton = true;
		creditView.OpendWindow(CallbackCloseWindow);
	}

	// 「機種変更」(引継ぎパスワードの設定)
	public void OnButtonClickDeviceChange()
	{
		// Device change needs a game session, so outside a game the tap is ignored.
		if (IsBusy() || !GameStateManager.IsInGame) {
			return;
		}
		isPushButton = true;
		deviceChangeView.OpendWindow(CallbackCloseWindow);
	}

	// 「歩数計」
	public void OnButtonClickFitness()
	{
		// Fitness also needs EnabledFitness; otherwise the tap is ignored.
		if (IsBusy() || !GameStateManager.IsInGame || !GameStateManager.EnabledFitness) {
			return;
		}
		isPushButton = true;
		fitnessView.OpendWindow(CallbackCloseWindow);
	}

	// 「戻る」
	public void OnButtonClickBack()
	{
		if (IsBusy()) {
			return;
		}
		// The lock is never cleared because the scene is left. In game the player returns to Top
		// through the menu bar; otherwise the Login level loads.
		isPushButton = true;
		Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);

		if (GameStateManager.IsInGame) {
			GameStateManager.GotoSceneFromMenuBar(GameScene.Top);
		} else {
			GameStateManager.LoadLevelAndEffect("Login");
		}
	}

	#endregion

	#region クラブのフレーズ

	public void OnButtonClickComment()
	{
		if (IsBusy() || !GameStateManager.IsInGame) {
			return;
		}
		isPushButton = true;

		// The three current phrase IDs seed the editor. Nothing is saved until the editor reports
		// result 0.
		UserData user = GameStateManager.UserData.Value;
		GameStateManager.DeactivateChildren(changeCommentView.gameObject, true);
		changeCommentView.gameObject.SetActiveRecursively(true);
		changeCommentView.OpenWindow(CallbackChangeComment, user.club_phrases_id1, user.club_phrases_id2, user.club_phrases_id3);
	}

	private void CallbackChangeComment(int _result, int _id1, int _id2, int _id3)
	{
		// Any nonzero result counts as cancel: the window closes and the lock is released without
		// a request.
		if (_result != 0) {
			changeCommentView.CloseWindow();
			isPushButton = false;
			return;
		}

		// The new IDs are set on the object returned by Clone() and sent. The user data in
		// GameStateManager is updated only from the server reply, and only on success.
		UserData user = GameStateManager.UserData.Value.Clone() as UserData;
		user.club_phrases_id1 = _id1;
		user.club_phrases_id2 = _id2;
		user.club_phrases_id3 = _id3;
		new MessageSaveUser(CallbackSaveComment, user).Send();
	}

	/// <summary>
	/// Closes the editor and releases the lock whether or not the save worked. IsSuccess is passed
	/// back as the return value.
	/// </summary>
	private bool CallbackSaveComment(Message _message)
	{
		MessageSaveUser message = _message as MessageSaveUser;
		if (message.IsSuccess) {
			GameStateManager.UpdateUserAndTutorial2Data(message.UserData);
		}
		changeCommentView.CloseWindow();
		isPushButton = false;
		return message.IsSuccess;
	}

	#endregion

	#region ホームタウン

	public void OnButtonClickHometown()
	{
		if (IsBusy() || !GameStateManager.IsInGame) {
			return;
		}
		isPushButton = true;

		GameStateManager.DeactivateChildren(hometownView, true);
		hometownView.SetActiveRecursively(true);

		hometownId = GameStateManager.UserData.Value.hometown_id;
		HometownData hometown = HometownDataManager.ContainsId(hometownId.ToString()) ? HometownDataManager.Get(hometownId) : null;
		// If the saved hometown_id has no HometownData, the area falls back to 0 and the town list
		// is built for area 0.
		areaId = (hometown != null) ? hometown.area_id : 0;

		areaChoice.SetupList();
		areaChoice.SetSelectedItemWithData(areaId);
		// Order matters here: the area is selected first, then the town list is rebuilt for that
		// area, and only then is the hometown picked from it.
		UpdateTownList();
		townChoice.SetSelectedItemWithData(hometownId);
	}

	// 地域が変わった
	public void OnChoicePanelArea()
	{
		// A new area resets the town to 0. Decide then shows the no-hometown warning until a town
		// in the new area is chosen.
		areaId = (int)areaChoice.list.SelectedItem.Data;
		hometownId = 0;
		UpdateTownList();
	}

	// 郷土が変わった
	public void OnChoicePanelTown()
	{
		hometownId = (int)townChoice.list.SelectedItem.Data;
	}

	private void UpdateTownList()
	{
		OP_TownListGenerator townListGenerator = townChoice.list.GetComponent<OP_TownListGenerator>();
		townListGenerator.SetArea(areaId);
		townChoice.UpdateButton();
	}

	public void OnButtonClickHometownDecide()
	{
		// Only modal dialogs are checked, not IsBusy. The open panel holds the lock, so IsBusy
		// would always be true here.
		if (DialogManager.Instance.IsModal) {
			return;
		}
		// 0 means no town is chosen. A warning dialog is shown and no request is sent.
		if (hometownId == 0) {
			DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_CREATECLUB_MESSAGE_ERROR_NOTHING_HOMETOWN"),
			                                       SystemDialog.AppearanceType.Warning,
			                                       SystemDialog.ButtonType.Ok);
			return;
		}

		UserData user = GameStateManager.UserData.Value.Clone() as UserData;
		user.hometown_id = hometownId;
		new MessageSaveUser(CallbackSaveHometown, user).Send();
	}

	/// <summary>
	/// On success the label is refreshed from the new data. The panel closes and the lock is
	/// released in either case.
	/// </summary>
	private bool CallbackSaveHometown(Message _message)
	{
		MessageSaveUser message = _message as MessageSaveUser;
		if (message.IsSuccess) {
			GameStateManager.UpdateUserAndTutorial2Data(message.UserData);
			UpdateHometownLabel();
		}
		CloseHometownView();
		return message.IsSuccess;
	}

	public void OnButtonClickHometownCancel()
	{
		if (DialogManager.Instance.IsModal) {
			return;
		}
		CloseHometownView();
	}

	private void CloseHometownView()
	{
		GameStateManager.DeactivateChildren(hometownView, false);
		hometownView.SetActiveRecursively(false);
		isPushButton = false;
	}

	private void UpdateHometownLabel()
	{
		int id = GameStateManager.UserData.Value.hometown_id;
		// A hometown_id with no HometownData shows an empty label.
		labelHometown.Text = HometownDataManager.ContainsId(id.ToString()) ? HometownDataManager.Get(id).name : string.Empty;
	}

	#endregion

	#region ドメイン

	public void OnButtonClickDomain()
	{
		if (IsBusy() || !GameStateManager.IsInGame) {
			return;
		}
		isPushButton = true;
		// The lock is held across the request. On failure the callback releases it; on success the
		// domain panel stays open and keeps it until cancel.
		new MessageGetUserList(CallbackGetUserList).Send();
	}

	private bool CallbackGetUserList(Message _message)
	{
		MessageGetUserList message = _message as MessageGetUserList;
		if (!message.IsSuccess) {
			isPushButton = false;
			return false;
		}

		GameStateManager.DeactivateChildren(domainView, true);
		domainView.SetActiveRecursively(true);

		OP_DomainListGenerator generator = domainList.GetComponent<OP_DomainListGenerator>();
		// Tapping a row calls CallbackSelectDomain with the row's index, domain ID and user data.
		generator.SetList(message.DomainIDList.ToArray(), message.UserList.ToArray(), CallbackSelectDomain);
		return true;
	}

	/// <summary>
	/// Holds the picked domain between the row tap and the Yes answer in the confirm dialog.
	/// </summary>
	private int selectDomainId = 0;

	private void CallbackSelectDomain(int _index, int _domain_id, UserData _data)
	{
		// Picking the domain already in use, or picking while a dialog is open, does nothing.
		if (DialogManager.Instance.IsModal || _domain_id == GameStateManager.DomainId) {
			return;
		}
		selectDomainId = _domain_id;
		DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_OPTION_MESSAGE_DOMAIN_CHANGE_CONFIRM"),
		                                       SystemDialog.AppearanceType.Confirm,
		                                       SystemDialog.ButtonType.YesNo,
		                                       CallbackDomainConfirm);
	}

	private void CallbackDomainConfirm(Dialog _dialog, int _result)
	{
		// Any answer other than Yes leaves the panel open with the lock still held.
		if (_result != Dialog.RESULT_YES) {
			return;
		}
		new MessageSaveUserAtiveDomain(selectDomainId, CallbackSaveDomain).Send();
	}

	private bool CallbackSaveDomain(Message _message)
	{
		// On failure the panel stays open and the lock stays set until cancel.
		if (!_message.IsSuccess) {
			return false;
		}
		// 選んだドメインのクラブでログインし直す
		GameStateManager.GotoLogin();
		return true;
	}

	public void OnButtonClickDomainCancel()
	{
		if (DialogManager.Instance.IsModal) {
			return;
		}
		GameStateManager.DeactivateChildren(domainView, false);
		domainView.SetActiveRecursively(false);
		isPushButton = false;
	}

	#endregion
}
