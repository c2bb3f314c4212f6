/*
 * Tracks a player's legend-mode state: current and previous schedule ids, circle and mission
 * results keyed by number, and the match details used to judge the current stage's missions. The
 * DataSet methods copy server responses into the result dictionaries and record their counts as
 * the current circle or stage. The Get methods and CheckMissionSuccess then use those counts as
 * the key of the latest entry. GetMissionResultHash runs CheckMissionSuccess, which loads the
 * stage's four mission ids and lets SetMissionSuccess mark each as met or not. It then hashes that
 * outcome together with JSON text built through LogInfoParam and TextLoginfo.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Text;
using System.Collections.Generic;
using Network;

public class LegendInfo
{
	public int legend_schedule_id;
	public int previous_legend_schedule_id;
	public int next_legend_schedule_id;
	public int legend_level;
	public int pre_legend_level;
	public int circle_now;
	public int pre_circle_now;
	public int stage_now;
	public int pre_stage_now;
	public int circle_id;
	public int formation_id;
	public int rarity_sum;
	public int user_score;
	public int opponent_score;
	public int result_mission_id;
	public bool f_stamp;

	public System.Collections.Generic.Dictionary< int, LegendCircleResult> legend_circle_result = new System.Collections.Generic.Dictionary<int, LegendCircleResult>();
	public System.Collections.Generic.Dictionary< int, LegendMissionResult> legend_mission_result = new System.Collections.Generic.Dictionary<int, LegendMissionResult>();
	
	public System.Collections.Generic.Dictionary< int, LegendCircleResult> previous_legend_circle_result = new System.Collections.Generic.Dictionary<int, LegendCircleResult>();
	public System.Collections.Generic.Dictionary< int, LegendMissionResult> previous_legend_mission_result = new System.Collections.Generic.Dictionary<int, LegendMissionResult>();

	public int correctionValue;

	public bool plus_minus;
	public int stage_old = 1;
	/// <summary>
	/// mission_id holds the current stage's mission type id for each slot; result_id holds, at the
	/// same index, that id again when it was met or 0 when not.
	/// </summary>
	public int[] mission_id = new int[4];
	public int[] result_id = new int[4];

	/// <summary>
	/// Exclusive bounds that split mission type ids into bands. Ids 1001–1099 and 1101–1999 are
	/// always met, 2001–2099 need a finish pattern, and 2101–2999 need a team skill. An id equal to
	/// a bound falls in no band.
	/// </summary>
	private const int FORMATION_START = 1000;
	private const int FORMATION_END_STAR = 1100;
	private const int STAR_END_FINISH = 2000;
	private const int FINISH_END_SKILL = 2100;
	private const int SKILL_END = 3000;

	/// <summary>
	/// Finish pattern ids and team skill ids used in the match; SetMissionSuccess offsets them by
	/// 2000 and 2100 to compare them with mission ids.
	/// </summary>
	public System.Collections.Generic.List<int> finish_pattern_ids = new System.Collections.Generic.List<int> ();
	public System.Collections.Generic.List<int> skill_ids = new System.Collections.Generic.List<int> ();							//チームスキル


	public int TeamPower = 2600;
	public System.Collections.Generic.List<FP_CorrectionParam> FP_Param =
		new System.Collections.Generic.List<FP_CorrectionParam>();
	public GK_CorrectionParam GK_Param = new GK_CorrectionParam();
	
	void Start () {
		
	}
	public LegendMissionResult previous_mission = new LegendMissionResult ();
	
	void Update () {
		
	}
	
	
	/// <summary>
	/// Resets the current schedule, results and match inputs. The previous_* dictionaries, pre_*
	/// counters, mission arrays, f_stamp and result_mission_id are left as they are.
	/// </summary>
	public void Clear()
	{
		legend_schedule_id = 0;
		circle_now = 0;
		stage_now = 0;
		legend_circle_result.Clear ();
		legend_mission_result.Clear ();
		formation_id = 0;
		rarity_sum = 0;
		finish_pattern_ids.Clear ();
		skill_ids.Clear ();
		user_score = 0;
		opponent_score = 0;

	}
	
	/// <summary>
	/// Reads the entry whose key equals the dictionary's count, which is the latest one when keys
	/// run 1..n. For example, three circles keyed 1, 2 and 3 give the id of circle 3. Returns 0
	/// when there is no schedule or no entry.
	/// </summary>
	public int GetNowCircleId()
	{
			int max_humber = legend_circle_result.Count;
			if(legend_schedule_id != 0 && max_humber > 0)
			{
				return legend_circle_result[max_humber].legend_circle_id;
			}
			else
			{
				return 0;
			}
	}
	
	/// <summary>
	/// Same lookup as GetNowCircleId, over the previous schedule's results.
	/// </summary>
	public int GetPreCircleId()
	{
			int max_humber = previous_legend_circle_result.Count;
			if(previous_legend_schedule_id != 0 && max_humber > 0)
			{
				return previous_legend_circle_result[max_humber].legend_circle_id;
			}
			else
			{
				return 0;
			}
	}

	/// <summary>
	/// Same key choice as GetNowCircleId, but returns the circle number instead of the id.
	/// </summary>
	public int GetCircleNumber()
	{
			int max_humber = legend_circle_result.Count;
			if(legend_schedule_id != 0 && max_humber > 0)
			{
				return legend_circle_result[max_humber].circle_number;
			}
			else
			{
				return 0;
			}
	}

	public int GetPreCircleNumber()
	{
			int max_humber = previous_legend_circle_result.Count;
			if(previous_legend_schedule_id != 0 && max_humber > 0)
			{
				return previous_legend_circle_result[max_humber].circle_number;
			}
			else
			{
				return 0;
			}
	}

	/// <summary>
	/// Reads the circle keyed 1 directly, so that entry has to exist.
	/// </summary>
	public int GetEntryFlag()
	{
		return legend_circle_result [1].entry_viewed;
	}

	


	/// <summary>
	/// Returns false only for null input. Otherwise circle_now becomes the entry count and each
	/// entry is added under its response key, so a key already present makes Add throw unless Clear
	/// ran first.
	/// </summary>
	public bool CircleDataSet(Dictionary<int, ResLegendCircleResult> temp_info)
	{
		if(temp_info == null)
			return false;

		circle_now = temp_info.Count;

		foreach(int temp_key in temp_info.Keys)
		{
			LegendCircleResult tmp_circle = new LegendCircleResult ();
			tmp_circle.legend_circle_id = temp_info [temp_key].legend_circle_id.Value;
			tmp_circle.circle_number = temp_info [temp_key].circle_number.Value;
			tmp_circle.legend_level = temp_info [temp_key].legend_level.Value;
			// This is overwritten on every pass, so legend_level ends up as the level of the last
			// entry enumerated.
			legend_level = temp_info [temp_key].legend_level.Value;

			// Only the item_id assignment depends on this check; the fields below are set for
			// every entry, and each .Value throws if the response left that field null.
			if (!temp_info [temp_key].item_id.HasValue)
				tmp_circle.item_id = 0;
			else
				tmp_circle.item_id = temp_info [temp_key].item_id.Value;
				tmp_circle.entry_viewed = temp_info [temp_key].entry_viewed.Value;
				tmp_circle.result_viewed = temp_info [temp_key].result_viewed.Value;
				tmp_circle.sloat_flag = temp_info [temp_key].slot_flg.Value;

				tmp_circle.goal_diff = temp_info [temp_key].goal_diff.Value;
				tmp_circle.win = temp_info [temp_key].win.Value;
				tmp_circle.lose = temp_info [temp_key].lose.Value;
				tmp_circle.draw = temp_info [temp_key].draw.Value;

			legend_circle_result.Add (temp_key, tmp_circle);
			tmp_circle = null;

		}
		return true;
	}
	
	/// <summary>
	/// Mirror of CircleDataSet for the previous schedule, filling pre_circle_now, pre_legend_level
	/// and previous_legend_circle_result.
	/// </summary>
	public bool PreCircleDataSet(Dictionary<int, ResLegendCircleResult> temp_info)
	{
		if(temp_info == null)
			return false;
			
			pre_circle_now = temp_info.Count;
			
			foreach(int temp_key in temp_info.Keys)
			{
				LegendCircleResult tmp_circle = new LegendCircleResult ();
				tmp_circle.legend_circle_id = temp_info [temp_key].legend_circle_id.Value;
				tmp_circle.circle_number = temp_info [temp_key].circle_number.Value;
				tmp_circle.legend_level = temp_info [temp_key].legend_level.Value;
				pre_legend_level = temp_info [temp_key].legend_level.Value;
			if (!temp_info [temp_key].item_id.HasValue)
				tmp_circle.item_id = 0;
			else
				tmp_circle.item_id = temp_info [temp_key].item_id.Value;
				tmp_circle.entry_viewed = temp_info [temp_key].entry_viewed.Value;
				tmp_circle.result_viewed = temp_info [temp_key].result_viewed.Value;
				tmp_circle.sloat_flag = temp_info [temp_key].slot_flg.Value;
				tmp_circle.goal_diff = temp_info [temp_key].goal_diff.Value;
				tmp_circle.win = temp_info [temp_key].win.Value;
				tmp_circle.lose = temp_info [temp_key].lose.Value;
				tmp_circle.draw = temp_info [temp_key].draw.Value;

			previous_legend_circle_result.Add (temp_key, tmp_circle);
			tmp_circle = null;
				
			}
		return true;
	}
	
	/// <summary>
	/// Sets stage_now to the entry count, which CheckMissionSuccess uses as the stage within the
	/// current circle, then copies each mission result under its key.
	/// </summary>
	public bool MissionDataSet(Dictionary<int, ResLegendMissionResult> temp_info)
	{
		if(temp_info == null)
			return false;
			
			stage_now = temp_info.Count;
			
			foreach(int temp_key in temp_info.Keys)
			{
				LegendMissionResult tmp_mission = new LegendMissionResult ();
				tmp_mission.legend_circle_id = temp_info [temp_key].legend_circle_id.Value;
				tmp_mission.legend_mission_id = temp_info [temp_key].legend_mission_id.Value;
				tmp_mission.circle_number = temp_info [temp_key].circle_number.Value;
				tmp_mission.mission_number = temp_info [temp_key].mission_number.Value;
				tmp_mission.challenge_cnt = temp_info [temp_key].challenge_cnt.Value;
			tmp_mission.success_cnt = temp_info [temp_key].success_cnt.Value;
				
			legend_mission_result.Add (temp_key, tmp_mission);
			tmp_mission = null;
				
			}
		return true;
	}

	/// <summary>
	/// Mirror of MissionDataSet for the previous schedule, filling pre_stage_now and
	/// previous_legend_mission_result.
	/// </summary>
	public bool PreMissionDataSet(Dictionary<int, ResLegendMissionResult> temp_info)
	{
		if(temp_info == null)
			return false;
		
		pre_stage_now = temp_info.Count;
		
		foreach(int temp_key in temp_info.Keys)
		{
			LegendMissionResult tmp_mission = new LegendMissionResult ();
			tmp_mission.legend_circle_id = temp_info [temp_key].legend_circle_id.Value;
			tmp_mission.legend_mission_id = temp_info [temp_key].legend_mission_id.Value;
			tmp_mission.circle_number = temp_info [temp_key].circle_number.Value;
			tmp_mission.mission_number = temp_info [temp_key].mission_number.Value;
			tmp_mission.challenge_cnt = temp_info [temp_key].challenge_cnt.Value;
			tmp_mission.success_cnt = temp_info [temp_key].success_cnt.Value;
			
			previous_legend_mission_result.Add (temp_key, tmp_mission);
			tmp_mission = null;
			
		}
		return true;
	}

	/// <summary>
	/// Builds a fixed-order JSON of formation, rarity sum, finish pattern ids, skill ids and both
	/// scores, then puts result_mission_id in front of it. It passes the UTF-8 bytes to
	/// Utility.CalcSha256 and returns the result as hex text. For example, with result_mission_id
	/// 0, formation 3, rarity 10, finish ids 1 and 2, no skills and a 2–1 score, the text is
	/// 0{"formation_id":3,"rarity_sum":10,"finish_pattern_ids":[1,2],"skill_ids":[],"user_score":2,"opponent_score":1}.
	/// Renaming or reordering parameters changes the hash.
	/// </summary>
	public string GetMissionResultHash()
	{
		TextLoginfo loginfo = new TextLoginfo();
		
		LogInfoParam formation_id_param =new LogInfoParam();
		LogInfoParam rarity_sum_param = new LogInfoParam();
		LogInfoParam finish_pattern_ids_param = new LogInfoParam();
		LogInfoParam skill_fix_ids_param = new LogInfoParam();
		LogInfoParam user_score_param = new LogInfoParam();
		LogInfoParam opponent_score_param = new LogInfoParam();
		
		formation_id_param.SetInfoParam ("formation_id",LogInfoParam.TYPE_INT, string.Empty, formation_id);
		loginfo.ParamAdd (formation_id_param);
		
		rarity_sum_param.SetInfoParam ("rarity_sum",LogInfoParam.TYPE_INT, string.Empty, rarity_sum);
		loginfo.ParamAdd (rarity_sum_param);
		
		finish_pattern_ids_param.SetInfoParam ("finish_pattern_ids",LogInfoParam.TYPE_ARREY, string.Empty, 0,finish_pattern_ids);
		loginfo.ParamAdd (finish_pattern_ids_param);
		
		skill_fix_ids_param.SetInfoParam ("skill_ids",LogInfoParam.TYPE_ARREY, string.Empty, 0,skill_ids);
		loginfo.ParamAdd (skill_fix_ids_param);
		
		user_score_param.SetInfoParam ("user_score",LogInfoParam.TYPE_INT, string.Empty, user_score);
		loginfo.ParamAdd (user_score_param);
		
		opponent_score_param.SetInfoParam ("opponent_score",LogInfoParam.TYPE_INT, string.Empty, opponent_score);
		loginfo.ParamAdd (opponent_score_param);

		// This has to run before the concatenation below, because it sets result_mission_id.
		CheckMissionSuccess ();
		string mission_info = result_mission_id + loginfo.TextLogToJson ();

		byte[] hashValue = Utility.CalcSha256(Encoding.UTF8.GetBytes(mission_info));
			
		string result_hash = Utility.BytesToHexString(hashValue);

		return result_hash;
	}

	public void CheckMissionSuccess()
	{
		// The stage is looked up by the latest circle id and by stage_now, so CircleDataSet and
		// MissionDataSet must have run first.
		LegendMissionsData now_mission = LegendMissionsDataManager.GetStageData (GetNowCircleId (), stage_now);

		//当日のミッション情報取得
		mission_id [0] = now_mission.mission_type_id1;
		mission_id [1] = now_mission.mission_type_id2;
		mission_id [2] = now_mission.mission_type_id3;
		mission_id [3] = now_mission.mission_type_id4;

		//ミッションの達成チェック
		SetMissionSuccess ();
		// Any slot whose result differs from its mission id fails the stage and sets
		// result_mission_id to 0; this method only ever sets f_stamp to true.
		for (int i = 0; i < 4; i++) {
			if(mission_id[i] != result_id[i])
			{
				result_mission_id = 0;
				return;
			}
		}
		f_stamp = true ;
		result_mission_id = now_mission.id;			//合致しているので達成(クライアント側の判定)
	}
	
	/// <summary>
	/// Ids outside every branch, such as 0, 1000, 2000 or 3002, leave result_id[i] unchanged, so a
	/// slot with mission id 0 matches while result_id[i] is still 0.
	/// </summary>
	public void SetMissionSuccess()
	{
		for (int i = 0; i < 4; i++) {
			if (mission_id [i] > FORMATION_START && mission_id [i] < FORMATION_END_STAR) {
				result_id[i] = mission_id[i];
			}else if( mission_id [i] > FORMATION_END_STAR && mission_id [i] < STAR_END_FINISH) {
				result_id[i] = mission_id[i];
			}else if(mission_id [i] > STAR_END_FINISH && mission_id [i] < FINISH_END_SKILL) {
				// The mission is met when its id minus 2000 is in finish_pattern_ids; for example,
				// 2005 is met if pattern 5 was used.
				result_id[i] = 0;
				foreach(int temp_key in finish_pattern_ids)
				{
					if(mission_id[i] == (temp_key + STAR_END_FINISH))
					{
						result_id[i] = mission_id[i];

					}else{
					}
				}
			}else if(mission_id [i] > FINISH_END_SKILL && mission_id [i] < SKILL_END) {
				// The same rule applies to team skills: 2103 is met if skill_ids holds 3.
				result_id[i] = 0;
				foreach(int temp_key in skill_ids)
				{
					if(mission_id[i] == (temp_key + FINISH_END_SKILL))
					{
						result_id[i] = mission_id[i];

					}else{
					}
				}
			}else if(mission_id [i] == 3001) {
				// 3001 needs a win; a draw does not meet it.
				if(user_score > opponent_score)
				{
					result_id[i] = mission_id[i];
				}else{
					result_id[i] = 0;
				}
			}else if(mission_id [i] > 3100 && mission_id [i] < 3400) {
				// 3101–3105 need at least 1–5 goals scored, 3201–3203 allow at most 0–2 goals
				// conceded, and 3301–3304 need a winning margin of at least 2–5. Any other id
				// between 3101 and 3399 is not met.
				switch(mission_id [i])
				{
				case 3101:
					if(user_score >= 1)
					{
						result_id[i] = mission_id[i];
					}else{
						result_id[i] = 0;
					}
					break;
				case 3102:
					if(user_score >= 2)
					{
						result_id[i] = mission_id[i];
					}else{
						result_id[i] = 0;
					}
					break;
				case 3103:
					if(user_score >= 3)
					{
						result_id[i] = mission_id[i];
					}else{
						result_id[i] = 0;
					}
					break;
				case 3104:
					if(user_score >= 4)
					{
						result_id[i] = mission_id[i];
					}else{
						result_id[i] = 0;
					}
					break;
				case 3105:
					if(user_score >= 5)
					{
						result_id[i] = mission_id[i];
					}else{
						result_id[i] = 0;
					}
					break;
					
				case 3201:
					if(opponent_score == 0)
					{
						result_id[i] = mission_id[i];
					}else{
						result_id[i] = 0;
					}
					break;
				case 3202:
					if(opponent_score <= 1)
					{
						result_id[i] = mission_id[i];
					}else{
						result_id[i] = 0;
					}
					break;
				case 3203:
					if(opponent_score <= 2)
					{
						result_id[i] = mission_id[i];
					}else{
						result_id[i] = 0;
					}
					break;
					
				case 3301:
					// The margin is user_score minus opponent_score, so a 4–1 win meets 3301 and
					// 3302 but not 3303.
					if((user_score - opponent_score) >= 2)
					{
						result_id[i] = mission_id[i];
					}else{
						result_id[i] = 0;
					}
					break;
				case 3302:
					if((user_score - opponent_score) >= 3)
					{
						result_id[i] = mission_id[i];
					}else{
						result_id[i] = 0;
					}
					break;
				case 3303:
					if((user_score - opponent_score) >= 4)
					{
						result_id[i] = mission_id[i];
					}else{
						result_id[i] = 0;
					}
					break;
				case 3304:
					if((user_score - opponent_score) >= 5)
					{
						result_id[i] = mission_id[i];
					}else{
						result_id[i] = 0;
					}
					break;
				default:
					result_id[i] = 0;
					break;
				}
			}
		}
	}


	
}


///////////////////////////////////////////////////////////////////////////
//計測用テキストID

public class LogInfoParam{
	/// <summary>
	/// Type codes that TextLogToJson uses to decide how a parameter's value is written.
	/// </summary>
	public const int TYPE_STRING = 0;
	public const int TYPE_INT = 1;
	public const int TYPE_ARREY = 2;
	
	public string param_name = "";
	public int param_type = TYPE_STRING;
	public string param_string_data = "";
	public int param_int_data = 0;
	public List<int> param_intlist = new List<int>();
	
	
	/// <summary>
	/// Restates the field defaults: an empty name, the string type, empty data and an empty list.
	/// </summary>
	public LogInfoParam(){
		param_name = "";
		param_type = TYPE_STRING;
		param_string_data = "";
		param_int_data = 0;
		param_intlist.Clear();
	}
	
	
	public void SetInfoParam(string _name,int _type,string _sData,int _iData)
	{
		param_name = _name;
		param_type = _type;
		param_string_data = _sData;
		param_int_data = _iData;
	}
	/// <summary>
	/// Appends _lData's items to the existing list instead of replacing it, so a second call on the
	/// same object accumulates values.
	/// </summary>
	public void SetInfoParam(string _name,int _type,string _sData,int _iData,List<int> _lData)
	{
		param_name = _name;
		param_type = _type;
		param_string_data = _sData;
		param_int_data = _iData;
		foreach (int temp in _lData) {
			param_intlist.Add (temp);
		}
	}
}

/// <summary>
/// Collects parameters in the order they are added and renders them as a single JSON object.
/// </summary>
public class TextLoginfo	//送信する情報一式はここに登録する
{
	public List<LogInfoParam> pParam = new List<LogInfoParam> ();
	
	public TextLoginfo(){
	}
	
	public void ParamAdd(LogInfoParam _log_info_param)
	{
		pParam.Add (_log_info_param);
	}
	
	/// <summary>
	/// Writes each name in quotes followed by its value, which is a quoted string, a bare int or a
	/// comma-separated int array. For example, a TYPE_ARREY parameter named ids holding 1 and 2
	/// gives "ids":[1,2], and an empty list gives []. String values go between quotes exactly as
	/// stored, and a type code outside the three constants writes the key and colon with no value.
	/// </summary>
	public string TextLogToJson()
	{
		string  tmp="";
		
		tmp +="{";
		for(int i= 0; i < pParam.Count;i++)
		{
			tmp += "\"";
			tmp += pParam[i].param_name;
			tmp += "\"";
			tmp += ":";
			
			switch(pParam[i].param_type)
			{
			case LogInfoParam.TYPE_STRING:
				tmp += "\"";
				tmp += pParam[i].param_string_data;
				tmp += "\"";
				break;
			case LogInfoParam.TYPE_INT:
				tmp += pParam[i].param_int_data;
				break;
			case LogInfoParam.TYPE_ARREY:
				tmp += "[";
				if(pParam[i].param_intlist.Count > 0) {
					for(int j = 0; j < pParam[i].param_intlist.Count; j++) {
						tmp += pParam[i].param_intlist[j];
						if(j+1 < pParam[i].param_intlist.Count) {
							tmp += ","; 
						}
					}
				}
				tmp += "]";
				break;
			}
			// Commas go only between entries, so there is no trailing comma and an empty parameter
			// list gives {}.
			if(i+1 < pParam.Count) tmp += ",";
		}
		tmp +="}";
		
		return tmp;
	}
}
