/* 　全ファイル共通　*/
using System.Linq;
//DataBase管理マネージャー記述用
using DataBase; //テーブル抽象クラスに当たる基底クラス　これを継承する
using System.Runtime.Serialization;	//serializeに必要？　注意)参照ファイル

/// <summary>
/// master_nationality_groupsテーブル 　管理クラス
/// ※ IDカラムはなし
/// </summary>
[System.Serializable]	//軽量テーブルは読み込み時間短縮のためにserialize化する 
public class NationalityGroupsData : DataBasis {
	//内部データ
	//*機能してるように見えないがとても大切 消すな
	public readonly int id;
	/// <summary>
	/// Each row pairs a group id with a nationality id; IsInNationaltyGroup looks for a row holding
	/// both.
	/// </summary>
	public readonly int nationality_group_id; // 	1: INDEX
	public readonly int nationality_id; // 	1: INDEX
	public readonly string description;
	
	private NationalityGroupsData() {
    }

	protected NationalityGroupsData(SerializationInfo info, StreamingContext context) {
        //基底クラス用コンストラクタ　この処理はだれも触らなくていいですよね・・・？
		SerializeHelper.Constructor(this, info, context);
	}
}

/// <summary>
/// master_nationality_groupsテーブル 　管理クラス
/// </summary>
public class NationalityGroupsDataManager : ManagerBase<NationalityGroupsDataManager, NationalityGroupsData> {
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NationalityGroupsDataManager() : base("master_nationality_groups", true/*軽量テーブル*/) {}

	#region 独自処理	
	//検索用Linqを書くことが多いので、使用例を用意
	public static NationalityGroupsData[] getNationalityGroupIds(int nationality_group_id) {
		// Group id 0 stands for every group, so all rows come back unfiltered.
		if(nationality_group_id == 0){
			return(AllData.ToArray());
		}else{
			return(AllData.Where(dto => dto.nationality_group_id == nationality_group_id).ToArray());
		}
	}
	
	/// <summary>
	/// Group 0 returns true for any nationality id, without looking at the table. For any other
	/// group, it is true when at least one row pairs the two ids; Count walks every row either way.
	/// </summary>
	public static bool IsInNationaltyGroup(int nationality_group_id, int nationality_id) {
		if(nationality_group_id == 0){
			return(true);
		}else{
			int cnt = AllData.Where(dto => dto.nationality_group_id == nationality_group_id
			                       && dto.nationality_id == nationality_id).Count();
			return(0 < cnt);
		}
	}

	#endregion

}
