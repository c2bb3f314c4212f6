/*
 * Holds master rows that link a campaign exhibition group to domain ids, with a membership test
 * over them.
 */
using System;
using MasterData;
using DataBase;

[Serializable]
public class CampaignExhibitionData : DataBasis
{
  private CampaignExhibitionData(){}
  protected CampaignExhibitionData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context){SerializeHelper.Constructor(this, info, context);}
  /// <summary>
  /// id is separate from the group and domain keys; IsEnable never reads it.
  /// </summary>
  public readonly int id;
  public readonly int campaign_exhibition_group_id;
  public readonly int domain_id;
}

public class CampaignExhibitionDataManager : ManagerBase<CampaignExhibitionDataManager, CampaignExhibitionData>
{
  public CampaignExhibitionDataManager() : base("master_campaign_exhibitions", 1) {}

	/// <summary>
	/// domain_id が存在するか
	/// </summary>
    public static bool IsEnable( int group_id, int domain_id)
    {
        // Scans linearly and returns true as soon as one row matches both group_id and domain_id.
        // Returns false when no row does, or when no rows are loaded.
        foreach (var n in AllData)
        {
	        if ( n.campaign_exhibition_group_id != group_id )
			{
				continue;
			}
			if ( n.domain_id != domain_id )
			{
				continue;
			}
			return true;
		}
		return false;
    }
}
