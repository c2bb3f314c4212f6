/// <summary>
/// 所有選手の状態(CommonFootballerData.Present_sale_stateのビット)
/// </summary>
public enum FootballerInfoType
{
	NORMAL_STAMEN = 1 << 0,				// スタメン
	CUP_PLAYER = 1 << 1,				// カップ登録選手
	NIGHT_CUP_PLAYER = 1 << 2,			// ナイトカップ登録選手
	LEGEND_PLAYER = 1 << 3,				// レジェンド登録選手
	REALTIME_MATCH_PLAYER = 1 << 4,		// リアルタイム対戦登録選手
	TRADE = 1 << 5,						// トレード中
	PRESENT_NG = 1 << 6,				// プレゼント不可
	INHIBITED_DEST_DOMAIN = 1 << 7,		// 送り先のドメインでは受け取れない
}
