/// <summary>
/// ポジションボーナスのID(Formation.BonusTypeと同じ値)
/// </summary>
public enum BonusConstant
{
	CB = 0,				// センターバック
	SB = 1,				// サイドバック
	DH = 2,				// ディフェンシブハーフ
	CH = 3,				// センターハーフ
	SH = 4,				// サイドハーフ
	SAM = 5,			// サイドトップ下
	CAM = 6,			// トップ下
	FW = 7,				// フォワード
	CFW = 8,			// センターフォワード
	Wing = 9,			// ウィング
	OneTop = 10,		// 1トップ
	SecondTop = 11,		// 2トップ
	PlaceKicker = 12,	// キッカー
}
