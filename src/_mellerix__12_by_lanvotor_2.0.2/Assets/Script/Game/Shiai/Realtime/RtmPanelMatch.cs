/*
 * Drives the pre-match screen of a realtime match and builds the match when the player starts it.
 * Each time the parent RealtimeMatchScene brings this panel in, Setup fills both clubs' labels
 * from the scene's InfoDesc and the user data, loads the award data for the match, and restarts
 * the countdown. While the panel is current, Update compares the user's match points with the last
 * seen value and switches between the after-match and cannot-play captions. OnClickMatchStart uses
 * the cost and award data that Setup stored, instantiates the game prefab, gives it the opponent
 * team and loads the next scene. RealtimeMatchClubData is a separate holder for a club's uniforms
 * and players: SetUpUniform packs the uniform fields into two objects, and
 * GetRealtimeMatchCorrection adds up player stats into one power value.
 */
using UnityEngine;

using Legend.Scene.GamePlay;

/// <summary>
/// Must sit on a child of the object that holds RealtimeMatchScene. Awake reads that component from
/// transform.parent, and a missing one leaves mRealtimeMatchScene null, so the SetBringCallback
/// call throws.
/// </summary>
public class RtmPanelMatch : MonoBehaviour {
	public UIPanel mPanel;
	public RtmLabelAliasMatch mLabelAlias;
	public RtmObjectAliasMatch mObjectAlias;

	public GameObject mTheGamePrefab;

	/// <summary>
	/// Copied from InfoDesc.matchCost in Setup. It is both shown as the needed cost and subtracted
	/// in UpdateGameCost.
	/// </summary>
	int mNeedGameCost;
	/// <summary>
	/// Last match_point value that was drawn, so Update can skip redrawing when nothing changed.
	/// </summary>
	int mCurrentGameCost;
	/// <summary>
	/// Match points left after paying mNeedGameCost, or the current points unchanged during a
	/// rematch. A negative value marks the match as unaffordable.
	/// </summary>
	int mAfterGameCost;

	/// <summary>
	/// Created once in Awake and restarted by every Setup, so it must exist before the first bring
	/// callback runs.
	/// </summary>
	RtmLeftTime mRtmLeftTime = null;

	#region 初期化

	//----------------------------------------------------------------------
	// 初期化
	//----------------------------------------------------------------------
	void Awake() {
		//リスナ登録
		mRealtimeMatchScene = transform.parent.gameObject.GetComponent<RealtimeMatchScene>();
		// Setup is tied to the bring callback, not to Start, so the labels, cost and timer are
		// rebuilt every time the scene shows this panel again.
		mRealtimeMatchScene.SetBringCallback( RealtimeMatchScene.PanelId.Panel_Match, delegate( UIPanelBase panel ) {
			this.Setup();
		} );

		// The countdown is built here, once, from the alias prefab and anchor. Setup later only
		// calls Startup on it.
		mRtmLeftTime = RtmLeftTime.Create(
			mObjectAlias.RtmLeftTimePrefab, mObjectAlias.LeftTimeAnchor,
			Color.red, Label.Align.Center );
	}
	
	//----------------------------------------------------------------------
	// オブジェクトの破棄
	//----------------------------------------------------------------------
	void OnDestroy() {
		// エンブレムを削除
		mObjectAlias.EraseEmblem();
	}

	#endregion

	#region 内部更新

	//----------------------------------------------------------------------
	// 開始
	//----------------------------------------------------------------------
	void Start() {
	}
	
	//----------------------------------------------------------------------
	// 更新
	//----------------------------------------------------------------------
	void Update() {
		// Cost labels refresh only while this panel is the scene's current panel. Hidden panels do
		// no work each frame.
		if( mRealtimeMatchScene.IsCurrentPanel( mPanel ) == false ) {
			return;
		}

		// Called without force, so the labels are rewritten only when match_point differs from
		// mCurrentGameCost.
		UpdateGameCost();
	}

	#region 引数データの取得

	// 内部引数データ
	RealtimeMatchScene mRealtimeMatchScene;
	/// <summary>
	/// Set by Setup. OnClickMatchStart reads every award value from it, so the start button depends
	/// on Setup having run at least once.
	/// </summary>
	RealtimeMatchBetItemsData mRealtimeMatchData;

	//----------------------------------------------------------------------
	// セットアップ
	//----------------------------------------------------------------------
	void Setup() {
		//クップ名
		mLabelAlias.CupName = mRealtimeMatchScene.InfoDesc.roomName;

		mLabelAlias.RegulationName = mRealtimeMatchScene.InfoDesc.regulationName;
		
		//自クラブ情報
		UserData myClub = GameStateManager.UserData.Value;
		mLabelAlias.PlayerClubName = myClub.club_name;
		// An empty or null nickname falls back to the localized default name, not a blank label.
		if( string.IsNullOrEmpty( myClub.nickname ) ) {
			mLabelAlias.PlayerNickName = LegendTextDataManager.Change("DEFAULT_NICKNAME");
		} else {
			mLabelAlias.PlayerNickName = myClub.nickname;
		}
		// Builds the level label as the localized level caption, a space, then the number. For
		// example, level 12 gives "<caption> 12".
		mLabelAlias.PlayerClubLevel = string.Format( "{0} {1}", TextDataManager.Change("C_SELFTRAINING_LABEL_LV"), myClub.level );
		
		//相手クラブ情報
		int enemyDomainID = -1;
		int enemyEmblemID = -1;
		// NPC opponents come from opponentNpc and always show the default nickname. User opponents
		// come from opponentUser.user.
		if( mRealtimeMatchScene.InfoDesc.opponentType == OpponentType.NpcTeam ) {
			NpcClubData clubNpc = mRealtimeMatchScene.InfoDesc.opponentNpc;
			mLabelAlias.EnemyClubName = clubNpc.name;
			mLabelAlias.EnemyNickName = LegendTextDataManager.Change("DEFAULT_NICKNAME");
			mLabelAlias.EnemyClubLevel = string.Format( "{0} {1}", TextDataManager.Change("C_SELFTRAINING_LABEL_LV"), clubNpc.level );
			enemyEmblemID = clubNpc.emblem_id;
		} else {
			// For user opponents the nickname, level and both icon IDs are taken from the
			// opponent's UserData.
			OpponentData opponent = mRealtimeMatchScene.InfoDesc.opponentUser;
			UserData clubUser = opponent.user;
			mLabelAlias.EnemyClubName = clubUser.club_name;
			if( string.IsNullOrEmpty( clubUser.nickname ) ) {
				mLabelAlias.EnemyNickName = LegendTextDataManager.Change("DEFAULT_NICKNAME");
			} else {
				mLabelAlias.EnemyNickName = clubUser.nickname;
			}
			mLabelAlias.EnemyClubLevel = string.Format( "{0} {1}", TextDataManager.Change("C_SELFTRAINING_LABEL_LV"), clubUser.level );
			enemyDomainID = clubUser.domain_id;
			enemyEmblemID = clubUser.emblem_id;
		}

		// 称号セットアップ
		mObjectAlias.SetupDomainIcon( myClub.domain_id, enemyDomainID );
		// エンブレムセットアップ
		mObjectAlias.SetupEmblem( myClub.emblem_id, enemyEmblemID );

		//大会データを取得
		mRealtimeMatchData = RealtimeMatchBetItemsDataManager.GetBetItemDataFromBetItemCnt(
				mRealtimeMatchScene.InfoDesc.regulationType,
				mRealtimeMatchScene.InfoDesc.betItemCount
			);
		
		//試合に必要な試合力を取得しておく
		mNeedGameCost = mRealtimeMatchScene.InfoDesc.matchCost;
		// The forced update below redraws even when match_point equals mCurrentGameCost from an
		// earlier visit, or from the default 0. Without force, the new needed cost would not reach
		// the after-cost label.
		mLabelAlias.NeededGameCost = mNeedGameCost;

		// 試合力表示の更新
		UpdateGameCost( true );

		// 戦力短縮チケットが有効な場合は表示を切り替える
		if( GameStateManager.IsRealtimeMatchRematch ) {
			// In a rematch the needed-cost widget and its children are hidden. The caption is
			// replaced with the rematch text and moved to a fixed x position, keeping its y and z.
			GameStateManager.DeactivateChildren( mLabelAlias.mNeededGameCost.gameObject, false );
			mLabelAlias.mNeededGameCost.gameObject.SetActiveRecursively( false );
			mLabelAlias.mLabelNeededGameCost.Text = TextDataManager.Change( "C_REALTIME_MATCH_REMATCH_CAPTION" );
			Vector3 vec = mLabelAlias.mLabelNeededGameCost.gameObject.transform.position;
			mLabelAlias.mLabelNeededGameCost.gameObject.transform.position = new Vector3( 98f, vec.y, vec.z );
		}

		// 残り時間の設定
		mRtmLeftTime.Startup(
			mRealtimeMatchScene.InfoDesc.fixedLeftTime,
			StopWatch.LapTime( RealtimeMatchScene.SW_ID_REALTIME_MATCH ),
			TextDataManager.Change( "C_REALTIME_MATCH_TIME_LEFT_TIME_CAPTION" ) );
	}

	//----------------------------------------------------------------------
	// 試合力の更新
	//----------------------------------------------------------------------
	void UpdateGameCost( bool isForce = false ) {
		// 最新データを見
		UserData userData = GameStateManager.UserData.Value;
		// Worked example: needed 30 and match_point 100 gives an after value of 70, so the after
		// captions show 70. A match_point of 20 gives -10, so only the cannot-play caption shows.
		if( isForce || mCurrentGameCost != userData.match_point ) {
			mCurrentGameCost = userData.match_point;
			mLabelAlias.CurrentGameCost = mCurrentGameCost;

			// 戦力短縮チケットが有効な場合は保持した戦力で計算
			if( GameStateManager.IsRealtimeMatchRematch ) {
				// A rematch charges nothing, so the after value equals the current points. It is
				// negative only if match_point itself is negative.
				mAfterGameCost = mCurrentGameCost;
			} else {
				mAfterGameCost = mCurrentGameCost - mNeedGameCost;
			}
			// Zero counts as playable. The three captions are switched together so that only one
			// of the two states is visible.
			if( mAfterGameCost < 0 ) {
				mLabelAlias.CantPlayMatchCapActive = true;
				mLabelAlias.AfterGameCostActive = false;
				mLabelAlias.AfterGameCostCapActive = false;
			} else {
				mLabelAlias.CantPlayMatchCapActive = false;
				mLabelAlias.AfterGameCostActive = true;
				mLabelAlias.AfterGameCostCapActive = true;
				mLabelAlias.AfterGameCost = mAfterGameCost;
			}
		}
	}

	#endregion

	#region スタートボタン

	//----------------------------------------------------------------------
	// 試合開始ボタンを押下
	//----------------------------------------------------------------------
	public void OnClickMatchStart() {
		// お金が足りなければ先に進まない
		if( GameStateManager.IsRealtimeMatchRematch == false ) {
			// The cost step is skipped entirely in a rematch. When StartProcess returns false the
			// handler returns before anything is instantiated, and the panel stays as it was.
			if( !CostProcess.StartProcess( CostProcess.CostType.Match, mNeedGameCost, true ) ) {
				return;
			}
		}

		// The prefab is placed at the origin with no rotation. Its TheGame component is filled in
		// below before the scene change.
		GameObject theGameObject = Instantiate( mTheGamePrefab, Vector3.zero, Quaternion.identity ) as GameObject;
		
		#region TheGame設定

		// The prefab must carry a TheGame component, because every field below is written through
		// this reference.
		TheGame theGame = theGameObject.GetComponent<TheGame>();

		//必須入力項目
		theGame.gameCost = mNeedGameCost;

		//ゲーム設定
		theGame.matchType = TheGame.MatchType.RealtimeMatch;
		// A realtime match is always set up as a home game with the yaocho flag off.
		theGame.isHomeGame = true;

		//スタジアムID(スタジアムがある施設情報を選択していない)
		theGame.stadiumID = StadiumId;

		//八長フラグ
		theGame.isYaocho = false;

		// The experience, supporter and game-point awards come straight from the bet-item data
		// that Setup looked up by regulation type and bet item count.
		theGame.award_win_exp = mRealtimeMatchData.award_win_exp;
		theGame.award_lose_exp = mRealtimeMatchData.award_lose_exp;
		theGame.award_draw_exp = mRealtimeMatchData.award_draw_exp;
		theGame.award_win_supporter_cnt = mRealtimeMatchData.award_win_supporter_cnt;
		theGame.award_lose_supporter_cnt = mRealtimeMatchData.award_lose_supporter_cnt;
		theGame.award_draw_supporter_cnt = mRealtimeMatchData.award_draw_supporter_cnt;
		// The finish experience and the league ID are always zero for this match type.
		theGame.award_finish_exp = 0; //マスター指定無し
		theGame.league_id = 0; //リーグ情報指定しない

		theGame.award_game_point = mRealtimeMatchData.award_game_point;

		//ライバルチームを生成して登録
		Team opponentTeam;
		// Local shorthand for the scene's InfoDesc. The branch condition below still reads it
		// through the scene, which gives the same object.
		RealtimeMatchScene.InfoDescription infoDesc = mRealtimeMatchScene.InfoDesc;
		if( mRealtimeMatchScene.InfoDesc.opponentType == OpponentType.NpcTeam ) {
			opponentTeam = OpposingTeamManager.InstantiateNPCTeam(
				infoDesc.opponentNpc, infoDesc.npcFormationId ).GetComponent<Team>();
			// GameResult gets a domain of 0 for NPC opponents, while Setup used -1 for the same
			// case when it drew the icons.
			GameResult.opponentEmblemID = infoDesc.opponentNpc.emblem_id;
			GameResult.opponentDomainID = 0;
		} else {
			// For user opponents the whole OpponentData goes to OpposingTeamManager. The icon IDs
			// for GameResult come from its user.
			UserData userData = infoDesc.opponentUser.user;
			opponentTeam = OpposingTeamManager.InstantiateOpposingTeam(
				infoDesc.opponentUser ).GetComponent<Team>();
			GameResult.opponentEmblemID = userData.emblem_id;
			GameResult.opponentDomainID = userData.domain_id;
		}
		#endregion

		//登録に成功したら次のシーンを呼ぶ
		if( opponentTeam != null ) {
			// The three deck and team-edit flags, and the load of the "Blank" scene, happen only
			// when the opponent team's Team component was found.
			GameStateManager.IsRealtimeMatchDeckRegulationCheck = true;
			GameStateManager.IsRealtimeMatchDeckShowRemainTime = true;
			GameStateManager.IsRealtimeMatchTeamEdit = true;

			GameStateManager.LoadLevelAndEffect( "Blank" );
		}
	}

	#endregion
	#endregion

	#region 内部情報

	/// <summary>
	/// Looked up again on every read. The user's current club level selects a ClubLevelData record,
	/// and that record's stadium_id is returned.
	/// </summary>
	int StadiumId {
		get {
			int myClubLevel			= GameStateManager.UserData.Value.level;
			ClubLevelData clvData	=
				ClubLevelDataManager.Get( myClubLevel );
			return clvData.stadium_id;
		}
	}
	
	#endregion

	#region ボタンイベント

	//----------------------------------------------------------------------
	// 戻るボタンを押下
	//----------------------------------------------------------------------
	public void OnClickBack() {
		// Returns to the tournament panel. Coming back here later runs Setup again through the
		// bring callback.
		mRealtimeMatchScene.BringIn( RealtimeMatchScene.PanelId.Panel_Tournament );
	}
	#endregion
}

/// <summary>
/// Plain data holder for one realtime-match club: its ID, name, level, emblem, field and keeper
/// uniform parts, and eleven player IDs. field_uniform and keeper_uniform stay null until
/// SetUpUniform is called.
/// </summary>
public class RealtimeMatchClubData
{
	public int id;                              	/** リアルタイム戦チームID */
	public string name;                         	/** リアルタイム戦チーム名 */
	public string description;                  	/** リアルタイム戦チーム名（id）の説明文 */
	public int level;                            	/** レベル */
	public int emblem_id;                        	/** エンブレムID */
	public PlayerAvatarType field_player_type;  	/** フィールド選手プレイヤータイプ */
	public int field_shirt_id;                   	/** フィールド選手シャツID */
	public int field_shirt_color_id;             	/** フィールド選手シャツ色ID */
	public int field_pants_id;                   	/** フィールド選手パンツID */
	public int field_pants_color_id;             	/** フィールド選手パンツ色ID */
	public int field_socks_id;                   	/** フィールド選手靴下パンツID */
	public int field_socks_color_id;             	/** フィールド選手靴下色ID */
	public int field_shoes_id;                   	/** フィールド選手シューズID */
	public int field_shoes_color_id;             	/** フィールド選手シューズ色ID */
	public int field_gloves_id;                  	/** フィールド選手グローブID */
	public int field_gloves_color_id;            	/** フィールド選手グローブ色ID */
	public int field_number_id;                  	/** フィールド選手背番号ID */
	public PlayerAvatarType keeper_player_type;   /** キーパープレイヤータイプ */
	public int keeper_shirt_id;                   /** キーパーシャツID */
	public int keeper_shirt_color_id;             /** キーパーシャツ色ID */
	public int keeper_pants_id;                   /** キーパーパンツID */
	public int keeper_pants_color_id;             /** キーパーパンツ色ID */
	public int keeper_socks_id;                   /** キーパー靴下パンツID */
	public int keeper_socks_color_id;             /** キーパー靴下色ID */
	public int keeper_shoes_id;                   /** キーパーシューズID */
	public int keeper_shoes_color_id;             /** キーパーシューズ色ID */
	public int keeper_gloves_id;                  /** キーパーグローブID */
	public int keeper_gloves_color_id;            /** キーパーグローブ色ID */
	public int keeper_number_id;                  /** キーパー背番号ID */

	/// <summary>
	/// IDs 1 to 10 are outfield players and footballer_id_keeper is the goalkeeper.
	/// GetRealtimeMatchCorrection looks each one up in PcFootballerDataManager.
	/// </summary>
	public int footballer_id1;	/** 選手ID 1 */
	public int footballer_id2;	/** 選手ID 2 */
	public int footballer_id3;	/** 選手ID 3 */
	public int footballer_id4;	/** 選手ID 4 */
	public int footballer_id5;	/** 選手ID 5 */
	public int footballer_id6;	/** 選手ID 6 */
	public int footballer_id7;	/** 選手ID 7 */
	public int footballer_id8;	/** 選手ID 8 */
	public int footballer_id9;	/** 選手ID 9 */
	public int footballer_id10;	/** 選手ID 10 */
	public int footballer_id_keeper;	/** 選手ID GK */

	// 計算されたユニフォーム情報
	public UniformAvatarInfomation field_uniform;
	/// <summary>
	/// Filled only by SetUpUniform. Each call replaces both objects.
	/// </summary>
	public UniformAvatarInfomation keeper_uniform;

	/// <summary>
	/// ユニフォーム情報の設定
	/// </summary>
	public void SetUpUniform() {
		// フィールド
		field_uniform = new UniformAvatarInfomation();
		// Field-player values are copied one to one. Changing the source fields later does not
		// affect field_uniform until SetUpUniform runs again.
		field_uniform.player_type		= field_player_type ;  	/** フィールド選手プレイヤータイプ */
		field_uniform.shirt_id			= field_shirt_id ;                   	/** フィールド選手シャツID */
		field_uniform.shirt_color_id	= field_shirt_color_id ;             	/** フィールド選手シャツ色ID */
		field_uniform.pants_id			= field_pants_id ;                   	/** フィールド選手パンツID */
		field_uniform.pants_color_id	= field_pants_color_id ;             	/** フィールド選手パンツ色ID */
		field_uniform.socks_id			= field_socks_id ;                   	/** フィールド選手靴下パンツID */
		field_uniform.socks_color_id	= field_socks_color_id ;             	/** フィールド選手靴下色ID */
		field_uniform.shoes_id			= field_shoes_id ;                   	/** フィールド選手シューズID */
		field_uniform.shoes_color_id	= field_shoes_color_id ;             	/** フィールド選手シューズ色ID */
		field_uniform.gloves_id			= field_gloves_id ;                  	/** フィールド選手グローブID */
		field_uniform.gloves_color_id	= field_gloves_color_id ;            	/** フィールド選手グローブ色ID */
		field_uniform.number_id			= field_number_id;                  	/** フィールド選手背番号ID */

		// キーパー
		keeper_uniform = new UniformAvatarInfomation();
		// The keeper uniform is built the same way as the field uniform, from the keeper_* fields.
		keeper_uniform.player_type		= keeper_player_type ;   /** キーパープレイヤータイプ */
		keeper_uniform.shirt_id			= keeper_shirt_id ;                   /** キーパーシャツID */
		keeper_uniform.shirt_color_id	= keeper_shirt_color_id ;             /** キーパーシャツ色ID */
		keeper_uniform.pants_id			= keeper_pants_id ;                   /** キーパーパンツID */
		keeper_uniform.pants_color_id	= keeper_pants_color_id ;             /** キーパーパンツ色ID */
		keeper_uniform.socks_id			= keeper_socks_id ;                   /** キーパー靴下パンツID */
		keeper_uniform.socks_color_id	= keeper_socks_color_id ;             /** キーパー靴下色ID */
		keeper_uniform.shoes_id			= keeper_shoes_id ;                   /** キーパーシューズID */
		keeper_uniform.shoes_color_id	= keeper_shoes_color_id ;             /** キーパーシューズ色ID */
		keeper_uniform.gloves_id		= keeper_gloves_id ;                  /** キーパーグローブID */
		keeper_uniform.gloves_color_id	= keeper_gloves_color_id ;            /** キーパーグローブ色ID */
		keeper_uniform.number_id		= keeper_number_id ;                  /** キーパー背番号ID */
	}

	/// <summary>
	/// Written only by GetRealtimeMatchCorrection and 0 until it runs. The method returns nothing,
	/// so callers read the result here.
	/// </summary>
	public int RealtimeMatchPlayerPow;
	/// <summary>
	/// リアルタイム戦補正値の取得（試合力相当のもの）
	/// </summary>
	public void GetRealtimeMatchCorrection()
	{
		PcFootballerData tmpPlayerData;
		int totalPower;
		// Each outfield player adds nine stats: kick, heading, finish, assist, control, defense,
		// speed, toughness and stamina. The first player starts the total and the other nine add
		// to it.
		tmpPlayerData = PcFootballerDataManager.GetPcFootBaller( footballer_id1 ); 
		totalPower = 
						tmpPlayerData.kick + 
						tmpPlayerData.heading + 
						tmpPlayerData.finish + 
						tmpPlayerData.assist + 
						tmpPlayerData.control + 
						tmpPlayerData.defense + 
						tmpPlayerData.speed + 
						tmpPlayerData.toughness + 
						tmpPlayerData.stamina
					;
		tmpPlayerData = null;
		tmpPlayerData = PcFootballerDataManager.GetPcFootBaller( footballer_id2 ); 
		totalPower += 
						tmpPlayerData.kick + 
						tmpPlayerData.heading + 
						tmpPlayerData.finish + 
						tmpPlayerData.assist + 
						tmpPlayerData.control + 
						tmpPlayerData.defense + 
						tmpPlayerData.speed + 
						tmpPlayerData.toughness + 
						tmpPlayerData.stamina
					;
		tmpPlayerData = null;
		tmpPlayerData = PcFootballerDataManager.GetPcFootBaller( footballer_id3 ); 
		totalPower += 
						tmpPlayerData.kick + 
						tmpPlayerData.heading + 
						tmpPlayerData.finish + 
						tmpPlayerData.assist + 
						tmpPlayerData.control + 
						tmpPlayerData.defense + 
						tmpPlayerData.speed + 
						tmpPlayerData.toughness + 
						tmpPlayerData.stamina
					;
		tmpPlayerData = null;
		tmpPlayerData = PcFootballerDataManager.GetPcFootBaller( footballer_id4 ); 
		totalPower += 
						tmpPlayerData.kick + 
						tmpPlayerData.heading + 
						tmpPlayerData.finish + 
						tmpPlayerData.assist + 
						tmpPlayerData.control + 
						tmpPlayerData.defense + 
						tmpPlayerData.speed + 
						tmpPlayerData.toughness + 
						tmpPlayerData.stamina
					;
		tmpPlayerData = null;
		tmpPlayerData = PcFootballerDataManager.GetPcFootBaller( footballer_id5 ); 
		totalPower += 
						tmpPlayerData.kick + 
						tmpPlayerData.heading + 
						tmpPlayerData.finish + 
						tmpPlayerData.assist + 
						tmpPlayerData.control + 
						tmpPlayerData.defense + 
						tmpPlayerData.speed + 
						tmpPlayerData.toughness + 
						tmpPlayerData.stamina
					;
		tmpPlayerData = null;
		tmpPlayerData = PcFootballerDataManager.GetPcFootBaller( footballer_id6 ); 
		totalPower += 
						tmpPlayerData.kick + 
						tmpPlayerData.heading + 
						tmpPlayerData.finish + 
						tmpPlayerData.assist + 
						tmpPlayerData.control + 
						tmpPlayerData.defense + 
						tmpPlayerData.speed + 
						tmpPlayerData.toughness + 
						tmpPlayerData.stamina
					;
		tmpPlayerData = null;
		tmpPlayerData = PcFootballerDataManager.GetPcFootBaller( footballer_id7 ); 
		totalPower += 
						tmpPlayerData.kick + 
						tmpPlayerData.heading + 
						tmpPlayerData.finish + 
						tmpPlayerData.assist + 
						tmpPlayerData.control + 
						tmpPlayerData.defense + 
						tmpPlayerData.speed + 
						tmpPlayerData.toughness + 
						tmpPlayerData.stamina
					;
		tmpPlayerData = null;
		tmpPlayerData = PcFootballerDataManager.GetPcFootBaller( footballer_id8 ); 
		totalPower += 
						tmpPlayerData.kick + 
						tmpPlayerData.heading + 
						tmpPlayerData.finish + 
						tmpPlayerData.assist + 
						tmpPlayerData.control + 
						tmpPlayerData.defense + 
						tmpPlayerData.speed + 
						tmpPlayerData.toughness + 
						tmpPlayerData.stamina
					;
		tmpPlayerData = null;
		tmpPlayerData = PcFootballerDataManager.GetPcFootBaller( footballer_id9 ); 
		totalPower += 
						tmpPlayerData.kick + 
						tmpPlayerData.heading + 
						tmpPlayerData.finish + 
						tmpPlayerData.assist + 
						tmpPlayerData.control + 
						tmpPlayerData.defense + 
						tmpPlayerData.speed + 
						tmpPlayerData.toughness + 
						tmpPlayerData.stamina
					;
		tmpPlayerData = null;
		tmpPlayerData = PcFootballerDataManager.GetPcFootBaller( footballer_id10 ); 
		totalPower += 
						tmpPlayerData.kick + 
						tmpPlayerData.heading + 
						tmpPlayerData.finish + 
						tmpPlayerData.assist + 
						tmpPlayerData.control + 
						tmpPlayerData.defense + 
						tmpPlayerData.speed + 
						tmpPlayerData.toughness + 
						tmpPlayerData.stamina
					;
	
		tmpPlayerData = null;
		// The keeper adds a different set of five stats: jump, toughness, saving, stamina and
		// defense.
		tmpPlayerData = PcFootballerDataManager.GetPcFootBaller( footballer_id_keeper ); 
		totalPower += 
						tmpPlayerData.jump + 
						tmpPlayerData.toughness + 
						tmpPlayerData.saving + 
						tmpPlayerData.stamina + 
						tmpPlayerData.defense 
					;
		// Worked example: ten outfielders each summing 450 and a keeper summing 250 give 4500 +
		// 250 = 4750.
		RealtimeMatchPlayerPow = totalPower;
		
		return;
	}
}
