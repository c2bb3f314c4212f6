/*
 * Drives the stats screen, which has a club page and a league page switched by two tab buttons.
 * Awake fills the league record and history views from cached game state and asks the server for
 * the user's dispatched footballer. Start picks the login bonus page address and fills the club
 * labels. Update runs a small state machine that opens that page, waits for it to close, then
 * shows the login bonus dialog. A legend title window loads nicknames from the server; confirming
 * a new one saves it and refetches the user before the window closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Network;
using DataBase;

public class StatsScene : MonoBehaviour
{

    /// <summary>
    /// Steps of the login bonus flow that Update advances; NULL means idle, and OnClickLoginBonus
    /// starts the flow at CONFIRM_INIT.
    /// </summary>
    private enum STATE:int
    {
	    NULL = 0,
	    CONFIRM_INIT,
	    WEBVIEW,
	    LOGIN_BONUS

    }

    /// <summary>
    /// ステータス最大ページ.
    /// </summary>
    private readonly int PANEL_MAX = 30;
    
	// リーグ戦記録ビュー.
	public ST_RecordView leagueRecordView;

	/// <summary>
	/// 対戦相手選択以下のビュー.
	/// </summary>
	public ST_RecordHistoryView leagueRecordHistoryView;

	//------------------
	// クラブ情報表示用
	//------------------
	
	// クラブ名表示
	public Label clubNameView;

	// レベル＆ＥＸＰ表示
	public Label clubLevelView;
	public ProgressMeter clubExpMeterProgress;

	// フレンドＩＤ
	public Label inviteIDValue;

	// リーグ表示
	public Label leagueValue;

	// 地域表示
	public Label hometownValue;

	// フットボーラー表示
	public Label footballerValue;

	// サポーター表示
	public Label supporterValue;

	// フレンド表示
	public Label friendValue;

	// フレンドポイント表示
	public Label friendPointValue;

	// ログイン表示
	public Label loginDayValue;

	// チーム総合力
	public Label teamPowerValue;
	
	// エンブレム
	public GameObject emblemImageView;
	
	// 派遣選手
	public Label pDispatchName;

	// ニックネーム
	public Label m_nickNameLabel;

	//------------------
	// リーグ戦順位
	//------------------

	// 地域に表示するラベル
	public Label labelLeagueRankingArea;
	
	// 国内に表示するラベル
	public Label labelLeagueRankingCountry;
	
	// 地域のリーグ順位
	public Label valueLeagueRankingArea;
	
	// 国内のリーグ順位
	public Label valueLeagueRankingCountry;
	
	// リーグエンブレム
	public GameObject imageLeagueRankingEmblem;
	

	//-------------
	// 各種ボタン
	//-------------

	// クラブ表示に切り替えボタン.
	public GameObject pClubDetail;
	public GameObject pPanelManager;
	public GameObject pClubTab;
	public GameObject pLeagueTab;
	public Material pClubOn;
	public Material pClubOff;
	public Material pLeagueOn;
	public Material pLeagueOff;
	
	// レジェンド称号変更
	public GameObject m_LegendSelectTitle;
	public CLegendTitleHistory m_legendHistory;
	/// <summary>
	/// True while the legend title window is open. Both tab handlers ignore clicks while it is set;
	/// the OK, cancel and user-refresh paths clear it.
	/// </summary>
	private bool m_isLegendTitle;

	// ニックネームリスト.
	public ScrollList m_nickNameList;
	
	// ボタンクリック可能にするか.クリックしたらFalseにする
	private bool fButtonClick;
	
	/// <summary>
	/// Current login flow step. It starts at NULL (0), so nothing runs until the login button is
	/// pressed.
	/// </summary>
	private STATE procState;
	
	public NewsView newsView;
	private static string LOGIN_URL = DomainDefine.HTTPS_s3_ap_northeast_1_amazonaws_com + "bucket-example/news/loginbonus/index.htm";
	private static string LOGIN_URL_STA = DomainDefine.HTTPS_s3_ap_northeast_1_amazonaws_com + "sta-bucket-example/news/loginbonus/index.htm";
	private static string LOGIN_URL_DEV = DomainDefine.HTTPS_s3_ap_northeast_1_amazonaws_com + "sta-bucket-example/news/loginbonus/index.htm";
	/// <summary>
	/// Page the login flow opens; it keeps this default until SetUpLoginUrl replaces it in Start.
	/// </summary>
	private string strURL = LOGIN_URL_DEV;
	
	//派遣中選手
	private OwnedFootballerData dispatchFootballerData;


    /// <summary>
    /// チーム能力表示.
    /// </summary>
    public GameObject teamPowerWindowObj;
    
    /// <summary>
    /// レジェンド称号表示.
    /// </summary>
    public GameObject legendTitleWindowObj;
    
	void Awake ()
	{
		GameStateManager.SetUseFullScreen( false );
	    // リーグ戦成績
		leagueRecordView.SetupView( GameStateManager.LeagueMatchState.Value.Values.ToList().ToArray() );

		// リーグ戦成績対戦相手
		var datalist = GameStateManager.LeagueMatchHistory.Value.ToArray();
		// History entries beyond PANEL_MAX (30) are dropped, so the history view, and the indices
		// its taps use, cover at most the first 30 entries.
		var newDatalist = new List<LeagueMatchHistory>();

		if ( datalist != null )
		{
			for ( int i = 0; i < datalist.Length; ++i )
			{
				//ステータス似表示するの数を超えたら
				if( i >= PANEL_MAX )
				{
					break;
				}
				
				newDatalist.Add( datalist[i] );
			}
		}
		
		leagueRecordHistoryView.SetupView( newDatalist.ToArray() );
		
		//派遣中選手の表示
		GetDispatchPlayer();    //派遣中の選手

		//レジェンド称号が使用可能かチェックする
		if (GameStateManager.IsEnableLegendMission() == true)
		{
			//レジェンド称号UI
			legendTitleWindowObj.SetActive(true);
		}
		else
		{
			legendTitleWindowObj.SetActive(false);
		}

		//カメラの設定
		CameraUtility.setupCamera();
		
		//レジェンド称号ウィンドウを開けている状態か.
		m_isLegendTitle = false;
		
	}


	void Start ()
	{
        // The address is chosen here, before any login click can reach the CONFIRM_INIT step,
        // which opens strURL.
        SetUpLoginUrl();
	    UpdateView();
	    GameStateManager.SetupBlinkGacha();
	}
	

	void Update ()
	{
	    // Each frame advances at most one step. CONFIRM_INIT opens the page and moves to WEBVIEW,
	    // WEBVIEW polls until the news view closes, and LOGIN_BONUS shows the dialog once and
	    // returns to NULL.
	    switch ( this.procState )
	    {
	        case STATE.CONFIRM_INIT:
	            newsView.Open( strURL );
	            this.procState = STATE.WEBVIEW;
	            break;
	        case STATE.WEBVIEW:
	            if ( !newsView.IsOpen() )
	            {
	                procState =  STATE.LOGIN_BONUS;
	            }
	            break;
	        case STATE.LOGIN_BONUS:
                LoginShowInfo();
	            procState = STATE.NULL;
	            break;
	    }
	}


    public void SetUpLoginUrl()
    {
        // The static addresses are overwritten with values from the URL data manager, so the
        // initializers above only serve until this runs.
        LOGIN_URL     = UrlWebViewDataManager.GetLoginBonus( false );
        LOGIN_URL_STA = UrlWebViewDataManager.GetLoginBonus( true );
        LOGIN_URL_DEV = UrlWebViewDataManager.GetLoginBonus( true );

        // Non-test servers use the address fetched with false; the stage server and other test
        // servers both use the one fetched with true.
        if ( !NetworkDefine.IS_TEST_SERVER )
        {
            strURL =  LOGIN_URL;
        }
        else if ( NetworkDefine.IS_STAGE_SERVER )
        {
            strURL =  LOGIN_URL_STA;
        }
        else
        {
            strURL =  LOGIN_URL_DEV;
        }
    }
    
    private void LoginShowInfo()
    {
        var user = GameStateManager.UserData.Value;
        // チュートリアル終えていたら.
        if (user.IsCompletedTutorial())
        {
            // The bonus dialog is started only once the tutorial is complete; otherwise the flow
            // ends without one.
            GameStateManager.StartLoginBonusDialog();
        }
    }
	public void UpdateView ()
	{
		var data = GameStateManager.UserData.Value;
		// Without cached user data, every label keeps its scene value.
		if ( data == null )
		{
			return;
		}

		// クラブ名
		clubNameView.Text = data.club_name;
		string text;

		// クラブレベル
		int supporter_total = data.clubLevelData.supporter_cnt;			// 次のレベルに必要なサポーター数
		// Below the maximum level the text shows the supporters still needed; for example, 100
		// needed with 40 gathered shows 60. At the maximum level only the level is shown.
		if (data.level < ManagerBase<ClubLevelDataManager, ClubLevelData>.Instance.LevelMax)
		{
			text = string.Format( TextDataManager.Change("C_TOP_LABEL_LEVEL_VALUE"), data.level, supporter_total - data.level_supporter_cnt );
		}
		else
		{
			text = string.Format( TextDataManager.Change("C_TOP_LABEL_LEVEL_VALUE_MAX"), data.level );
		}
		clubLevelView.Text = text;


		// ゲージ
		float parcent = (float)data.level_supporter_cnt / (float)supporter_total;
		// The gauge fill is the share of this level's supporters gathered so far: 40 of 100 gives
		// 0.4.
		clubExpMeterProgress.Progress = parcent;
		

		// Each club detail value is prefixed with the same localized separator text.
		string separator = TextDataManager.Change("C_TOP_LABEL_SEPARATOR");
		
		// フレンドID;
		text = separator + data.invitation_id;
		inviteIDValue.Text = text;

		// リーグ名
		text = separator + ManagerBase<LeagueDataManager, LeagueData>.Get( data.league_id ).name;
		leagueValue.Text = text;

		// 地域名
		text = separator + ManagerBase<HometownDataManager, HometownData>.Get( data.hometown_id ).name;
		hometownValue.Text = text;

		// フットボーラーランク
		int footballer_total = GameStateManager.OwnedFootballerData.Value.Count;			// 現在持っているフットボーラー数
		text = separator + string.Format( 
			TextDataManager.Change("C_TOP_LABEL_OWNED_FOOTBALLER_VALUE"),
			footballer_total,
			data.max_footballer_cnt );
		footballerValue.Text = text;

		// サポーター数
		text = separator + string.Format( 
			TextDataManager.Change("C_TOP_LABEL_SUPPORTER_VALUE"),
			data.supporter_cnt );
		supporterValue.Text = text;
		
		// フレンド数
		text = separator + string.Format( 
			TextDataManager.Change("C_TOP_LABEL_FRIEND_VALUE"),
			data.friend_count );
		friendValue.Text = text;
		
		// フレンドポイント
		text = separator + string.Format( 
			TextDataManager.Change("C_TOP_LABEL_FRIENDPOINT_VALUE"),
			data.greeting_point );
		friendPointValue.Text = text;
		
		// ログイン日数
		text = separator + string.Format( 
			TextDataManager.Change("C_TOP_LABEL_LOGINE_DAY_VALUE"),
			GameStateManager.TotalLoginData.Value[0] );
		loginDayValue.Text = text;
		
		//-----

		// 地域名
		labelLeagueRankingArea.Text = ManagerBase<HometownDataManager, HometownData>.Get( data.hometown_id ).name;
		
		// 国内初期化
		labelLeagueRankingCountry.Text = TextDataManager.Change("C_TOP_LABEL_RANKING_COUNTRY");

		// 順位
		var cupInfo = GameStateManager.CupInfo.Value;
		string rank = string.Empty;
		// Both rankings start as the out-of-rank text. Each is replaced only by a positive rank
		// from CupInfo, so a rank of 0 or a null CupInfo shows out of rank.
		rank = TextDataManager.Change("C_CUP_VALUE_RANK_OUT");
		valueLeagueRankingArea.Text = rank;
		valueLeagueRankingCountry.Text = rank;
		
		if ( cupInfo != null )
		{
			// 地域名
			if ( cupInfo.league_ranking_in_hometown > 0 )
			{
				rank = string.Format( TextDataManager.Change("C_TOP_VALUE_RANK"), cupInfo.league_ranking_in_hometown );
				valueLeagueRankingArea.Text = rank;
			}
			
			// 国内
			if ( cupInfo.league_ranking > 0 )
			{
				rank =  string.Format( TextDataManager.Change("C_TOP_VALUE_RANK"), cupInfo.league_ranking );
				valueLeagueRankingCountry.Text = rank;
			}
		}
		
		
		// エンブレム
		var emblemData = ManagerBase<EmblemDataManager, EmblemData>.Get( data.emblem_id );
		imageLeagueRankingEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
		

		// チーム能力
		teamPowerValue.Text =  string.Empty + GetTeamTotal();
		
		
		

		// An empty nickname shows the default legend nickname text; callbackGetUser applies the
		// same rule after a nickname change.
		if (string.IsNullOrEmpty(data.nickname))
		{
			m_nickNameLabel.Text = LegendTextDataManager.Change("DEFAULT_NICKNAME");
		}
		else
		{
			m_nickNameLabel.Text = data.nickname;
		}
	}
	
	/// <summary>.
	/// チーム能力値の取得.
	/// </summary>
	/// <returns>The team total.</returns>
	public int GetTeamTotal()
	{
		// The total is the keeper's own total plus, for each owned footballer placed in the field
		// player list, its total and, when formation data exists, its formation bonus.
		int total = 0;
		var fieldPlayers = Formation.GetFormationData();
		
		if ( GameStateManager.OwnedFootballerData.Value != null )
		{
			var teamData  = GameStateManager.TeamData.Value;
			
			// キーパーデータ取得
			OwnedFootballerData keeperData = null;
			// Finds the owned footballer whose id matches the team's keeper id. If none matches,
			// the keeper adds nothing and the bonuses get a keeper defense of 0.
			foreach( OwnedFootballerData tmpData in GameStateManager.OwnedFootballerData.Value.Values )
			{
				if( tmpData.id == teamData.user_footballer_id_keeper )
				{
					keeperData = tmpData;
					total = keeperData.GetTotal();
					break;
				}
			}
			
			// 全選手から合計を計算
			int tmp = 0;
			
			// Bonuses are added only when the formation data has at least one entry.
			var useBonusData = ( GameStateManager.FomationData.Value.Count > 0 );
			
			// A footballer counts only if it appears in the team's field player list; its position
			// there is passed to the bonus calculation.
			foreach ( var data in GameStateManager.OwnedFootballerData.Value.Values )
			{
				// フィールドプレイヤーのindex取得
				var index = GetTeamFieldPlayerIndex( data );
				
				// フィールドプレイヤーに選手が存在したら
				if ( index >= 0 )
				{
					total += data.GetTotal();
					
					// フォーメーションボーナスの計算
					if ( useBonusData == true )
					{
						total += FieldPlayer.GetBonusTotalPoint( 
							data, 
							teamData,
						    index, 
						    keeperData != null ? keeperData.dynamicData.defense : 0 );
					}
					
					++tmp;
				}
			}	
		}
		
		return total;
	}
	
	// チーム選手のIndexを返す
	public int GetTeamFieldPlayerIndex( OwnedFootballerData _data )
	{
		// Returns the position of the first field player slot holding this footballer's id. It
		// returns -1 when the footballer, the team data or the slot list is null, or when no slot
		// matches.
		int index = -1;
		
		if ( _data != null && GameStateManager.TeamData.Value != null )
		{
			var playerIdList = GameStateManager.TeamData.Value.fieldPlayers;
			
			if ( playerIdList == null )
			{
				return index;	
			}
			
			for ( int i = 0; i < playerIdList.Length; ++i )
			{
				if ( _data.id == playerIdList[i] )
				{
					index = i;
					break;
				}
			}
		}

		return index;
	}

	/// <summary>
	/// クラブ切り替えボタン(スイッチ式).
	/// </summary>
	public void OnClickClubTab()
	{
		// Tab switches are ignored while the login page or the legend title window is open.
		if ( newsView.IsOpen() )
		{
			return;
		}
		
		if (m_isLegendTitle)
		{
			return;
		}
		
		// Show the club detail panel and hide the panel manager, then swap the tab materials to
		// mark the club tab as selected.
		pClubDetail.SetActive( true );
		pPanelManager.SetActive( false );
		
		pClubTab.renderer.material = pClubOn;
		pLeagueTab.renderer.material = pLeagueOff;
	}

	/// <summary>
	/// リーグ切り替えボタン(スイッチ式).
	/// </summary>
	public void OnClickLeagueTab()
	{
		if ( newsView.IsOpen() )
		{
			return;
		}
		
		if (m_isLegendTitle)
		{
			return;
		}
		
		pClubDetail.SetActive( false );
		pPanelManager.SetActive( true );

		pClubTab.renderer.material = pClubOff;
		pLeagueTab.renderer.material = pLeagueOn;
	}

	/// <summary>
	/// ログインボタン
	/// </summary>
	public void OnClickLoginBonus()
	{
	    // A click while the page is already open is ignored, so the page is not opened twice; a
	    // click at any other step restarts the flow at CONFIRM_INIT.
	    if ( this.procState == STATE.WEBVIEW )
        {
            return;
        }
        this.procState = STATE.CONFIRM_INIT;
	}
	
	/// <summary>
	/// エンブレム変更ボタン
	/// </summary>
	public void OnButtonClickEmblemChange()
	{
		// ２回押し防止
		if ( fButtonClick )
		{
			return;	
		}
		
		// Flag the inventory scene to jump to emblems, then change scene. fButtonClick stays set,
		// so later presses on this screen do nothing.
		GameStateManager.IsJumpItemEmblem = true;
		GameStateManager.GotoScene( GameScene.Inventory, false );
		fButtonClick = true;
	}
	
	/// <summary>
	/// 派遣選手を取得
	/// </summary>
	private void GetDispatchPlayer()
	{
		var cupHelperUserList = new List<int>();
		UserData user = GameStateManager.UserData.Value;
		if ( user != null )
		{
			// The request lists only the current user's id, or is sent with an empty list when no
			// user data is cached.
			cupHelperUserList.Add( user.id );
		}		
		new MessageGetUserCupHelperFootballer( cupHelperUserList,CallGetDisPatchSelect ).Send();
	}
	
	/// <summary>
	/// 派遣中選手リストで返ってきた値を格納
	/// </summary>
	private bool CallGetDisPatchSelect( Network.Message message )
	{
		if ( !message.IsSuccess )
		{
			return false;
		}
		
		// Only the first helper entry is read. Its footballer id is kept only when is_cup_helper
		// is 1; otherwise the id stays 0 for the local lookup.
		long userfId = 0L;
		Network.MessageGetUserCupHelperFootballer rMessage = ( Network.MessageGetUserCupHelperFootballer )message;
		if ( rMessage.CupHelperList != null )
		{
			userfId = rMessage.CupHelperList[0].user_footballer.id;
			
			if ( rMessage.CupHelperList[0].user_footballer.is_cup_helper != 1 )
			{
				userfId = 0L;
			}
		}
		
		//検索
		dispatchFootballerData = GetUserFootBaller( userfId );
		
		// The dispatched footballer's name label is cleared when no owned footballer matches.
		if( dispatchFootballerData != null )
		{
			pDispatchName.text = dispatchFootballerData.commonData.name;
		}
		else
		{
			pDispatchName.text = string.Empty;
		}
		return true;
	}
	
	/// <summary>
	/// 派遣中選手　選手リスト検索
	/// </summary>
	/// <param name="userFootBaller_id">User footBaller_id.</param>
	public OwnedFootballerData GetUserFootBaller( long userFootBaller_id )
	{
		if ( GameStateManager.OwnedFootballerData.Value != null )
		{
			// Linear search over the owned footballers; returns the first one with a matching id,
			// or null.
			foreach( OwnedFootballerData toData in GameStateManager.OwnedFootballerData.Value.Values )
			{
				if( toData.id == userFootBaller_id )
				{
					return toData;
				}
			}
		}
		return null;
	}
	
	//--------------------------
	// レジェンド称号関連
	//--------------------------
	
	public void OnClickLegendTitle()
	{
		// Opening the title window hides the panel manager and sets m_isLegendTitle, which locks
		// the tab buttons until the window closes. The nicknames are then loaded into the history
		// list by a network request.
		m_LegendSelectTitle.SetActive( true );
		pPanelManager.SetActive( false );
		
		m_isLegendTitle = true;
		
		pClubTab.renderer.material = pClubOn;
		pLeagueTab.renderer.material = pLeagueOff;
		
		//ニックネーム取得
		var msg = new Network.MessageGetNickNames( callBackNickNames );
		msg.Send();
	}

	/// <summary>
	/// ニックネーム取得 End
	/// </summary>
	public bool callBackNickNames( Network.Message in_message )
	{
	     if (!in_message.IsSuccess)
	    {
	        return false;
	    }
		
		Network.MessageGetNickNames msg = in_message as Network.MessageGetNickNames;
		
		//データ一つ一つに入れる
	    Network.CNickNameData DEFAULT_NICKNAME = new Network.CNickNameData();
	    DEFAULT_NICKNAME.id = 0;
	    DEFAULT_NICKNAME.nickname = LegendTextDataManager.Change("DEFAULT_NICKNAME");
	    DEFAULT_NICKNAME.updated_at = string.Empty;

		// A default entry with id 0 and the default nickname text goes first, and the server
		// nicknames follow shifted by one, so two server names give three entries.
		List<Network.CNickNameData> l_newData = new List<Network.CNickNameData>();
		for ( int i=0; i<(msg.m_nickNameList.Count+1); ++i )
		{
		    if ( i == 0 )
		    {
		        l_newData.Add(DEFAULT_NICKNAME);
		        continue;
		    }

			l_newData.Add( msg.m_nickNameList[i-1] );
		}

		m_legendHistory.setupView( l_newData.ToArray() );
		m_legendHistory.resetListPos();
		
		return true;
	}
	
	/// <summary>
	/// レジェンド称号更新 OK
	/// </summary>
	public void OnClickLegendButtonOK()
	{
		// Only a selection that differs from the user's current nickname id is saved; choosing the
		// current one just closes the window.
		Network.CNickNameData l_nickNmeData = m_legendHistory.getCNickName();
		UserData user = GameStateManager.UserData.Value;
		
		//前回と違ったらニックネームを変更する
		if ( l_nickNmeData.id != user.user_nickname_id )
		{
			new Network.MessageSaveNickName( callbackTest, l_nickNmeData.id ).Send();			
		}
		else
		{
			m_LegendSelectTitle.SetActive( false );
			pPanelManager.SetActive( false );	
			pClubTab.renderer.material = pClubOn;
			pLeagueTab.renderer.material = pLeagueOff;
			m_isLegendTitle = false;
		}
	}
	
	
	/// <summary>
	/// ユーザーのデータ取得
	/// </summary>
	public bool callbackTest( Network.Message in_message )
	{
		// After the save reply the user is fetched again, so callbackGetUser shows the nickname
		// from freshly stored user data.
		new Network.MessageGetUser( callbackGetUser ).Send();
		return true;
	}
	
	/// <summary>
	/// ユーザーデータ取得 End
	/// </summary>
	public bool callbackGetUser( Network.Message in_message )
	{
		// Store the fetched user first, so the nickname label below reads the updated data.
		GameStateManager.UserData.SetupData( in_message );
		m_LegendSelectTitle.SetActive( false );
		pPanelManager.SetActive( false );
		
		UserData data = GameStateManager.UserData.Value;
		
		pClubTab.renderer.material = pClubOn;
		pLeagueTab.renderer.material = pLeagueOff;
		m_isLegendTitle = false;
		
		if ( string.IsNullOrEmpty(data.nickname) )
		{
			m_nickNameLabel.Text = LegendTextDataManager.Change("DEFAULT_NICKNAME");
		}
		else
		{
			m_nickNameLabel.Text = data.nickname;
		}
		return true;
	}
	
	/// <summary>
	/// レジェンド称号キャンセル
	/// </summary>
	public void OnClickLegendButtonCancel()
	{
		// Cancel leaves the same state as OK: window and panel manager hidden, club tab marked as
		// selected, and the tab lock released.
		m_LegendSelectTitle.SetActive( false );
		pPanelManager.SetActive( false );
		pClubTab.renderer.material = pClubOn;
		pLeagueTab.renderer.material = pLeagueOff;
		m_isLegendTitle = false;
	}
}
