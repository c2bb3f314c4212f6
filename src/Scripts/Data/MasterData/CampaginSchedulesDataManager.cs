/*
 * Defines a campaign schedule master row: campaign type, target id, text, start and end kept as
 * strings, and an exhibition group id.
 */
using System;
using MasterData;
using DataBase;



[Serializable]
public class CampaginSchedulesData : DataBasis
{
  private CampaginSchedulesData(){}
  protected CampaginSchedulesData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context){SerializeHelper.Constructor(this, info, context);}
  public readonly int id;
  public readonly int campaign_type;
  public readonly int target_id;
  public readonly string text;
  public readonly string start_at;
  public readonly string end_at;
  public readonly int campaign_exhibition_group_id;
}
