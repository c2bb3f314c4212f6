/*
 * Item kinds offered in exchanges, with integer values starting at 1.
 */
namespace Miladex.Bfb.Network
{
	/// <summary>
	/// 交換に使うアイテムの種類
	/// </summary>
	public enum ExchangeableItemType : int
	{
		SkillBall = 1,
		RTCoin = 2,
		LYFootballerCoupon = 3,
	}
}
