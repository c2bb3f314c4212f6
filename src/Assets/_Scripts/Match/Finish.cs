/*
 * Plays out scripted attacking finishes as Unity coroutines: each public pattern first runs
 * selection coroutines that fill shared player fields (initiator, lastPasser, shooter and their
 * opponents), then chains probability checks that read those fields. The checks are starting the
 * attack, the last pass, a foul test, the shot chance and the keeper duel. The pattern stops at
 * the first failing check and writes the outcome to LevelOfSuccess, or hands off to a set-piece
 * coroutine on a foul. Scores pass between steps through lastPassBonus and are logged in
 * degreesOfSuccess, while used skills go to usedBaseSkills for recording, so selections must
 * finish before any check runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class FinishPattern : MonoBehaviour
{
	//1.ad3 FS left
	public IEnumerator CtoR_OneTwo()
	{
		// Each selection is awaited in turn, so the player fields it sets are in place before the
		// next selection and before InitiateAttack reads them.
		yield return StartCoroutine(SelectItitiator(2, 8));	
		yield return StartCoroutine (SelectInitiatorOpponent (12, 9, Player.SkillID.Chasing));
        yield return StartCoroutine (SelectLastPasser (1, 7));
		yield return StartCoroutine (SelectLastPasserOpponent (10, 9));

		// No shooter is selected in this pattern; the initiator finishes the move, so the shooter
		// pair is copied from the initiator pair picked above.
		shooter = initiator;
		shooterOpponent = initiatorOpponent;

		// On failure the pattern yields true once more and then ends, so its caller sees a final
		// value with LevelOfSuccess already set.
		didSuccess = InitiateAttack (8, Player.SkillID.Regista, Player.SkillID.Chasing, null);
		if (didSuccess == false) {
			LevelOfSuccess = Result.InitiateFailed;
			yield return true;
			yield break;
		}
		// Copied after InitiateAttack has run, so the later shot check sees the initiator
		// opponent's skill as the shooter opponent's skill.
		shooterOpponentSkill = initiaterOpponentSkill;
		//To enable ID set to work properly for recording
		usedBaseSkills.shooterOpponentSkill_base = usedBaseSkills.initiaterOpponentSkill_base;

		//LAST PASS ATTEMPT
		didSuccess = LastPass(7,9, Player.SkillID.Overlap, Player.SkillID.NULL, false, null, null);
		if (didSuccess == false) {
			LevelOfSuccess = Result.AssistFailed;
			yield return true;
			yield break;
		}

		//Free Kick for Fauled 
		didSuccess = isFauled (lastPasser, lastPasserOpponent,8,9);
		// On a foul, FinishPatternID is changed to 31 before the free-kick coroutine runs;
		// LevelOfSuccess is not set here and is left to that coroutine.
		if (didSuccess == true) {
			FinishPatternID = 31;
			yield return StartCoroutine (ShortRange_FreeKick());
			yield break;
		}
		//LAST PASS checked and now on to Attempt SHOOT
		didSuccess = CanShoot(ShotType.ControlShot, Player.SkillID.KillerPass, Player.SkillID.Fantasista, Player.SkillID.DefenseCovering, false, null, null);
		if (didSuccess == false) {
			LevelOfSuccess = Result.ShotFailed;
			yield return true;
			yield break;
		}
		//attempt shoot	
		didSuccess = vsKeeper(ShotType.Kick, Player.SkillID.DirectShot, Player.SkillID.PunchingSave, null);
		// Goal() is awaited before LevelOfSuccess becomes Goaled, so anything reading
		// LevelOfSuccess while Goal runs still sees the earlier value.
		if (didSuccess == true) {
			yield return StartCoroutine (Goal ()); 
			LevelOfSuccess = Result.Goaled;
			yield return true;
			yield break;
		}
		// Reached only when every check passed but vsKeeper returned false.
		LevelOfSuccess = Result.ShotSaved;
		yield return true;
	}

	//SHORT PASS PATTERN

	// short passes
	int PostPlayShort ()
	{
		int attackerShortPlayRatio = 0;
		return attackerShortPlayRatio;
	}

	//5.ad1 FS left side back
	public IEnumerator LtoL_ShortPass() 
	{		
		// Unlike the one-two, this pattern selects a separate shooter and shooter opponent, so the
		// shot is taken by a third player.
		yield return StartCoroutine(SelectItitiator(0, 8));	
		yield return StartCoroutine (SelectInitiatorOpponent (12, 9,Player.SkillID.NULL));
		yield return StartCoroutine (SelectLastPasser (0, 8));	
		yield return StartCoroutine (SelectLastPasserOpponent (11, 5));
		yield return StartCoroutine (SelectShooter (3, 6,true,false));
		yield return StartCoroutine (SelectShooterOpponent (13, 9));
		didSuccess = InitiateAttack (8, Player.SkillID.Regista, Player.SkillID.NULL, null);
		if (didSuccess == false) {
			LevelOfSuccess = Result.InitiateFailed;
			yield return true;
			yield break;
		}
		didSuccess = LastPass(8,9, Player.SkillID.CutInDribble, Player.SkillID.NULL, true,null,null);
		if (didSuccess == false) {
			LevelOfSuccess = Result.AssistFailed;
			yield return true;
			yield break;
		}
		// The last passer gets a cut-in shot chance before the foul test; when it passes, Goal
		// runs at once and CanShoot and vsKeeper are skipped.
		didSuccess = LastPasserCutInShot();
		if (didSuccess == true) {
			yield return StartCoroutine (Goal());
			LevelOfSuccess = Result.Goaled;
			yield break;
		}
		// A foul at this point leads to a penalty kick and sets LevelOfSuccess to Fauled first,
		// unlike the one-two, which switches to a free kick.
		didSuccess = isFauled (lastPasser, lastPasserOpponent,8,9);
		if (didSuccess == true) {
			LevelOfSuccess = Result.Fauled;
			yield return StartCoroutine (PenaltyKick());
			yield break;
		}
		//LAST PASS checked and now on to Attempt SHOOT
		didSuccess = CanShoot(ShotType.ControlShot, Player.SkillID.KillerPass, Player.SkillID.Fantasista, Player.SkillID.SuperClear,false, null, null);
		if (didSuccess == false) {
			LevelOfSuccess = Result.ShotFailed;
			yield return true;
			yield break;
		}
		//attempt shoot			
		didSuccess = vsKeeper (ShotType.ControlShot, Player.SkillID.DirectShot, Player.SkillID.SuperSaving, null);
		if (didSuccess == true) {
			yield return StartCoroutine (Goal()); 
			LevelOfSuccess = Result.Goaled;
			yield return true;
			yield break;
		}
		LevelOfSuccess = Result.ShotSaved;
		yield return true;

	}


	//6.Rs4
	public IEnumerator RtoR_ShortPass() 
	{	
		// Mirror of LtoL_ShortPass for the other flank: reverseFlag is set before any selection,
		// and the initiator and last-passer-opponent role arguments change (1 and 10 instead of 0
		// and 11).
		reverseFlag = true;
		yield return StartCoroutine(SelectItitiator(1, 8));	
		yield return StartCoroutine (SelectInitiatorOpponent (12, 9 ,Player.SkillID.NULL));	
		yield return StartCoroutine (SelectLastPasser (1, 8));		
		yield return StartCoroutine (SelectLastPasserOpponent (10, 5));		
		yield return StartCoroutine (SelectShooter (3, 6,true,false));		
		yield return StartCoroutine (SelectShooterOpponent (13, 9));
		didSuccess = InitiateAttack (8, Player.SkillID.Regista, Player.SkillID.NULL, null );
		if (didSuccess == false) {
			LevelOfSuccess = Result.InitiateFailed;
			yield return true;
			yield break;
		}
		didSuccess = LastPass(8,9, Player.SkillID.CutInDribble, Player.SkillID.NULL, true, null, null);
		if (didSuccess == false) {
			LevelOfSuccess = Result.AssistFailed;
			yield return true;
			yield break;
		}
		//CHECK out for cutin shot shoot
		didSuccess = LastPasserCutInShot();
		if (didSuccess == true) {
			yield return StartCoroutine (Goal());
			LevelOfSuccess = Result.Goaled;
			yield break;
		}
		didSuccess = isFauled (lastPasser, lastPasserOpponent,8,9);
		if (didSuccess == true) {
			LevelOfSuccess = Result.Fauled;
			yield return StartCoroutine (PenaltyKick());
			yield break;
		}
		//LAST PASS checked and now on to Attempt SHOOT
		didSuccess = CanShoot(ShotType.ControlShot, Player.SkillID.KillerPass, Player.SkillID.Fantasista, Player.SkillID.SuperClear,false, null, null);
		if (didSuccess == false) {
			LevelOfSuccess = Result.ShotFailed;
			yield return true;
			yield break;
		}
		//attempt shoot			
		didSuccess = vsKeeper (ShotType.ControlShot, Player.SkillID.DirectShot, Player.SkillID.SuperSaving, null);
		if (didSuccess == true) {
			yield return StartCoroutine (Goal()); 
			LevelOfSuccess = Result.Goaled;
			yield return true;
			yield break;
		}
		LevelOfSuccess = Result.ShotSaved;
		yield return true;

	}

	/// <summary>
	/// Rolls 0 to 99 against the last passer's CutInShot skill ratio. Only on a hit does it compare
	/// attack and defense scores, store the margin in lastPassBonus and record the skill used. On a
	/// miss it returns false and changes no shared state.
	/// </summary>
	bool LastPasserCutInShot ()
	{
		FieldPlayer CutInShotPlayerParam = lastPasser.GetComponent<FieldPlayer> ();;
		// Stays 0 when the player has no CutInShot skill; a roll of 0 to 99 is never below 0, so
		// the method then always returns false.
		int attackerCutInShotRatio = 0;
		if (FinishPatternUtil.GetHigherSkillRatios (out skillSet, CutInShotPlayerParam, Player.SkillID.CutInShot)) {
			attackerCutInShotRatio = skillSet.Value;
		}
		// The int overload of Random.Range excludes its maximum, so the roll is 0 to 99 and the
		// ratio acts as a percentage: a ratio of 30 passes on rolls 0 to 29.
		int healthPositionAdjuster = UnityEngine.Random.Range(0, 100);
		if (healthPositionAdjuster < attackerCutInShotRatio) {
			float DEFAULT_ADJUSTMENT = DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get("LAST_PASS_BASE_DEFENSE_RATE").floatValue;
			float f = DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get ("TRIPLE_ATTACK_LAST_PASS_FACTOR").floatValue;

			FieldPlayer passerOpponentParam = lastPasserOpponent.GetComponent<FieldPlayer>();
			// Defense is parameter 9 raised by the base defense rate, with the raise truncated: 60
			// with a rate of 0.2 gives 60 + 12 = 72.
			int oppSecondPower = GetParameter (passerOpponentParam, 9) + (int)(GetParameter (passerOpponentParam, 9) * DEFAULT_ADJUSTMENT);
			// The existing lastPassBonus from earlier steps is folded into the attack total. For
			// example, parameter 8 of 50 with a factor of 1.5, parameter 7 of 40 and a bonus of 10
			// give 75 + 40 + 10 = 125.
			int attackTotalScore = (int)(GetParameter (CutInShotPlayerParam, 8) * f) + GetParameter (CutInShotPlayerParam, 7) + lastPassBonus;


			degreesOfSuccess[2] = attackTotalScore;

			// The ratio variable is reused to hold the attacker's float roll between the score and
			// the score times randomAdjuster, truncated to int; the defense roll below uses the
			// same scheme.
			attackerCutInShotRatio = (int)UnityEngine.Random.Range (attackTotalScore, attackTotalScore * randomAdjuster);
			int defenseAdjustedRoll = (int)UnityEngine.Random.Range (oppSecondPower, oppSecondPower * randomAdjuster);

			GainEXP (CutInShotPlayerParam);
			// The old bonus is replaced, not added to, because it was already counted in
			// attackTotalScore; the margin can be negative when the defense roll is higher.
			lastPassBonus = attackerCutInShotRatio - defenseAdjustedRoll;

			degreesOfSuccess [3] = lastPassBonus;
			// Slot 5 adds the skill's intensity to the margin, while slot 3 keeps the bare margin.
			degreesOfSuccess[5] = lastPassBonus + CutInShotPlayerParam.GetSkillIntensityByLogicID (skillSet.Id, skillSet.IntensityRatio);

			// The specific skill variant found is recorded, while the base entry is fixed to
			// CutInShot for recording.
			lastPasserUsedSkill = skillSet.Id;
			usedBaseSkills.lastPasserUsedSkill_base = Player.SkillID.CutInShot;
			return true;
		}

		return false;
	}


	//START OF CORNER KICKS ------
	//cornerkick actually 
	public IEnumerator L_CornerKick() 
	{
		//actual start location overwrite
		reverseFlag = true;
		// The shooter is chosen before the corner kicker; this left-side version also sets
		// reverseFlag, which R_CornerKick does not.
		yield return StartCoroutine (SelectShooter (20,3,false,false));
		yield return StartCoroutine (SelectCornerKicker(20));
		yield return StartCoroutine (SelectItitiator (20, 2));
		yield return StartCoroutine (SelectInitiatorOpponent (20, 9,Player.SkillID.NULL));
		yield return StartCoroutine (SelectLastPasserOpponent (20, 9));
		yield return StartCoroutine (SelectShooterOpponent (13, 3));

		//for controlling and cker -- REDUCES corner kick dominance

		lastPassBonus = (int)(GetParameter (playerParam, 8) * DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get("CK_CONTROL_FACTOR").floatValue)+
		           (int)(GetParameter (playerParam, 2) *DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get ("CK_KICK_FACTOR").floatValue) + 
		           (int)(GetParameter (playerParam, 7) * DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get ("CK_ASSIST_FACTOR").floatValue);
		// The weighted sum of playerParam's parameters 8, 2 and 7 becomes an exclusive upper
		// bound: a sum of 90 gives a bonus from 0 to 89.
		lastPassBonus = UnityEngine.Random.Range (0, lastPassBonus );
		degreesOfSuccess [3] = lastPassBonus;


		// CanShoot is given a header, but vsKeeper below takes its type from the shared
		// whichTypeOfShot field instead of a fixed value.
		didSuccess = CanShoot(ShotType.Head, Player.SkillID.PinpointCross, Player.SkillID.NULL, Player.SkillID.SuperClear, false, null, null);
		if (didSuccess == false) {
			LevelOfSuccess = Result.ShotFailed;
			yield return true;
			yield break;
		}
		//attempt shoot			
		didSuccess = vsKeeper (whichTypeOfShot, Player.SkillID.SuperHeader, Player.SkillID.SuperSaving, null);
		if (didSuccess == true) {
			yield return StartCoroutine (Goal()); 
			LevelOfSuccess = Result.Goaled;
			yield return true;
			yield break;
		}
		LevelOfSuccess = Result.ShotSaved;
		yield return true;
	}

	//cornerkick actually 
	public IEnumerator R_CornerKick() 
	{
		// Same flow as L_CornerKick without setting reverseFlag.
		yield return StartCoroutine (SelectShooter (20,3,false,false));
		yield return StartCoroutine (SelectCornerKicker(20));
		yield return StartCoroutine (SelectItitiator (20, 2));
		yield return StartCoroutine (SelectInitiatorOpponent (20, 9,Player.SkillID.NULL));
		yield return StartCoroutine (SelectLastPasserOpponent (20, 9));
		yield return StartCoroutine (SelectShooterOpponent (13, 3));
		//for controlling and cker -- REDUCES corner kick dominance
		lastPassBonus = (int)(GetParameter (playerParam, 8) * DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get("CK_CONTROL_FACTOR").floatValue)+
			(int)(GetParameter (playerParam, 2) *DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get ("CK_KICK_FACTOR").floatValue) + 
			(int)(GetParameter (playerParam, 7) * DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get ("CK_ASSIST_FACTOR").floatValue);
		lastPassBonus = UnityEngine.Random.Range (0, lastPassBonus);

		degreesOfSuccess [3] = lastPassBonus;

		didSuccess = CanShoot(ShotType.Head, Player.SkillID.PinpointCross, Player.SkillID.NULL, Player.SkillID.SuperClear, false, null, null);
		if (didSuccess == false) {
			LevelOfSuccess = Result.ShotFailed;
			yield return true;
			yield break;
		}
		//attempt shoot			
		didSuccess = vsKeeper (whichTypeOfShot, Player.SkillID.SuperHeader, Player.SkillID.SuperSaving, null);
		if (didSuccess == true) {
			yield return StartCoroutine (Goal()); 
			LevelOfSuccess = Result.Goaled;
			yield return true;
			yield break;
		}
		LevelOfSuccess = Result.ShotSaved;
		yield return true;
	}





	//POST PLAY PATTERN
	//long pass = or lap
	int PostPlayPower ()
	{
		//.pow, .tou from shooter vs .tough, .des and .cha from lastPasserOpponent opponent..
		bool isYaochoPlayer = false, isRivalYacho = false;

		// Builds the last passer's post-play strength. The base is a weighted toughness difference
		// against anotherPostPlayerOpponent. It then takes the assist gain minus
		// lastPasserOpponent's defense, less any chasing effect and plus any post-play skill
		// effect, and finally draws randomly upward by parameter 5. The isYaocho result goes to
		// one of two flags depending on whether team is playerTeam.
		if (team == playerTeam) {
			isYaochoPlayer = isYaocho ();
		} else {
			isRivalYacho = isYaocho ();
		}

		int attackerPostPlayPower = 0;
		int healthPositionAdjuster = 0, successThreshold = 0;
		int attackerQii = 0, attackerFeed = 0;

		Player.SkillID SPID;

		FieldPlayer LPPostPlayerParam = lastPasser.GetComponent<FieldPlayer>();
		FieldPlayer PostAnotherPlayerParam = anotherPostPlayerOpponent.GetComponent<FieldPlayer>();
		FieldPlayer LPOpPostPlayerParam = lastPasserOpponent.GetComponent<FieldPlayer>();


		// For example, parameter 5 values of 80 and 60 with factors 1.0 and 0.5 give 80 - 30 = 50.
		attackerPostPlayPower = (int)(GetParameter (LPPostPlayerParam, 5) * DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get("POST_PLAY_LR_FORWARD_TOUGHNESS_FACTOR").floatValue) -
			(int)(GetParameter (PostAnotherPlayerParam, 5) * DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get ("POST_PLAY_LR_DEFENDER_TOUGHNESS_FACTOR_1").floatValue);

		// Slot 2 logs this first difference plus the incoming bonus, before the assist and
		// defender terms are applied.
		degreesOfSuccess [2] = attackerPostPlayPower + lastPassBonus;

		// Adds parameter 7 of the last passer and subtracts parameters 5 and 9 of
		// lastPasserOpponent, each weighted and truncated separately.
		attackerPostPlayPower = attackerPostPlayPower +
			(int)(GetParameter (LPPostPlayerParam, 7) * DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get ("POST_PLAY_LR_FORWARD_ASSIST_FACTOR").floatValue) -
			(int)(GetParameter (LPOpPostPlayerParam, 5) * DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get("POST_PLAY_LR_DEFENDER_TOUGHNESS_FACTOR_2").floatValue) -
			(int)(GetParameter (LPOpPostPlayerParam, 9) * DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get("POST_PLAY_LR_DEFENDER_DEFENSE_FACTOR").floatValue);

		//CHASING - RUSH, QII
		SPID = Player.SkillID.Chasing;
		attackerQii = 0;

		// The chasing skill belongs to the last passer's opponent, and its effect lowers the
		// attacker's power.
		if (FinishPatternUtil.GetHigherSkillRatios (out skillSet, LPOpPostPlayerParam, Player.SkillID.Chasing)) {
			attackerQii = skillSet.Value;
			SPID = skillSet.Id;
		}

		healthPositionAdjuster = UnityEngine.Random.Range (0, 100);
		// When isRivalYacho is set and a ratio exists, the roll is forced to ratio minus one so
		// the check always passes: a ratio of 25 gives a roll of 24 < 25.
		if (attackerQii > 0 && isRivalYacho)
			healthPositionAdjuster = attackerQii - 1;

		//PASSED THRESHOLD
		if (healthPositionAdjuster < attackerQii) {
			// The intensity both tires the last passer through ChasedAndTired and is subtracted
			// from the power.
			attackerFeed = LPOpPostPlayerParam.GetSkillIntensityByLogicID ( Player.SkillID.Chasing, SPID);

			lastPasserOponentSkill = SPID ;
			usedBaseSkills.lastPasserOponentSkill_base = Player.SkillID.Chasing;
			GainEXP (LPOpPostPlayerParam);
			ChasedAndTired (attackerFeed, LPPostPlayerParam);
			attackerPostPlayPower -= attackerFeed;
		}

		//POST PLAY
		SPID = Player.SkillID.PostPlay;
		attackerQii = 0;
		attackerFeed = 0;
		bool doPostPlay = false;

		// The post-play skill is the last passer's own; the same forced-roll rule on isRivalYacho
		// applies to it.
		if (FinishPatternUtil.GetHigherSkillRatios (out skillSet, LPPostPlayerParam, Player.SkillID.PostPlay)) {
			attackerQii = skillSet.Value;
			SPID = skillSet.Id;
		}

		healthPositionAdjuster = UnityEngine.Random.Range (0, 100);
		if (attackerQii > 0 && isRivalYacho)
			healthPositionAdjuster = attackerQii - 1;

		//PASSED THRESHOLD
		if (healthPositionAdjuster < attackerQii) {
			doPostPlay = true;
		}

		if (doPostPlay) {
			// Only when the roll passes is the skill recorded, experience gained and its intensity
			// added to the power.
			attackerFeed = LPPostPlayerParam.GetSkillIntensityByLogicID (Player.SkillID.PostPlay, SPID);

			lastPasserUsedSkill = SPID;
			usedBaseSkills.lastPasserUsedSkill_base = Player.SkillID.PostPlay;
			GainEXP (LPPostPlayerParam);
			attackerPostPlayPower += attackerFeed;

		}

		//attacker's toughness should be added too
		attackerPostPlayPower = UnityEngine.Random.Range (attackerPostPlayPower,
			attackerPostPlayPower + GetParameter (LPPostPlayerParam, 5));

		// The value was drawn from Random.Range(power, power + parameter 5) with the maximum
		// excluded: a power of 40 and parameter 5 of 30 give 40 to 69, while a parameter 5 of 0
		// returns exactly 40.
		return attackerPostPlayPower;




	}


	public IEnumerator LtoC_Cross_backpass ()
	{
		// Only the shooter is selected here; the other roles come from the shared fields as they
		// stand when the pattern starts.
		FinishPatternID = 27;
		yield return StartCoroutine (SelectShooter (2, 2, true, false));		

		// IntercepterLR=0, IntercepterRL=1; L---->R
		didSuccess = InitiateAttack (8, Player.SkillID.Regista, Player.SkillID.Intercept, null);
		if (didSuccess == false) {
			// A failed start is treated as an interception instead of InitiateFailed, with
			// direction 1 here and 0 in RtoC_Cross_backpass.
			yield return StartCoroutine (Intercepted(1));
			yield break;
		}
		didSuccess = LastPass(4,4, Player.SkillID.Overlap, Player.SkillID.Sprint, true, null, null);
		if (didSuccess == false) {
			LevelOfSuccess = Result.AssistFailed;
			yield return true;
			yield break;
		}
		//Free Kick for Fauled 
		didSuccess = isFauled (lastPasser, lastPasserOpponent,4,4);
		if (didSuccess == true) {
			// The ID 27 is replaced by 25, so the play that follows is recorded as a free kick.
			FinishPatternID = 25;
			yield return StartCoroutine (L_FreeKick ());
			yield break;
		}
		//FK shoot
		didSuccess = CanShoot(ShotType.Kick, Player.SkillID.KillerPass, Player.SkillID.Fantasista,Player.SkillID.SuperClear, false, null, null);
		if (didSuccess == false) {
			LevelOfSuccess = Result.ShotFailed;
			yield return true;
			yield break;
		}

		// The attacker's skill in the keeper duel is ControlShot, while the shot type is Kick.
		didSuccess = vsKeeper(ShotType.Kick, Player.SkillID.ControlShot, Player.SkillID.SuperSaving, null);
		if (didSuccess == true) {
			yield return StartCoroutine(Goal());
			LevelOfSuccess = Result.Goaled;
			yield return true;
			yield break;
		}
		LevelOfSuccess = Result.ShotSaved;
		yield return true;


	}

	//FreeKick Free KIck + ok + ok
	public IEnumerator RtoC_Cross_backpass ()
	{
		// Mirror of LtoC_Cross_backpass with reverseFlag set, ID 28 and interception direction 0.
		reverseFlag = true;
		FinishPatternID = 28;
		yield return StartCoroutine (SelectShooter (2, 2, true, false));

		// IntercepterLR=0, IntercepterRL=1; L---->R
		didSuccess = InitiateAttack (8, Player.SkillID.Regista, Player.SkillID.Intercept, null);
		if (didSuccess == false) {
			//calculation on which direction the pass went bcs of interception
			yield return StartCoroutine (Intercepted(0));
			yield break;
		}
		didSuccess = LastPass(4,4, Player.SkillID.Overlap, Player.SkillID.Sprint, true, null, null);
		if (didSuccess == false) {
			LevelOfSuccess = Result.AssistFailed;
			yield return true;
			yield break;
		}
		//Free Kick for Fauled 
		didSuccess = isFauled (lastPasser, lastPasserOpponent,4,4);
		if (didSuccess == true) {
			FinishPatternID = 25;
			yield return StartCoroutine (L_FreeKick());
			yield break;
		}
		//FK shoot
		didSuccess = CanShoot(ShotType.Kick, Player.SkillID.KillerPass, Player.SkillID.Fantasista,Player.SkillID.SuperClear, false, null, null);
		if (didSuccess == false) {
			LevelOfSuccess = Result.ShotFailed;
			yield return true;
			yield break;
		}

		didSuccess = vsKeeper(ShotType.Kick, Player.SkillID.ControlShot, Player.SkillID.SuperSaving, null);
		if (didSuccess == true) {
			yield return StartCoroutine(Goal());
			LevelOfSuccess = Result.Goaled;
			yield return true;
			yield break;
		}
		LevelOfSuccess = Result.ShotSaved;
		yield return true;

	}

	//post play2 -- ok
	public IEnumerator LtoC_CutInDribble ()
	{
		FinishPatternID = 29;
		// The dribbler is written to shooter, which the line below also makes the last passer, so
		// one player both carries and finishes the move.
		yield return StartCoroutine (SelectCutInDribbler(Side.Left));

		//shooter is lastPasser here
		lastPasser = shooter;
		yield return StartCoroutine (SelectInitiatorOpponent (9, 9,Player.SkillID.Intercept));
		yield return StartCoroutine (SelectShooterOpponent (13, 9));
		// The skill returned here is passed to CanShoot below in place of a pass skill.
		Player.SkillID dribbleSkill = CutInDribbleSkill (shooter.GetComponent<FieldPlayer> ());

		// lastPassBonus is replaced by DribblePower, so nothing carried from before this pattern
		// affects it.
		lastPassBonus = DribblePower ();

		//CHASING -- RUSH, QII

		FieldPlayer chaser = lastPasserOpponent.GetComponent<FieldPlayer>();
		Player.SkillID SPID = Player.SkillID.Chasing;
		int healthPositionAdjuster = 0, attackerQii = 0;

		if (FinishPatternUtil.GetHigherSkillRatios (out skillSet, chaser, Player.SkillID.Chasing)) {
			attackerQii = skillSet.Value;
			SPID = skillSet.Id;
		}

		// Unlike PostPlayPower, the roll happens only when a chasing ratio exists and is never
		// forced, so the chance is exactly the ratio out of 100.
		if (attackerQii > 0) {
			healthPositionAdjuster = UnityEngine.Random.Range (0, 100);
			if (healthPositionAdjuster < attackerQii) {

				int attackerFeed = chaser.GetSkillIntensityByLogicID (Player.SkillID.Chasing, SPID);
				lastPasserOponentSkill = SPID ;
				usedBaseSkills.lastPasserOponentSkill_base = Player.SkillID.Chasing;
				GainEXP (chaser);
				ChasedAndTired (attackerFeed, shooter.GetComponent<FieldPlayer>());
				// The chasing intensity tires the dribbler and lowers the bonus, which can go
				// negative.
				lastPassBonus -= attackerFeed;
			}
		}
		// Slot 3 logs the bonus after any chasing loss, before the shot check.
		degreesOfSuccess[3] = lastPassBonus;
		didSuccess = CanShoot(ShotType.ControlShot , Player.SkillID.NULL, dribbleSkill, Player.SkillID.NULL, false, null , null);
		if (didSuccess == false) {
			LevelOfSuccess = Result.ShotFailed;
			yield return true;
			yield break;
		}
		// No attacker skill is given for the keeper duel; only the keeper's SuperSaving is
		// offered.
		didSuccess = vsKeeper(ShotType.ControlShot, Player.SkillID.NULL, Player.SkillID.SuperSaving, null );
		if (didSuccess == true) {
			yield return StartCoroutine (Goal());
			LevelOfSuccess = Result.Goaled;
			yield return true;
			yield break;
		}
		LevelOfSuccess = Result.ShotSaved;
		yield return true;


	}

	//POST PLAY 2   --  ok ok	 	
	public IEnumerator RtoC_CutInDribble ()
	{
		// Mirror of LtoC_CutInDribble with reverseFlag set, ID 30 and the dribbler chosen from the
		// right.
		reverseFlag = true;
		FinishPatternID = 30;
		yield return StartCoroutine (SelectCutInDribbler(Side.Right));

		//shooter is lastPasser here
		lastPasser = shooter;
		yield return StartCoroutine (SelectInitiatorOpponent (9, 9,Player.SkillID.Intercept));
		yield return StartCoroutine (SelectShooterOpponent (13, 9));

		Player.SkillID dribbleSkill = CutInDribbleSkill (shooter.GetComponent<FieldPlayer> ());

		lastPassBonus = DribblePower ();

		//CHASING -- RUSH, QII

		FieldPlayer chaser = lastPasserOpponent.GetComponent<FieldPlayer>();
		Player.SkillID SPID = Player.SkillID.Chasing;
		int healthPositionAdjuster = 0, attackerQii = 0;

		if (FinishPatternUtil.GetHigherSkillRatios (out skillSet, chaser, Player.SkillID.Chasing)) {
			attackerQii = skillSet.Value;
			SPID = skillSet.Id;
		}

		if (attackerQii > 0) {
			healthPositionAdjuster = UnityEngine.Random.Range (0, 100);

			if (healthPositionAdjuster < attackerQii) {
				int attackerFeed = chaser.GetSkillIntensityByLogicID (Player.SkillID.Chasing, SPID);
				lastPasserOponentSkill = SPID ;
				usedBaseSkills.lastPasserOponentSkill_base = Player.SkillID.Chasing;
				GainEXP (chaser);
				ChasedAndTired (attackerFeed, shooter.GetComponent<FieldPlayer>());
				lastPassBonus -= attackerFeed;
			}
		}

		degreesOfSuccess[3] = lastPassBonus;
		didSuccess = CanShoot(ShotType.ControlShot , Player.SkillID.NULL, dribbleSkill, Player.SkillID.NULL, false, null , null);
		if (didSuccess == false) {
			LevelOfSuccess = Result.ShotFailed;
			yield return true;
			yield break;
		}
		didSuccess = vsKeeper(ShotType.ControlShot,  Player.SkillID.NULL, Player.SkillID.SuperSaving, null);
		if (didSuccess == true) {
			yield return StartCoroutine (Goal());
			LevelOfSuccess = Result.Goaled;
			yield return true;
			yield break;
		}
		LevelOfSuccess = Result.ShotSaved;
		yield return true;

	}


	//FINISH CUT IN SHOT
	//POST PLAY 3 //ok ok
	public IEnumerator LtoC_CutInShot ()
	{
		yield return StartCoroutine(SelectItitiator(4, 8));	
		yield return StartCoroutine (SelectShooter(0, 6,false,false));
		// Defenders are chosen from the side opposite the attack: a left-side cut-in pulls them
		// with Side.Right.
		yield return StartCoroutine (SelectDefendersInCutInShotScene(Side.Right));

		// Reset so CutInShot starts from zero rather than from a bonus left by an earlier pattern.
		lastPassBonus = 0;
		//attacker pass skill check - did the initiator of "cutin shot" had the goal required to force defenders inside then cleers whole channel waiting for the shooter
		didSuccess = CutInShot();
		if (didSuccess == false) {
			// On failure, slot 4 logs the bonus as CutInShot left it.
			degreesOfSuccess[4] = lastPassBonus;
			LevelOfSuccess = Result.ShotFailed;
			yield return true;
			yield break;
		}
		didSuccess = vsKeeper(ShotType.Kick,  Player.SkillID.NULL, Player.SkillID.PunchingSave, null);
		if (didSuccess == true) {
			yield return StartCoroutine (Goal());
			LevelOfSuccess = Result.Goaled;
			yield return true;
			yield break;
		}
		LevelOfSuccess = Result.ShotSaved;
		yield return true;

	}

	//POST PLAY  -- ok ok 
	public IEnumerator RtoC_CutInShot ()
	{
		// Mirror of LtoC_CutInShot with reverseFlag set, different role indexes for initiator and
		// shooter, and defenders chosen with Side.Left.
		reverseFlag = true;

		yield return StartCoroutine (SelectItitiator(5, 8));	
		yield return StartCoroutine (SelectShooter(1, 6,false,false));
		yield return StartCoroutine (SelectDefendersInCutInShotScene(Side.Left));

		lastPassBonus = 0;
		//attacker pass skill check - did the initiator of "cutin shot" had the goal required to force defenders inside then cleers whole channel waiting for the shooter
		didSuccess = CutInShot();

		if (didSuccess == false) {
			degreesOfSuccess[4] = lastPassBonus;
			LevelOfSuccess = Result.ShotFailed;
			yield return true;
			yield return true;
			yield break;
		}
		didSuccess  = vsKeeper(ShotType.Kick, Player.SkillID.NULL, Player.SkillID.PunchingSave, null);
		if (didSuccess == true) {
			yield return StartCoroutine (Goal());
			LevelOfSuccess = Result.Goaled;
			yield return true;
			yield break;
		}
		LevelOfSuccess = Result.ShotSaved;
		yield return true;
	}

	//selection function

	IEnumerator SelectDefendersInCutInShotScene (Side side)
	{
		// Fills sideBackInCutInShotScene, initiatorOpponent, lastPasserOpponent and
		// shooterOpponent from the other team, in that order, so each later pick can exclude the
		// ones before it. The method finishes after its single yield.
		int i = 0;
		int playerNumber = 0;
		Team anotherSide;

		//my team is the left or right, need to look at the opposing team.
		if (team == playerTeam) {
			// anotherSide is whichever of playerTeam and opposingTeam is not team.
			anotherSide = opposingTeam;
		} else {
			anotherSide = playerTeam;
		}
		// Placeholder value; each loop below overwrites defender before reading it.
		GameObject defender = anotherSide.fieldPlayers [0];

		//# of CBs
		int cbNum = anotherSide.roleIndex [13].Length;

		// Only CB counts of 3 or 4 set the sideback; any other count leaves
		// sideBackInCutInShotScene holding its previous value.
		if (side == Side.Left) {
			if (cbNum == 3) {
				//if the cbNum is 3, then the sideback position is the left CB, 0.
				sideBackInCutInShotScene = anotherSide.fieldPlayers [0];
			} else if (cbNum == 4) {
				//if the cbNum is 4, then the sideback position is index 2.
				sideBackInCutInShotScene = anotherSide.fieldPlayers [2];
			}
		} else if (side == Side.Right) {
			if (cbNum == 3) {
				//if the cbNum is 3, then the sideback position is the right CB, 2.
				sideBackInCutInShotScene = anotherSide.fieldPlayers [2];
			} else if (cbNum == 4) {
				//if the cbNum is 4, then the sideback position is index 3.
				sideBackInCutInShotScene = anotherSide.fieldPlayers [3];
			}		
		}


		//initiatorOpponent
		if (side == Side.Left) {
			
			playerNumber = anotherSide.roleIndex [10].Length;
			int[] leftSideDefenders = new int[playerNumber];
			// Copies roleIndex[10] so the scan works on its own array.
			anotherSide.roleIndex [10].CopyTo (leftSideDefenders, 0);
			while (i < playerNumber) {
				if (anotherSide.fieldPlayers [leftSideDefenders [i]] != sideBackInCutInShotScene) {
					// The first listed left-side defender who is not the sideback is taken;
					// setting i to playerNumber ends the loop after the i++. For example, with
					// list [0, 4] and the sideback at fieldPlayers[0], fieldPlayers[4] is chosen.
					// If no one qualifies, initiatorOpponent keeps its old value.
					initiatorOpponent = anotherSide.fieldPlayers [leftSideDefenders [i]];
					i = playerNumber;
				}
				i++;
			}
			i = 0;
		} else if (side == Side.Right) {
			playerNumber = anotherSide.roleIndex [11].Length;
			int[] rightSideDefenders = new int[playerNumber];
			anotherSide.roleIndex [11].CopyTo (rightSideDefenders, 0);
			while (i < playerNumber) {
				if (anotherSide.fieldPlayers [rightSideDefenders [i]] != sideBackInCutInShotScene) {
					// Same first-match rule over roleIndex[11] for the right side.
					initiatorOpponent = anotherSide.fieldPlayers [rightSideDefenders [i]];
					i = playerNumber;
				}
				i++;
			}
			i = 0;
		}


		//# of DHs
		int dhNum = anotherSide.roleIndex [9].Length;
		int[] dhs = new int[dhNum];
		// The DH indexes from roleIndex[9] are copied once and reused by both scan directions.
		anotherSide.roleIndex [9].CopyTo (dhs, 0);

		//the DH next to the initiatorOpponent -> lastPasserOpponent.
		if (side == Side.Left) {
			i = 0;
			while (i < dhNum) {
				defender = anotherSide.fieldPlayers [dhs [i]];
				if (defender != sideBackInCutInShotScene) {
					if (defender != initiatorOpponent) {
						// The loop does not stop at a match, so the last eligible DH wins.
						// Scanning forward on the left picks the last in the list; scanning
						// backward on the right picks the first. With [5, 6] both eligible, the
						// left picks fieldPlayers[6] and the right picks fieldPlayers[5].
						lastPasserOpponent = defender;
					}
				}
				i++;
			}
		} else if (side == Side.Right) {
			i = dhNum - 1;
			while (i >= 0) {
				defender = anotherSide.fieldPlayers [dhs [i]];
				if (defender != sideBackInCutInShotScene) {
					if (defender != initiatorOpponent) {
						lastPasserOpponent = defender;
					}
				}
				i--;
			}
		}		

		//shooterOpponent
		int[] cbs = new int[cbNum];
		// The CB indexes are copied from roleIndex[12] into an array sized by the count taken
		// earlier from roleIndex[13].
		anotherSide.roleIndex [12].CopyTo (cbs, 0);

		//the CB not yet assigned -> shooterOpponent.
		if (side == Side.Left) {
			i = 0;
			while (i < cbNum) {
				defender = anotherSide.fieldPlayers [cbs [i]];
				if (defender != sideBackInCutInShotScene) {
					if (defender != initiatorOpponent && defender != lastPasserOpponent) {
						// The same last-match rule applies, with the sideback and both opponents
						// already chosen excluded, so the four roles stay distinct.
						shooterOpponent = defender;
					}
				}
				i++;
			}
		} else if (side == Side.Right) {
			i = cbNum - 1;
			while (i >= 0) {
				defender = anotherSide.fieldPlayers [cbs [i]];
				if (defender != sideBackInCutInShotScene) {
					if (defender != initiatorOpponent && defender != lastPasserOpponent) {
						shooterOpponent = defender;
					}
				}
				i--;
			}
		}		


		// The caller waiting on this coroutine resumes after this single yield, with all four
		// defender fields already set.
		yield return true;



	}


}
