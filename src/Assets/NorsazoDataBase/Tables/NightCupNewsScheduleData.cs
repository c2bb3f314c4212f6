/* 　全ファイル共通　*/
using System;
//DataBase管理マネージャー記述用
using DataBase; //テーブル抽象クラスに当たる基底クラス　これを継承する
using System.Runtime.Serialization;	//serializeに必要？　注意)参照ファイル

/// <summary>
/// 期間限定ナイトカップ 取得クラス
/// </summary>
[System.Serializable]	//軽量テーブルは読み込み時間短縮のためにserialize化する 
public class NightCupNewsScheduleData : DataBasis {
	//内部データ
	//*機能してるように見えないがとても大切 消すな
	public readonly int  id;
	public readonly string  description;	// 	1: UNIQUE
	public readonly string url;				//
	public readonly string sta_url;			//
	/// <summary>
	/// start_at and end_at are parsed with DateTime.Parse on each GetData call. Text that the
	/// current culture cannot read makes GetData throw a FormatException.
	/// </summary>
	public readonly string start_at;		//
	public readonly string end_at;			//
	private NightCupNewsScheduleData() {
    }
	
	protected NightCupNewsScheduleData(SerializationInfo info, StreamingContext context) {
        //基底クラス用コンストラクタ　この処理はだれも触らなくていいですよね・・・？
		SerializeHelper.Constructor(this, info, context);
	}
}
/// <summary>
/// 期間限定ナイトカップ 管理クラス
/// </summary>
public class NightCupNewsScheduleDataManager : ManagerBase<NightCupNewsScheduleDataManager, NightCupNewsScheduleData> {
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NightCupNewsScheduleDataManager() : base("night_cup_news_schedules", true/*軽量テーブル*/) {}
	#region 独自処理
	/// <summary>
	/// The window is start-inclusive and end-exclusive: with start 20:00 and end 21:00, a _date of
	/// 20:00 matches but 21:00 does not. When windows overlap, the row earlier in AllData wins, and
	/// null means no row is current.
	/// </summary>
	public static NightCupNewsScheduleData GetData(DateTime _date){
		foreach(var data in AllData)
		{
			TimeSpan _ts_from = (_date - DateTime.Parse(data.start_at));
			TimeSpan _ts_to   = (DateTime.Parse(data.end_at) - _date);
			
			if (_ts_from.TotalSeconds >= 0 && _ts_to.TotalSeconds > 0)
			{
				return data;
			}
		}

		return null;
	}
	#endregion
}
