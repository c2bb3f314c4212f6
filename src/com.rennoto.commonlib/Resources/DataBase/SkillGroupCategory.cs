/// <summary>
/// スキル名称判定グループのカテゴリID(skill_groups.category_id)
/// </summary>
public enum SkillGroupCategory
{
	NULL = 0,				// なし
	Dribble,				// ドリブル
	ExclusiveShoot,			// 専用シュート
	PunchingBeat,			// パンチング
	PS_PlayMaker,			// ポジションスキル プレイメーカー
	PS_SideAttacker,		// ポジションスキル サイドアタッカー
	PS_SideHalf,			// ポジションスキル サイドハーフ
	PS_PlaceKicker,			// ポジションスキル プレースキッカー
	PS_CenterForward,		// ポジションスキル センターフォワード
	PS_Striker,				// ポジションスキル ストライカー
}
