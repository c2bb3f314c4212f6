/* 　全ファイル共通　*/
using System.Collections.Generic;
using System.Linq;
//DataBase管理マネージャー記述用
using DataBase; //テーブル抽象クラスに当たる基底クラス　これを継承する
using System.Runtime.Serialization;	//serializeに必要？　注意)参照ファイル

/// <summary>
/// 基本ラウンドカップ(ナイトカップ)報酬データクラス
/// </summary>
[System.Serializable]	//軽量テーブルは読み込み時間短縮のためにserialize化する 
public class NightCupBaseAwardData : DataBasis {
	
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

	public readonly int		id;
	public readonly int		night_cup_base_award_group_id;	//  ナイトカップ報酬リストID
	public readonly int		rank_start;						//  対象順位 開始
	public readonly int		rank_end;						//  対象順位 終了（同じ値でも可）
	public readonly int		footballer_id;					//  選手マスターID　フットボーラーの場合はフットボーラーID
	public readonly int		item_id;						//  アイテムID　アイテムの場合はアイテムマスターID
	public readonly int		cnt;							//  報酬日数
	public readonly CupAwardData.SHOW_TOP	show_top;				//  報酬TOP表示 0:表示しない 1:左上に表示 2:右上に表示
	
	private NightCupBaseAwardData() { }
	
	protected NightCupBaseAwardData(SerializationInfo info, StreamingContext context) {
		SerializeHelper.Constructor(this, info, context);
	}
}

/// <summary>
/// 基本ラウンド(ナイト)カップ報酬リストを扱うためのマネージャー
/// </summary>
public class NightCupBaseAwardDataManager : ManagerBase<NightCupBaseAwardDataManager, NightCupBaseAwardData> {
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NightCupBaseAwardDataManager() : base("master_night_cup_base_awards", true/*軽量テーブル*/) {}

	/// <summary>
	/// ランキング順位指定し報酬リストを返す
	/// </summary>
	/// <param name="_group_id">報酬リストグループID</param>
	/// <param name="_rank">ランキング順位</param>
	/// <returns></returns>
	public static NightCupBaseAwardData[] GetAwards(int _group_id, int _rank){
		List<NightCupBaseAwardData> _list = new List<NightCupBaseAwardData>();

		foreach(var data in AllData){
			// Both ends are inclusive, so a row with rank_start equal to rank_end covers one rank.
			// All matching rows are returned.
			if(data.night_cup_base_award_group_id == _group_id &&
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
	/// <param name="_group_id">報酬リストグループID</param>
	/// <returns></returns>
	public static NightCupBaseAwardData[] GetAwards(int _group_id){
		List<NightCupBaseAwardData> _list = new List<NightCupBaseAwardData>();
		
		//まずはgroup_idで検索する
		foreach(var data in AllData){
			if(data.night_cup_base_award_group_id == _group_id){
				_list.Add(data);
			}
		}
		
		//報酬リストの並び替え		
		_list = _list.OrderBy(x => x.item_id).ToList();
		// OrderBy is stable, so the last sort is the primary key. Rows end up ordered by
		// rank_start, then rank_end, then item_id; reordering the three calls changes that
		// priority.
		_list = _list.OrderBy(x => x.rank_end).ToList();
		_list = _list.OrderBy(x => x.rank_start).ToList();
		
		return _list.ToArray();
	}
}
