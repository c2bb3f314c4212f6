/// <summary>
/// UniformItemSet holds five uniform item ids. IsValid checks that each id is positive, belongs to
/// the avatar category, has the matching part type and shares the shirt's player type. SetupUniform
/// applies each positive id's item data to a UniformAvatarInfomation. GetPlayerType looks up the
/// shirt item, so it needs a shirt id.
/// </summary>
[JsonSerializable()]
[System.Serializable()]
public class UniformItemSet : System.ICloneable
{
	// use data
	public int shirt_item_id;
	public int pants_item_id;
	public int socks_item_id;
	public int shoes_item_id;
	public int gloves_item_id;

	public override string ToString()
	{
		return Utility.ToDefaultString( this );
	}

	public System.Object Clone()
	{
		UniformItemSet ret = new UniformItemSet();
		ret.CopyFrom(this);
		return ret;
	}
	public void CopyFrom(UniformItemSet src)
	{
		shirt_item_id	= src.shirt_item_id;
		pants_item_id	= src.pants_item_id;
		socks_item_id	= src.socks_item_id;
		shoes_item_id	= src.shoes_item_id;
		gloves_item_id	= src.gloves_item_id;
	}
	
	/// <summary>
	/// The shirt is checked first, since GetPlayerType looks up the shirt item; any part with a 0
	/// id makes the set invalid.
	/// </summary>
	public bool IsValid()
	{
		int[][] list = new int[][]
		{
			new int[]{ shirt_item_id, (int)ItemAvatarPartType.UNIFORM_SHIRT },
			new int[]{ pants_item_id, (int)ItemAvatarPartType.UNIFORM_PANTS },
			new int[]{ socks_item_id, (int)ItemAvatarPartType.UNIFORM_SOCKS },
			new int[]{ shoes_item_id, (int)ItemAvatarPartType.UNIFORM_SHOES },
			new int[]{ gloves_item_id, (int)ItemAvatarPartType.UNIFORM_GLOVES }
		};
		
		if( shirt_item_id <= 0 )
		{
			return false;
		}
		PlayerAvatarType	pType = GetPlayerType();
		foreach( int[] e in list )
		{
			int	id = e[0];
			ItemAvatarPartType	at = (ItemAvatarPartType)e[1];
			if( id <= 0 )
			{
				return false;
			}
			ItemData di = ItemDataManager.Get(id);
			if(di.category_id != ItemCategoryId.AVATAR )
			{
				return false;
			}
			if( di.avatar_part_type != at )
			{
				return false;
			}
			if( di.avatar_player_type != pType )
			{
				return false;
			}
		}
		return true;
	}
	
	public PlayerAvatarType GetPlayerType()
	{
		ItemData di = ItemDataManager.Get(shirt_item_id);
		return di.avatar_player_type;
	}
	
	/// <summary>
	/// Picks the entry in uniforms whose index is the shirt's player type value.
	/// </summary>
	public void SetupUniform( ref UniformAvatarInfomation[] uniforms )
	{
		PlayerAvatarType	pType = GetPlayerType();
		UniformAvatarInfomation uni = uniforms[(int)pType];

		SetupUniform(ref uni);
	}
	/// <summary>
	/// player_type is set first. Then the shirt, pants, socks, shoes and gloves items are applied
	/// in that order, and slots with a 0 id are skipped.
	/// </summary>
	public void SetupUniform( ref UniformAvatarInfomation uniform )
	{
		uniform.player_type	= GetPlayerType();
		if(shirt_item_id > 0  )
		{
			ItemDataManager.Get(shirt_item_id).SetupUniform(ref uniform);
		}
		if(pants_item_id > 0  )
		{
			ItemDataManager.Get(pants_item_id).SetupUniform(ref uniform);
		}
		if(socks_item_id > 0  )
		{
			ItemDataManager.Get(socks_item_id).SetupUniform(ref uniform);
		}
		if(shoes_item_id > 0  )
		{
			ItemDataManager.Get(shoes_item_id).SetupUniform(ref uniform);
		}
		if(gloves_item_id > 0  )
		{
			ItemDataManager.Get(gloves_item_id).SetupUniform(ref uniform);
		}
	}

	/** 
	 * indexがあるかどうか
	 */
	public bool CheckUse( int item )
	{
		// Non-positive ids return false, so an empty slot holding 0 never counts as a match.
		if( item <= 0 ) return false;
		if( shirt_item_id == item	) return true;
		if( pants_item_id == item	) return true;
		if( socks_item_id == item	) return true;
		if( shoes_item_id == item	) return true;
		if( gloves_item_id == item	) return true;
		return false;
	}
};
