/*
 * Enforces team-building regulations for several match types and marks players who break them.
 * Once Init has supplied a TeamManager and the team reports it is set up, Update loads the
 * regulation for the current matchType. Each SetUp method runs again on every frame until its data
 * field becomes non-null. After that, each frame refreshes the cost label and draws NG marks for
 * rarity or nationality-group violations on the pitch, bench and lineup list. IsLimitCheck runs
 * the setup again and tests each rule in a fixed order, showing a warning dialog for the first
 * failure. For legend missions, setup records a changed formation, and SaveLegendFormationId then
 * asks whether to save it, leading to either the save request or the game start.
 */
using UnityEngine;
using Miladex.Bfb.Network;
using Network;
/// <summary>
/// 制限管理
/// </summary>
public class DeckLimit : MonoBehaviour {

	// コスト制限
	static readonly int STATING_MENBER_NUM = 11;
	/// <summary>
	/// 7 * 11 = 77. Update substitutes this whenever deck_cost is 0, so the cost label always shows
	/// a nonzero limit.
	/// </summary>
	static readonly int DEFAULT_MAX_DECK_COST = 7 * STATING_MENBER_NUM;
	public TeamManager teamManager;
	public int nationality_group_id;
	/// <summary>
	/// A value of 0 means no cost limit in IsLimitCheck, because of its deck_cost &gt; 0 guard.
	/// Update replaces 0 with 77 for display, and the next setup may reset it to 0 again.
	/// </summary>
	public int deck_cost = 0;
	public int nowCost;// 現在の選手の合計レアリティ
	public int nowMaxRarity;//現在の選手の最大のレアリティ
	public int nowBarcodeNum;//現在のバーコード選手の人数
	public int nowLegendNum;//現在の伝説バーコード選手の人数
	public int nowNationalityNum;//現在の条件の国籍選手の人数
	public int nowFriendPlayerNum;//現在のFRIEND選手の人数
	// レアリティ制限
	public int max_rarities = 0;//設定	
	//バーコード選手制限
	public int min_barcode = 0;//最低
	//伝説選手制限
	public int max_legend = 0;//最大
	/// <summary>
	/// Used only when positive. IsLimitCheck then requires at least 11 - nationality_foreigner
	/// players of this nationality; for example, an allowance of 2 needs 9.
	/// </summary>
	public int nationality = 0;//指定国籍
	public int nationality_foreigner = 0;//指定国籍以外
	/// <summary>
	/// FRIEND選手制限
	/// </summary>
	public int limit_friendsPlayer = TeamManager.SUB_PLAYER_NUM;
	public int max_friends = 0;//最大
	public CupScheduleData _cupData;
	public NightCupScheduleData _nightCupData;
	public int cup_schedule_id = 0;
	public int award_footballer1 = 0;
	public int award_footballer2 = 0;
	public bool award_check;//賞品選手設定（呼び出しfalseにすること）
	/// <summary>
	/// True makes the award checks look at owned and inbox stock and turns on the rare-legend
	/// checks. False checks whether the award players are in the lined-up team.
	/// </summary>
	public bool match_mode;//TRUE:DATAROOM FALSE:THEGRAME
	/// <summary>
	/// A nonzero value turns on IsChackRareLegendDialog for that rarity, and only when match_mode
	/// is true.
	/// </summary>
	public int rare7_legend_num = 0; //レア7伝説人数
	public int rare6_legend_num = 0;//レア6伝説人数
	public int rare5_legend_num = 0;//レア5伝説人数
	public TheGame.MatchType matchType = TheGame.MatchType.RepresentationGame; // 試合の種類
	/// <summary>
	/// The four slots match the stage's mission_type_id1 to mission_type_id4.
	/// </summary>
	public LegendMissionTypesData[] pMissionData = new LegendMissionTypesData[4];//伝説ミッションの条件データ
	/// <summary>
	/// Filled from the front with only formation and cost missions, leaving later slots empty. All
	/// four are always passed as format arguments to the mission-condition dialog.
	/// </summary>
	string[] mission_name = new string[4];
	public LegendInfo InfoData;
	private int[] mission = new int[4];
	public LegendMissionsData pLegendData;//伝説ミッションデータ
	/// <summary>
	/// Mission ids from 1 to 1099 are formation missions: the id minus 1000 must equal
	/// formation_id. Ids from 1101 to 1999 are cost missions: the id minus 1100 becomes the cost
	/// limit. Ids 1100 and 2000 match neither range.
	/// </summary>
	private const int MISSION_FORMATION = 1000;
	private const int MISSION_STAR = 1100;
	private const int MISSION_STAR_END = 2000;
	/// <summary>
	/// Assigned only when a formation mission is found. While it is 0, IsLimitCheck skips the
	/// formation rule.
	/// </summary>
	public int check_formation;//フォーメーションの値
	public int formation_id = 0;//フォーメーションの設定値
	/// <summary>
	/// Set when legend setup sees a changed formation. Cleared by either save result dialog or by
	/// the "no" callback.
	/// </summary>
	public bool f_formation;//フォーメーションの変更check
	public string formation_name = "";//フォーメーションの名前用

	// Realtime Match
	public RegulationInfo pRealtimeMatchRegulationInfo;
	public TournamentRegulation pRealtimeMatchTournamentRegulation;

	public TheGame game;// theGame呼び出し用
	void Start () {
	}

	/// <summary>
	/// Must be called before anything else happens; until then Update returns at once.
	/// </summary>
	public void Init(TeamManager _teamManager){
		teamManager = _teamManager;
	}

	void OnEnable () {

	}

	/// <summary>
	/// Cached result of CheckAllPlayerInNationarityGroup from the latest setup. It starts true so
	/// the group rule passes before any setup.
	/// </summary>
	bool isAllPlayerInNationarityGroup = true;
	public void Update () {
		if (teamManager == null) {
			return;
		}
		// Each branch loads only while its data field is null. A failed lookup, or an early
		// return, leaves it null, so the setup is tried again on the next frame.
		if (matchType == TheGame.MatchType.RepresentationGame) {
			if (_cupData == null && teamManager.teamSetUp) {
				SetUpParam();
			}
		} else if (matchType == TheGame.MatchType.NightRepresentationGame) {
			if (_nightCupData == null && teamManager.teamSetUp) {
				SetUpNightCupParam ();
			}
		} else if (matchType == TheGame.MatchType.LegendMission) {
			if (pLegendData == null && teamManager.teamSetUp) {
				SetUpLegendMissionParam();
			}
		} else if (matchType == TheGame.MatchType.RealtimeMatch) {
			if (pRealtimeMatchTournamentRegulation == null && teamManager.teamSetUp) {
				SetUpRealtimeMatchParam();
			}
		} else {
			// default
		}

		if (deck_cost == 0){
			deck_cost = DEFAULT_MAX_DECK_COST;
		}
		
		//制限オーバーの選手はマーク表示（4体代用でここで）
		if (teamManager.playerTeam != null){
			// A local copy, so the legend-mission display can show 77 for the opponent without
			// changing the deck_cost that IsLimitCheck uses.
			int maxCost = deck_cost;
			if(teamManager.playerTeam.IsExistPlayerScript())
			{nowCost = teamManager.playerTeam.GetMaxRearityCost();}

			if(teamManager.opposingTeam != null){
				// While the opposing team is displayed, nowCost is overwritten with the opponent's
				// cost. The setup methods recompute it from the player team.
				if(teamManager.nowShowing == teamManager.opposingTeam){
					if(teamManager.opposingTeam.IsExistPlayerScript())
					{
						nowCost = teamManager.opposingTeam.GetMaxRearityCost();
						// 伝説バトルなら最大コストで正しく表示されるように調整
						if (matchType == TheGame.MatchType.LegendMission) {
							maxCost = DEFAULT_MAX_DECK_COST;
						}
					}
				}
			}
			
			teamManager.SetupCostLabel (nowCost,maxCost);
			if(teamManager.nowShowing == teamManager.playerTeam){
				// Marks are redrawn only while the player team is shown and a rarity cap or
				// nationality group applies; otherwise the marks keep their last state.
				if(0 < max_rarities || 0 < nationality_group_id) {
					//pitch(positionは21から順に見ているので）
					pitchBenchNGMarkDraw(teamManager.playerTeam.goalKeeper, teamManager.keeperNGMark.gameObject);
					//ベンチ
					if(teamManager.playerTeam.fieldPlayers != null){
						// fieldPlayers and fieldPlayersNGMark are indexed together, so both need
						// FIELD_PLAYER_NUM entries.
						for(int i = 0; i<TeamManager.FIELD_PLAYER_NUM; i++){
							pitchBenchNGMarkDraw(teamManager.playerTeam.fieldPlayers[i], teamManager.fieldPlayersNGMark[i].gameObject);
						}
					}
					if (teamManager.playerTeam.subPlayers != null){
						for(int i = 0; i<TeamManager.SUB_PLAYER_NUM; i++){
							pitchBenchNGMarkDraw(teamManager.playerTeam.subPlayers[i], teamManager.subMembersNGMark[i].gameObject);
						}
					}
					
					
					
					//ベンチリスト
					LineUpListNGMarkDraw();
				}
			}
		}
	}
	
	//試合のpitchベンチ用のNGマークを描く。
	private void pitchBenchNGMarkDraw(GameObject playerObject, GameObject playerModelObject) {
		// Unity's bool conversion on GameObject skips empty or destroyed slots.
		if(playerObject){
			// Players are either FieldPlayer or GoalKeeper, so the second component is tried when
			// the first is absent.
			Player player = playerObject.GetComponent<FieldPlayer>();
			if(player){
				
			}else{
				player = playerObject.GetComponent<GoalKeeper>();
				if(player){
				}
			}
			//レアリティ制限を守っているか（0：制限なし）、国籍制限を守っているか
			if((0 < max_rarities && max_rarities < player.rarityCount) || !NationalityGroupsDataManager.IsInNationaltyGroup(nationality_group_id, player.nationalityID)) {
				// The mark object and its children are shown on a violation and hidden otherwise.
				GameStateManager.DeactivateChildren(playerModelObject,true);
				playerModelObject.SetActiveRecursively(true);
			} else {
				GameStateManager.DeactivateChildren(playerModelObject,false);
				playerModelObject.SetActiveRecursively(false);
			}
		}
	}
	
	//リストのNGマーク
	private void LineUpListNGMarkDraw() {
		if(teamManager.startingLinups.list != null){
			
			PlayerListItem playeritem = null;
            // The count is read once before the loop.
            for (int i = 0, count = teamManager.startingLinups.list.Count; i < count; i++)
			{
                playeritem = teamManager.startingLinups.list.GetItem(i).gameObject.GetComponent<PlayerListItem>();
				if(playeritem!= null){
					Player player = null;
					// The component type is chosen by the object's tag, and the same violation
					// rule as the pitch marks is applied.
					if (playeritem.currentPlayer.tag == "Field Player"){
						player = playeritem.currentPlayer.GetComponent<FieldPlayer>();
					} else if (playeritem.currentPlayer.tag == "Goal Keeper"){
						player = playeritem.currentPlayer.GetComponent<GoalKeeper>();
					}
					//条件を満たしているか	
					if ((0 < max_rarities && max_rarities < player.rarityCount) || !NationalityGroupsDataManager.IsInNationaltyGroup(nationality_group_id, player.nationalityID)){
						playeritem.RegulationNGMarkDraw(true);
					}else{
						playeritem.RegulationNGMarkDraw(false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 初期セットアップ
	/// </summary>
	private void SetUpParam() {
		if (teamManager.playerTeam == null){
			return;
		}
		// Without a schedule id nothing loads, and _cupData stays null.
		if (cup_schedule_id == 0) {
			return;
		}

		//重複防止の為に進行データから参照
		_cupData = CupScheduleDataManager.Get (cup_schedule_id);

		// Limits are reset before the lookup, so a missing regulation leaves no cost limit and no
		// rarity cap.
		deck_cost = 0;
		nowCost = teamManager.playerTeam.GetMaxRearityCost();
		nowMaxRarity = teamManager.playerTeam.GetMaxRearity();
		max_rarities = 0;
		//バーコード選手情報ゲット
		nowBarcodeNum = teamManager.playerTeam.GetBarcodeFootBallerNum();
		//伝説情報ゲット
		nowLegendNum = teamManager.playerTeam.GetLegendNum();
		//フレンド情報ゲット
		nowFriendPlayerNum = teamManager.playerTeam.GetFriendPlayerNum();
		if (_cupData != null) {
			CupRegulationData _data = CupRegulationDataManager.Get (_cupData.cup_regulation_id);
			if(_data != null) {
				nationality_group_id = _data.nationality_group_id;
				deck_cost = _data.deck_cost;
				max_rarities = _data.max_rarities;
				//バーコード選手
				min_barcode = _data.min_barcode;
				//国籍選手
				nationality = _cupData.nationality; //具体的なデータを参照（全体世界大会？以外もあるため）
				nationality_foreigner = _cupData.nationality_foreigner;
				//伝説
				max_legend = _data.max_legend;
				//FRIENDS
				max_friends = _data.max_friends;
				
				award_footballer1 = _cupData.award_footballer1;
				award_footballer2 = _cupData.award_footballer2;
				//shop伝説
				rare7_legend_num = _data.rare7_legend_num;
				rare6_legend_num = _data.rare6_legend_num;
				rare5_legend_num = _data.rare5_legend_num;
				//国籍
				if(nationality > 0){
					// Refreshed only for a positive nationality; otherwise the old count remains,
					// and IsLimitCheck ignores it.
					nowNationalityNum = teamManager.playerTeam.GetNationalityNum(nationality);
				}
			}
		}
		
		// Computed even when no regulation was found.
		isAllPlayerInNationarityGroup = teamManager.playerTeam.CheckAllPlayerInNationarityGroup(nationality_group_id);
	}

	//夜大会用セットアップ
	private void SetUpNightCupParam () {
		if (teamManager.playerTeam == null) {
			return;
		}
		if (cup_schedule_id == 0) {
			return;
		}
		_nightCupData = NightCupScheduleDataManager.Get(cup_schedule_id);
		// Only nationality_group_id, deck_cost, max_rarities and max_legend are set here.
		// min_barcode, nationality, the award players and the rare-legend counts keep whatever
		// values the component already holds.
		nationality_group_id = 0;
		deck_cost = 0;
		nowCost = teamManager.playerTeam.GetMaxRearityCost();
		nowMaxRarity = teamManager.playerTeam.GetMaxRearity();
		max_rarities = 0;
		//バーコード選手情報ゲット
		nowBarcodeNum = teamManager.playerTeam.GetBarcodeFootBallerNum();
		//伝説情報ゲット
		nowLegendNum = teamManager.playerTeam.GetLegendNum();
		//フレンド情報ゲット
		nowFriendPlayerNum = teamManager.playerTeam.GetFriendPlayerNum();
		if (_nightCupData != null) {
			NightCupRegulationData _data = NightCupRegulationDataManager.Get (_nightCupData.night_cup_regulation_id);
			//伝説
			max_legend = _data.max_legend;
		}
		isAllPlayerInNationarityGroup = teamManager.playerTeam.CheckAllPlayerInNationarityGroup(nationality_group_id);
	}

	//伝説ミッション用セットアップ
	private void SetUpLegendMissionParam() {
		if (teamManager.playerTeam == null){
			return;
		}
		// The current circle and stage from the game state select the stage data.
		InfoData = GameStateManager.LegendInfo.Value;
		pLegendData = LegendMissionsDataManager.GetStageData(InfoData.GetNowCircleId(), InfoData.stage_now);

		nationality_group_id = 0;
		//伝説
		max_legend = GameConstantDataManager.Get("MAX_LEGEND_FOOTBALLER").intValue;

		nowLegendNum = teamManager.playerTeam.GetLegendNum();

		int num = 0;

		mission[0] = pLegendData.mission_type_id1;
		mission[1] = pLegendData.mission_type_id2;
		mission[2] = pLegendData.mission_type_id3;
		mission[3] = pLegendData.mission_type_id4;

		// Cleared so that names from an earlier stage cannot appear in the dialog.
		mission_name[0] = "";
		mission_name[1] = "";
		mission_name[2] = "";
		mission_name[3] = "";

		for(int cnt = 0; cnt < 4 ; cnt++ ){
			pMissionData[cnt] = LegendMissionTypesDataManager.GetData(mission[cnt]);

			// Formation mission. If several are present, the last one wins.
			if(	mission[cnt] > 0 
			   && mission[cnt] < MISSION_STAR){
				check_formation = mission[cnt];
				mission_name[num] = LegendTextDataManager.Change("C_LEGEND_PIRIODO") + pMissionData[cnt].text;
				num++;
			}
			// Cost mission; for example, 1107 gives deck_cost 7. Without one, deck_cost keeps its
			// previous value.
			if(	mission[cnt] > MISSION_STAR 
			   && mission[cnt] < MISSION_STAR_END){
				deck_cost =  mission[cnt] - MISSION_STAR;
				mission_name[num] = LegendTextDataManager.Change("C_LEGEND_PIRIODO") + pMissionData[cnt].text;
				num++;
			}
		}
		nowCost = teamManager.playerTeam.GetMaxRearityCost();
		max_rarities = 0;
		//フォーメーション変更確認
		if(teamManager != null){
			// The new id is copied into the backup, so the next setup does not flag the same
			// change again. callFormationSave sends this backup.
			if(teamManager.pTeamBackUp.formation_id != teamManager.change_formation_id){
				//変更したのでフォーメーションidを仮で保管
				f_formation = true;
				teamManager.pTeamBackUp.formation_id = teamManager.change_formation_id;
			}
		}
		
		isAllPlayerInNationarityGroup = teamManager.playerTeam.CheckAllPlayerInNationarityGroup(nationality_group_id);
	}

	/// <summary>
	/// The regulation comes from game state. nationality and nationality_group_id are not taken
	/// from it and keep their current values.
	/// </summary>
	private void SetUpRealtimeMatchParam() {
		if (teamManager.playerTeam == null){
			return;
		}
		
		nowCost = teamManager.playerTeam.GetMaxRearityCost();
		nowMaxRarity = teamManager.playerTeam.GetMaxRearity();
		//バーコード選手情報ゲット
		nowBarcodeNum = teamManager.playerTeam.GetBarcodeFootBallerNum();
		//伝説情報ゲット
		nowLegendNum = teamManager.playerTeam.GetLegendNum();
		// 国籍
		nowNationalityNum = teamManager.playerTeam.GetNationalityNum(nationality);
		//フレンド情報ゲット
		nowFriendPlayerNum = teamManager.playerTeam.GetFriendPlayerNum();

		pRealtimeMatchTournamentRegulation = GameStateManager.RealtimeMatchTournamentRegulation;

		max_rarities = pRealtimeMatchTournamentRegulation.max_rarities;
		deck_cost = pRealtimeMatchTournamentRegulation.deck_cost;
		min_barcode = pRealtimeMatchTournamentRegulation.min_barcode;
		max_legend = pRealtimeMatchTournamentRegulation.max_legend;
		rare7_legend_num = pRealtimeMatchTournamentRegulation.rare7_legend_num;
		rare6_legend_num = pRealtimeMatchTournamentRegulation.rare6_legend_num;
		rare5_legend_num = pRealtimeMatchTournamentRegulation.rare5_legend_num;
		max_friends = pRealtimeMatchTournamentRegulation.max_friends;
		
		isAllPlayerInNationarityGroup = teamManager.playerTeam.CheckAllPlayerInNationarityGroup(nationality_group_id);
	}
	
	/// <summary>
	/// 賞品保持状態チェック
	/// </summary>
	/// <param name="playerId"></param>
	public PcFootballerData GetStockPlayer(int playerId) {
		// Linear search for the first PC-type owned footballer with this id. Returns its pcData,
		// or null if there is none.
		if (GameStateManager.OwnedFootballerData.Value != null) {
			foreach (OwnedFootballerData data in GameStateManager.OwnedFootballerData.Value.Values) {
				if (data.footballer_type == OwnedFootballerType.Pc && data.footballer_id == playerId) {
						return data.pcData;
				}
			}
		}
		return null;
	}
	
	//賞品選手の設定を確認する
	public bool IsChackAwardDialog(int award_footballer) {
		// Ids of 0 or less mean no award player and pass. Owning the player or having it in the
		// inbox fails, and the inbox wording takes priority.
		if (award_footballer > 0) {
			PcFootballerData award_player = GetStockPlayer (award_footballer);
			bool isInBoxFootball = GameStateManager.InBoxFootballerIDList.Contains (award_footballer);
			if (award_player != null || isInBoxFootball) {
				string message = TextDataManager.Change ("C_CUP_STOCK_AWARD_FOOT_BALLER");
				if(isInBoxFootball){
					message = TextDataManager.Change ("C_CUP_STOCK_AWARD_FOOT_BALLER_INBOX");
				}
				message = string.Format (message, PcFootballerDataManager.GetPcFootBaller (award_footballer).name);
				DialogManager.Instance.CallAppliDialog (message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (dialog, result) => {
				}, 0.0f);
				return false;
			}
		}
		return true;
	}

	//賞品選手の設定を確認する(試合前編成)
	public bool IsFieldAwardDialog(int award_footballer) {
		// Pre-match variant: a non-null name from the player team means the award player is lined
		// up, which fails.
		if (award_footballer > 0) {
			string award_player = null;
			if(teamManager.playerTeam != null)
			{award_player = teamManager.playerTeam.GetAwardPlayerName (award_footballer);}
			if (award_player != null) {
				string message = TextDataManager.Change ("C_CUP_SIGN_UP_STOCK_AWARD_FOOT_BALLER");
				message = string.Format (message, award_player);
				DialogManager.Instance.CallAppliDialog (message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (dialog, result) => {
				}, 0.0f);
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Runs the setup again, then checks in order: cost, rarity, formation mission, friend count,
	/// barcode minimum, legend cap, nationality, award players, rare legends and nationality group.
	/// Only the first failing rule shows a dialog and returns false.
	/// </summary>
	public bool IsLimitCheck() {
		if (matchType == TheGame.MatchType.RepresentationGame) {
			SetUpParam();
		} else if (matchType == TheGame.MatchType.NightRepresentationGame) {
			SetUpNightCupParam ();
		} else if (matchType == TheGame.MatchType.LegendMission) {
			SetUpLegendMissionParam();
		} else if (matchType == TheGame.MatchType.RealtimeMatch) {
			SetUpRealtimeMatchParam();
		}
		// For example, deck_cost 77 with nowCost 80 fails. In a legend mission the dialog lists
		// the mission conditions instead of the cost.
		if (deck_cost > 0 && nowCost > deck_cost) {
			if (matchType == TheGame.MatchType.LegendMission) {
				// Loads the dialog prefab from Resources and instantiates it with an OK button.
				// The local references are dropped before unloading unused assets.
				GameObject PictureAsset = Resources.Load("LegendMission/LegendDialog") as GameObject;
				GameObject button = Instantiate(PictureAsset) as GameObject;
				string s = "C_LEGEND_MISSION_CONDITION";
				LegendDialog d = button.GetComponent<LegendDialog>();
				s = string.Format(LegendTextDataManager.Change(s), mission_name[0] ,mission_name[1] ,mission_name[2] ,mission_name[3]);
				d.setTextLabel(s);
				d.setCallBack(null, null);
				d.ELegendDialogButtonType = eLegendDialogButtonType.OK;
				PictureAsset = null;button = null;d = null;
				Resources.UnloadUnusedAssets();
			} else {
				string message = TextDataManager.Change ("C_TEAM_MESSAGE_COST_OVER");
				message = string.Format (message, deck_cost);
				DialogManager.Instance.CallAppliDialog (message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (dialog, result) => {
				}, 0.0f);
			}
			return false;
		}
		if (max_rarities != 0 && nowMaxRarity > max_rarities) {
			string message = TextDataManager.Change("C_TEAM_MESSAGE_RARITY_OVER");
			message = string.Format(message, max_rarities);
			DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (dialog, result) => {
			}, 0.0f);
			return false;
		}
		// For example, formation_id 3 passes with check_formation 1003 and fails with 1004.
		if (check_formation != 0
		    && check_formation != (formation_id + MISSION_FORMATION)) {
			GameObject PictureAsset = Resources.Load("LegendMission/LegendDialog") as GameObject;
			GameObject button = Instantiate(PictureAsset) as GameObject;
			string s = "C_LEGEND_MISSION_CONDITION";
			LegendDialog d = button.GetComponent<LegendDialog>();
			s = string.Format(LegendTextDataManager.Change(s), mission_name[0] ,mission_name[1] ,mission_name[2] ,mission_name[3]);
			d.setTextLabel(s);
			d.setCallBack(null, null);
			d.ELegendDialogButtonType = eLegendDialogButtonType.OK;
			PictureAsset = null;button = null;d = null;
			Resources.UnloadUnusedAssets();
			return false;}
			if (limit_friendsPlayer >= 0 && 	nowFriendPlayerNum > limit_friendsPlayer){
						string message = TextDataManager.Change("C_TEAM_MESSAGE_FRIEND_OVER");
					message = string.Format(message, limit_friendsPlayer);
						DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (dialog, result) => {
				}, 0.0f);
						return false;
		}
		if (min_barcode > 0 && nowBarcodeNum < min_barcode) {
			string message = TextDataManager.Change("C_TEAM_MESSAGE_BARCODE_LIMIT");
			message = string.Format(message, min_barcode);
			DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (dialog, result) => {
			}, 0.0f);
			return false;
		}
		// There is no zero guard here, so a max_legend of 0 rejects any legend player.
		if (nowLegendNum > max_legend) {
			string message = TextDataManager.Change("C_TEAM_MESSAGE_LEGEND_OVER");
			message = string.Format(message, max_legend);
			DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (dialog, result) => {
			}, 0.0f);
			return false;
		}
		if (nationality > 0 && nowNationalityNum < STATING_MENBER_NUM
		    - nationality_foreigner) {
			NationalityData _data = NationalityDataManager.Get (nationality);
			string targetNationality = _data.name;
			string message = TextDataManager.Change ("C_TEAM_MESSAGE_NATIONALITY_LIMIT");
			// A positive foreign allowance switches to the helper wording. Both texts get the
			// nationality name and the allowance as arguments.
			if(nationality_foreigner > 0){ message = TextDataManager.Change ("C_TEAM_MESSAGE_NATIONALITY_HELPER_LIMIT");}
			message = string.Format (message, targetNationality, nationality_foreigner);
			DialogManager.Instance.CallAppliDialog (message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (dialog, result) => {
			}, 0.0f);
			return false;
		}

		//賞品選手の設定の確認
		if (match_mode == true) {
			if( !IsChackAwardDialog(award_footballer1)){
				return false;
			}
			if( !IsChackAwardDialog(award_footballer2)){
				return false;
			}
			
		} else {
			//試合前編成の場合
			if( !IsFieldAwardDialog(award_footballer1)){
				return false;
			}
			if( !IsFieldAwardDialog(award_footballer2)){
				return false;
			}
		}

		//レア伝説上限チェック
		if (match_mode == true) {
			if( rare7_legend_num > 0 ){
				if( !IsChackRareLegendDialog(7,rare7_legend_num)){
					return false;
				}
			}
			if( rare6_legend_num > 0 ){
				if( !IsChackRareLegendDialog(6,rare6_legend_num)){
					return false;
				}
			}
			if( rare5_legend_num > 0 ){
				if( !IsChackRareLegendDialog(5,rare5_legend_num)){
					return false;
				}
			}
		}

		//国籍グループのチェック
		if (0 < nationality_group_id && false == isAllPlayerInNationarityGroup) {
			DialogManager.Instance.CallAppliDialog (TextDataManager.Change ("C_TEAM_NATIONALITY_GROUP_REGULATION_WARNING"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (dialog, result) => {
				return;
			}, 0.0f);
			return false;
		}
		return true;
	}

	//レアリティ伝説選手チェック
	public int GetRareFootballerNum(int rare){
		// Counts owned PC footballers that have the legend flag set and a rarity_id equal to rare.
		int num = 0;
		if (GameStateManager.OwnedFootballerData.Value != null) {
			foreach (OwnedFootballerData data in GameStateManager.OwnedFootballerData.Value.Values) {
				if (data.footballer_type == OwnedFootballerType.Pc && data.pcData.legend == (int)PcFootballerData.LEGEND_FLAG.Valid 
				    && data.pcData.rarity_id == rare) {
					num++;
				}	
			}
		}
		return num;
	}
	
	//規定枚数のチェック
	public bool IsChackRareLegendDialog(int rare,int legend_num){
		int check_num;
		int inbox = 0;
		// Only rarities 5, 6 and 7 have inbox counts; any other rarity uses 0.
		if(rare == 5){
			inbox = GameStateManager.InBoxRare5LegendNum;
		}else if(rare == 6){
			inbox = GameStateManager.InBoxRare6LegendNum;
		}else if(rare == 7){
			inbox = GameStateManager.InBoxRare7LegendNum;
		}
		
		check_num = GetRareFootballerNum(rare);
		// Fails when owned or inbox count reaches legend_num; for example, a limit of 2 with 2
		// owned fails.
		if (check_num >= legend_num || legend_num <= inbox) {
			string message = TextDataManager.Change("C_CUP_STOCK_RARE_FOOT_BALLER");
			if (legend_num <= inbox) {
				message = TextDataManager.Change("C_CUP_STOCK_RARE_FOOT_BALLER_INBOX");
			}
			message = string.Format(message, rare,legend_num);
			DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (dialog, result) => {
			}, 0.0f);
			return false;
		}
		return true;
	}	

	//伝説の枚数オーバーチェック（試合前と試合中でこちらは試合前）
	public bool IsLegendMaxCheck(){
		// This local variable hides the field, so the field is left unchanged.
		int max_legend = GameConstantDataManager.Get("MAX_LEGEND_FOOTBALLER").intValue;
		if(teamManager.playerTeam != null){
			nowLegendNum = teamManager.playerTeam.GetLegendNum();
		}
		if (nowLegendNum > max_legend) {
			string message = TextDataManager.Change("C_TEAM_MESSAGE_LEGEND_OVER");
			message = string.Format(message, max_legend);
			DialogManager.Instance.CallAppliDialog(message, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (dialog, result) => {
			}, 0.0f);
			return false;
		}	
		return true;
	}
	
	//フォーメーションデータの保存
	public bool SaveLegendFormationId(){
		// A changed formation opens a yes/no dialog wired to the save and no-save callbacks. It
		// returns false so the caller does not proceed right away.
		if( f_formation ){
			GameObject PictureAsset = Resources.Load("LegendMission/LegendDialog") as GameObject;
			GameObject button = Instantiate(PictureAsset) as GameObject;
			string s = LegendTextDataManager.Change("C_LEGEND_CHANGE_FORMATION");
			LegendDialog d = button.GetComponent<LegendDialog>();
			d.setTextLabel(s);
			d.setCallBack(this.callFormationSave, this.callFormationSaveNo);		
			d.ELegendDialogButtonType = eLegendDialogButtonType.YESNO;
			PictureAsset = null;button = null;d = null;
			Resources.UnloadUnusedAssets();
			return false;
		}else{
			return true;
		}
	}
	/// <summary>
	/// Sends the backup team. The not-participating status shows the error dialog, while success
	/// stores the backup in game state and shows the confirmation. Every path clears IsStartGame.
	/// </summary>
	public void callFormationSave(){
		new MessageSaveLegendUserTeam(
			(Message message) => {
			MessageSaveLegendUserTeam apiResult = (MessageSaveLegendUserTeam)message;
			if(apiResult.status_Code == StatusCode.LEGEND_NOT_PARTICIPATION){
				ShowTheDialogueLegendFormationSaveError();
				GameStateManager.IsStartGame = false;
				return true;
			}else if (message.IsSuccess) {
				GameStateManager.SaveLegendTeamData(teamManager.pTeamBackUp);						
				ShowTheDialogueLegendFormationSave();
				GameStateManager.IsStartGame = false;
				return true;
			}
			GameStateManager.IsStartGame = false;
			return false;
		}, teamManager.pTeamBackUp).Send();
	}
	
	/// <summary>
	/// Both result dialogs clear f_formation, so SaveLegendFormationId returns true until another
	/// change is detected.
	/// </summary>
	private void ShowTheDialogueLegendFormationSave(){
		GameObject PictureAsset2 = Resources.Load("LegendMission/LegendDialog") as GameObject;
		GameObject button2 = Instantiate(PictureAsset2) as GameObject;
		string s2 = LegendTextDataManager.Change("C_LEGEND_CHANGE_FORMATION_OK");
		LegendDialog d2 = button2.GetComponent<LegendDialog>();
		d2.setTextLabel(s2);
		d2.setCallBack(null, null);		
		d2.ELegendDialogButtonType = eLegendDialogButtonType.OK;
		PictureAsset2 = null;button2 = null;d2 = null;
		Resources.UnloadUnusedAssets();
		f_formation = false;
	}
	
	private void ShowTheDialogueLegendFormationSaveError(){
		GameObject PictureAsset = Resources.Load("LegendMission/LegendDialog") as GameObject;
		GameObject button = Instantiate(PictureAsset) as GameObject;
		string s = LegendTextDataManager.Change("C_LEGEND_CHANGE_FORMATION_ERROR");
		LegendDialog d = button.GetComponent<LegendDialog>();
		d.setTextLabel(s);
		d.setCallBack(null, null);		
		d.ELegendDialogButtonType = eLegendDialogButtonType.OK;
		PictureAsset = null;button = null;d = null;
		Resources.UnloadUnusedAssets();
		f_formation = false;
	}
	
	/// <summary>
	/// Declining leaves the change unsaved and starts the game. If no TheGame exists, f_formation
	/// stays set.
	/// </summary>
	public void callFormationSaveNo(){
		game = FindObjectOfType(typeof(TheGame)) as TheGame;
		if(game != null){
			f_formation = false;
			game.StartingGame();
		}
	}
	
}
