/*
 * Drives the friend screen's three tabs (friend list, user search and activity history), each a
 * panel that ShowPanel switches on according to currentPanelType. Data comes from the
 * FD_FriendDataManager singleton through asynchronous calls, and their callbacks rebuild the
 * ScrollList contents through generator components. Row buttons in all three lists go to
 * CallBackClickShortCutButton, which starts a friend action. isPushButton blocks further input
 * until the matching callback clears it. The greeting and user-search windows are instantiated
 * from prefabs and destroyed by their close callbacks.
 */
using UnityEngine;

/// <summary>
/// フレンドシーン
/// FD_FriendDataManager とフレンドのビューを持つ（フレンド・検索・履歴の各パネル）
/// </summary>
public class FriendScene : MonoBehaviour
{
	public enum PANEL_TYPE {
		PANEL_FRIEND,
		PANEL_SEARCH,
		PANEL_HISTORY,
	}
	/// <summary>
	/// Chooses which panel ShowPanel activates, starting on the friend tab. It also tells
	/// CallbackFriendAction whether to prune the search results.
	/// </summary>
	PANEL_TYPE				currentPanelType = PANEL_TYPE.PANEL_FRIEND;	// 現在のパネルタイプ
	public GameObject		m_pFriendListPanel;				// フレンドのパネル
	public GameObject		m_pFriendSearchPanel;			// 検索のパネル
	public GameObject		m_pHistoryPanel;				// 履歴のパネル

	public FM_UserSearchView	searchViewPrefab = null;	// ユーザー検索ビュープレハブ
	FM_UserSearchView		searchView = null;
	public ScrollList		searchList = null;				// ユーザー検索のリスト
	/// <summary>
	/// SetupSearchList clamps this normalized position to 0..1 and restores it.
	/// CallBackCloseSearchWindow resets it to 0 so that new results start at the top.
	/// </summary>
	public float			searchScrollPos = 0.0f;			// もどったときに今まで見ていた場所
	public ScrollList		historyList = null;				// 履歴のリスト

	public ScrollList		friendList = null;				// フレンドのリスト
	public GameObject		objectNoFriendMessage = null;	// フレンドがいないときのメッセージ
	public FD_GreetingView	greetingViewPrefab = null;		// あいさつウィンドウPrefab
	FD_GreetingView			greetingViewObject = null;

	public Label			labelFriendCount = null;		// フレンドの数
	public Label			labelInvitingCount = null;		// 誘っている人数
	public Label			labelInvitedCount = null;		// 誘われている人数
	public Label			labelEnableCount = null;		// あと何件追加できるか
	public Label			labelFriendPoint = null;		// グリーティングポイント

	/// <summary>
	/// Grows by the frame time on every Update and is never reset in this class.
	/// </summary>
	public float			flashTimer = 0;					// 点滅用タイマー
	/// <summary>
	/// Set when a request or window starts and cleared by its callback. Every Click handler and the
	/// row-button handler return early while it is true.
	/// </summary>
	bool					isPushButton;					// 二重押し防止

	void Awake()
	{
		//全画面表示終了
		GameStateManager.SetUseFullScreen(false);
	}

	void Start()
	{
		GetFriendList();
		// currentPanelType still holds PANEL_FRIEND here, so only the friend panel is active on
		// entry.
		ShowPanel();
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
			// The result arrives in CallbackFriendList. Nothing is requested when the manager
			// singleton is missing.
			manager.GetFriendships(CallbackFriendList);
		}
	}

	void CallbackFriendList(FD_FriendDataManager.RESULT _result)
	{
		// Cleared on any result, even a failure. This is how friend actions unlock input:
		// CallbackFriendAction ends with a refetch, and this reply releases the lock.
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

		// One flag drives both the no-friend message and its children. An empty array shows the
		// message, and a single friend hides it.
		bool isEmptyFriend = (manager.GetFriendDataArray().Length == 0);
		if (objectNoFriendMessage != null)
		{
			GameStateManager.DeactivateChildren(objectNoFriendMessage, isEmptyFriend);
			objectNoFriendMessage.SetActiveRecursively(isEmptyFriend);
		}
		FD_FriendListGenerator generator = friendList.GetComponent<FD_FriendListGenerator>();
		if (generator != null)
		{
			// Rows call back into CallBackClickShortCutButton, the same handler the search and
			// history lists use.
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
			// Free slots also count pending invitations in both directions. For example, a maximum
			// of 50 with 20 friends, 3 inviting and 2 invited shows 25.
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
		// Asks every FD_FriendPanel row to rebuild its greeting button after a greeting completes.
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
		// Ignored while another action is pending, so a double tap sends only one request.
		if (isPushButton) return;
		FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
		if (manager == null) return;

		int userId;
		// Rows with FriendData use that user's id. Rows with only ActivityData use the activity's
		// from_user_id.
		if (_data != null) userId = _data.UserData.id;
		else if (_adata != null) userId = _adata.from_user_id;
		else return;	// IDを持たないデータ
		// A shortcut type not listed below falls through without locking input.
		switch (_stype)
		{
			case FD_FriendView.SHORTCUT_TYPE.GREETING:
				// No lock is set here, because OpenGreetingWindow sets isPushButton only when a
				// window actually opens.
				OpenGreetingWindow(userId);
				break;
			case FD_FriendView.SHORTCUT_TYPE.GREETING_SKIP:
				// ワンタップのあいさつ（コメント1）
				isPushButton = true;
				// The reply goes to CallbackGreetingSkip, which clears the lock and warns if the
				// greeting was already sent.
				manager.Greeting(userId, 1, CallbackGreetingSkip);
				break;
			case FD_FriendView.SHORTCUT_TYPE.FRIEND_CANCEL:
				isPushButton = true;
				// Every membership change shares CallbackFriendAction, which refreshes the lists
				// whatever the result.
				manager.CancelFriendships(userId, CallbackFriendAction);
				break;
			case FD_FriendView.SHORTCUT_TYPE.INVITING_CANCEL:
				isPushButton = true;
				manager.ProposeCancelFriendships(userId, CallbackFriendAction);
				break;
			case FD_FriendView.SHORTCUT_TYPE.INVITED_ACCEPT:
				isPushButton = true;
				manager.AcceptFriendshipProposals(userId, CallbackFriendAction);
				break;
			case FD_FriendView.SHORTCUT_TYPE.INVITING:
				isPushButton = true;
				manager.ProposeFriendships(userId, CallbackFriendAction);
				break;
			case FD_FriendView.SHORTCUT_TYPE.INVITED_CANCEL:
				isPushButton = true;
				manager.DeclineFriendshipProposals(userId, CallbackFriendAction);
				break;
		}
	}

	/// <summary>
	/// 申請・承認・拒否・解除の結果: リストを取り直す
	/// </summary>
	void CallbackFriendAction(FD_FriendDataManager.RESULT _result)
	{
		// Each search entry's user id is checked with UserData.IsFriend, and the search list is
		// rebuilt before the friend list is refetched.
		if (currentPanelType == PANEL_TYPE.PANEL_SEARCH)
		{
			// 検索結果からの申請: 申請した人を検索リストから外す
			FD_FriendDataManager.GetInstance().searchDataList.RemoveAll(d => GameStateManager.UserData.Value.IsFriend(d.UserData.id));
			SetupSearchList();
		}
		// The lock set by the action is not cleared here. It is released when CallbackFriendList
		// receives this refetch.
		GetFriendList();
	}

	/// <summary>
	/// あいさつウィンドウを開く
	/// </summary>
	void OpenGreetingWindow(int _user_id)
	{
		// A second open attempt or a missing prefab returns without locking input.
		if (greetingViewObject != null || greetingViewPrefab == null) return;
		isPushButton = true;
		greetingViewObject = Instantiate(greetingViewPrefab) as FD_GreetingView;
		// GreetingCallback receives the window's result, destroys the window and unlocks input.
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
		// Both refreshes run whatever the result value, which is never inspected.
		SetupGreeingButton();
		SetupMyFriendCount();
	}

	/// <summary>
	/// ワンタップのあいさつの結果
	/// </summary>
	void CallbackGreetingSkip(FD_FriendDataManager.RESULT _result, int _old_point, int _new_point)
	{
		isPushButton = false;
		// An already-sent greeting only shows a warning. Other non-success results fall through to
		// the refreshes below.
		if (_result == FD_FriendDataManager.RESULT.ALREADY_SEND)
		{
			DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_FRIEND_WARNNING_ALREADY_GREETING"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null);
		}
		else if (_result == FD_FriendDataManager.RESULT.SUCCESS)
		{
			// リストを取り直す（ミッションクリアはその結果で表示される）
			GetFriendList();
		}
		SetupGreeingButton();
		SetupMyFriendCount();
	}

	//==============================================================
	// パネル（フレンド・検索・履歴）
	//==============================================================
	void ShowPanel()
	{
		// Each panel is toggled on its own, so only the one matching currentPanelType stays
		// active. Unassigned panels are skipped.
		if (m_pFriendListPanel != null) m_pFriendListPanel.SetActive(currentPanelType == PANEL_TYPE.PANEL_FRIEND);
		if (m_pFriendSearchPanel != null) m_pFriendSearchPanel.SetActive(currentPanelType == PANEL_TYPE.PANEL_SEARCH);
		if (m_pHistoryPanel != null) m_pHistoryPanel.SetActive(currentPanelType == PANEL_TYPE.PANEL_HISTORY);
	}

	bool ChangePanel(PANEL_TYPE _type)
	{
		// Re-selecting the current tab returns false, so the caller skips the tab sound and the
		// reload.
		if (currentPanelType == _type) return false;
		currentPanelType = _type;
		ShowPanel();
		return true;
	}

	void ClickFriendTab()
	{
		if (isPushButton) return;
		if (ChangePanel(PANEL_TYPE.PANEL_FRIEND))
		{
			Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
			// Each tab reloads its own data on entry. Friends and history come from the server;
			// search is rebuilt from the manager's current results.
			GetFriendList();
		}
	}

	void ClickSearchTab()
	{
		if (isPushButton) return;
		if (ChangePanel(PANEL_TYPE.PANEL_SEARCH))
		{
			Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
			SetupSearchList();
		}
	}

	void ClickHistoryTab()
	{
		if (isPushButton) return;
		if (ChangePanel(PANEL_TYPE.PANEL_HISTORY))
		{
			Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
			GetHistoryList();
		}
	}

	/// <summary>
	/// フレンド対戦のボタン: フレンド対戦のシーンへ
	/// </summary>
	void ClickMatchButton()
	{
		if (isPushButton) return;
		// Left set because the scene changes, so it blocks further taps during the transition.
		isPushButton = true;
		GameStateManager.GotoScene(GameScene.FriendMatchList);
	}

	/// <summary>
	/// トレードのボタン: トレードのシーンへ
	/// </summary>
	void ClickTradeButton()
	{
		if (isPushButton) return;
		isPushButton = true;
		GameStateManager.GotoScene(GameScene.Trade);
	}

	//==============================================================
	// 検索
	//==============================================================
	/// <summary>
	/// 検索リストの構築
	/// </summary>
	public void SetupSearchList()
	{
		FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
		if (manager == null || searchList == null) return;
		FD_SearchListGenerator generator = searchList.GetComponent<FD_SearchListGenerator>();
		if (generator != null)
		{
			generator.SetSearchList(manager.GetSearchDataArray(), CallBackClickShortCutButton);
		}
		// Clamped before use: 1.3 becomes 1 and -0.2 becomes 0.
		searchScrollPos = Mathf.Clamp01(searchScrollPos);
		searchList.ScrollListTo(searchScrollPos);
	}

	/// <summary>
	/// 検索リストの消去
	/// </summary>
	public void ResetList(PANEL_TYPE _type)
	{
		// Only the search panel has a reset; any other type does nothing.
		if (_type == PANEL_TYPE.PANEL_SEARCH && searchList != null)
		{
			FD_SearchListGenerator generator = searchList.GetComponent<FD_SearchListGenerator>();
			if (generator != null) generator.SetSearchList(null, null);
		}
	}

	/// <summary>
	/// ユーザー検索ビューの表示
	/// </summary>
	void OpenSearchWindow(FM_UserSearchView.SEARCH_TYPE _type)
	{
		ResetList(PANEL_TYPE.PANEL_SEARCH);
		// The instance is kept in searchView, which ClickSearchButton checks so that a second
		// window is never opened.
		searchView = Instantiate(searchViewPrefab) as FM_UserSearchView;
		searchView.OpendWindow(_type, CallBackCloseSearchWindow);
	}

	/// <summary>
	/// ユーザー検索ビューを閉じたとき
	/// </summary>
	void CallBackCloseSearchWindow(int _result)
	{
		// The scroll is reset before the rebuild so new results open at the top. The window is
		// then destroyed and input is unlocked.
		searchScrollPos = 0.0f;
		SetupSearchList();
		if (searchView != null)
		{
			Destroy(searchView.gameObject);
		}
		searchView = null;
		isPushButton = false;
	}

	void ClickSearchButton(FM_UserSearchView.SEARCH_TYPE _type)
	{
		// 検索タブのときのみ
		if (currentPanelType != PANEL_TYPE.PANEL_SEARCH || isPushButton || searchView != null) return;
		isPushButton = true;
		OpenSearchWindow(_type);
	}
	/// <summary>
	/// One entry point per search criterion, each passing its SEARCH_TYPE into ClickSearchButton.
	/// </summary>
	void ClickSearchButtonName()		{ ClickSearchButton(FM_UserSearchView.SEARCH_TYPE.NAME); }
	void ClickSearchButtonTown()		{ ClickSearchButton(FM_UserSearchView.SEARCH_TYPE.TOWN); }
	void ClickSearchButtonLevel()		{ ClickSearchButton(FM_UserSearchView.SEARCH_TYPE.LEVEL); }
	void ClickSearchButtonInvaitation()	{ ClickSearchButton(FM_UserSearchView.SEARCH_TYPE.INVAIT); }

	//==============================================================
	// 履歴
	//==============================================================
	/// <summary>
	/// 履歴（アクティビティ）の取得
	/// </summary>
	public void GetHistoryList()
	{
		FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
		if (manager != null)
		{
			// The result goes to CallbackHistoryList, which rebuilds the history list only on
			// success.
			manager.GetActivities(CallbackHistoryList);
		}
	}

	void CallbackHistoryList(FD_FriendDataManager.RESULT _result)
	{
		FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
		// A failure, a missing manager or an unassigned list leaves the previous history rows in
		// place.
		if (_result != FD_FriendDataManager.RESULT.SUCCESS || manager == null || historyList == null) return;
		FD_ActivityListGenerator generator = historyList.GetComponent<FD_ActivityListGenerator>();
		if (generator != null)
		{
			generator.SetHistoryList(manager.GetHistoryDataArray(), CallBackClickShortCutButton);
		}
	}
}
