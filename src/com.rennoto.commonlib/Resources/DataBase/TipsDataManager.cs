/*
 * Passes "tips" to ManagerBase as the only setup for TipsData.
 */
using DataBase;

/// <summary>
/// Tipsマスターデータ(TipsData)のマネージャクラス
/// </summary>
public class TipsDataManager : ManagerBase<TipsDataManager, TipsData>
{
    public TipsDataManager() : base("tips")
    {
    }
}
