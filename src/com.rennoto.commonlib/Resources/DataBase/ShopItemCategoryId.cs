/// <summary>
/// ショップ商品カテゴリID(shop_items.category_id)
/// </summary>
public enum ShopItemCategoryId
{
	ITEM = 1,			// アイテム
	AVATAR_SET = 2,		// ユニフォームセット
	EMBLEM = 3,			// エンブレム
}
