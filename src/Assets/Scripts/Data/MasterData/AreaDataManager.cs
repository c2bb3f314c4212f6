/*
 * Holds area master rows, each tied to a region and a block. After setup, each area looks up its
 * block through BlockDataManager. The two MakeList overloads filter all loaded areas by either the
 * current region from GameTotalDataManager or a block id, and keep load order.
 */
using System;
using System.Collections.Generic;
using MasterData;
using DataBase;

[Serializable]
public class AreaData : DataBasis
{
  private AreaData(){}
  protected AreaData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context){SerializeHelper.Constructor(this, info, context);}
  public readonly int id;
  public readonly Region region_id;
  public readonly int block_id;
  public readonly string name;

/// <summary>
/// Kept out of serialization and rebuilt from block_id in AfterSetup, so it is only populated once
/// setup has run.
/// </summary>
[NonSerialized, JsonNonSerialized]
public BlockData blockData;

  public override void AfterSetup()
  {
    base.AfterSetup();

	blockData = BlockDataManager.Get( block_id );
  }
}

public class AreaDataManager : ManagerBase<AreaDataManager, AreaData>
{
  public AreaDataManager() : base("areas", 1) {}

	/// <summary>
	/// 今いるリストを作る
	/// </summary>
    public static AreaData[] MakeList()
    {
        Region region = GameTotalDataManager.Region;
        var list = new List<AreaData>();
        
        foreach (var n in AllData)
        {
	        if ( n.region_id != region )
			{
				continue;
			}
			list.Add( n) ;	 
		}
		
		return list.ToArray();
    }
	
	/// <summary>
	/// 作る
	/// </summary>
    public static AreaData[] MakeList( int block )
    {
        var list = new List<AreaData>();
        
        foreach (var n in AllData)
        {
	        if ( n.block_id != block )
			{
				continue;
			}
			list.Add( n) ;	 
		}
		
		return list.ToArray();
    }
}
