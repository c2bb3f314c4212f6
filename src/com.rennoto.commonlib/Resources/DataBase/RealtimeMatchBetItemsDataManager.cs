/*
 * Holds RealtimeMatchBetItemsData rows and finds the row for a regulation type paired with either
 * a bet row or a bet item count.
 */
using DataBase;

/// <summary>
/// リアルタイム戦ベットアイテムマスタデータ
/// </summary>
public class RealtimeMatchBetItemsDataManager:ManagerBase<RealtimeMatchBetItemsDataManager,RealtimeMatchBetItemsData>
{
	public RealtimeMatchBetItemsDataManager():base("master_realtime_bet_items")
	{

    }

	/// <summary>
	/// 対象レギュレーション・ベット行情報からベットアイテムマスター情報を取る
	/// </summary>
	/// <param name="regulation_type">Regulation type.</param>
	/// <param name="bet_row">Bet row.</param>
	public static RealtimeMatchBetItemsData GetBetItemDataFromBetRow(Miladex.Bfb.Network.RegulationType regulation_type,int bet_row){
		// The RegulationType enum is cast to int to compare with the stored regulation_type. The
		// first row matching both fields is returned, and null means no row matched.
		foreach( var data in ManagerBase<RealtimeMatchBetItemsDataManager,RealtimeMatchBetItemsData>.AllData ){
			if (data.regulation_type == (int)regulation_type && data.bet_row == bet_row ) {
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// 対象レギュレーション・ベットアイテム数情報からベットアイテムマスター情報を取る
	/// </summary>
	/// <param name="regulation_type">Regulation type.</param>
	/// <param name="bet_item_cnt">Bet item cnt.</param>
	public static RealtimeMatchBetItemsData GetBetItemDataFromBetItemCnt(Miladex.Bfb.Network.RegulationType regulation_type,int bet_item_cnt){
		// Same scan as GetBetItemDataFromBetRow, but keyed on bet_item_cnt. If several rows share
		// a regulation type and count, only the first in AllData is returned.
		foreach (var data in ManagerBase<RealtimeMatchBetItemsDataManager,RealtimeMatchBetItemsData>.AllData) {
			if (data.regulation_type == (int)regulation_type && data.bet_item_cnt == bet_item_cnt) {
				return data;
			}
		}
		return null;
	}
}
