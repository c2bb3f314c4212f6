/// <summary>
/// アイテムカテゴリID(items.category_id)
/// </summary>
public enum ItemCategoryId
{
	NONE = 0,					// なし
	AVATAR = 1,					// アバター(ユニフォーム)
	EMBLEM = 2,					// エンブレム
	FOR_TRAINING = 3,			// 練習ポイント回復
	FOR_MATCH = 4,				// 試合ポイント回復
	FOR_LEGEND = 5,				// レジェンドポイント回復
	FRIEND_POINT = 6,			// フレンドポイント
	GACHA_LOW = 7,				// ガチャチケット(ブロンズ)
	GACHA_MID = 8,				// ガチャチケット(シルバー)
	GACHA_HIG = 9,				// ガチャチケット(ゴールド)
	GACHA_CAMPAIGN = 10,		// ガチャチケット(キャンペーン)
	BFB_POINT = 11,				// BFBポイント
	CLUB_MONEY = 12,			// クラブマネー
	LEVEL_UP = 13,				// レベルアップ
	COACH = 14,					// コーチ(経験値)
	STATUS_RESET = 15,			// ステータスリセット
	STATUS_RESET4 = 16,			// ステータスリセット(星4)
	STATUS_RESET5 = 17,			// ステータスリセット(星5)
	STATUS_RESET6 = 18,			// ステータスリセット(星6)
	SKILL_BALL = 19,			// スキルボール
	SKILL_ERASER = 20,			// スキル消去
	SKILL_SPOIT = 21,			// スキル抽出
	RT_COIN = 22,				// リアルタイム対戦コイン
	SPECIAL_REWARD_TICKET = 23,	// 特別報酬チケット
}
