/*
 * Describes one gacha group: its category, prices with campaign variants, name and description,
 * paying item, gift rules and sort order. It also loads the group's icon texture. icon is the only
 * writable field. LoadIcon builds a file name from it and reads the texture either from Resources
 * or from a given AssetBundle.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;
using isddb;

[Serializable]
public class GachaGroupData : DataBasis
{
	public static readonly string RESOURCE_TEXTURE_PATH = "GUI/GachaIcon/";
	public static readonly string LARGE_ICON_POSTFIX = "_L";

	public readonly int id;
	public readonly int category_id;
	public readonly int position_id;	// positionID
	public readonly int init_price;
	public readonly int init_price_campaign;// キャンペーン初回購入価格
	public readonly int price;
	public readonly int price_campaign; // キャンペーン価格
	public readonly string name;
	public readonly string description;
	public string icon;
	public readonly int gacha_eleven_id;// 11人ガチャ
	public readonly int payment_item_id; // 消費アイテム
	public readonly int can_gift;	// ギフトガチャ出来る？
	public readonly int min_rarity;	// ギフトガチャ使用できるレアリティ
	public readonly int filter_player_rate;// 11人ガチャ選手フィルタ基礎点
	public readonly int sort;    	// ガチャ並び順


	public GachaGroupData() { }
	protected GachaGroupData(SerializationInfo info, StreamingContext context) {
		SerializeHelper.Constructor(this, info, context);
	}

	
	/** アイコン用の画像を読み込む */
	public Texture LoadIcon(AssetBundle _bundle)
	{
		return LoadIcon(false, _bundle);
	}
	/** 大きいアイコン用の画像を読み込む */
	public Texture LoadLargeIcon(AssetBundle _bundle)
	{
		return LoadIcon(true, _bundle);
	}




	/** アイコン用の画像を読み込む */
	public Texture LoadIcon(Boolean isLarge, AssetBundle _bundle)
	{
		Texture texture = null;
		string filename = icon;
		if (isLarge)
		{
			// The large variant appends "_L" to the name, so an icon named "abc" becomes "abc_L".
			filename = filename + LARGE_ICON_POSTFIX;
		}
		if (_bundle == null)
		{
			// Without a bundle, the name is prefixed with "GUI/GachaIcon/" for Resources.Load.
			// With a bundle, the bare name is used.
			filename = RESOURCE_TEXTURE_PATH + filename;
			texture = Resources.Load(filename) as Texture;
		}
		else
		{
			texture = AssetBundleDownloader.Load(_bundle, filename, typeof(Texture)) as Texture;
		}

		if (texture == null)
		{
			// A missing texture is logged and null is returned, so callers must handle null.
			Debug.LogError("GachaGroupData#LoadIcon not found path=" + filename);
		}
		return texture;
	}

	// ギフトガチャできる？
	public bool IsCanGift()
	{
		// Any non-zero value of can_gift counts as allowed.
		return(can_gift != 0);
	}
}
