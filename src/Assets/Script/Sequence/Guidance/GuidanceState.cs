/// <summary>
/// ガイダンス状態
/// </summary>
public enum GuidanceState
{
	NONE = 0,								// なし

	GACHAPON_FIRST_DIALOG,					// ガチャ 初回ダイアログ

	BARCODE_FIRST_DIALOG,					// バーコード 初回ダイアログ
	BARCODE_PUSH_BUTTON_READ,				// バーコード 読み取りボタン
	BARCODE_NEW_FOOTBALLER_EFFECT,			// バーコード 新規選手演出
	BARCODE_NEW_FOOTBALLER_INPUT,			// バーコード 新規選手入力
	BARCODE_EXIST_FOOTBALLER_EFFECT,		// バーコード 既存選手演出
	BARCODE_FINISH,							// バーコード 終了

	MEMBER_CHANGE_FIRST_DIALOG,				// メンバー変更 初回ダイアログ
	MEMBER_CHANGE_PUSH_BUTTON_RETURN,		// メンバー変更 戻るボタン
	MEMBER_CHANGE_NOTHING_BENCH_MEMBER,		// メンバー変更 控えがいない

	UNIFORM_FIRST_DIALOG,					// ユニフォーム 初回ダイアログ
	UNIFORM_CONFIRM,						// ユニフォーム 確認

	EMBLEM_FIRST_DIALOG,					// エンブレム 初回ダイアログ
	EMBLEM_CONFIRM,							// エンブレム 確認

	LEAGUE_FIRST_DIALOG,					// リーグ 初回ダイアログ

	TACTICAL_TRAINING_FIRST_DIALOG,			// 戦術練習 初回ダイアログ

	FORMATION_FIRST_DIALOG,					// フォーメーション 初回ダイアログ

	BONUS_POINT_FIRST_DIALOG,				// ボーナスポイント 初回ダイアログ
	BONUS_POINT_NOTHING_POINT,				// ボーナスポイント ポイントなし

	SELF_TRAINING_FIRST_DIALOG,				// 個人練習 初回ダイアログ

	REPRESENTATION_GAME_FIRST_DIALOG,		// 代表戦 初回ダイアログ

	RT_QUICK_MATCH_DIALOG,					// リアルタイム対戦 クイックマッチ
}
