/*
 * Holds banner master rows, each able to load its own icon texture. Also provides lookups: by id,
 * the total count, and the distinct campaign types across all banners.
 */
using System.Collections.Generic;
using System;
using MasterData;
using DataBase;
using UnityEngine;



[Serializable]
public class BannerTypesData : DataBasis
{
  private BannerTypesData(){}
  protected BannerTypesData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context){SerializeHelper.Constructor(this, info, context);}
  public readonly int id;
  public readonly int seq;
  public readonly string file_name;
  public readonly string url;
  public readonly string scene_name;
  public readonly int type;
  public readonly int campaign_type;
  public readonly int campaign_target_id;
  public readonly int assetbundle_id;


	/********************************************
  バナーのアイコン(Logo)を読み込む
	*********************************************/
	public static readonly string RESOURCE_TEXTURE_PATH	= "Top/Banner/";
	public UnityEngine.Texture LoadIcon()
	{
		Texture tex = null;
		string fileName = this.file_name;

		// Looks for a locally stored bundle named from assetbundle_id; for example, id 3 gives
		// 'banner3'. Without that bundle, the icon comes from Resources under
		// RESOURCE_TEXTURE_PATH; with it, file_name is loaded from the bundle. A missing or
		// non-Texture asset yields null.
		AssetBundle assetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal( string.Format("banner{0}",assetbundle_id));
		if ( assetBundle == null )
		{
			fileName = RESOURCE_TEXTURE_PATH + fileName;
			tex = Resources.Load( fileName) as Texture;
		}
		else
		{
			tex = assetBundle.Load( fileName ) as Texture;
		}
 
		return tex;
		
	}	
}

/// <summary>
/// DataMENGER
/// </summary>
public class BannerTypesDataManager : DataBase.ManagerBase<BannerTypesDataManager, BannerTypesData>
{
	public BannerTypesDataManager() : base("banner_types", 1) {}

	/********************************************
  ID指定でバナーデータを取得
	*********************************************/
	public static BannerTypesData GetBannerData( int in_banner_id )
	{
		// Scans linearly and returns the first row with that id, or null.
		foreach (var vData in AllData)
		{
	        if( vData.id == in_banner_id )
	        {
	        	return vData;
	        }
		}
        return null;
	}
	
	/********************************************
  バナー個数取得
	*********************************************/
	public static int getLength()
	{
		return AllData.Count;
	}
	
	/********************************************
  キャンペーン種類の取得
	*********************************************/
	public static Dictionary<int, int> getCampagionTypeDictionary()
	{
		Dictionary<int, int> dic = new Dictionary<int, int>();  // [key:dicの連番][value:campaign_type]
		int countId = 0;
		
		foreach (var vData in AllData)
		{
			// Keeps distinct campaign_type values in first-seen order under keys 0, 1, 2 and so
			// on. The inner loop can read dic[i] because the keys are exactly 0 to Count-1. For
			// example, types 2, 1, 2, 3 give {0:2, 1:1, 2:3}.
			bool isAdd = true;
			// キャンペーンidが重ならない様にリストを作る
			for( int i = 0; i < dic.Count; i++ )
			{
				// 値が同じだったら追加しない
				if( dic[i] == vData.campaign_type )
				{
					isAdd = false;
				}
			}
			
			// 重ならなかったので追加
			if( isAdd )
			{
				dic.Add( countId,vData.campaign_type );
				++countId;
			}
		}
		
		// With no rows the result is null rather than an empty dictionary, so callers must check
		// for null.
		if( dic.Count > 0 )
		{
			return dic;
		}
		
		return null;
	}
}
