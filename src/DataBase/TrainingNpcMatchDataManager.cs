/*
 * Picks a tactical-training opponent by weighted random draw. GetRandom filters AllData by
 * tactical_training_id and sums the possibility weights, then subtracts weights in list order
 * until the draw goes negative.
 */
using System.Collections.Generic;

namespace DataBase
{
/// <summary>
/// 練習試合の対戦NPCデータ管理
/// </summary>
public class TrainingNpcMatchDataManager : ManagerBase<TrainingNpcMatchDataManager, TrainingNpcMatchData>
{
	public TrainingNpcMatchDataManager() : base("training_npc_matches", 1) { }

	/// <summary>
	/// 戦術練習の対戦相手を出現率に従って1つ選ぶ
	/// </summary>
	public TrainingNpcMatchData GetRandom(int trainingId)
	{
		List<TrainingNpcMatchData> list = new List<TrainingNpcMatchData>();
		int sum = 0;
		foreach (TrainingNpcMatchData data in AllData)
		{
			if (data.tactical_training_id != trainingId) continue;
			list.Add(data);
			sum += data.possibility;
		}
		if (list.Count == 0)
		{
			return null;
		}
		// All matching rows have a weight of zero or less, so one row is picked uniformly instead
		// of calling Range(0, 0).
		if (sum <= 0)
		{
			return list[UnityEngine.Random.Range(0, list.Count)];
		}
		// Integer Range excludes its maximum, so val runs from 0 to sum-1. With weights 3 and 1, a
		// val of 2 gives -1 at the first row; a val of 3 gives 0, then -1 at the second row.
		int val = UnityEngine.Random.Range(0, sum);
		foreach (TrainingNpcMatchData data in list)
		{
			val -= data.possibility;
			if (val < 0)
			{
				return data;
			}
		}
		return list[list.Count - 1];
	}
}
}
