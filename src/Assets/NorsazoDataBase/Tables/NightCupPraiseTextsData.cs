/* 　全ファイル共通　*/
using System;
//DataBase管理マネージャー記述用
using DataBase; //テーブル抽象クラスに当たる基底クラス　これを継承する
using System.Runtime.Serialization;	//serializeに必要？　注意)参照ファイル

/// <summary>
/// 期間限定ナイトカップ 取得クラス
/// </summary>
[System.Serializable]	//軽量テーブルは読み込み時間短縮のためにserialize化する 
public class NightCupPraiseTextsData : DataBasis {
	//内部データ
	//*機能してるように見えないがとても大切 消すな
	public readonly int  id;
	public readonly int  rank_start;	// 	1: UNIQUE
	public readonly int  rank_end;		//
	public readonly string  text;		//
	private NightCupPraiseTextsData() {
    }
	
	protected NightCupPraiseTextsData(SerializationInfo info, StreamingContext context) {
        //基底クラス用コンストラクタ　この処理はだれも触らなくていいですよね・・・？
		SerializeHelper.Constructor(this, info, context);
	}
}
/// <summary>
/// 期間限定ナイトカップ 管理クラス
/// </summary>
public class NightCupPraiseTextsDataManager : ManagerBase<NightCupPraiseTextsDataManager, NightCupPraiseTextsData> {
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NightCupPraiseTextsDataManager() : base("night_cup_praise_texts", true/*軽量テーブル*/) {}
	#region 独自処理
	/// <summary>
	/// 順位指定し称賛文を返す
	/// </summary>
	/// <param name="_rank">ランキング順位</param>
	/// <returns></returns>
	public static string GetPraiseText(int _rank){
		// The first row whose inclusive range holds the rank wins, so with overlaps table order
		// decides. A rank outside every range gives null.
		foreach(var data in AllData)
		{
			if(_rank >= data.rank_start  &&
			   _rank <= data.rank_end     )
			{
				return data.text;
			}
		}
		return null;
	}
	#endregion
}
