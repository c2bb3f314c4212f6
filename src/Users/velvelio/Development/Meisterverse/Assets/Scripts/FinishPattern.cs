/*
 * Plays out one attacking chance as a chain of coroutines. Each pattern first puts the attacking
 * and defending players into the shared role fields, then runs staged contests: initiation, last
 * pass, shot chance and the keeper. Any failed stage records its Result in LevelOfSuccess
 * (result_PK for penalties) and ends the chain. Stages that pass build up lastPassBonus and
 * degreesOfSuccess, and fired skills are written to the SkillID fields and usedBaseSkills. Tuning
 * factors are loaded into static fields in Start, so a pattern run before Start sees their default
 * of zero. A foul during a cross hands over to CtoC_Middle, and a foul during the one-two hands
 * over to ShortRange_FreeKick.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class FinishPattern : MonoBehaviour
{
    public int ChanceIndex; //チャンスの場面
    // 0 中央でのキック競り合い
    // 1 中央でのドリブル勝負
    // 2 敵陣中央でのキック
    // 3 敵陣中央でのドリブル
    // 4 中央での個人技を使わないキック
    // 5 左サイドでのクロス
    // 6 右サイドでのクロス
    // 7 左サイドへのスルーバス
    // 8 右サイドへのスルーバス
    // 9 左サイドへの2トップカウンター
    // 10 右サイドへの2トップカウンター
    // 11 左サイドでのワンツー
    // 12 左サイドでのティキ・タカ
    // 13 右サイドでのティキ・タカ
    // 14 敵陣MFからのカウンター
    // 15 セットプレー (ゴールポストからの時)
    // 16 セットプレー (ゴールポストからの時 ワンステップ入れる)
    // 17 セットプレー (タッチラインからの時)
    // 18 セットプレー (タッチラインからの時 2人蹴る)
    // 19 セットプレー
    // 20 セットプレー (2トップ)
    // 21 左サイドと中央でのポストプレー
    // 22 右サイドと中央でのポストプレー
    // 31 ショートレンジFK
    // 32 PK
    public int FinishPatternID;
    public int whenItHappend;

    /// <summary>
    /// SelectOpponentsInTikiTaka compares team with playerTeam by reference and takes defenders
    /// from the other side. If team matches neither, defenders come from playerTeam.
    /// </summary>
    public Team team;
    public Team playerTeam;
    public Team opposingTeam;

    public GameObject initiator; //キック開始やドリブル開始の人
    /// <summary>
    /// The InFoulScene fields are reference snapshots taken by SetPlayerObjectsForFoulScene at the
    /// start of a free kick. The kick's own selections then overwrite the live role fields, but the
    /// snapshots keep the earlier roles.
    /// </summary>
    public GameObject initiatorInFoulScene;
    public GameObject initiatorOpponent;
    public GameObject initiatorOpponentInFoulScene;
    public GameObject lastPasser;
    public GameObject lastPasserInFoulScene;
    public GameObject lastPasserOpponent;
    public GameObject lastPasserOpponentInFoulScene;
    public GameObject anotherPostPlayerOpponent;
    public GameObject shooter;
    public GameObject shooter_PK;
    public GameObject shooterInFoulScene;
    public GameObject previousShooter;
    public GameObject secondFreeKicker;
    /// <summary>
    /// Set to true only by ShortRange_FreeKick, when its roll chooses the ordinary FreeKick shot
    /// over the short-range one.
    /// </summary>
    public bool secondKickersShot;
    public GameObject shooterOpponent;
    public GameObject sideBackInCutInShotScene;
    public GameObject shooterOpponentInFoulScene;
    public GameObject TheGoalKeeper;
    public GameObject defenderAinCutScene;
    public GameObject defenderBinCutScene;
    public GameObject defenderCinCutScene;
    public FieldPlayer playerParam;

    /// <summary>
    /// Holds the outcome of the most recent stage and is overwritten at each stage. CtoL_OneTwo
    /// also uses it to hold the result of its foul test.
    /// </summary>
    public bool didSuccess;
    /// <summary>
    /// Running attack bonus. CtoC_Middle, CtoC_Counter, CtoC_PostPlay, CtoC_Dribble and
    /// LogicTikiTaka_1stPass assign it outright, while later tiki-taka passes and the counter
    /// sprints add to it.
    /// </summary>
    public int lastPassBonus;

    public ShotType whichTypeOfShot;
	public Result LevelOfSuccess; //対：GK戦 or ゴール直接
    public Result result_PK; // 乱数的に PK判定用
    public Player.SkillID initiaterUsedSkill;
    public Player.SkillID initiaterOpponentSkill;
    public Player.SkillID lastPasserUsedSkill;
    public Player.SkillID lastPasserSecondSkill;
    public Player.SkillID lastPasserOponentSkill;
    public Player.SkillID shooterUsedSkill;
    public Player.SkillID shooterSecondSkill;
    public Player.SkillID shooterThirdSkill;
    private int shooterSkillIntensityRatio = FinishPatternUtil.BASE_INTENSITY_RATIO;
    public Player.SkillID shooterOpponentSkill;
    public Player.SkillID keeperSkill;
    public Player.SkillID sideBackSkillInCutInShotScene; // カットインで使用されたスキルを取得
    public Player.SkillID sideBackSecondSprint; //カットインでのスプリントスキルを取得
    public Player.SkillID[] exInitiatorUsedSkills;
    public Player.SkillID[] exLastPasserUsedSkills;
    public PlayerUsedBaseSkill usedBaseSkills = new PlayerUsedBaseSkill();
    public int skillLevel = 0; //スキル発動のレベル

    /// <summary>
    /// Slots written here: 0 and 1 by the tiki-taka passes, 3 by CtoC_Dribble, and 4 by
    /// CtoC_Middle.
    /// </summary>
    public int[] degreesOfSuccess = new int[7]; //得点時の確率の高さを説明するために、成功率を入れておく場所を確保。最大数個

    /// <summary>
    /// These three are static, so every FinishPattern shares them, and each Start call overwrites
    /// them. randomAdjuster is the upper multiplier for contest rolls. For example, a power of 40
    /// with an adjuster of 1.5 rolls between 40 and 60.
    /// </summary>
    private static float randomAdjuster;
    private static float playerSelectRandomFactor;
    private static float savingRate;

    //スプリントを使われると点が入りにくいので、吉田を使ってこれを制限する
    public bool defenderOverlapped;
    public bool mayaYoshidaOverlapped;
    public bool mayaYoshidaOverlapped2;
    public bool isIntercepted;
    /// <summary>
    /// Set by DribbleSucceeded to the defender who stops the dribble.
    /// </summary>
    public GameObject interceptor;
    /// <summary>
    /// Set to true by CtoR_TwoTopCounter, RtoC_TikiTaka and CtoL_OneTwo, and to false by both free
    /// kicks. Patterns that do not touch it keep the value left by the previous chance.
    /// </summary>
    public bool reverseFlag;

    private int keeperBreakingPower;
    private int keeperToughness;
    private int exp;
    /// <summary>
    /// Shared out-parameter for the FinishPatternUtil skill lookups. Its contents are only read
    /// after a lookup has returned true in the same call.
    /// </summary>
    private FinishPatternUtil.SKillSet skillSet;
    /// <summary>
    /// Chooses which ratio constant ShortRange_FreeKick reads when it picks between its two shots.
    /// </summary>
    private bool isKeeperFk;
    public GameObject anotherSideStriker;

    /// <summary>
    /// Keeps this component alive across scene loads. It copies the finish experience award once
    /// from TheGame when one exists; otherwise exp stays 0.
    /// </summary>
    private void Awake() 
    {
        DontDestroyOnLoad(this);

        TheGame theGame = (TheGame)FindObjectOfType(typeof(TheGame)) as TheGame;
        if (theGame) 
        {
            exp = theGame.award_finish_exp;
        }
    }
	// Use this for initialization
	void Start ()
    {
        // Reads the match constants by key. Because the targets are static, the values read by the
        // most recently started instance apply to all instances.
        randomAdjuster = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("PLAY_RANDOM_FACTOR").floatValue;
        playerSelectRandomFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("PLAYER_SELECT_RANDOM_FACTOR").floatValue;
        savingRate = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("BASE_SAVING_FACTOR").floatValue;
	}
	
    //////////
    //////////
    ///チャンスを生む/////////////
    //////////
    //////////
	
    //PKを行う。コマンドは撃つタイミングのみ。終了コマンド 
    public IEnumerator PenaltyKick(){    
        // Saves the current shooter before SelectPenaltyKicker has a chance to replace it.
        previousShooter = shooter;       
        yield return StartCoroutine(SelectPenaltyKicker());
        didSuccess = vsKeeper(FinishPattern.ShotType.PK, Player.SkillID.Sp_Top, Player.SkillID.StopPK);        
        if(didSuccess){
            yield return StartCoroutine(Goal());
            // result_PK is only written after the Goal coroutine has finished, so code running
            // during Goal still sees the earlier value.
            result_PK = Result.Goaled;
        }
        else{
            result_PK = Result.ShotSaved;
        }
        yield return true;//これが終わると終了  
    }
    
    /// <summary>
    /// Copies only GameObject references, so the snapshot points at the same player objects as the
    /// live roles.
    /// </summary>
    public IEnumerator SetPlayerObjectsForFoulScene()
    {
        initiatorInFoulScene = initiator;
        initiatorOpponentInFoulScene = initiatorOpponent;
        lastPasserInFoulScene = lastPasser;
        lastPasserOpponentInFoulScene = lastPasserOpponent;
        shooterInFoulScene = shooter;
        shooterOpponentInFoulScene = shooterOpponent;
        yield return true;
    }

    public IEnumerator L_FreeKick()
    {
        // 左サイドのフリーキック
        reverseFlag = false;
        // The snapshot must come before the selections below, or it would capture the free kick's
        // own roles instead of those that led to the foul.
        yield return StartCoroutine(SetPlayerObjectsForFoulScene());
        yield return StartCoroutine(SelectFreeKicker());
        yield return StartCoroutine(SelectItitiator(20, 4));
        yield return StartCoroutine(SelectInitiatorOpponent(20, 3, Player.SkillID.NULL));
        yield return StartCoroutine(SelectLastPasser(20, 4));
        yield return StartCoroutine(SelectLastPasserOpponent(20, 4));
        yield return StartCoroutine(SelectShooterOpponent(20, 4));        
        didSuccess = vsKeeper(FinishPattern.ShotType.FreeKick, Player.SkillID.SpinlessShot, Player.SkillID.SuperSaving);        
        if(didSuccess){
            yield return StartCoroutine(Goal());
            this.LevelOfSuccess = Result.Goaled;
        }
        else{
            this.LevelOfSuccess = Result.ShotSaved;
            // A saved free kick also runs BreakTheKeeper. The cross, counter and one-two patterns
            // do not do this on a save.
            yield return StartCoroutine(BreakTheKeeper());
        }
        yield return true;//終了コマンド
    }
    
    public IEnumerator ShortRange_FreeKick()
    {
        // 左サイドのフリーキック
        reverseFlag = false;
        yield return StartCoroutine(SetPlayerObjectsForFoulScene());
        // Unlike L_FreeKick, two kickers are chosen here, and a roll below decides which shot type
        // is used.
        yield return StartCoroutine(SelectTwoFreeKickers());
        yield return StartCoroutine(SelectItitiator(20, 5));
        yield return StartCoroutine(SelectInitiatorOpponent(20, 3, Player.SkillID.NULL));
        yield return StartCoroutine(SelectLastPasser(20, 5));
        yield return StartCoroutine(SelectLastPasserOpponent(20, 5));
        yield return StartCoroutine(SelectShooterOpponent(20, 5));

        // rnd runs from 0 to 99 and is compared with a threshold of 100 times the ratio. With a
        // ratio of 0.3 the threshold is 30: rolls 31 to 99 (69 outcomes) take the FreeKick shot,
        // and rolls 0 to 30 take the short-range shot.
        int rnd = Random.Range(0, 100);
        string ratioId = isKeeperFk ? "SHORTRANGE_FK_SELECT_GK_RATIO" : "SHORTRANGE_FK_SELECT_RATIO";
        if (rnd > (int)(100f * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get(ratioId).floatValue))
        {
            secondKickersShot = true;
            whichTypeOfShot = ShotType.FreeKick;
            didSuccess = vsKeeper(ShotType.FreeKick, Player.SkillID.SpinlessShot, Player.SkillID.SuperSaving);
        }
        else
        {
            // whichTypeOfShot is set on both branches so later code can tell which kick was
            // actually taken.
            whichTypeOfShot = ShotType.ShortRangeFK;
            didSuccess = vsKeeper(ShotType.ShortRangeFK, Player.SkillID.TechnicalKick, Player.SkillID.PunchingSave);
        }
        if (didSuccess)
        {
            yield return StartCoroutine(Goal());
            LevelOfSuccess = Result.Goaled;
        }
        else
        {
            LevelOfSuccess = Result.ShotSaved;
            yield return StartCoroutine(BreakTheKeeper());
        }
        yield return true;//終了コマンド
    }
	
	public IEnumerator CtoC_Middle(){
		//0 中央でのキック競り合い
		// 左サイドから中央へのクロス 
		// 中央でのこぼれ 
		// 中央でのセットプレー にて使用
		yield return StartCoroutine(SelectInitiatorOpponent(13, 9, Player.SkillID.NULL));
		// Opponents are selected before the attackers in this pattern.
		yield return StartCoroutine(SelectLastPasserOpponent(13, 9));
		yield return StartCoroutine(SelectShooterOpponent(13, 9));
		
		// 中央でのセットプレー以外は以下3つに分岐
	   	yield return StartCoroutine(SelectShooter(20, 2, false, false));
		yield return StartCoroutine(SelectItitiator(3, 6));
		yield return StartCoroutine(SelectLastPasser(3, 6));
		
		// The bonus starts from the shooter's parameter at index 2. The integer Random.Range then
		// picks a value from 0 up to one less than that parameter, and the result is scaled and
		// truncated. For example, a parameter of 80 gives 0 to 79, and a rate of 0.5 turns that
		// into 0 to 39. A parameter of 0 gives 0.
		lastPassBonus = GetParameter(shooter.GetComponent<FieldPlayer>(), 2);
		lastPassBonus = Random.Range(0, lastPassBonus);
		lastPassBonus = (int)(lastPassBonus * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CANSHOOT_MIDDLE_OFFENSE_ADVANCE_RATE").floatValue);
		
		degreesOfSuccess[4] = lastPassBonus;
		
		didSuccess = vsKeeper(FinishPattern.ShotType.Kick, Player.SkillID.SpinlessShot, Player.SkillID.PunchingSave);
		if(didSuccess){
			yield return StartCoroutine(Goal());
			this.LevelOfSuccess = Result.Goaled;
		}
		else{
			this.LevelOfSuccess = Result.ShotSaved;
            yield return StartCoroutine(BreakTheKeeper());
		}
		yield return true;
	}
	
    //1 左サイドでのクロスを処理する
	public IEnumerator LtoC_Cross(){		
		// initiator       talen + mind
		// initiatorOpponent mind
		// lastPasser      spd + physics(身長) + mctly
		// lastPasserOpponent physics + mind
		// shooter         talen + mind
		// shooterOpponent "     "
                
		yield return StartCoroutine(SelectInitiatorOpponent(0, 9, Player.SkillID.Mark));
		yield return StartCoroutine(SelectLastPasserOpponent(14, 9));
		yield return StartCoroutine(SelectShooterOpponent(13, 9));
	    yield return StartCoroutine(SelectShooter(3, 6, true, false));
		yield return StartCoroutine(SelectItitiator(3, 6));
		yield return StartCoroutine(SelectLastPasser(3, 6));		
		// The shooter's foul is tested before the last passer's. Either foul sets FinishPatternID,
		// reruns the chance as CtoC_Middle and ends here. LevelOfSuccess then comes from
		// CtoC_Middle, which reselects the shooter and the other roles.
		if(isFauled(shooter, shooterOpponent, (int)FieldPlayer.parameterIDs.Talent, 9))
		{                 
			FinishPatternID = 34;
			yield return StartCoroutine(CtoC_Middle());  //ファールはカットインモーションで飛ばします          
			yield break;        
		}
		
		if(isFauled(lastPasser, lastPasserOpponent, (int)FieldPlayer.parameterIDs.Talent, 9))
		{          	   
			FinishPatternID = 19;
			yield return StartCoroutine(CtoC_Middle());	//ファールはカットインモーションで飛ばします
            yield break;        
		}
		
	    // Each stage runs only if the previous one passed. A failure records the Result named
	    // after the stage that failed. On a save this pattern does not call BreakTheKeeper.
	    didSuccess = InitiateAttack(8, Player.SkillID.TechnicalCross, Player.SkillID.NULL, PlayerParamSetterAtLtoC_cross1);
	    if(!didSuccess) 
	    {
	        LevelOfSuccess = Result.InitiateFailed;
	    }
	    else
		{
            didSuccess = LastPass(4, 4, Player.SkillID.FloatingShot, Player.SkillID.NULL, true, PlayerParamSetterAtLtoC_cross2, null);
            if(!didSuccess) 
		    {
		        LevelOfSuccess = Result.AssistFailed;
            }
			else
			{
                didSuccess = CanShoot(ShotType.Cross, Player.SkillID.NULL, Player.SkillID.TechnicalShot, Player.SkillID.Steal, false, PlayerParamSetterAtLtoC_cross3, null);
                if(!didSuccess) 
		        {
		            LevelOfSuccess = Result.ShotFailed;
		        }
				else
				{					
                    didSuccess = vsKeeper(FinishPattern.ShotType.DirectShot, Player.SkillID.DirectShot, Player.SkillID.PunchingSave, PlayerParamSetterAtLtoC_cross4);
					if(didSuccess){
						yield return StartCoroutine(Goal());
						LevelOfSuccess = Result.Goaled;
					}
					else{
						LevelOfSuccess = Result.ShotSaved;
					}
				}                              
			}
		}
        yield return true;
	}
	
	//2 右サイドでのクロスを処理する
	public IEnumerator RtoC_Cross(){
		// initiator       talen + mind
		// initiatorOpponent mind
		// lastPasser      spd + physics(身長) + mctly
		// lastPasserOpponent physics + mind
		// shooter         talen + mind
		// shooterOpponent "     "

		yield return StartCoroutine(SelectInitiatorOpponent(0, 9, Player.SkillID.Mark));
		yield return StartCoroutine(SelectLastPasserOpponent(14, 9));
		yield return StartCoroutine(SelectShooterOpponent(13, 9));
	    yield return StartCoroutine(SelectShooter(3, 6, true, false));
		yield return StartCoroutine(SelectItitiator(3, 6));
		yield return StartCoroutine(SelectLastPasser(3, 6));
        if(isFauled(shooter, shooterOpponent, (int)FieldPlayer.parameterIDs.Talent, 9)){
            FinishPatternID = 34;
			yield return StartCoroutine(CtoC_Middle());//ファールはカットインモーションで飛ばします
            yield break;
		}
        if(isFauled(lastPasser, lastPasserOpponent, (int)FieldPlayer.parameterIDs.Talent, 9)){
         	FinishPatternID = 19;
			yield return StartCoroutine(CtoC_Middle());//ファールはカットインモーションで飛ばします
	        yield break;
		}
		
        // Identical to LtoC_Cross except for the first argument, 7 instead of 8, and the
        // right-side setter delegates.
        didSuccess = InitiateAttack(7, Player.SkillID.TechnicalCross, Player.SkillID.NULL, PlayerParamSetterAtRtoC_cross1);
        if(!didSuccess) 
	    {
	       LevelOfSuccess = Result.InitiateFailed;
	    }
	    else
		{
		   	didSuccess = LastPass(4, 4, Player.SkillID.FloatingShot, Player.SkillID.NULL, true, PlayerParamSetterAtRtoC_cross2, null);
            if(!didSuccess) 
		    {
		        LevelOfSuccess = Result.AssistFailed;
	        }
			else
			{
			    didSuccess = CanShoot(ShotType.Cross, Player.SkillID.NULL, Player.SkillID.TechnicalShot, Player.SkillID.Steal, false, PlayerParamSetterAtRtoC_cross3, null);
			    if(!didSuccess) 
		        {
		            LevelOfSuccess = Result.ShotFailed;
		        }
				else
				{
                    didSuccess = vsKeeper(FinishPattern.ShotType.DirectShot, Player.SkillID.DirectShot, Player.SkillID.PunchingSave, PlayerParamSetterAtRtoC_cross4);
					if(didSuccess){
						yield return StartCoroutine(Goal());
						LevelOfSuccess = Result.Goaled;
					}
					else{
						LevelOfSuccess = Result.ShotSaved;
					}
				}
			}
		}
		yield return true;
	}

	/// <summary>
	/// Unlike CtoR_TwoTopCounter this does not set reverseFlag. The last passer and shooter
	/// selection arguments are also swapped between the two directions.
	/// </summary>
	public IEnumerator CtoL_TwoTopCounter(){
		//左サイドでの2トップの決定機 
		//左のセットプレーの時 
		//左のスローインの時
		yield return StartCoroutine(SelectItitiator(2, 7));
		yield return StartCoroutine(SelectInitiatorOpponent(9, 9, Player.SkillID.NULL));
		yield return StartCoroutine(SelectLastPasser(4, 4));
		yield return StartCoroutine(SelectLastPasserOpponent(11, 4));
		yield return StartCoroutine(SelectShooter(5, 4, false, false));
		yield return StartCoroutine(SelectShooterOpponent(12, 4));
		// The staged logic is synchronous, so only the Goal coroutine needs a yield.
		LevelOfSuccess = LogicTwoTopCounter();
		if(LevelOfSuccess == Result.Goaled){
			yield return StartCoroutine(Goal());
		}
		yield return true;
	}

	public IEnumerator CtoR_TwoTopCounter()
    {
        reverseFlag = true;
		yield return StartCoroutine(SelectItitiator(2, 7));
		yield return StartCoroutine(SelectInitiatorOpponent(9, 9, Player.SkillID.NULL));
		yield return StartCoroutine(SelectLastPasser(5, 4));
		yield return StartCoroutine(SelectLastPasserOpponent(10, 4));
		yield return StartCoroutine(SelectShooter(4, 4, false, false));
		yield return StartCoroutine(SelectShooterOpponent(12, 4));
		LevelOfSuccess = LogicTwoTopCounter();
		if(LevelOfSuccess == Result.Goaled){
            yield return StartCoroutine(Goal());
        }
		yield return true;
	}
	
	/// <summary>
	/// Both two-top directions use this logic and the same L setters. The initial Goaled value is
	/// overwritten on every path.
	/// </summary>
	FinishPattern.Result LogicTwoTopCounter()
    {
		FinishPattern.Result status = Result.Goaled;
		didSuccess = InitiateAttack(7, Player.SkillID.TechnicalPass, Player.SkillID.NULL, PlayerParamSetterAtL_TwoTop1);
        if(!didSuccess) 
		{
            status = Result.InitiateFailed;
        }
		else
		{
			didSuccess = LastPass(4, 4, Player.SkillID.CounterAttack, Player.SkillID.Sprint, true, PlayerParamSetterAtL_TwoTop2, null);
            if(!didSuccess) 
			{
			    status = Result.AssistFailed;
			}
			else
			{
			    // The shooter-stage defending skill is SuperClear by default. It becomes NULL when
			    // the last passer's skill is in the CounterAttack category, so a successful
			    // counter pass leaves no clearing skill for the defence.
			    Player.SkillID shooterUsedSkillOrg = Player.SkillID.SuperClear;
			    if (FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.CounterAttack, lastPasserUsedSkill))
			    {
			        shooterUsedSkillOrg = Player.SkillID.NULL;
			    }
		        didSuccess = CanShoot(ShotType.Counter, Player.SkillID.KillerPass, Player.SkillID.CounterAttack, shooterUsedSkillOrg, false, PlayerParamSetterAtL_TwoTop3, null);
                if(!didSuccess) 
				{
				    status = Result.ShotFailed;
				}
				else
				{
                    didSuccess = vsKeeper(FinishPattern.ShotType.DirectShot, Player.SkillID.DirectShot, Player.SkillID.SuperSaving, PlayerParamSetterAtL_TwoTop4);
					if(didSuccess){
						status = Result.Goaled;
					}
					else{
						status = Result.ShotSaved;
					}
				}
			}
		}
		return status;		
	}
	//外側のレーンから内側のレーンへのティキ・タカ  
	//各レーンでのセットプレーの時 
	//各レーンの CB "右" MIDをスローインで抜けた時"
    public IEnumerator LtoC_TikiTaka(){
		// Opponents are not chosen by the select coroutines here. SelectOpponentsInTikiTaka
		// assigns them from fixed field-player slots after the attackers are set.
		yield return StartCoroutine(SelectItitiator(0, 7));       
		yield return StartCoroutine(SelectLastPasser(8, 7));
		yield return StartCoroutine(SelectShooter(3, 8, false, false));     
		yield return StartCoroutine(SelectOpponentsInTikiTaka(Side.Left));
        LevelOfSuccess = LogicTikiTaka(); 
		if(LevelOfSuccess == Result.Goaled){
			yield return StartCoroutine(Goal());
		} 
		yield return true;
	}

	public IEnumerator RtoC_TikiTaka()
    {
        reverseFlag = true;
		yield return StartCoroutine(SelectItitiator(1, 7));
		yield return StartCoroutine(SelectLastPasser(8, 7));
		yield return StartCoroutine(SelectShooter(3, 8, false, false));
		yield return StartCoroutine(SelectOpponentsInTikiTaka(Side.Right));
		LevelOfSuccess = LogicTikiTaka();
		if(LevelOfSuccess == Result.Goaled){
			yield return StartCoroutine(Goal());
		}
		yield return true;
	}
	
	/// <summary>
	/// cbNum is the length of roleIndex[13] on the defending side, and only counts of 3 or 4 assign
	/// anyone. Other counts leave the three opponent fields holding whatever they held before. For
	/// example, a left-side attack against 3 uses slots 2, 1 and 0, and a right-side attack against
	/// 4 uses slots 0, 1 and 3.
	/// </summary>
	private IEnumerator SelectOpponentsInTikiTaka(Side side)
    {
	    Team anotherSide = team == playerTeam ? opposingTeam : playerTeam;
	    int cbNum = anotherSide.roleIndex[13].Length;
        if (side == Side.Left)
        {
            if (cbNum == 3)
            {
                initiatorOpponent = anotherSide.fieldPlayers[2];
                lastPasserOpponent = anotherSide.fieldPlayers[1];
                shooterOpponent = anotherSide.fieldPlayers[0];
            }
            else if (cbNum == 4)
            {
                initiatorOpponent = anotherSide.fieldPlayers[1];
                lastPasserOpponent = anotherSide.fieldPlayers[0];
                shooterOpponent = anotherSide.fieldPlayers[2];
            }
        }
        else if (side == Side.Right)
        {
            if (cbNum == 3)
            {
                initiatorOpponent = anotherSide.fieldPlayers[0];
                lastPasserOpponent = anotherSide.fieldPlayers[1];
                shooterOpponent = anotherSide.fieldPlayers[2];
            }
            else if (cbNum == 4)
            {
                initiatorOpponent = anotherSide.fieldPlayers[0];
                lastPasserOpponent = anotherSide.fieldPlayers[1];
                shooterOpponent = anotherSide.fieldPlayers[3];
            }
        }
	    yield return true;
	}
	
    private FinishPattern.Result LogicTikiTaka()
    {
        FinishPattern.Result status = Result.Goaled;

        // Must run before the passes, because the first and third passes write into slots 0 and 1
        // of these arrays.
        ExpandUsedSkills(2, ref exLastPasserUsedSkills, ref usedBaseSkills.exLastPasserUsedSkills_base);

        // The four passes always run and only build up lastPassBonus. Only the LastPass stage and
        // the stages after it can end the chance.
        LogicTikiTaka_1stPass();
        LogicTikiTaka_2ndPass();
        LogicTikiTaka_3rdPass();
        LogicTikiTaka_4thPass();

        didSuccess = LastPass(7, 9, Player.SkillID.TechnicalPass, Player.SkillID.NULL, false, PlayerParamSetterAtL_TikiTaka5, null);
        if (!didSuccess) 
        {
            status = Result.AssistFailed;
        }
        else
        {
            didSuccess = CanShoot(ShotType.Kick, Player.SkillID.NULL, Player.SkillID.Fantasista, Player.SkillID.DefenseCovering, false, PlayerParamSetterAtL_TikiTaka6, null);
            if (!didSuccess) 
            {
                status = Result.ShotFailed;
            }
            else
            {
                didSuccess = vsKeeper(FinishPattern.ShotType.DirectShot, Player.SkillID.ControlShot, Player.SkillID.OneOnOne, PlayerParamSetterAtL_TikiTaka7);
                if (didSuccess)
                {
                    status = Result.Goaled;
                }
                else
                {
                    status = Result.ShotSaved;
                }
            }
        }
        return status;
    }

    /// <summary>
    /// Assigns lastPassBonus instead of adding to it, which resets the bonus left by any earlier
    /// chance. There is no defender in this pass, so no one loses energy here.
    /// </summary>
    private void LogicTikiTaka_1stPass()
    {
        FieldPlayer passerX = lastPasser.GetComponent<FieldPlayer>();
        float powerLastPasser = CalcPlayerParam(passerX, FieldPlayer.parameterIDs.Assist, "TIKI_TAKA_ATTACK_1_ASSIST");
        powerLastPasser += CalcPlayerParam(passerX, FieldPlayer.parameterIDs.Control, "TIKI_TAKA_ATTACK_1_CONTROL");
        lastPassBonus = (int)powerLastPasser;
        lastPassBonus += TestAndEmitSkill(passerX, null, Player.SkillID.TechnicalPass, ref exLastPasserUsedSkills[0], ref usedBaseSkills.exLastPasserUsedSkills_base[0]);
        degreesOfSuccess[0] = lastPassBonus;
    }

    private void LogicTikiTaka_2ndPass()
    {
        FieldPlayer initiaterFP = initiator.GetComponent<FieldPlayer>();
        FieldPlayer initiaterOpponentFP = initiatorOpponent.GetComponent<FieldPlayer>();
        float powerInitiator = CalcPlayerParam(initiaterFP, FieldPlayer.parameterIDs.Assist, "TIKI_TAKA_ATTACK_2_ASSIST");
        powerInitiator += CalcPlayerParam(initiaterFP, FieldPlayer.parameterIDs.Control, "TIKI_TAKA_ATTACK_2_CONTROL");
        float powerInitiatorOpponent = CalcPlayerParam(initiaterOpponentFP, FieldPlayer.parameterIDs.Defense, "TIKI_TAKA_DEFENSE_2_DEFENSE");
        // Each side rolls between its power and its power times randomAdjuster, and the result is
        // truncated. For example, an attack of 40 against a defence of 50 with an adjuster of 1.5
        // rolls 40 to 60 against 50 to 75. The comparison is strict, so ties go to the defender.
        int inititaterValue = (int)Random.Range(powerInitiator, powerInitiator * randomAdjuster);
        int inititaterOpponentValue = (int)Random.Range(powerInitiatorOpponent, powerInitiatorOpponent * randomAdjuster);
        if (inititaterValue > inititaterOpponentValue)
        {
            GainEXP(initiaterFP);
            ReduceFieldPlayerEnergy(initiaterFP);
        }
        else
        {
            GainEXP(initiaterOpponentFP);
            ReduceFieldPlayerEnergy(initiaterOpponentFP);
        }
        // The difference can be negative, which lowers the bonus built up by the first pass.
        lastPassBonus += inititaterValue - inititaterOpponentValue;
        lastPassBonus += TestAndEmitSkill(initiaterFP, initiaterOpponentFP, Player.SkillID.TechnicalPass, ref initiaterUsedSkill, ref usedBaseSkills.initiaterUsedSkill_base);
        degreesOfSuccess[1] = lastPassBonus;
    }

    private void LogicTikiTaka_3rdPass()
    {
        FieldPlayer passerX = lastPasser.GetComponent<FieldPlayer>();
        float powerLastPasser = CalcPlayerParam(passerX, FieldPlayer.parameterIDs.Assist, "TIKI_TAKA_ATTACK_3_ASSIST");
        powerLastPasser += CalcPlayerParam(passerX, FieldPlayer.parameterIDs.Control, "TIKI_TAKA_ATTACK_3_CONTROL");
        lastPassBonus += (int)powerLastPasser;
        // If the first pass fired a TechnicalPass-category skill, this pass forces the same kind
        // of skill to fire again, so the combination continues. This pass does not write to
        // degreesOfSuccess.
        bool isForceFireSkill = FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.TechnicalPass, exLastPasserUsedSkills[0]);
        lastPassBonus += TestAndEmitSkill(passerX, null, Player.SkillID.TechnicalPass, ref exLastPasserUsedSkills[1],
                                          ref usedBaseSkills.exLastPasserUsedSkills_base[1], isForceFireSkill);
    }

    private void LogicTikiTaka_4thPass()
    {
        FieldPlayer shooterFP = shooter.GetComponent<FieldPlayer>();
        // The fourth pass matches the shooter against lastPasserOpponent. Its skill goes into
        // shooterThirdSkill.
        FieldPlayer initiatorOppositeFP = lastPasserOpponent.GetComponent<FieldPlayer>();
        float powerInitiaterMid = CalcPlayerParam(shooterFP, FieldPlayer.parameterIDs.Assist, "TIKI_TAKA_ATTACK_4_ASSIST");
        powerInitiaterMid += CalcPlayerParam(shooterFP, FieldPlayer.parameterIDs.Control, "TIKI_TAKA_ATTACK_4_CONTROL");
        float powerInitiaterOppositeMid = CalcPlayerParam(initiatorOppositeFP, FieldPlayer.parameterIDs.Defense, "TIKI_TAKA_DEFENSE_4_DEFENSE");
        int initiatorMidValue = (int)Random.Range(powerInitiaterMid, powerInitiaterMid * randomAdjuster);
        int initiatorOppositeMidValue = (int)Random.Range(powerInitiaterOppositeMid, powerInitiaterOppositeMid * randomAdjuster);
        if (initiatorMidValue > initiatorOppositeMidValue)
        {
            GainEXP(shooterFP);
            ReduceFieldPlayerEnergy(shooterFP);
        }
        else
        {
            GainEXP(initiatorOppositeFP);
            ReduceFieldPlayerEnergy(initiatorOppositeFP);
        }
        lastPassBonus += initiatorMidValue - initiatorOppositeMidValue;
        lastPassBonus += TestAndEmitSkill(shooterFP, initiatorOppositeFP, Player.SkillID.TechnicalPass, ref shooterThirdSkill, ref usedBaseSkills.shooterThirdSkill_base);
    }

    /// <summary>
    /// Replaces both arrays through ref with new arrays of length count, with every slot set to
    /// NULL.
    /// </summary>
    private void ExpandUsedSkills(int count, ref Player.SkillID[] exUsedSkills, ref Player.SkillID[] exUsedBaseSkills)
    {
        exUsedSkills = new Player.SkillID[count];
        exUsedBaseSkills = new Player.SkillID[count];
        for (int i = 0; i < count; i++)
        {
            exUsedSkills[i] = Player.SkillID.NULL;
            exUsedBaseSkills[i] = Player.SkillID.NULL;
        }
    }

    /// <summary>
    /// Returns the skill's intensity, or 0 if no skill fires. emitRatio is a percentage: with 30,
    /// rolls 0 to 29 fire. forceEmit raises it to 100, which always fires, but only when the
    /// attacker has a matching skill. On firing, both ref slots are written, the attacker gains EXP
    /// and the defender, if one is given, loses energy. Otherwise the ref slots stay unchanged.
    /// </summary>
    private int TestAndEmitSkill(FieldPlayer attacker, FieldPlayer defender, Player.SkillID emitBaseSkill, ref Player.SkillID usedSkill, ref Player.SkillID usedBaseSkill, bool forceEmit = false)
    {
        int skillValue = 0;
        int emitRatio = 0;
        if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, attacker, emitBaseSkill))
        {
            emitRatio = skillSet.Value;
            if (forceEmit)
            {
                emitRatio = 100;   
            }
        }

        int rnd = Random.Range(0, 100);
        if (rnd < emitRatio)
        {
            usedSkill = skillSet.Id;
            usedBaseSkill = emitBaseSkill;
            skillValue = attacker.GetSkillIntensityByLogicID(skillSet.Id, skillSet.IntensityRatio);
            GainEXP(attacker);
            if (defender != null)
            {
                ReduceFieldPlayerEnergy(defender);
            }
        }
        return skillValue;
    }

    /// <summary>
    /// Players that are not FieldPlayers score 0. The cast makes overload resolution pick the
    /// FieldPlayer version, so this is not a recursive call.
    /// </summary>
    private float CalcPlayerParam(Player player, FieldPlayer.parameterIDs paramId, string constName)
    {
        if (player is FieldPlayer)
        {
            return CalcPlayerParam((FieldPlayer)player, paramId, constName);
        }
        return 0f;
    }

    private float CalcPlayerParam(FieldPlayer fieldPlayer, FieldPlayer.parameterIDs paramId, string constName)
    {
        // Looks up the named constant on every call and multiplies the raw parameter by it.
        return GetParameter(fieldPlayer, (int)paramId) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get(constName).floatValue;
    }

    private float CalcPlayerParamGk(GoalKeeper goalKeeper, int param, string constName)
    {
        return GKParam(goalKeeper, param) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get(constName).floatValue;
    }
    //4 中央でのドリブル勝負を処理する セットプレーからの時
    public IEnumerator CtoC_Dribble(){
		// DribblePower reads shooter, so shooter must already be set by the time it runs.
		yield return StartCoroutine(SelectDribbler());
		yield return StartCoroutine(SelectInitiatorOpponent(9, 9, Player.SkillID.Intercept));
		yield return StartCoroutine(SelectLastPasserOpponent(13, 9));
		yield return StartCoroutine(SelectShooterOpponent(13, 9));
		yield return StartCoroutine(SelectLastPasser(20, 6));  //ドリブルだし。。
		lastPassBonus = DribblePower();
		degreesOfSuccess[3] = lastPassBonus;

		didSuccess = DribbleSucceeded();
		if(!didSuccess){
			// An interception ends the chance here without setting LevelOfSuccess in this method.
			yield return StartCoroutine(Intercepted(11));  //取られる処理
			yield break;
		}
		didSuccess = CanShoot(ShotType.ControlShot, Player.SkillID.NULL, Player.SkillID.Dribbling, Player.SkillID.Chasing);
        if(!didSuccess) 
		{
            this.LevelOfSuccess = Result.ShotFailed;
        }
		else
		{
			// The shooter brings no skill into this one-on-one, only the keeper's OneOnOne.
			didSuccess = vsKeeper(FinishPattern.ShotType.OneOnOne, Player.SkillID.NULL, Player.SkillID.OneOnOne);
						
			if(didSuccess){
				yield return StartCoroutine(Goal());
					this.LevelOfSuccess = Result.Goaled;
				}
			else{
					this.LevelOfSuccess = Result.ShotSaved;
				}
			}
		yield return true;
	}
	//ドリブルの強さをきめる
	public int DribblePower()
    {
		int power;
		
		FieldPlayer shooterFP = shooter.GetComponent<FieldPlayer>();
		int dribblerTotalParameters = (int)(GetParameter(shooterFP, (int)FieldPlayer.parameterIDs.Agility) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLLE_AGILITY_FACTOR").floatValue) 
									+ (int)(GetParameter(shooterFP, (int)FieldPlayer.parameterIDs.Speed) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLLE_SPEED_FACTOR").floatValue)
									+ (int)(GetParameter(shooterFP, (int)FieldPlayer.parameterIDs.Control) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLLE_CONTROL_FACTOR").floatValue);
		power = (int)Random.Range(0, dribblerTotalParameters);
		
		return power;
	}
	
	/// <summary>
	/// The defender stops the dribble with a probability equal to the percentage ratio of their
	/// best Intercept-category skill. A defender without such a skill stays at a power of 0 and
	/// never stops it. On an interception, the skill, its base and the interceptor are recorded.
	/// </summary>
	public bool DribbleSucceeded(){
		int defenderPower=0;
		Player.SkillID defenderSkillID = Player.SkillID.Intercept;
		FieldPlayer initiatorOpponentFP = initiatorOpponent.GetComponent<FieldPlayer>();		
		if(FinishPatternUtil.GetHigherSkillRatios(out skillSet, initiatorOpponentFP, Player.SkillID.Intercept))
		{
			defenderPower = skillSet.Value;
			defenderSkillID = skillSet.Id;
		}

		int rnd = Random.Range(0, 100);
		if(rnd < defenderPower)
		{			
			initiaterOpponentSkill = defenderSkillID;
			this.usedBaseSkills.initiaterOpponentSkill_base = Player.SkillID.Intercept;
			this.interceptor = this.initiatorOpponent;
			return false;
		}
		return true;//そうでなければ、ドリブル成功
	}

    /// <summary>
    /// Returns the skill that the utility reports for the Dribble group, or NULL when it reports
    /// none.
    /// </summary>
    private Player.SkillID CutInDribbleSkill(FieldPlayer dribbler)
    {
        if (FinishPatternUtil.GetHigherSkillRatiosInGroup(out skillSet, dribbler, SkillGroupCategory.Dribble))
        {
            return skillSet.Id;
        }
        return Player.SkillID.NULL;
    }
	
	public IEnumerator CtoC_Through()
    {
		yield return StartCoroutine(SelectLastPasser(2, 8));
		yield return StartCoroutine(SelectLastPasserOpponent(2, 9));
		yield return StartCoroutine(SelectShooter(3, 6, false, false));
		yield return StartCoroutine(SelectShooterOpponent(13, 9));
		
		// There is no initiation stage here, and the last pass runs without setter delegates.
		didSuccess = LastPass(8, 9, Player.SkillID.NULL, Player.SkillID.NULL, true, null, null);
		if(!didSuccess)
		{
		    this.LevelOfSuccess = Result.AssistFailed;
		}
		else
		{
            didSuccess = CanShoot(ShotType.ControlShot, Player.SkillID.KillerPass, Player.SkillID.Fantasista, Player.SkillID.DefenseCovering);
            if(!didSuccess) 
		    {
                this.LevelOfSuccess = Result.ShotFailed;
            }
			else
			{
                didSuccess = vsKeeper(FinishPattern.ShotType.OneOnOne, Player.SkillID.ControlShot, Player.SkillID.OneOnOne);
				if(didSuccess){
					yield return StartCoroutine(Goal());
					this.LevelOfSuccess = Result.Goaled;
				}
				else{
					this.LevelOfSuccess = Result.ShotSaved;
				}
                
			}
		}
		yield return true;
	}
	
	//8 敵陣MFからのカウンターを処理する
	//敵陣MFのカウンター 
	//左のセットプレーの時
	public IEnumerator CtoC_Counter()
	{
		yield return StartCoroutine(SelectInitiatorOpponent(9, 9, Player.SkillID.NULL));
		yield return StartCoroutine(SelectLastPasserOpponent(13, 9));
		yield return StartCoroutine(SelectShooterOpponent(13, 9));
		
		yield return StartCoroutine(SelectLastPasser(20, 10));
		// SearchingSpace decides whether the CounterPower bonus is kept. On failure the bonus is
		// replaced by the last passer's Talent, and an extra initiation and pass round must be won
		// before the regular round below.
		lastPassBonus = CounterPower();//initiatorのスプリント成否に関係なく処理されるけど
		didSuccess = SearchingSpace();//mindでキャリブレーションされている。
		if(!didSuccess){   


            lastPassBonus = GetParameter(lastPasser.GetComponent<FieldPlayer>(), (int)FieldPlayer.parameterIDs.Talent);
            didSuccess = InitiateAssist((int)FieldPlayer.parameterIDs.Talent, Player.SkillID.CounterAttack, Player.SkillID.NULL, null); 
			if(!didSuccess){
				this.LevelOfSuccess = Result.InitiateFailed;
				yield break;
			}

			yield return StartCoroutine(SelectItitiator(14, 4));
            didSuccess = LastPass(2, 8, Player.SkillID.CounterAttack, Player.SkillID.Sprint, false, null, null);
			if(!didSuccess){
				this.LevelOfSuccess = Result.AssistFailed;
				yield break;		
			}
		}
	
		// This regular round runs whether or not SearchingSpace succeeded, so a failed search
		// means the attack has to win two rounds.
		didSuccess = InitiateAssist((int)FieldPlayer.parameterIDs.Talent, Player.SkillID.CounterAttack, Player.SkillID.NULL, PlayerParamSetterAtL_Counter1);
		if(!didSuccess){
			this.LevelOfSuccess = Result.InitiateFailed;
            yield break;
		}
		yield return StartCoroutine(SelectItitiator(14, 4));
		didSuccess = LastPass(2, 8, Player.SkillID.CounterAttack, Player.SkillID.Sprint, false, PlayerParamSetterAtL_Counter2, null);
		if(!didSuccess){
			this.LevelOfSuccess = Result.AssistFailed;
            yield break;		
		}
		//2番目以降のスプリントでスルーパス+1
		if(this.shooterSecondSkill == Player.SkillID.Sprint){
			lastPassBonus++;
        }
		if(this.shooterThirdSkill == Player.SkillID.Sprint){
			lastPassBonus++;
        }

		yield return StartCoroutine(SelectLastPasser(3, 8));
		yield return StartCoroutine(SelectLastPasserOpponent(13, 9));  //こっちは、MIDに対するディフェンダー
		yield return StartCoroutine(SelectShooter(3, 8, false, false));
		yield return StartCoroutine(SelectShooterOpponent(13, 9));
		
        //カウンター時はディフェンダーが居なくなるので、ここで戻しておく
        Defender oppositeMID = lastPasserOpponent.GetComponent<Defender>();
        // Sends the opposing MID back to its original position before the shot contest.
        oppositeMID.IGoToMyOriginalPos(lastPasserOpponent.GetComponent<Defender>());

        didSuccess = CanShoot(ShotType.Counter, Player.SkillID.KillerPass, Player.SkillID.NULL, Player.SkillID.NULL);
        if(!didSuccess) 
		{
			this.LevelOfSuccess = Result.ShotFailed;
		}
		else
		{
            didSuccess = vsKeeper(FinishPattern.ShotType.DirectShot, Player.SkillID.DirectShot, Player.SkillID.SuperSaving);//counter狙いで
			if(didSuccess){
				yield return StartCoroutine(Goal());
				this.LevelOfSuccess = Result.Goaled;
			}
			else{
				this.LevelOfSuccess = Result.ShotSaved;
			}	
		}
		yield return true;
	}
	
	//9 左サイドでのポストプレーを処理する 
	public IEnumerator CtoC_PostPlay()
	{
		yield return StartCoroutine(SelectInitiatorOpponent(9, 9, Player.SkillID.Intercept));
		yield return StartCoroutine(SelectLastPasserOpponent(13, 9));
		yield return StartCoroutine(SelectShooterOpponent(13, 9));
		
		yield return StartCoroutine(SelectLastPasser(20, 11));
		
		//シャドーは無条件でPost
		yield return StartCoroutine(SelectItitiator(11, 11));
		// For the first post-play stage, the bonus comes from the initiator's parameter at index
		// 10.
		this.lastPassBonus = GetParameter(initiator.GetComponent<FieldPlayer>(), 10);
		didSuccess = InitiateAssist((int)FieldPlayer.parameterIDs.Talent, Player.SkillID.LongSpan, Player.SkillID.NULL, null);
		if(!didSuccess){
			this.LevelOfSuccess = Result.InitiateFailed;
			yield break;
		}

		yield return StartCoroutine(SelectItitiator(16, 11));
	    
        // Keeps the current last-pass defender before lastPasserOpponent is reselected further
        // down.
        anotherPostPlayerOpponent = lastPasserOpponent;    
        this.lastPassBonus = GetParameter(initiator.GetComponent<FieldPlayer>(), (int)FieldPlayer.parameterIDs.Assist);
        didSuccess = InitiateAssist((int)FieldPlayer.parameterIDs.Talent, Player.SkillID.CounterAttack, Player.SkillID.NULL, PlayerParamSetterAtL_CounterPost1);
        if(!didSuccess)
        {
            this.LevelOfSuccess = Result.InitiateFailed;
            yield break;
        }

        // The initiator is selected three times, and each stage uses whoever holds the role at
        // that moment.
        yield return StartCoroutine(SelectItitiator(11, 11));
        didSuccess = LastPass(3, 8, Player.SkillID.CounterPassing, Player.SkillID.NULL, false, PlayerParamSetterAtL_CounterPost2, null);
        if(!didSuccess){
			this.LevelOfSuccess = Result.AssistFailed;
			yield break;
		}
        
		yield return StartCoroutine(SelectLastPasser(3, 8));
		yield return StartCoroutine(SelectLastPasserOpponent(9, 9));
		yield return StartCoroutine(SelectShooter(3, 8, false, false));
		yield return StartCoroutine(SelectShooterOpponent(13, 9));				
		didSuccess = CanShoot(ShotType.Kick, Player.SkillID.NULL, Player.SkillID.INTUITION, Player.SkillID.NULL);
        if(!didSuccess) 
		{
		    this.LevelOfSuccess = Result.ShotFailed;
		}
		else
		{
            didSuccess = vsKeeper(FinishPattern.ShotType.Kick, Player.SkillID.DirectShot, Player.SkillID.SuperSaving);
			if(didSuccess){
				yield return StartCoroutine(Goal());
				this.LevelOfSuccess = Result.Goaled;
			}
			else{
				this.LevelOfSuccess = Result.ShotSaved;
			}	
		}
		yield return true;
	}


	public IEnumerator CtoL_OneTwo(){
		//一度目で受け取った段階でチャンスではあるため、フレンドリー
		//左サイドでのワンツー 左右のセットプレーの時
		reverseFlag = true;
		yield return StartCoroutine(SelectItitiator(2, 6));
		yield return StartCoroutine(SelectInitiatorOpponent(12, 9, Player.SkillID.Chasing));
	    yield return StartCoroutine(SelectLastPasser(0, 7));
	    yield return StartCoroutine(SelectLastPasserOpponent(11, 9));
        // The shooter and the initiator are the same player, because the player who starts the
        // one-two also receives the return pass. For the same reason the defender is shared.
        shooter = initiator;
        shooterOpponent = initiatorOpponent;

		didSuccess = InitiateAttack(8, Player.SkillID.Regista, Player.SkillID.Chasing, null);
		if(!didSuccess)
		{
            this.LevelOfSuccess = Result.InitiateFailed;
		}
		else
		{
            // The initiation defender also defends the shot, so their recorded skill and base
            // skill are copied into the shooter-opponent slots.
            shooterOpponentSkill = initiaterOpponentSkill;
            usedBaseSkills.shooterOpponentSkill_base = usedBaseSkills.initiaterOpponentSkill_base;

            didSuccess = LastPass(7, 9, Player.SkillID.Overlap, Player.SkillID.NULL, false, null, null);
            if(!didSuccess)
		    {
		        this.LevelOfSuccess = Result.AssistFailed;
		    }
		    else
		    {

                // didSuccess now holds the foul test result. A foul sets FinishPatternID to 31,
                // the short-range free kick in the ChanceIndex list, and that free kick first
                // snapshots the current roles before replacing them.
                didSuccess = isFauled(lastPasser, lastPasserOpponent, 8, 9);
			    if(didSuccess){
				    this.FinishPatternID = 31;
				    yield return StartCoroutine(ShortRange_FreeKick());//ファールはフリーキックモーションで飛ばします
				    yield break;
			    }
			
                didSuccess = CanShoot(ShotType.ControlShot, Player.SkillID.KillerPass, Player.SkillID.Fantasista, Player.SkillID.DefenseCovering);
                if(!didSuccess) 
			    {
                    this.LevelOfSuccess = Result.ShotFailed;
                }
			    else
			    {
                    didSuccess = vsKeeper(FinishPattern.ShotType.Kick, Player.SkillID.DirectShot, Player.SkillID.PunchingSave);
				    if(didSuccess){
					    yield return StartCoroutine(Goal());
					    this.LevelOfSuccess = Result.Goaled;
				    }
				    else{
					    this.LevelOfSuccess = Result.ShotSaved;
				    }
			    }
		    }
		}
		yield return true;
	}
}
