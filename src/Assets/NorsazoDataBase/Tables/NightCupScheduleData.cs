/*
 * Models one night cup schedule row and turns its raw strings into what screens show. isOpening
 * and GetTimeSpanFromEnd compare a given time with start_at and end_at, which are parsed again on
 * every call. GetCupName and GetAwardName fill the $-placeholders in name. The GetString_ methods
 * format dates through text templates looked up in TextDataManager. The manager finds rows by
 * cup_number or by which one is open at a given time, taking the first match in AllData order.
 */
using UnityEngine;
/* 　全ファイル共通　*/
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
//DataBase管理マネージャー記述用
using DataBase; //テーブル抽象クラスに当たる基底クラス　これを継承する
using System.Runtime.Serialization;	//serializeに必要？　注意)参照ファイル

/// <summary>
/// 期間限定ナイトカップ 取得クラス
/// </summary>
[System.Serializable]	//軽量テーブルは読み込み時間短縮のためにserialize化する 
public class NightCupScheduleData : DataBasis {
	//内部データ
	//*機能してるように見えないがとても大切 消すな
	public readonly int  id;
	public readonly string  name;							// 	1: UNIQUE
	public readonly int  exhibition_group_id;				// 参加できる選手リストID
	/// <summary>
	/// The key searched by MakeMatchList and GetData(int); MakeMatchList returns every row sharing
	/// it.
	/// </summary>
	public readonly int  cup_number;						//
	public readonly int  disp_night_cup_number;				//
	public readonly string  start_at;						// カップ開始日時
	public readonly string  end_at;							// カップ終了日時
	public readonly int  night_cup_regulation_id;			// 大会レギュレーションID
	/// <summary>
	/// Matches night_cup_base_award_group_id on NightCupBaseAwardData rows, the key their GetAwards
	/// methods filter by.
	/// </summary>
	public readonly int  night_cup_base_award_group_id;		//  ナイトカップ報酬リストID
	public readonly int  next_night_cup_schedule_id;		// 次回大会のナイトカップマスターID

	private NightCupScheduleData() {
    }

	protected NightCupScheduleData(SerializationInfo info, StreamingContext context) {
        //基底クラス用コンストラクタ　この処理はだれも触らなくていいですよね・・・？
		SerializeHelper.Constructor(this, info, context);
	}

	#region 独自処理

	/// <summary>
	/// 引数の時間で開催中かどうか
	/// </summary>
	/// <param name="_date"></param>
	/// <returns>true = 開催中</returns>
	public bool isOpening(DateTime _date)
	{
		TimeSpan _ts_from = (_date - DateTime.Parse(start_at));
		TimeSpan _ts_to   = (DateTime.Parse(end_at) - _date);
		// The start is inclusive and the end exclusive, so at exactly end_at the cup is no longer
		// open.
		return (_ts_from.TotalSeconds >= 0 && _ts_to.TotalSeconds > 0);
	}
	/// <summary>
	/// 終了日からの時間取得
	/// </summary>
	/// <param name="_date"></param>
	/// <returns></returns>
	public TimeSpan GetTimeSpanFromEnd(DateTime _date){
		// Positive once the cup has ended: a _date 30 minutes after end_at gives +00:30:00, and
		// any time before the end gives a negative span.
		return (_date - DateTime.Parse(end_at));
	}

	/// <summary>
	/// カップ名取得
	/// </summary>
	/// <returns></returns>
	public string GetCupName(bool _hide_number = false)
	{
		string _name = name;
		// With no user, the name is returned as stored, placeholders included.
		UserData _user = GameStateManager.UserData.Value;
		if(_user != null){
			// Hometown, area and block are each looked up from the previous result with no null
			// check, so the user's hometown_id must lead to an existing chain.
			HometownData _hometown = HometownDataManager.Get(_user.hometown_id);
			AreaData _area = AreaDataManager.Get(_hometown.area_id);
			BlockData _block = BlockDataManager.Get(_area.block_id);

			if(_hide_number || disp_night_cup_number <= 0){
				// The whole label built from the C_CUP_LABEL_CUP_NUMBER template around the
				// placeholder is removed, so the label text goes together with the number. A name
				// whose label differs from that template keeps its text.
				_name = _name.Replace(string.Format(TextDataManager.Change("C_CUP_LABEL_CUP_NUMBER"), "$disp_cup_number"),string.Empty);
			}
			else{
				_name = _name.Replace("$disp_cup_number",disp_night_cup_number.ToString());
			}

			_name = _name.Replace("$hometown_name", _hometown.name);
			_name = _name.Replace("$area_name", _area.name);
			_name = _name.Replace("$block_name", _block.name);
		}

		return _name;
	}

	/// <summary>
	///  報酬リスト名取得
	/// </summary>
	/// <returns></returns>
	public string GetAwardName(bool _hide_number = false){
		string _name = name;

		if(_hide_number || disp_night_cup_number <= 0){
			// Same number handling as GetCupName; this method never reads the user.
			_name = _name.Replace(string.Format(TextDataManager.Change("C_CUP_LABEL_CUP_NUMBER"), "$disp_cup_number"),string.Empty);
		}
		else{
			_name = _name.Replace("$disp_cup_number",disp_night_cup_number.ToString());
		}
		
		// The place placeholders are blanked rather than filled, so the award name does not depend
		// on any user, and a reward label is appended after a space.
		_name = _name.Replace("$hometown_name", string.Empty);
		_name = _name.Replace("$area_name", string.Empty);
		_name = _name.Replace("$block_name", string.Empty);

		_name = _name + " " + TextDataManager.Change("C_CUP_LABEL_AWARD_REWARD");

		return _name;
	}

	/// <summary>
	/// カップ開始日時フォーマットした文字列取得
	/// </summary>
	/// <returns></returns>
	public string GetString_StartAt(){
		DateTime _dt = DateTime.Parse(start_at);
		// The template receives, in order, year, month, day, hour and minute.
		return string.Format(TextDataManager.Change("C_CUP_VALUE_DATE"), _dt.Year, _dt.Month, _dt.Day, _dt.Hour, _dt.Minute);
	}
	public string GetString_EndAt(){
		DateTime _dt = DateTime.Parse(end_at);
		return string.Format(TextDataManager.Change("C_CUP_VALUE_DATE"), _dt.Year, _dt.Month, _dt.Day, _dt.Hour, _dt.Minute);
	}

	// 引数が増えてしまったので，関数を増やした
	public string GetString_StartAt(bool in_isDrawYear = true, bool in_isDrawWeek=false)
	{	
		DateTime _dt = DateTime.Parse(start_at);
		string _str = string.Empty;
		if (in_isDrawYear)
		{
			_str = string.Format(TextDataManager.Change("C_CUP_VALUE_DATE"), _dt.Year, _dt.Month, _dt.Day, _dt.Hour, _dt.Minute);
			if (in_isDrawWeek)
			{
				string _week = "(" + _dt.ToString("ddd", new CultureInfo("ja-JP")) + ")\n";
				// The weekday, in Japanese short form in brackets and followed by a newline, goes
				// in at the fixed character index 11. Its position therefore depends on the length
				// of the template's output.
				_str = _str.Insert(11, _week);
			}
		}
		else
		{
			// The year slot gets an empty string, so the template renders without a year.
			_str = string.Format(TextDataManager.Change("C_CUP_VALUE_DATE"), string.Empty, _dt.Month, _dt.Day, _dt.Hour, _dt.Minute);
			if (in_isDrawWeek)
			{
				string _week = "(" + _dt.ToString("ddd", new CultureInfo("ja-JP")) + ")\n";
				// Once the year is blank, the first character is dropped and the weekday goes in
				// at index 6; both offsets are fixed to the template's layout.
				_str = _str.Remove(0,1);
				_str = _str.Insert(6, _week);
			}
		}

		return _str;
	}
	public string GetString_EndAt(bool in_isDrawYear = true, bool in_isDrawWeek=false)
	{
		DateTime _dt = DateTime.Parse(end_at);
		string _str = string.Empty;
		
		if (in_isDrawYear)
		{
			_str = string.Format(TextDataManager.Change("C_CUP_VALUE_DATE"), _dt.Year, _dt.Month, _dt.Day, _dt.Hour, _dt.Minute);
			if (in_isDrawWeek)
			{
				// Unlike GetString_StartAt, no newline follows the weekday here.
				string _week = "(" + _dt.ToString("ddd", new CultureInfo("ja-JP")) + ")";
				_str = _str.Insert(11, _week);
			}
		}
		else
		{
			_str = string.Format(TextDataManager.Change("C_CUP_VALUE_DATE"), string.Empty, _dt.Month, _dt.Day, _dt.Hour, _dt.Minute);
			if (in_isDrawWeek)
			{
				string _week = "(" + _dt.ToString("ddd", new CultureInfo("ja-JP")) + ")";
				_str = _str.Remove(0,1);
				_str = _str.Insert(6, _week);            
			}
		}
		
		return _str;
	}

	/// <summary>
	/// カップ期間文字列 開始日時(2014/2/21（月）20:00)を取得
	/// </summary>
	/// <returns></returns>
	public string GetString_StartAt2()
	{
		//2014/8/6(月)開始
		DateTime _dt = DateTime.Parse(start_at);
		// Takes the same five values as the other date methods, formatted with the
		// C_NIGHT_CUP_VALUE_DATE template instead.
		return string.Format(TextDataManager.Change("C_NIGHT_CUP_VALUE_DATE"), _dt.Year, _dt.Month, _dt.Day, _dt.Hour, _dt.Minute);
	}

	/// <summary>
	/// カップ期間文字列 終了日時(2014/2/21（月）21:00)を取得
	/// </summary>
	/// <returns></returns>
	public string GetString_EndAt2()
	{
		DateTime _dt = DateTime.Parse(end_at);
		return string.Format(TextDataManager.Change("C_NIGHT_CUP_VALUE_DATE"), _dt.Year, _dt.Month, _dt.Day, _dt.Hour, _dt.Minute);
	}
	/// <summary>
	/// カップ期間文字列 終了日時(21:00)を取得
	/// </summary>
	/// <returns></returns>
	public string GetString_EndAt3()
	{
		DateTime _dt = DateTime.Parse(end_at);
		// D2 pads each part to two digits: 9:05 becomes "09:05".
		return string.Format("{0:D2}:{1:D2}", _dt.Hour, _dt.Minute);
	}
	#endregion
}

/// <summary>
/// 期間限定ナイトカップ 管理クラス
/// </summary>
public class NightCupScheduleDataManager : ManagerBase<NightCupScheduleDataManager, NightCupScheduleData> {
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NightCupScheduleDataManager() : base("night_cup_schedules", true/*軽量テーブル*/) {}

	#region 独自処理	

	/// <summary>
	/// Returns every row with that cup_number in AllData order, or an empty array when none
	/// matches.
	/// </summary>
	public static NightCupScheduleData[] MakeMatchList(int _cup_number){
		List<NightCupScheduleData> _list = new List<NightCupScheduleData>();
		
		foreach(var data in NightCupScheduleDataManager.AllData){
			if(data.cup_number == _cup_number){
				_list.Add(data);
			}
		}

		return _list.ToArray();
	}
	/// <summary>
	/// 現在開催されているナイトカップを取得する
	/// </summary>
	/// <returns></returns>
	public static NightCupScheduleData GetOpeningData(DateTime _date){
		// Returns the first row isOpening accepts, so with overlapping windows AllData order
		// decides; null means nothing is open.
		foreach(var data in NightCupScheduleDataManager.AllData){
			if(data.isOpening(_date)){
				return data;
			}
		}
		return null;
	}
	/// <summary>
	/// カップ番号指定でデータを取得する
	/// </summary>
	/// <param name="_cup_number"></param>
	/// <returns></returns>
	public static NightCupScheduleData GetData(int _cup_number){
		// Unlike MakeMatchList, this returns only the first row with the number, and null when
		// none matches.
		foreach(var data in NightCupScheduleDataManager.AllData){
			if(data.cup_number == _cup_number){
				return data;
			}
		}

		return null;
	}
	#endregion
}
