/*
 * Holds one legend schedule: its name, description, captain, formation and emblem, an opening
 * window stored as start_at and end_at strings, field and keeper uniform columns, and the
 * footballer ids for ten field players and a keeper. AfterSetup gathers the uniform columns into
 * two UniformAvatarInfomation objects. SetUpLegendClubData then copies the identity, those
 * uniforms and the footballer ids into a LegendClubData. The time helpers parse start_at and
 * end_at with DateTime.Parse on every call, so an unparseable value throws there rather than at
 * load time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;	//追加

/// <summary>
/// レジェンドスケジュールデータ
/// </summary>
[System.Serializable]
public class LegendScheduleData : DataBase.DataBasis
{
	public readonly int id;
	public readonly string name;
	public readonly string description;
	public readonly int captain_id;
	public readonly int formation_id;
	public readonly int emblem_id;
	/// <summary>
	/// 難易度 ( max_circle は途中のチェックやサーキットデータの操作に使用する )
	/// </summary>
	public readonly int max_circle;
	public readonly string start_at;
	public readonly string end_at;
	public readonly int manager_flg;
	public readonly string manager_name;
	public readonly PlayerAvatarType field_player_type;
	public readonly int field_shirt_id;
	public readonly int field_shirt_color_id;
	public readonly int field_pants_id;
	public readonly int field_pants_color_id;
	public readonly int field_socks_id;
	public readonly int field_socks_color_id;
	public readonly int field_shoes_id;
	public readonly int field_shoes_color_id;
	public readonly int field_gloves_id;
	public readonly int field_gloves_color_id;
	public readonly int field_number_id;
	public readonly PlayerAvatarType keeper_player_type;
	public readonly int keeper_shirt_id;
	public readonly int keeper_shirt_color_id;
	public readonly int keeper_pants_id;
	public readonly int keeper_pants_color_id;
	public readonly int keeper_socks_id;
	public readonly int keeper_socks_color_id;
	public readonly int keeper_shoes_id;
	public readonly int keeper_shoes_color_id;
	public readonly int keeper_gloves_id;
	public readonly int keeper_gloves_color_id;
	public readonly int keeper_number_id;
	public readonly int pc_footballer_id1;
	public readonly int pc_footballer_id2;
	public readonly int pc_footballer_id3;
	public readonly int pc_footballer_id4;
	public readonly int pc_footballer_id5;
	public readonly int pc_footballer_id6;
	public readonly int pc_footballer_id7;
	public readonly int pc_footballer_id8;
	public readonly int pc_footballer_id9;
	public readonly int pc_footballer_id10;
	public readonly int pc_footballer_id_keeper;
	/// <summary>
	/// Marked NonSerialized, so it is not read from the data. It stays null until AfterSetup builds
	/// it from the field_ columns, and keeper_uniform likewise from the keeper_ columns.
	/// </summary>
	[NonSerialized]
	public UniformAvatarInfomation field_uniform;
	[NonSerialized]
	public UniformAvatarInfomation keeper_uniform;

	private LegendScheduleData() { }

	protected LegendScheduleData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}

	/// <summary>
	/// The window includes its start and excludes its end: with start 10:00 and end 12:00, a _date
	/// of 10:00 or 11:59:59 is open and 12:00 is not.
	/// </summary>
	public bool isOpening(DateTime _date)
	{
		var startspan = ( _date - DateTime.Parse(start_at) );	//開始からの経過時間
		var endspan = ( DateTime.Parse(end_at) - _date );		//終了までの残り時間
		return (startspan.TotalSeconds >= 0 && endspan.TotalSeconds > 0);	
	}

	/// <summary>
	/// Positive once _date is past end_at and negative before it; for example, 30 minutes before
	/// the end gives minus 30 minutes.
	/// </summary>
	public TimeSpan GetTimeSpanFromEnd(DateTime _date)
	{
		var endspan = ( _date - DateTime.Parse(end_at) );		//終了からの経過時間
		return endspan;
	}

	/// <summary>
	/// Passes year, month, day, hour and minute, in that order, to F on the "C_CUP_VALUE_DATE" text
	/// resource. GetString_EndAt does the same for end_at.
	/// </summary>
	public string GetString_StartAt()
	{
		var time = DateTime.Parse(start_at);
		return TextDataManager.Change("C_CUP_VALUE_DATE").F( time.Year, time.Month, time.Day, time.Hour, time.Minute);
	}

	public string GetString_EndAt()
	{
		var time = DateTime.Parse(end_at);
		return TextDataManager.Change("C_CUP_VALUE_DATE").F( time.Year, time.Month, time.Day, time.Hour, time.Minute);
	}

	/// <summary>
	/// Must run before SetUpLegendClubData or any code that reads field_uniform or keeper_uniform,
	/// since both stay null until here. For each, it copies the player type, each part's design and
	/// colour id, and the number id.
	/// </summary>
	public override void AfterSetup()
	{
		field_uniform = new UniformAvatarInfomation();
		field_uniform.player_type = field_player_type;
		field_uniform.shirt_id = field_shirt_id;
		field_uniform.shirt_color_id = field_shirt_color_id;
		field_uniform.pants_id = field_pants_id;
		field_uniform.pants_color_id = field_pants_color_id;
		field_uniform.socks_id = field_socks_id;
		field_uniform.socks_color_id = field_socks_color_id;
		field_uniform.shoes_id = field_shoes_id;
		field_uniform.shoes_color_id = field_shoes_color_id;
		field_uniform.gloves_id = field_gloves_id;
		field_uniform.gloves_color_id = field_gloves_color_id;
		field_uniform.number_id = field_number_id;
		
		keeper_uniform = new UniformAvatarInfomation();
		keeper_uniform.player_type = keeper_player_type;
		keeper_uniform.shirt_id = keeper_shirt_id;
		keeper_uniform.shirt_color_id = keeper_shirt_color_id;
		keeper_uniform.pants_id = keeper_pants_id;
		keeper_uniform.pants_color_id = keeper_pants_color_id;
		keeper_uniform.socks_id = keeper_socks_id;
		keeper_uniform.socks_color_id = keeper_socks_color_id;
		keeper_uniform.shoes_id = keeper_shoes_id;
		keeper_uniform.shoes_color_id = keeper_shoes_color_id;
		keeper_uniform.gloves_id = keeper_gloves_id;
		keeper_uniform.gloves_color_id = keeper_gloves_color_id;
		keeper_uniform.number_id = keeper_number_id;
	}



	//データからNPCクラブを作る
	public void SetUpLegendClubData( LegendClubData _pClub )
	{
		// Writes only the id, name, description, emblem, the two uniforms and the eleven
		// footballer ids. captain_id, formation_id, max_circle and the manager fields are left
		// untouched on _pClub.
		_pClub.id = this.id;
		_pClub.name = this.name;
		_pClub.description = this.description;
		_pClub.emblem_id = this.emblem_id;
		
		//エディットシーンのものをそのまま(UniformAvatarInfomation)
		_pClub.field_uniform = field_uniform;
		_pClub.keeper_uniform = keeper_uniform;
		//pc_footballer_idの登録
		_pClub.footballer_id1 = this.pc_footballer_id1;
		_pClub.footballer_id2 = this.pc_footballer_id2;
		_pClub.footballer_id3 = this.pc_footballer_id3;
		_pClub.footballer_id4 = this.pc_footballer_id4;
		_pClub.footballer_id5 = this.pc_footballer_id5;
		_pClub.footballer_id6 = this.pc_footballer_id6;
		_pClub.footballer_id7 = this.pc_footballer_id7;
		_pClub.footballer_id8 = this.pc_footballer_id8;
		_pClub.footballer_id9 = this.pc_footballer_id9;
		_pClub.footballer_id10 = this.pc_footballer_id10;
		_pClub.footballer_id_keeper = this.pc_footballer_id_keeper;
	}
}
