/// <summary>
/// アバターアイテムの部位(items.avatar_part_type)
/// </summary>
public enum ItemAvatarPartType
{
	SHIRT = 1,					// シャツ
	TROUSERS = 2,				// パンツ
	SOCKS = 3,					// ソックス
	SHOES = 4,					// シューズ
	GLOVE = 5,					// グローブ

	// ユニフォームセットの部位(同じ値)
	UNIFORM_SHIRT = SHIRT,
	UNIFORM_PANTS = TROUSERS,
	UNIFORM_SOCKS = SOCKS,
	UNIFORM_SHOES = SHOES,
	UNIFORM_GLOVES = GLOVE,
}
