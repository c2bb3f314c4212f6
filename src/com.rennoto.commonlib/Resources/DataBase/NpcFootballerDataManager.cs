/*
 * Passes "npc_footballers" to ManagerBase for NpcFootballerData rows. It adds no queries, and its
 * AfterSetup override does nothing at the manager level.
 */
using DataBase;

/// <summary>
/// NPCサッカー選手ひな形データ
/// </summary>
public class NpcFootballerDataManager : ManagerBase<NpcFootballerDataManager,NpcFootballerData>
{
    public NpcFootballerDataManager() :base("npc_footballers")
    {

    }

    /// <summary>
    /// 初期設定
    /// </summary>
    public override void AfterSetup()
    {

    }
}
