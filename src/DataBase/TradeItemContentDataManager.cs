/*
 * Passes master_trade_item_contents and 1 to ManagerBase, which supplies all of the behaviour.
 */
namespace DataBase
{
/// <summary>
/// トレードに出せるアイテムデータ管理
/// </summary>
public class TradeItemContentDataManager : ManagerBase<TradeItemContentDataManager, TradeItemContentData>
{
	public TradeItemContentDataManager() : base("master_trade_item_contents", 1) { }
}
}
