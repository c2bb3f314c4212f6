/*
 * Real-time battle regulations whose values are master-table IDs, so renumbering breaks lookups.
 */
namespace Miladex.Bfb.Network
{
	/// <summary>
	/// リアルタイム戦のレギュレーション(値はレギュレーションのマスタのID、1が既定)
	/// </summary>
	public enum RegulationType : int
	{
		Unlimited = 1,
		TotalStars60 = 2,
		Barcode = 3,
		Under20 = 4,
		Under40 = 5,
		Custom = 6,
		QuickMatch = 7,
	}
}
