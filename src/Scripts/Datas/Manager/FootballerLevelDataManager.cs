/*
 * Looks up footballer level rows by group and level. After setup it records the highest group id
 * and, for each group, the highest level present.
 */
using UnityEngine;
using System;

/// <summary>マスタデータ管理</summary>
public class FootballerLevelDataManager : DataBase.ManagerBase<FootballerLevelDataManager,FootballerLevelData>
{
	public FootballerLevelDataManager() : base( "footballer_levels" )
	{
	}

	/// <summary>有効な最大の経験値グループ</summary>
	public int GroupMax { get; private set; }

	/// <summary>各経験値グループでの有効な最大のレベル</summary>
	public int[] LevelMax { get; private set; }

	/// <summary>適切なデータを返す</summary>
	public static FootballerLevelData Get( int group, int level )
	{
		foreach( FootballerLevelData data in AllData ){
			if( data.group_id == group && data.level == level ){
				return data;
			}
		}
		// A missing pair throws instead of returning null, so callers must only ask for a group
		// and level that exist.
		throw new Exception("not found data. group=" + group + " level=" + level );
	}

	public override void AfterSetup ()
	{
		// GroupMax starts at 0, so the array below always has at least one slot.
		GroupMax = 0;
		foreach( FootballerLevelData data in AllData ){
			if( GroupMax < data.group_id ){
				GroupMax = data.group_id;
			}
		}

		// Sized GroupMax + 1 so group ids index it directly. With groups 1 and 3 the length is 4,
		// and slots 0 and 2 stay at level 0.
		LevelMax = new int[GroupMax + 1];
		foreach( FootballerLevelData data in AllData ){
			int groupId = data.group_id;
			if( LevelMax[groupId] < data.level ){
				LevelMax[groupId] = data.level;
			}
		}
	}	
}
