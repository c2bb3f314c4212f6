/*
 * Holds RarityData rows and draws one at random, with each row weighted by its generate_rate.
 */
using DataBase;

/// <summary>
/// サッカー選手及びパッケージの希少度マスタDTO
/// </summary>
public class RarityDataManager:ManagerBase<RarityDataManager,RarityData>
{
    public RarityDataManager():base("rarities")
	{

    }

	/// <summary>
	/// Example: with rates 70 and 30 the total is 100. A draw of 75 drops to 5 after the first row
	/// and to -25 after the second, so the second row is picked. If the rates sum to 0, Next(0)
	/// gives 0, no row takes it below zero, and the method returns null.
	/// </summary>
	public RarityData GetRandom(System.Random random){
		var total_rate = 0;
		foreach (var data in AllData) {
			total_rate += data.generate_rate;
		}

		var rndValue = random.Next (total_rate);
		foreach (var data in AllData) {
			rndValue -= data.generate_rate;
			if (rndValue < 0) {
				return data;
			}
		}

		return null;
	}


}
