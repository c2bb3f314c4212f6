/*
 * Holds night cup state: the current and next schedule ids, current and previous result records,
 * and two league rankings. NightCupResultInfo.Convert copies a server result into a record and
 * turns absent values into 0 or false. Clear on either class resets the state to those defaults.
 */
using System;
using Network;

public class NightCupInfo {

	public int current_night_cup_schedule_id;	  //現在のナイトカップ 大会のID 	nightCupApiでセットしている
	public int next_night_cup_schedule_id;		  //次のナイトカップ大会のID		
	public NightCupResultInfo current_night_cup_result = new NightCupResultInfo();	//今のナイトカップ 初期状態は開催中のナイトカップのデータ
	public NightCupResultInfo previous_night_cup_result = new NightCupResultInfo();	//前回のナイトカップ

	public int league_ranking_in_hometown;		//ホームタウンサポーターズカンファレンスでのリーグごとの順位
	public int league_ranking;					//リーグランキングで使用

	public NightCupInfo(){
	}
	
	/// <summary>
	/// Clears the result records in place, so any references to them held elsewhere see the reset.
	/// </summary>
	public void Clear()
	{
		current_night_cup_schedule_id = 0;
		next_night_cup_schedule_id = 0;
		current_night_cup_result.Clear();
		previous_night_cup_result.Clear();
		
		league_ranking_in_hometown= 0;
		
		league_ranking = 0;
	}

	//ナイトカップの登録状態
	public enum NIGHT_CUP_RAGIST_STATE
	{
		NOT_RAGIST = 0,				//未登録
		NOT_SIGNUP = 1,				//エントリー対象しない
		SIGNUP = 2,					//エントリー対象
		SIGNUP_NON_ENTRY = 5,		//エントリー対象しない（登録済み）
		SIGNUP_ENTRY = 7,			//エントリー対象（登録済み）
	};
}


public class NightCupResultInfo {
	
	public int cup_number;//ナイトカップ大会番号
	public int user_id;//自分のユーザーId
	public int region_id;//地域id 今は使わない
	public int block_id;//県のId
	public int area_id;//  (-1)ナイトカップのリーグの番組表用
	public int hometown_id;//ホームタウンID
	public int level;//当時の自分のレベル
	public int group_number;//グループIDです。(-1)サポーターコンファレンスのリーグ（niceThomeDataを参照）
	public int win_point;//自分の勝利点
	public int ranking;//ランキング 
	public PASSED passed;//勝ちか負けかそれ以外か コード値確認
	public int win_cnt;//勝ち数
	public int lose_cnt;//負け数
	public int draw_cnt;//引き分けの数
	public bool result_viewed;//ナイトカップの最終結果を画面で見たフラグ
	public int score_diff;
	
	public NightCupResultInfo()
	{
		Clear();
	}
	
	/// <summary>
	/// block_id and score_diff are not reset here, and passed starts at LOSE rather than at 0.
	/// </summary>
	public void Clear()
	{
		cup_number = 0;
		user_id = 0;
		region_id = 0;
		area_id = 0;
		hometown_id = 0;
		level = 0;
		group_number = 0;
		win_point = 0;
		ranking = 0;
		
		passed = PASSED.LOSE;
		win_cnt = 0;
		lose_cnt = 0;
		draw_cnt = 0;
		
		result_viewed = false;
	}
	
	/// <summary>
	/// Null input clears the record and returns false. Otherwise every mapped field is copied, with
	/// null read as 0 or false, and region_id, block_id, area_id and hometown_id keep their current
	/// values.
	/// </summary>
	public bool Convert(ResNightCupResultInfo _info)
	{
		if (_info == null){
			Clear();
			return false;
		}
		
		cup_number = ConvertInt(_info.night_cup_schedule_id);//ナイトカップ大会番号
		
		user_id = ConvertInt(_info.user_id);//自分のユーザーId
		
		level = ConvertInt(_info.level);//当時の自分のレベル
		group_number = ConvertInt(_info.group_no);//グループIDです。(-1)サポーターコンファレンスのリーグ（niceThomeDataを参照）
		win_point = ConvertInt(_info.point);//自分の勝利点
		ranking = ConvertInt(_info.ranking);//ランキング
		// A missing passed value becomes 0, which is not one of the named PASSED members.
		passed = (PASSED)ConvertInt(_info.passed);//勝ちか負けかそれ以外か コード値確認
		win_cnt = ConvertInt(_info.win);//勝ち数
		lose_cnt = ConvertInt(_info.lose);//負け数
		draw_cnt = ConvertInt(_info.draw);//引き分け数
		
		result_viewed = ConvertBool(_info.result_viewed);//ナイトカップの最終結果を画面で見たフラグ
		score_diff = ConvertInt(_info.goal_diff);
		
		return true;
	}
	
	/// <summary>
	/// Returns group_number only when this record belongs to _cup_number, and 0 otherwise;
	/// _phase_number does not affect the result.
	/// </summary>
	public int GetGroupNumber(int _cup_number,int _phase_number)
	{
		if(cup_number != _cup_number) return 0;
		return group_number;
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
		/// Numbering starts at 1, so WIN is 2, WIN_BY_DEFAULT is 3 and LOSS_BY_DEFAULT is 4.
		/// </summary>
		LOSE = 1,
		WIN,
		WIN_BY_DEFAULT,
		LOSS_BY_DEFAULT,
	};
}
