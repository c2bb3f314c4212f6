/*
 * Prize kinds from exchanges: an item, or a PC or barcode footballer.
 */
namespace Miladex.Bfb.Network
{
	/// <summary>
	/// 交換で得られる賞品の種類
	/// </summary>
	public enum PrizeType : int
	{
		Item = 1,
		PcFootballer = 2,
		BarcodeFootballer = 3,
	}
}
