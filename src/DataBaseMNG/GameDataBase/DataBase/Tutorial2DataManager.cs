/*
 * Manager for challenge-mission rows; passes "tutorial2s" to ManagerBase.
 */
using DataBase;

/// <summary>
/// チャレンジミッションデータ管理
/// </summary>
public class Tutorial2DataManager : ManagerBase<Tutorial2DataManager, Tutorial2Data> {
    public Tutorial2DataManager() : base("tutorial2s") {
    }
}
