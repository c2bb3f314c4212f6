/*
 * TeamData holds a lineup as nullable ids: ten field slots, a keeper and five bench slots. Its
 * AfterSetup variants call a ParamToWork method that mirrors those ids into working arrays, where
 * null becomes 0. When user_id equals GameStateManager.UserId, the method also gathers the owned
 * footballers not already placed into reserves. The cup, night cup, legend and realtime variants
 * first fill empty bench slots from those footballers, while ParamToWork packs the bench left
 * instead. WorkToParam writes the arrays back with 0 turned into null, and CopyFrom copies into
 * this object's existing arrays.
 */
using System.Collections.Generic;
using System;
using System.Linq;



[JsonSerializable()]
[System.Serializable()]
public class TeamData : IDataAfterSetup {
#region JSON
	/// <summary>
	/// Compared with GameStateManager.UserId to decide whether reserves and bench filling use the
	/// owned footballer list; for any other user reserves ends up empty.
	/// </summary>
	public int							user_id					;
	public int							formation_id			;
	/// <summary>
	/// Null marks an empty slot; ParamToWork maps it to 0 in fieldPlayers[0], and WorkToParam maps
	/// 0 back to null.
	/// </summary>
	public long?						user_footballer_id1		;
	public long?						user_footballer_id2		;
	public long?						user_footballer_id3		;
	public long?						user_footballer_id4		;
	public long?						user_footballer_id5		;
	public long?						user_footballer_id6		;
	public long?						user_footballer_id7		;
	public long?						user_footballer_id8		;
	public long?						user_footballer_id9		;
	public long?						user_footballer_id10		;
	public long?						user_footballer_id_keeper;
	public long?						user_footballer_id_bench1;
	public long?						user_footballer_id_bench2;
	public long?						user_footballer_id_bench3;
	public long?						user_footballer_id_bench4;
	public long?						user_footballer_id_bench5;
	/// <summary>
	/// Kept out of JSON; SetCupNumber sets it, and WorkToParam resets it to null through
	/// ToLongNull(0).
	/// </summary>
	[JsonNonSerialized()]
	public long?						cup_number				= null;
#endregion
#region UnJSON
	/// <summary>
	/// Working copy of user_footballer_id_keeper, 0 when there is no keeper.
	/// </summary>
	[JsonNonSerialized()]
	public long							goalKeeper			= 0;

	/// <summary>
	/// Index 0 to 9 mirror user_footballer_id1 to user_footballer_id10, with 0 for an empty slot;
	/// WorkToParam and CopyFrom index it, so it needs ten entries.
	/// </summary>
	[JsonNonSerialized()]
	public long[]						fieldPlayers		= new long[10];

	/// <summary>
	/// Index 0 to 4 mirror user_footballer_id_bench1 to bench5; WorkToParam reads all five indexes.
	/// </summary>
	[JsonNonSerialized()]
	public long[]						subPlayers			= new long[5];

	/// <summary>
	/// Owned footballers outside the lineup; it stays empty until a ParamToWork method runs for the
	/// current user with owned data loaded.
	/// </summary>
	[JsonNonSerialized()]
	public long[]						reserves			= new long[0];
#endregion

	/// <summary>
	/// Passes trade_out false, so footballers with trade greater than 0 still go to reserves.
	/// </summary>
	public void AfterSetup()
	{
		ParamToWork();
	}

	/// <summary>
	/// The TradeOut entry points pass true, so owned footballers with trade greater than 0 are left
	/// out of reserves and, in the cup-style variants, out of bench filling too.
	/// </summary>
	public void AfterSetupTradeOut()
	{
		ParamToWork( true );
	}

	public void AfterSetupCupTradeOut()
	{
		ParamToWorkCup( true );
	}

	public void AfterSetupNightCupTradeOut()
	{
		ParamToWorkNightCup( true );
	}

	public void AfterSetupLegendTradeOut()
	{
		ParamToWorkLegend( true );
	}

	public void AfterSetupRealtimeMatchTradeOut()
	{
		ParamToWorkRealtimeMatch( true );
	}

	/// <summary>
	/// Order matters: the lineup arrays are rebuilt first, because the reserve scan below checks
	/// each owned id against them.
	/// </summary>
	public void ParamToWork( bool trade_out = false )
	{
		fieldPlayers = new long[]{ToLong(user_footballer_id1),ToLong(user_footballer_id2),ToLong(user_footballer_id3),ToLong(user_footballer_id4),ToLong(user_footballer_id5),ToLong(user_footballer_id6),ToLong(user_footballer_id7),ToLong(user_footballer_id8),ToLong(user_footballer_id9),ToLong(user_footballer_id10)};
		goalKeeper		= ToLong(user_footballer_id_keeper);
		subPlayers		= new long[]{ToLong(user_footballer_id_bench1),ToLong(user_footballer_id_bench2),ToLong(user_footballer_id_bench3),ToLong(user_footballer_id_bench4),ToLong(user_footballer_id_bench5)};
		// Packs the bench so nonzero ids move left and zeros go to the end. i is the last slot
		// still in play; on a zero at ie, slots ie+1 to i shift down one place, slot i is zeroed,
		// i shrinks and ie is retried. Example: {0,7,0,9,0} becomes {7,0,9,0,0} and then
		// {7,9,0,0,0}.
		for( int i=subPlayers.Length - 1, ie = 0; ie<i; ie++ )
		{
			if(subPlayers[ie] == 0)
			{
				Array.Copy(subPlayers, ie+1, subPlayers, ie, i-ie);
				subPlayers[i]	= 0;
				i--;
				ie--;
			}
		}
		var list = new List<long>();
		
		// With no owned data loaded, or for another user's team, the loop is skipped and reserves
		// becomes an empty array.
		if(user_id == GameStateManager.UserId && GameStateManager.OwnedFootballerData.Value != null)
		{
			foreach(OwnedFootballerData fd in GameStateManager.OwnedFootballerData.Value.Values)
			{
				long id = fd.id;
				// An id already used as a field player, keeper or substitute is never listed as a
				// reserve.
				if(Array.IndexOf(fieldPlayers, id)>=0)continue;
				if(goalKeeper == id)continue;
				if(Array.IndexOf(subPlayers, id)>=0)continue;
				
				// トレード中ならトレードから外す
				if(fd.trade > 0 && trade_out)	continue;

				list.Add(id);
			}
		}
		
		// Reserve order follows the enumeration order of OwnedFootballerData.Value.Values.
		reserves = list.ToArray();
	}

	/// <summary>
	/// Unlike ParamToWork, the bench is not packed; each unplaced owned footballer first takes the
	/// lowest zero bench slot and goes to reserves only when the bench is full. Example: bench
	/// {5,0,0,8,0} with unplaced a, b, c and d gives {5,a,b,8,c}, and d becomes a reserve.
	/// </summary>
	public void ParamToWorkCup( bool trade_out = false )
	{
		fieldPlayers = new long[]{ToLong(user_footballer_id1),ToLong(user_footballer_id2),ToLong(user_footballer_id3),ToLong(user_footballer_id4),ToLong(user_footballer_id5),ToLong(user_footballer_id6),ToLong(user_footballer_id7),ToLong(user_footballer_id8),ToLong(user_footballer_id9),ToLong(user_footballer_id10)};
		goalKeeper		= ToLong(user_footballer_id_keeper);
		subPlayers		= new long[]{ToLong(user_footballer_id_bench1),ToLong(user_footballer_id_bench2),ToLong(user_footballer_id_bench3),ToLong(user_footballer_id_bench4),ToLong(user_footballer_id_bench5)};
		
		var list = new List<long>();
		
		if(user_id == GameStateManager.UserId && GameStateManager.OwnedFootballerData.Value != null)
		{
			foreach(OwnedFootballerData fd in GameStateManager.OwnedFootballerData.Value.Values)
			{
				long id = fd.id;
				if(Array.IndexOf(fieldPlayers, id)>=0)continue;
				if(goalKeeper == id)continue;
				if(Array.IndexOf(subPlayers, id)>=0)continue;
				// トレード中ならトレードから外す
				if(fd.trade > 0 && trade_out)	continue;
				
				// f records whether this footballer took a bench slot, which keeps it out of
				// reserves.
				bool f = false;
				for( int i=0; i<subPlayers.Length;i++)
				{
					if(subPlayers[i] == 0)
					{
						subPlayers[i] = id;
						f = true;
						break;
					}
				}
				if(f)continue;

				list.Add(id);
			}
		}
		
		reserves = list.ToArray();
	}

	/// <summary>
	/// Same steps as ParamToWorkCup: empty bench slots are filled in owned-data order before the
	/// rest go to reserves.
	/// </summary>
	public void ParamToWorkNightCup( bool trade_out = false )
	{
		fieldPlayers = new long[]{ToLong(user_footballer_id1),ToLong(user_footballer_id2),ToLong(user_footballer_id3),ToLong(user_footballer_id4),ToLong(user_footballer_id5),ToLong(user_footballer_id6),ToLong(user_footballer_id7),ToLong(user_footballer_id8),ToLong(user_footballer_id9),ToLong(user_footballer_id10)};
		goalKeeper		= ToLong(user_footballer_id_keeper);
		subPlayers		= new long[]{ToLong(user_footballer_id_bench1),ToLong(user_footballer_id_bench2),ToLong(user_footballer_id_bench3),ToLong(user_footballer_id_bench4),ToLong(user_footballer_id_bench5)};
		
		var list = new List<long>();
		
		if(user_id == GameStateManager.UserId && GameStateManager.OwnedFootballerData.Value != null)
		{
			foreach(OwnedFootballerData fd in GameStateManager.OwnedFootballerData.Value.Values)
			{
				long id = fd.id;
				if(Array.IndexOf(fieldPlayers, id)>=0)continue;
				if(goalKeeper == id)continue;
				if(Array.IndexOf(subPlayers, id)>=0)continue;
				// トレード中ならトレードから外す
				if(fd.trade > 0 && trade_out)	continue;
				
				bool f = false;
				for( int i=0; i<subPlayers.Length;i++)
				{
					if(subPlayers[i] == 0)
					{
						subPlayers[i] = id;
						f = true;
						break;
					}
				}
				if(f)continue;

				list.Add(id);
			}
		}
		
		reserves = list.ToArray();
	}

	/// <summary>
	/// Same steps as ParamToWorkCup, including filling empty bench slots before reserves.
	/// </summary>
	public void ParamToWorkLegend( bool trade_out = false )
	{
		fieldPlayers = new long[]{ToLong(user_footballer_id1),ToLong(user_footballer_id2),ToLong(user_footballer_id3),ToLong(user_footballer_id4),ToLong(user_footballer_id5),ToLong(user_footballer_id6),ToLong(user_footballer_id7),ToLong(user_footballer_id8),ToLong(user_footballer_id9),ToLong(user_footballer_id10)};
		goalKeeper		= ToLong(user_footballer_id_keeper);
		subPlayers		= new long[]{ToLong(user_footballer_id_bench1),ToLong(user_footballer_id_bench2),ToLong(user_footballer_id_bench3),ToLong(user_footballer_id_bench4),ToLong(user_footballer_id_bench5)};
		
		var list = new List<long>();
		
		if(user_id == GameStateManager.UserId && GameStateManager.OwnedFootballerData.Value != null)
		{
			foreach(OwnedFootballerData fd in GameStateManager.OwnedFootballerData.Value.Values)
			{
				long id = fd.id;
				if(Array.IndexOf(fieldPlayers, id)>=0)continue;
				if(goalKeeper == id)continue;
				if(Array.IndexOf(subPlayers, id)>=0)continue;
				// トレード中ならトレードから外す
				if(fd.trade > 0 && trade_out)	continue;
				
				bool f = false;
				for( int i=0; i<subPlayers.Length;i++)
				{
					if(subPlayers[i] == 0)
					{
						subPlayers[i] = id;
						f = true;
						break;
					}
				}
				if(f)continue;

				list.Add(id);
			}
		}
		
		reserves = list.ToArray();
	}

	/// <summary>
	/// Same steps as ParamToWorkCup, including filling empty bench slots before reserves.
	/// </summary>
	public void ParamToWorkRealtimeMatch( bool trade_out = false )
	{
		fieldPlayers = new long[]{ToLong(user_footballer_id1),ToLong(user_footballer_id2),ToLong(user_footballer_id3),ToLong(user_footballer_id4),ToLong(user_footballer_id5),ToLong(user_footballer_id6),ToLong(user_footballer_id7),ToLong(user_footballer_id8),ToLong(user_footballer_id9),ToLong(user_footballer_id10)};
		goalKeeper		= ToLong(user_footballer_id_keeper);
		subPlayers		= new long[]{ToLong(user_footballer_id_bench1),ToLong(user_footballer_id_bench2),ToLong(user_footballer_id_bench3),ToLong(user_footballer_id_bench4),ToLong(user_footballer_id_bench5)};
		
		var list = new List<long>();
		
		if(user_id == GameStateManager.UserId && GameStateManager.OwnedFootballerData.Value != null)
		{
			foreach(OwnedFootballerData fd in GameStateManager.OwnedFootballerData.Value.Values)
			{
				long id = fd.id;
				if(Array.IndexOf(fieldPlayers, id)>=0)continue;
				if(goalKeeper == id)continue;
				if(Array.IndexOf(subPlayers, id)>=0)continue;
				// トレード中ならトレードから外す
				if(fd.trade > 0 && trade_out)	continue;
				
				bool f = false;
				for( int i=0; i<subPlayers.Length;i++)
				{
					if(subPlayers[i] == 0)
					{
						subPlayers[i] = id;
						f = true;
						break;
					}
				}
				if(f)continue;

				list.Add(id);
			}
		}
		
		reserves = list.ToArray();
	}

	/// <summary>
	/// Writes only the lineup back, with 0 becoming null; reserves is not stored. cup_number is
	/// cleared here, so SetCupNumber has to run after this call to keep a value.
	/// </summary>
	public void WorkToParam()
	{
		user_footballer_id1			= ToLongNull(fieldPlayers[0]);
		user_footballer_id2			= ToLongNull(fieldPlayers[1]);
		user_footballer_id3			= ToLongNull(fieldPlayers[2]);
		user_footballer_id4			= ToLongNull(fieldPlayers[3]);
		user_footballer_id5			= ToLongNull(fieldPlayers[4]);
		user_footballer_id6			= ToLongNull(fieldPlayers[5]);
		user_footballer_id7			= ToLongNull(fieldPlayers[6]);
		user_footballer_id8			= ToLongNull(fieldPlayers[7]);
		user_footballer_id9			= ToLongNull(fieldPlayers[8]);
		user_footballer_id10		= ToLongNull(fieldPlayers[9]);
		user_footballer_id_keeper	= ToLongNull(goalKeeper);
		user_footballer_id_bench1	= ToLongNull(subPlayers[0]);
		user_footballer_id_bench2	= ToLongNull(subPlayers[1]);
		user_footballer_id_bench3	= ToLongNull(subPlayers[2]);
		user_footballer_id_bench4	= ToLongNull(subPlayers[3]);
		user_footballer_id_bench5	= ToLongNull(subPlayers[4]);
		cup_number					= ToLongNull(0);
	}
	
	/// <summary>
	/// 0 and null stand for the same empty slot in both directions, so an id of 0 can never be kept
	/// as a real id.
	/// </summary>
	static private long ToLong( long? val ){ return val == null ? 0 : (long)val; }
	static private long? ToLongNull( long val ){ return val == 0 ? null : (long?)val; }

	public override string ToString() {
		return Utility.ToDefaultString(this);
	}

	/// <summary>
	/// Sets the 442D formation and builds the working arrays from the current ids, then returns
	/// this so the call can be chained.
	/// </summary>
	public TeamData SetTest()
	{
		formation_id = (int)TacticsFormationManager.Id.Formation_442D;
		AfterSetup();
		return this;
	}

	/// <summary>
	/// The fresh TeamData starts with default-sized arrays, which CopyFrom then fills element by
	/// element; reserves is not carried over.
	/// </summary>
	public Object Clone() {
		TeamData ret = new TeamData();
		ret.CopyFrom(this);
		return ret;
	}
	/// <summary>
	/// The array loops run to this object's lengths and read src at the same indexes, so src arrays
	/// must be at least that long. reserves is not copied.
	/// </summary>
	public void CopyFrom(TeamData src) {
		user_id						= src.user_id					;
		formation_id				= src.formation_id				;
		user_footballer_id1			= src.user_footballer_id1		;
		user_footballer_id2			= src.user_footballer_id2		;
		user_footballer_id3			= src.user_footballer_id3		;
		user_footballer_id4			= src.user_footballer_id4		;
		user_footballer_id5			= src.user_footballer_id5		;
		user_footballer_id6			= src.user_footballer_id6		;
		user_footballer_id7			= src.user_footballer_id7		;
		user_footballer_id8			= src.user_footballer_id8		;
		user_footballer_id9			= src.user_footballer_id9		;
		user_footballer_id10		= src.user_footballer_id10		;
		user_footballer_id_keeper	= src.user_footballer_id_keeper	;
		user_footballer_id_bench1	= src.user_footballer_id_bench1	;
		user_footballer_id_bench2	= src.user_footballer_id_bench2	;
		user_footballer_id_bench3	= src.user_footballer_id_bench3	;
		user_footballer_id_bench4	= src.user_footballer_id_bench4	;
		user_footballer_id_bench5	= src.user_footballer_id_bench5	;
		cup_number					= src.cup_number				;

		for( int i=0 ;i<fieldPlayers.Length; i++ )
		{
			fieldPlayers[i] = src.fieldPlayers[i];
		}
		for( int i=0 ;i<subPlayers.Length; i++ )
		{
			subPlayers[i] = src.subPlayers[i];
		}
		goalKeeper			= src.goalKeeper				;
	}

	/// <summary>
	/// A value of 0 is stored as null, just as WorkToParam stores it.
	/// </summary>
	public void SetCupNumber(long _cup_number)
	{
		cup_number = ToLongNull(_cup_number);
	}
}
