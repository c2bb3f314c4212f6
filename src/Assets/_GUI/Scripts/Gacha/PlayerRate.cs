/// <summary>
/// 選手の排出区分(gacha_groups.filter_player_rate). ラベルはグループ名に付ける印
/// </summary>
public enum PlayerRate
{
	[Label("")]
	NONE = 0,			// 指定なし
	[Label("★")]
	SPECIALTY = 1,		// スペシャリティ選手
}
