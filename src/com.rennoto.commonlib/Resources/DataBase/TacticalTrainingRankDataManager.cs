/*
 * Holds TacticalTrainingRankData rows and, after setup, records for each rank which rank leads to
 * it through next_id.
 */
using DataBase;

/// <summary>
/// ランクごとの戦術訓練マスターDTO
/// </summary>
public class TacticalTrainingRankDataManager:ManagerBase<TacticalTrainingRankDataManager,TacticalTrainingRankData>
{
	public TacticalTrainingRankDataManager() :base("tactical_training_ranks")
	{

    }

	/// <summary>
	/// 初期設定
	/// </summary>
	public override void AfterSetup()
	{
		// For each rank, the first rank whose next_id equals its id becomes its unlockCriteria.
		// For example, if rank 1 has next_id 2, rank 2 gets 1, while a rank that no row points to
		// keeps 0. The nested scan is quadratic in the number of rows.
		foreach(TacticalTrainingRankData data in AllData){
			int next = 0;
			foreach(TacticalTrainingRankData chk in AllData){
				if(chk.next_id==data.id){
					next = chk.id;
					break;
				}
			}
			data.unlockCriteria = next;
		}
	}
}
