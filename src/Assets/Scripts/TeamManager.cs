/*
 * Runs the team formation screen, which also serves as the pre-match locker room. Awake works out
 * which deck is being edited from the GameStateManager flags and the match type, and clones the
 * matching TeamData. It then either reuses an existing "Player Team" object or builds one from the
 * owned footballers, and fills a found "Opposing Team" if it has no keeper yet. Start places the
 * players on the pitch by formation, computes the totals, and builds the player list and the
 * formation list. nowShowing decides which team the list, the pitch labels and the totals reflect.
 * Outside a match, OnDestroy deactivates and resets the player team and clears every deck flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// チーム編成画面(試合前のロッカールームを兼ねる)
// 自チーム "Player Team" を選手データから作り、相手チーム "Opposing Team" に選手を入れる。
// ピッチ上の名前・ポジション表示、選手一覧、フォーメーション選択、戦力の合計を管理する。
public class TeamManager : MonoBehaviour
{
	/*--- 定数 ----*/
	public const int FIELD_PLAYER_NUM = 10;	// フィールドプレイヤーの人数
	/// <summary>
	/// Bench size. CreatePlayerTeam, UpdatePitchLabels and UpdatePlayerList all walk exactly this
	/// many bench slots.
	/// </summary>
	public const int SUB_PLAYER_NUM = 5;	// ベンチ(控え)の人数

	// 選手一覧の並び(見出し、GK、フィールド10人、見出し、ベンチ5人、見出し、リザーブ)
	private const int LIST_INDEX_KEEPER = 1;
	/// <summary>
	/// Rows are header 0, keeper 1, field players 2 to 11, bench header 12, bench 13 to 17, reserve
	/// header 18, and reserves from 19. UpdatePlayerList adds rows in this order, and ListIndexOf
	/// depends on it.
	/// </summary>
	private const int LIST_INDEX_FIELD = 2;
	private const int LIST_INDEX_BENCH = 13;
	private const int LIST_INDEX_RESERVE = 19;

	/// <summary>
	/// The tag values also serve as layer names in CreatePlayerObject.
	/// </summary>
	private const string FIELD_PLAYER_TAG = "Field Player";
	private const string GOALKEEPER_TAG = "Goal Keeper";

	// ピッチ上の配置(フォーメーション座標からの倍率、GUIカメラからの奥行き: PlayerGenerator と同じ)
	private const float PITCH_SCALE = 20f;
	/// <summary>
	/// Players are placed at this z offset from this object's position, with formation coordinates
	/// multiplied by PITCH_SCALE.
	/// </summary>
	private const float PITCH_DEPTH = 700f;

	/*--- 変数宣言 ----*/
	// チーム
	public Team playerTeam;		// 自チーム
	public Team opposingTeam;	// 相手チーム
	/// <summary>
	/// The team the list, pitch labels and totals show. Scouting switches it to the opposing team.
	/// </summary>
	public Team nowShowing;		// 表示中のチーム
	/// <summary>
	/// A clone of the team data taken in Awake. Later edits to the live team do not change it.
	/// </summary>
	public TeamData pTeamBackUp;	// 編成開始時のチームデータ(フォーメーション変更の保存用)
	/// <summary>
	/// Uses one-based IDs, while Team.SelectedFormationID is zero-based. SelectFormation stores
	/// index + 1 here.
	/// </summary>
	public int change_formation_id;	// 選択中のフォーメーションID(1から)

	// 状態
	public bool isUpdated = false;		// 編成を変更したか
	/// <summary>
	/// Set in Start once the player team exists.
	/// </summary>
	public bool teamSetUp = false;		// チームの準備ができたか
	public bool teamSignUp = false;		// カップのデッキ登録
	public bool teamNightCup = false;	// ナイトカップのデッキ登録
	public bool teamLegend = false;		// レジェンドのデッキ登録
	public bool teamRealtimeMatch = false;	// リアルタイムマッチのデッキ登録

	// 登録用のチームデータ
	public TeamData cupSaveTeamData;
	/// <summary>
	/// Each save team is filled only when its flag is set. Otherwise it stays null.
	/// </summary>
	public TeamData NightCupSaveTeamData;
	public TeamData LegendSaveTeamData;
	public TeamData RealtimeMatchSaveTeamData;

	// ピッチ上の表示
	public SpriteText keeperLabel;
	/// <summary>
	/// Entries left empty in the inspector are created by SetupPitchParts, which replaces these
	/// arrays.
	/// </summary>
	public SpriteText[] subMembersLabel = new SpriteText[SUB_PLAYER_NUM];
	public SpriteText[] fieldPlayersLabel = new SpriteText[FIELD_PLAYER_NUM];
	public PlayerPositionIcon[] subMembersIcons = new PlayerPositionIcon[SUB_PLAYER_NUM];
	public PlayerPositionIcon[] fieldPlayerIcons = new PlayerPositionIcon[FIELD_PLAYER_NUM];
	public PackedSprite keeperNGMark;
	public PackedSprite[] subMembersNGMark = new PackedSprite[SUB_PLAYER_NUM];
	public PackedSprite[] fieldPlayersNGMark = new PackedSprite[FIELD_PLAYER_NUM];
	public SpriteText totalLabel;	// チーム合計パラメーター
	public SpriteText bonusLabel;	// チーム合計ボーナス
	public SpriteText costLabel;	// レアリティコスト

	// 選手一覧
	public SelectStartingLinup startingLinups;
	public GameObject playerListItem;
	public GameObject startingLineupsLabel;
	public GameObject subLabel;
	public GameObject reserveLabel;

	// フォーメーション
	public FormationList formationList;	// 持っているフォーメーションの一覧
	public GameObject selectedFormationItem;

	public UIButton prefabScreenMask;	// 通信中などに画面を覆うマスク

	// ドラッグ中の表示
	public bool isDragIcon = false;
	public bool isDragKeeperIcon = false;
	/// <summary>
	/// -1 while no icon is being dragged.
	/// </summary>
	public int dragIconPositionID = -1;


	/*--- 初期化処理 ---*/
	void Awake()
	{
		// どの編成か
		teamSignUp = GameStateManager.IsDeckSignUp;
		teamNightCup = GameStateManager.IsNightCupDeck;
		teamLegend = GameStateManager.IsLegendDeck;
		// リアルタイム対戦の試合(RtmPanelMatch)も登録したチームで戦う
		TheGame game = FindObjectOfType(typeof(TheGame)) as TheGame;
		// The realtime deck is used either when its flag is set or when the running game is a
		// realtime match.
		teamRealtimeMatch = GameStateManager.IsRealtimeMatchDeck || (game != null && game.matchType == TheGame.MatchType.RealtimeMatch);

		// Must run before GetEditingTeamData, which returns the fields filled here.
		SetupSaveTeamData();
		// The pitch parts must exist before Start calls UpdatePitchLabels, which writes to every
		// slot.
		SetupPitchParts();

		TeamData teamData = GetEditingTeamData();
		// 代表戦(カップ)とレジェンドミッションの試合も登録したチームで戦う
		if (game != null && game.matchType == TheGame.MatchType.RepresentationGame)
		{
			// In a representation (cup) or legend match, the registered team replaces the edited
			// data whatever the deck flags say. It falls back to the normal team when nothing is
			// registered.
			teamData = CopyTeamData(GameStateManager.GetCupTeamData(), GameStateManager.TeamData.Value);
			teamData.ParamToWorkCup(true);
		}
		else if (game != null && game.matchType == TheGame.MatchType.LegendMission)
		{
			teamData = CopyTeamData(GameStateManager.GetLegendTeamData(), GameStateManager.TeamData.Value);
			teamData.ParamToWorkLegend(true);
		}
		if (teamData != null)
		{
			// Both the backup and change_formation_id come from the same data, and are left unset
			// when no team data exists.
			pTeamBackUp = teamData.Clone() as TeamData;
			change_formation_id = teamData.formation_id;
		}

		// 自チーム(後半前はシーンをまたいで残っている)
		GameObject playerTeamObj = GameObject.Find("Player Team");
		if (playerTeamObj != null)
		{
			playerTeam = playerTeamObj.GetComponent<Team>();
			ReadyForManagement(playerTeam);
		}
		else if (teamData != null)
		{
			playerTeam = CreatePlayerTeam(teamData);
		}

		// 相手チーム(試合の時だけ)
		GameObject opposingTeamObj = GameObject.Find("Opposing Team");
		if (opposingTeamObj != null)
		{
			opposingTeam = opposingTeamObj.GetComponent<Team>();
			// A missing keeper means the opponent has not been filled yet. A filled one came from
			// an earlier scene and is only readied.
			if (opposingTeam != null && opposingTeam.goalKeeper == null)
			{
				SetOpposingPlayers(opposingTeam);
			}
			else
			{
				ReadyForManagement(opposingTeam);
			}
			// The opponent is hidden until ScoutingOpposingTeam shows it.
			ShowTeam(opposingTeam, false);
		}

		nowShowing = playerTeam;
		isUpdated = false;
	}

	void Start()
	{
		// ポジションボーナスの表がまだなら読む
		if (Formation.positionBonus[0] == null)
		{
			// An empty first entry is taken to mean the formation tables are not loaded. They must
			// be loaded before PlaceTheTeam and the Positioning bonus calculation.
			Formation.GetFormationData();
		}
		if (playerTeam != null)
		{
			PlaceTheTeam(playerTeam);
			UpdateTheTotal(playerTeam);
		}
		if (opposingTeam != null && opposingTeam.goalKeeper != null)
		{
			PlaceTheTeam(opposingTeam);
			UpdateTheTotal(opposingTeam);
		}
		UpdatePlayerList();
		UpdateFormationList();
		// Read by other code as the signal that the team is ready.
		teamSetUp = (playerTeam != null);

		// 短縮チュートリアルの試合会場: 次の手順(試合開始ボタンの案内)へ
		if (ShortTutorialManager.IsExec())
		{
			ShortTutorialManager.StartTutorialEasy();
		}
	}

	void OnDestroy()
	{
		// 画面を出たらデッキ登録の指定を戻し、自チームを破棄する(試合の前後半では同じ編成のまま)
		TheGame theGame = FindObjectOfType(typeof(TheGame)) as TheGame;
		// Only when no TheGame exists, that is outside a match. During a match the team and flags
		// stay as they are for the second half.
		if (theGame == null)
		{
			if (playerTeam != null)
			{
				// Deactivated before the reset so that GameObject.Find, which skips inactive
				// objects, cannot pick it up during the next screen's Awake.
				playerTeam.gameObject.SetActive(false);	// 破棄は次の画面の初期化の後: それまで探されないように
				playerTeam.ResetTeamAndPlayers();
			}
			GameStateManager.IsDeckSignUp = false;
			GameStateManager.IsNightCupDeck = false;
			GameStateManager.IsLegendDeck = false;
			GameStateManager.IsRealtimeMatchDeck = false;
		}
	}

	// 登録用のチームデータを用意する(未登録ならいつものチームから)
	private void SetupSaveTeamData()
	{
		// The normal team is the fallback for every deck that has never been registered.
		TeamData baseData = GameStateManager.TeamData.Value;
		if (teamSignUp)
		{
			cupSaveTeamData = CopyTeamData(GameStateManager.GetCupTeamData(), baseData);
			if (cupSaveTeamData != null)
			{
				cupSaveTeamData.ParamToWorkCup(true);
			}
		}
		if (teamNightCup)
		{
			NightCupSaveTeamData = CopyTeamData(GameStateManager.GetNightCupTeamData(), baseData);
			if (NightCupSaveTeamData != null)
			{
				NightCupSaveTeamData.ParamToWorkNightCup(true);
			}
		}
		if (teamLegend)
		{
			LegendSaveTeamData = CopyTeamData(GameStateManager.GetLegendTeamData(), baseData);
			if (LegendSaveTeamData != null)
			{
				LegendSaveTeamData.ParamToWorkLegend(true);
			}
		}
		if (teamRealtimeMatch)
		{
			RealtimeMatchSaveTeamData = CopyTeamData(GameStateManager.GetRealtimeMatchTeamData(), baseData);
			if (RealtimeMatchSaveTeamData != null)
			{
				RealtimeMatchSaveTeamData.ParamToWorkRealtimeMatch(true);
			}
		}
	}

	private static TeamData CopyTeamData(TeamData saved, TeamData baseData)
	{
		// The saved team is used only when it exists and its keeper ID field is non-null.
		// Otherwise the base team is used. A clone is returned, not the source instance, and the
		// result is null only when both are missing.
		TeamData src = (saved != null && saved.user_footballer_id_keeper != null) ? saved : baseData;
		if (src == null)
		{
			return null;
		}
		return src.Clone() as TeamData;
	}

	// 編成中のチームデータ
	private TeamData GetEditingTeamData()
	{
		// When several flags are set, the first one in this order (cup, night cup, legend,
		// realtime) decides which team is edited.
		if (teamSignUp)
		{
			return cupSaveTeamData;
		}
		if (teamNightCup)
		{
			return NightCupSaveTeamData;
		}
		if (teamLegend)
		{
			return LegendSaveTeamData;
		}
		if (teamRealtimeMatch)
		{
			return RealtimeMatchSaveTeamData;
		}
		return GameStateManager.TeamData.Value;
	}

	// ピッチ上の名前・アイコン・NGマークをそろえる
	private void SetupPitchParts()
	{
		if (keeperLabel == null)
		{
			keeperLabel = CreatePart<SpriteText>("Keeper Label");
		}
		if (keeperNGMark == null)
		{
			keeperNGMark = CreatePart<PackedSprite>("Keeper NG Mark");
		}
		// Keeps parts assigned in the inspector and creates the missing ones with numbered names,
		// such as "Field Player Label 1".
		fieldPlayersLabel = FillParts(fieldPlayersLabel, FIELD_PLAYER_NUM, "Field Player Label ");
		fieldPlayerIcons = FillParts(fieldPlayerIcons, FIELD_PLAYER_NUM, "Field Player Icon ");
		fieldPlayersNGMark = FillParts(fieldPlayersNGMark, FIELD_PLAYER_NUM, "Field Player NG Mark ");
		subMembersLabel = FillParts(subMembersLabel, SUB_PLAYER_NUM, "Sub Member Label ");
		subMembersIcons = FillParts(subMembersIcons, SUB_PLAYER_NUM, "Sub Member Icon ");
		subMembersNGMark = FillParts(subMembersNGMark, SUB_PLAYER_NUM, "Sub Member NG Mark ");
	}

	private T[] FillParts<T>(T[] parts, int num, string name) where T : Component
	{
		// The result always has length num. For example, an inspector array of 3 entries with num
		// 5 keeps entries 1 to 3 if they are non-null and creates parts named "... 4" and "... 5".
		T[] ret = new T[num];
		for (int i = 0; i < num; i++)
		{
			if (parts != null && i < parts.Length && parts[i] != null)
			{
				ret[i] = parts[i];
			}
			else
			{
				ret[i] = CreatePart<T>(name + (i + 1));
			}
		}
		return ret;
	}

	private T CreatePart<T>(string name) where T : Component
	{
		GameObject obj = new GameObject(name);
		// Parented to this object, so the created parts go away with it.
		obj.transform.parent = transform;
		return obj.AddComponent<T>();
	}

	#region Team Creation
	// 自チームを選手データから作る
	private Team CreatePlayerTeam(TeamData teamData)
	{
		Dictionary<long, OwnedFootballerData> owned = GameStateManager.OwnedFootballerData.Value;
		UserData userData = GameStateManager.UserData.Value;

		// This name is what Awake searches for when the screen is entered again.
		GameObject teamObj = new GameObject("Player Team");
		Team team = teamObj.AddComponent<Team>();
		if (userData != null)
		{
			team.teamName = userData.club_name;
			team.emblermID = userData.emblem_id;
		}
		team.userOrNPC = OpponentType.UserTeam;
		// Team data formation IDs are one-based, and SetFormation expects zero-based. A result
		// below zero is raised to 0.
		SetFormation(team, teamData.formation_id - 1);

		team.goalKeeper = CreateOwnedPlayer(team, owned, teamData.goalKeeper, true, 0);
		for (int i = 0; i < FIELD_PLAYER_NUM; i++)
		{
			// Field slots are always built as field players, whatever the footballer's position.
			// An ID of 0 or an unowned ID leaves the slot null.
			team.fieldPlayers[i] = CreateOwnedPlayer(team, owned, teamData.fieldPlayers[i], false, i);
		}
		for (int i = 0; i < SUB_PLAYER_NUM; i++)
		{
			// Bench slots past the end of the stored array count as empty.
			long id = (i < teamData.subPlayers.Length) ? teamData.subPlayers[i] : 0;
			// A bench player is built as a keeper only when owned as a GK, so its object has no
			// FieldPlayer component.
			team.subPlayers[i] = CreateOwnedPlayer(team, owned, id, IsKeeper(owned, id), PlayerPositionLabel.INDEX_START_BENCH + i);
		}
		List<GameObject> reserves = new List<GameObject>();
		if (teamData.reserves != null)
		{
			foreach (long id in teamData.reserves)
			{
				// Reserve positions count only the players actually created. For example, IDs [5,
				// 0, 7] give 5 offset 0 and 7 offset 1, and 0 is skipped.
				GameObject p = CreateOwnedPlayer(team, owned, id, IsKeeper(owned, id), PlayerPositionLabel.INDEX_START_RESERVER + reserves.Count);
				if (p != null)
				{
					reserves.Add(p);
				}
			}
		}
		team.reserves = reserves.ToArray();
		return team;
	}

	// 相手チームに選手を入れる(ユーザー、NPC、レジェンド)
	public void SetOpposingPlayers(Team team)
	{
		// A user opponent is built from its own owned-footballer dictionary and keeps its bench.
		// It gets no reserves.
		if (team.userOrNPC == OpponentType.UserTeam && team.teamSource != null)
		{
			OpponentData source = team.teamSource;
			TeamData teamData = source.user_team;
			Dictionary<long, OwnedFootballerData> owned = source.userFootballers;
			SetFormation(team, teamData.formation_id - 1);
			team.goalKeeper = CreateOwnedPlayer(team, owned, teamData.goalKeeper, true, 0);
			for (int i = 0; i < FIELD_PLAYER_NUM; i++)
			{
				team.fieldPlayers[i] = CreateOwnedPlayer(team, owned, teamData.fieldPlayers[i], false, i);
			}
			for (int i = 0; i < SUB_PLAYER_NUM; i++)
			{
				long id = (i < teamData.subPlayers.Length) ? teamData.subPlayers[i] : 0;
				team.subPlayers[i] = CreateOwnedPlayer(team, owned, id, IsKeeper(owned, id), PlayerPositionLabel.INDEX_START_BENCH + i);
			}
		}
		else if (team.userOrNPC == OpponentType.LegendTeam && team.legendSource != null)
		{
			LegendClubData source = team.legendSource;
			int[] ids = new int[] {
				source.footballer_id1, source.footballer_id2, source.footballer_id3, source.footballer_id4, source.footballer_id5,
				source.footballer_id6, source.footballer_id7, source.footballer_id8, source.footballer_id9, source.footballer_id10 };
			// Legend and NPC teams keep their already selected, zero-based formation, with no
			// one-based conversion.
			SetFormation(team, team.SelectedFormationID);
			// Every legend player takes the club's level rather than its own.
			team.goalKeeper = CreateMasterPlayer(team, PcFootballerDataManager.GetPcFootBaller(source.footballer_id_keeper), source.level, true, 0);
			for (int i = 0; i < FIELD_PLAYER_NUM; i++)
			{
				team.fieldPlayers[i] = CreateMasterPlayer(team, PcFootballerDataManager.GetPcFootBaller(ids[i]), source.level, false, i);
			}
		}
		else if (team.npcTeamSource != null)
		{
			NpcClubData source = team.npcTeamSource;
			int[] ids = new int[] {
				source.npc_footballer_id1, source.npc_footballer_id2, source.npc_footballer_id3, source.npc_footballer_id4, source.npc_footballer_id5,
				source.npc_footballer_id6, source.npc_footballer_id7, source.npc_footballer_id8, source.npc_footballer_id9, source.npc_footballer_id10 };
			SetFormation(team, team.SelectedFormationID);
			team.goalKeeper = CreateNpcPlayer(team, source.npc_footballer_id_keeper, true, 0);
			for (int i = 0; i < FIELD_PLAYER_NUM; i++)
			{
				team.fieldPlayers[i] = CreateNpcPlayer(team, ids[i], false, i);
			}
		}
		// Removes empty slots, so subPlayers may end up shorter than SUB_PLAYER_NUM.
		team.subPlayers = System.Array.FindAll(team.subPlayers, p => p != null);
		team.reserves = new GameObject[0];
	}

	private static void SetFormation(Team team, int formationID)
	{
		// A negative ID, for example from a formation_id of 0, is raised to 0.
		if (formationID < 0)
		{
			formationID = 0;
		}
		// Original and selected are set together, so SelectFormation treats the new formation as
		// the baseline.
		team.originalFormationID = formationID;
		team.SelectedFormationID = formationID;
		team.DefineTheRole(formationID);
	}

	private static bool IsKeeper(Dictionary<long, OwnedFootballerData> owned, long id)
	{
		if (owned == null || id == 0 || !owned.ContainsKey(id))
		{
			return false;
		}
		return owned[id].commonData.position_id == FootballerPositionType.GK;
	}

	private GameObject CreateOwnedPlayer(Team team, Dictionary<long, OwnedFootballerData> owned, long id, bool isKeeper, int positionID)
	{
		// An ID of 0, an unknown ID or a missing dictionary gives null, and the slot stays empty.
		if (owned == null || id == 0 || !owned.ContainsKey(id))
		{
			return null;
		}
		OwnedFootballerData data = owned[id];
		Player player = CreatePlayerObject(team, data.commonData.name, isKeeper, positionID);
		DynamicFootballerData dyn = data.dynamicData;
		if (isKeeper)
		{
			// The cast holds because CreatePlayerObject adds a GoalKeeper component exactly when
			// isKeeper is true.
			GoalKeeper gk = (GoalKeeper)player;
			gk.Jump = dyn.jump;
			gk.Saving = dyn.saving;
			gk.Defense = dyn.defense;
			gk.Toughness = dyn.toughness;
			gk.Stamina = dyn.stamina;
		}
		else
		{
			FieldPlayer fp = (FieldPlayer)player;
			fp.ShotPower = dyn.kick;
			fp.Header = dyn.heading;
			fp.Agility = dyn.finish;
			fp.Assist = dyn.assist;
			fp.Control = dyn.control;
			fp.Defense = dyn.defense;
			fp.Tactics = dyn.strategy;
			fp.Speed = dyn.speed;
			fp.Toughness = dyn.toughness;
			fp.Stamina = dyn.stamina;
		}
		player.NumberInTheClub = data.id;
		player.footballer_type = data.footballer_type;
		player.CurrentLevel = data.level;
		player.MaxLevel = data.levelMax;
		player.CurrentEXP = data.level_experience;
		// Needed experience is 0 when the level data is missing.
		player.NeededEXP = (data.levelData != null) ? data.levelData.experience : 0;
		player.AllocatablePt = data.bonus_point;
		SetCommonData(player, data.commonData, isKeeper);
		SetSkills(player, data.skill_id1, data.skill_id2, data.skill_id3);
		return player.gameObject;
	}

	private GameObject CreateNpcPlayer(Team team, int npcFootballerID, bool isKeeper, int positionID)
	{
		// トップ画面でマスターが解放されている(チュートリアルの試合はリーグ画面を通らない)
		if (DataBase.ManagerBase<NpcFootballerDataManager, NpcFootballerData>.Count == 0)
		{
			// The NPC master is loaded on demand when it is empty, so a match entered without it
			// loaded still finds the players.
			DataBase.ManagerBase<NpcFootballerDataManager, NpcFootballerData>.Instance.Load();
		}
		NpcFootballerData data = DataBase.ManagerBase<NpcFootballerDataManager, NpcFootballerData>.Get(npcFootballerID);
		if (data == null)
		{
			return null;
		}
		GameObject obj = CreateMasterPlayer(team, data, data.level, isKeeper, positionID);
		// CreateMasterPlayer returns null only for null data, which was already ruled out above.
		obj.GetComponent<Player>().npcID = data.id;
		return obj;
	}

	// マスターの能力値のままの選手(NPC、レジェンド)
	private GameObject CreateMasterPlayer(Team team, CommonFootballerData data, int level, bool isKeeper, int positionID)
	{
		if (data == null)
		{
			return null;
		}
		Player player = CreatePlayerObject(team, data.name, isKeeper, positionID);
		if (isKeeper)
		{
			GoalKeeper gk = (GoalKeeper)player;
			gk.Jump = data.jump;
			gk.Saving = data.saving;
			gk.Defense = data.defense;
			gk.Toughness = data.toughness;
			gk.Stamina = data.stamina;
		}
		else
		{
			FieldPlayer fp = (FieldPlayer)player;
			fp.ShotPower = data.kick;
			fp.Header = data.heading;
			fp.Agility = data.finish;
			fp.Assist = data.assist;
			fp.Control = data.control;
			fp.Defense = data.defense;
			fp.Tactics = data.strategy;
			fp.Speed = data.speed;
			fp.Toughness = data.toughness;
			fp.Stamina = data.stamina;
		}
		player.CurrentLevel = level;
		// Master players cannot level up, so their current and maximum levels are equal.
		player.MaxLevel = level;
		SetCommonData(player, data, isKeeper);
		SetSkills(player, data.skill_id1, data.skill_id2, data.skill_id3);
		return player.gameObject;
	}

	private Player CreatePlayerObject(Team team, string name, bool isKeeper, int positionID)
	{
		GameObject obj = new GameObject(name);
		// Keepers and field players get different tags. The same string is used for the layer
		// below.
		obj.tag = isKeeper ? GOALKEEPER_TAG : FIELD_PLAYER_TAG;
		obj.AddComponent<SkinnedMeshRenderer>();
		obj.AddComponent<Animation>();	// モデルのアニメーション(LoadMotion2 がモーションを入れる)
		BoxCollider col = obj.AddComponent<BoxCollider>();
		// The collider's centre is raised one unit, so it spans from the object's origin upward.
		col.center = new Vector3(0f, 1f, 0f);
		col.size = new Vector3(1f, 2f, 2f);

		Player player;
		if (isKeeper)
		{
			player = obj.AddComponent<GoalKeeper>();
		}
		else
		{
			FieldPlayer fp = obj.AddComponent<FieldPlayer>();
			// Reads the team's selected formation, so SetFormation must run before any player is
			// created, as every caller here does.
			fp.formationID = team.SelectedFormationID;
			// Only field players get a Defender component.
			obj.AddComponent<Defender>();	// 守備時の持ち場(カウンターで崩れた守備を戻す)
			player = fp;
		}
		player.Name = name;
		player.hisTeam = team;
		player.positionID = positionID;
		// The row this player occupies in the list that UpdatePlayerList builds.
		player.startingListIndex = ListIndexOf(positionID, isKeeper);
		player.ChangeLayerTo(obj.transform, isKeeper ? GOALKEEPER_TAG : FIELD_PLAYER_TAG);
		player.NotSelected();
		// Player objects are root objects, not children of the team, and they survive scene loads.
		// Only ResetTeamAndPlayers on the team clears them.
		DontDestroyOnLoad(obj);
		return player;
	}

	private static void SetCommonData(Player player, CommonFootballerData data, bool isKeeper)
	{
		player.PlayingYear = data.playing_year;
		// A keeper slot always gets the goalkeeper category, whatever the master position says.
		player.positionCategory = isKeeper ? (int)PlayerPositionCategory.GoalKeeper : (int)data.position_id;
		RarityData rarity = RarityDataManager.Get(data.rarity_id);
		// Falls back to the raw rarity ID when no rarity row matches.
		player.rarityCount = (rarity != null) ? rarity.id : data.rarity_id;
		player.nationalityID = data.nationality_id;
		// Only PcFootballerData carries a legend value. Every other data type gets 0.
		player.legend = (data is PcFootballerData) ? ((PcFootballerData)data).legend : 0;
	}

	private static void SetSkills(Player player, int skill1, int skill2, int skill3)
	{
		int[] skills = new int[] { skill1, skill2, skill3 };
		for (int i = 0; i < skills.Length; i++)
		{
			// Skill slots keep their index. Slot i receives skill i, and an ID of 0 or below, or
			// one with no data, leaves that slot as it was.
			if (skills[i] <= 0)
			{
				continue;
			}
			SkillData skillData = SkillDataManager.Get(skills[i]);
			if (skillData == null)
			{
				continue;
			}
			player.ownedSkill[i, 0] = skillData.skill_id;
			player.ownedSkill[i, 1] = skillData.level;
			player.ownedSkill[i, 2] = skillData.logic_skill_id;
		}
	}

	// 選手一覧での位置
	private static int ListIndexOf(int positionID, bool isKeeper)
	{
		// Ranges are checked from the top down. For example, bench offset 2 gives row 15, reserve
		// offset 0 gives row 19, field position 3 gives row 5, and the keeper gives row 1.
		if (positionID >= PlayerPositionLabel.INDEX_START_RESERVER)
		{
			return LIST_INDEX_RESERVE + positionID - PlayerPositionLabel.INDEX_START_RESERVER;
		}
		if (positionID >= PlayerPositionLabel.INDEX_START_BENCH)
		{
			return LIST_INDEX_BENCH + positionID - PlayerPositionLabel.INDEX_START_BENCH;
		}
		return isKeeper ? LIST_INDEX_KEEPER : LIST_INDEX_FIELD + positionID;
	}
	#endregion

	#region Pitch
	// フォーメーションどおりに選手を置き、ポジションボーナスを計算する
	private void PlaceTheTeam(Team team)
	{
		// Every position is measured from this anchor, and the keeper sits exactly on it.
		Vector3 anchor = transform.position + new Vector3(0f, 0f, PITCH_DEPTH);
		Vector2[] places = Formation.formations[team.SelectedFormationID];	// Formationが置かれていなければnull
		if (team.goalKeeper != null)
		{
			team.goalKeeper.transform.position = anchor;
		}
		for (int i = 0; i < team.fieldPlayers.Length; i++)
		{
			GameObject p = team.fieldPlayers[i];
			if (p == null)
			{
				continue;
			}
			if (places != null && i < places.Length)
			{
				// Formation x maps to screen y and formation y to screen x. For example, place (1,
				// 2) ends up at anchor + (40, 20, 0).
				p.transform.position = new Vector3(anchor.x + places[i].y * PITCH_SCALE, anchor.y + places[i].x * PITCH_SCALE, anchor.z);
			}
			FieldPlayer fp = p.GetComponent<FieldPlayer>();
			fp.formationID = team.SelectedFormationID;
			// Runs even when the formation table is missing, so positions stay put but the bonuses
			// are still recomputed.
			fp.Positioning(fp.positionID, false);
		}
		for (int i = 0; i < team.subPlayers.Length; i++)
		{
			GameObject p = team.subPlayers[i];
			if (p == null)
			{
				continue;
			}
			// Bench players past the end of the bench position table keep their current position.
			if (i < Formation.subsPossition.Length)
			{
				Vector2 place = Formation.subsPossition[i];
				p.transform.position = new Vector3(anchor.x + place.y * PITCH_SCALE, anchor.y + place.x * PITCH_SCALE, anchor.z);
			}
			// A bench keeper has no FieldPlayer component, so it is placed but gets no positioning
			// pass.
			FieldPlayer fp = p.GetComponent<FieldPlayer>();
			if (fp != null)
			{
				fp.formationID = team.SelectedFormationID;
				fp.Positioning(fp.positionID, false);
			}
		}
		if (team.reserves != null)
		{
			foreach (GameObject p in team.reserves)
			{
				FieldPlayer fp = (p != null) ? p.GetComponent<FieldPlayer>() : null;
				if (fp != null)
				{
					fp.formationID = team.SelectedFormationID;
					fp.Positioning(fp.positionID, false);
				}
			}
		}
	}

	// ピッチ上の名前・ポジションを表示中のチームに合わせる
	private void UpdatePitchLabels(Team team)
	{
		if (team == null)
		{
			return;
		}
		// Assumes SetupPitchParts has already filled every label and icon slot.
		keeperLabel.text = (team.goalKeeper != null) ? team.goalKeeper.name : string.Empty;
		for (int i = 0; i < FIELD_PLAYER_NUM; i++)
		{
			GameObject p = (i < team.fieldPlayers.Length) ? team.fieldPlayers[i] : null;
			fieldPlayersLabel[i].text = (p != null) ? p.name : string.Empty;
			if (p != null)
			{
				// An empty slot clears its name but keeps whatever icon it had before.
				fieldPlayerIcons[i].SetIcon(p.GetComponent<Player>().positionCategory);
			}
		}
		for (int i = 0; i < SUB_PLAYER_NUM; i++)
		{
			GameObject p = (team.subPlayers != null && i < team.subPlayers.Length) ? team.subPlayers[i] : null;
			subMembersLabel[i].text = (p != null) ? p.name : string.Empty;
			if (p != null)
			{
				subMembersIcons[i].SetIcon(p.GetComponent<Player>().positionCategory);
			}
		}
	}

	private static void ShowTeam(Team team, bool show)
	{
		if (team == null)
		{
			return;
		}
		// Reserves are included, so a hidden team leaves no visible reserve objects.
		foreach (Player p in PlayersOf(team, true))
		{
			p.ShowOrHide(show);
		}
	}

	// チームの選手(リザーブを含むかどうか)
	private static List<Player> PlayersOf(Team team, bool withReserves)
	{
		List<Player> players = new List<Player>();
		if (team == null)
		{
			return players;
		}
		// Empty slots are collected first and then dropped when no Player component can be read
		// from them.
		List<GameObject> objs = new List<GameObject>();
		objs.Add(team.goalKeeper);
		objs.AddRange(team.fieldPlayers);
		if (team.subPlayers != null)
		{
			objs.AddRange(team.subPlayers);
		}
		if (withReserves && team.reserves != null)
		{
			objs.AddRange(team.reserves);
		}
		foreach (GameObject obj in objs)
		{
			Player p = (obj != null) ? obj.GetComponent<Player>() : null;
			if (p != null)
			{
				players.Add(p);
			}
		}
		return players;
	}

	private static void ReadyForManagement(Team team)
	{
		foreach (Player p in PlayersOf(team, true))
		{
			p.ReadyForManagement();
			// Readying a team also makes it visible. Awake then hides the opponent again.
			p.ShowOrHide(true);
		}
	}
	#endregion

	#region Formation
	// フォーメーション一覧を持っているフォーメーションで作る(見出しの後にID順)
	public void UpdateFormationList()
	{
		if (formationList == null)
		{
			return;
		}
		formationList.ResetAll();
		formationList.AddTopLabel();
		// The owned IDs are one-based. A sorted copy is used so the shared list keeps its order.
		List<int> owned = GameStateManager.FomationData.Value;
		if (owned == null)
		{
			return;
		}
		List<int> ids = new List<int>(owned);
		ids.Sort();
		foreach (int id in ids)
		{
			if (FormationDataManager.Get(id) != null)
			{
				// IDs without master data are skipped, and the rest are passed zero-based.
				formationList.AddFormation(id - 1);
			}
		}
	}

	// フォーメーション一覧で選ばれた(indexは0から)
	public void SelectFormation(int index, GameObject item)
	{
		// Only the own team can be changed, and only while it is the team shown.
		if (playerTeam == null || nowShowing != playerTeam)
		{
			return;
		}
		if (PlayerDragAndDrop.isDragging)
		{
			return;
		}
		TheGame theGame = FindObjectOfType(typeof(TheGame)) as TheGame;
		if (theGame != null && theGame.isStarting)
		{
			return;
		}
		selectedFormationItem = item;
		// Recorded even when the formation does not change, so the one-based ID always follows the
		// last pick.
		change_formation_id = index + 1;
		// No change when the pick matches both the selected and the original formation. Otherwise
		// the team is placed again, totals recomputed, the data saved and the list rebuilt.
		if (playerTeam.SelectedFormationID == index && playerTeam.originalFormationID == index)
		{
			return;
		}
		SetFormation(playerTeam, index);
		PlaceTheTeam(playerTeam);
		UpdateTheTotal(playerTeam);
		playerTeam.SaveUserTeamData();
		UpdatePlayerList();
	}
	#endregion

	#region Labels
	// ドラッグ中のポジション表示の切り替え
	public void ChangeDragIcon(bool isDragging, bool isKeeper, int positionID)
	{
		isDragIcon = isDragging;
		isDragKeeperIcon = isKeeper;
		// Any call that ends a drag resets the position to -1.
		dragIconPositionID = isDragging ? positionID : -1;
	}

	// 選手の能力値(ポジションボーナス込み)を計算しなおす
	public void SetupPointLabels(GameObject player, bool update)
	{
		if (player == null)
		{
			return;
		}
		FieldPlayer fp = player.GetComponent<FieldPlayer>();
		if (fp != null)
		{
			// Positioning again refreshes the bonus values that UpdateTheTotal adds up.
			fp.Positioning(fp.positionID, false);
		}
		PlayerListItem item = FindListItem(player);
		if (item != null)
		{
			item.UpdatePlayerParam(player);
		}
		if (update)
		{
			Player p = player.GetComponent<Player>();
			// Prefers the player's own team, and uses nowShowing when the player has none.
			UpdateTheTotal(p != null && p.hisTeam != null ? p.hisTeam : nowShowing);
		}
	}

	// レアリティコストの表示
	public void SetupCostLabel(int nowCost, int maxCost)
	{
		if (costLabel != null)
		{
			// Shown as "current/max", for example "12/30".
			costLabel.text = nowCost + "/" + maxCost;
		}
	}

	// チームの合計パラメーター・ボーナス
	public void UpdateTheTotal(Team team)
	{
		if (team == null)
		{
			return;
		}
		// The total is each field player's PlayerPower plus the keeper's five stats, and the bonus
		// comes from field players only. For example, field powers summing to 500 with keeper
		// stats 10, 12, 8, 9 and 11 give 550.
		int total = 0;
		int bonus = 0;
		foreach (GameObject obj in team.fieldPlayers)
		{
			FieldPlayer fp = (obj != null) ? obj.GetComponent<FieldPlayer>() : null;
			if (fp != null)
			{
				total += fp.PlayerPower;
				bonus += fp.bonusTotal;
			}
		}
		GoalKeeper gk = (team.goalKeeper != null) ? team.goalKeeper.GetComponent<GoalKeeper>() : null;
		if (gk != null)
		{
			total += gk.Jump + gk.Saving + gk.Defense + gk.Toughness + gk.Stamina;
		}
		team.total_Parameter = total;
		team.total_Bonus = bonus;

		// Both teams store their totals, but the labels show only the team currently shown.
		if (team == nowShowing)
		{
			if (totalLabel != null)
			{
				totalLabel.text = total.ToString();
			}
			if (bonusLabel != null)
			{
				bonusLabel.text = bonus.ToString();
			}
		}
	}

	// リザーブ選手のアバターを片付ける(アンロードが必要ならtrue)
	public bool ResetReserveAvatar()
	{
		bool unload = false;
		if (playerTeam == null || playerTeam.reserves == null)
		{
			// Only own-team reserves are checked. The return value is true when at least one
			// avatar was cleaned.
			return unload;
		}
		foreach (GameObject p in playerTeam.reserves)
		{
			if (p == null)
			{
				continue;
			}
			PlayerAvatar.AvatarController avatar = p.GetComponentInChildren<PlayerAvatar.AvatarController>();
			if (avatar != null && !avatar.IsClean())
			{
				avatar.CleanAvatar();
				unload = true;
			}
		}
		return unload;
	}
	#endregion

	#region Player List
	// 選手一覧を表示中のチームで作りなおし、ピッチ上の表示もそろえる
	public void UpdatePlayerList()
	{
		// The pitch labels and totals are refreshed even when no list component exists.
		Team team = nowShowing;
		if (team == null)
		{
			return;
		}
		UpdatePitchLabels(team);
		UpdateTheTotal(team);

		if (startingLinups == null || startingLinups.list == null)
		{
			return;
		}
		UIScrollList list = startingLinups.list;
		list.ClearList(true);

		List<GameObject> players = new List<GameObject>();
		players.Add(team.goalKeeper);
		players.AddRange(team.fieldPlayers);

		AddListLabel(list, startingLineupsLabel);
		foreach (GameObject p in players)
		{
			AddListPlayer(list, p);
		}
		AddListLabel(list, subLabel);
		// Always five bench rows, empty or not, so reserve rows start at LIST_INDEX_RESERVE.
		for (int i = 0; i < SUB_PLAYER_NUM; i++)
		{
			AddListPlayer(list, (team.subPlayers != null && i < team.subPlayers.Length) ? team.subPlayers[i] : null);
		}
		AddListLabel(list, reserveLabel);
		if (team.reserves != null)
		{
			foreach (GameObject p in team.reserves)
			{
				AddListPlayer(list, p);
			}
		}
	}

	private void AddListLabel(UIScrollList list, GameObject prefab)
	{
		// Without a prefab an empty placeholder is added, so the row count still matches the
		// layout.
		GameObject obj = (prefab != null) ? Instantiate(prefab) as GameObject : new GameObject("List Label");
		list.AddItem(obj);
	}

	private void AddListPlayer(UIScrollList list, GameObject player)
	{
		GameObject obj = (playerListItem != null) ? Instantiate(playerListItem) as GameObject : new GameObject("Player List Item");
		PlayerListItem item = obj.GetComponent<PlayerListItem>();
		// Empty slots still get a row, with no player bound to it.
		if (item != null && player != null)
		{
			item.currentPlayer = player;
			item.InitiatePlayer(player);
		}
		list.AddItem(obj);
	}

	// 選手一覧で選んだ行の選手情報を出す(行の情報ボタン・配分ボタンを押したのと同じ)
	public void OnSelectPlayerListItem()
	{
		// Does nothing when no row is selected or the row has no player.
		IUIListObject item = (startingLinups != null && startingLinups.list != null) ? startingLinups.list.SelectedItem : null;
		PlayerListItem listItem = (item != null) ? item.gameObject.GetComponent<PlayerListItem>() : null;
		if (listItem == null || listItem.currentPlayer == null)
		{
			return;
		}
		PlayerInformationButton button = listItem.GetComponentInChildren<PlayerInformationButton>();
		if (button != null)
		{
			button.ShowTheWindow(button.button);
		}
	}

	private PlayerListItem FindListItem(GameObject player)
	{
		if (startingLinups == null || startingLinups.list == null)
		{
			return null;
		}
		UIScrollList list = startingLinups.list;
		// A linear search by player object, returning the first row that holds it.
		for (int i = 0; i < list.Count; i++)
		{
			PlayerListItem item = list.GetItem(i).gameObject.GetComponent<PlayerListItem>();
			if (item != null && item.currentPlayer == player)
			{
				return item;
			}
		}
		return null;
	}
	#endregion

	#region Scouting
	// 相手チームを見る
	public void ScoutingOpposingTeam()
	{
		// Scouting needs an opponent that has been filled, which is marked by having a keeper.
		if (opposingTeam == null || opposingTeam.goalKeeper == null)
		{
			return;
		}
		ShowTeam(playerTeam, false);
		ShowTeam(opposingTeam, true);
		nowShowing = opposingTeam;
		UpdatePlayerList();
	}

	// 自チームに戻る
	public void QuitScouting()
	{
		// Has no checks. ShowTeam skips null teams, and nowShowing goes back to the own team.
		ShowTeam(opposingTeam, false);
		ShowTeam(playerTeam, true);
		nowShowing = playerTeam;
		UpdatePlayerList();
	}
	#endregion

	#region Match
	// 試合に出る選手のアニメーションの速さを戻す
	public IEnumerator ResetAnimationState()
	{
		foreach (Team team in new Team[] { playerTeam, opposingTeam })
		{
			// Reserves are left out, and a null team yields no players.
			foreach (Player p in PlayersOf(team, false))
			{
				p.ResetAnimationState();
			}
		}
		// All the work runs before this single yield, so the coroutine ends one frame after it
		// starts.
		yield return null;
	}

	// カットシーンに備える(先発はトリガー用のRigidbodyを付けて隠し、ほかは隠すだけ)
	public IEnumerator ReadyForCutScene()
	{
		foreach (Team team in new Team[] { playerTeam, opposingTeam })
		{
			if (team == null)
			{
				continue;
			}
			foreach (Player p in PlayersOf(team, true))
			{
				// The keeper and field players count as starters, and bench and reserve players
				// are hidden instead.
				bool isStarter = (p.gameObject == team.goalKeeper) || System.Array.IndexOf(team.fieldPlayers, p.gameObject) >= 0;
				if (isStarter)
				{
					p.ReadyForCutScene();
				}
				else
				{
					p.StopScaling();
					p.ShowOrHide(false);
				}
			}
		}
		yield return null;
	}
	#endregion
}
