/*
 * Holds one phase of a cup schedule with its period and ranking rules, and answers time questions
 * about it. Each method parses start_at or end_at with DateTime.Parse on every call, so these must
 * hold parseable dates. The two string methods return an empty string when their date is missing,
 * and otherwise build text from the C_CUP_VALUE_DATE format.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Collections.Generic;

/// <summary>マスタデータ</summary>
[Serializable]
public class CupSchedulePhaseData : DataBase.DataBasis
{
	/// <summary>
	/// True from start_at inclusive to end_at exclusive. For a 10:00–12:00 phase, 10:00 and 11:59
	/// are open but 12:00 is not.
	/// </summary>
	public bool IsOpening( DateTime _date ){
		TimeSpan start	= _date - DateTime.Parse( start_at );//ログイン時・スタート時間から何秒たったか
		TimeSpan end	= DateTime.Parse( end_at ) - _date;       //終了時間からログイン時を引く
		return ( start.TotalSeconds >= 0 && end.TotalSeconds > 0 );//開始秒をたして0より大きく、終了秒が0より大きい
	}


	/// <summary>
	/// Fills the format with year, month, day, hour and minute; without the year, an empty string
	/// takes its slot. When a weekday is wanted, the short Japanese day name in parentheses is
	/// inserted at a fixed character offset. The offset is 11 with the year, and 6 without it after
	/// the first character is dropped. Both offsets depend on the layout of the format text.
	/// </summary>
	public string GetString_StartAt( bool isDrawYear, bool isDrawWeek ){
		if( !string.IsNullOrEmpty( start_at ) ){
			DateTime _start_date = DateTime.Parse( start_at );
			string view_start_date = string.Empty;
			if( isDrawYear ){
				view_start_date = string.Format( TextDataManager.Change("C_CUP_VALUE_DATE"), _start_date.Year, _start_date.Month, _start_date.Day, _start_date.Hour, _start_date.Minute );
				if( isDrawWeek ){
					string day_of_the_week = "(" + _start_date.ToString("ddd",new CultureInfo("ja-JP")) + ")";
					view_start_date = view_start_date.Insert( 11, day_of_the_week );
				}
			} else {
				view_start_date = string.Format( TextDataManager.Change("C_CUP_VALUE_DATE"), string.Empty, _start_date.Month, _start_date.Day, _start_date.Hour, _start_date.Minute );
				if( isDrawWeek ){
					string day_of_the_week	= "(" + _start_date.ToString("ddd",new CultureInfo("ja-JP")) + ")";
					view_start_date			= view_start_date.Remove( 0, 1 );
					view_start_date			= view_start_date.Insert( 6, day_of_the_week );
				}
			}
			return view_start_date;
		}
		return string.Empty;
	}

	/// <summary>
	/// Uses the same formatting and offsets as GetString_StartAt, applied to end_at.
	/// </summary>
	public string GetString_EndAt( bool isDrawYear, bool isDrawWeek ){
		if( !string.IsNullOrEmpty( end_at ) ){
			DateTime _end_date = DateTime.Parse( end_at );
			string view_end_date = string.Empty;
			if( isDrawYear ){
				view_end_date = string.Format( TextDataManager.Change("C_CUP_VALUE_DATE"), _end_date.Year, _end_date.Month, _end_date.Day, _end_date.Hour, _end_date.Minute );
				if( isDrawWeek ){
					string day_of_the_week = "(" + _end_date.ToString("ddd",new CultureInfo("ja-JP")) + ")";
					view_end_date = view_end_date.Insert( 11, day_of_the_week );
				}
			} else {
				view_end_date = string.Format( TextDataManager.Change("C_CUP_VALUE_DATE"), string.Empty, _end_date.Month, _end_date.Day, _end_date.Hour, _end_date.Minute );
				if( isDrawWeek ){
					string day_of_the_week	= "(" + _end_date.ToString("ddd",new CultureInfo("ja-JP")) + ")";
					view_end_date			= view_end_date.Remove( 0, 1 );
					view_end_date			= view_end_date.Insert( 6, day_of_the_week );
				}
			}
			return view_end_date;
		}
		return string.Empty;
	}

	/// <summary>
	/// Positive once _date is past end_at and negative before it. Thirty minutes after the end
	/// gives +00:30:00.
	/// </summary>
	public TimeSpan GetTimeSpanFromEnd( DateTime _date ){
		return _date - DateTime.Parse( end_at );
	}

	public readonly int id;								//cup_schedule_phases.id
	public readonly int cup_schedule_phase_group_id;	//グルーピング
	public readonly int phase_number;					//フェーズ番号
	public readonly int next_cup_schedule_phase_id;		//次回フェーズ
	public readonly string description;					//説明文
	public readonly int cup_base_award_group_id;		//基礎表彰パターン
	public readonly string start_at;					//フェーズ開始日時
	public readonly string end_at;						//フェーズ終了日時
	public readonly int group_user_count;				//1グループ人数
	public readonly int next_phase_ranking;				//次回フェーズに進出できる順位
	public readonly int max_games;						//グループ最大試合数

	/// <summary>デシリアライズ用のprivateコンストラクタ</summary>
	private CupSchedulePhaseData()
	{
	}

	/// <summary>デシリアライズ用のprotectedコンストラクタ</summary>
	protected CupSchedulePhaseData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
