/*
 * Holds one footballer's stats, up to three owned skills, energy and helper links, and provides
 * helpers for skill lookup, running animation, selection scaling and switching between cut-scene
 * and management setups. Skills live in ownedSkill as three rows of (skill ID, level, logic ID).
 * Lookups match either column 0 or column 2 and fetch SkillData by the key skillID * 10 + level.
 * OnEnable marks the object DontDestroyOnLoad, so a player survives scene loads.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public long NumberInTheClub;
	public int npcID;
	
	public int positionID;
	
	public int MaxLevel;
	public int CurrentLevel;
	public int CurrentEXP;
	public int NeededEXP;
	
	public int AllocatablePt;
	
	public int id;
	public string Name;
	public string PlayingYear;
	public int AvatarID;
	public int UniformID;
	public int UniformNumber;

	public int startingListIndex;
	public Team hisTeam;
	
	//その試合で得た経験値
	public int EXPinTheGame;

	public float ratingOnThePlay;

	public int  legend;
	public bool isScaling;


	public int positionCategory;

	public int rarityCount;

	public int nationalityID;

	public int score;

	/// <summary>
	/// Sp_Top and Sp_PenaltyKick share the value 100000, so they are the same value to switches,
	/// comparisons and casts.
	/// </summary>
	public enum SkillID
	{
		NULL				= 0,
		Intercept			= 1,		//インターセプト
		Overlap				= 2,		//オーバーラップ
		KillerPass			= 3,		//キラーパス
		ControlShot			= 4,		//コントロールショット
		SuperClear			= 5,		//スーパークリアー
		SuperSaving			= 6,		//スーパーセービング
		SuperHeader			= 7,		//スーパーヘディング
		Dribbling			= 8,		//ドリブリング
		PinpointCross		= 9,		//ピンポイントクロス
		Fantasista			= 10,		//ファンタジスタ
		Chasing				= 11,		//追跡
		SpinlessShot		= 12,		//スピンレスシュート
		OneOnOne			= 13,		//1対1
		StopPK				= 14,		//PK阻止
		MayaHead			= 15,		//マヤ式ヘディング
		MayaClear			= 16,		//マヤ式クリア
		Regista				= 25,		//レジスタ
		DirectShot			= 26,		//ダイレクトシュート
		CutInDribble		= 27,		//カットインドリブル
		DefenseCovering		= 28,		//ディフェンスカバリング
		PunchingSave		= 29,		//パンチングセイブ
		TechnicalKick		= 30,		//テクニカルキック
		PostPlay			= 32,		//ポストプレイ
		CutInShot			= 40,		//カットインシュート
		Sprint				= 41,		//スプリントドリブル
		CounterAttack		= 46,		//カウンターアタック
		TechnicalPass		= 47,		//テクニカルパス
		Snipe				= 48,
		Mark				= 49,
		TechnicalCross		= 50,
		FloatingShot		= 51,
		TechnicalShot		= 52,
		Steal				= 53,
		INTUITION			= 54,
		LongSpan			= 55,
		CounterPassing		= 56,
		CutInCross			= 57,
		AerialPass			= 58,
		HighBall			= 59,
		HighBallReceiving	= 60,
		AwarenessInFrontOfGoal	= 61,
		HandlingShots		= 62,
		Clearance			= 63,


		Sp_Top				= 100000,	//爆裂弾
		Sp_PenaltyKick		= 100000,	//PK阻止
		Sp_MayaHead2		= 100001,	//マヤヘディング
	}

	/// <summary>
	/// Rows are the three skill slots; the second index is one of OWNED_SKILL. Slots start at 0,
	/// and GetSkillNameByIndex treats an ID of 0 as an empty slot.
	/// </summary>
	public int[,] ownedSkill = new int[3,3];

	// ownedSkill の2番目の添字
	public enum OWNED_SKILL
	{
		ID		= 0,
		LEVEL	= 1,
		LOGIC	= 2,
	}

	public enum category{
		FW = 1,
		MF = 2,
		DF = 3,
		GK = 4
	}
	public int[] skillIdByName = new int[3];

	/// <summary>
	/// True whenever helperData is set. IsLegendHelper does the same for legend_helperData.
	/// </summary>
	public bool IsHelper
	{
		get { return (helperData != null ? true : false); }
	}

	public bool IsLegendHelper
	{
		get { return (legend_helperData != null ? true : false); }
	}

	public float MaxEnergy    = 100;
	public float Energy       = 100;
	
	public OwnedFootballerType footballer_type = OwnedFootballerType.Pc;

	public CupHelper helperData                = null;
	public LegendHelper legend_helperData      = null;
	
	/// <summary>
	/// Name is overwritten with the GameObject's name on every enable, so setting Name alone does
	/// not last past the next enable.
	/// </summary>
	void OnEnable()
	{
		DontDestroyOnLoad(this.gameObject);
		Name = this.gameObject.name;
	}
	
	void OnLevelWasLoaded(int level){
	}

	/// <summary>
	/// Returns the usage chance from the first slot whose skill ID matches, or 0 if no slot holds
	/// it. For example, skill 3 at level 2 reads SkillData 32.
	/// </summary>
	public int GetSkillUseRatio( SkillID id )
	{
		for ( int i = 0; i < 3; ++i )
		{
			if ( this.ownedSkill[i,0] == (int)id )
			{
				SkillData skillData = SkillDataManager.Get((int)id * 10 + this.ownedSkill[i,1]);
				return skillData.possibility;
			}
		}
		return 0;
	}
	public int GetSkillUseRatioByLogicID( SkillID logic_id )
	{
		return GetSkillUseRatioByLogicID(logic_id, ownedSkill);
	}
	/// <summary>
	/// Matches on the logic-ID column, but builds the SkillData key from the slot's own skill ID
	/// and level. NULL returns 0 early because empty slots hold 0 in that column and would
	/// otherwise match.
	/// </summary>
	public static int GetSkillUseRatioByLogicID(SkillID logic_id, int[,] _skillarray)
	{
		if(logic_id == SkillID.NULL)
		{
			return 0;
		}
		
		for ( int i = 0; i < 3; ++i )
		{
			if ( _skillarray[i,2] == (int)logic_id )
			{
				SkillData skillData = SkillDataManager.Get(_skillarray[i,0] * 10 + _skillarray[i,1]);
				return skillData.possibility;
			}
		}
		return 0;
	}
	/// <summary>
	/// Returns the level column of the matching slot, or 0 when the skill is not owned.
	/// </summary>
	public int  GetSkillLevel( Player.SkillID id )
	{
		for ( int i = 0; i < 3; ++i )
		{
			if ( ownedSkill[i, 0] == (int)id )
			{
				return ownedSkill[i, 1];
			}
		}
		return 0;
	}
	/// <summary>
	/// NULL is rejected first for the same reason as in the static ratio lookup: empty slots would
	/// match a logic ID of 0.
	/// </summary>
	public int GetSkillLevelByLogicID(Player.SkillID logic_id)
	{
		if(logic_id == Player.SkillID.NULL)
		{
			return 0;
		}
		for ( int i = 0; i < 3; ++i )
		{
			if ( ownedSkill[i, 2] == (int)logic_id )
			{
				return ownedSkill[i, 1];
			}
		}
		return 0;
	}

	/// <summary>
	/// The index must be 0 to 2, or the array access throws. An empty slot gives an empty string.
	/// </summary>
	public string GetSkillNameByIndex( int index )
	{
		if ( ownedSkill[index, 0] != 0 )
		{
			SkillData skillData = SkillDataManager.Get(ownedSkill[index, 0] * 10 + ownedSkill[index, 1]);
			return skillData.name;
		}
		return string.Empty;
	}
	public string GetSkillNameByID( Player.SkillID id )
	{
		for ( int i = 0; i < 3; ++i )
		{
			if ( ownedSkill[i, 0] == (int)id )
			{
				SkillData skillData = SkillDataManager.Get((int)id * 10 + this.ownedSkill[i,1]);
				return skillData.name;
			}
		}
		return string.Empty;
	}
	public string GetSkillNameByLogicID( SkillID logic_id )
	{
		if ( logic_id == SkillID.NULL) return string.Empty;

		for(int i = 0; i < 3; ++i )
		{
			if (ownedSkill[i, 2] == (int)logic_id )
			{
				SkillData skillData = SkillDataManager.Get(ownedSkill[i, 0] * 10 + this.ownedSkill[i,1]);
				return (skillData.name);
			}
		}
		return string.Empty;
	}
	/// <summary>
	/// Returns -1 when the skill is not owned, unlike the other lookups here, which return 0 or an
	/// empty string.
	/// </summary>
	public int  GetLogicalID( SkillID id )
	{
		for ( int i = 0; i < 3; ++i )
		{
			if ( ownedSkill[i, 0] == (int)id )
			{
				SkillData skillData = SkillDataManager.Get((int)id * 10 + this.ownedSkill[i,1]);
				return skillData.logic_skill_id;
			}
		}
		return -1;
	}

	private int GetSkillIntensityByLogicID( Player.SkillID logic_id )
	{
		if ( logic_id == Player.SkillID.NULL) return 0;

		for(int i = 0; i < 3; ++i )
		{
			if (ownedSkill[i, 2] == (int)logic_id )
			{
				SkillData skillData = SkillDataManager.Get(ownedSkill[i, 0] * 10 + this.ownedSkill[i,1]);
				return skillData.intensity;
			}
		}
		
		return 0;
	}

	/// <summary>
	/// Scales the skill's intensity by the ratio and divides by
	/// FinishPatternUtil.BASE_INTENSITY_RATIO using integer division, so any fraction is dropped. A
	/// skill that is not owned gives 0.
	/// </summary>
	public int GetSkillIntensityByLogicID( SkillID logicSkillId, int ratio )
	{
		// 威力を取得.
		int work = GetSkillIntensityByLogicID( logicSkillId ) *
					ratio;
		int fatigue = work / FinishPatternUtil.BASE_INTENSITY_RATIO;

		return fatigue;
	}
	
	/// <summary>
	/// Gets the ratio for this pair of logic skills from FinishPatternUtil, then applies it to the
	/// second skill's intensity.
	/// </summary>
	public int GetSkillIntensityByLogicID( SkillID baseLogicSkillId, SkillID logicSkillId )
	{
		int ratio = FinishPatternUtil.GetIntensityRatio(
			baseLogicSkillId, logicSkillId );
		int fatigue = this.GetSkillIntensityByLogicID(
			logicSkillId, ratio );

		return fatigue;
	}

	/// <summary>
	/// Restores speed 1 on the four clips whose speed StartRunningAnimation changes.
	/// </summary>
	public void ResetAnimationState()
	{
		Animation ani = this.gameObject.GetComponentInChildren< Animation >();
		if ( ani != null )
		{
			ani[ "fullspeed" ].speed = 1;
			ani[ "halfspeed" ].speed = 1;
			ani[ "walk" ].speed = 1;
			ani[ "decline" ].speed = 1;
		}
	}

	public Animation GetAnimation()
	{
		Animation ani = this.gameObject.GetComponentInChildren< Animation >();
		return ani;
	}

	/// <summary>
	/// Energy as a fraction of MaxEnergy: 60 of 100 gives 0.6. This is float division, so a
	/// MaxEnergy of 0 yields infinity or NaN rather than an exception.
	/// </summary>
	public float GetRunningSpeed()
	{
		return this.Energy / this.MaxEnergy;
	}

	/// <summary>
	/// Picks a clip by energy fraction and plays it at that fraction as its speed. Above 0.8 it
	/// plays full speed, above 0.5 half speed, above 0.3 walk, and otherwise decline. For example,
	/// 0.6 plays halfspeed at speed 0.6. Nothing plays when IsClean() is true.
	/// </summary>
	public void StartRunningAnimation()
	{
		float runningSpeed = this.GetRunningSpeed();
		
		PlayerAvatar.AvatarController mesh = this.gameObject.GetComponentInChildren< PlayerAvatar.AvatarController >();
		if( mesh.IsClean() == false )
		{
			Animation ani = this.gameObject.GetComponentInChildren< Animation >();
			if( runningSpeed > 0.8 )
			{
				ani[ "fullspeed" ].speed = runningSpeed;
				mesh.PlayAnimation( PlayerAvatar.AnimationId.F_Fullspeed );
			}
			else if( runningSpeed > 0.5 )
			{
				ani[ "halfspeed" ].speed = runningSpeed;
				mesh.PlayAnimation( PlayerAvatar.AnimationId.F_Halfspeed );
			}
			else if( runningSpeed > 0.3 )
			{
				ani[ "walk" ].speed = runningSpeed;
				mesh.PlayAnimation( PlayerAvatar.AnimationId.F_Walk );
			}
			else
			{
				ani[ "decline" ].speed = runningSpeed;
				mesh.PlayAnimation( PlayerAvatar.AnimationId.F_Decline );
			}
		}
	}

	/// <summary>
	/// 64 marks a selected player; NotSelected returns to the normal scale of 48.
	/// </summary>
	public void Selected()
	{
		this.gameObject.transform.localScale = new Vector3( 64, 64, 64 );
	}
	
	public void NotSelected()
	{
		this.gameObject.transform.localScale = new Vector3( 48, 48, 48 );
	}

	/// <summary>
	/// isScaling prevents a second tween from stacking. The tween swings the scale toward 96 every
	/// 0.65 seconds until StopScaling is called.
	/// </summary>
	public void StartScaling()
	{
		if ( this.isScaling == false )
		{
			iTween.ScaleTo( this.gameObject, iTween.Hash(
				"name", "Scaling",
				"scale", new Vector3( 96, 96, 96 ),
				"includechildren", true,
				"time", 0.65f,
				"easetype", iTween.EaseType.linear,
			    "looptype", iTween.LoopType.pingPong ));
			this.isScaling = true;
		}
	}
	
	/// <summary>
	/// iTween.Stop halts every tween on this object, not only "Scaling", then resets the scale to
	/// 48.
	/// </summary>
	public void StopScaling()
	{
		if ( this.isScaling == true )
		{
			iTween.Stop( this.gameObject );
			this.NotSelected();
			this.isScaling = false;
		}
	}

	/// <summary>
	/// Stops scaling first so a running tween cannot override the unit scale. The player is then
	/// moved to a fixed spot and given a unit collider and a kinematic, gravity-free Rigidbody, and
	/// it ends hidden with its collider off.
	/// </summary>
	public void ReadyForCutScene()
	{
		this.StopScaling();
		
		this.gameObject.transform.localScale = new Vector3( 1f, 1f, 1f );
		this.gameObject.transform.position = new Vector3( 0, 180, 0 );
		
		BoxCollider col = this.gameObject.GetComponent<BoxCollider>();
		col.size = new Vector3( 1f, 1f, 1f );
		col.center = Vector3.zero;
		Rigidbody rig = this.gameObject.AddComponent<Rigidbody>();
		rig.useGravity = false;
		rig.isKinematic = true;
		
		this.ShowOrHide( false );
	}
	
	/// <summary>
	/// Undoes the cut-scene setup: scale 48, turned 180 degrees on Y, a collider sized for picking
	/// (added if absent), and any Rigidbody removed.
	/// </summary>
	public void ReadyForManagement()
	{
		this.gameObject.transform.localScale = new Vector3( 48, 48, 48 );
		this.gameObject.transform.rotation = Quaternion.Euler( new Vector3(0, 180, 0) );

		BoxCollider col = this.gameObject.GetComponent<BoxCollider>();
		if ( ! col )
		{
			col = this.gameObject.AddComponent<BoxCollider>();
		}
		col.center = new Vector3( 0, 1, 0 );
		col.size = new Vector3( 1, 2, 2 );

		Rigidbody rig = this.gameObject.GetComponent<Rigidbody>();
		if ( rig )
		{
			Destroy( rig );
		}
	}
	
	public void RemoveRigidBody()
	{
		iTween.Stop( this.gameObject );
		
		Rigidbody rig = this.gameObject.GetComponent<Rigidbody>();
		if ( rig )
		{
			Destroy( rig );
		}
	}
	
	/// <summary>
	/// Recurses through the whole hierarchy. Each child is assigned in the loop and again at the
	/// start of its own call, with the same result.
	/// </summary>
	public void ChangeLayerTo( Transform target, string layerName )
	{
		target.gameObject.layer = LayerMask.NameToLayer( layerName );
		
		foreach ( Transform tempTrans in target )
		{
			tempTrans.gameObject.layer = LayerMask.NameToLayer( layerName );
			this.ChangeLayerTo( tempTrans, layerName );
		}
	}

	/// <summary>
	/// Uses the avatar controller when present and falls back to the first SkinnedMeshRenderer. The
	/// collider is toggled too, so a hidden player is not hit by raycasts.
	/// </summary>
	public void ShowOrHide( bool showOrHide )
	{
		PlayerAvatar.AvatarController avatar = this.gameObject.GetComponentInChildren< PlayerAvatar.AvatarController >();
		if ( avatar )
		{
			avatar.SetVisible( showOrHide );
		}
		else
		{
			SkinnedMeshRenderer smr = this.gameObject.GetComponentInChildren< SkinnedMeshRenderer >();
			smr.enabled = showOrHide;
		}

		this.ColliderOnOff( showOrHide );
	}
	
	public void ColliderOnOff( bool onOff )
	{
		BoxCollider colider = GetComponent< BoxCollider >();
		if ( colider != null )
		{
			colider.enabled = onOff;
		}
	}
	
	public void ResetEnergy()
	{
		this.Energy = this.MaxEnergy;
	}
}
