/// <summary>
/// メニューのメンテナンス情報
/// </summary>
public class MenuMaintenanceInfo
{
	/// <summary>
	/// 対象のメニュー
	/// </summary>
	public enum Kind
	{
		ALL = 0,	// すべてのメニュー
	}
}
