/// <summary>
/// サッカー選手のポジション(position_id)
/// </summary>
public enum FootballerPositionType
{
	Non = 0,		// なし
	FW = 1,			// フォワード
	MF = 2,			// ミッドフィルダー
	DF = 3,			// ディフェンダー
	GK = 4,			// ゴールキーパー
}
