/*
 * Holds one cup schedule row with up to four phase names and builds display names from them. Each
 * phase name is a template with placeholders for the cup number, hometown, area and block.
 * GetCupName fills the place names from the user's hometown or from a given result's hometown.
 * GetAwardName blanks the place names and appends an award label.
 */
using System;
using System.Runtime.Serialization;

/// <summary>マスタデータ</summary>
[Serializable]
public class CupScheduleData : DataBase.DataBasis
{
	/// <summary>
	/// Phase numbers outside 1–4 leave the name empty, and an empty name is returned unchanged.
	/// </summary>
	public string GetCupName( int _phase_number, bool _hide_number, CupResultInfo _info = null )
	{
		string cup_name = string.Empty;
		switch( _phase_number ){
		case 1: cup_name = phase1_name; break;
		case 2: cup_name = phase2_name; break;
		case 3: cup_name = phase3_name; break;
		case 4: cup_name = phase4_name; break;
		}
		if( ! string.IsNullOrEmpty( cup_name ) )
		{
			UserData user_data = GameStateManager.UserData.Value;
			// Without user data, the template is returned with all its placeholders still in
			// place.
			if( user_data != null )
			{
				HometownData hometown_data = null;
				// A passed result's hometown is used instead of the user's own. Area and block are
				// then looked up from that hometown.
				if( _info == null ){
					hometown_data	= HometownDataManager.Get( user_data.hometown_id );
				} else {
					hometown_data	= HometownDataManager.Get( _info.hometown_id );
				}
				AreaData area_data			= AreaDataManager.Get( hometown_data.area_id );
				BlockData block_data		= BlockDataManager.Get( area_data.block_id );
				// When the number is hidden or disp_cup_number is 0 or less, the whole
				// C_CUP_LABEL_CUP_NUMBER label built around the placeholder is removed. Otherwise
				// the placeholder is replaced by the number, so with disp_cup_number 5 it becomes
				// "5".
				if( _hide_number || disp_cup_number <= 0 ){
					cup_name	= cup_name.Replace( string.Format( TextDataManager.Change("C_CUP_LABEL_CUP_NUMBER"), "$disp_cup_number" ), string.Empty);
				} else {
					cup_name	= cup_name.Replace( "$disp_cup_number", disp_cup_number.ToString() );
				}
				cup_name	= cup_name.Replace( "$hometown_name"	, hometown_data.name );
				cup_name	= cup_name.Replace( "$area_name"		, area_data.name );
				cup_name	= cup_name.Replace( "$block_name"		, block_data.name );
			}
		}
		return cup_name;
	}

	/// <summary>
	/// Needs no user data. Place placeholders become empty, and a space plus the award label is
	/// appended. A phase outside 1–4 therefore returns just that suffix.
	/// </summary>
	public string GetAwardName( int _phase_number, bool _hide_number = false ){
		string cup_name = string.Empty;
		switch( _phase_number ){
		case 1: cup_name = phase1_name; break;
		case 2: cup_name = phase2_name; break;
		case 3: cup_name = phase3_name; break;
		case 4: cup_name = phase4_name; break;
		}
		if( _hide_number || disp_cup_number <= 0 ){
			cup_name	= cup_name.Replace( string.Format( TextDataManager.Change("C_CUP_LABEL_CUP_NUMBER"), "$disp_cup_number" ), string.Empty);
		} else {
			cup_name	= cup_name.Replace( "$disp_cup_number", disp_cup_number.ToString() );
		}
		cup_name	= cup_name.Replace( "$hometown_name"	, string.Empty );
		cup_name	= cup_name.Replace( "$area_name"		, string.Empty );
		cup_name	= cup_name.Replace( "$block_name"		, string.Empty );
		
		cup_name	= cup_name + " " + TextDataManager.Change("C_CUP_LABEL_AWARD_REWARD");

		return cup_name;
	}

	public readonly int id;							//cup_schedules.id
	public readonly int cup_number;					//実際の大会回数
	/// <summary>
	/// Used only for display in names, and only when above 0. The managers filter by cup_number
	/// instead.
	/// </summary>
	public readonly int disp_cup_number;			//表示する大会回数
	public readonly string disp_start_at;			//表示上の開催期間開始日時
	public readonly string phase1_name;				//大会名(最初$hometown_nameを地域名に置換)
	public readonly string phase2_name;				//大会名
	public readonly string phase3_name;				//大会名
	public readonly string phase4_name;				//大会名
	public readonly int cup_schedule_group_id;		//スケジュールグループ	※ユーザは異なるレコードにアクセスできない
	public readonly int cup_schedule_phase_group_id;//大会フェーズグループ	※ユーザは異なるレコードにアクセスできない
	public readonly int cup_regulation_id;			//大会規定
	public readonly int award_footballer1;			//1位受賞選手
	public readonly int award_footballer2;			//2位受賞選手
	public readonly int nationality;				//一般国
	public readonly int nationality_foreigner;		//外国人優先国

	/// <summary>デシリアライズ用のprivateコンストラクタ</summary>
	private CupScheduleData()
	{
	}

	/// <summary>デシリアライズ用のprotectedコンストラクタ</summary>
	protected CupScheduleData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}
