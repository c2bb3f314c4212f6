/// <summary>
/// チュートリアル状況
/// </summary>
/// <remarks>
/// UserData.tutorialの下位16ビット. 全て完了済みの場合は負の値
/// </remarks>
public enum TutorialState
{
	COMPLETION = -1,						// 完了

	START = 0,								// 開始
	TOP_PUSH_ICON_GACHAPON,					// トップ ガチャアイコンを押す
	GACHAPON_PUSH_BUTTON_PREMIUM,			// ガチャ プレミアムを選ぶ
	GACHAPON_PUSH_BUTTON_PLAY,				// ガチャ 回す
	GACHAPON_PLAY_RESULT,					// ガチャ 結果
	TOP_PUSH_ICON_TRAINING,					// トップ 戦術練習アイコンを押す
	TRAINING_PUSH_BUTTON_TRAINING1,			// 戦術練習 1回目
	TRAINING_PUSH_BUTTON_TRAINING2,			// 戦術練習 2回目
	TRAINING_PUSH_BUTTON_TRAINING3,			// 戦術練習 3回目
	TRAINING_PUSH_BUTTON_TRAINING_WAIT,		// 戦術練習 待ち
	TRAINING_PUSH_BUTTON_MATCH,				// 練習試合を押す
	TRAINING_STARTING_MEMBER_CHANGE,		// スタメン変更
	TRAINING_MATCH_PUSH_BUTTON_START,		// 練習試合 開始
	TRAINING_FINISH,						// 戦術練習 終了
	TOP_PUSH_ICON_BARCODE,					// トップ バーコードアイコンを押す
	BARCODE_PUSH_BUTTON_READ,				// バーコード 読み取り
	BARCODE_NEW_FOOTBALLER_EFFECT,			// バーコード 新規選手演出
	BARCODE_NEW_FOOTBALLER_INPUT,			// バーコード 新規選手入力
	BARCODE_EXIST_FOOTBALLER_EFFECT,		// バーコード 既存選手演出
	BARCODE_FINISH,							// バーコード 終了
	CREATECLUB,								// クラブ作成
	TUTORIAL_FINISH,						// チュートリアル終了
}
