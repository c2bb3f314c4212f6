namespace Network
{
	/// <summary>
	/// 大会結果データ
	/// </summary>
	[JsonSerializable]
	public class ResLegendCircleResult
	{
		// 大会ID 未開催の場合は大会状態のみ返る
		public readonly int? legend_circle_id;
		// 大会のレーンごとの番号。(技周回の番号とは異なる)
		public readonly int? circle_number;
		//大会での自分のレベル
		public readonly int? legend_level;
		//投入した選手ID
		public readonly int? item_id;
		//開始演出閲覧フラグ
		public readonly int? entry_viewed;
		//結果演出閲覧フラグ
		public readonly int? result_viewed;
		//スキル選出フラグ(0: 未選出 1: 選出済み)	
		public readonly int? slot_flg;

		//得失点差
		public readonly int? goal_diff;
		//勝利数
		public readonly int? win;
		//敗北数
		public readonly int? lose;
		//引分数
		public readonly int? draw;
	}

	/// <summary>
	/// 技周回結果データ
	/// </summary>
	[JsonSerializable]
	public class ResLegendMissionResult
	{
		//大会ID
		public readonly int? legend_circle_id;
		//技周回ID
		public readonly int? legend_mission_id;
		//大会のレーンごとの番号
		public readonly int? circle_number;
		//技周回の番号
		public readonly int? mission_number;
		//挑戦回数
		public readonly int? challenge_cnt;
		//成功回数
		public readonly int? success_cnt;

	}
}
