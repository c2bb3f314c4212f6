/*
 * Declares the contract a data-store manager implements: naming, versioning, persistence, setup
 * and logging, plus a region enumeration.
 */
namespace DataBase {
  public interface IManagerBase {
    string DatabaseName { get; }

    int MasterVersion { get; }

    void Save();

    bool Load();

    void Clear();

    void Reset();

    void LocalSetup();

    bool Setup(string text, int version);

    void DumpLog();

    void DeleteFile();
  }

  public enum Region {
    Start = 1,
    JP = 1,
    Kind = 2,
  }
}
