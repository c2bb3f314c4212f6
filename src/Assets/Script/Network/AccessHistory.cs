/// <summary>
/// アクセス履歴(MessageSaveAccessHistory)で送るID
/// to_id : 遷移先, scene_id : 遷移元の画面の流れ
/// </summary>
public static class AccessHistory
{
	/// <summary>
	/// 遷移先(to_id)
	/// </summary>
	public enum ID
	{
		SHOP__MENU = 1,		// ショップ
	}

	/// <summary>
	/// ゲーム内の流れ(scene_id)
	/// </summary>
	public enum IngameFlowType
	{
		CUP_SHOP = 1,		// カップからショップへ
		LEGEND_SHOP = 2,	// レジェンドからショップへ
	}
}
