/*
 * Holds ShopItemContentData rows and groups them by shop item id. ShopItemData.AfterSetup calls
 * MakeList to attach each product's contents.
 */
using DataBase;
using System.Collections.Generic;

/// <summary>
/// 商品ラインナップデータ
/// </summary>
public class ShopItemContentDataManager:ManagerBase<ShopItemContentDataManager,ShopItemContentData>
{
	public ShopItemContentDataManager() :base("shop_item_contents")
	{

    }

	/// <summary>
	/// 初期設定
	/// </summary>
	public override void AfterSetup()
	{
	}

	/// <summary>
	/// 商品IDで指定して一覧作製
	/// </summary>
	/// <param name="shopitem"></param>
	/// <returns></returns>
	public static ShopItemContentData[] MakeList(int shopitem){
		// Keeps AllData order, and returns an empty array rather than null when no content belongs
		// to the shop item.
		var list = new List<ShopItemContentData>();

		foreach(var content in ShopItemContentDataManager.AllData){
			if (content.shop_item_id == shopitem){
				list.Add(content);
			}
		}

		return list.ToArray();
	}
}
