using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>マスタデータ</summary>
[Serializable]
public class DomainAccessibilityData : DataBase.DataBasis
{
	public readonly int id;							//domain_accessibilities.id
	/// <summary>
	/// Rows are directional. The manager always matches the caller's domain against domain_id and
	/// never looks up the reverse pair.
	/// </summary>
	public readonly int domain_id;					//ドメインID
	public readonly int target_domain_id;			//ターゲットドメインID
	public readonly int bfb_news_permission;		//「BFB NEWS」アイコン表示許可　1:許可　0:拒否　※必要であり許可
	public readonly int top_permission;				//「ランキングトップ」アイコン表示許可　1:許可　0:拒否　※必要であり許可
	public readonly int league_permission;			//「リーグ戦」アイコン表示許可　1:許可　0:拒否　※必要であり許可
	public readonly int cup_permission;				//「大会」アイコン表示許可　1:許可　0:拒否　※必要であり許可
	/// <summary>
	/// The manager treats any nonzero value in the permission columns it reads as allowed, not just
	/// 1.
	/// </summary>
	public readonly int cup_friend_helper_permission;	//大会協力者
	public readonly int legend_friend_helper_permission;	//伝説協力者
	public readonly int friend_permission;			//友達	協力が要請できるか
	public readonly int friend_present_permission;	//プレゼント送受信ができるか
	public readonly int trade_permission;			//「貨物屋」リスト表示許可　1:許可　0:拒否　※必要であり許可
	public readonly int night_cup_permission;		//「ナイトカップ」リスト表示許可　1:許可　0:拒否　※必要であり許可
	public readonly int friend_match_list_permission;		//フレンドマッチ
	public readonly int friend_match_search_permission;		//フレンドマッチ

	/// <summary>デシリアライズ用のprivateコンストラクタ</summary>
	private DomainAccessibilityData()
	{
	}

	/// <summary>デシリアライズ用のprotectedコンストラクタ</summary>
	protected DomainAccessibilityData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
