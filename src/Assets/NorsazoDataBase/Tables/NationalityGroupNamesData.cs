/* 　全ファイル共通　*/
using System.Linq;
//DataBase管理マネージャー記述用
using DataBase; //テーブル抽象クラスに当たる基底クラス　これを継承する
using System.Runtime.Serialization;	//serializeに必要？　注意)参照ファイル

/// <summary>
/// master_nationality_group_namesテーブル 　管理クラス
/// ※ IDカラムはなし
/// </summary>
[System.Serializable]	//軽量テーブルは読み込み時間短縮のためにserialize化する 
public class NationalityGroupNamesData : DataBasis {
	//内部データ
	//*機能してるように見えないがとても大切 消すな
	public readonly int id; // 	1: UNIQUE
	public readonly string value;
	public readonly int disp_flag;

	
	private NationalityGroupNamesData() {
    }

	protected NationalityGroupNamesData(SerializationInfo info, StreamingContext context) {
        //基底クラス用コンストラクタ　この処理はだれも触らなくていいですよね・・・？
		SerializeHelper.Constructor(this, info, context);
	}
}

/// <summary>
/// master_nationality_group_namesテーブル 　管理クラス
/// </summary>
public class NationalityGroupNamesDataManager : ManagerBase<NationalityGroupNamesDataManager, NationalityGroupNamesData> {
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NationalityGroupNamesDataManager() : base("master_nationality_group_names", true/*軽量テーブル*/) {}

	#region 独自処理	
	//検索用Linqを書くことが多いので、使用例を用意
	public static NationalityGroupNamesData[] MakeList() {
		// Only rows with disp_flag exactly 1 are returned, and any other value hides the row.
		// Table order is kept.
		return(AllData.Where(dto => dto.disp_flag == 1).ToArray());
	}
	#endregion

}
