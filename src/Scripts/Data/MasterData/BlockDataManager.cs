/*
 * Holds block master rows keyed by region, with a manager that lists the blocks in the current
 * region. AreaData finds its blockData through this manager's Get.
 */
using System.Collections.Generic;
using System;
using MasterData;
using DataBase;



[Serializable]
public class BlockData : DataBasis
{
  private BlockData(){}
  protected BlockData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context){SerializeHelper.Constructor(this, info, context);}
  public readonly int id;
  public readonly Region region_id;
  public readonly string name;
}

public class BlockDataManager : DataBase.ManagerBase<BlockDataManager, BlockData>
{
  public BlockDataManager() : base("blocks", 1) {}

	/// <summary>
	/// 今いるリストを作る
	/// </summary>
    public static BlockData[] MakeList()
    {
    	// Reads the region on every call, so the list follows region changes; returns an empty
    	// array when none match.
    	var region = GameTotalDataManager.Region;
        var list = new List<BlockData>();
        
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
}
