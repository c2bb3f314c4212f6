using System;
using System.Runtime.Serialization;
using Bfb.Proto;

/// <summary>
/// チームのロール割り当て情報
/// </summary>
[Serializable]
public class TeamTacticsData:
	DataBase.DataBasis
{
	/// <summary>
	/// Private, so no code outside this class can create an instance that carries no data.
	/// </summary>
	private TeamTacticsData(){
	}

	/// <summary>
	/// セーブ用のデシリアライズ
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	protected TeamTacticsData(SerializationInfo info, StreamingContext context)
	{
		// Several rows may share a formation_id and position_role_id, and their numbers are
		// collected together.
		SerializeHelper.Constructor(this, info, context);
	}
	
	/// <summary>
	/// ID
	/// </summary>
	public readonly int id;
	/// <summary>
	/// フォーメーションID
	/// </summary>
	public readonly int formation_id;
	/// <summary>
	/// ポジションロールID
	/// </summary>
	public readonly int position_role_id;
	/// <summary>
	/// アクター番号
	/// </summary>
	public readonly int number;
}
