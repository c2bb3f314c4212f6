/// <summary>
/// ナビゲーションアイコンの状態
/// </summary>
public enum ENAVIGATION
{
	ON,				// 点灯
	OFF,			// 消灯
	NOT_ACTION,		// 何もしない
}
