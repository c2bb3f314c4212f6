/// <summary>
/// エンブレムの取得条件ID(emblems.condition_id)
/// </summary>
public enum EmblemConditionId
{
	Initial = 1,		// 初期取得
}
