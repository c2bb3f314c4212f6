/*
 * Answers permission questions between two domains from the accessibility table. Each method finds
 * the row whose domain_id is the caller's domain and whose target_domain_id is the other one, then
 * reads a single permission flag from it. The pair is directed, so swapping the two arguments can
 * find a different row and a different answer.
 */
using UnityEngine;

/// <summary>マスタデータ管理</summary>
public class DomainAccessibilityDataManager : DataBase.ManagerBase<DomainAccessibilityDataManager,DomainAccessibilityData>
{
	public DomainAccessibilityDataManager() : base( "master_domain_accessibilities" )
	{
	}

	// 大会協力者の結果を求める
	public static bool IsCupHelper( int my_domain_id, int target_domain_id ){ 
		// Only the first matching row counts. Any nonzero flag means true, so 1 and 2 both give
		// true. A pair with no row at all gives false, the same as a flag of 0.
		foreach( DomainAccessibilityData data in AllData )
		{
			if( my_domain_id == data.domain_id && target_domain_id == data.target_domain_id )
			{
				return data.cup_friend_helper_permission != 0;
			}
		}
		return false;
	}

	// 伝説協力者の結果を求める
	public static bool IsLegendHelper( int my_domain_id, int target_domain_id ){ 
		foreach( DomainAccessibilityData data in AllData )
		{
			if( my_domain_id == data.domain_id && target_domain_id == data.target_domain_id )
			{
				return data.legend_friend_helper_permission != 0;
			}
		}
		return false;
	}

	// 友達かどうか
	public static bool IsFriend( int my_domain_id, int target_domain_id ){ 
		foreach( DomainAccessibilityData data in AllData )
		{
			if( my_domain_id == data.domain_id && target_domain_id == data.target_domain_id )
			{
				return data.friend_permission != 0;
			}
		}
		return false;
	}

	// プレゼント可能か？
	public static bool IsPresent( int my_domain_id, int target_domain_id ){ 
		foreach( DomainAccessibilityData data in AllData )
		{
			if( my_domain_id == data.domain_id && target_domain_id == data.target_domain_id )
			{
				return data.friend_present_permission != 0;
			}
		}
		return false;
	}

	// 交換が出来るか
	public static bool IsTrade( int my_domain_id, int target_domain_id ){ 
		foreach( DomainAccessibilityData data in AllData )
		{
			if( my_domain_id == data.domain_id && target_domain_id == data.target_domain_id )
			{
				return data.trade_permission != 0;
			}
		}
		return false;
	}

	// 出来る試合かどうか
	public static bool IsNightCup( int my_domain_id, int target_domain_id ){ 
		// Uses the same directed lookup, reading night_cup_permission. A pair missing from the
		// table is treated as not allowed.
		foreach( DomainAccessibilityData data in AllData )
		{
			if( my_domain_id == data.domain_id && target_domain_id == data.target_domain_id )
			{
				return data.night_cup_permission != 0;
			}
		}
		return false;
	}

}
