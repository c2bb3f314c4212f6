/// <summary>
/// シーン定義
/// </summary>
/// <remarks>
/// ChallengeBlankより前はメニューバーの並び順と一致させること(GameMenuBarがインデックスをキャストする)
/// ラベルはシーン名
/// </remarks>
public enum GameScene
{
	[Label("Top")]
	Top = 0,						// 0:トップ
	[Label("")]
	Tutorial2,						// 1:チャレンジミッション(シーン遷移なし)
	[Label("League")]
	League,							// 2:リーグ
	[Label("Training")]
	Training,						// 3:戦術練習
	[Label("Team")]
	Team,							// 4:チーム
	[Label("RepresentationGame")]
	RepresentationGame,				// 5:代表戦
	[Label("NightRepresentationGame")]
	NightRepresentationGame,		// 6:ナイトカップ
	[Label("Barcode")]
	Barcode,						// 7:バーコード読み取り
	[Label("Gachapon")]
	Gachapon,						// 8:ガチャ
	[Label("Shop")]
	Shop,							// 9:ショップ
	[Label("Inventory")]
	Inventory,						// 10:アイテム
	[Label("Inbox")]
	Inbox,							// 11:記念品
	[Label("Friends")]
	Friends,						// 12:フレンド
	[Label("Home")]
	Home,							// 13:クラブ情報
	[Label("Legend")]
	Legend,							// 14:レジェンド
	[Label("Option")]
	Config,							// 15:設定
	[Label("RealtimeMatch")]
	RealtimeMatch,					// 16:リアルタイム対戦
	[Label("Exchange")]
	Exchange,						// 17:交換所

	[Label("ChallengeBlank")]
	ChallengeBlank,					// チャレンジミッションからの中継
	[Label("SelfTraining")]
	SelfTraining,					// 個人練習
	[Label("RepresentationFriendSelect")]
	RepresentationFriendSelect,		// 代表戦 助っ人選択
	[Label("PlayerList")]
	PlayerList,						// 選手一覧
	[Label("LegendFriendSelect")]
	LegendFriendSelect,				// レジェンド 助っ人選択
	[Label("LegendSkillSlot")]
	LegendSkillSlot,				// レジェンド スキルスロット
	[Label("PurchaseRecoveryScene")]
	PurchaseRecoveryScene,			// 課金復旧
	[Label("FriendMatchList")]
	FriendMatchList,				// フレンド対戦
	[Label("Trade")]
	Trade,							// トレード

	Kind,							// 種類数
}
