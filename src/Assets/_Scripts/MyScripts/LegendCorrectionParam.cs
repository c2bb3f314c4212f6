/// <summary>
/// レジェンドチームの能力補正値
/// レジェンドチームの戦力(LegendClubData.LegendPlayerPow)と基準戦力(LegendInfo.TeamPower)の差を
/// 選手11人に均等に割り振る
/// </summary>
public class LegendCorrectionParam
{
	public const int FIELD_PLAYER_NUM = 10;		//フィールドプレイヤーの人数

	public int formationIndex;										//フォーメーション(0始まり)
	public int[] fieldCorrection = new int[FIELD_PLAYER_NUM];		//フィールドプレイヤー毎の補正値
	public int keeperCorrection;									//キーパーの補正値

	/// <summary>
	/// 補正値を求める
	/// </summary>
	/// <param name="teamData">レジェンドチーム(戦力計算済み)</param>
	/// <param name="formationIdx">フォーメーション(0始まり)</param>
	public void SetLegendCorrectionParam(LegendClubData teamData, int formationIdx)
	{
		formationIndex = formationIdx;

		int total = 0;
		LegendInfo info = GameStateManager.LegendInfo.Value;
		// Without a team or LegendInfo, the total stays 0 and every correction is 0.
		if (teamData != null && info != null)
		{
			// 基準戦力に合わせるので、上回っている時は下げる
			total = info.plus_minus ? -info.correctionValue : info.correctionValue;
		}

		// Ten field players plus the keeper.
		int playerNum = FIELD_PLAYER_NUM + 1;
		int each = total / playerNum;
		// Integer division truncates toward zero, so the remainder goes to the keeper: total 25
		// gives 2 per field player and 5 for the keeper, and −25 gives −2 and −5.
		int rest = total - each * playerNum;
		for (int i = 0; i < FIELD_PLAYER_NUM; i++)
		{
			fieldCorrection[i] = each;
		}
		keeperCorrection = each + rest;
	}
}
