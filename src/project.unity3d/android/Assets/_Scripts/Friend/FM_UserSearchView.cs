/*
 * Drives a friend-search popup where the player searches by level, home town, name or invitation
 * ID, and passes the query to FD_FriendDataManager. OpendWindow records the search type, adds a
 * screen mask and calls SetupWindow to show the matching panel. Edits pass through
 * OnFieldInputSearchStr, which keeps searchStr as the last accepted value, and the OK button
 * checks that value again before requesting candidates. Invitation-ID searches go through a
 * separately instantiated input window whose close callback starts the request. Results arrive in
 * CallbackSearch, which rebuilds the scene's search list and closes the popup, and CloseWindow
 * reports back through the Callback given at open time.
 */
using System;
using UnityEngine;

public class FM_UserSearchView : MonoBehaviour {

	/// <summary>
	/// Numbering starts at 1, and ClickSearchButton_OK sends the numeric value of LEVEL, TOWN or
	/// NAME as the search kind, so renumbering or reordering changes the request.
	/// </summary>
	public enum SEARCH_TYPE
	{
		LEVEL = 1,		//レベル検索
		TOWN,			//故郷検索
		NAME,			//名前検索
		INVAIT,			//召集状ID検索
	}
	/// <summary>
	/// Set in OpendWindow and read by SetupWindow, OnFieldInputSearchStr and ClickSearchButton_OK
	/// to pick their branch.
	/// </summary>
	private SEARCH_TYPE searchType;

	/// <summary>
	/// Result handler supplied by the caller; CloseWindow invokes it with 0.
	/// </summary>
	public delegate void Callback(int _result);

	//オブジェクト
	public TextField		InputSearchField;
	public Label			SearchMessage;
	public Choice			townChoice;
	public Choice			areaChoice;
	public ScrollList		townList;
	public ScrollList		areaList;
	public FriendMatchScene scene;
	public GameObject		windowLevel;
	public GameObject		windowName;
	public GameObject		windowHomeTown;
	public GameObject		prefabScreenMask;
	/// <summary>
	/// Mask created in OpendWindow and destroyed in CloseWindow.
	/// </summary>
	private GameObject		objectScreenMask;
	/// <summary>
	/// areaId and hometownId back the home-town choices. hometownId 0 means no town is chosen;
	/// UpdateTownList sets it after every area change and ClickSearchButton_OK rejects it.
	/// </summary>
	private int				areaId;
	private int				hometownId;
	/// <summary>
	/// Last input accepted by OnFieldInputSearchStr. Rejected edits revert to this value, and
	/// ClickSearchButton_OK searches with it.
	/// </summary>
	private string			searchStr = string.Empty;
	private Callback		callback;
	/// <summary>
	/// Set when OK or Cancel is pressed so repeated taps are ignored. It is cleared on each
	/// validation failure in ClickSearchButton_OK and at the end of CallbackSearch.
	/// </summary>
	private bool			isPushButton;

	public FD_SearchInviteInputWindow	 inputInviteIDWindowPrefab;
	/// <summary>
	/// Current invitation-ID input window, created by SetupWindow and destroyed in
	/// CallBackCloseInputInviteIDWindow.
	/// </summary>
	private FD_SearchInviteInputWindow		inputInviteIDWindowObject;

	/// <summary>
	/// Destroyed and set to null in CallBackCloseInputInviteIDWindow once the user is invited.
	/// </summary>
	public LabelButton[]					inviteButtons;
	public LabelButton						buttonOk;
	public LabelButton						buttonCancel;

	void Awake()
	{
		// Hide every optional panel at load so nothing shows until SetupWindow activates the one
		// for the chosen search type.
		GameStateManager.DeactivateChildren(townList.gameObject, false);
		GameStateManager.DeactivateChildren(areaList.gameObject, false);
		townList.gameObject.SetActiveRecursively(false);
		areaList.gameObject.SetActiveRecursively(false);

		GameStateManager.DeactivateChildren(townChoice.gameObject, false);
		GameStateManager.DeactivateChildren(areaChoice.gameObject, false);
		townChoice.gameObject.SetActiveRecursively(false);
		areaChoice.gameObject.SetActiveRecursively(false);

		GameStateManager.DeactivateChildren(windowLevel.gameObject, false);
		GameStateManager.DeactivateChildren(windowName.gameObject, false);
		GameStateManager.DeactivateChildren(windowHomeTown.gameObject, false);
		windowLevel.gameObject.SetActiveRecursively(false);
		windowName.gameObject.SetActiveRecursively(false);
		windowHomeTown.gameObject.SetActiveRecursively(false);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}


	//=============================================
	// アプリ側に対し、コールバック設定
	//=============================================
	public void SetCallback(Callback _callback)
	{
		this.callback = _callback;
	}

	//=============================================
	// ウィンドウを開く
	//=============================================
	public void OpendWindow(SEARCH_TYPE type, Callback _callback)
	{
		// Looked up on each open. When no FriendMatchScene exists, scene stays null and the
		// null-guarded scene calls below are skipped.
		scene = FindObjectOfType( typeof(FriendMatchScene) ) as FriendMatchScene;

		searchType = type;
		// Clear the stored string, the field and the message so nothing from a previous search
		// carries into the new panel; SetupWindow may then prefill searchStr.
		searchStr = string.Empty;
		InputSearchField.Text = searchStr;
		SearchMessage.Text = string.Empty;

		// マスク
		objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
		objectScreenMask.transform.parent = this.transform;

		if(scene != null) scene.ResetList(FriendMatchScene.PANEL_TYPE.PANEL_SEARCH);	// フレンドシーンではシーン側が消去済み
		SetupWindow();
		SetCallback(_callback);
	}


	//=============================================
	// ウィンドウを閉じる
	//=============================================
	public void CloseWindow()
	{
		// Exit path for cancel, a declined invitation search and finished searches: removes the
		// mask, then notifies the caller with result 0.
		Destroy(objectScreenMask);

		if ( callback != null)	{
			callback(0);
		}
	}


	//=============================================
	// 表示の切り替え
	//=============================================
	void SetupWindow()
	{
		// Read here because the level and home-town panels prefill from the player's own data.
		UserData	userdata	=GameStateManager.UserData.Value;

		// Name search uses the free text field with the default keyboard and hides the town and
		// area choices.
		if(searchType == SEARCH_TYPE.NAME){
			SearchMessage.Text = TextDataManager.Change("C_FRIEND_LABEL_SEARCH_NAME");
			SearchMessage.UpdateView();
			GameStateManager.DeactivateChildren(windowName.gameObject, true);
			GameStateManager.DeactivateChildren(windowLevel.gameObject, false);
			GameStateManager.DeactivateChildren(windowHomeTown.gameObject, false);
			windowName.gameObject.SetActiveRecursively(true);
			windowLevel.gameObject.SetActiveRecursively(false);
			windowHomeTown.gameObject.SetActiveRecursively(false);

			GameStateManager.DeactivateChildren(townChoice.gameObject, false);
			GameStateManager.DeactivateChildren(areaChoice.gameObject, false);
			townChoice.gameObject.SetActiveRecursively(false);
			areaChoice.gameObject.SetActiveRecursively(false);

			GameStateManager.DeactivateChildren(InputSearchField.gameObject, true);
			InputSearchField.gameObject.SetActiveRecursively(true);
			InputSearchField.type = TouchScreenKeyboardType.Default;
		}
		else if(searchType == SEARCH_TYPE.TOWN){
			SearchMessage.Text = TextDataManager.Change("C_FRIEND_LABEL_SEARCH_HOMETOWN");
			SearchMessage.UpdateView();
			GameStateManager.DeactivateChildren(windowHomeTown.gameObject, true);
			GameStateManager.DeactivateChildren(windowName.gameObject, false);
			GameStateManager.DeactivateChildren(windowLevel.gameObject, false);
			windowHomeTown.gameObject.SetActiveRecursively(true);
			windowName.gameObject.SetActiveRecursively(false);
			windowLevel.gameObject.SetActiveRecursively(false);

			GameStateManager.DeactivateChildren(InputSearchField.gameObject, false);
			GameStateManager.DeactivateChildren(townChoice.gameObject, true);
			GameStateManager.DeactivateChildren(areaChoice.gameObject, true);
			InputSearchField.gameObject.SetActiveRecursively(false);
			townChoice.gameObject.SetActiveRecursively(true);
			areaChoice.gameObject.SetActiveRecursively(true);

			// Start from the player's own home town; its record supplies both the area to
			// preselect and the town id.
			HometownData	hometown	=DataBase.ManagerBase<HometownDataManager, HometownData>.Get(userdata.hometown_id);
			areaId		= hometown.area_id;
			hometownId	= hometown.id;
			// The area list is built first, then UpdateTownList fills the towns for areaId.
			CreateClubAreaListGenerator	list	=areaChoice.list.GetComponent<CreateClubAreaListGenerator>();
			list.SetupList();
			// UpdateTownList resets hometownId to 0, so the id is restored right after.
			UpdateTownList();
			hometownId = hometown.id;
			areaChoice.SetSelectedItem(areaId);
			// The town selector gets an offset position. index is one less than the Data of
			// GetItem(1), and hometownId minus index is passed: with GetItem(1).Data 11 and a
			// hometown id of 13, index is 10 and 3 is selected.
			int	index	=(int)townChoice.list.GetItem(1).Data - 1;
			townChoice.SetSelectedItem(hometownId - index);
			// Reassigned after the selection calls so hometownId ends as the player's home town
			// whatever those calls changed.
			hometownId = hometown.id;
		}
		else if(searchType == SEARCH_TYPE.INVAIT){
			GameStateManager.DeactivateChildren(InputSearchField.gameObject, false);
			GameStateManager.DeactivateChildren(buttonOk.gameObject, false);
			GameStateManager.DeactivateChildren(buttonCancel.gameObject, false);
			InputSearchField.gameObject.SetActiveRecursively(false);
			buttonOk.gameObject.SetActiveRecursively(false);
			buttonCancel.gameObject.SetActiveRecursively(false);

			// Destroy any leftover window so only one invitation window exists at a time.
			if(inputInviteIDWindowObject != null)
			{
				Destroy(inputInviteIDWindowObject.gameObject);
				inputInviteIDWindowObject = null;
			}
			//ウィンドウ作成
			inputInviteIDWindowObject = Instantiate(inputInviteIDWindowPrefab) as FD_SearchInviteInputWindow;
			if (inputInviteIDWindowObject != null) {
				inputInviteIDWindowObject.OpenWindow (	new FD_SearchInviteInputWindow.Callback (CallBackCloseInputInviteIDWindow)
				);
			}
		}
		else{
			SearchMessage.Text = TextDataManager.Change("C_FRIEND_LABEL_SEARCH_LEVEL");
			SearchMessage.UpdateView();
			GameStateManager.DeactivateChildren(windowLevel.gameObject, true);
			GameStateManager.DeactivateChildren(windowHomeTown.gameObject, false);
			GameStateManager.DeactivateChildren(windowName.gameObject, false);
			windowLevel.gameObject.SetActiveRecursively(true);
			windowHomeTown.gameObject.SetActiveRecursively(false);
			windowName.gameObject.SetActiveRecursively(false);

			GameStateManager.DeactivateChildren(townChoice.gameObject, false);
			GameStateManager.DeactivateChildren(areaChoice.gameObject, false);
			townChoice.gameObject.SetActiveRecursively(false);
			areaChoice.gameObject.SetActiveRecursively(false);

			GameStateManager.DeactivateChildren(InputSearchField.gameObject, true);
			InputSearchField.gameObject.SetActiveRecursively(true);
			// The prefilled level is also stored as searchStr, so an edit that
			// OnFieldInputSearchStr rejects reverts to the player's level.
			searchStr = userdata.level.ToString();
			InputSearchField.Text = searchStr;
			InputSearchField.type = TouchScreenKeyboardType.NumberPad;
		}
	}

	//=============================================
	// 入力検索のウィンドウを閉じる
	//=============================================
	public void CallBackCloseInputInviteIDWindow(int _result)
	{
		// StartSearch stays false unless the window reports isSearchStart; closing the window any
		// other way just closes this popup.
		bool	StartSearch	= false;
		string	searchValue	= inputInviteIDWindowObject.inputStrBuf;

		if(inputInviteIDWindowObject != null)
		{
			StartSearch	= inputInviteIDWindowObject.isSearchStart;
			Destroy(inputInviteIDWindowObject.gameObject);
			inputInviteIDWindowObject = null;
		}
		// Frees assets left unreferenced once the invitation window is destroyed.
		Resources.UnloadUnusedAssets();

		UserData	userdata	=GameStateManager.UserData.Value;
		// Once the player is invited, the invitation buttons are destroyed and the array nulled,
		// so this cleanup runs only while they still exist.
		if(userdata != null && userdata.IsInvited() && inviteButtons != null){
			for(int i = 0; i < inviteButtons.Length; i++){
				if(inviteButtons[i] != null){
					Destroy(inviteButtons[i].gameObject);
					inviteButtons[i] = null;
				}
			}
			inviteButtons = null;
		}

		// The invitation search answers through CallbackSearch, like the other search kinds.
		if(StartSearch){
			FD_FriendDataManager friendmanager = FD_FriendDataManager.GetInstance();
			if(friendmanager != null)	friendmanager.GetFriendships_Invite(CallbackSearch, searchValue);
		}
		else{
			CloseWindow ();
		}
	}

	//=============================================
	// 入力欄チェック
	//=============================================
	public void OnFieldInputSearchStr()
	{
		// Newlines are stripped and whitespace is trimmed before any check, and the cleaned text
		// is written back to the field.
		InputSearchField.Text	= InputSearchField.Text.Replace("\r", string.Empty).Replace("\n", string.Empty).Trim();

		if(searchType == SEARCH_TYPE.NAME){
			// The name length limit comes from the LENGTH_CLUB_NAME game constant. Longer input is
			// cut to that many characters, kept as searchStr, and a warning naming the limit is
			// shown.
			int	maxNameLength	=DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("LENGTH_CLUB_NAME").intValue;
			if(InputSearchField.Text.Length > maxNameLength){
				searchStr = InputSearchField.Text.Substring(0, maxNameLength);
				InputSearchField.Text = searchStr;
				InputSearchField.Update();
				
				DialogManager dialog = DialogManager.Instance;
				dialog.CallAppliDialog(
					string.Format(TextDataManager.Change("C_CREATECLUB_MESSAGE_INPUTNAME_MAX_OVER"), maxNameLength),
					SystemDialog.AppearanceType.Warning,
					SystemDialog.ButtonType.Ok,
					null
				);
				return;
			}
			searchStr = InputSearchField.Text;
		}
		else if(searchType == SEARCH_TYPE.LEVEL){
			// An emptied field is refilled with the last accepted value instead of showing a
			// warning.
			if(string.IsNullOrEmpty(InputSearchField.Text)){
				InputSearchField.Text = searchStr;
				return;
			}
			
			int	levelmin	=1;
			int	levelMax	=DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>.GetInstance().LevelMax;
			
			double dLevel = 0.0;
			int nLevel = 0;
			// Both parses must succeed. A value such as 1.5 passes the double parse but fails
			// int.TryParse, so the field resets to the player's own level.
			if(double.TryParse(InputSearchField.Text, System.Globalization.NumberStyles.Any, null, out dLevel) == false || int.TryParse(InputSearchField.Text, out nLevel) == false){
				searchStr = GameStateManager.UserData.Value.level.ToString();
				InputSearchField.Text = searchStr;
				InputSearchField.Update();
				
				DialogManager dialog = DialogManager.Instance;
				dialog.CallAppliDialog(
					string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL_NOTNUMBER"), levelmin, levelMax),
					SystemDialog.AppearanceType.Warning,
					SystemDialog.ButtonType.Ok,
					null
				);
				return;
			}
			// nLevelLence counts the decimal digits of levelMax by dividing by 10 until it reaches
			// zero: 99 gives 2 and 100 gives 3. Input with more characters is rejected even when
			// its value is in range, for example 007 when levelMax is 99.
			int		nLevelLence	= 0;
			int keta = levelMax;
			for(;keta > 0; keta=(int)(keta/10))
			{
				nLevelLence++;
			}
			if(InputSearchField.Text.Length > nLevelLence){
				InputSearchField.Text = searchStr;
				InputSearchField.Update();
					
				DialogManager dialog = DialogManager.Instance;
				dialog.CallAppliDialog(
					string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL_NOTNUMBER"), levelmin, levelMax),
					SystemDialog.AppearanceType.Warning,
					SystemDialog.ButtonType.Ok,
					null
					);
				return;
			}

			//数字
			if(int.Parse(InputSearchField.Text) < levelmin){
				InputSearchField.Text = searchStr;
				InputSearchField.Update();
				
				DialogManager dialog = DialogManager.Instance;
				dialog.CallAppliDialog(
					string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL_NOTNUMBER"), levelmin, levelMax),
					SystemDialog.AppearanceType.Warning,
					SystemDialog.ButtonType.Ok,
					null
				);
				return;
			}
			if(int.Parse(InputSearchField.Text) > levelMax){
				InputSearchField.Text = searchStr;
				InputSearchField.Update();
				
				DialogManager dialog = DialogManager.Instance;
				dialog.CallAppliDialog(
					string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL_NOTNUMBER"), levelmin, levelMax),
					SystemDialog.AppearanceType.Warning,
					SystemDialog.ButtonType.Ok,
					null
				);
				return;
			}
			searchStr = InputSearchField.Text;
		}
		else{
			// Other types store the cleaned text without checks.
			searchStr = InputSearchField.Text;
		}
	}

	//=============================================
	// ボタンを押した（OK）
	//=============================================
	public void ClickSearchButton_OK()
	{
		// The flag stays set until CallbackSearch finishes, so both OK and Cancel are ignored
		// while a request is pending.
		if(isPushButton == true)	return;		//二重押し防止
		isPushButton = true;
		
		DialogManager	dialog	=DialogManager.Instance;
		string			search	=null;

		// 名前検索
		if(searchType == SEARCH_TYPE.NAME){
			if(string.IsNullOrEmpty(searchStr)){
				dialog.CallAppliDialog(
					TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INPUT_NAME"),
					SystemDialog.AppearanceType.Warning,
					SystemDialog.ButtonType.Ok,
					null
				);
				isPushButton = false;
				return;
			}
			// Names that NgWordDataManager rejects are refused with the club-name error message.
			if(NgWordDataManager.IsValid(searchStr) == false){
				dialog.CallAppliDialog(
					TextDataManager.Change("C_CREATECLUB_MESSAGE_ERROR_WRONG_CLUBNAME"),
					SystemDialog.AppearanceType.Warning,
					SystemDialog.ButtonType.Ok,
					null
				);
				isPushButton = false;
				return;
			}
			search = searchStr;
		}
		// 故郷検索
		else if(searchType == SEARCH_TYPE.TOWN){
			// hometownId is 0 after an area change until a town is picked in OnChoiceTown.
			if(hometownId == 0){
				dialog.CallAppliDialog(
					TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_SELECT_HOMETOWN"),
					SystemDialog.AppearanceType.Warning,
					SystemDialog.ButtonType.Ok,
					null
				);
				isPushButton = false;
				return;
			}
			search = hometownId.ToString();
		}
		// レベル検索
		else{
			// Checks searchStr again at submit time against the same 1..levelMax range used while
			// editing.
			if(string.IsNullOrEmpty(searchStr)){
				dialog.CallAppliDialog(
					TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL"),
					SystemDialog.AppearanceType.Warning,
					SystemDialog.ButtonType.Ok,
					null
				);
				isPushButton = false;
				return;
			}
			
			int	levelMim	=1;
			int	levelMax	=DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>.GetInstance().LevelMax;
			
			double dLevel = 0.0;
			if(double.TryParse(searchStr, System.Globalization.NumberStyles.Any, null, out dLevel) == false){
				dialog.CallAppliDialog(
					string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL_NOTNUMBER"), levelMim, levelMax),
					SystemDialog.AppearanceType.Warning,
					SystemDialog.ButtonType.Ok,
					null
				);
				isPushButton = false;
				return;
			}
			
			if(int.Parse(searchStr) < levelMim){
				dialog.CallAppliDialog(
					string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL_NOTNUMBER"), levelMim, levelMax),
					SystemDialog.AppearanceType.Warning,
					SystemDialog.ButtonType.Ok,
					null
				);
				isPushButton = false;
				return;
			}
			if(int.Parse(searchStr) > levelMax){
				dialog.CallAppliDialog(
					string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL_NOTNUMBER"), levelMim, levelMax),
					SystemDialog.AppearanceType.Warning,
					SystemDialog.ButtonType.Ok,
					null
				);
				isPushButton = false;
				return;
			}
			search = searchStr;
		}

		// フレンド候補リストを取得する
		FD_FriendDataManager friendmanager = FD_FriendDataManager.GetInstance();
		// searchType.GetHashCode() gives the enum's underlying number, so LEVEL sends 1, TOWN 2
		// and NAME 3. The request answers through CallbackSearch.
		if(friendmanager != null)	friendmanager.GetFriendCandidates(CallbackSearch, searchType.GetHashCode(), search); 
	}

	//=============================================
	// ボタンを押した（CANCEL）
	//=============================================
	public void ClickSearchButton_Cancel()
	{
		// Same tap guard as OK; cancelling closes the popup directly without a request.
		if(isPushButton == true)	return;		//二重押し防止
		isPushButton = true;

		CloseWindow();
	}


	//=============================================
	// コールバック（検索終了）
	//=============================================
	private void CallbackSearch(FD_FriendDataManager.RESULT _result)
	{
		// The scroll position is reset before the list is rebuilt so results start at the top.
		if(scene != null) scene.searchScrollPos = 0.0f;	// フレンドシーンでは閉じたときのコールバックで構築

		FD_FriendDataManager friendmanager = FD_FriendDataManager.GetInstance();
		if(friendmanager != null){
			if(_result == FD_FriendDataManager.RESULT.SUCCEED){
				if(scene != null) scene.SetupSearchList();

				// サーバーで存在するユーザーだったがトレーニング履歴が無いなど検索対象が存在しなかった場合はメッセージを表示する
				if(friendmanager.GetSearchDataArray().Length == 0){
					DialogManager dialog = DialogManager.Instance;
					dialog.CallAppliDialog(
						TextDataManager.Change("C_FRIEND_MESSAGE_SEARCH_NOT_FOUND"),
						SystemDialog.AppearanceType.Infomation,
						SystemDialog.ButtonType.Ok,
						null
					);
				}
			}

			// 失敗した場合でも閉じる
			else{
				// On failure the search list is emptied so old results are not shown.
				friendmanager.searchDataList.Clear();
				CloseWindow();
			}
		}
		// Release the tap guard and close the popup whatever the result.
		isPushButton = false;
		CloseWindow();
	}

	//=============================================
	// コールバック（ゲーム戦績検索終了）
	//=============================================
	private void CallbackSearchMatchStats(FD_FriendDataManager.RESULT _result)
	{
		// Handles results like CallbackSearch, but leaves the popup open, leaves isPushButton
		// unchanged and does not reset the scroll position. On failure it only empties the search
		// list.
		FD_FriendDataManager friendmanager = FD_FriendDataManager.GetInstance();
		if(friendmanager != null){
			if(_result == FD_FriendDataManager.RESULT.SUCCEED){
				scene.SetupSearchList();

				// サーバーで存在するユーザーだったがトレーニング履歴が無いなど検索対象が存在しなかった場合はメッセージを表示する
				if(friendmanager.GetSearchDataArray().Length == 0){
					DialogManager dialog = DialogManager.Instance;
					dialog.CallAppliDialog(
						TextDataManager.Change("C_FRIEND_MESSAGE_SEARCH_NOT_FOUND"),
						SystemDialog.AppearanceType.Infomation,
						SystemDialog.ButtonType.Ok,
						null
					);
				}
			}

			// 失敗した場合でもそのまま進める
			else{
				friendmanager.searchDataList.Clear();
			}
		}
	}

	//=============================================
	// 選択イベント
	//=============================================
	public void OnChoiceArea()
	{
		// A new area reloads the town list, which clears hometownId, so a town must be chosen
		// again.
		areaId = (int)areaChoice.list.SelectedItem.Data;
		UpdateTownList();
	}
	/// <summary>
	/// Records the chosen town's id, the value ClickSearchButton_OK sends for a home-town search.
	/// </summary>
	public void OnChoiceTown()
	{
		hometownId = (int)townChoice.list.SelectedItem.Data;
	}
	/// <summary>
	/// Rebuilds the town choices for areaId, then clears hometownId and returns the id it held so a
	/// caller can restore it.
	/// </summary>
	private int UpdateTownList()
	{
		// 地域の切り替え
		CreateClubTownListGenerator	list	=townChoice.list.GetComponent<CreateClubTownListGenerator>();
		list.SetArea(areaId);
		townChoice.UpdateButton();
		int	townHold	=hometownId;
		hometownId		=0;

		return	townHold;
	}
}
