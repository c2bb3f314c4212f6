/// <summary>
/// ポジションアイコンの種類(Player.categoryと同じ値)
/// </summary>
public enum PlayerPositionCategory
{
	GoalKeeper = 4,		// ゴールキーパー
}
