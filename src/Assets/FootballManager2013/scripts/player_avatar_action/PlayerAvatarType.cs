/// <summary>
/// アバターのプレイヤー種類
/// </summary>
public enum PlayerAvatarType
{
	FieldPlayer = 0,	// フィールドプレイヤー
	GoalKeeper = 1,		// ゴールキーパー
	Num,				// 種類数
	BlackUni,			// 黒ユニフォーム(アイテム専用)
}
