/*
 * Holds barcode part master rows, each tagged with a part Type and a parts_id, with a manager that
 * lists all rows of one Type.
 */
using System;
using System.Collections.Generic;
using MasterData;
using DataBase;



[Serializable]
public class BarcodePartsData : DataBasis
{
  private BarcodePartsData(){}
  protected BarcodePartsData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context){SerializeHelper.Constructor(this, info, context);}
  public readonly int id;
  public readonly Type type;
  public readonly int parts_id;


	public enum Type
	{
		/// <summary>
		/// None is the default value 0; declaration order sets the rest, Hair 1 through Skin 8.
		/// </summary>
		None,
		Hair,
		Face,
		Wrinkle,
		Eye,
		Eyebrow,
		Mouth,
		Bread,
		Skin,
	}
}

/// <summary>
/// DataMENGER
/// </summary>
public class BarcodePartsDataManager : DataBase.ManagerBase<BarcodePartsDataManager, BarcodePartsData>
{
	public BarcodePartsDataManager() : base("barcode_parts", 1) {}
	
	/********************************************
  _type指定してパーツリストを取得する
	*********************************************/
	public static BarcodePartsData[] GetPartsList( BarcodePartsData.Type _type )
	{
        // Keeps load order and returns an empty array, never null, when no row has that type.
        var list = new List<BarcodePartsData>();
   
        foreach (var n in AllData)
        {
			if( _type != n.type)
			{
				continue;
			}
			
			list.Add(n);
		}   
		return list.ToArray();
	}
}
