/* 　全ファイル共通　*/
using System.Linq;
//DataBase管理マネージャー記述用
using DataBase; //テーブル抽象クラスに当たる基底クラス　これを継承する
using System.Runtime.Serialization;	//serializeに必要？　注意)参照ファイル

/// <summary>
/// master_nationality_multitude_groupsテーブル 　管理クラス
/// ※ IDカラムはなし
/// </summary>
[System.Serializable]	//軽量テーブルは読み込み時間短縮のためにserialize化する 
public class NationalityMultitudeGroupsData : DataBasis {
	//内部データ
	//*機能してるように見えないがとても大切 消すな
	public readonly int  id;								// 0: UNIQUE
	public readonly int  nationality_multitude_group_id;	// 0: INDEX
	public readonly int  nationality_group_id;				// 0: INDEX
	public readonly string  description;					// 0:
	
	private NationalityMultitudeGroupsData() {
    }

	protected NationalityMultitudeGroupsData(SerializationInfo info, StreamingContext context) {
        //基底クラス用コンストラクタ　この処理はだれも触らなくていいですよね・・・？
		SerializeHelper.Constructor(this, info, context);
	}
}

/// <summary>
/// master_nationality_multitude_groupsテーブル 　管理クラス
/// </summary>
public class NationalityMultitudeGroupsDataManager : ManagerBase<NationalityMultitudeGroupsDataManager, NationalityMultitudeGroupsData> {
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NationalityMultitudeGroupsDataManager() : base("master_nationality_multitude_groups", true/*軽量テーブル*/) {}

	#region 独自処理	
	//検索用Linqを書くことが多いので、使用例を用意
	public static NationalityMultitudeGroupsData[] getNationalityMultitudeGroupsIds(int nationality_multitude_group_id) {
		// Unlike the nationality group lookups, 0 is not a wildcard here: it returns only rows
		// whose multitude group ID is 0. No match gives an empty array.
		return(AllData.Where(dto => dto.nationality_multitude_group_id == nationality_multitude_group_id).ToArray());
	}

	#endregion

}
