/*
 * Defines the campaign exhibition group master row, which holds only an id, and its manager, which
 * adds no lookups of its own.
 */
using System;
using MasterData;
using DataBase;

[Serializable]
public class CampaignExhibitionGroupData : DataBasis
{
  private CampaignExhibitionGroupData(){}
  /// <summary>
  /// Deserialization constructor; it hands field population to SerializeHelper.Constructor.
  /// </summary>
  protected CampaignExhibitionGroupData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context){SerializeHelper.Constructor(this, info, context);}
  public readonly int id;
}

public class CampaignExhibitionGroupDataManager : ManagerBase<CampaignExhibitionGroupDataManager, CampaignExhibitionGroupData>
{
  public CampaignExhibitionGroupDataManager() : base("master_campaign_exhibition_groups", 1) {}
}
