/*
 * Defines an NPC club row: name, level, emblem, the outfit ids and colours for field players and
 * for the keeper, and footballer ids for the team. After loading, AfterSetup copies the flat
 * outfit columns into two UniformAvatarInfomation objects, field_uniform and keeper_uniform, so
 * each uniform can be passed around as one object. Those two fields are NonSerialized, so they are
 * not stored with the row and stay null until AfterSetup runs. The manager only names the
 * npc_clubs table and overrides AfterSetup with an empty body.
 */
using UnityEngine;
/* 　全ファイル共通　*/
//DataBase管理マネージャー記述用
using DataBase; //テーブル抽象クラスに当たる基底クラス　これを継承する
using System.Runtime.Serialization;	//serializeに必要？　注意)参照ファイル

/// <summary>
/// npc_clubsテーブル 　管理クラス
/// </summary>
[System.Serializable]	//軽量テーブルは読み込み時間短縮のためにserialize化する 
public class NpcClubData : DataBasis {
	//内部データ
	//*機能してるように見えないがとても大切 消すな
	public readonly int  id;							// 0: UNIQUE
	public readonly string  name;						// 0:
	public readonly int  level;							// 0:
	public readonly int  emblem_id;						// 0:
	/// <summary>
	/// The field_ columns describe the outfield players' outfit, and the keeper_ columns below
	/// mirror them one for one.
	/// </summary>
	public readonly PlayerAvatarType  field_player_type;// 0:
	public readonly int  field_shirt_id;					// 0:
	public readonly int  field_shirt_color_id;				// 0:
	public readonly int  field_pants_id;					// 0:
	public readonly int  field_pants_color_id;				// 0:
	public readonly int  field_socks_id;					// 0:
	public readonly int  field_socks_color_id;				// 0:
	public readonly int  field_shoes_id;					// 0:
	public readonly int  field_shoes_color_id;					// 0:
	public readonly int  field_gloves_id;					// 0:
	public readonly int  field_gloves_color_id;					// 0:
	public readonly int  field_number_id;				// 0:
	public readonly PlayerAvatarType  keeper_player_type;// 0:
	public readonly int  keeper_shirt_id;					// 0:
	public readonly int  keeper_shirt_color_id;				// 0:
	public readonly int  keeper_pants_id;					// 0:
	public readonly int  keeper_pants_color_id;				// 0:
	public readonly int  keeper_socks_id;					// 0:
	public readonly int  keeper_socks_color_id;				// 0:
	public readonly int  keeper_shoes_id;					// 0:
	public readonly int  keeper_shoes_color_id;			// 0:
	public readonly int  keeper_gloves_id;					// 0:
	public readonly int  keeper_gloves_color_id;			// 0:
	public readonly int  keeper_number_id;				// 0:
	
	/// <summary>
	/// Ten numbered footballer ids plus npc_footballer_id_keeper, each held in its own column
	/// rather than an array.
	/// </summary>
	public readonly int npc_footballer_id1;
	public readonly int npc_footballer_id2;
	public readonly int npc_footballer_id3;
	public readonly int npc_footballer_id4;
	public readonly int npc_footballer_id5;
	public readonly int npc_footballer_id6;
	public readonly int npc_footballer_id7;
	public readonly int npc_footballer_id8;
	public readonly int npc_footballer_id9;
	public readonly int npc_footballer_id10;
	public readonly int npc_footballer_id_keeper;


	//本番データ
	[System.NonSerialized]	public UniformAvatarInfomation field_uniform;
	/// <summary>
	/// Null until AfterSetup has run, because NonSerialized fields are left out of the serialized
	/// row.
	/// </summary>
	[System.NonSerialized]	public UniformAvatarInfomation keeper_uniform;
	
	private NpcClubData() {
    }
	
	protected NpcClubData(SerializationInfo info, StreamingContext context) {
        //基底クラス用コンストラクタ　この処理はだれも触らなくていいですよね・・・？
		SerializeHelper.Constructor(this, info, context);
	}
	//動的データの構築が必要な場合、オーバーライド可能
	public override void AfterSetup(){
		//フィールドプレイヤーのユニフォーム情報を作ってやる
		field_uniform = new UniformAvatarInfomation();
		// Each field_ column is copied to the member with the same suffix. A new outfit column
		// must be added both to the column list and here, or it never reaches the uniform object.
		field_uniform.player_type = field_player_type;
		field_uniform.shirt_id = field_shirt_id;
		field_uniform.shirt_color_id = field_shirt_color_id;
		field_uniform.pants_id = field_pants_id;
		field_uniform.pants_color_id = field_pants_color_id;
		field_uniform.socks_id = field_socks_id;
		field_uniform.socks_color_id = field_socks_color_id;
		field_uniform.shoes_id = field_shoes_id;
		field_uniform.shoes_color_id = field_shoes_color_id;
		field_uniform.gloves_id = field_gloves_id;
		field_uniform.gloves_color_id = field_gloves_color_id;
		field_uniform.number_id = field_number_id;

		//キーパーのユニフォーム情報を作ってやる
		keeper_uniform = new UniformAvatarInfomation();
		// The same mapping for the keeper, read from the keeper_ columns; this block and the field
		// block must stay in step.
		keeper_uniform.player_type = keeper_player_type;
		keeper_uniform.shirt_id = keeper_shirt_id;
		keeper_uniform.shirt_color_id = keeper_shirt_color_id;
		keeper_uniform.pants_id = keeper_pants_id;
		keeper_uniform.pants_color_id = keeper_pants_color_id;
		keeper_uniform.socks_id = keeper_socks_id;
		keeper_uniform.socks_color_id = keeper_socks_color_id;
		keeper_uniform.shoes_id = keeper_shoes_id;
		keeper_uniform.shoes_color_id = keeper_shoes_color_id;
		keeper_uniform.gloves_id = keeper_gloves_id;
		keeper_uniform.gloves_color_id = keeper_gloves_color_id;
		keeper_uniform.number_id = keeper_number_id;
	}

}

/// <summary>
/// NPCクラブ一覧取得マネージャー
/// </summary>
public class NpcClubDataManager : ManagerBase<NpcClubDataManager, NpcClubData> {
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NpcClubDataManager() : base("npc_clubs", true/*軽量テーブル*/) {}
	
	/// <summary>
	/// 全てのデータ生成後に行う後処理
	/// </summary>
	public override void AfterSetup() {
	}
}
