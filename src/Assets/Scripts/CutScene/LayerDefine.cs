/// <summary>
/// カットシーンのトリガーが判定に使うレイヤー番号
/// </summary>
public static class LayerDefine
{
	public enum Layers
	{
		GOAL_PLAYER			= 9,	// キーパー
		FRIEND				= 13,	// プレイヤー
		RIVAL				= 14,	// プレイヤー（相手より上位）
		FRIEND_REFLEXIVE	= 15,	// プレイヤー（ラスパス）
		RIVAL_REFLEXIVE		= 16,	// プレイヤー（ラスパス） 相手より上位
		FRIEND_SHOOTER		= 17,	// プレイヤー（シュートシーン 必殺シュート時）
		RIVAL_SHOOTER		= 18,	// プレイヤー（シュートシーン 必殺シュート時）相手より上位
		friendFastSide		= 20,	// プレイヤー（変形シュートシーン 必殺シュート時）
	}
}
