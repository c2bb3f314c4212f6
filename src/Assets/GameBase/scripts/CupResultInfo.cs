/*
 * Stores one user's cup results, with every per-phase array indexed by phase number minus one.
 * Convert first resets everything through Clear, then copies the nullable fields of a
 * ResCupResultInfo response, turning each null into 0, false or PASSED.LOSE. A null response
 * leaves the cleared defaults and returns false. GetGroupNumber reads a phase's group only when
 * the requested cup number matches the stored one.
 */
using System;
using Network;

/// <summary>
/// カップ(代表戦)の成績. 配列はフェイズ番号-1が添字
/// </summary>
public class CupResultInfo {

	/// <summary>
	/// Sizes every per-phase array, so phase numbers 1 to 4 (the four CupPhase values) map to
	/// indexes 0 to 3.
	/// </summary>
	public const int PHASE_MAX = 4;	//フェイズ数

	public int cup_number;//大会番号(開催期)
	public int user_id;//ユーザーId
	public int region_id;//地域id
	public int block_id;//ブロックId
	public int area_id;//出身地域id
	public int hometown_id;//ホームタウンID
	public int[] level = new int[PHASE_MAX];//フェイズ毎のリーグランク
	public int[] group_number = new int[PHASE_MAX];//フェイズ毎のグループ番号(0は未参加)
	public int[] point = new int[PHASE_MAX];//獲得ポイント
	public int[] ranking = new int[PHASE_MAX];//順位
	public PASSED[] passed = new PASSED[PHASE_MAX];//通過可否
	public int[] win_cnt = new int[PHASE_MAX];//勝ち数
	public int[] lose_cnt = new int[PHASE_MAX];//負け数
	public int[] draw_cnt = new int[PHASE_MAX];//引き分けの数
	public int[] score_diff = new int[PHASE_MAX];//得失差
	public bool[] result_viewed = new bool[PHASE_MAX];//結果を画面で見たフラグ

	/// <summary>
	/// The array initializers already give zeros, but Clear is still needed so that passed starts
	/// as PASSED.LOSE rather than 0, which is not a member of PASSED.
	/// </summary>
	public CupResultInfo()
	{
		Clear();
	}

	public void Clear()
	{
		cup_number = 0;
		user_id = 0;
		region_id = 0;
		block_id = 0;
		area_id = 0;
		hometown_id = 0;
		for (int i = 0; i < PHASE_MAX; i++) {
			level[i] = 0;
			group_number[i] = 0;
			point[i] = 0;
			ranking[i] = 0;
			passed[i] = PASSED.LOSE;
			win_cnt[i] = 0;
			lose_cnt[i] = 0;
			draw_cnt[i] = 0;
			score_diff[i] = 0;
			result_viewed[i] = false;
		}
	}

	public bool Convert(ResCupResultInfo _info)
	{
		// Clearing first means a null response leaves a fully reset object instead of data from an
		// earlier conversion.
		Clear();
		if (_info == null){
			return false;
		}

		cup_number = ConvertInt(_info.cup_number);
		user_id = ConvertInt(_info.user_id);
		region_id = ConvertInt(_info.region_id);
		block_id = ConvertInt(_info.block_id);
		area_id = ConvertInt(_info.area_id);
		hometown_id = ConvertInt(_info.hometown_id);

		// Each call copies one phase's columns into one slot: phase_1 goes to index 0 and phase_4
		// to index 3.
		SetPhase(0, _info.phase_1_level, _info.phase_1_group, _info.phase_1_point, _info.phase_1_ranking, _info.phase_1_passed,
			_info.phase_1_win, _info.phase_1_lose, _info.phase_1_draw, _info.phase_1_goal_diff, _info.phase_1_result_viewed);
		SetPhase(1, _info.phase_2_level, _info.phase_2_group, _info.phase_2_point, _info.phase_2_ranking, _info.phase_2_passed,
			_info.phase_2_win, _info.phase_2_lose, _info.phase_2_draw, _info.phase_2_goal_diff, _info.phase_2_result_viewed);
		SetPhase(2, _info.phase_3_level, _info.phase_3_group, _info.phase_3_point, _info.phase_3_ranking, _info.phase_3_passed,
			_info.phase_3_win, _info.phase_3_lose, _info.phase_3_draw, _info.phase_3_goal_diff, _info.phase_3_result_viewed);
		SetPhase(3, _info.phase_4_level, _info.phase_4_group, _info.phase_4_point, _info.phase_4_ranking, _info.phase_4_passed,
			_info.phase_4_win, _info.phase_4_lose, _info.phase_4_draw, _info.phase_4_goal_diff, _info.phase_4_result_viewed);

		return true;
	}

	private void SetPhase(int _index, int? _level, int? _group, int? _point, int? _ranking, int? _passed,
		int? _win, int? _lose, int? _draw, int? _goal_diff, bool? _result_viewed)
	{
		level[_index] = ConvertInt(_level);
		group_number[_index] = ConvertInt(_group);
		point[_index] = ConvertInt(_point);
		ranking[_index] = ConvertInt(_ranking);
		// A null passed value becomes LOSE; any other integer is cast unchanged, so server value 2
		// becomes WIN.
		passed[_index] = (_passed != null) ? (PASSED)_passed : PASSED.LOSE;
		win_cnt[_index] = ConvertInt(_win);
		lose_cnt[_index] = ConvertInt(_lose);
		draw_cnt[_index] = ConvertInt(_draw);
		score_diff[_index] = ConvertInt(_goal_diff);
		result_viewed[_index] = ConvertBool(_result_viewed);
	}

	/// <summary>
	/// 指定した大会・フェイズのグループ番号(別の大会や範囲外は0)
	/// </summary>
	public int GetGroupNumber(int _cup_number,int _phase_number)
	{
		// Example: with stored cup 7, the call (7, 2) returns group_number[1], while (8, 2) and
		// (7, 5) return 0, the same value as not entered.
		if(cup_number != _cup_number) return 0;
		if(_phase_number < 1 || PHASE_MAX < _phase_number) return 0;
		return group_number[_phase_number - 1];
	}

	/// <summary>
	/// null値変換int
	/// </summary>
	/// <returns></returns>
	private int ConvertInt(int? _data)
	{
		if (_data != null) {
			return (int)_data;
		}
		return 0;
	}
	/// <summary>
	/// null値変換bool
	/// </summary>
	/// <returns></returns>
	private bool ConvertBool(bool? _data)
	{
		if (_data != null) {
			return (bool)_data;
		}
		return false;
	}

	//勝ち負けのやつ
	public enum PASSED{
		/// <summary>
		/// Members start at 1, so the cast in SetPhase maps server value 1 to LOSE and 4 to
		/// LOSS_BY_DEFAULT.
		/// </summary>
		LOSE = 1,
		WIN,
		WIN_BY_DEFAULT,
		LOSS_BY_DEFAULT,
	};
}
