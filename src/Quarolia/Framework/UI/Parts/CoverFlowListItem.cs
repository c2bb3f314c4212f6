using System.Collections;
using UnityEngine;

/// <summary>
/// カバーフローの項目
/// 項目データの "Image" のテクスチャを表示する
/// </summary>
public class CoverFlowListItem : MonoBehaviour
{
	/// <summary>
	/// Kinds of list this item can belong to.
	/// </summary>
	public const int	LIST_TYPE_SHOP	= 0;		// ショップの商品
	public const int	LIST_TYPE_ITEM	= 1;		// 所持アイテム
	public const int	LIST_TYPE_IAP	= 2;		// 課金ポイント

	private CoverFlowList	list;					// 所属するリスト
	private int				index;					// 項目番号
	private Hashtable		data;					// 項目データ
	private Texture			itemTexture;			// 表示テクスチャ

	/// <summary>
	/// 表示テクスチャ
	/// </summary>
	public Texture ItemTexture
	{
		get { return itemTexture; }
	}

	/// <summary>
	/// 項目の設定
	/// </summary>
	public void Setup(CoverFlowList owner, int itemIndex, Hashtable itemData)
	{
		list = owner;
		index = itemIndex;
		data = itemData;
		// May be null when the data has no "Image"; GetItemTexture tries again later.
		itemTexture = LoadTexture();
		if (renderer != null)
		{
			renderer.material.mainTexture = itemTexture;
		}
	}

	/// <summary>
	/// 表示テクスチャ(読めていなければ読み直す)
	/// </summary>
	public Texture GetItemTexture()
	{
		if (itemTexture == null)
		{
			itemTexture = LoadTexture();
		}
		return itemTexture;
	}

	/// <summary>
	/// 項目が押された
	/// </summary>
	public void OnTap()
	{
		if (list != null)
		{
			list.OnItemTap(index);
		}
	}

	/// <summary>
	/// 項目データの "Image" のテクスチャを読む
	/// </summary>
	private Texture LoadTexture()
	{
		// A missing key, a value that is not a string, or an empty string all mean no texture.
		string path = (data != null) ? data["Image"] as string : null;
		if (string.IsNullOrEmpty(path))
		{
			return null;
		}
		// Only Texture2D assets are looked up at that path.
		return Resources.Load(path, typeof(Texture2D)) as Texture;
	}
}
