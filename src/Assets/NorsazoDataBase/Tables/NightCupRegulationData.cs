/*
 * Describes one night cup regulation row: caps, match point cost, supporter and experience awards
 * per win, loss and draw plus a finish award, game count and group size. It registers a manager
 * for master_night_cup_regulations that declares no lookups of its own.
 */
using System;
/* 　全ファイル共通　*/
//DataBase管理マネージャー記述用
using DataBase; //テーブル抽象クラスに当たる基底クラス　これを継承する
using System.Runtime.Serialization;	//serializeに必要？　注意)参照ファイル

/// <summary>
/// master_night_cup_regulationsテーブル 　管理クラス
/// ※ IDカラムはなし
/// </summary>
[System.Serializable]	//軽量テーブルは読み込み時間短縮のためにserialize化する 
public class NightCupRegulationData : DataBasis {
	//内部データ
	//*機能してるように見えないがとても大切 消すな
	public readonly int  id;							// 0: UNIQUE
	public readonly int  max_legend;
	public readonly int  match_point_cost;
	public readonly int  award_win_supporter_cnt;
	public readonly int  award_lose_supporter_cnt;
	public readonly int  award_draw_supporter_cnt;
	public readonly int  award_win_exp;
	public readonly int  award_lose_exp;
	public readonly int  award_draw_exp;
	public readonly int  award_finish_exp;
	public readonly int  max_games;
	public readonly int  group_user_count;
	private NightCupRegulationData() {
    }
	
	/// <summary>
	/// This is the constructor signature .NET serialization uses to rebuild an object; filling the
	/// readonly fields is left to SerializeHelper.Constructor.
	/// </summary>
	protected NightCupRegulationData(SerializationInfo info, StreamingContext context) {
        //基底クラス用コンストラクタ　この処理はだれも触らなくていいですよね・・・？
		SerializeHelper.Constructor(this, info, context);
	}
}

/// <summary>
/// master_night_cup_regulationsテーブル 　管理クラス
/// </summary>
public class NightCupRegulationDataManager : ManagerBase<NightCupRegulationDataManager, NightCupRegulationData> {
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NightCupRegulationDataManager() : base("master_night_cup_regulations", true/*軽量テーブル*/) {}
}
