/*
 * Manager for reward rows, built on ManagerBase with the name "tutorial2_awards".
 */
using DataBase;

/// <summary>
/// チャレンジミッション報酬データ管理
/// </summary>
public class Tutorial2AwardsDataManager : ManagerBase<Tutorial2AwardsDataManager, Tutorial2AwardsData> {
    public Tutorial2AwardsDataManager() : base("tutorial2_awards") {
    }
}
