/// <summary>
/// ガチャ履歴の支払い方法(payment_type)
/// </summary>
public static class GachaItemPayment
{
	public const int BFB_POINT_1 = 1;		// BFBポイント
	public const int CLUB_MONEY_2 = 2;		// クラブマネー
	public const int FRIEND_POINT_3 = 3;	// フレンドポイント
	public const int MEDIA_4 = 4;			// チケット
	public const int TICKET_5 = 5;			// ミキサー
}
