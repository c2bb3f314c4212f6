/* 　全ファイル共通　*/
using System.Collections.Generic;
//DataBase管理マネージャー記述用
using DataBase; //テーブル抽象クラスに当たる基底クラス　これを継承する
using System.Runtime.Serialization;	//serializeに必要？　注意)参照ファイル

/// <summary>
/// night_cup_awardsテーブル 　管理クラス
/// ※ IDカラムはなし
/// </summary>
[System.Serializable]	//軽量テーブルは読み込み時間短縮のためにserialize化する 
public class NightCupAwardData : DataBasis {
	//内部データ
	//*機能してるように見えないがとても大切 消すな
	public readonly int  id;
	public readonly int  night_cup_schedule_id;	// 	1: INDEX
	public readonly int  rank_start;
	public readonly int  rank_end;
	public readonly int  footballer_id;
	public readonly int  item_id;
	public readonly int  cnt;
	public readonly SHOW_TOP  show_top;
	
	private NightCupAwardData() {
    }
	
	protected NightCupAwardData(SerializationInfo info, StreamingContext context) {
        //基底クラス用コンストラクタ　この処理はだれも触らなくていいですよね・・・？
		SerializeHelper.Constructor(this, info, context);
	}

	#region ENUM
	/// <summary>
	/// 報酬TOP表示
	/// </summary>
	public enum SHOW_TOP{
		/// <summary>
		/// 表示しない
		/// </summary>
		NONE = 0,
		/// <summary>
		/// 左上
		/// </summary>
		LEFT = 1,
		/// <summary>
		/// 右上
		/// </summary>
		RIGHT = 2,
	}
	#endregion
}

/// <summary>
/// 期間限定ナイトカップ 報酬リスト管理
/// </summary>
public class NightCupAwardDataManager : ManagerBase<NightCupAwardDataManager, NightCupAwardData> {
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NightCupAwardDataManager() : base("night_cup_awards", true/*軽量テーブル*/) {}

	#region 独自処理	
	/// <summary>
	/// ランキング順位指定し報酬リストを返す
	/// </summary>
	/// <param name="_schedule_id">スケジュールID</param>
	/// <param name="_rank">ランキング順位</param>
	/// <returns></returns>
	public static NightCupAwardData[] GetAwards(int _schedule_id, int _rank){
		List<NightCupAwardData> _list = new List<NightCupAwardData>();

		foreach(var data in AllData){
			// rank_start and rank_end are both inclusive, and every matching row is returned, so
			// overlapping ranges give several rewards. For example, rank 3 matches both a 1–3 row
			// and a 3–10 row.
			if(data.night_cup_schedule_id == _schedule_id &&
			   _rank >= data.rank_start &&
			   _rank <= data.rank_end){
				_list.Add(data);
			}
		}
		
		return _list.ToArray();
	}
	/// <summary>
	/// 登録されている報酬リストを全て返す
	/// </summary>
	/// <param name="_schedule_id">スケジュールID</param>
	/// <returns></returns>
	public static NightCupAwardData[] GetAwards(int _schedule_id){
		List<NightCupAwardData> _list = new List<NightCupAwardData>();
		
		foreach(var data in AllData){
			// Table order is kept here; no sorting is applied, unlike the base award lookup.
			if(data.night_cup_schedule_id == _schedule_id){
				_list.Add(data);
			}
		}
		
		return _list.ToArray();
	}
	#endregion
}
