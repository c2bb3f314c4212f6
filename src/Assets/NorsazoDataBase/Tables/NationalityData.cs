/*
 * Holds rows of the nationalities table and picks from them. LoadIcon loads a row's icon texture
 * from Resources. GetRandom makes a weighted random pick using each row's possibility.
 * getCustomNationalityList builds a list by id, and MakeList filters rows by group, with group id
 * 0 meaning no filter. MakeList filters a caller-supplied custom list when one is given, and the
 * manager's AllData otherwise.
 */
using UnityEngine;	//GUITexture処理に必要
using System.Collections.Generic;
using System.Linq;
/* 　全ファイル共通　*/
//DataBase管理マネージャー記述用
using DataBase; //テーブル抽象クラスに当たる基底クラス　これを継承する
using System.Runtime.Serialization;	//serializeに必要？　注意)参照ファイル

/// <summary>
/// master_icit_nationalitiesテーブル 　データクラス
/// ※ IDカラムはなし
/// </summary>
[System.Serializable]	//軽量テーブルは読み込み時間短縮のためにserialize化する 
public class NationalityData : DataBasis {
	//内部データ
	//*機能してるように見えないがとても大切 消すな
	public readonly int id;
	public readonly int nationality_group_id; // 	1: INDEX
	public readonly string icon_id;
	public readonly string name;
	/// <summary>
	/// Relative weight used by GetRandom: the higher it is, the more likely the row is drawn, and a
	/// row with 0 is never drawn.
	/// </summary>
	public readonly int possibility;

	public static readonly string RESOURCE_TEXTURE_PATH = "GUI/Nationality/";

	private NationalityData() {
    }
	
	protected NationalityData(SerializationInfo info, StreamingContext context) {
        //基底クラス用コンストラクタ　この処理はだれも触らなくていいですよね・・・？
		SerializeHelper.Constructor(this, info, context);
	}

	public Texture LoadIcon(){
		// The path is relative to a Resources folder and has no file extension, as Resources.Load
		// expects.
		string path = RESOURCE_TEXTURE_PATH + icon_id; 
		Texture texture = Resources.Load(path) as Texture;
		// A missing texture is logged, but null is still returned, so callers must handle null.
		if(texture == null){
			Debug.LogError("NationalityData#LoadIcon not found path=" + path);
		}
		return texture;
	}
}

/// <summary>
/// master_icit_nationalitiesテーブル 　管理クラス
/// </summary>
public class NationalityDataManager : ManagerBase<NationalityDataManager, NationalityData> {
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NationalityDataManager() : base("nationalities", true/*軽量テーブル*/) {}
	
	/// <summary>
	/// 全てのデータ生成後に行う後処理
	/// </summary>
	public override void AfterSetup() {
	}

	#region 独自処理	
	/// <summary>
	/// 数あるNationalityDataの中から1つランダムに返す
	/// </summary>
	/// <returns>NationalityData</returns>
	public NationalityData GetRandom(System.Random random){
		int sum = 0;
		foreach(var data in NationalityDataManager.AllData){
			sum += data.possibility;
		}
		// Example: weights 3, 0, 2 give sum 5, so val is 0 to 4. Values 0–2 go negative on the
		// first row and pick it. Values 3–4 pass the first row, stay at 0 or 1 through the
		// zero-weight row, and go negative on the third. If every weight is 0, Next(0) returns 0,
		// val never goes negative, and null is returned; the same happens for an empty table.
		int val = random.Next(sum);
		foreach(var data in NationalityDataManager.AllData){
			val -= data.possibility;
			if(val < 0){
				return data;
			}
		}
		return null;
	}
	/// <summary>
	/// カスタム国籍リスト取得
	/// </summary>
	public static List<NationalityData> getCustomNationalityList(int[] nationalityIDs){
		List<NationalityData> customNationalityList = new List<NationalityData>();
		for(int i = 0; i < nationalityIDs.Length; i++){
			// Every id must have a row; otherwise tmpNationalityData[0] throws
			// IndexOutOfRangeException. The output keeps the input order, and a repeated id adds
			// the row again.
			NationalityData[] tmpNationalityData = NationalityDataManager.AllData.Where(dto => dto.id == nationalityIDs[i]).ToArray();
			customNationalityList.Add(tmpNationalityData[0]);
		}
		return customNationalityList;
	}

	/// <summary>
	/// 国籍グループIDで絞り込んだ国籍リスト取得
	/// </summary>
	public static NationalityData[] MakeList(int nationality_group_id, List<NationalityData> customNationalityList = null){
		// Any non-null custom list, even an empty one, replaces AllData as the source; only null
		// falls back to AllData.
		if(customNationalityList != null){
			if(nationality_group_id == 0){
				return customNationalityList.ToArray();
			}
			return customNationalityList.Where(dto => dto.nationality_group_id == nationality_group_id).ToArray();
		}
		if(nationality_group_id == 0){
			return AllData.ToArray();
		}
		return AllData.Where(dto => dto.nationality_group_id == nationality_group_id).ToArray();
	}
	#endregion
}
