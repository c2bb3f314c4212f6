/// <summary>
/// ヘルプ表示済みフラグ(UserData.helpのビット位置)
/// </summary>
public enum HelpFlag
{
	Team = 0,							// チーム
	PrepareGame_RepresentationGame,		// 代表戦の試合準備
	Barcode,							// バーコード
	League,								// リーグ
	Gachapon,							// ガチャ
}
