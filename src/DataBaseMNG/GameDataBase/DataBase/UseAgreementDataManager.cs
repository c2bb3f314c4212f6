/*
 * Defines the data manager for UseAgreementData records, passing the name "use_agreements" to the
 * ManagerBase constructor.
 */
using DataBase;

/// <summary>
/// 利用規約データ管理
/// </summary>
public class UseAgreementDataManager : ManagerBase<UseAgreementDataManager, UseAgreementData> {
    public UseAgreementDataManager() : base("use_agreements") {
    }
}
