/*
 * Holds TacticalTrainingData rows and lists them, for one rank or for all ranks, sorted by seq.
 */
using DataBase;
using System.Collections.Generic;

/// <summary>
/// 戦術訓練データ
/// </summary>
public class TacticalTrainingDataManager:ManagerBase<TacticalTrainingDataManager,TacticalTrainingData>
{
	public TacticalTrainingDataManager() :base("tactical_trainings")
	{

    }

	/// <summary>
	/// ランクで指定して一覧作製
	/// </summary>
	/// <param name="rank"></param>
	/// <returns></returns>
	public static TacticalTrainingData[] MakeList(int rank = 0){
		var list = new List<TacticalTrainingData>();

		foreach(var data in TacticalTrainingDataManager.AllData){
			// A rank of 0, the default, matches every row; any other value keeps only rows with
			// that rank_id.
			if (rank == 0 || data.rank_id == rank){
				list.Add(data);
			}
		}

		// Sorts by seq ascending. Equal seq values have no set order, because List.Sort is not
		// stable.
		list.Sort((a,b) =>{
			return a.seq - b.seq;
		});

		return list.ToArray();
	}
}
