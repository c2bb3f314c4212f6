/*
 * Holds club house rank rows from the "club_levels" table. Setup rejects any row whose id differs
 * from its level, and the manager records the highest level in LevelMax. Background textures are
 * loaded by id from the local "clubhouse" asset bundle.
 */
using System;
using System.Runtime.Serialization;
using DataBase;


/**
 * @brief クラブハウスランクマスタ
 * 
 */
[System.Serializable]
public class ClubLevelData : DataBasis
{
	public readonly int id = 0;
	public readonly int level = 0;
	public readonly int supporter_cnt = 0;
	public readonly int max_match_point = 0;
	public readonly int max_training_point = 0;
	public readonly int max_legend_point = 0;
	public readonly int max_footballer_cnt =0;
	public readonly int background_id	= 0;
	public readonly int stadium_id      = 0;
	public readonly int max_friend_cnt = 0;
	public readonly int individual_training_supporter_cnt = 0;

	public static readonly string	RESOURCE_TEXTURE_PATH	 = "GUI/ClubhouseBack/";
	public static readonly string 	CLUBHOUSE_BUNDLE_NAME = "clubhouse";
	
	private ClubLevelData() {}
	protected ClubLevelData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}

	/// <summary>
	/// Setup fails with an exception naming both values when a row's id and level differ.
	/// </summary>
	public override void AfterSetup()
	{
		if ( this.id != this.level )
		{
			throw new Exception ( string.Format ( "not match id={0} level={1}", this.id, this.level ) );
		}
	}

	public UnityEngine.Texture LoadBackground()
	{
		return LoadBackground ( this.background_id );
	}
	
	/// <summary>
	/// Id 0 loads "bgGrid" and any other id loads "bgClubhouse{id}", so 3 loads "bgClubhouse3".
	/// </summary>
	public static UnityEngine.Texture LoadBackground( int idnt )
	{
		string path = null;
		if(idnt == 0)
		{
			path = string.Format("bgGrid");
		}
		else
		{
			path = string.Format("bgClubhouse{0}", idnt);
		}
		
		UnityEngine.AssetBundle bundle = null;
		UnityEngine.Texture tex = null;
		bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(CLUBHOUSE_BUNDLE_NAME);
		// A missing bundle skips the load, so both a missing bundle and a missing asset end in the
		// error log and a null return.
		if(bundle != null)
			tex = AssetBundleDownloader.Load(bundle, path, typeof(UnityEngine.Texture)) as UnityEngine.Texture;
		if( tex == null )
		{
			UnityEngine.Debug.LogError( "ClubLevelData#LoadBackground not found path=" + path );
		}
		return tex;
	}
}

/**
 * @brief ローカルデータ管理
 * 
 */
public class ClubLevelDataManager : ManagerBase<ClubLevelDataManager, ClubLevelData>
{
	/**
	 * @brief コンストラクタ
	 * 
	 * 
	 */
	public ClubLevelDataManager()
		: base("club_levels", 1)
	{
	}
	
	/// <summary>
	/// Stays 0 until AfterSetup runs, and also when the table is empty.
	/// </summary>
	public int LevelMax  { get; private set; }
	
	/// <summary>
	/// Scans every row and keeps the largest level, so row order does not matter.
	/// </summary>
	public override void AfterSetup ()
	{
		this.LevelMax = 0;
        foreach (ClubLevelData data in DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>.AllData)
        {
            if (this.LevelMax < data.level)
            {
                this.LevelMax = data.level;
            }
		} 
	}
}
