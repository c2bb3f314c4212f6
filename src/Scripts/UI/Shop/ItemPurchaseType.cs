/// <summary>
/// ショップの支払い方法
/// </summary>
public enum ItemPurchaseType
{
	Money = 1,			// BFBポイント
	GamePoint,			// クラブマネー
	Invitaion,			// 招待ポイント
}
