/*
 * Keeps the user's cup state for the current and next cup and reads the registration bit flags to
 * tell whether the next cup is grouped. It also picks, from the ids and flags, which cup a team
 * registers for. Clear returns everything to the zero state.
 */
using System;
using Network;

public class CupInfo {

	public const int REGIST_STATE_TEAM = 2;		//チーム登録済み
	public const int REGIST_STATE_GROUPED = 4;	//登録完了(グループ分け済み)

	public int current_cup_schedule_id;		//現在開催中のカップ 大会のID
	public int current_cup_phase_number;	//現在開催中のフェイズ番号
	public int next_cup_schedule_id;		//次回開催のカップ 大会のID
	public int next_cup_phase_number;		//次回開催のフェイズ番号
	public CupResultInfo current_cup_result = new CupResultInfo();	//開催中のカップの成績
	public CupResultInfo previous_cup_result = new CupResultInfo();	//前回のカップの成績

	public int league_ranking_in_hometown;		//出身地での現在開催中リーグでのランク
	public int league_ranking;					//現在開催中リーグでのランク

	public int current_cup_schedule_registration_state;	//現在開催中の大会の参加状態(REGIST_STATE_*のビット)
	public int next_cup_schedule_registration_state;	//次回開催の大会の参加状態(REGIST_STATE_*のビット)

	public CupInfo(){
	}

	public void Clear()
	{
		current_cup_schedule_id = 0;
		current_cup_phase_number = 0;
		next_cup_schedule_id = 0;
		next_cup_phase_number = 0;
		current_cup_result.Clear();
		previous_cup_result.Clear();

		league_ranking_in_hometown = 0;
		league_ranking = 0;

		current_cup_schedule_registration_state = 0;
		next_cup_schedule_registration_state = 0;
	}

	/// <summary>
	/// 次回大会がグループ分け済みか
	/// </summary>
	public bool IsNextRegistCupGrouped()
	{
		return (next_cup_schedule_registration_state & REGIST_STATE_GROUPED) != 0;
	}

	/// <summary>
	/// 次回大会にチーム登録済みで、グループ分け済みか
	/// </summary>
	public bool IsNextRegistCupRegisteredAndGrouped()
	{
		// Both bits must be set: state 6 passes, while 4 alone or 2 alone fails.
		int state = REGIST_STATE_TEAM | REGIST_STATE_GROUPED;
		return (next_cup_schedule_registration_state & state) == state;
	}

	/// <summary>
	/// チーム登録の対象の大会(開催中の大会にチーム登録済みならその大会、でなければ次回の大会)
	/// </summary>
	public CupScheduleData GetRagistationCup()
	{
		// The order matters. A current cup with the team bit comes first, then the next cup if
		// there is one, then the current cup even without registration; with neither id above 0 it
		// returns null. For example, current 3 with state 4 and next 0 gives cup 3 through the
		// third branch.
		if (current_cup_schedule_id > 0 && (current_cup_schedule_registration_state & REGIST_STATE_TEAM) != 0) {
			return CupScheduleDataManager.Get(current_cup_schedule_id);
		}
		if (next_cup_schedule_id > 0) {
			return CupScheduleDataManager.Get(next_cup_schedule_id);
		}
		if (current_cup_schedule_id > 0) {
			return CupScheduleDataManager.Get(current_cup_schedule_id);
		}
		return null;
	}
}
