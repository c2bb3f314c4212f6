using UnityEngine;

public class FD_UserDetailedInfoView : MonoBehaviour {

	//	表示の種類（相手との関係）
	public enum VIEW_TYPE
	{
		NORMAL,			//	まだ友達でない
		INVITING,		//	申請中
		PROPOSE,		//	申請されている
		FRIEND,			//	友達
		NPC,			//	NPC・助っ人（情報表示のみ）
	}

	//	閉じた結果
	public enum RESULT
	{
		CLOSE,
		INVITING,			//	申請した
		CANCEL_INVITING,	//	申請を取り消した
		ACCEPT_INVITED,		//	承認した
		CANCEL_INVITED,		//	拒否した
		REMOVE,				//	フレンドを解除した
	}

	//	data
	FriendData	friendData = null;
	VIEW_TYPE	viewType = VIEW_TYPE.NORMAL;

	//	object
	public Label	labelName;
	public Label	labelLevel;
	public GameObject imageEmblem;
	public DomainIcon domainIcon;

	//	button（表示の種類ごとに出す）
	public LabelButton	buttonPropose;			//	申請（NORMAL）
	public LabelButton	buttonCancelInviting;	//	申請取消（INVITING）
	public LabelButton	buttonAccept;			//	承認（PROPOSE）
	public LabelButton	buttonDecline;			//	拒否（PROPOSE）
	public LabelButton	buttonRemove;			//	フレンド解除（FRIEND）
	public LabelButton	buttonPresent;			//	プレゼント（FRIEND）
	public LabelButton	buttonClose;

	//	present
	public GameObject		mPresentPrefab = null;
	public UIPanelManager	mPanelManager = null;
	public Camera			mUiCamera = null;
	GameObject				presentObj = null;
	bool					isPushButton = false;

	//  action
	public delegate void		Callback(FriendData _data, RESULT _result);
	private Callback 			callback = null;

	//	表示するユーザーの設定
	public void SetUserData(FriendData _data)
	{
		friendData = _data;
		// friendData is stored even when null. A null friend or user returns early and leaves the
		// labels and icons as the previous user left them.
		if(friendData == null) return;

		UserData	user = friendData.UserData;
		if(user == null) return;

		if(labelName != null) labelName.Text = user.club_name;
		if(labelLevel != null) labelLevel.Text = "Lv." + user.level.ToString();
		// An emblem_id of 0 or less leaves the previous emblem texture in place.
		if(imageEmblem != null && user.emblem_id > 0)
		{
			EmblemData emblem = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(user.emblem_id);
			if(emblem != null) imageEmblem.renderer.material.mainTexture = emblem.LoadIcon();
		}
		if(domainIcon != null) domainIcon.SetIcon(user.domain_id);
	}

	//	ウインドウを開く（閉じると _callback が呼ばれる）
	public void OpendWindow(VIEW_TYPE _type, Callback _callback)
	{
		viewType = _type;
		callback = _callback;
		// Cleared on every open so a reopened window takes one request again. It stays true from
		// the first request until the next open.
		isPushButton = false;
		// Other children are switched off first, then the whole window is switched on. The buttons
		// are set up after that because SetActiveRecursively(true) would show every button again.
		GameStateManager.DeactivateChildren(gameObject, true);
		gameObject.SetActiveRecursively(true);
		SetupButton(buttonPropose, viewType == VIEW_TYPE.NORMAL, "C_FRIEND_LABEL_BUTTON_PROPOSE", "OnClickProposeButton");
		SetupButton(buttonCancelInviting, viewType == VIEW_TYPE.INVITING, "C_FRIEND_LABEL_BUTTON_INVITING_CANCEL", "OnClickCancelInvitingButton");
		SetupButton(buttonAccept, viewType == VIEW_TYPE.PROPOSE, "C_FRIEND_LABEL_BUTTON_INVITED_ACCEPT", "OnClickAcceptButton");
		SetupButton(buttonDecline, viewType == VIEW_TYPE.PROPOSE, "C_FRIEND_LABEL_BUTTON_INVITED_CANCEL", "OnClickDeclineButton");
		SetupButton(buttonRemove, viewType == VIEW_TYPE.FRIEND, "C_FRIEND_LABEL_BUTTON_FRIEND_CANCEL", "OnClickRemoveButton");
		SetupButton(buttonPresent, viewType == VIEW_TYPE.FRIEND, "C_FRIEND_LABEL_BUTTON_PRESENT", "OnClickPresentButton");
		SetupButton(buttonClose, true, "C_FRIEND_LABEL_BUTTON_CLOSE", "OnClickCloseButton");
	}

	//	ボタンの表示（出さないボタンは隠す）
	void SetupButton(LabelButton _button, bool _show, string _textId, string _method)
	{
		if(_button == null) return;
		_button.gameObject.SetActiveRecursively(_show);
		_button.Text = TextDataManager.Change(_textId);
		// The button calls the method by its name on this script, so renaming an OnClick method
		// breaks its button without a compile error.
		_button.scriptWithMethodToInvoke = this;
		_button.methodToInvoke = _method;
	}

	//	閉じるボタン
	public void OnClickCloseButton()
	{
		CloseWindow(RESULT.CLOSE);
	}

	void CloseWindow(RESULT _result)
	{
		GameStateManager.DeactivateChildren(gameObject, false);
		gameObject.SetActiveRecursively(false);

		// The callback is cleared before it runs, so a second close calls nothing. A callback that
		// reopens the window keeps the new callback it sets.
		Callback	cb = callback;
		callback = null;
		if(cb != null) cb(friendData, _result);
	}

	//	FD_FriendDataManager への依頼（結果が出たら閉じる）
	void RequestFriendAction(RESULT _result)
	{
		FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
		// Ignores any tap after the first until the window is reopened, so one request at most is
		// sent per opening.
		if(isPushButton || manager == null || friendData == null) return;
		isPushButton = true;
		int userId = friendData.UserData.id;
		// Any result other than SUCCESS closes the window with CLOSE instead of the requested
		// action.
		FD_FriendDataManager.Callback cb = (_r) => CloseWindow(_r == FD_FriendDataManager.RESULT.SUCCESS ? _result : RESULT.CLOSE);
		switch(_result)
		{
			case RESULT.INVITING:			manager.ProposeFriendships(userId, cb);			break;
			case RESULT.CANCEL_INVITING:	manager.ProposeCancelFriendships(userId, cb);	break;
			case RESULT.ACCEPT_INVITED:		manager.AcceptFriendshipProposals(userId, cb);	break;
			case RESULT.CANCEL_INVITED:		manager.DeclineFriendshipProposals(userId, cb);	break;
			case RESULT.REMOVE:				manager.CancelFriendships(userId, cb);			break;
		}
	}

	public void OnClickProposeButton()			{ RequestFriendAction(RESULT.INVITING); }
	public void OnClickCancelInvitingButton()	{ RequestFriendAction(RESULT.CANCEL_INVITING); }
	public void OnClickAcceptButton()			{ RequestFriendAction(RESULT.ACCEPT_INVITED); }
	public void OnClickDeclineButton()			{ RequestFriendAction(RESULT.CANCEL_INVITED); }
	public void OnClickRemoveButton()			{ RequestFriendAction(RESULT.REMOVE); }

	//	プレゼントボタン: このフレンドへのプレゼント画面を開く
	public void OnClickPresentButton()
	{
		// Only one present screen at a time; its finish callback clears presentObj so the button
		// works again.
		if(isPushButton || presentObj != null || mPresentPrefab == null || friendData == null) return;
		presentObj = (GameObject)Instantiate(mPresentPrefab);
		presentObj.transform.parent = mPanelManager.transform;
		PresentScene presentScene = presentObj.GetComponent<PresentScene>();
		presentScene.presentStart(
			friendData.UserData.id,
			friendData.UserData.club_name,
			mPanelManager,
			mUiCamera,
			() => {
				Destroy(presentObj);
				presentObj = null;
			});
	}
}
