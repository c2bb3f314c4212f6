/*
 * Decides whether a finishing play ends in a successful shot, returning true or false, and records
 * the outcome in match state on the instance. CanShoot runs its stages in order: defender skill
 * rolls that can end the play early, automatic overlap bonuses, last passer and shooter skill
 * rolls that build lastPassBonus, and finally a parameter contest between shooter and defender
 * chosen by shot type. Along the way it writes the used skill IDs, lastPassBonus,
 * degreesOfSuccess[4], whichTypeOfShot and LevelOfSuccess, and calls ReduceFieldPlayerEnergy and
 * GainEXP. The isYaocho result biases the rolls toward one side, and two optional callbacks can
 * replace or adjust the final parameters.
 */
using UnityEngine;
using SkillID = Player.SkillID;

//-----------------------------
//!	@brief	フィニッシュパターン本体
//-----------------------------
public partial class FinishPattern : MonoBehaviour{

	//!
	//! シュート入るか入らないか。戻り値：　true:シュートが入る、あるいは入るまではいかなくてもそれに準ずるプレーとなる   false:シュート入らない
	//! @param		shotType				シュートのバリエーション
	//! @param		logic_lastPasserSkill	パスを出す選手のスキル
	//! @param		logic_shooterSkill		パスを受けた選手のスキル
	//! @param		logic_defenderSkill		ディフェンダーのスキル
	//!	@param		addKeeper				キーパーもシュートを止める計算に加えるフラグ
	//! @param		paramSetCallback		戻り値 trueだったら最終パス成功ボーナスを加える
	//! @param		paramRefCallback		戻り値はvoidだが、intの引数が参照渡しになってるはず
	//!	@note	addKeeperはとりあえずflasher時点では使っていない
	//!
	public bool CanShoot(ShotType shotType
						, SkillID logic_lastPasserSkill
						, SkillID logic_shooterSkill
						, SkillID logic_defenderSkill
						, bool addKeeper = false
						, PlayerParamSetter paramSetCallback = null
						, PlayerParamReferer paramRefCallback = null) {

		int randam_value;
		// defender_energy is reused at every stage as the intensity of whichever skill just fired
		// (defender, passer or shooter), and later as the defender's randomized total, so each
		// stage resets it to 0 first.
		int defender_energy = 0;
		int tmp_energy;

		int defender_raityo		= 0;
		int canshoot_raityo		= 0;
		// canshoot_raityo2 becomes 1 once a last passer or shooter skill fires; after that the
		// defender-superiority check is skipped and the method ends in true.
		int canshoot_raityo2	= 0;

		bool request_yaocho_lastPasser	= false;
		bool request_yaocho_shooter		= false;
		bool request_sprint				= false;
		bool can_sprint					= false;

		// Only one side gets the isYaocho result: for the player team it forces the passer and
		// shooter rolls and the final outcome, otherwise it forces the defender's skill roll.
		if(this.team == this.playerTeam) {
			// プレイヤーのシュートだったらここでブッキング
			request_yaocho_lastPasser	= this.isYaocho();
		} else {
			request_yaocho_shooter		= this.isYaocho();
		}

		// lastPasser, shooterOpponent and shooter must already be set on the instance and carry a
		// FieldPlayer component before CanShoot is called.
		FieldPlayer	lastPasserPlayer	= this.lastPasser.GetComponent <FieldPlayer>();
		FieldPlayer	defenderPlayer		= this.shooterOpponent.GetComponent <FieldPlayer>();
		FieldPlayer	shooterPlayer		= this.shooter.GetComponent <FieldPlayer>();

		SkillID sprint_select_skillID	= SkillID.Chasing;

		int sprint_threshold			= FinishPatternUtil.BASE_INTENSITY_RATIO;
		SkillID defender_select_skillID = logic_defenderSkill;
		if(logic_defenderSkill != SkillID.NULL) {
			// Chasingが使われたかどうかのフラグ(後で速度チェック時に使う)
			can_sprint		= (logic_defenderSkill == SkillID.Chasing) ? true : false;

			defender_raityo	= 0;
			// When the defender has a higher-ranked skill of the requested category, its chance,
			// ID and intensity ratio replace the defaults; otherwise defender_raityo stays 0 and
			// the roll below cannot fire.
			if(FinishPatternUtil.GetHigherSkillRatios(out this.skillSet, defenderPlayer, logic_defenderSkill) == true) {
				defender_raityo				= this.skillSet.Value;
				defender_select_skillID		= this.skillSet.Id;
				sprint_threshold			= this.skillSet.IntensityRatio;
				if(can_sprint == true) {
					sprint_select_skillID	= this.skillSet.Id;
				}
			}
		}

		// Random.Range(0, 100) with ints gives 0 to 99, so a ratio of N fires N% of the time;
		// forcing the value to ratio - 1 makes any positive ratio fire, e.g. ratio 30 gives 29,
		// and 29 < 30.
		randam_value	= Random.Range(0, 100);
		if(0 < defender_raityo && request_yaocho_shooter == true) {
			randam_value	= defender_raityo - 1;
		}

		if(randam_value < defender_raityo) {
			// スキル発動
			defender_energy = defenderPlayer.GetSkillIntensityByLogicID(defender_select_skillID, sprint_threshold);

			// shooterOpponentSkill keeps the upgraded skill ID, while usedBaseSkills keeps the
			// requested base skill for the log.
			this.shooterOpponentSkill						= defender_select_skillID;
			this.usedBaseSkills.shooterOpponentSkill_base	= logic_defenderSkill;

			// For Chasing, the energy is recomputed through the Chasing overload and replaces the
			// value above, and the logged skill is the higher Chasing-family skill rather than the
			// generic one.
			if(can_sprint == true) {
				// Chasingが使われてたときのみ：速度チェック
				defender_energy							= defenderPlayer.GetSkillIntensityByLogicID(SkillID.Chasing, sprint_select_skillID);

				this.shooterOpponentSkill				= sprint_select_skillID;
				this.usedBaseSkills.shooterOpponentSkill_base	= SkillID.Chasing;

				// 疲労的な処理が入っている
				this.ChasedAndTired(defender_energy, shooterPlayer);
			}
		}

		// Patterns 6 and 10 get a second, independent defender roll on the Sprint category, which
		// can overwrite shooterOpponentSkill set above.
		if(this.FinishPatternID == 6 || this.FinishPatternID == 10) {
			defender_raityo	= 0;
			if(FinishPatternUtil.GetHigherSkillRatios(out this.skillSet, defenderPlayer, SkillID.Sprint) == true) {
				defender_raityo	= this.skillSet.Value;
			}

			randam_value	= Random.Range(0, 100);
			if(randam_value < defender_raityo) {
				// スキル発動
				defender_energy					= defenderPlayer.GetSkillIntensityByLogicID(this.skillSet.Id, this.skillSet.IntensityRatio);

				this.shooterOpponentSkill		= this.skillSet.Id;
				this.usedBaseSkills.shooterOpponentSkill_base	= SkillID.Sprint;

				// Only a Chasing-category result here sets request_sprint, which forces the early
				// failure below.
				if(FinishPatternUtil.IsEqualSkillCategory(SkillID.Chasing, this.shooterOpponentSkill) == true) {
					request_sprint	= true;
				}
			}
		}

		bool is_chasing = FinishPatternUtil.IsEqualSkillCategory(SkillID.Chasing, this.shooterOpponentSkill);
		// Parsed as (skill set and not Chasing) or request_sprint: a non-Chasing defender skill
		// ends the play in failure, while a Chasing skill from the first roll only tires the
		// shooter and lets the play go on.
		if(this.shooterOpponentSkill != SkillID.NULL && is_chasing == false || true == request_sprint) {
			// その他敵スキル処理が成功していたら

			this.degreesOfSuccess[4]	= this.degreesOfSuccess[3] - defender_energy;

			// degreesOfSuccess[4] has just been set to degreesOfSuccess[3] minus the defender's
			// intensity, e.g. 50 - 30 = 20.
			this.ReduceFieldPlayerEnergy(shooterPlayer);

			this.LevelOfSuccess		= Result.ShotFailed;
			if(this.team == this.opposingTeam) {
				this.GainEXP(defenderPlayer);
			}
			return false;
		}

		canshoot_raityo		= 0;
		defender_energy		= 0;

		// The check uses the selected defender skill ID even when its roll above did not fire; a
		// SuperClear selection grants one more roll on the MayaClear category that can end the
		// play.
		if(defender_select_skillID == SkillID.SuperClear) {
			randam_value	= Random.Range(0, 100);

			if(FinishPatternUtil.GetHigherSkillRatios(out this.skillSet, defenderPlayer, SkillID.MayaClear) == true) {
				canshoot_raityo		= this.skillSet.Value;
			}

			if(randam_value < canshoot_raityo) {
				defender_energy				= defenderPlayer.GetSkillIntensityByLogicID(this.skillSet.Id, this.skillSet.IntensityRatio);

				this.shooterOpponentSkill		= this.skillSet.Id;
				this.usedBaseSkills.shooterOpponentSkill_base	= SkillID.MayaClear;

				if(this.team == this.opposingTeam) {
					this.GainEXP(defenderPlayer);
				}

				this.degreesOfSuccess[4] = this.degreesOfSuccess[3] - defender_energy;
				ChasedAndTired(defender_energy, shooterPlayer);

				this.LevelOfSuccess		= Result.ShotFailed;
				return false;
			}
		}

		canshoot_raityo		= 0;
		defender_energy		= 0;

		// With an overlapping defender and no shooter skill yet, Overlap applies without a roll:
		// its intensity is added to lastPassBonus, which is first clamped at 0, and the play
		// continues.
		if((this.defenderOverlapped == true) && (SkillID.NULL == this.shooterUsedSkill)) {
			this.shooterUsedSkill						= SkillID.Overlap;
			this.usedBaseSkills.shooterUsedSkill_base	= SkillID.Overlap;

			if(FinishPatternUtil.GetHigherSkillRatios(out this.skillSet, shooterPlayer, SkillID.Overlap) == true) {
				this.shooterUsedSkill	= this.skillSet.Id;
			}
			defender_energy						= shooterPlayer.GetSkillIntensityByLogicID(this.skillSet.Id, this.skillSet.IntensityRatio);
			this.shooterSkillIntensityRatio		= this.skillSet.IntensityRatio;

			this.ReduceFieldPlayerEnergy(defenderPlayer);

			if(this.lastPassBonus < 0) {
				this.lastPassBonus		= 0;
			}
			this.lastPassBonus	= this.lastPassBonus + defender_energy;
			this.degreesOfSuccess[4]		= this.lastPassBonus;

			if(this.team == this.playerTeam) {
				this.GainEXP(shooterPlayer);
			}
		}

		defender_energy		= 0;

		// Runs only while no shooter skill is set, so it is skipped after the Overlap branch
		// above; unlike that branch it ends the play at once with success and adds to
		// lastPassBonus without clamping it first.
		if (this.mayaYoshidaOverlapped == true || this.mayaYoshidaOverlapped2 == true)
		{
			if ( SkillID.NULL == this.shooterUsedSkill)
			{
				// 吉田・麻也のＯＬシュートカウンタースキルIDは15
				// mayaYoshidaOverlapped2は吉田、麻也のうちＯＬポジ（本来のポジション）の方
				SkillID overlap_skillID	= this.mayaYoshidaOverlapped2 ? (SkillID) 100001 : (SkillID) 15;
				this.shooterUsedSkill						= overlap_skillID;
				this.usedBaseSkills.shooterUsedSkill_base	= overlap_skillID;

				if(FinishPatternUtil.GetHigherSkillRatios(out this.skillSet, shooterPlayer, overlap_skillID) == true) {
					this.shooterUsedSkill				= this.skillSet.Id;
				}
				defender_energy					= shooterPlayer.GetSkillIntensityByLogicID(this.skillSet.Id, this.skillSet.IntensityRatio);
				this.shooterSkillIntensityRatio		= this.skillSet.IntensityRatio;

				this.ReduceFieldPlayerEnergy(defenderPlayer);

				this.lastPassBonus		= this.lastPassBonus + defender_energy;
				this.degreesOfSuccess[4] = this.lastPassBonus;

				// Patterns 2 and 3 turn this into a diving header; every other pattern becomes a
				// plain header.
				if(this.FinishPatternID == 2 || this.FinishPatternID == 3) {
					this.whichTypeOfShot	= ShotType.DivingHead;
				} else {
					this.whichTypeOfShot	= ShotType.Head;
				}

				if(this.team == this.playerTeam) {
					this.GainEXP(shooterPlayer);
				}
				return true;
			}
		}

		canshoot_raityo		= 0;
		defender_energy		= 0;
		// lastPasser_raityo is the intensity ratio passed to GetSkillIntensityByLogicID, not an
		// activation chance; canshoot_raityo holds the chance.
		int lastPasser_raityo			= FinishPatternUtil.BASE_INTENSITY_RATIO;

		// 最終パスの出し手が使うスキルの発動率を計算・スキル発動確認
		SkillID use_skillID		= logic_lastPasserSkill;		// 上書きパターンがあるので、使われたスキルのログ取りように基本形保持しておく
		SkillID base_skillID	= logic_lastPasserSkill;
		if(logic_lastPasserSkill != SkillID.NULL) {
			lastPasser_raityo	= FinishPatternUtil.GetIntensityRatio(logic_lastPasserSkill);

			if(logic_lastPasserSkill == SkillID.PostPlay) {
				// ポストプレーで、パスを出す選手が飛び具エリアに居ない場合、出しやって技を探し、
				// パス交換を阻止
				if(FinishPatternUtil.GetHigherSkillRatios(out this.skillSet, lastPasserPlayer, SkillID.PostPlay, new SkillID [1] {SkillID.PostPlay}) == true) {
					logic_lastPasserSkill	= this.skillSet.Id;
					lastPasser_raityo		= this.skillSet.IntensityRatio;
					base_skillID			= SkillID.PostPlay;
				}
			}

			// A zero use ratio, such as for a skill the player lacks, triggers a substitute
			// search; AnotherLastPasserSkill updates lastPasser_raityo and the base ID through
			// ref, and a NULL result leaves the chance at 0 so the roll cannot fire.
			canshoot_raityo	= lastPasserPlayer.GetSkillUseRatioByLogicID(logic_lastPasserSkill);
			if(canshoot_raityo == 0) {
				// 指定されたスキルで発動率が０だったら(たとえば技を持ってない)
				// 代替スキルを選んでみる

				SkillID alter_base_skillID	= use_skillID;
				SkillID alter_skillID = AnotherLastPasserSkill(use_skillID, lastPasserPlayer, ref lastPasser_raityo, ref alter_base_skillID);
				if(alter_skillID != SkillID.NULL) {
					canshoot_raityo		= lastPasserPlayer.GetSkillUseRatioByLogicID(alter_skillID);
					logic_lastPasserSkill	= alter_skillID;
					base_skillID			= alter_base_skillID;
				}
			}

			// A passer who already used a skill gets 1.5 times the chance, truncated: 25 becomes
			// 37, and 70 becomes 105, which fires on every roll.
			if(this.lastPasserUsedSkill != SkillID.NULL) {
				// すでにパスの使い手が技を使ってるときは、発動確率がアップ
				canshoot_raityo		= (int) (canshoot_raityo * 1.5f);
			}
		}

		randam_value	= Random.Range(0, 100);
		if(0 < canshoot_raityo && request_yaocho_lastPasser == true) {
			// 接待中は技発動率を確率の上限値に設定
			randam_value	= canshoot_raityo - 1;
		}

		if(randam_value < canshoot_raityo) {
			// パス使い手もスキルが発動
			// 最終パスを出す選手のスキル評価値取得
			defender_energy		= lastPasserPlayer.GetSkillIntensityByLogicID(logic_lastPasserSkill, lastPasser_raityo);

			// すでに一つスキルが発動していたら２つ用意して、多線的に評価
			if(this.lastPasserUsedSkill != SkillID.NULL) {
				// The earlier passer skill moves to the second slot, with its base ID moved in
				// step, so both are kept.
				this.lastPasserSecondSkill							= this.lastPasserUsedSkill;
				this.usedBaseSkills.lastPasserSecondSkill_base	= this.usedBaseSkills.lastPasserUsedSkill_base;
			}
			this.lastPasserUsedSkill							= logic_lastPasserSkill;
			this.usedBaseSkills.lastPasserUsedSkill_base	= base_skillID;

			if(this.team == this.playerTeam) {
				// プレイヤーチーム選手ならEXP型取得処理呼んどく
				this.GainEXP(lastPasserPlayer);
			}

			// スキルの評価値を確認評価値とこから最終パスでパス受けの人に加わるボーナスを計算
			// 最終パスを送る選手のスキルにより、パス受けの選手が受けるボーナス
			this.ReduceFieldPlayerEnergy(defenderPlayer);

			// A negative bonus is reset to 0 before adding, so the new intensity is not partly
			// cancelled.
			if(this.lastPassBonus < 0) {
				this.lastPassBonus	= 0;
			}
			this.lastPassBonus	= this.lastPassBonus + defender_energy;
			canshoot_raityo2	= 1;	// パス使い手にスキルが発動した
		}

		canshoot_raityo		= 0;
		defender_energy		= 0;
		int shott_raityo	= FinishPatternUtil.BASE_INTENSITY_RATIO;

		// パス受けの人が使うスキルの発動率を計算・発動確認
		use_skillID		= logic_shooterSkill;		// 上書きパターンがあるので、使われたスキルのログ取りように基本形保持しておく
		base_skillID	= logic_shooterSkill;
		if(logic_shooterSkill != SkillID.NULL) {
			shott_raityo		= FinishPatternUtil.GetIntensityRatio(logic_shooterSkill);

			// Fantasista and Dribbling are upgraded to the player's higher skill of the same
			// family before the chance is read.
			bool req_skill1 = (logic_shooterSkill == SkillID.Fantasista);
			bool req_skill2	= (logic_shooterSkill == SkillID.Dribbling);
			if(req_skill1 == true || req_skill2 == true) {

				if(FinishPatternUtil.GetHigherSkillRatios(out this.skillSet, shooterPlayer, logic_shooterSkill, new SkillID[1] {logic_shooterSkill}) == true) {
					logic_shooterSkill	= this.skillSet.Id;
					shott_raityo		= this.skillSet.IntensityRatio;
				}
			}
			canshoot_raityo	= shooterPlayer.GetSkillUseRatioByLogicID(logic_shooterSkill);
			// In the two-top counter patterns, after a CounterAttack-category pass, a shooter
			// holding such a skill gets chance 100, which every 0 to 99 roll passes.
			if(FinishPatternUtil.IsEqual((Formation.FinishPattern) this.FinishPatternID
						, Formation.FinishPattern.CtoL_TwoTopCounter, Formation.FinishPattern.CtoR_TwoTopCounter) == true
			&& FinishPatternUtil.IsEqualSkillCategory(SkillID.CounterAttack, this.lastPasserUsedSkill) == true) {

				if(FinishPatternUtil.GetHigherSkillRatios(out this.skillSet, shooterPlayer, SkillID.CounterAttack) == true) {
					canshoot_raityo		= 100;
					logic_shooterSkill	= this.skillSet.Id;
					shott_raityo		= this.skillSet.IntensityRatio;
					base_skillID		= SkillID.CounterAttack;
				}
			}
		}

		randam_value	= Random.Range(0, 100);
		if(0 < canshoot_raityo && request_yaocho_lastPasser == true) {
			// 接待中は技発動率を確率の上限値に設定
			randam_value	= canshoot_raityo - 1;
		}

		// A failed roll, including a zero chance, tries a substitute skill with a fresh roll that
		// isYaocho does not force; with no substitute, randam_value is unchanged and the check
		// below fails again.
		if(randam_value >= canshoot_raityo) {
			// 指定されたスキルの発動率が０、発動しなかったら

			// 代替スキルを検索
			SkillID shooter_alter_base_skillID	= use_skillID;
			SkillID shooter_alter_skillID		= this.AnotherShooterSkill(use_skillID, logic_shooterSkill, shooterPlayer, ref shott_raityo, ref shooter_alter_base_skillID);
			if(shooter_alter_skillID != SkillID.NULL) {
				// 代替スキルが見つかったらら、再チェックに突入
				logic_shooterSkill	= shooter_alter_skillID;
				base_skillID		= shooter_alter_base_skillID;
				canshoot_raityo		= shooterPlayer.GetSkillUseRatioByLogicID(shooter_alter_skillID);
				randam_value		= Random.Range(0, 100);
			}
		}

		if(randam_value < canshoot_raityo) {
			// 発動処理
			// ここではスキル評価値による技力の取得とログを取る

			defender_energy	= shooterPlayer.GetSkillIntensityByLogicID(logic_shooterSkill, shott_raityo);

			this.shooterUsedSkill							= logic_shooterSkill;
			this.usedBaseSkills.shooterUsedSkill_base	= base_skillID;
			this.shooterSkillIntensityRatio				= shott_raityo;

			if(this.team == this.playerTeam) {
				this.GainEXP(shooterPlayer);
			}

			// スキルの評価値を確認評価値とこから最終パスでパス受けの人に加わるボーナスを計算
			// 最終パスを送る選手のスキルにより、パス受けの選手が受けるボーナス
			this.ReduceFieldPlayerEnergy(defenderPlayer);

			if(this.lastPassBonus < 0) {
				this.lastPassBonus	= 0;
			}
			this.lastPassBonus	= this.lastPassBonus + defender_energy;
			canshoot_raityo2	= 1;
		}

		// Step2 ここから最終パス下処理
		this.ReduceFieldPlayerEnergy(shooterPlayer);

		this.ReduceFieldPlayerEnergy(defenderPlayer);

		int shooter_params;
		int defender_params;

		// Each shot type builds the two totals from weighted GetParameter values with factors read
		// from MatchConstantDataManager; only the shooter gets lastPassBonus, and each int cast
		// truncates its own term. The case also fixes whichTypeOfShot, so Counter becomes OneOnOne
		// and ControlShot becomes Kick.
		switch(shotType) {

		case ShotType.Counter:
			shooter_params	= (int) (GetParameter(shooterPlayer, 4) * MatchConstantDataManager.Get("COUNTER_SHOT_SPEED_FACTOR").floatValue)
								+ (int) (GetParameter(shooterPlayer, 6) * MatchConstantDataManager.Get("COUNTER_SHOT_AGILITY_FACTOR").floatValue)
								+ this.lastPassBonus;
			defender_params	= (int) (GetParameter(defenderPlayer, 4) * MatchConstantDataManager.Get("COUNTER_SHOT_SPEED_FACTOR_D").floatValue)
								+ (int) (GetParameter(defenderPlayer, 9) * MatchConstantDataManager.Get("COUNTER_SHOT_DEFENSE_FACTOR_D").floatValue);
			this.whichTypeOfShot	= ShotType.OneOnOne;
			break;
		case ShotType.Kick:
			shooter_params	= GetParameter(shooterPlayer, 6)
								+ this.lastPassBonus;
			defender_params	= GetParameter(defenderPlayer, 9);
			this.whichTypeOfShot	= ShotType.Kick;
			break;
		case ShotType.Head:
			shooter_params	= (int) (GetParameter(shooterPlayer, 6) * MatchConstantDataManager.Get("HEADER_SHOT_AGILITY_FACTOR").floatValue)
								+ (int) (GetParameter(shooterPlayer, 5) * MatchConstantDataManager.Get("HEADER_SHOT_TOUGHNESS_FACTOR").floatValue)
								+ this.lastPassBonus;
			defender_params	= (int) (GetParameter(defenderPlayer, 9) * MatchConstantDataManager.Get("HEADER_SHOT_DEFENSE_FACTOR_D").floatValue)
								+ (int) (GetParameter(defenderPlayer, 5) * MatchConstantDataManager.Get("HEADER_SHOT_TOUGHNESS_FACTOR_D").floatValue);
			this.whichTypeOfShot	= ShotType.Head;
			break;
		// SelectShotType chooses between a diving header and a diving volley, and the weights
		// follow that choice.
		case ShotType.DiveToCross:
			// 飛び出しとか、ダイビング系 -> シュートタイプを判定して、さらに能力値を変更し
			this.whichTypeOfShot = this.SelectShotType(shotType, shooterPlayer);
			if(this.whichTypeOfShot == ShotType.DivingHead) {
				// 飛び出しヘッド
				shooter_params	= (int) (GetParameter(shooterPlayer, 6) * MatchConstantDataManager.Get("DIVING_HEADER_AGILITY_FACTOR").floatValue)
									+ (int) (GetParameter(shooterPlayer, 3) * MatchConstantDataManager.Get("DIVING_HEADER_HEADER_FACTOR").floatValue)
									+ this.lastPassBonus;
				defender_params	= (int) (GetParameter(defenderPlayer, 9) * MatchConstantDataManager.Get("DIVING_HEADER_DEFENSE_FACTOR_D").floatValue)
									+ (int) (GetParameter(defenderPlayer, 4) * MatchConstantDataManager.Get("DIVING_HEADER_SPEED_FACTOR_D").floatValue);
			} else {
				// 飛び出しボレー
				shooter_params	= (int) (GetParameter(shooterPlayer, 6) * MatchConstantDataManager.Get("DIVING_VOLLEY_AGILITY_FACTOR").floatValue)
									+ (int) (GetParameter(shooterPlayer, 4) * MatchConstantDataManager.Get("DIVING_VOLLEY_SPEED_FACTOR").floatValue)
									+ this.lastPassBonus;
				defender_params	= (int) (GetParameter(defenderPlayer, 9) * MatchConstantDataManager.Get("DIVING_VOLLEY_DEFENSE_FACTOR_D").floatValue)
									+ (int) (GetParameter(defenderPlayer, 4) * MatchConstantDataManager.Get("DIVING_VOLLEY_SPEED_FACTOR_D").floatValue);
			}
			break;
		case ShotType.ControlShot:
			shooter_params	= (int) (GetParameter(shooterPlayer, 6) * MatchConstantDataManager.Get("CONTROL_SHOT_AGILITY_FACTOR").floatValue)
								+ this.lastPassBonus;
			defender_params	= (int) (GetParameter(defenderPlayer, 9) * MatchConstantDataManager.Get("CONTROL_SHOT_DEFENSE_FACTOR_D").floatValue);
			this.whichTypeOfShot	= ShotType.Kick;
			break;
		// A DirectShot result uses the control-shot weights; any other result uses the header
		// weights.
		case ShotType.KickOrHead:
			// スリーサポセンターに出したパスを足蹴かヘッドどちらで合わせるか
			this.whichTypeOfShot	= this.SelectShotType(shotType, shooterPlayer);
			if(this.whichTypeOfShot == ShotType.DirectShot) {
				shooter_params	= (int) (GetParameter(shooterPlayer, 6) * MatchConstantDataManager.Get("CONTROL_SHOT_AGILITY_FACTOR").floatValue)
									+ this.lastPassBonus;
				defender_params	= (int) (GetParameter(defenderPlayer, 9) * MatchConstantDataManager.Get("CONTROL_SHOT_DEFENSE_FACTOR_D").floatValue);
			} else {
				shooter_params	= (int) (GetParameter(shooterPlayer, 6) * MatchConstantDataManager.Get("HEADER_SHOT_AGILITY_FACTOR").floatValue)
									+ (int) (GetParameter(shooterPlayer, 5) * MatchConstantDataManager.Get("HEADER_SHOT_TOUGHNESS_FACTOR").floatValue)
									+ this.lastPassBonus;
				defender_params	= (int) (GetParameter(defenderPlayer, 9) * MatchConstantDataManager.Get("HEADER_SHOT_DEFENSE_FACTOR_D").floatValue)
									+ (int) (GetParameter(defenderPlayer, 5) * MatchConstantDataManager.Get("HEADER_SHOT_TOUGHNESS_FACTOR_D").floatValue);
			}
			break;
		default:
			// An unlisted shot type scores 0 against 0; with no skill fired, the random contest
			// below is then 0 against 0 and fails unless the player-side isYaocho applies.
			shooter_params	= 0;
			defender_params	= 0;
			break;
		}

		// シュートエリアでのパラメータ補正処理
		if ( null != paramSetCallback && true == paramSetCallback( 
			shooterPlayer, 
			defenderPlayer,
			out shooter_params,
			out defender_params,
			ref this.whichTypeOfShot ) )
		{
			// paramSetCallback's out parameters replace both totals whenever it is called, even if
			// it returns false; only a true return adds lastPassBonus on top of the replaced
			// shooter value.
			shooter_params += this.lastPassBonus;
		}

		// ここでパラメータの参照補正を行う
		if ( null != paramRefCallback )
		{
			// The bonus is removed around the call so paramRefCallback adjusts the raw shooter
			// value, then restored, e.g. 90 with bonus 20 is passed in as 70.
			shooter_params -= this.lastPassBonus;
			paramRefCallback( ref shooter_params, ref defender_params );
			shooter_params += this.lastPassBonus;
		}

		// 能力値の加算が終わったところで流れを綺麗にして送り出す

		// シュート防ぐ人のほうが能力値上で、スキルも発動していなかったら
		if(shooter_params < defender_params && canshoot_raityo2 == 0) {
			// 接待していなければ
			if(request_yaocho_lastPasser == false) {
				// A stronger defender with no fired skill fails the shot outright; under the
				// player-side isYaocho the shooter is instead lifted to defender_params + 1 and
				// goes on to the random contest.
				this.degreesOfSuccess[4]			= this.degreesOfSuccess[3] - defender_params;
				this.ReduceFieldPlayerEnergy(defenderPlayer);
				this.GainEXP(defenderPlayer);
				this.LevelOfSuccess		= Result.ShotFailed;
				return false;
			} else {
				shooter_params	= (defender_params + 1);
			}
		}

		// ランダム係数
		randam_value	= (int) Random.Range(shooter_params, shooter_params * randomAdjuster);
		defender_energy	= (int) Random.Range(defender_params, defender_params * randomAdjuster);

		// スキルが発動していたら
		if(0 < canshoot_raityo2) {
			// その他技が発動して、成功しているときの差分ボーナスを扱う人に設定
			tmp_energy	= randam_value - defender_energy;
			// When a skill fired, the method returns true whatever the rolls; a positive margin
			// adds to lastPassBonus and a negative one is clamped to 0, e.g. 100 vs 90 adds 10,
			// while 80 vs 90 adds nothing.
			if(tmp_energy < 0) {
				tmp_energy	= 0;
			}
			this.lastPassBonus					+= tmp_energy;
			this.degreesOfSuccess[4]		= this.lastPassBonus;

			return true;

		} else if(randam_value > defender_energy) {
			// シュート成功

			this.lastPassBonus			= randam_value - defender_energy;
			// Without a skill, success replaces lastPassBonus with the margin instead of adding to
			// it, e.g. 120 vs 95 gives 25.
			this.degreesOfSuccess[4]		= this.lastPassBonus;

			this.ReduceFieldPlayerEnergy(shooterPlayer);

			// EXP型の取得
			this.GainEXP(shooterPlayer);
			return true;
		}

		// On a lost contest the margin is taken from degreesOfSuccess[3], e.g. 50 - (90 - 80) =
		// 40; the player-side isYaocho still turns the result into success.
		this.degreesOfSuccess[4]		= this.degreesOfSuccess[3] - (defender_energy - randam_value);

		// 擬態をしていたらシュート成功に
		if(request_yaocho_lastPasser == true) {
			this.ReduceFieldPlayerEnergy(shooterPlayer);
			this.GainEXP(shooterPlayer);
			return true;
		} else {
			this.ReduceFieldPlayerEnergy(defenderPlayer);
			this.LevelOfSuccess		= Result.ShotFailed;
			this.GainEXP(defenderPlayer);
			return false;
		}
	}
}
