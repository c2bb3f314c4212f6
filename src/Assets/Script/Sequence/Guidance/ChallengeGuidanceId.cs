/// <summary>
/// チャレンジミッションから誘導する先
/// </summary>
public enum ChallengeGuidanceId
{
	NONE = 0,				// なし
	LOGIN_BONUS,			// ログインボーナス受け取り
	SELF_TRAINING,			// 個人練習
	MEMBER_CHANGE,			// メンバー変更
	UNIFORM,				// ユニフォーム
	EMBLEM,					// エンブレム
	TACTICAL_TRAINING,		// 戦術練習
	FORMATION,				// フォーメーション変更
	BONUS_POINT,			// ボーナスポイント
	RT_QUICK_MATCH,			// クイックマッチ
	REPRESENTATION_GAME,	// 代表戦参加
}
