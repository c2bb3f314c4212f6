/* 　全ファイル共通　*/
//DataBase管理マネージャー記述用
using DataBase; //テーブル抽象クラスに当たる基底クラス　これを継承する
using System.Runtime.Serialization;	//serializeに必要？　注意)参照ファイル

/// <summary>
/// match_constantsテーブル 　管理クラス
/// ※ IDカラムはなし
/// </summary>
[System.Serializable]	//軽量テーブルは読み込み時間短縮のためにserialize化する 
public class MatchConstantData : DataBasis {
	//内部データ
	//*機能してるように見えないがとても大切 消すな
	public readonly string	name;// 	1: UNIQUE
	/// <summary>
	/// Raw text of the constant; AfterSetup copies it into stringValue and tries to read it as a
	/// whole number and as a decimal number.
	/// </summary>
	public readonly string	value;
	
	//本番データ
	[System.NonSerialized]
	public string stringValue;
	[System.NonSerialized]
	public int    intValue;
	[System.NonSerialized]
	public long   longValue;
	[System.NonSerialized]
	public float  floatValue;

	private MatchConstantData() {
    }
	
	protected MatchConstantData(SerializationInfo info, StreamingContext context) {
        //基底クラス用コンストラクタ　この処理はだれも触らなくていいですよね・・・？
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// Each parse sits in its own try, so one failure leaves the other results in place. For
	/// example, "1.5" gives floatValue 1.5 while longValue and intValue stay 0. "3000000000" gives
	/// longValue 3000000000, but the checked cast then throws, so intValue stays 0.
	/// </summary>
	public  override void AfterSetup() {
		stringValue = value;
		try{
			longValue = System.Int64.Parse(stringValue);
			intValue  = checked((int)longValue);
		}catch(System.Exception){
			//SILENCE
		}
		try{
			// InvariantCulture makes "1.5" read with a dot as the decimal mark whatever the
			// device's locale is.
			floatValue = System.Single.Parse(stringValue, System.Globalization.CultureInfo.InvariantCulture);
		}catch(System.Exception){
			//SILENCE
		}
	}
}

/// <summary>
/// 定数一覧取得マネージャー
/// </summary>
public class MatchConstantDataManager : ManagerBase<MatchConstantDataManager, MatchConstantData> {
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MatchConstantDataManager() : base("match_constants", true/*軽量テーブル*/, "name") {}

	#region 独自処理	
	/// <summary>
	/// Scans the rows in AllData order and returns the first whose name equals the argument. It
	/// returns null when none matches, so callers must check for null.
	/// </summary>
	public static MatchConstantData GetConstantData(string name){
		foreach(var data in AllData){
			if(data.name == name)
				return data;
		}
		return null;
	}
	#endregion
}
