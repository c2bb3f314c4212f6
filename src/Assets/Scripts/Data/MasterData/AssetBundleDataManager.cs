/*
 * Holds asset bundle master rows and two lookups over them. GetAssetModelName maps a model asset
 * name and an id to a bundle's file_name. It does this by reading an inclusive id range out of
 * each row's download file name. GetData returns a row by its position in the loaded list.
 */
using System;
using MasterData;
using DataBase;



[Serializable]
public class AssetBundleData : DataBasis
{
  private AssetBundleData(){}
  protected AssetBundleData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context){SerializeHelper.Constructor(this, info, context);}

  public readonly int id;
  public readonly string file_name;
  public readonly string manage_download_file;
  public readonly int manage_version;
  public readonly string dev_download_file;
  public readonly int dev_version;
  public readonly string sta_download_file;
  public readonly int sta_version;
  public readonly string apple_download_file;
  public readonly int apple_version;

	public enum Type
	{
		[Label("player")]
		PLAYER,
		[Label("sound")]
		SOUND,
		[Label("gacha")]
		GACHA,
		[Label("campaign")]
		CAMPAIGN,
		[Label("stadium1")]
		STADIUM1,
		[Label("stadium2")]
		STADIUM2,
		[Label("stadium3")]
		STADIUM3,
		[Label("stadium4")]
		STADIUM4,
		[Label("tutorial")]
		TUTORIAL,
		[Label("stadium5")]
		STADIUM5,
		[Label("stadium6")]
		STADIUM6,
		[Label("stadium7")]
		STADIUM7,
		[Label("stadium8")]
		STADIUM8,
		[Label("stadium9")]
		STADIUM9,
		[Label("banner")]
		BANNER,
	
	}

 
	public enum ModelType
	{
		[Label("tex_hair")]
		HAIR_TEXTURE,
		[Label("tex_faceall")]
		FACEALL_TEXTURE,
		[Label("tex_skin")]
		SKIN_TEXTURE,
		[Label("model_body")]
		BODY_MODEL,
		[Label("model_hair")]
		HAIR_MODEL, 
		[Label("model_head")]
		HEAD_MODEL,

		/// <summary>
		/// Has no label; as the seventh member it equals 6, the number of model types above it.
		/// </summary>
		MAX
	}	 
}

/// <summary>
/// DataMENGER
/// </summary>
public class AssetBundleDataManager : DataBase.ManagerBase<AssetBundleDataManager, AssetBundleData>
{
	public AssetBundleDataManager() : base("assetbundles", 1) {}
	
	/********************************************
	モデルのテクスチャ名を返す 　
	*********************************************/
	public static string GetAssetModelName( string assetName, int id )
	{
		string modelName = string.Empty;
		
        foreach (var n in AllData)
        {			
			if ( n == null )
			{
				continue;
			}
		 	
			modelName = AssetBundleLoader.Instance.GetDownloadFileName( n );

			int c = modelName.IndexOf( assetName, 0, modelName.Length );
			if ( c == -1 )
			{
                 continue;
			}	 
		
			// Strips the asset name, then splits the rest on '_', so segments 1 and 2 must be the
			// lower and upper id. For example, 'tex_hair_100_199' with assetName 'tex_hair' leaves
			// '_100_199', which splits to ['', '100', '199'], so id 150 matches. If there are
			// fewer segments or they are not numeric, the indexing or int.Parse throws.
			string removeName = modelName.Replace( assetName, string.Empty );
			string[] resultath = removeName.Split( '_' );
			
			if ( id >= int.Parse( resultath[1] ) && 
				 id <= int.Parse( resultath[2] ) )
			{		  
				return n.file_name;
		 	}
		}
		
		return null;
	}
	
	
	public static AssetBundleData GetData( int _index )
	{
		int i = 0;
		// Looks up by position, not by id: it walks the enumeration order and returns null for a
		// negative index or one past the last row.
		foreach( var n in AllData )
		{
			if ( i == _index )
			{
               return n;
			}
			
			i++;
		}
		
		return null;
	}
}
