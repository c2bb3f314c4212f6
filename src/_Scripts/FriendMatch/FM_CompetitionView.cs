/*
 * Shows a friend-match confirmation window that compares the player's club with one friend's club
 * and shows the match-point cost of playing. SetUserData must supply the friend before OpendWindow
 * runs, because OpendWindow reads the opponent's club name, emblem, level and nickname from it.
 * OpendWindow also caches the cost from the match data and starts the SetUp coroutine, which fills
 * the labels and icons. While resultScreenIsOpen is false, Update recomputes the current, maximum
 * and after-match point displays every frame from the global user data. Closing passes the friend
 * and result to the open-time callback, and GoToLockerRoom passes them to the separately
 * registered go-to-game callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FM_CompetitionView : MonoBehaviour 
{
	public delegate void Callback(FriendData _data, RESULT _result);
	public delegate void CallbackGotoGame(FriendData _data, RESULT _result);

	public enum RESULT
	{
		NONE = 0,
		INVITING,
		CANCEL_INVITING,
		ACCEPT_INVITED,
		CANCEL_INVITED,
		REMOVE,
		GREETING,
	}

	/// <summary>
	/// Friend shown in the window; SetUserData must set it before OpendWindow, which dereferences
	/// its UserData.
	/// </summary>
	private FriendData    friendData   = null;
	/// <summary>
	/// Reset to NONE each time the window opens; both callbacks receive whatever value it holds
	/// when they fire.
	/// </summary>
	private RESULT        result       = RESULT.NONE;
	private Callback      callback = null;
	private Callback      callbackGotoGame = null;

	public GameObject playerEmblem			= null;
	public Label	playerTeamName			= null;
	public Label	playerNickNameLabel		= null;
	public DomainIcon	playerDomainIcon	= null;
	public Label	playerClubLevel			= null;
	public GameObject emblemImageView		= null;
	public Label	opponentNameLabel		= null;
	public Label	opponentNickNameLabel	= null;
	public DomainIcon enemyDomainIcon		= null;
	public Label	opponentClubLevel		= null;
	public Label	leagueNameLabel			= null;
	public Label	neededGameCost			= null;
	public Label	currentGameCost			= null;
	public Label	maxGameCost				= null;
	public Label	afterGameCost			= null;
	public Label	labelAfterGameCost		= null;
	public Label	labelCanNotMatch		= null;
	public LabelButton	startButton			= null;
	public GameObject theGame				= null;
	public GameObject resultScreen          = null;
	public enum VIEW_TYPE
	{
		NORMAL = 0,
		FRIEND,
		SEARCH,
		PROPOSE,
		INVITING,
		GREETING,
		PRESENT,
		NPC,
	}
	public VIEW_TYPE viewType               = VIEW_TYPE.FRIEND;
	/// <summary>
	/// Gates UpdateTheCost: the per-frame point display runs only while this is false, and
	/// OpendWindow clears it.
	/// </summary>
	public bool resultScreenIsOpen = true;
	private string userClubName =null;
	private string userNickName = null;
	private int    playerLevel  = 0;
	private int    opposingTeamEmbremID = 0;
	private string opponentName = null;
	private string opponentNickName = null;
	private int opponentLevel   = 0;
	public OpponentData   opponent     = null;
	public UserData       opposingUser = null; 
	public TeamData       opposingTeamData = null; 

	/// <summary>
	/// Latch that lets the close button act once per opening; OpendWindow clears it and
	/// OnClickCloseButton sets it.
	/// </summary>
	bool isPushButton = false;

	void Awake()
	{
		
	}
	void Start()
	{
		// Points the start button's invocation target at this component, so the button's
		// configured method runs here.
		startButton.scriptWithMethodToInvoke = this;
	}
	void Update () 
	{
		// Runs every frame so the point labels follow changes to the global user data while the
		// window is open.
		UpdateTheCost();
	}
		
	/// <summary>
	/// Copies the player's club name, nickname and level from the global user data, then waits for
	/// UpdateTheLeagueInformation to write them and the opponent fields into the labels.
	/// </summary>
	IEnumerator SetUp()
	{
		UserData userData = GameStateManager.UserData.Value;

		userClubName = userData.club_name;
		userNickName = userData.nickname;
		playerLevel   = userData.level;

		yield return StartCoroutine(UpdateTheLeagueInformation());
	}

	// ウィンドウオープン
	private int gameCost;
	private FriendMatchData friendMatchData;
	public void OpendWindow(VIEW_TYPE _type, FriendMatchData _friendMatchData, Callback _callback)
	{
		// Calls DeactivateChildren with true and then SetActiveRecursively(true); CloseWindow
		// mirrors these two calls with false.
		GameStateManager.DeactivateChildren(gameObject, true);
		gameObject.SetActiveRecursively(true);
		friendMatchData = _friendMatchData;
		// Cached so that the deduction label and the per-frame after-match calculation both use
		// this match's cost.
		gameCost = friendMatchData.match_point_cost;
		// タイプ別に表示を変更
		viewType = _type;
		SetupButtons(viewType);

		// コールバック登録
		result = RESULT.NONE;
		callback = _callback;

		isPushButton = false;

		// Depends on SetUserData having stored a friend; with none set, this dereference throws.
		opposingUser = friendData.UserData;

		opponentName = opposingUser.club_name;
		opposingTeamEmbremID = opposingUser.emblem_id;
		opponentLevel = opposingUser.level;
		opponentNickName = opposingUser.nickname;

		// Clearing this lets UpdateTheCost start working from the next frame.
		resultScreenIsOpen = false;
		// GetOpposingUser yields once, so the labels keep their earlier contents for at least one
		// frame before they are filled.
		StartCoroutine(SetUp());
	}

	/// <summary>
	/// Registers the handler that GoToLockerRoom calls; OpendWindow does not touch it, so it
	/// survives reopening the window.
	/// </summary>
	public void SetGotoGameCallBack(Callback _callback)
	{
		callbackGotoGame = _callback;
	}

	// ウィンドウクローズ
	public void CloseWindow()
	{
		GameStateManager.DeactivateChildren(gameObject, false);
		gameObject.SetActiveRecursively(false);

		// オープン時のコールバック実行
		if (callback != null)
		{
			// Fires after the window is hidden, passing the friend and whatever result holds.
			callback(friendData, result);
		}
	}

	// 表示ボタンを、表示タイプ別に設定する
	public void SetupButtons(VIEW_TYPE _type)
	{
	}   

	// パラメータの設定
	public void SetUserData(FriendData _data)
	{ 
		friendData = _data;
	}

	private IEnumerator GetOpposingUser()
	{
		yield return true;
	}

	/// <summary>
	/// The click sound plays on every press, but only the first press after opening closes the
	/// window and fires the callback.
	/// </summary>
	private void OnClickCloseButton()
	{
		// SE
		Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);
		// 押した判定
		if (isPushButton)
		{
			return;
		}
		isPushButton = true;
		// クローズ
		CloseWindow();
	}

	/// <summary>
	/// Waits for GetOpposingUser, then fills every label plus both emblem and domain icons from the
	/// cached player and opponent fields. The player's emblem and domain are read straight from the
	/// global user data rather than from the cached copies.
	/// </summary>
	public IEnumerator UpdateTheLeagueInformation()
	{
		yield return StartCoroutine(GetOpposingUser());
		leagueNameLabel.text = TextDataManager.Change("C_FRIEND_MATCH_TITLE");
		
		playerTeamName.text = userClubName;
		playerClubLevel.text = "Lv." + playerLevel.ToString();
		// A null or empty nickname falls back to the localized default nickname text; the opponent
		// line below does the same.
		playerNickNameLabel.Text = string.IsNullOrEmpty(userNickName) ? LegendTextDataManager.Change("DEFAULT_NICKNAME") : userNickName;

		opponentNameLabel.text = opponentName;
		opponentClubLevel.text = "Lv. " + opponentLevel.ToString();
		opponentNickNameLabel.Text = string.IsNullOrEmpty(opponentNickName) ? LegendTextDataManager.Change("DEFAULT_NICKNAME") : opponentNickName;

		// Shown as a deduction: a cost of 10 displays as "- 10".
		neededGameCost.text = "- " +gameCost.ToString();
		UserData userData = GameStateManager.UserData.Value;
		EmblemData emblemData = EmblemDataManager.Get(userData.emblem_id);
		playerEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
		playerDomainIcon.SetIcon(userData.domain_id);
		emblemData = EmblemDataManager.Get(opposingTeamEmbremID);
		emblemImageView.renderer.material.mainTexture = emblemData.LoadIcon();
		enemyDomainIcon.SetIcon(opposingUser.domain_id);
		yield return true;
	}

	//総ゲーム回数とか所持ゲーム回数の計算
	void UpdateTheCost()
	{
		// Skips all work while the result screen is open, or before OpendWindow has cleared the
		// flag.
		if(resultScreenIsOpen == false)
		{
			UserData userData = GameStateManager.UserData.Value;
			if (userData == null)
			{
				return;
			}
			//最大
			if(maxGameCost.enabled)
			{
				// Pads the value to four digits with leading zeros: 7 becomes "0007", 42 becomes
				// "0042" and 1234 stays "1234". The current and after-match values use the same
				// scheme.
				if(userData.max_match_point < 10)
				{
					maxGameCost.text = "000" + userData.max_match_point.ToString();
				}
				else if(userData.max_match_point < 100)
				{
					maxGameCost.text = "00"  + userData.max_match_point.ToString();
				}
				else if(userData.max_match_point < 1000)
				{
					maxGameCost.text = "0"  + userData.max_match_point.ToString();
				}
				else
				{
					maxGameCost.text = userData.max_match_point.ToString();
				}
			}
			//現在
			if(currentGameCost.enabled)
			{
				if(userData.match_point < 10)
				{
					currentGameCost.text = "000" + userData.match_point.ToString();
				}
				else if(userData.match_point < 100)
				{
					currentGameCost.text = "00"  + userData.match_point.ToString();
				}
				else if(userData.match_point < 1000)
				{
					currentGameCost.text = "0"  + userData.match_point.ToString();
				}
				else
				{
					currentGameCost.text = userData.match_point.ToString();
				}
			}


			//試合をした後の数値
			int costCount = userData.match_point - gameCost;
			// Points left after paying the cost. For example, 5 points against a cost of 10 gives
			// -5, which hides the after-match value and its caption and shows the cannot-match
			// label. 30 points against 10 gives 20, shown as "0020".
			if(costCount < 0)
			{
				// Each object is switched with both DeactivateChildren and SetActiveRecursively,
				// the same pairing used to open and close the window.
				GameStateManager.DeactivateChildren(labelCanNotMatch.gameObject, true);
				GameStateManager.DeactivateChildren(afterGameCost.gameObject, false);
				GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject, false);
				labelCanNotMatch.gameObject.SetActiveRecursively(true);
				afterGameCost.gameObject.SetActiveRecursively(false);
				labelAfterGameCost.gameObject.SetActiveRecursively(false);
			}
			else
			{
				GameStateManager.DeactivateChildren(labelCanNotMatch.gameObject, false);
				GameStateManager.DeactivateChildren(afterGameCost.gameObject, true);
				GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject, true);
				labelCanNotMatch.gameObject.SetActiveRecursively(false);
				afterGameCost.gameObject.SetActiveRecursively(true);
				labelAfterGameCost.gameObject.SetActiveRecursively(true);
				// Text is written only while the label component is enabled, so a disabled label
				// keeps its last value.
				if(afterGameCost.enabled)
				{
					string zero = string.Empty;
					if(costCount< 10)
					{
						zero = "000";
					}
					else if(costCount < 100)
					{
						zero = "00";
					}
					else if(costCount < 1000)
					{
						zero = "0";
					}
					afterGameCost.text = zero + costCount.ToString();
				}
			}
		}
	}

	/// <summary>
	/// Plays the click sound and fires the go-to-game callback only when one is registered; with
	/// none, the press does nothing.
	/// </summary>
	public void GoToLockerRoom()
	{ 
		if(callbackGotoGame != null)
		{
			Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);
			callbackGotoGame(friendData, result);
		}
	}
}
