/*
 * Defines the barcode award master row, which pairs an award id with a footballer_id, and a
 * manager for it that adds no lookups beyond ManagerBase.
 */
using System;
using MasterData;
using DataBase;



[Serializable]
public class BarcodeAwardsData : DataBasis
{
  private BarcodeAwardsData(){}
  protected BarcodeAwardsData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context){SerializeHelper.Constructor(this, info, context);}

  public readonly int id;
  public readonly int footballer_id;
}

/// <summary>
/// DataMENGER
/// </summary>
public class BarcodeAwardsDataManager : DataBase.ManagerBase<BarcodeAwardsDataManager, BarcodeAwardsData>
{
	public BarcodeAwardsDataManager() : base("barcode_awards", 1) {}
}
