/*
 * Describes one item: its category, gift and sell flags, icon bundle and image, and, for avatar
 * items, a part type, a player type and design and colour ids for each uniform part. LoadIcon and
 * LoadTexture build a bundle name from a format and an id, open that bundle through
 * AssetBundleLoader and load the named texture from it. SetUniformItem and SetupUniform apply an
 * avatar item to a uniform set: the first records its item id in the slot for its part, and the
 * second copies its design and colour ids. Both throw for a non-avatar item or an unknown part
 * type.
 */
using UnityEngine;
using System;
using System.Collections.Generic; // 追加


[System.Serializable]
public class ItemData : DataBase.DataBasis
{
	public readonly int id;
	public readonly string name;
	public readonly ItemCategoryId category_id;
	public readonly string description;
	public readonly string image_id;
	public readonly int can_gift;
	public readonly int can_sell;
	public readonly int sell_price;
	public readonly int seq;
	public readonly ItemAvatarPartType avatar_part_type;
	public readonly PlayerAvatarType avatar_player_type;
	public readonly int avatar_shirt_id;
	public readonly int avatar_shirt_color_id;
	public readonly int avatar_pants_id;
	public readonly int avatar_pants_color_id;
	public readonly int avatar_socks_id;
	public readonly int avatar_socks_color_id;
	public readonly int avatar_shoes_id;
	public readonly int avatar_shoes_color_id;
	public readonly int avatar_gloves_id;
	public readonly int avatar_gloves_color_id;
	public readonly int avatar_number_id;
	public readonly int assetbundle_id;
	public readonly int texture_assetbundle_id;
	public readonly string texture_name;

	private ItemData() { }

	protected ItemData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}

	// モデル用テクスチャ(Resouceフォルダ)
	public static readonly string RESOURCE_TEXTURE_PATH = "Item/";

	// アイテムバンドル名
	public static readonly string ITEM_BUNDLE_NAME = "item{0}";
	// エンブレムバンドル名
	public static readonly string EMBLEM_BUNDLE_NAME = "emblem{0}";
	// アバターアイコンバンドル名
	public static readonly string AVATAR_ICON_BUNDLE_NAME = "avataricon{0}";
	// アバターテクスチャバンドル名
	public static readonly string AVATAR_TEXTURE_BUNDLE_NAME = "avatartexture{0}";

	public override void AfterSetup()
	{
	}

	/// <summary>
	/// The bundle follows the category: with assetbundle_id 3, an EMBLEM item opens "emblem3", an
	/// AVATAR item opens "avataricon3", and any other item opens "item3". Null comes back when the
	/// bundle does not load, and the "as" cast also gives null when the loaded asset is not a
	/// Texture.
	/// </summary>
	public Texture LoadIcon()
	{
		AssetBundle assetbundle = null;
		Texture icon = null;

		switch( category_id )
		{
		case ItemCategoryId.EMBLEM:
			assetbundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal( string.Format( EMBLEM_BUNDLE_NAME, assetbundle_id ) );
			break;
		case ItemCategoryId.AVATAR:
			assetbundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal( string.Format( AVATAR_ICON_BUNDLE_NAME, assetbundle_id ) );
			break;
		default:
			assetbundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal( string.Format( ITEM_BUNDLE_NAME, assetbundle_id ) );
			break;
		}

		if( assetbundle != null )
		{
			icon = AssetBundleDownloader.Load( assetbundle, image_id, typeof( Texture ) ) as Texture;
		}

		return icon;
	}




	/// <summary>
	/// Ignores the category and always uses texture_assetbundle_id and texture_name; for example,
	/// texture_assetbundle_id 2 opens "avatartexture2". Null comes back when the bundle or the
	/// texture is missing.
	/// </summary>
	public Texture LoadTexture()
	{
		AssetBundle assetbundle = null;
		Texture texture = null;

		assetbundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal( string.Format( AVATAR_TEXTURE_BUNDLE_NAME, texture_assetbundle_id ) );

		if( assetbundle != null )
		{
			texture = AssetBundleDownloader.Load( assetbundle, texture_name, typeof( Texture ) ) as Texture;
		}

		return texture;
	}

	/// <summary>
	/// Picks the entry for this item's player type by its integer value, so itemsets needs an
	/// element for every PlayerAvatarType value in use. It then hands that entry to the single-set
	/// overload.
	/// </summary>
	public void SetUniformItem( ref UniformItemSet[] itemsets )
	{
		PlayerAvatarType playerType = this.avatar_player_type;
		UniformItemSet itemset = itemsets[ (int)playerType ];

		SetUniformItem( ref itemset );
	}

	/// <summary>
	/// Records this item's id in the slot for its part, with TROUSERS going to pants and GLOVE to
	/// gloves. A non-AVATAR category or any other part type throws before anything is written.
	/// </summary>
	public void SetUniformItem( ref UniformItemSet itemset )
	{
		if( category_id != ItemCategoryId.AVATAR )
		{
			throw new Exception( "not avatar id=" + id );
		}

		switch( avatar_part_type )
		{
		case ItemAvatarPartType.SHIRT :
			itemset.shirt_item_id = id;
			break;
		case ItemAvatarPartType.TROUSERS :
			itemset.pants_item_id = id;
			break;
		case ItemAvatarPartType.SOCKS :
			itemset.socks_item_id = id;
			break;
		case ItemAvatarPartType.SHOES :
			itemset.shoes_item_id = id;
			break;
		case ItemAvatarPartType.GLOVE :
			itemset.gloves_item_id = id;
			break;
		default:
			throw new Exception( "wrong avatar_part_type=" + avatar_part_type +  " id=" + id );
		}
	}

	/// <summary>
	/// Indexes uniforms by the integer value of avatar_player_type, the same way the array overload
	/// of SetUniformItem does.
	/// </summary>
	public void SetupUniform( ref UniformAvatarInfomation[] uniforms )
	{
		PlayerAvatarType playerType = this.avatar_player_type;
		UniformAvatarInfomation uniform = uniforms[ (int)playerType ];

		SetupUniform( ref uniform );
	}

	/// <summary>
	/// Copies this item's design and colour ids into the matching part of the uniform, and a shirt
	/// also sets number_id from avatar_number_id. It throws in the same two cases as
	/// SetUniformItem.
	/// </summary>
	public void SetupUniform( ref UniformAvatarInfomation uniform )
	{
		if( category_id != ItemCategoryId.AVATAR )
		{
			throw new Exception( "not avatar id=" + id );
		}

		switch( avatar_part_type )
		{
		case ItemAvatarPartType.SHIRT :
			uniform.shirt_id = avatar_shirt_id;
			uniform.shirt_color_id = avatar_shirt_color_id;
			uniform.number_id = avatar_number_id;
			break;
		case ItemAvatarPartType.TROUSERS :
			uniform.pants_id = avatar_pants_id;
			uniform.pants_color_id = avatar_pants_color_id;
			break;
		case ItemAvatarPartType.SOCKS :
			uniform.socks_id = avatar_socks_id;
			uniform.socks_color_id = avatar_socks_color_id;
			break;
		case ItemAvatarPartType.SHOES :
			uniform.shoes_id = avatar_shoes_id;
			uniform.shoes_color_id = avatar_shoes_color_id;
			break;
		case ItemAvatarPartType.GLOVE :
			uniform.gloves_id = avatar_gloves_id;
			uniform.gloves_color_id = avatar_gloves_color_id;
			break;
		default:
			throw new Exception( "wrong avatar_part_type=" + avatar_part_type +  " id=" + id );
		}
	}
}
