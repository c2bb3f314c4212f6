/// <summary>
/// 短縮チュートリアル状況
/// </summary>
/// <remarks>
/// UserData.tutorialの16～29ビット. 0は未開始
/// ガチャの状態は 100 + ガチャ種別(DF:0 MF:1 FW:2) * 10 + 段階(ボタン:0 演出:1 結果:2)
/// </remarks>
public enum ShortTutorialState
{
	START = 0,								// 開始
	PURPOSE = 1,							// 目的の説明
	MATCH_PUSH_BUTTON_START = 2,			// 試合開始ボタンを押す
	MATCH_START = 3,						// 試合開始
	MATCH_END = 4,							// 試合終了
	TOP_PUSH_ICON_GACHAPON = 5,				// トップ ガチャアイコンを押す
	TOP_PUSH_ICON_GACHAPON_ERROR = 6,		// トップ ガチャアイコンを押す(エラー復帰)
	GACHAPON_PUSH_BUTTON_PREMIUM = 7,		// ガチャ プレミアムを選ぶ

	GACHAPON_PUSH_BUTTON_PLAY_DF = 100,		// ガチャ DFを回す
	GACHAPON_EFFECT_DF = 101,				// ガチャ DF演出
	GACHAPON_PLAY_RESULT_DF = 102,			// ガチャ DF結果
	GACHAPON_PUSH_BUTTON_PLAY_MF = 110,		// ガチャ MFを回す
	GACHAPON_EFFECT_MF = 111,				// ガチャ MF演出
	GACHAPON_PLAY_RESULT_MF = 112,			// ガチャ MF結果
	GACHAPON_PUSH_BUTTON_PLAY_FW = 120,		// ガチャ FWを回す
	GACHAPON_EFFECT_FW = 121,				// ガチャ FW演出
	GACHAPON_PLAY_RESULT_FW = 122,			// ガチャ FW結果

	CREATECLUB = 130,						// クラブ作成
	SUMMARY = 140,							// まとめ

	MAX,									// 最大
}
