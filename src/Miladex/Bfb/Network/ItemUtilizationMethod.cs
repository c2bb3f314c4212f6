/*
 * DryRun previews an item's effect, while ConsumeActually uses the item up.
 */
namespace Miladex.Bfb.Network
{
	/// <summary>
	/// アイテムの使用方法(試しに使って結果だけ見るか、実際に消費するか)
	/// </summary>
	public enum ItemUtilizationMethod : int
	{
		DryRun = 0,
		ConsumeActually = 1,
	}
}
