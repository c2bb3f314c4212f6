/*
 * TutorialFootballerData turns JSON stats and appearance ids into a Pc-type OwnedFootballerData
 * with a PcFootballerData, level data and dynamic data, all built in AfterSetup. TutorialTeamData
 * keeps ten field ids and a keeper as nullable JSON fields, mirrored into 0-filled working arrays
 * by ParamToWork and written back by WorkToParam. Tutorial2State stores mission flags as bits,
 * where mission number n uses bit n-1. CopyFrom records newly set bits in clear_status, and
 * IsClear(n) reports such a bit once and then clears it.
 */
using UnityEngine;
using System;


[JsonSerializable()]
[Serializable()]
public class TutorialFootballerData : IDataAfterSetup
{
	#region JSON	
	public		readonly int						rarity_id				;
	public		readonly FootballerPositionType		position_id				;
	public				 int						nationality_id			;
	public		readonly string						name					;
	public		readonly string						playing_year			;
	/// <summary>
	/// These base stats go into PcFootballerData, while the matching fields on ownData are set to
	/// 0.
	/// </summary>
	public				 int						kick					;
	public				 int						heading					;
	public				 int						speed					;
	public				 int						toughness				;
	public				 int						finish					;
	public				 int						assist					;
	public				 int						control					;
	public				 int						defense					;
	public				 int						strategy				;
	public				 int						stamina					;
	public				 int						jump					;
	public				 int						saving					;
	public				 int						skill_id1				;
	public				 int						skill_id2				;
	public				 int						skill_id3				;
	public				 int						skin_id					;
	public				 int						hair_shape_id			;
	public				 int						hair_color_id			;
	public				 int						hair_texture_id			;
	public				 int						face_shape_id			;
	public				 int						face_all_id				;
	public				 int						wrinkle_id				;
	public				 int						eye_id					;
	public				 int						eyebrow_id				;
	public				 int						mouth_id				;
	public				 int						beard_id				;
	public				 int						body_id					;
	public		readonly long						id						;
	/// <summary>
	/// Copied to ownData.level and used with the rarity to look up level data in Setup.
	/// </summary>
	public				 int						level					;
#endregion
#region UnJSON
	/// <summary>
	/// Null until AfterSetup runs.
	/// </summary>
	[JsonNonSerialized()]
	public				OwnedFootballerData 		ownData					= null ;
	#endregion

	#region interface IDataAfterSetup
	public void AfterSetup()
	{
		Setup();
	}
	#endregion

	public override string ToString()
	{
		return Utility.ToDefaultString( this );
	}

	/// <summary>
	/// The owned record is built before the Pc data because SetupPcFootballerData returns early on
	/// a null ownData and stores pcData on it. Level data, levelMax and DynamicFootballerData are
	/// set only when commonData is not null, and dynamicData comes last since it is built from the
	/// filled ownData.
	/// </summary>
	private void Setup()
	{
		SetupOwnedFootballerData();
		SetupPcFootballerData();
		if( ownData != null )
		{
			ownData.commonData		= ownData.pcData;
			if(ownData.commonData != null)
			{
				ownData.levelData	= FootballerLevelDataManager.Get( ownData.commonData.rarity_id, ownData.level );
				// LevelMax is indexed by the footballer's rarity_id.
				ownData.levelMax 	= FootballerLevelDataManager.Instance.LevelMax[ownData.commonData.rarity_id];
				ownData.dynamicData = new DynamicFootballerData(ownData);
			}
		}
	}
	
	private void SetupOwnedFootballerData()
	{
		// The owned record takes the JSON id and OwnedFootballerType.Pc; the other two constructor
		// arguments are 0.
		ownData = new OwnedFootballerData(
				id,
				0,
				OwnedFootballerType.Pc,
				0);
		ownData.level					= level																;
		ownData.experience				= 0																	;
		ownData.level_experience		= 0																	;
		ownData.bonus_point				= 0																	;
		// Owned stat values, trade and helper flags and gift and skill-slot values are all zeroed;
		// only level and the three skill ids come from JSON.
		ownData.kick					= 0																	;
		ownData.heading					= 0																	;
		ownData.speed					= 0																	;
		ownData.toughness				= 0																	;
		ownData.finish					= 0																	;
		ownData.assist					= 0																	;
		ownData.control					= 0																	;
		ownData.defense					= 0																	;
		ownData.strategy				= 0																	;
		ownData.stamina					= 0																	;
		ownData.jump					= 0																	;
		ownData.saving					= 0																	;
		ownData.trade					= 0																	;
		ownData.is_cup_helper			= 0																	;
		ownData.is_legend_helper		= 0																	;
		ownData.can_gift				= 0																	;
		ownData.skill_id1				= skill_id1															;
		ownData.skill_id2				= skill_id2															;
		ownData.skill_id3				= skill_id3															;
		ownData.skill_slot_number		= 0																	;
	}

	private void SetupPcFootballerData()
	{
		if (ownData == null)
		{
			return;
		}
		// Appearance ids are copied one to one into the avatar info passed to PcFootballerData.
		PersonAvatarInfomation	personAvatarInfo = new PersonAvatarInfomation();
		personAvatarInfo.skin_id				= skin_id				;
		personAvatarInfo.hair_shape_id			= hair_shape_id			;
		personAvatarInfo.hair_color_id			= hair_color_id			;
		personAvatarInfo.hair_texture_id		= hair_texture_id		;
		personAvatarInfo.face_shape_id			= face_shape_id			;
		personAvatarInfo.face_all_id			= face_all_id			;
		personAvatarInfo.wrinkle_id				= wrinkle_id			;
		personAvatarInfo.eye_id					= eye_id				;
		personAvatarInfo.eyebrow_id				= eyebrow_id			;
		personAvatarInfo.mouth_id				= mouth_id				;
		personAvatarInfo.beard_id				= beard_id				;
		personAvatarInfo.body_id				= body_id				;

		ownData.pcData = new PcFootballerData(
				rarity_id			,
				position_id			,
				nationality_id		,
				name				,
				playing_year		,
				kick				,
				heading				,
				speed				,
				toughness			,
				finish				,
				assist				,
				control				,
				defense				,
				strategy			,
				stamina				,
				jump				,
				saving				,
				skill_id1			,
				skill_id2			,
				skill_id3			,
				personAvatarInfo
		);
		
		// AfterSetup is called right after construction, before Setup reads ownData.pcData as
		// commonData.
		ownData.pcData.AfterSetup();
	}
}

#region serialize
/// <summary>
/// Same id and working-array mapping as TeamData, but with no bench, reserves or owned-footballer
/// scan.
/// </summary>
[JsonSerializable()]
[Serializable()]
public class TutorialTeamData : IDataAfterSetup
{
	#region JSON	
	public				 int									id							;
	public				 int									emblem_id					;
	public				 int									formation_id				;
	public				 string									name						;
	public				 long?									user_footballer_id1			;
	public				 long?									user_footballer_id2			;
	public				 long?									user_footballer_id3			;
	public				 long?									user_footballer_id4			;
	public				 long?									user_footballer_id5			;
	public				 long?									user_footballer_id6			;
	public				 long?									user_footballer_id7			;
	public				 long?									user_footballer_id8			;
	public				 long?									user_footballer_id9			;
	public				 long?									user_footballer_id10			;
	public				 long?									user_footballer_id_keeper	;
#endregion UnJSON
#region UnJSON内容
	[JsonNonSerialized()]
	public				long									goalKeeper					= 0;
	
	[JsonNonSerialized()]
	public				long[]									fieldPlayers				= new long[10];
#endregion UnJSON

	#region interface IDataAfterSetup
	public void AfterSetup()
	{
		// パラメータから作業用データへ
		ParamToWork();
	}

	/// <summary>
	/// The trade-out entry points build the same fieldPlayers and goalKeeper as AfterSetup.
	/// </summary>
	public void AfterSetupTradeOut()
	{
		ParamToWork( true );
	}

	public void AfterSetupCupTradeOut()
	{
		ParamToWorkCup( true );
	}
	#endregion

	#region param <-> work
	/// <summary>
	/// Replaces fieldPlayers with a new ten-element array, with null ids becoming 0.
	/// </summary>
	public void ParamToWork( bool trade_out = false )
	{
		fieldPlayers		= new long[]{
			ToLong(user_footballer_id1),
			ToLong(user_footballer_id2),
			ToLong(user_footballer_id3),
			ToLong(user_footballer_id4),
			ToLong(user_footballer_id5),
			ToLong(user_footballer_id6),
			ToLong(user_footballer_id7),
			ToLong(user_footballer_id8),
			ToLong(user_footballer_id9),
			ToLong(user_footballer_id10) };
		goalKeeper			= ToLong(user_footballer_id_keeper		);
	}

	/// <summary>
	/// Produces the same arrays as ParamToWork.
	/// </summary>
	public void ParamToWorkCup( bool trade_out = false )
	{
		fieldPlayers		= new long[]{
			ToLong(user_footballer_id1),
			ToLong(user_footballer_id2),
			ToLong(user_footballer_id3),
			ToLong(user_footballer_id4),
			ToLong(user_footballer_id5),
			ToLong(user_footballer_id6),
			ToLong(user_footballer_id7),
			ToLong(user_footballer_id8),
			ToLong(user_footballer_id9),
			ToLong(user_footballer_id10) };
		goalKeeper			= ToLong(user_footballer_id_keeper		);
		
	}

	/// <summary>
	/// Maps 0 back to null; fieldPlayers must have ten entries, since indexes 0 to 9 are read.
	/// </summary>
	public void WorkToParam()
	{
		user_footballer_id1				= ToLongNull(fieldPlayers[0]		);
		user_footballer_id2				= ToLongNull(fieldPlayers[1]		);
		user_footballer_id3				= ToLongNull(fieldPlayers[2]		);
		user_footballer_id4				= ToLongNull(fieldPlayers[3]		);
		user_footballer_id5				= ToLongNull(fieldPlayers[4]		);
		user_footballer_id6				= ToLongNull(fieldPlayers[5]		);
		user_footballer_id7				= ToLongNull(fieldPlayers[6]		);
		user_footballer_id8				= ToLongNull(fieldPlayers[7]		);
		user_footballer_id9				= ToLongNull(fieldPlayers[8]		);
		user_footballer_id10			= ToLongNull(fieldPlayers[9]		);
		user_footballer_id_keeper		= ToLongNull(goalKeeper				);
	}
	#endregion
	
	#region utility
	static private long ToLong( long? val ){ return val == null ? 0 : (long)val; }
	static private long? ToLongNull( long val ){ return val == 0 ? null : (long?)val; }
	#endregion

	public override string ToString()
	{
		return Utility.ToDefaultString( this );
	}

	/// <summary>
	/// Sets the 442D formation and rebuilds the working arrays, then returns this for chaining.
	/// </summary>
	public TutorialTeamData SetTest()
	{
		formation_id	= (int)TacticsFormationManager.Id.Formation_442D;

		AfterSetup();
		return this;
	}

	/// <summary>
	/// The fresh object has a ten-element fieldPlayers, which CopyFrom fills element by element.
	/// </summary>
	public System.Object Clone()
	{
		TutorialTeamData ret = new TutorialTeamData();
		ret.CopyFrom( this );
		return ret;
	}

	/// <summary>
	/// Copies into this object's existing fieldPlayers up to its own length, so src needs at least
	/// as many entries.
	/// </summary>
	public void CopyFrom( TutorialTeamData src )
	{
		id							= src.id						;
		emblem_id					= src.emblem_id					;
		formation_id				= src.formation_id				;
		name						= src.name						;
		user_footballer_id1			= src.user_footballer_id1		;
		user_footballer_id2			= src.user_footballer_id2		;
		user_footballer_id3			= src.user_footballer_id3		;
		user_footballer_id4			= src.user_footballer_id4		;
		user_footballer_id5			= src.user_footballer_id5		;
		user_footballer_id6			= src.user_footballer_id6		;
		user_footballer_id7			= src.user_footballer_id7		;
		user_footballer_id8			= src.user_footballer_id8		;
		user_footballer_id9			= src.user_footballer_id9		;
		user_footballer_id10		= src.user_footballer_id10						;
		user_footballer_id_keeper	= src.user_footballer_id_keeper	;

		for( int i = 0 ; i < fieldPlayers.Length; i++ )
		{
			fieldPlayers[ i ] = src.fieldPlayers[ i ];
		}

		goalKeeper					= src.goalKeeper				;
	}
};
#endregion serialize
    
[JsonSerializable()]
public class Tutorial2State : System.ICloneable
{
	#region values

	public enum PROGRESS
	{
	    NONE,
		START,
		END,
	}

	/// <summary>
	/// NONE is 0, so M1 is 1 and M18 is 18, and mission n maps to bit n-1. MISSION_NUM and
	/// MISSION_M_NUM both equal 9, and MISSION_TOTAL_NUM equals 18, so the bit loops cover bits 0
	/// to 17.
	/// </summary>
	public enum MISSION
	{
		NONE,
		M1_SETUP_TEAM,
		M2_GET_LOGIN_BONUS,
		M3_PLAY_FRIEND_GACHA,
		M4_PLAY_SELFTRAINING,
		M5_CHANGE_MEMBER,
		M6_CHANGE_UNIFORM,
		M7_CHANGE_EMBLEM,
		M8_GET_LEAGUE_WIN,
		M9_PROMOTED_AMA_LEAGUE,
		M10_STRENGTHENING_TEAM,
		M11_GET_FORMATION_442D,
		M12_USE_POINT,
		M13_RT_QUICK_MATCH,
		M14_GREETING_FRIEND,
		M15_SEND_MESSAGE,
		M16_REPRESENTATION_GAME,
		M17_REPRESENTATION_GAME_WIN,
		M18_REPRESENTATION_GAME_PHASE2,
		MISSION_NUM = MISSION.M9_PROMOTED_AMA_LEAGUE,
		
		// ミッションの数
		MISSION_M_NUM = MISSION.M9_PROMOTED_AMA_LEAGUE,			//m
		MISSION_TOTAL_NUM = MISSION.M18_REPRESENTATION_GAME_PHASE2,			//m+n=total
		
	};

	#endregion

	public int progress;
	/// <summary>
	/// Bit n-1 set means mission n is done, as read by GetState and IsComplete.
	/// </summary>
	public int status;
    /// <summary>
    /// Uses the same bit layout as status, and is read by GetEffectState.
    /// </summary>
    public int effect_status;

	/// <summary>
	/// Kept out of JSON. CopyFrom only adds bits; IsClear(int) clears one bit and
	/// InitializeClearStatus clears them all.
	/// </summary>
	[JsonNonSerialized()]
    public int clear_status;

	#region method
	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}
	/// <summary>
	/// A new object starts with status 0, so CopyFrom marks every bit set in this status as newly
	/// set in the clone's clear_status.
	/// </summary>
	public System.Object Clone()
	{
		Tutorial2State ret = new Tutorial2State();
		ret.CopyFrom( this );
		return ret;
	}
	/// <summary>
	/// New bits are found before status is overwritten, and this order matters. Example: status
	/// 0101 and src.status 0111 differ only at bit 1, so mission 2 is added to clear_status. Bits
	/// already in clear_status are kept.
	/// </summary>
	public void CopyFrom( Tutorial2State src )
	{
		for(int i = 0; i < (int)MISSION.MISSION_TOTAL_NUM; i++)
		{
			// 立ったビットを検知
			if((this.status & (1 << i)) == 0 && (src.status & (1 << i)) != 0)
            {
                // The & 31 keeps the shift amount within an int's 32 bits; with i below 18 it
                // leaves i unchanged.
                clear_status |= (1 << (i & 31));
            }
		}

		progress		= src.progress		;
		status			= src.status		;
        effect_status	= src.effect_status	;
	}

	/// <summary>
	/// Reading consumes the flag. With clear_status 0010, IsClear(2) returns true and leaves 0, so
	/// a second call returns false. Numbers outside 1 to 18 return false and change nothing.
	/// </summary>
	public bool IsClear(int _no)
	{
		bool is_clear = false;

		if(_no > 0 && _no <= (int)MISSION.MISSION_TOTAL_NUM)
		{
			is_clear = ((this.clear_status & (1 << (_no - 1))) == 0) ? false : true;

			if(is_clear)
			{
				this.clear_status &= ~(1 << ((_no - 1) & 31));
			}
		}
		return is_clear;
	}

	/// <summary>
	/// True while any pending bit is set and clear_status is positive; it clears nothing.
	/// </summary>
	public bool IsClear()
	{
		return this.clear_status > 0;
	}

	public void InitializeClearStatus()
	{
		this.clear_status = 0;
	}

    /// <summary>
    /// True only when bits 0 to 17 of status are all set; higher bits are ignored.
    /// </summary>
    public bool IsComplete()
	{
		for(int i = 0; i < (int)MISSION.MISSION_TOTAL_NUM; i++)
		{
			if((this.status & (1 << i)) == 0)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Reads bit _no-1 of status without changing it; numbers outside 1 to 18 give false.
	/// </summary>
	public bool GetState(int _no)
	{
		bool is_clear = false;

		if(_no > 0 && _no <= (int)MISSION.MISSION_TOTAL_NUM)
		{
			is_clear = ((this.status & (1 << (_no - 1))) == 0) ? false : true;
		}

		return is_clear;
	}

	/// <summary>
	/// Same mapping as GetState, but it reads effect_status.
	/// </summary>
	public bool GetEffectState(int _no)
	{
		bool is_clear = false;

		if(_no > 0 && _no <= (int)MISSION.MISSION_TOTAL_NUM)
		{
			is_clear = ((this.effect_status & (1 << (_no - 1))) == 0) ? false : true;
		}

		return is_clear;
	}

	#endregion
};
