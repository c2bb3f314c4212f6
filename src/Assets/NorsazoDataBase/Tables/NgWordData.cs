/* 　全ファイル共通　*/
//DataBase管理マネージャー記述用
using DataBase; //テーブル抽象クラスに当たる基底クラス　これを継承する
using System;
using System.Runtime.Serialization;	//serializeに必要？　注意)参照ファイル

/// <summary>
/// ng_wordsテーブル 　管理クラス
/// ※ IDカラムはなし
/// </summary>
[System.Serializable]	//軽量テーブルは読み込み時間短縮のためにserialize化する 
public class NgWordData : DataBasis {
	//内部データ
	//*機能してるように見えないがとても大切 消すな
	public readonly string  word				;// 	1: UNIQUE
	private NgWordData() {
    }
	
	protected NgWordData(SerializationInfo info, StreamingContext context) {
        //基底クラス用コンストラクタ　この処理はだれも触らなくていいですよね・・・？
		SerializeHelper.Constructor(this, info, context);
	}
}

/// <summary>
/// NGワード一覧取得マネージャー
/// </summary>
public class NgWordDataManager : ManagerBase<NgWordDataManager, NgWordData> {
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NgWordDataManager() : base("ng_words", true/*軽量テーブル*/, null) {}

	#region 独自処理	
	/// <summary>
	/// 指定された文字列に対して、NGワード判定
	/// </summary>
	public static bool IsValid(string str){
		// Case-insensitive ordinal substring match, so the word "abc" rejects "xABCx". An empty
		// table accepts everything, and str must not be null.
		bool isValid = true;
		foreach( var data in AllData){
			if(str.IndexOf(data.word, StringComparison.OrdinalIgnoreCase) >= 0){
				isValid = false;
				break;
			}
		}
		return isValid;
	}
	#endregion
}
