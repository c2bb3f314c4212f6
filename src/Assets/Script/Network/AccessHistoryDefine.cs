/// <summary>
/// アクセス履歴の定義(AccessHistory の別名)
/// </summary>
public static class AccessHistoryDefine
{
	/// <summary>
	/// アクセスの種類(scene_id)
	/// </summary>
	public enum AccessType
	{
		CupReserveShop = AccessHistory.IngameFlowType.CUP_SHOP,		// カップのエントリーからショップへ
	}
}
