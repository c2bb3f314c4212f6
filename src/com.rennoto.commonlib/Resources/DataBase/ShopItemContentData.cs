using System;
using System.Runtime.Serialization;
using Bfb.Proto;

/// <summary>
/// 商品ラインナップデータ
/// </summary>
[Serializable]
public class ShopItemContentData:
	DataBase.DataBasis
{
	private ShopItemContentData(){
	}

	/// <summary>
	/// セーブ用のデシリアライズ
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	protected ShopItemContentData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
	
	/// <summary>
	/// ID
	/// </summary>
	public readonly int id;
	/// <summary>
	/// 商品ID
	/// </summary>
	public readonly int shop_item_id;
	/// <summary>
	/// アイテムID
	/// </summary>
	public readonly int item_id;
	public readonly ItemCategoryId category_id;
	public readonly int quantity;

	/// <summary>
	/// Not serialized. It is rebuilt from item_id in AfterSetup.
	/// </summary>
	[NonSerialized]
	[JsonNonSerialized]
	public ItemData itemData;

	/// <summary>
	/// 初期設定
	/// </summary>
	public override void AfterSetup()
	{
		// The manager comments state that AfterSetup may run before every DataBase is loaded.
		// ItemDataManager must therefore be set up before this link is made.
		base.AfterSetup();

		// itemDataを紐付ける
		this.itemData = ItemDataManager.Get(item_id);
	}
}
