/*
 * Runs the league screen: Awake loads the league master data, removes leftover FinishPattern
 * objects, shows either a result screen or the league panel, and sets up the player's emblem and
 * nickname. Start waits until resultScreenIsOpen is false, then UpdateTheLeagueInformation runs
 * GetUserLeagueData to read the player's record and choose a user or NPC opponent before filling
 * in the labels. Update redraws the match-point cost each frame. GoToLockerRoom spends the cost,
 * configures a TheGame instance, builds the opponent team and loads the "Blank" level, and
 * isPushButton blocks it until Start has finished and while it is running.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Network;
public class LeagueManager : MonoBehaviour 
{
	public UIPanelManager leaguePanel;
	public OpponentData opponent;
	public UserData opposingUser;
	public TeamData opposingTeamData;
	/// <summary>
	/// Set by GetOpposingNPC or GetRandomNPC; GoToLockerRoom and GetStadiumID read it only when
	/// opponentType is NpcTeam.
	/// </summary>
	private NpcClubData npcOpponent;

	private OpponentType opponentType;
	private int gameCost;

	private int leagueID;
	private int winCount;
	private int lostCount;
	private int drawCount;
	/// <summary>
	/// Wins count 3 and draws 1, e.g. 4 wins and 1 draw give 13.
	/// </summary>
	private int gamePoints;
	/// <summary>
	/// -1 when GetNeededGamePoints finds no league row, which makes the needed points and needed
	/// wins show "-".
	/// </summary>
	private int neededGamePoints;
	private int neededWins;
	private int neededUserMatchCount;

	private bool isThisUserMatch;
	/// <summary>
	/// Set by the opponents callback when the list is empty; it ends WaitingForUserLoaded and makes
	/// GetOpposingUser fall back to a random NPC.
	/// </summary>
	private bool noUser;
	/// <summary>
	/// Set only by GetRandomNPC and never cleared, so once it is set, GetUserLeagueData skips
	/// GetOpposingNPC for the rest of this component's life.
	/// </summary>
	private bool opposingNPCisSet;

	private int opposingTeamEmbremID;

	/// <summary>
	/// Polled by WaitingForStatsLoaded; set only by the stats callback.
	/// </summary>
	private bool gotOpposingUserData;
	private int opposingTeamWinCount;
	private int opposingTeamLostCount;
	private int opposingTeamDrawCount;
	/// <summary>
	/// Zero-based: the table's formation_id minus one.
	/// </summary>
	private int npc_formation_id;
	// UI
	private string opponentName;
	private string leagueName;
	private string nextLeagueName;
	private string m_playerNickName;
	private string m_opponentNickName;
	public GameObject playerEmblem;
	public GameObject emblemImageView;
	public DomainIcon playerDomainIcon;
	public DomainIcon enemyDomainIcon;

	public Label leagueNameLabel;
	public Label nextLeagueNameLabel;
	public Label playerTeamName;
	public Label opponentNameLabel;
	public Label playerTitleLabel;
	public Label opponentTitleLabel;
	public Label playerClubLevel;
	public Label opponentClubLevel;
	public NumberRenderer neededGamePointsR;
	public NumberRenderer gamePointsR;
	public NumberRenderer neededWinsR;
	public Label labelPlayerRecord;
	public Label labelOpponentRecord;
	public Label win2;
	
	public LabelButton startButton;
	public GameObject theGame;
	public GameObject resultScreen;
	public Label neededGameCost;
	public Label currentGameCost;
	public Label maxGameCost;
	public Label afterGameCost;
	public Label labelNeededGameCost;
	public Label labelCurrentGameCost;
	public Label labelAfterGameCost;
	public Label labelCanNotMatch;
	private string userClubName;
	private int playerLevel;
	private int opponentLevel;
	
	/// <summary>
	/// Starts true so Start waits; Awake sets it false when no result screen is shown.
	/// </summary>
	public bool resultScreenIsOpen = true;
	public PackedSprite meterBlue;
	/// <summary>
	/// Remembers whether a result screen was opened, so Start shows the first-visit guidance only
	/// when it was not.
	/// </summary>
	private bool isStartResultScreen;
	/// <summary>
	/// Starts true in Awake and is cleared at the end of Start, so a press before the league data
	/// is shown does nothing.
	/// </summary>
	private bool isPushButton;
	
	private bool isLegendOn = true;
	
	void Awake()
	{
		// The button stays locked until Start finishes.
		isPushButton = true;
		GameStateManager.SetUseFullScreen(false);
		//------------------
		if(LeagueNpcMatchDataManager.Count == 0)
		{
			// Each table is loaded only when empty; OnDestroy resets the two league managers so
			// they reload on the next visit.
			LeagueNpcMatchDataManager.Instance.Load();
		}
		
		if(LeagueAwardDataManager.Count == 0)
		{
			LeagueAwardDataManager.Instance.Load();
		}
		// NPCチームの選手(ロビーで破棄される)
		if(DataBase.ManagerBase<NpcFootballerDataManager, NpcFootballerData>.Count == 0)
		{
			DataBase.ManagerBase<NpcFootballerDataManager, NpcFootballerData>.Instance.Load();
		}
		//------------------
		var finishPatterns = FindObjectsOfType(typeof(FinishPattern)) as FinishPattern[];
		foreach(var finishPattern in finishPatterns)
		{
			Destroy(finishPattern.gameObject);
		}
		//------------------
		isStartResultScreen = GameResult.isGameFinished;
		if(GameResult.isGameFinished)
		{
			// A game just finished, so the result screen is spawned and resultScreenIsOpen stays
			// true.
			Instantiate(resultScreen, new Vector3(0,0,500), Quaternion.identity);
		}
		else
		{
			// With no result to show, the panel comes in at once and Start can go ahead without
			// waiting.
			this.resultScreenIsOpen = false;
			this.leaguePanel.BringInImmediate(0);
		}
		//------------------
		this.win2.text = TextDataManager.Change("C_LEAGUE_LABEL_WIN");
		//------------------
		var ud = GameStateManager.UserData.Value;
		this.userClubName = ud.club_name;
		this.playerLevel = ud.level;
		//------------------
		// GroundのEmbremを設定
		var e = EmblemDataManager.Get(ud.emblem_id);
		this.playerDomainIcon.SetIcon(ud.domain_id);
		var tex = e.LoadIcon();
		this.playerEmblem.renderer.material.mainTexture = tex;
		//------------------
		CameraUtility.setupCamera();
		//------------------
		this.isLegendOn = GameStateManager.IsEnableLegendMission();
        
		// A blank nickname falls back to the default text; with the legend feature off the title
		// label is left empty.
		if (isLegendOn)
		{
			if (!String.IsNullOrEmpty(ud.nickname)){
				this.m_playerNickName = ud.nickname;	
			}
			else {
				this.m_playerNickName = LegendTextDataManager.Change("DEFAULT_NICKNAME");
			}
		}
		else
		{
			this.m_playerNickName = string.Empty;
		}
		//====================
	}

	/// <summary>
	/// Only the two league managers are reset here; the NPC footballer table loaded in Awake is
	/// left as is.
	/// </summary>
	public void OnDestroy()
	{
		if(LeagueNpcMatchDataManager.IsExistInstance)
		{
			LeagueNpcMatchDataManager.Instance.Reset();
		}
		
		if(LeagueAwardDataManager.IsExistInstance)
		{
			LeagueAwardDataManager.Instance.Reset();
		}
	}
	
	IEnumerator Start()
	{
		GameStateManager.SetupBlinkGacha();
		// The steps are ordered: the league data is fetched only after the result screen closes,
		// and the button unlocks only after the labels are filled.
		yield return StartCoroutine(WaitingForTheScreenClosed());
		yield return StartCoroutine(UpdateTheLeagueInformation());
		if(!isStartResultScreen)
		{
			GuidanceManager.StartGuidanceStateEasy(GuidanceState.LEAGUE_FIRST_DIALOG, true, null);
		}
		// Yielding a plain value waits one frame before isPushButton is cleared.
		yield return false;
		isPushButton = false;
	}
	
	void Update()
	{
		// Polls every frame, so cost labels follow any change to the user's match points.
		UpdateTheCost();
	}
	
	IEnumerator WaitingForTheScreenClosed()
	{
		while(resultScreenIsOpen){yield return null;}
		yield return true;
	}
	
	// OpposingUserを取得するには現状通信をしなくてはいけないので通信をしながら情報を更新する.
	// つまり,
	//　ユーザー対ユーザーの形式であれば通信を行い
	// 　ユーザー対NPCであればNPCを選ぶ.
	// ユーザー対ユーザーの場合、ここで取得できるのはclub_nameとuser_team_scoreのみ
	public IEnumerator GetUserLeagueData()
	{
		// leagueID must be read first; every getter below indexes by it.
		leagueID = GetLeagueID();
		leagueName = GetLeagueName(leagueID);
		nextLeagueName = GetNextLeagueName(leagueID);
		winCount = GetWinCount(leagueID);
		lostCount = GetLostCount(leagueID);
		drawCount = GetDrawCount(leagueID);
		// neededUserMatchCount has to be set before JudgeOpponentType, which divides by it plus
		// one.
		neededUserMatchCount = GetUserMatchCount(leagueID);
		neededGamePoints = GetNeededGamePoints(leagueID);
		gameCost = GetCost(leagueID);
		//ユーザー同士の対戦か,NPCとのたいせんなのか判断
		opponentType = JudgeOpponentType();
		// Meterへの描画
		gamePoints = winCount * 3 + drawCount * 1;
		// MeterBlueの設定
		SetMeter(gamePoints, neededGamePoints);
		// 相手のUserに関する情報取得
		if(opponentType == OpponentType.UserTeam)
		{
			yield return StartCoroutine(GetOpposingUser());
		}
		// If GetOpposingUser fell back to a random NPC, opposingNPCisSet is now true and this
		// deterministic pick is skipped.
		if(opponentType == OpponentType.NpcTeam && !opposingNPCisSet)
		{
			yield return StartCoroutine(GetOpposingNPC(leagueID));
		}
		yield return true;
	}
	
	
	
	/// <summary>
	/// Scales the blue bar to the points ratio, capped at 1, and moves it left by half the missing
	/// width; e.g. 13 of 26 points gives width 128 and x = -287 - 64 = -351 plus the parent's x.
	/// </summary>
	private void SetMeter(int _gamePoint, int _needGamePoint)
	{
		float meterMaxSize = 256f;
		float meterHeight = 28f;
		float startMeterPosX = -287f;
		//------------------
		float ratio = ((float)_gamePoint / (float)_needGamePoint);
		if(ratio > 1f) {ratio = 1f;}
		float meterSizeX = meterMaxSize * ratio;
		float meterPosX = startMeterPosX - (meterMaxSize - meterSizeX) / 2 + 
						  meterBlue.gameObject.transform.parent.transform.position.x;
		//------------------
		meterBlue.SetSize(meterSizeX, meterHeight);
		meterBlue.gameObject.transform.position = new Vector3(meterPosX,
															 meterBlue.gameObject.transform.position.y,
															 meterBlue.gameObject.transform.position.z);
	}
	
	private IEnumerator GetOpposingUser()
	{
		// On success the callback picks one opponent at random or sets noUser; on failure it
		// returns false and sets neither, so WaitingForUserLoaded keeps polling.
		new MessageGetLeagueMatchOpponents(delegate(Message message) {
			if (!message.IsSuccess)
			{
				return false;
			}
			// A nonzero level is the signal that ends WaitingForUserLoaded.
			this.opponentLevel = 0;
			var reqMessage = (MessageGetLeagueMatchOpponents)message;
			int opponetsNum = reqMessage.Opponents.Count;
			int startPos = 0;
			
			if(opponetsNum > 0)
			{
				// The integer overload of Random.Range excludes the maximum, so the index is 0 to
				// count-1.
				startPos = UnityEngine.Random.Range(startPos, opponetsNum);
				this.opponent = reqMessage.Opponents[startPos];
				this.opposingUser = opponent.user;
				this.opposingTeamData = opponent.user_team;
				this.opponentName = opposingUser.club_name;
				//NickName
				if(this.isLegendOn)
				{
					if (!String.IsNullOrEmpty(opposingUser.nickname)){
						this.m_opponentNickName = opposingUser.nickname;	
					}
					else {
						this.m_opponentNickName = LegendTextDataManager.Change("DEFAULT_NICKNAME");
					}
				}
				else
				{
					this.m_opponentNickName = string.Empty;
				}
				//NickName
				this.opposingTeamEmbremID = opposingUser.emblem_id;
				this.opponentLevel = opposingUser.level;
			}
			else
			{
				noUser = true;
			}
			return true;
		}).Send();
		yield return StartCoroutine(WaitingForUserLoaded());
		// With no user opponents the match becomes an NPC match with a random club from this
		// league.
		if(noUser)
		{
			opponentType = OpponentType.NpcTeam;
			noUser = false;
			yield return StartCoroutine(GetRandomNPC(this.leagueID));
		}
		else
		{
			yield return StartCoroutine(GetOpponentStats());
		}
		yield return true;
	}
	
	private IEnumerator WaitingForUserLoaded()
	{
		// Exits when either the opponent's level is nonzero or noUser is set.
		while(opponentLevel == 0 && !noUser){yield return null;}
		yield return true;
	}
	
	private IEnumerator GetOpponentStats()
	{
		// Takes the first stats table in the response and reads this league's row for the
		// opponent's win, loss and draw counts.
		new MessageGetLeagueMatchStatsOfUsers(delegate(Message anotherMessage) {
			if (!anotherMessage.IsSuccess)
			{
				return false;
			}
			var reqMessage = (MessageGetLeagueMatchStatsOfUsers)anotherMessage;
			var leagueStatesTable = reqMessage.States[0];
			var leagueState =	leagueStatesTable[this.leagueID];
			opposingTeamWinCount = leagueState.win_cnt;
			opposingTeamLostCount = leagueState.lose_cnt;
			opposingTeamDrawCount = leagueState.draw_cnt;
			this.gotOpposingUserData = true;
			return true;
		}, opposingUser.id).Send();
		yield return StartCoroutine(WaitingForStatsLoaded());
		yield return true;
	}
	
	private IEnumerator WaitingForStatsLoaded()
	{
		while(!gotOpposingUserData){yield return null;}
		yield return true;
	}
	
	// オリジナル版==============================================================================================
	private IEnumerator GetOpposingNPC(int leagueID)
	{
		//------------------
		var leagueData = LeagueNpcMatchDataManager.MakeList(leagueID);
		//------------------
	 	int pastMatchCount = winCount + lostCount + drawCount;
		int i;
		if(pastMatchCount == 0)
		{
			i = 0;
		}
		else
		{
			i = pastMatchCount / (neededUserMatchCount + 1);// 回数をみる
			if(i >= leagueData.Length)
			{
				i %= leagueData.Length;// あったら差し引く
			}
		}
		//------------------
		int opponentID = leagueData[i].npc_club_id;
		// Converted to zero-based for InstantiateNPCTeam.
		npc_formation_id = leagueData[i].formation_id-1;
		//------------------
		this.npcOpponent = NpcClubDataManager.Get(opponentID);
		opponentName = npcOpponent.name;
		if(isLegendOn)
		{
			m_opponentNickName = LegendTextDataManager.Change("DEFAULT_NICKNAME");
		}
		else
		{
			m_opponentNickName = string.Empty;
		}
		//------------------
		opposingTeamEmbremID = npcOpponent.emblem_id;
		opponentLevel = npcOpponent.level;
		
		yield return true;
	}

	/// <summary>
	/// Used when no user opponent was found; any row of this league's list may be chosen.
	/// </summary>
	private IEnumerator GetRandomNPC(int leagueID)
	{
		//------------------
		var leagueData = LeagueNpcMatchDataManager.MakeList(leagueID);
		//------------------
		int i = leagueData.Length;
		i = UnityEngine.Random.Range(0, i);
		//------------------
		int opponentID = leagueData[i].npc_club_id;
		npc_formation_id = leagueData[i].formation_id-1;
		//------------------
		this.npcOpponent = NpcClubDataManager.Get(opponentID);
		opponentName = npcOpponent.name;
		if(isLegendOn)
		{
			m_opponentNickName = LegendTextDataManager.Change("DEFAULT_NICKNAME");
		}
		else
		{
			m_opponentNickName = string.Empty;
		}
		//------------------
		opposingTeamEmbremID = npcOpponent.emblem_id;
		opponentLevel = npcOpponent.level;
		// Tells GetUserLeagueData not to replace this pick with GetOpposingNPC.
		opposingNPCisSet = true;
		yield return true;
	}
	//==========================================================================================================

	public IEnumerator UpdateTheLeagueInformation()
	{
		yield return StartCoroutine(GetUserLeagueData());
		//------------------
		this.leagueNameLabel.text = leagueName;
		this.nextLeagueNameLabel.text = nextLeagueName;
		this.opponentNameLabel.text = opponentName;
		this.opponentTitleLabel.text = m_opponentNickName;
		this.playerTeamName.text = userClubName;
		this.playerTitleLabel.text = m_playerNickName;
		//------------------
		this.playerClubLevel.text = "Lv." + playerLevel;
		this.opponentClubLevel.text = "Lv." + opponentLevel;
		//------------------
		// neededWinsの計算
		if(this.neededGamePoints >= 0)
		{
			if((neededGamePoints - gamePoints) % 3 == 0)
			{
				this.neededWins = (neededGamePoints - gamePoints) / 3;
			}
			else
			{
				this.neededWins = (neededGamePoints - gamePoints) / 3 + 1;
			}
		}
		else
		{
			// No promotion target, so both numbers render as "-".
			this.neededWins = -1;
		}
		// Numbers
		gamePointsR.UpdateTheNumber(gamePoints);
		if(this.neededGamePoints < 0)
		{
			neededGamePointsR.SetText("-");
		}
		else
		{
			neededGamePointsR.UpdateTheNumber(neededGamePoints);
		}
		if(this.neededWins < 0)
		{
			neededWinsR.SetText("-");
		}
		else
		{
			neededWinsR.UpdateTheNumber(neededWins);
		}
		// Record
		this.labelPlayerRecord.Text = string.Format(TextDataManager.Change("C_LEAGUE_VALUE_RECORD"), winCount + drawCount + lostCount, winCount, lostCount, drawCount);
		// NeededCost
		this.neededGameCost.text = "- " + gameCost.ToString();
		// Only a user opponent has server stats and a domain; an NPC gets domain icon 0 and dashes
		// in the record.
		if(opponentType == OpponentType.UserTeam)
		{
			enemyDomainIcon.SetIcon(this.opposingUser.domain_id);
			this.labelOpponentRecord.Text = string.Format(TextDataManager.Change("C_LEAGUE_VALUE_RECORD"), opposingTeamWinCount + opposingTeamLostCount + opposingTeamDrawCount, opposingTeamWinCount, opposingTeamLostCount, opposingTeamDrawCount);
		}
		else
		{
			enemyDomainIcon.SetIcon(0);
			this.labelOpponentRecord.Text = string.Format(TextDataManager.Change("C_LEAGUE_VALUE_RECORD"), "-", "-", "-", "-");
		}
		//------------------
	    var em = EmblemDataManager.Get(opposingTeamEmbremID);
		var tex = em.LoadIcon();
		this.emblemImageView.renderer.material.mainTexture = tex;
		//------------------
		yield return true;
	}
	
	public void GoToLockerRoom()
	{
		// Ignores presses while loading or while a match is being started.
		if(isPushButton) {return;}
		isPushButton = true;
		//------------------
		bool success = CostProcess.StartProcess(CostProcess.CostType.Match, gameCost, true, null); 
		if(!success)
        {
			isPushButton = false;
            return;
        }
		//------------------
		var gameObject = Instantiate(theGame, Vector3.zero, Quaternion.identity) as GameObject;
		var g = gameObject.GetComponent<TheGame>();
		g.gameCost = gameCost;
		g.matchType = TheGame.MatchType.OfficialLeague;
		// Home and away alternate with the number of matches played; the stadium comes from the
		// home side's level.
		g.isHomeGame = isHomeGame();
		g.stadiumID = GetStadiumID();
		g.isYaocho = isYaochoGame();
		var leagueData = LeagueDataManager.Get(leagueID);
		g.award_win_exp = leagueData.award_win_exp;
		g.award_lose_exp = leagueData.award_lose_exp;
		g.award_draw_exp = leagueData.award_draw_exp;
		g.award_win_supporter_cnt = leagueData.award_win_supporter_cnt;
		g.award_lose_supporter_cnt = leagueData.award_lose_supporter_cnt;
		g.award_draw_supporter_cnt = leagueData.award_draw_supporter_cnt;
		g.award_finish_exp = leagueData.award_finish_exp;
		g.league_id = leagueID;
		g.leagueName = leagueName;
		int opponentDomainId = 0;
		//------------------
		Team opponentTeam;// NPCとユーザーの処理場分岐
		if(opponentType == OpponentType.UserTeam)
		{
			opponentTeam = OpposingTeamManager.InstantiateOpposingTeam(opponent).GetComponent<Team>();
			opponentDomainId = opponent.user.domain_id;
		}
		else
		{
			opponentTeam = OpposingTeamManager.InstantiateNPCTeam(npcOpponent, npc_formation_id).GetComponent<Team>();
		}
		// Static GameResult fields carry the opponent's emblem and domain into the match; the
		// domain stays 0 for NPCs.
		GameResult.opponentEmblemID = opposingTeamEmbremID;
		GameResult.opponentDomainID = opponentDomainId;
		//------------------
		if(opponentTeam)
		{
			GameStateManager.LoadLevelAndEffect("Blank");
		}
		else
		{
			isPushButton = false;
		}
		//------------------
	}
	
	private string GetLeagueName(int id)
	{
		var leagueData = LeagueDataManager.Get(id);
		return leagueData.name;
	}
	
	private string GetNextLeagueName(int _id)
	{
		string _name = string.Empty;
		// Returns the name of league id + 1 while id is below the table count, else an empty
		// string.
		if(_id < LeagueDataManager.Count)
		{
			var leagueData = LeagueDataManager.Get(_id + 1);
			_name = leagueData.name;
		}
		return _name;
	}
	
	private int GetLeagueID()
	{
		var userData = GameStateManager.UserData.Value;
		return userData.league_id;
	}
	
	private int GetWinCount(int id)
	{
		var leagueMatchState = GameStateManager.LeagueMatchState.Value[id];
		return leagueMatchState.win_cnt;
	}
	
	private int GetLostCount(int id)
	{
		var leagueMatchState = GameStateManager.LeagueMatchState.Value[id];
		return leagueMatchState.lose_cnt;
	}
	
	private int GetDrawCount(int id)
	{
		var leagueMatchState = GameStateManager.LeagueMatchState.Value[id];
		return leagueMatchState.draw_cnt;
	}
	
	private int GetUserMatchCount(int id)
	{
		var leagueData = LeagueDataManager.Get(id);
		return leagueData.user_match_cnt;
	}
	
	private int GetNeededGamePoints(int id)
	{
		// Returns the promotion score while id is below the table count, else -1.
		if(id < LeagueDataManager.Count)
		{
			var leagueData = LeagueDataManager.Get(id);
			return leagueData.promotion_score;
		}
		return -1;
	}
	private int GetCost(int id)
	{
		var leagueData = LeagueDataManager.Get(id);
		return leagueData.match_point_cost;
	}
	
	/// <summary>
	/// With n = neededUserMatchCount, every (n+1)th match is against an NPC; e.g. n = 2 gives NPC
	/// at 0, 3 and 6 played and user matches in between.
	/// </summary>
	private OpponentType JudgeOpponentType()
	{
		int gamesCount = winCount + lostCount + drawCount;
		if(gamesCount == 0) 
		{
			return OpponentType.NpcTeam;
		}
		else if(gamesCount % (neededUserMatchCount + 1) == 0)
		{
			return OpponentType.NpcTeam;
		}
		else
		{
			return OpponentType.UserTeam;
		}
	}
	
	private bool isHomeGame()
	{
		// An even number of matches played means a home game: 0 played is home, 1 is away.
		if((winCount + drawCount + lostCount) % 2 == 1)
		{
			return false;
		}
		else
		{
			return true;
		}
	}
	
	/// <summary>
	/// Uses the home side's club level, player or opponent, to look up the stadium.
	/// </summary>
	private int GetStadiumID()
	{
		int level;
		if(isHomeGame())
		{
			var userData = GameStateManager.UserData.Value;
			level = userData.level;
		}
		else
		{
			if(opponentType == OpponentType.NpcTeam)
			{
				level = npcOpponent.level;
			}
			else
			{
				level = opponent.user.level;
			}
		}
		var clubLevel = ClubLevelDataManager.Get(level);
		return clubLevel.stadium_id;
	}
	
	private bool isYaochoGame()
	{
		return ShortTutorialManager.IsExec();
	}
	
	private void UpdateTheCost()
	{
		if(!resultScreenIsOpen)
		{
			UserData userData = GameStateManager.UserData.Value;
			if(userData == null) return;
			//------------------
			if(this.maxGameCost.enabled)
			{
				// Pads to four digits: 7 becomes "0007", 45 "0045"; 1000 and above are shown as
				// is.
				if(userData.max_match_point < 10)
				{
					this.maxGameCost.text = "000" + userData.max_match_point.ToString();
				}
				else if(userData.max_match_point < 100)
				{
					this.maxGameCost.text = "00" + userData.max_match_point.ToString();
				}
				else if(userData.max_match_point < 1000)
				{
					this.maxGameCost.text = "0" + userData.max_match_point.ToString();
				}
				else
				{
					this.maxGameCost.text = userData.max_match_point.ToString();
				}
			}
			//------------------
			if(this.currentGameCost.enabled)
			{
				if(userData.match_point < 10)
				{
					this.currentGameCost.text = "000" + userData.match_point.ToString();
				}
				else if(userData.match_point < 100)
				{
					this.currentGameCost.text = "00" + userData.match_point.ToString();
				}
				else if(userData.match_point < 1000)
				{
					this.currentGameCost.text = "0" + userData.match_point.ToString();
				}
				else
				{
					this.currentGameCost.text = userData.match_point.ToString();
				}
			}
			//------------------
			int afterPoint = userData.match_point - this.gameCost;
			if(afterPoint < 0)
			{
				// Children and the objects themselves are switched together so the cannot-match
				// label and the after-cost labels are never shown at once.
				GameStateManager.DeactivateChildren(this.labelCanNotMatch.gameObject, true);
				GameStateManager.DeactivateChildren(this.afterGameCost.gameObject, false);
				GameStateManager.DeactivateChildren(this.labelAfterGameCost.gameObject, false);
				this.labelCanNotMatch.gameObject.SetActiveRecursively(true);
				this.afterGameCost.gameObject.SetActiveRecursively(false);
				this.labelAfterGameCost.gameObject.SetActiveRecursively(false);
			}
			else
			{
				GameStateManager.DeactivateChildren(this.labelCanNotMatch.gameObject, false);
				GameStateManager.DeactivateChildren(this.afterGameCost.gameObject, true);
				GameStateManager.DeactivateChildren(this.labelAfterGameCost.gameObject, true);
				this.labelCanNotMatch.gameObject.SetActiveRecursively(false);
				this.afterGameCost.gameObject.SetActiveRecursively(true);
				this.labelAfterGameCost.gameObject.SetActiveRecursively(true);
				if(this.afterGameCost.enabled)
				{
					string space = string.Empty;
					if(afterPoint < 10)
					{
						space = "000";
					}
					else if(afterPoint < 100)
					{
						space = "00";
					}
					else if(afterPoint < 1000)
					{
						space = "0";
					}
					this.afterGameCost.text = space + afterPoint.ToString();
				}
			}
		}
	}
}
