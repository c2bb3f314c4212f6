/*
 * Drives the friend-match screen: on load it reads the cost and award settings of match 1, shows a
 * post-game result screen first if a game just finished, then requests the friend list and shows a
 * friend tab and a search tab. Tapping a list entry hides the panels and opens a competition view;
 * closing it rebuilds the current list and scrolls back to where the player was. Search buttons
 * open a search view, and closing it rebuilds the search list from the friend data manager's
 * search data. Starting a match runs a chain of steps in order: pay the cost, fetch the opponent's
 * team, fetch their barcode footballers, then build the opponent and game objects and load the
 * next scene. The flags isPushButton, isShortCut and isOpenDetailed are shared across these steps
 * to block further taps while a view or request is pending.
 */
using System.Collections;
using System.Collections.Generic;
using Network;
using UnityEngine;

/// <summary>
/// フレンド対戦シーン
/// </summary>
public class FriendMatchScene : MonoBehaviour
{

    /// <summary>
    /// パネルのタイプ
    /// </summary>
    public enum PANEL_TYPE {
        /// <summary>
        /// Cast to int and passed to panelManager.BringIn as panel indices, so PANEL_FRIEND is
        /// panel 0 and PANEL_SEARCH is panel 1.
        /// </summary>
        PANEL_FRIEND,
        PANEL_SEARCH,
    }
    public UIPanelManager panelManager;             //パネルマネージャー
    public FM_CompetitionView friendCompetiionViewPrefab = null; //バトル選択ビュープレハブ
    FM_CompetitionView friendCompetiionView = null; //バトル選択ビュー
    public FM_UserSearchView searchViewPrefab = null; //ユーザー検索ビュープレハブ
    FM_UserSearchView searchView = null; //ユーザー検索ビュー
    public ScrollList 			 		friendList = null;					// フレンドのリスト
    public ScrollList   				searchList = null;					// ユーザー検索のリスト
    public GameObject objectNoFriendMessage = null;			// フレンドリストにともだちがいないときのメッセージ

    /// <summary>
    /// Starts as PANEL_FRIEND, the enum default, so a first tap on the friend tab makes ChangePanel
    /// return false and plays no sound.
    /// </summary>
    PANEL_TYPE currentPanelType;                    //現在のパネルタイプ
    
    string      clubName = null;                    // チーム名
    bool firstCheckFriend;                          // FriendDataManagerをOpenした直後のフレンドチェック
    public GameObject checkMarkPrefab = null;           //チェックマーク

    public LabelButton  searchLevelButton = null;           // レベル検索時のText
    public Label messageNoSearch = null;            // 検索結果がないときのメッセージ
    public Label messageNoSearch2 = null;            // 検索結果がないときのメッセージ2
    public Label            labelFriendCount = null; // フレンドの数
    public Label            labelInvitingCount = null; // 誘っている人数
    public Label            labelInvitedCount = null; // 誘われている人数
    public Label            labelEnableCount = null; // あと何件追加できるか
    public Label            labelFriendPoint = null; // グリーティングポイント

    /// <summary>
    /// Accumulates elapsed seconds in Update and is not reset anywhere in this class.
    /// </summary>
    public float flashTimer = 0;                    //点滅用タイマー
    /// <summary>
    /// Set while a detail view, a search view or a game start is in progress; the tab and
    /// search-button handlers return early while it is true.
    /// </summary>
    bool isPushButton;                              //ボタンが押されたのかチェック用

    public GameResultScreen resultPrefab = null;        // リザルト画面プレハブ
    /// <summary>
    /// Set in Awake when a game has just finished; Start polls it every frame and goes on only once
    /// it is false, and this class itself only ever sets it to true.
    /// </summary>
    public bool isOpenResult = false;                  //リザルトが開かれている最中

    /// <summary>
    /// Set in CallBackGotoGame and read later by GotoGame and GetStadiumID when the match is built.
    /// </summary>
    private FriendData friendData = null; // いま対戦するフレンドのデータ
    private OpponentData opponent;  //OpponentData    
    public GameObject theGame = null;
    public int gameCost; // 試合を行うのに必要なポイント

    FriendMatchData friendMatchData;
    public GameObject m_pFriendListPanel;
    public GameObject m_pFriendSearchPanel;
    /// <summary>
    /// Saved before a detail view opens and clamped to 0..1 before being reapplied when the list is
    /// rebuilt.
    /// </summary>
    float friendScrollPos = 0.0f; // もどったときに今まで見ていた場所まで移動しておくための変数
    public float searchScrollPos = 0.0f; // もどったときに今まで見ていた場所まで移動しておくための変数

    public GameObject buttonInviteID;

    /// <summary>
    /// Together with isShortCut and isPushButton, this stops CallBackClickShortCutButton from
    /// opening a second detail view; all three are cleared when the view closes or the user fetch
    /// fails.
    /// </summary>
    private bool isOpenDetailed = false;
    private bool isShortCut = false;
    /// <summary>
    /// Filled by the opponent-team and barcode-footballer replies before GotoGame uses them to
    /// build OpponentData.
    /// </summary>
    public TeamData teamData = null;                                        // チームデータ
    public Dictionary<long, OwnedFootballerData> ownedFootballers = null;   // オーナーフットボーラ
    public BarcodeFootballerData[] barcode_footballers;   //バーコードフットボーラー

    /// <summary>
    /// 起動
    /// </summary>
    void Awake()
    {
        MemoryUtility.SystemGC();

        //全画面表示終了
        GameStateManager.SetUseFullScreen(false);
        
        CameraUtility.setupCamera();

        //マッチのデータ
        if (FriendMatchDataManager.Count == 0) {
            // Loading only when the table is empty avoids reloading it when it already holds
            // entries.
            FriendMatchDataManager.Instance.Load();
        }

        // The friend match always uses the settings of match ID 1; its point cost becomes
        // gameCost, and its award values are copied into the game in GotoGame.
        int matchID = 1;
        friendMatchData = FriendMatchDataManager.Get(matchID);
        gameCost = friendMatchData.match_point_cost;

        //試合後のリザルト表示中かチェック
        if (GameResult.isGameFinished) { 
            // currentPanelType still holds its default here, so this brings in panel 0 before the
            // whole panel tree is hidden behind the result screen.
            isOpenResult = true; //リザルト表示中
            panelManager.BringIn ((int)currentPanelType);
            GameStateManager.DeactivateChildren(panelManager.gameObject,false);
            panelManager.gameObject.SetActiveRecursively (false);                    

            //クラブ対戦のゲーム終了
            SetupMacthResult ();
        }
    }

    /// <summary>
    /// シーンの終了
    /// </summary>
    public void OnDestroy() {
        if (FriendMatchDataManager.IsExistInstance) {
            FriendMatchDataManager.Instance.Reset();
        }
    }

    /// <summary>
    /// 開始
    /// </summary>
    /// <returns></returns>
    IEnumerator Start(){

        //ブリンクをはじめる
        GameStateManager.SetupBlinkGacha();

        //リザルトを見ているときは待つ
        yield return StartCoroutine(WaitingForResultClosed());

        //初期設定
        SetUp();

        //出現開始
        GameStateManager.DeactivateChildren(panelManager.gameObject,true);
        // The panels are shown again only after the result screen is gone and the friendship
        // request has been sent; the list contents arrive later in CallbackFriendList.
        panelManager.gameObject.SetActiveRecursively (true);
        panelManager.BringIn (0);
        // Only the friend tab is shown at start, so the search panel object is hidden explicitly.
        m_pFriendSearchPanel.SetActive(false);
    }

    /// <summary>
    /// リザルト閉じ待ち
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitingForResultClosed(){
        // Polls once per frame until isOpenResult becomes false.
        while(isOpenResult){
            yield return null;
        }
        yield return true;
    }

    /// <summary>
    /// 初期設定
    /// </summary>
    void SetUp() {
        firstCheckFriend = true;
        // Sends the friendship request; the list and the counts are filled in CallbackFriendList,
        // and only if the request succeeds.
        GetFriendList();
        messageNoSearch.Text = TextDataManager.Change ("C_FRIEND_MESSAGE_NO_SEARCH");
        messageNoSearch2.Text = TextDataManager.Change ("C_FRIEND_MESSAGE_NO_SEARCH2");
    }

    /// <summary>
    /// 更新
    /// </summary>
    void Update () {
        flashTimer += Time.deltaTime;           //点滅用
    }

    /// <summary>
    /// パネルの切り替え
    /// </summary>
    /// <param name="_type">変更先パネルタイプ</param>
    /// <returns>変更成功したかどうか</returns>
    bool ChangePanel( PANEL_TYPE _type ) {
        
        // Returns false without doing anything when the tab is already current, and the tab
        // handlers use that to skip the sound.
        if( currentPanelType != _type ) {
            //現在のタイプを保持
            currentPanelType = _type;
            //パネルマネージャーのパネル切り替え
            panelManager.BringIn( (int)(currentPanelType) );

            //自分の持っているフレンドの数のセット
            if (currentPanelType == PANEL_TYPE.PANEL_FRIEND) {
                SetupMyFriendCount();

                //リストの中のデータが空だったらメッセージをだす
                GameStateManager.DeactivateChildren(objectNoFriendMessage, (friendList.Count == 0));
                // The no-friend message is shown only when the built list has zero items.
                objectNoFriendMessage.SetActiveRecursively ((friendList.Count == 0));
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// 仲良しリストの構築
    /// </summary>
    void SetupFriendList() {
        FD_FriendDataManager manager = FD_FriendDataManager.GetInstance ();
        if (manager != null) {
            // Here the empty message is decided from the manager's data, not from the list's item
            // count as ChangePanel does.
            bool isEmptyFriend = (manager.GetFriendDataArray ().Length == 0);
            //リストの中のデータが空だったらメッセージをだす
            if (currentPanelType == PANEL_TYPE.PANEL_FRIEND) {
                GameStateManager.DeactivateChildren (objectNoFriendMessage, isEmptyFriend);
                objectNoFriendMessage.SetActiveRecursively (isEmptyFriend);
            }
            FM_FriendListGenerator generator = friendList.GetComponent<FM_FriendListGenerator> ();
            generator.SetFriendList (manager.GetFriendDataArray (), CallBackClickShortCutButton);
            // Clamps the saved position to 0..1 before scrolling; for example, a saved 1.2 becomes
            // 1.0 and -0.1 becomes 0.0.
            if (friendScrollPos < 0.0f) {
                friendScrollPos = 0.0f;
            }
            if (friendScrollPos > 1.0f) {
                friendScrollPos = 1.0f;
            }
            friendList.ScrollListTo (friendScrollPos);
        }
    }
    public void HideFriendList(){
    }
    /// <summary>
    /// 検索リストの構築
    /// </summary>
    public void SetupSearchList() {

        FD_FriendDataManager manager = FD_FriendDataManager.GetInstance ();
        if (manager != null) {
            bool isEmptySearch = (manager.GetSearchDataArray ().Length == 0);
            // Both messages are blanked when there are results and get the no-result text when the
            // search data is empty.
            messageNoSearch.Text = isEmptySearch ? TextDataManager.Change ("C_FRIEND_MESSAGE_NO_SEARCH") : string.Empty;
            messageNoSearch2.Text = isEmptySearch ? TextDataManager.Change ("C_FRIEND_MESSAGE_NO_SEARCH2") : string.Empty;
            FM_SearchListGenerator generator = searchList.GetComponent<FM_SearchListGenerator> ();
            generator.SetSearchList (manager.GetSearchDataArray (), CallBackClickShortCutButton);
            if (searchScrollPos < 0.0f) {
                searchScrollPos = 0.0f;
            }
            if (searchScrollPos > 1.0f) {
                searchScrollPos = 1.0f;
            }
            searchList.ScrollListTo (searchScrollPos);
        }
    }

    /// <summary>
    /// 仲良しリストの消去
    /// </summary>
    /// <param name="_type"></param>
    public void ResetList(PANEL_TYPE _type) {
        if (_type == PANEL_TYPE.PANEL_FRIEND) {
            FM_FriendListGenerator generator = friendList.GetComponent<FM_FriendListGenerator> ();
            if (generator != null) {
                // Hands null data and a null callback to the generator; this is called before a
                // detail or search view opens over the list.
                generator.SetFriendList (null, null);
            }
        } else if (_type == PANEL_TYPE.PANEL_SEARCH) {
            FM_SearchListGenerator generator = searchList.GetComponent<FM_SearchListGenerator> ();
            if (generator != null) {
                generator.SetSearchList (null, null);
            }
        }
    }

    //　フレンドのリストの取得
    public void GetFriendList() {
        FD_FriendDataManager manager = FD_FriendDataManager.GetInstance ();
        if (manager != null) {
            //リストの読み込み
            manager.GetFriendships (CallbackFriendList);
        }
    }

    /// <summary>
    /// On any result other than SUCCESS, the list and the counts are left as they were.
    /// </summary>
    private void CallbackFriendList(FD_FriendDataManager.RESULT _result)
    {
        if (_result == FD_FriendDataManager.RESULT.SUCCESS)
        {
            SetupFriendList ();
            SetupMyFriendCount();
        }
    }

    /// <summary>
    /// 検索リストのセット
    /// </summary>
    /// <param name="_list"></param>
    public void SetSearchListData(List<FriendData> _list) {
        // A null list is ignored, so the previous search data stays in place.
        if (_list == null) {
            return;
        }
        FD_FriendDataManager.GetInstance().searchDataList = _list;
        SetupSearchList ();
    }

    /// <summary>
    /// Removes only the first entry whose user id matches, then rebuilds the search list from the
    /// shortened data; if nothing matches, the list is just rebuilt.
    /// </summary>
    void RemoveSearchListUser(int _id){
        for (int i = 0; i < FD_FriendDataManager.GetInstance ().searchDataList.Count; i++) {
            if(_id == FD_FriendDataManager.GetInstance ().searchDataList [i].UserData.id){
                FD_FriendDataManager.GetInstance ().searchDataList.RemoveAt (i);
                break;
            }
        }
        SetSearchListData (FD_FriendDataManager.GetInstance ().searchDataList);
    }

    //セレクト画面ボタンが押された時のイベント
    void ClickFriendTab() {
        // Tab switches are ignored while a view or a game start is in progress.
        if (isPushButton) {
            return;
        }
        //フレンドタブのボタン
        //パネルの切り替え
        if (ChangePanel (PANEL_TYPE.PANEL_FRIEND)) {
            Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
        }
    }
    void ClickSearchTab(){
        if (isPushButton) {
            return;
        }
        //検索タブのボタン
        //パネルの切り替え
        if (ChangePanel (PANEL_TYPE.PANEL_SEARCH)) {
            Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
        }
    }

    void ClickListPanel(){
    }

    /// <summary>
    /// ユーザーリストのボタンのタップ通知
    /// </summary>
    /// <param name="_index">タップされたボタンのId.</param>
    /// <param name="_data">ユーザーデータ.</param>
    /// <param name="_stype">シートのタイプ.</param>
    public void CallBackClickShortCutButton(int _index, FriendData _data, ActivityData _adata, FM_FriendView.SHORTCUT_TYPE _stype) {
        //ボタンの処理中に処理しない
        if (isShortCut || isOpenDetailed) {
            // A tap that comes while a detail view is opening or open is dropped.
            return;
        }
        FD_FriendDataManager manager = FD_FriendDataManager.GetInstance ();
        if (manager != null) {
            // The id comes from the friend data first and from the activity's sender otherwise;
            // with neither, the tap is ignored.
            int userID = -1;
            if( _data != null ) {
                userID = _data.UserData.id;
            }else if ( _adata != null ){
                userID = _adata.from_user_id;
            }else{
                return;	// IDを持たないデータが来た場合は中断
            }
            // Set before the lookup so that a second tap cannot start another one; it is cleared
            // again if no user is found.
            isShortCut = true;
            FriendData friendUser = null;
            ActivityData activityUser = null;
            // The entry is looked up by index in the manager's list for the current tab, so _index
            // must be a position in that list, not a user id.
            switch( currentPanelType ) {
            case PANEL_TYPE.PANEL_FRIEND:
                // フレンドリスト
            	friendUser = FD_FriendDataManager.GetInstance().friendDataList[_index];
                break;
            case PANEL_TYPE.PANEL_SEARCH:
                // サーチリスト
            	friendUser = FD_FriendDataManager.GetInstance().searchDataList[_index];
                break;
            }
            // Only when a user is found does the detail view open, and the press flags then stay
            // set until CallBackDetailedWindow clears them.
            if (friendUser != null || activityUser != null) {
                OpenUserDetailedWindow( friendUser, userID );
            } else {
                isShortCut = false;
                return;
            }
            isPushButton = true;
            isOpenDetailed = true;
        }
    }

    /// <summary>
    /// ユーザー詳細の表示
    /// </summary>
    void OpenUserDetailedWindow( FriendData _data, int _user_id ) {
		// スクロール座標を記録しておく
		friendScrollPos = friendList.ScrollPosition;
        // Both positions are saved so that rebuilding either list after the view closes restores
        // the player's place.
        searchScrollPos = searchList.ScrollPosition;

        // With data, the view opens at once; with only a positive user id, the user is fetched
        // first and the view opens in CallbackMessageGetUserData.
        if( _data != null ) {
            ResetList (currentPanelType);
            GameStateManager.DeactivateChildren(panelManager.gameObject,false);
            panelManager.gameObject.SetActiveRecursively (false);                    
            friendCompetiionView = Instantiate (friendCompetiionViewPrefab) as FM_CompetitionView;
            friendCompetiionView.SetUserData(_data);
            friendCompetiionView.OpendWindow (FM_CompetitionView.VIEW_TYPE.FRIEND, friendMatchData, CallBackDetailedWindow);
            friendCompetiionView.SetGotoGameCallBack ( CallBackGotoGame );
        } else if ( _user_id > 0 ){
            new MessageGetUser (CallbackMessageGetUserData, _user_id).Send();
        }
    }
    bool CallbackMessageGetUserData( Message _message ) {
        // On failure all three flags are cleared so the list accepts taps again.
        if (!_message.IsSuccess) {
            isOpenDetailed = false;
            isPushButton = false;
            isShortCut = false;
            return false;
        }
        MessageGetUser message = (MessageGetUser)_message;
        // Builds a FriendData from the fetched user and friend status, and opens the view as
        // NORMAL rather than FRIEND.
        FriendData data = new FriendData( message.UserData, (FriendData.STATE)message.FriendStatus, null, false);
        ResetList (currentPanelType);
        friendCompetiionView = Instantiate (friendCompetiionViewPrefab) as FM_CompetitionView;
        friendCompetiionView.SetUserData(data);
        FM_CompetitionView.VIEW_TYPE type = FM_CompetitionView.VIEW_TYPE.NORMAL;
        friendCompetiionView.OpendWindow ( type, friendMatchData, CallBackDetailedWindow);
        friendCompetiionView.SetGotoGameCallBack ( CallBackGotoGame );
        return true;
    }

    /// <summary>
    /// ユーザー詳細を閉じたときに通知
    /// </summary>
    /// <param name="_result">処理の結果.</param>
    void CallBackDetailedWindow(FriendData _data, FM_CompetitionView.RESULT _result) {
        FD_FriendDataManager manager = FD_FriendDataManager.GetInstance ();
        if (manager == null) {
            // Without a manager the lists cannot be rebuilt, so only the view is removed and the
            // flags are cleared.
            Destroy(friendCompetiionView.gameObject);
            friendCompetiionView = null;
            isOpenDetailed = false;
            isPushButton = false;
            isShortCut = false;
            return;
        }

        GameStateManager.DeactivateChildren(panelManager.gameObject,true);
        panelManager.gameObject.SetActiveRecursively (true);
        // Rebuilding the list also scrolls back to the position saved in OpenUserDetailedWindow.
        if (currentPanelType == PANEL_TYPE.PANEL_FRIEND) {
            SetupFriendList ();
            m_pFriendListPanel.SetActive (true);
            m_pFriendSearchPanel.SetActive (false);
        } else if (currentPanelType == PANEL_TYPE.PANEL_SEARCH) {
            SetupSearchList ();
            m_pFriendListPanel.SetActive (false);
            m_pFriendSearchPanel.SetActive (true);
        }
        Destroy(friendCompetiionView.gameObject);
        friendCompetiionView = null;
        isOpenDetailed = false;
        isPushButton = false;
        isShortCut = false;
    }

    /// <summary>
    /// 自分のフレンド総数のセット
    /// </summary>
    public void SetupMyFriendCount() {
        UserData _user_data = GameStateManager.UserData.Value;
        if (_user_data != null) {
            labelFriendCount.Text = _user_data.friend_count.ToString ();
            labelInvitingCount.Text = _user_data.friend_inviting_count.ToString ();
            labelInvitedCount.Text = _user_data.friend_invited_count.ToString ();
            ClubLevelData _club_level = ClubLevelDataManager.Get(_user_data.level);
            // Free slots are the level's maximum minus friends, outgoing invites and incoming
            // invites; for example, a maximum of 30 with 20 friends, 3 inviting and 2 invited
            // gives 5.
            int fi_cnt = _club_level.max_friend_cnt - (_user_data.friend_count + _user_data.friend_inviting_count + _user_data.friend_invited_count);
            labelEnableCount.Text = fi_cnt.ToString ();
            labelFriendPoint.Text = _user_data.greeting_point.ToString () + "pt";
        }
    }
    /// <summary>
    /// 挨拶ボタンの反映
    /// </summary>
    public void SetupGreeingButton() {
        // アクティブなアイテム
        for (int i = 0; i < friendList.Count; i++) {
            // Walks every item in the friend list and refreshes the greeting button on each item
            // that carries an FM_FriendPanel.
            UIListItem item = (UIListItem)friendList.GetItem( i );
            if (item != null) {
                FM_FriendPanel panel = item.gameObject.GetComponent<FM_FriendPanel>();
                if (panel != null) {
                    panel.SetupGreetingButton();
                }
            }
        }
    }

    /// <summary>
    /// ユーザー検索ビューの表示
    /// </summary>
    /// <param name="_type">Type.</param>
    void OpenSearchWindow( FM_UserSearchView.SEARCH_TYPE _type ) {
        // The search list is cleared before the view opens, and CallBackCloseSearchWindow rebuilds
        // it from the manager's search data.
        ResetList (PANEL_TYPE.PANEL_SEARCH);
        searchView = Instantiate ( searchViewPrefab ) as FM_UserSearchView;
        searchView.OpendWindow ( _type, CallBackCloseSearchWindow );
    }
    /// <summary>
    /// ユーザー検索ビューを閉じたときの処理
    /// </summary>
    /// <param name="_result">Result.</param>
    void CallBackCloseSearchWindow( int _result ) {
        // Rebuilds from whatever search data the manager holds at close, regardless of _result,
        // and then releases the press lock.
        SetupSearchList();
        if (searchView != null) {
            Destroy(searchView.gameObject);
        }
        searchView = null;
        isPushButton = false;
    }


    /// <summary>
    /// Each search button works only on the search tab and only when no other press is pending; it
    /// then locks presses until the search view closes.
    /// </summary>
    void ClickSearchButtonName() {
        // 検索タブのときのみにしぼる
        if (currentPanelType != PANEL_TYPE.PANEL_SEARCH) {
            return;
        }
        if (isPushButton) {
            return;
        }
        isPushButton = true;
        OpenSearchWindow ( FM_UserSearchView.SEARCH_TYPE.NAME );
    }
    void ClickSearchButtonTown() {
        // 検索タブのときのみにしぼる
        if (currentPanelType != PANEL_TYPE.PANEL_SEARCH) {
            return;
        }
        if (isPushButton) {
            return;
        }
        isPushButton = true;
        OpenSearchWindow ( FM_UserSearchView.SEARCH_TYPE.TOWN );
    }
    void ClickSearchButtonLevel() {
        // 検索タブのときのみにしぼる
        if (currentPanelType != PANEL_TYPE.PANEL_SEARCH) {
            return;
        }
        if (isPushButton) {
            return;
        }
        isPushButton = true;
        OpenSearchWindow ( FM_UserSearchView.SEARCH_TYPE.LEVEL );
    }
    void ClickSearchButtonInvaitation() {
        // 検索タブのときのみにしぼる
        if (currentPanelType != PANEL_TYPE.PANEL_SEARCH) {
            return;
        }
        if (isPushButton) {
            return;
        }

        isPushButton = true;
        OpenSearchWindow ( FM_UserSearchView.SEARCH_TYPE.INVAIT );
    }

    /// <summary>
    /// 試合したあとのリザルト表示
    /// </summary>
    public void SetupMacthResult() {
        // The result screen is created without keeping a reference to it.
        Instantiate (resultPrefab);
    }

    /// <summary>
    /// ホーム戦かどうか
    /// </summary>
    /// <returns></returns>
    private bool isHomeGame() {
        // ホームゲーム固定
        return true;
    }
    /// <summary>
    /// この試合のスタジアムIDを取得
    /// </summary>
    /// <returns>The stadium I.</returns>
    private int GetStadiumID(){
        // isHomeGame always returns true, so the stadium always comes from the player's own club
        // level.
        int level;
        if (isHomeGame()) {	// ホームゲームのスタジアムはクラブのレベルから導く
            UserData user = GameStateManager.UserData.Value;
            level = user.level;
        } else {
            level = friendData.UserData.level;
        }
        return ClubLevelDataManager.Get(level).stadium_id;
    }
    /// <summary>
    /// Last step of the start chain; it needs friendData, teamData, ownedFootballers and
    /// barcode_footballers to have been set by the earlier replies.
    /// </summary>
    private void GotoGame() {
        opponent = new OpponentData(friendData.UserData, teamData, ownedFootballers, barcode_footballers);
        opponent.AfterSetup();
        GameObject temporaryOpposingTeam = Instantiate(theGame, Vector3.zero, Quaternion.identity) as GameObject;
        TheGame theGameScript = temporaryOpposingTeam.GetComponent<TheGame>();
        theGameScript.gameCost = gameCost;
        theGameScript.matchType = TheGame.MatchType.FriendlyMatch;
        theGameScript.isHomeGame = isHomeGame();
        theGameScript.stadiumID = GetStadiumID();
        theGameScript.isYaocho = false;
        theGameScript.award_win_exp = this.friendMatchData.award_win_exp;
        theGameScript.award_lose_exp = this.friendMatchData.award_lose_exp;
        theGameScript.award_draw_exp = this.friendMatchData.award_draw_exp;
		theGameScript.award_win_supporter_cnt = this.friendMatchData.award_win_supporter_cnt;
		theGameScript.award_lose_supporter_cnt = this.friendMatchData.award_lose_supporter_cnt;
		theGameScript.award_draw_supporter_cnt = this.friendMatchData.award_draw_supporter_cnt;
        // A friendly match gives no finish experience and belongs to no league.
        theGameScript.award_finish_exp = 0;
        theGameScript.league_id = 0;
        theGameScript.award_game_point = this.friendMatchData.award_game_point;

		Team opposingTeamScript = OpposingTeamManager.InstantiateOpposingTeam(opponent).GetComponent<Team>();
		GameResult.opponentEmblemID = friendData.UserData.emblem_id;
        GameResult.opponentDomainID = opponent.user.domain_id;

		// Loads the Blank scene only when the opposing team object has a Team component; otherwise
		// the press lock is released so the player can try again.
		if (opposingTeamScript) {
			GameStateManager.LoadLevelAndEffect("Blank");
		} else {
            isPushButton = false;
		}
    }
    /// <summary>
    /// Second step of the start chain: stores the opponent's team and footballers, collects the ids
    /// of barcode-type footballers and requests their data; on failure it returns false and sends
    /// nothing.
    /// </summary>
    bool CallGetFriendTeam( Message message ) {
        if (!message.IsSuccess) {
            return false;
        }
        MessageGetUserTeam m = (MessageGetUserTeam)message;
        teamData = m.TeamData;
        ownedFootballers = m.OwnedFootballers;

        // バーコードフットを抽出する
        Dictionary<long, OwnedFootballerData> owneds = this.ownedFootballers;
        List<int> barcode_ids_list = new List<int>();
        foreach( OwnedFootballerData ownedData in owneds.Values) {
            if (ownedData.footballer_type == OwnedFootballerType.Barcode) {
                barcode_ids_list.Add(ownedData.footballer_id);
            }
        }
        int[] barcode_ids = null;
        // Copies the id list into an array for the request; with no barcode footballers the array
        // is empty and the request is still sent.
        barcode_ids = new int[barcode_ids_list.Count];
        int i = 0;
        foreach (int id in barcode_ids_list) {
            barcode_ids[i++] = id;
        }

        // バーコードフットボーラのデータを取得する
        MessageGetBarcodeFootballers per_barcode = new MessageGetBarcodeFootballers(CallGetBarcodeFootBaller, barcode_ids);
        per_barcode.Send();
        return true;
    }
    /// <summary>
    /// Third step: copies the returned dictionary's values into barcode_footballers in enumeration
    /// order, then builds the game.
    /// </summary>
    bool CallGetBarcodeFootBaller(Message message) {
        if (!message.IsSuccess) {
            return false;
        }
        MessageGetBarcodeFootballers m = (MessageGetBarcodeFootballers)message;
        int i = 0;
        Dictionary<int, BarcodeFootballerData> owneds = m.BarcodeFootballers;
        barcode_footballers = new BarcodeFootballerData[owneds.Count];
        foreach (BarcodeFootballerData ownedData in owneds.Values) {
            barcode_footballers[i++] = ownedData;
        }

        GotoGame ();
        return true;
    }

    /// <summary>
    /// First step: locks presses, then pays the match cost; if CostProcess refuses, the lock is
    /// released and no request is sent.
    /// </summary>
    private void CallBackGotoGame( FriendData _data, FM_CompetitionView.RESULT _result ) {
        isPushButton = true;

        // コスト処理
        if (! CostProcess.StartProcess(CostProcess.CostType.Match, this.gameCost, true, null) ) {
            isPushButton = false;
            return;
        }

        // 相手チームのデータを取得してから試合を開始する
        friendData = _data;
        new MessageGetUserTeam( CallGetFriendTeam, friendData.UserData.id ).Send();
    }
}
