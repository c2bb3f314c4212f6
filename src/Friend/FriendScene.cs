using UnityEngine;

/// <summary>
/// フレンドシーン
/// FD_FriendDataManager とフレンドのビューを持つ
/// </summary>
public class FriendScene : MonoBehaviour
{
	public ScrollList		friendList = null;				// フレンドのリスト
	public GameObject		objectNoFriendMessage = null;	// フレンドがいないときのメッセージ
	public FD_GreetingView	greetingViewPrefab = null;		// あいさつウィンドウPrefab
	FD_GreetingView			greetingViewObject = null;

	public Label			labelFriendCount = null;		// フレンドの数
	public Label			labelInvitingCount = null;		// 誘っている人数
	public Label			labelInvitedCount = null;		// 誘われている人数
	public Label			labelEnableCount = null;		// あと何件追加できるか
	public Label			labelFriendPoint = null;		// グリーティングポイント

	public float			flashTimer = 0;					// 点滅用タイマー
	bool					isPushButton;					// 二重押し防止

	void Start()
	{
		GetFriendList();
	}

	void Update()
	{
		flashTimer += Time.deltaTime;		// 点滅用
	}

	/// <summary>
	/// フレンドのリストの取得
	/// </summary>
	public void GetFriendList()
	{
		FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
		if (manager != null)
		{
			manager.GetFriendships(CallbackFriendList);
		}
	}

	void CallbackFriendList(FD_FriendDataManager.RESULT _result)
	{
		isPushButton = false;
		if (_result == FD_FriendDataManager.RESULT.SUCCESS)
		{
			SetupFriendList();
			SetupMyFriendCount();
		}
	}

	/// <summary>
	/// フレンドリストの構築
	/// </summary>
	void SetupFriendList()
	{
		FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
		if (manager == null || friendList == null) return;

		bool isEmptyFriend = (manager.GetFriendDataArray().Length == 0);
		if (objectNoFriendMessage != null)
		{
			GameStateManager.DeactivateChildren(objectNoFriendMessage, isEmptyFriend);
			objectNoFriendMessage.SetActiveRecursively(isEmptyFriend);
		}
		FD_FriendListGenerator generator = friendList.GetComponent<FD_FriendListGenerator>();
		if (generator != null)
		{
			generator.SetFriendList(manager.GetFriendDataArray(), CallBackClickShortCutButton);
		}
	}

	/// <summary>
	/// 自分のフレンド総数のセット
	/// </summary>
	public void SetupMyFriendCount()
	{
		UserData _user_data = GameStateManager.UserData.Value;
		if (_user_data != null)
		{
			labelFriendCount.Text = _user_data.friend_count.ToString();
			labelInvitingCount.Text = _user_data.friend_inviting_count.ToString();
			labelInvitedCount.Text = _user_data.friend_invited_count.ToString();
			ClubLevelData _club_level = ClubLevelDataManager.Get(_user_data.level);
			int fi_cnt = _club_level.max_friend_cnt - (_user_data.friend_count + _user_data.friend_inviting_count + _user_data.friend_invited_count);
			labelEnableCount.Text = fi_cnt.ToString();
			labelFriendPoint.Text = _user_data.greeting_point.ToString() + "pt";
		}
	}

	/// <summary>
	/// 挨拶ボタンの反映
	/// </summary>
	public void SetupGreeingButton()
	{
		if (friendList == null) return;
		for (int i = 0; i < friendList.Count; i++)
		{
			UIListItem item = (UIListItem)friendList.GetItem(i);
			if (item != null)
			{
				FD_FriendPanel panel = item.gameObject.GetComponent<FD_FriendPanel>();
				if (panel != null)
				{
					panel.SetupGreetingButton();
				}
			}
		}
	}

	/// <summary>
	/// リストのボタンが押された
	/// </summary>
	void CallBackClickShortCutButton(int _index, FriendData _data, ActivityData _adata, FD_FriendView.SHORTCUT_TYPE _stype)
	{
		if (isPushButton || _data == null) return;
		FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
		if (manager == null) return;

		int userId = (int)_data.UserData.id;
		switch (_stype)
		{
			case FD_FriendView.SHORTCUT_TYPE.GREETING:
				OpenGreetingWindow(userId);
				break;
			case FD_FriendView.SHORTCUT_TYPE.FRIEND_CANCEL:
				isPushButton = true;
				manager.CancelFriendships(userId, CallbackFriendList);
				break;
			case FD_FriendView.SHORTCUT_TYPE.INVITING_CANCEL:
				isPushButton = true;
				manager.ProposeCancelFriendships(userId, CallbackFriendList);
				break;
			case FD_FriendView.SHORTCUT_TYPE.INVITED_ACCEPT:
				isPushButton = true;
				manager.AcceptFriendshipProposals(userId, CallbackFriendList);
				break;
			case FD_FriendView.SHORTCUT_TYPE.INVITED_CANCEL:
				isPushButton = true;
				manager.DeclineFriendshipProposals(userId, CallbackFriendList);
				break;
		}
	}

	/// <summary>
	/// あいさつウィンドウを開く
	/// </summary>
	void OpenGreetingWindow(int _user_id)
	{
		if (greetingViewObject != null || greetingViewPrefab == null) return;
		isPushButton = true;
		greetingViewObject = Instantiate(greetingViewPrefab) as FD_GreetingView;
		greetingViewObject.OpendWindow(_user_id, GreetingCallback);
	}

	void GreetingCallback(int _result)
	{
		if (greetingViewObject != null)
		{
			Destroy(greetingViewObject.gameObject);
			greetingViewObject = null;
		}
		isPushButton = false;
		SetupGreeingButton();
		SetupMyFriendCount();
	}
}
