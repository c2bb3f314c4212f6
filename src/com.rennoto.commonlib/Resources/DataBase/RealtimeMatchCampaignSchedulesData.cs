using System;
using System.Runtime.Serialization;
using Bfb.Proto;

/// <summary>
/// リアルタイム戦キャンペーンスケジューラへの購読対象一覧
/// </summary>
[Serializable]
public class RealtimeMatchCampaignSchedulesData:
	DataBase.DataBasis
{
	/// <summary>
	/// Private, so no code outside this class can create an instance that carries no data.
	/// </summary>
	private RealtimeMatchCampaignSchedulesData(){
	}

	/// <summary>
	/// セーブ用のデシリアライズ
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	protected RealtimeMatchCampaignSchedulesData(SerializationInfo info, StreamingContext context)
	{
		// start_at and end_at stay as strings. This class does no date parsing, and it has no
		// AfterSetup linking other tables.
		SerializeHelper.Constructor(this, info, context);
	}
	
	/// <summary>
	/// ID
	/// </summary>
	public readonly int id;
	/// <summary>
	/// キャンペーンID
	/// </summary>
	public readonly int campaign_id;
	/// <summary>
	/// キャンペーン名
	/// </summary>
	public readonly string campaign_name;
	/// <summary>
	/// 派生数
	/// </summary>
	public readonly int campaign_branch_num;
	/// <summary>
	/// キャンペーンゴールテキスト
	/// </summary>
	public readonly string campaign_goal_text;
	/// <summary>
	/// キャンペーン達成時テキスト
	/// </summary>
	public readonly string campaign_achievement_text;
	/// <summary>
	/// キャンペーン成功時テキスト
	/// </summary>
	public readonly string campaign_success_text;
	/// <summary>
	/// 目標達成指標
	/// </summary>
	public readonly int goal_achievement_type;
	/// <summary>
	/// 目標達成値
	/// </summary>
	public readonly int goal_achievement_cnt;
	/// <summary>
	/// 目標達成報酬アイテムID
	/// </summary>
	public readonly int goal_award_item_id;
	/// <summary>
	/// 目標達成報酬アイテム数
	/// </summary>
	public readonly int goal_award_item_cnt;
	/// <summary>
	/// 開始日時
	/// </summary>
	public readonly string start_at;
	/// <summary>
	/// 終了日時
	/// </summary>
	public readonly string end_at;
}
