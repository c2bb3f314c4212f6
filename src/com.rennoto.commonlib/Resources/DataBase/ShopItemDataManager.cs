/*
 * Holds ShopItemData rows and lists the products of one category in display order.
 */
using DataBase;
using System.Collections.Generic;

/// <summary>
/// 商品データ
/// </summary>
public class ShopItemDataManager:ManagerBase<ShopItemDataManager,ShopItemData>
{
	public ShopItemDataManager() :base("shop_items")
	{

    }

	/// <summary>
	/// 初期設定
	/// </summary>
	public override void AfterSetup()
	{
	}

	/// <summary>
	/// カテゴリーで指定して一覧作製
	/// </summary>
	/// <param name="category"></param>
	/// <returns></returns>
	public static ShopItemData[] MakeList(ShopItemCategoryId category){
		var list = new List<ShopItemData>();

		foreach(var shopitem in ShopItemDataManager.AllData){
			if (shopitem.category_id == category){
				list.Add(shopitem);
			}
		}

		// Sorts by seq ascending. List.Sort is not stable, so rows with equal seq may come out in
		// any order.
		list.Sort((a,b) =>{
			return a.seq - b.seq;
		});

		return list.ToArray();
	}
}
