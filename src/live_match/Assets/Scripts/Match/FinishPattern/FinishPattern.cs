/*
 * Finish-pattern coroutines for the match simulation, each resolving one attacking play. Every
 * pattern first awaits its selection coroutines in order, which fill shared fields such as
 * initiator, lastPasser, shooter and shooterOpponent. It then runs its stages as bool checks
 * (initiating the attack, the last pass or post play, the chance to shoot, the duel with the
 * keeper) and records how far the play got in LevelOfSuccess. Some patterns hand the play to
 * another pattern coroutine, such as a cut-in dribble, a back pass or a free kick, and then end
 * with yield break. The others finish with a final yield return true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class FinishPattern : MonoBehaviour
{
	/// <summary>
	/// Sets reverseFlag before any selection runs, so it is already in place for every step that
	/// follows.
	/// </summary>
	private IEnumerator St9()
	{
		// SelectItitiator
		reverseFlag = true;
		yield return StartCoroutine(SelectItitiator(2, 8));
		// The initiator's opponent is picked with the Intercept skill, so this selection runs
		// after the initiator has been chosen.
		yield return StartCoroutine(SelectInitiatorOpponent(9, 9, Player.SkillID.Intercept));
		// SelectLastPasser
		yield return StartCoroutine(SelectLastPasser(1, 4));
		yield return StartCoroutine(SelectLastPasserOpponent(10, 4));
		yield return StartCoroutine(SelectShooter(3, 6, true, true ));
		yield return StartCoroutine(SelectShooterOpponent(12, 9));
		// On an interception the interceptor takes over as initiator and the opponent skills are
		// cleared to NULL. The cut-in choice below is then skipped, and the play goes straight to
		// InitiateAttack.
		if( isIntercepted ) {
			initiator = interceptor;
			Player.SkillID initiaterUsedSkillHigher = Player.SkillID.Intercept;
			FieldPlayer initiaterParam = initiator.GetComponent<FieldPlayer>();
			// If the interceptor has a higher skill tied to Intercept, its id is used as the skill
			// in play. The base skill recorded in usedBaseSkills stays Intercept either way.
			if( FinishPatternUtil.GetHigherSkillRatios( out skillSet, initiaterParam, Player.SkillID.Intercept) ) {
				initiaterUsedSkillHigher = skillSet.Id;
			}
			initiaterUsedSkill						= initiaterUsedSkillHigher;
			usedBaseSkills.initiaterUsedSkill_base	= Player.SkillID.Intercept;
			initiaterOpponentSkill 					= Player.SkillID.NULL;
			usedBaseSkills.initiaterOpponentSkill_base = Player.SkillID.NULL;
		} else {
			// Without an interception, the cut-in choice decides the route. CutInDribble and
			// Retreat each hand off to another right-to-centre pattern and end this one. Any other
			// result falls through to the cross below.
			Side cutInSide = Side.Right;
			CutInOrRetreat select = SelectCutIn( lastPasser.GetComponent<FieldPlayer>(), shooter.GetComponent<FieldPlayer>(), shooterOpponent.GetComponent<FieldPlayer>(), cutInSide );

			if ( select == CutInOrRetreat.CutInDribble )
			{
				yield return StartCoroutine( RtoC_CutInDribble() );
				yield break;
			}
			else if ( select == CutInOrRetreat.Retreat)
			{
				yield return StartCoroutine( RtoC_Cross_backpass() );
				yield break;
			}
		}
		// A failed initiation runs the Intercepted coroutine and ends here without setting
		// LevelOfSuccess in this method.
		didSuccess = InitiateAttack( 8, Player.SkillID.Regista, Player.SkillID.Intercept );
		if( !didSuccess ) {
			yield return StartCoroutine( Intercepted( 0 ) );
			yield break;
		}
		else {
			// The lambda scales only the offense value by a configured rate, and the int cast
			// truncates the result. For example, an offense value of 85 with a rate of 1.1 gives
			// 93.5, which becomes 93. The defense value is left unchanged.
			didSuccess = LastPass( 4, 4, Player.SkillID.CutInCross, Player.SkillID.AerialPass, 
			                       true, null, ( ref int offenseParam, ref int defenseParam ) => 
			                       offenseParam = (int) ( offenseParam * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get( "LASTPASS_CROSS_OFFENSE_ADVANCE_RATE" ).floatValue )
			                      );
			if( !didSuccess ) {
				LevelOfSuccess	= Result.AssistFailed;
			}
			else {
				// didSuccess is reused to hold the foul check. A foul switches FinishPatternID to
				// 25 and continues as a free kick. Without a foul, the value is overwritten by
				// CanShoot.
				didSuccess = isFauled( lastPasser, lastPasserOpponent, 4, 4 );
				if( didSuccess ) {
					FinishPatternID = 25;
					yield return StartCoroutine( L_FreeKick() );
					yield break;
				}
				didSuccess = CanShoot(
					ShotType.CutInEnd,
					Player.SkillID.HighBallReceiving,
					Player.SkillID.NULL,
					Player.SkillID.AwarenessInFrontOfGoal,
					false, null,
					( ref int offenseParam, ref int defenseParam ) =>
					offenseParam = (int) ( offenseParam * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get( "CANSHOOT_CROSS_OFFENSE_ADVANCE_RATE" ).floatValue )
				);
				// whichTypeOfShot is read right after CanShoot, whether or not the shot chance
				// succeeded. A DirectShot picks the other forward from the left and a Head from
				// the right. Any other shot type leaves anotherSideStriker as it was.
				if( whichTypeOfShot == ShotType.DirectShot ) {
					anotherSideStriker = SelectAnotherSideForward( Side.Left );
				}
				else if( whichTypeOfShot == ShotType.Head ) {
					anotherSideStriker = SelectAnotherSideForward( Side.Right );
				}

				if( !didSuccess ) {
					LevelOfSuccess = Result.ShotFailed;
				}
				else {
					// The keeper duel uses the shot type chosen inside CanShoot.
					didSuccess = vsKeeper( whichTypeOfShot, Player.SkillID.NULL, Player.SkillID.PunchingSave );
					if( didSuccess ) {
						// Goal is awaited before LevelOfSuccess becomes Goaled, so while Goal
						// runs, LevelOfSuccess still holds its previous value.
						yield return StartCoroutine( Goal() );
						LevelOfSuccess = Result.Goaled;
					}
					else {
						LevelOfSuccess = Result.ShotSaved;
					}
				}
			}
		}
		yield return true;
	}
	
	private IEnumerator FL_Counter()
	{
		// This pattern selects no initiator or last-pass opponent, and it has no initiation or
		// last-pass stage.
		yield return StartCoroutine( SelectLastPasser( 13, 7 ) );
		yield return StartCoroutine( SelectShooter( 3, 4, false, false ) );
		yield return StartCoroutine( SelectShooterOpponent( 13, 4 ));
		FieldPlayer shooterParam = shooter.GetComponent<FieldPlayer>();
		// Stores the sum of the shooter's parameters 4 and 6 in degreesOfSuccess[3] before the
		// shot check. For example, values of 30 and 25 store 55.
		degreesOfSuccess[ 3 ] = GetParameter( shooterParam, 4 ) + GetParameter( shooterParam, 6 );
		didSuccess = CanShoot
			(
			ShotType.CutInCounter,
			Player.SkillID.NULL,
			Player.SkillID.Chasing,
			Player.SkillID.HandlingShots,
			false, null,
			( ref int offenseParam, ref int defenseParam ) =>
			offenseParam = (int) ( offenseParam * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get( "CANSHOOT_COUNTER_OFFENSE_ADVANCE_RATE" ).floatValue )
			);
		if( !didSuccess ) {
			LevelOfSuccess = Result.ShotFailed;
		}
		else {
			// The keeper duel is fixed to OneOnOne instead of the type chosen by CanShoot.
			didSuccess = vsKeeper( ShotType.OneOnOne, Player.SkillID.ControlShot, Player.SkillID.OneOnOne );
			if( didSuccess ) {
				yield return StartCoroutine( Goal() );
				LevelOfSuccess = Result.Goaled;
			}
			else {
				LevelOfSuccess = Result.ShotSaved;
			}
			
		}
		yield return true;
	}
	
	private IEnumerator FL_Counter_Follow()
	{
		yield return StartCoroutine( SelectLastPasser( 6, 5 ) );
		yield return StartCoroutine( SelectLastPasserOpponent( 13, 5 ) );
		yield return StartCoroutine( SelectShooter( 3, 4, false, false ) );
		yield return StartCoroutine( SelectShooterOpponent( 13, 4 ));
		// The high-ball post play takes the place of a LastPass call, and a failure here counts as
		// AssistFailed.
		didSuccess = PostPlayForHighBall();
		if( !didSuccess ) {
			LevelOfSuccess = Result.AssistFailed;
		}
		else {
			didSuccess = CanShoot
				(
				ShotType.CutInCounter,
				Player.SkillID.HighBall,
				Player.SkillID.Chasing,
				Player.SkillID.AwarenessInFrontOfGoal,
				false, null,
				( ref int offenseParam, ref int defenseParam ) =>
				offenseParam = (int) ( offenseParam * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get( "CANSHOOT_POSTPLAY_OFFENSE_ADVANCE_RATE" ).floatValue )
				);
			if( !didSuccess ) {
				LevelOfSuccess = Result.ShotFailed;
			}
			else {
				// The shot is always resolved against the keeper as a Kick.
				didSuccess = vsKeeper( ShotType.Kick, Player.SkillID.ControlShot, Player.SkillID.SuperSaving );
				if( didSuccess ) {
					yield return StartCoroutine( Goal() );
					LevelOfSuccess = Result.Goaled;
				}
				else {
					LevelOfSuccess = Result.ShotSaved;
				}
			}
		}
		yield return true;
	}
	
	
	private IEnumerator FL_CrossLow()
	{
		yield return StartCoroutine( SelectLastPasser( 0, 7 ) );
		yield return StartCoroutine( SelectLastPasserOpponent( 1, 9 ));
		yield return StartCoroutine( SelectShooter( 7, 6, false, true ) );
		yield return StartCoroutine( SelectShooterOpponent( 12, 4 ) );
		// Unlike St9, only CutInDribble leaves this pattern. Any other result, including Retreat,
		// goes on to the early cross.
		Side cutInSide			= Side.Left;
		CutInOrRetreat select	= SelectCutIn( lastPasser.GetComponent<FieldPlayer>(), shooter.GetComponent<FieldPlayer>(), shooterOpponent.GetComponent<FieldPlayer>(), cutInSide );
		
		if ( select == CutInOrRetreat.CutInDribble ) {
			yield return StartCoroutine( LtoC_CutInDribble() );
			yield break;
		}
		else {
			didSuccess	= LastPass( 2, 9,
			                       Player.SkillID.NULL, Player.SkillID.NULL,
			                       false, null,
			                       ( ref int offenseParam, ref int defenseParam ) =>
			                       offenseParam = (int) ( offenseParam * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get( "LASTPASS_EARLY_CROSS_OFFENSE_ADVANCE_RATE" ).floatValue )
			                      );
			if( !didSuccess ) {
				LevelOfSuccess	= Result.AssistFailed;
			}
			else {
				didSuccess = CanShoot
					(
					ShotType.Cutback,
					Player.SkillID.HighBallReceiving,
					Player.SkillID.Clearance,
					Player.SkillID.AwarenessInFrontOfGoal,
					false, null,
					( ref int offenseParam, ref int defenseParam ) =>
					offenseParam = (int) ( offenseParam * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get( "CANSHOOT_EARLY_CROSS_OFFENSE_ADVANCE_RATE" ).floatValue )
					);
				if( !didSuccess ) {
					LevelOfSuccess = Result.ShotFailed;
				}
				else {
					// As in St9, the keeper duel uses whichTypeOfShot set by CanShoot.
					didSuccess = vsKeeper( whichTypeOfShot, Player.SkillID.NULL, Player.SkillID.SuperSaving );
					if( didSuccess ) {
						yield return StartCoroutine( Goal() );
						LevelOfSuccess = Result.Goaled;
					}
					else {
						LevelOfSuccess = Result.ShotSaved;
					}
				}
			}
		}
		yield return true;
	}
	
	/// <summary>
	/// Mirrors FL_CrossLow for the other flank. It sets reverseFlag, swaps the first selection
	/// arguments 0 and 1, uses the right side for the cut-in check and hands a dribble to
	/// RtoC_CutInDribble.
	/// </summary>
	private IEnumerator FL_CrossLow_backpass()
	{
		reverseFlag = true;
		yield return StartCoroutine( SelectLastPasser( 1, 7 ) );
		yield return StartCoroutine( SelectLastPasserOpponent( 0, 9 ));
		yield return StartCoroutine( SelectShooter( 7, 6, false, true ) );
		yield return StartCoroutine( SelectShooterOpponent( 12, 4 ) );
		Side cutInSide			= Side.Right;
		CutInOrRetreat select	= SelectCutIn( lastPasser.GetComponent<FieldPlayer>(), shooter.GetComponent<FieldPlayer>(), shooterOpponent.GetComponent<FieldPlayer>(), cutInSide );
		
		if ( select == CutInOrRetreat.CutInDribble ) {
			yield return StartCoroutine( RtoC_CutInDribble() );
			yield break;
		}
		else {
			didSuccess	= LastPass( 2, 9,
			                       Player.SkillID.NULL, Player.SkillID.NULL,
			                       false, null,
			                       ( ref int offenseParam, ref int defenseParam ) =>
			                       offenseParam = (int) ( offenseParam * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get( "LASTPASS_EARLY_CROSS_OFFENSE_ADVANCE_RATE" ).floatValue )
			                      );
			if( !didSuccess ) {
				LevelOfSuccess	= Result.AssistFailed;
			}
			else {
				didSuccess = CanShoot
					(
					ShotType.Cutback,
					Player.SkillID.HighBallReceiving,
					Player.SkillID.Clearance,
					Player.SkillID.AwarenessInFrontOfGoal,
					false, null,
					( ref int offenseParam, ref int defenseParam ) =>
					offenseParam = (int) ( offenseParam * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get( "CANSHOOT_EARLY_CROSS_OFFENSE_ADVANCE_RATE" ).floatValue )
					);
				if( !didSuccess ) {
					LevelOfSuccess = Result.ShotFailed;
				}
				else {
					didSuccess = vsKeeper( whichTypeOfShot, Player.SkillID.NULL, Player.SkillID.SuperSaving );
					if( didSuccess ) {
						yield return StartCoroutine( Goal() );
						LevelOfSuccess = Result.Goaled;
					}
					else {
						LevelOfSuccess = Result.ShotSaved;
					}
				}
			}
		}
		yield return true;
	}
	
	private IEnumerator LR_PostPlay()
	{
		// The initiator is selected last, after the post player and the shooter, so InitiateAttack
		// below is the first step that needs both the initiator and its opponent.
		yield return StartCoroutine( SelectInitiatorOpponent( 2, 9, Player.SkillID.Chasing ) );
		yield return StartCoroutine( SelectPostPlayer() );
		yield return StartCoroutine( SelectPostPlayerOpponents( Side.Left ) );
		yield return StartCoroutine( SelectShooter( 0, 6, false, false ) );
		yield return StartCoroutine( SelectShooterOpponent( 11, 9));
		yield return StartCoroutine( SelectItitiator( 20, 8 ) );
		didSuccess = InitiateAttack( 2, Player.SkillID.Regista, Player.SkillID.Chasing );
		if( !didSuccess ) {
			// Unlike St9, a failed initiation records InitiateFailed, yields true and stops, with
			// no Intercepted coroutine.
			LevelOfSuccess = Result.InitiateFailed;
			yield return true;
			yield break;
		}
		// LastPass
		lastPassBonus += PostPlayPower();
	    // PostPlayPower is added on top of any lastPassBonus already held, and the total is copied
	    // into degreesOfSuccess[3] for the shot check.
	    degreesOfSuccess[3] = lastPassBonus;
		didSuccess = CanShoot
			(
			ShotType.Through,
			Player.SkillID.NULL,
			Player.SkillID.Chasing,
			Player.SkillID.HandlingShots,
			false, null,
			( ref int offenseParam, ref int defenseParam ) =>
			offenseParam = (int) ( offenseParam * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get( "CANSHOOT_LR_POSTPLAY_OFFENSE_ADVANCE_RATE" ).floatValue )
		);
		if( !didSuccess ) {
			LevelOfSuccess = Result.ShotFailed;
		}
		else {
			// The keeper duel is fixed to OneOnOne, using DirectShot against PunchingSave.
			didSuccess = vsKeeper( ShotType.OneOnOne, Player.SkillID.DirectShot, Player.SkillID.PunchingSave );
			if( didSuccess ) {
				yield return StartCoroutine( Goal() );
				LevelOfSuccess = Result.Goaled;
			}
			else {
				LevelOfSuccess = Result.ShotSaved;
			}
		}
		yield return true;
	}
	
	private IEnumerator RL_PostPlay()
	{
		// Mirrors LR_PostPlay from the right. It sets reverseFlag, picks the post-play opponents
		// on the right and passes shooter arguments 1 and 10. It uses the same
		// CANSHOOT_LR_POSTPLAY rate key.
		reverseFlag = true;
		yield return StartCoroutine( SelectInitiatorOpponent( 2, 9, Player.SkillID.Chasing ) );
		yield return StartCoroutine( SelectPostPlayer() );
		yield return StartCoroutine( SelectPostPlayerOpponents( Side.Right ) );
		yield return StartCoroutine( SelectShooter( 1, 6, false, false ) );
		yield return StartCoroutine( SelectShooterOpponent( 10, 9));
		yield return StartCoroutine( SelectItitiator( 20, 8 ) );
		didSuccess = InitiateAttack( 2, Player.SkillID.Regista, Player.SkillID.Chasing );
		if( !didSuccess ) {
			LevelOfSuccess = Result.InitiateFailed;
			yield return true;
			yield break;
		}
		// LastPass
		lastPassBonus += PostPlayPower();
	    // As in LR_PostPlay, the accumulated post-play bonus becomes degreesOfSuccess[3] before
	    // CanShoot.
	    degreesOfSuccess[3] = lastPassBonus;
		didSuccess = CanShoot
			(
			ShotType.Through,
			Player.SkillID.NULL,
			Player.SkillID.Chasing,
			Player.SkillID.HandlingShots,
			false, null,
			( ref int offenseParam, ref int defenseParam ) =>
			offenseParam = (int) ( offenseParam * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get( "CANSHOOT_LR_POSTPLAY_OFFENSE_ADVANCE_RATE" ).floatValue )
		);
		if( !didSuccess ) {
			LevelOfSuccess = Result.ShotFailed;
		}
		else {
			// As in LR_PostPlay, the duel is OneOnOne with DirectShot against PunchingSave.
			didSuccess = vsKeeper( ShotType.OneOnOne, Player.SkillID.DirectShot, Player.SkillID.PunchingSave );
			if( didSuccess ) {
				yield return StartCoroutine( Goal() );
				LevelOfSuccess = Result.Goaled;
			}
			else {
				LevelOfSuccess = Result.ShotSaved;
			}
		}
		yield return true;
	}
	
}
