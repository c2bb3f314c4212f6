/*
 * Holds the item rows registered under "items" and offers static lookups that scan AllData
 * linearly in its stored order. GetItemCountFromCategoryID and GetItemFromCategoryID together let
 * a caller walk one category by index. GetAvatarItemData finds the avatar item that matches a body
 * part, player type, design and colour. CheckIconData and CheckTextureData try to load each item's
 * icon or avatar texture and collect a numbered line for every one that fails to load.
 */
using UnityEngine;

public class ItemDataManager : DataBase.ManagerBase< ItemDataManager, ItemData>
{
	public ItemDataManager() : base( "items", 1 ) { }

	public override void AfterSetup()
	{
	}

	/// <summary>
	/// Calls ItemData.LoadIcon for every item, so every category is checked, each against its own
	/// bundle. A null result adds a line whose leading number starts at 0 and rises by one per
	/// failure.
	/// </summary>
	public static void CheckIconData()
	{
		int ReadCount = 0;
		string ErrorStr = string.Empty;

		foreach( var item in ItemDataManager.AllData )
		{
			Texture tex = item.LoadIcon();

			if( tex == null )
			{
				ErrorStr += ReadCount +" No IconData id:" + item.id +" item name: " + item.name + " file name: " + item.image_id + "\n";
				ReadCount ++;
			}
		}

		if( ReadCount > 0 )
		{
		}
	}

	/// <summary>
	/// Only AVATAR items are checked. TROUSERS maps to BodyPart.Pants and GLOVE to BodyPart.Gloves,
	/// and any other part type leaves name empty, so that item is skipped.
	/// </summary>
	public static void CheckTextureData()
	{
		int ReadCount = 0;
		string ErrorStr = string.Empty;

		foreach( var item in ItemDataManager.AllData )
		{
			if( item.category_id == ItemCategoryId.AVATAR )
			{
				string name = string.Empty;
				switch( item.avatar_part_type )
				{
				case ItemAvatarPartType.SHIRT:
					name = PlayerAvatar.PlayerAttributeExtensions.GetNameFormat( PlayerAvatar.BodyPart.Shirt, (PlayerAvatar.PlayerType)item.avatar_player_type ).F( item.avatar_shirt_id, item.avatar_shirt_color_id );
					break;
				case ItemAvatarPartType.TROUSERS:
					name = PlayerAvatar.PlayerAttributeExtensions.GetNameFormat( PlayerAvatar.BodyPart.Pants, (PlayerAvatar.PlayerType)item.avatar_player_type ).F( item.avatar_pants_id, item.avatar_pants_color_id );
					break;
				case ItemAvatarPartType.SOCKS:
					name = PlayerAvatar.PlayerAttributeExtensions.GetNameFormat( PlayerAvatar.BodyPart.Socks, (PlayerAvatar.PlayerType)item.avatar_player_type ).F( item.avatar_socks_id, item.avatar_socks_color_id );
					break;
				case ItemAvatarPartType.SHOES:
					name = PlayerAvatar.PlayerAttributeExtensions.GetNameFormat( PlayerAvatar.BodyPart.Shoes, (PlayerAvatar.PlayerType)item.avatar_player_type ).F( item.avatar_shoes_id, item.avatar_shoes_color_id );
					break;
				case ItemAvatarPartType.GLOVE:
					name = PlayerAvatar.PlayerAttributeExtensions.GetNameFormat( PlayerAvatar.BodyPart.Gloves, (PlayerAvatar.PlayerType)item.avatar_player_type ).F( item.avatar_gloves_id, item.avatar_gloves_color_id );
					break;
				}

				if( !string.IsNullOrEmpty( name ) )
				{
					// Looked up under Resources at "Character/Textures/" plus the built name. The
					// "as" cast also yields null when the asset exists but is not a Texture2D.
					var tex = Resources.Load( "Character/Textures/" + name ) as Texture2D;
					if( tex == null )
					{
						ErrorStr += ReadCount +" No TextureData id:" + item.id + " item name: " + item.name + " file name: " + name + "\n";
						ReadCount ++;
					}
				}
			}
		}

		if( ReadCount > 0 )
		{
		}
	}

	// 指定したタイプのアイテム数を取得
	public static int GetItemCountFromCategoryID( ItemCategoryId eItemCategoryID )
	{
		int nNum = 0;
		foreach( ItemData tItem in ItemDataManager.AllData )
		{
			if( tItem.category_id == eItemCategoryID )
			{
				nNum++;
			}
		}

		return nNum;
	}

	// 指定したタイプのアイテムを取得
	public static ItemData GetItemFromCategoryID( ItemCategoryId eItemCategoryID, int nIndex )
	{
		// nIndex is a zero-based position among items of that category only, in AllData order. For
		// example, with matches at positions 1, 4 and 7 of AllData, nIndex 1 returns the item at
		// position 4, while nIndex 3 or a negative value returns null.
		int nNum = 0;
		foreach( ItemData tItem in ItemDataManager.AllData )
		{
			if( tItem.category_id == eItemCategoryID )
			{
				if( nNum == nIndex ) return tItem;
				nNum++;
			}
		}

		return null;
	}


	// 指定したアバターアイテムを取得
	public static ItemData GetAvatarItemData( PlayerAvatar.BodyPart _part, PlayerAvatar.PlayerType _playerType, int _design_id, int _color_id )
	{
		foreach( ItemData tItem in ItemDataManager.AllData )
		{
			// The part and player type are compared as integers, so this only works while BodyPart
			// and ItemAvatarPartType, and PlayerType and PlayerAvatarType, share numeric values.
			if( (int)_part == (int)tItem.avatar_part_type && (int)_playerType == (int)tItem.avatar_player_type ){
				if( _part == PlayerAvatar.BodyPart.Shirt ) 
				{
					if( _design_id == tItem.avatar_shirt_id && _color_id == tItem.avatar_shirt_color_id ) return tItem;
				}
				else if( _part == PlayerAvatar.BodyPart.Pants )
				{
					if( _design_id == tItem.avatar_pants_id && _color_id == tItem.avatar_pants_color_id ) return tItem;
				}
				else if( _part == PlayerAvatar.BodyPart.Socks )
				{
					if( _design_id == tItem.avatar_socks_id && _color_id == tItem.avatar_socks_color_id ) return tItem;
				}
				else if( _part == PlayerAvatar.BodyPart.Shoes )
				{
					if( _design_id == tItem.avatar_shoes_id && _color_id == tItem.avatar_shoes_color_id ) return tItem;
				}
				else if( _part == PlayerAvatar.BodyPart.Gloves )
				{
					if( _design_id == tItem.avatar_gloves_id && _color_id == tItem.avatar_gloves_color_id ) return tItem;
				}
				else
				{
					// For a part other than the five handled ones, the first item whose part and
					// player type match ends the whole search with null.
					return null;
				}
			}
		}

		return null;
	}
}
